/*
 * Shows one comment for review, with permission taken from the module type named in the
 * ModuleTypeName request parameter. Page_Load resolves the module type, checks that module's
 * Comment_PowerBit, parses CommentID, then loads the comment. A comment only counts as found when
 * its ModuleID matches the current blog's ID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Caltenix.Web;
using Braletro.Common.Web;
namespace Braletro.WebSite.Blogger.Admin
{
	/// <summary>
	/// 评论查看
	/// </summary>
	public class CommentEdit : BloggerAdmin
	{
		
		//模块类型
		protected ModuleType MyModuleType;
		
		//评论实体
		protected Braletro.Public.Entity.pbComment CommentData;
		protected void Page_Load(object sender, EventArgs e)
		{
			//检查模块类型
			MyModuleType = Braletro.Common.ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
			if (MyModuleType == null)
			{
				Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
			}
			else
			{
				MyTitle = "评论查看";
				//权限检查
				bool[] PowerList = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, MyModuleType.Comment_PowerBit);
				if (!PowerList[0])
				{
					Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(MyModuleType.Comment_PowerBit));
				}
				else
				{
					//加载数据
					int CommentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty), 1, Int32.MaxValue, 0);
					// Errors after the permission check send the user back to the referring page
					// when one is known, and to RedirectUrl otherwise.
					string ReturnUrl = Request.UrlReferrer == null ? RedirectUrl : Request.UrlReferrer.ToString();
					// Only 0 needs testing here because the conversion falls back to 0 for values
					// outside 1 to Int32.MaxValue.
					if (CommentID == 0)
					{
						Handler.Error(MyTitle, CurrentUrl, ReturnUrl, new Exception("评论ID有误"));
					}
					else
					{
						Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
						CommentData = brComment.LoadData(CommentID);
						// Comments from other modules or blogs are reported as missing rather than
						// shown.
						if (CommentData == null || CommentData.ModuleID != MyBlogData.ID)
						{
							Handler.Error(MyTitle, CurrentUrl, ReturnUrl, new Exception("评论数据不存在"));
						}
					}
				}
			}
		}
	}

}
