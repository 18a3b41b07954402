/*
 * Before page init, loads one article of the current blog, by numeric id or else by URL-decoded
 * post name, and exposes it through ArticleData. It then stops normal display when the article is
 * missing, belongs to another blog, has a restricted state for a viewer who is not an owner
 * member, or is password protected without a matching session value. A view is recorded only after
 * every check passes.
 */
using System;
using System.Web.UI;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;

namespace Braletro.Article.Web.PageBase
{
    public class Display : Blogger
    {
        #region ArticleData
        private bgArticle _ArticleData;

        public bgArticle ArticleData
        {
            get
            {
                return _ArticleData;
            }
        }

        #endregion

        /// <summary>
        /// OnPreInit
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            // A result of 0 means no usable id, so the name lookup below runs instead.
            int itmpID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
            string strPostName = Caltenix.Web.Request.ReadParamsString("PostName", string.Empty);
            Braletro.Article.BusinessRules.Article myArticle = new Braletro.Article.BusinessRules.Article();

            if (itmpID != 0)
            {
                _ArticleData = myArticle.LoadData(itmpID);
            }
            else if (strPostName != string.Empty)
            {
                _ArticleData = myArticle.LoadData(MyBlogData.ID, Server.UrlDecode(strPostName));
            }

            // Also reached when neither parameter was given, since the field then stays null.
            if (ArticleData == null)
            {
                Handler.Error("日志查看", CurrentUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志不存在！"));
                return;
            }

            if (ArticleData.BlogID != MyBlogData.ID)
            {
                Handler.Error("日志查看", CurrentUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志不属于该博客！"));
                return;
            }

            // Owner members skip the state checks; for other viewers, states of 2 and of 3 or
            // above each end processing, and lower states pass.
            if (!IsBlogOwnerMember)
            {
                if (ArticleData.PostState >= 3)
                {
                    Handler.Error("日志查看", CurrentUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志不允许公开查看！"));
                    return;
                }
                else if (ArticleData.PostState == 2)
                {
                    Handler.Error("日志查看", CurrentUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志必须要登录后才允许查看！"));
                    return;
                }
            }

 
            // This check applies to owners as well.
            if (!string.IsNullOrEmpty(ArticleData.Password))
            {
                // The session key is per article, so unlocking article 42 sets article_Password_42
                // and unlocks no other article; with no value, the viewer is sent to the password
                // page with a return URL.
                if (Session["article_Password_" + ArticleData.ID] == null)
                {
                    Response.Redirect(MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=article&ID=" + ArticleData.ID + "&Url=" + Server.UrlEncode(CurrentUrl));
                    return;
                }
                else if (Session["article_Password_" + ArticleData.ID].ToString() != ArticleData.Password)
                {
                    Response.Write("<script>alert('密码输入错误！');location='" + MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=article&ID=" + ArticleData.ID + "&Url=" + Server.UrlEncode(CurrentUrl) + "'</script>");
                    // Ends the response so nothing after the script runs.
                    Response.End();
                    return;
                }
            }

            // Runs only when no earlier branch returned.
            myArticle.UpdateViewCount(ArticleData.ID, Caltenix.Web.Request.GetClientIP(true));
        }

    }

}
