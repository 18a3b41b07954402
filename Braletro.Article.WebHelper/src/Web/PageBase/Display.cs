/*
 * Resolves the requested post for the current blog during PreInit, before any page content runs,
 * and exposes it through ArticleData. It rejects posts that are missing, belong to another blog or
 * are hidden from non-members, then enforces an optional per-post password kept in session. A view
 * is counted only when every check passes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Braletro.Article.Entity;
using Braletro.Article.BusinessRules;

namespace Braletro.Article.Web.PageBase
{
	public class Display : Blog.Web.PageBase.Blogger
	{
		private bgArticle _ArticleData;
		public bgArticle ArticleData
		{
			get{return _ArticleData;}
		}
		protected override void OnPreInit(EventArgs e)
		{
			base.OnPreInit (e);
			int tmpPostID=Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID",string.Empty),1,int.MaxValue,0);
			string tmpPostName=Caltenix.Web.Request.ReadParamsString("PostName",string.Empty);
			BusinessRules.Article oArticle=new BusinessRules.Article();
			// A positive PostID wins; the name lookup runs only without one and is scoped to this
			// blog.
			if(tmpPostID>0)
			{
				_ArticleData=oArticle.LoadData(tmpPostID);
			}
			else
			{
				if(tmpPostName!=string.Empty)
				{
					_ArticleData=oArticle.LoadData(MyBlogData.ID,Server.UrlDecode(tmpPostName));
				}
			}
			if(_ArticleData==null)
			{
				Braletro.Common.Web.Handler.Error("日志查看",CurrentUrl,MyBloggerUrl,new Exception("对不起，要浏览的日志不存在！"));
				return;
			}
			// Lookup by ID is not scoped to the blog, so ownership is checked here.
			if(_ArticleData.BlogID!=MyBlogData.ID)
			{
				Braletro.Common.Web.Handler.Error("日志查看",CurrentUrl,MyBloggerUrl,new Exception("对不起，要浏览的日志不属于该博客！"));
				return;
			}
			// Blog owner members skip both state checks; for others, state 3 or above and state 2
			// each stop the page.
			if(!IsBlogOwnerMember)
			{
				if(_ArticleData.PostState>=3)
				{
					Braletro.Common.Web.Handler.Error("日志查看",CurrentUrl,MyBloggerUrl,new Exception("对不起，要浏览的日志不允许公开查看！"));
					return;
				}
				else if(_ArticleData.PostState==2)
				{
					Braletro.Common.Web.Handler.Error("日志查看",CurrentUrl,MyBloggerUrl,new Exception("对不起，要浏览的日志必须要登录后才允许查看！"));
					return;
				}
			}

            #region 添加的密码验证代码
            if (!string.IsNullOrEmpty(ArticleData.Password))
            {
                // The session key is per post ID; no entry redirects to the check page with this
                // URL to return to.
                if (Session["article_Password_" + ArticleData.ID] == null)
                {

                    Response.Redirect(MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=article&ID=" + ArticleData.ID + "&Url=" + Server.UrlEncode(CurrentUrl));
                    return;
                }
                else if (Session["article_Password_" + ArticleData.ID].ToString() != ArticleData.Password)
                {
                    Response.Write("<script>alert('密码输入错误！');location='" + MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=article&ID=" + ArticleData.ID + "&Url=" + Server.UrlEncode(CurrentUrl) + "'</script>");
                    Response.End();
                    return;
                }
            }
            #endregion

			
			// Every failed check returns earlier, so blocked requests never reach this count.
			oArticle.UpdateViewCount(ArticleData.ID,Caltenix.Web.Request.GetClientIP(true));
		}
	}
}
