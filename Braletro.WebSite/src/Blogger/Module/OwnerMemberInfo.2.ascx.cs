/*
 * User control that shows the profile of the blog's owner, loading the member record by the
 * current blog's MemberID and turning it into ready-made HTML fragments for age, job, avatar,
 * hobbies and introduction. Each fragment except the avatar stays null when its source field is
 * empty, so the markup can skip it; the avatar always gets an image, falling back to a default
 * picture chosen by sex.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.Web;
using Caltenix.Data.SqlClient;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Web;
using Braletro.Blog.Web.ControlBase;
using BusinessRules = Braletro.Public.BusinessRules;
using Dictionary = Braletro.Public.Common.Dictionary;
using Entity = Braletro.Public.Entity;

namespace Braletro.WebSite.Blogger.Module
{
	public class OwnerMemberInfo : BloggerModule
	{
		protected Entity.pbMember OwnerMemberData;
		protected string AgeHtml, WorkHtml, FaceHtml, LikeHtml, IntroHtml;
		
        public OwnerMemberInfo()  {}

		protected void Page_Load(object sender, EventArgs e)
		{
			// A title set on the control is kept; the default applies only when none is given.
			if (string.IsNullOrEmpty(this.Title)) 
			{
				this.Title = "个人档案";
			}

			BusinessRules.Member mrBr = new BusinessRules.Member();
			OwnerMemberData = mrBr.LoadData(this.MyPage.MyBlogData.MemberID);

			// Age is shown only for birthdays later than ConstValue.MixDateTime.
			if (OwnerMemberData.Birthday > ConstValue.MixDateTime)
			{
				DateTime dt = DateTime.Now;
				 
				// One year is subtracted if this year's birthday has not come yet: born
				// 1990-06-15, on 2024-03-01 the month 3 is before 6, so 2024 - 1991 = 33; from
				// 2024-06-15 it is 34.
				if (dt.Month < OwnerMemberData.Birthday.Month || (dt.Month == OwnerMemberData.Birthday.Month && dt.Day < OwnerMemberData.Birthday.Day))
					AgeHtml = "年龄：" + (DateTime.Now.Year - (OwnerMemberData.Birthday.Year + 1)).ToString();
				else
					AgeHtml = "年龄：" + (DateTime.Now.Year - OwnerMemberData.Birthday.Year).ToString();
			}
			
			if (!string.IsNullOrEmpty(OwnerMemberData.Work))
			{
				WorkHtml = "职业：" + HttpUtility.HtmlEncode(OwnerMemberData.Work);
			}
			
            // A face value of only spaces counts as absent and falls through to the default
            // images.
            if (!string.IsNullOrEmpty(OwnerMemberData.Face.Trim()))
			{
				string FaceWidth = "", FaceHeight="";
				// Width and height attributes are added only for positive sizes, so zero lets the
				// browser use the image's own size.
				if (OwnerMemberData.FaceWidth > 0)
				{
					FaceWidth = " width=\"" + OwnerMemberData.FaceWidth + "\"";
				}
				if (OwnerMemberData.FaceHeight > 0)
				{
					FaceHeight = " height=\"" + OwnerMemberData.FaceHeight + "\"";
				}
				FaceHtml = "<img src=\"" + OwnerMemberData.Face + "\" alt=\"\"" + FaceWidth + FaceHeight + " />";
			}
			else if (OwnerMemberData.Sex == 1)
			{
				FaceHtml = "<img src=\"" + Braletro.Public.Common.Dictionary.Face.ManFace + "\" alt=\"\" />";
			}
			else if (OwnerMemberData.Sex == 2)
			{
				FaceHtml = "<img src=\"" + Braletro.Public.Common.Dictionary.Face.WomanFace + "\" alt=\"\" />";
			}
			else
			{
				FaceHtml = "<img src=\"" + Braletro.Public.Common.Dictionary.Face.DefaultFace + "\" alt=\"\" />";
			}
			
			if (!string.IsNullOrEmpty(OwnerMemberData.MyLike))
			{
				string myLike = "";
				// Hobbies are cut before encoding, so "abcdefghij" shows as "abcdefgh.." and no
				// entity is split.
				if (OwnerMemberData.MyLike.Length > 8)
				{
					myLike = OwnerMemberData.MyLike.Substring(0, 8) + "..";
				}
				else
				{
					myLike = OwnerMemberData.MyLike;
				}
				LikeHtml = "爱好：<a href=\"#\">" + HttpUtility.HtmlEncode(myLike) + "</a>";
			}
			
			if (!string.IsNullOrEmpty(OwnerMemberData.Intro))
			{
				IntroHtml = string.Empty;
				// The introduction is cut to its first 80 characters plus ".." before encoding.
				if (OwnerMemberData.Intro.Length > 80)
				{
					IntroHtml += HttpUtility.HtmlEncode(OwnerMemberData.Intro.Substring(0, 80)) + "..";
				}
				else
				{
					IntroHtml += HttpUtility.HtmlEncode(OwnerMemberData.Intro);
				}
			}
		}
	}
}
