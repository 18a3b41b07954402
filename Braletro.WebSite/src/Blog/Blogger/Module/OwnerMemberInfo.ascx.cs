/*
 * Builds the HTML fragments this module shows for the blog owner's profile. Page_Load sets a
 * default title when none is given, loads the member record of the current blog's owner, and fills
 * one field each for age, work, avatar, hobbies and introduction. Except for FaceHtml, which every
 * path sets, each fragment stays null when the matching profile data is empty. Profile text is
 * HTML-encoded, and hobbies and introduction are cut to fixed lengths.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common;
using Braletro.Blog.Web.ControlBase;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    public class OwnerMemberInfo : BloggerModule
    {
        protected Braletro.Public.Entity.pbMember OwnerMemberData;
        protected string AgeHtml;
        protected string WorkHtml;
        protected string FaceHtml;
        protected string LikeHtml;
        protected string IntroHtml;

        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Title))
            {
                Title = "个人档案";
            }

            Braletro.Public.BusinessRules.Member ownerParser = new Braletro.Public.BusinessRules.Member();

            OwnerMemberData = ownerParser.LoadData(MyPage.MyBlogData.MemberID);

            //根据出生年月年月计算年龄
            if (OwnerMemberData.Birthday > Caltenix.DataType.ConstValue.MixDateTime)
            {
                // Age is counted in whole years. One year is subtracted when this year's birthday
                // has not yet come.
                DateTime nowDateTime = System.DateTime.Now;
                // The birthday is still ahead when the current month is earlier, or when it is the
                // same month but an earlier day. For example, born on day 20 of month 6 and
                // checked on day 10 of month 6, thirty calendar years later: the same month with
                // 10 < 20 gives 30 - 1 = 29.
                if ((nowDateTime.Month - OwnerMemberData.Birthday.Month) < 0 || (nowDateTime.Month == OwnerMemberData.Birthday.Month && nowDateTime.Day < OwnerMemberData.Birthday.Day))
                {
                    AgeHtml = "年龄：" + (System.DateTime.Now.Year - (OwnerMemberData.Birthday.Year + 1)).ToString();
                }
                else
                {
                    AgeHtml = "年龄：" + (System.DateTime.Now.Year - OwnerMemberData.Birthday.Year).ToString();
                }
            }
            //职业
            if (!string.IsNullOrEmpty(OwnerMemberData.Work))
            {
                WorkHtml = "职业：" + HttpUtility.HtmlEncode(OwnerMemberData.Work);
            }

            //头像
            if (!string.IsNullOrEmpty(OwnerMemberData.Face.Trim()))
            {
                string TargetFaceWidth = "";
                // Width and height attributes are written only for positive stored sizes;
                // otherwise the browser uses the image's own size.
                if (OwnerMemberData.FaceWidth > 0) TargetFaceWidth = " width=\"" + OwnerMemberData.FaceWidth + "\"";
                string TargetFaceHeight = "";
                if (OwnerMemberData.FaceHeight > 0) TargetFaceHeight = " height=\"" + OwnerMemberData.FaceHeight + "\"";
                // The stored face address is HTML-encoded because it is placed inside the src
                // attribute.
                FaceHtml = "<img src=\"" + HttpUtility.HtmlEncode(OwnerMemberData.Face) + "\" alt=\"\"" + TargetFaceWidth + TargetFaceHeight + " />";
            }
            else
            {
                // With no custom face, Sex 1 selects ManFace, Sex 2 selects WomanFace, and any
                // other value selects DefaultFace.
                if (OwnerMemberData.Sex == 1)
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
            }

            //爱好
            if (!string.IsNullOrEmpty(OwnerMemberData.MyLike))
            {
                // Hobbies longer than 8 characters keep their first 8 followed by ".."; a
                // 10-character text shows 8 characters plus "..". Encoding runs after the cut, so
                // an entity is never split.
                if (OwnerMemberData.MyLike.Length > 8)
                {
                    LikeHtml = "爱好：" + HttpUtility.HtmlEncode(OwnerMemberData.MyLike.Substring(0, 8)) + "..";
                }
                else
                {
                    LikeHtml = "爱好：" + HttpUtility.HtmlEncode(OwnerMemberData.MyLike);
                }
            }

            //简介
            if (!string.IsNullOrEmpty(OwnerMemberData.Intro))
            {
                IntroHtml = string.Empty;
                // The introduction follows the same rule with a limit of 80 characters. Only the
                // text itself is stored, with no "简介" label.
                if (OwnerMemberData.Intro.Length > 80)
                {
                    IntroHtml = IntroHtml + HttpUtility.HtmlEncode(OwnerMemberData.Intro.Substring(0, 80)) + "..";
                }
                else
                {
                    IntroHtml = IntroHtml + HttpUtility.HtmlEncode(OwnerMemberData.Intro);
                }
            }
        }
    }
}
