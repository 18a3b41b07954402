/*
 * Loads the article a blog page shows, by numeric PostID or else by URL-decoded PostName within
 * the current blog. It then rejects missing, foreign or restricted articles, enforces a
 * session-held password and records a view with the client IP. Derived pages read the result
 * through ArticleData.
 */
using System;
using System.Web;
using Caltenix.DataType;
using Braletro.Blog.Article.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;

namespace Braletro.Blog.Article.Web.PageBase
{
    /// <summary>
    /// 日志浏览页基类
    /// </summary>
    public class Display : Blogger
    {
        /// <summary>
        /// Null until OnPreInit finds a matching article.
        /// </summary>
        private bgArticle _ArticleData;

        /// <summary>
        /// 日志信息
        /// </summary>
        public bgArticle ArticleData
        {
            get { return _ArticleData; }
        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            //获取日志ID
            int ID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
            //获取日志标识
            string PostName = Caltenix.Web.Request.ReadParamsString("PostName", string.Empty);
            //声明日志业务规则
            BusinessRules.Article bllArticle = new BusinessRules.Article();
            // A nonzero ID wins over PostName; with neither, the field stays null and the next
            // check rejects the request.
            if (ID != 0)
                //加载日志信息
                _ArticleData = bllArticle.LoadData(ID);
            else if (PostName != string.Empty)
                //加载日志信息
                _ArticleData = bllArticle.LoadData(MyBlogData.ID, this.Server.UrlDecode(PostName));
            if (ArticleData == null)
            {
                Handler.Error("日志查看", this.Request.RawUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志不存在！"));
                return;
            }
            //当加载博客和日志信息不属于同一博客时，弹出错误信息
            if (ArticleData.BlogID != MyBlogData.ID)
            {
                Handler.Error("日志查看", this.Request.RawUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志不属于该博客！"));
                return;
            }
            // Non-members are refused states 2 and up; 3 and above is tested first so it gets its
            // own message, e.g. state 3 gives the not-public error and state 2 the login error.
            if (!IsBlogOwnerMember)
            {
                //当日志状态为私密或箱子时，弹出错误信息
                if (ArticleData.PostState >= 3)
                {
                    Handler.Error("日志查看", this.Request.RawUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志不允许公开查看！"));
                    return;
                }
                if (ArticleData.PostState == 2)
                {
                    Handler.Error("日志查看", this.Request.RawUrl, MyBloggerUrl, new Exception("对不起，要浏览的日志必须要登录后才允许查看！"));
                    return;
                }
            }
            // The password is expected in the session under a per-article key, e.g.
            // "Article_Password_42" for ID 42; with no entry, the visitor is redirected to the
            // check page with this URL for the return.
            if (!string.IsNullOrEmpty(ArticleData.Password))
            {
                //如果日志验证密码为空
                if (Session["Article_Password_" + ArticleData.ID] == null)
                {
                    this.Response.Redirect(MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=Post&ID=" + ArticleData.ID + "&Url=" + this.Server.UrlEncode(this.Request.RawUrl));
                    return;
                }
                // A stored value that differs triggers an alert, goes back to the check page and
                // ends the response.
                if (Session["Article_Password_" + ArticleData.ID].ToString() != ArticleData.Password)
                {
                    this.Response.Write("<script>alert('密码输入错误！');location='" + MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=Post&ID=" + ArticleData.ID + "&Url=" + this.Server.UrlEncode(this.Request.RawUrl) + "'</script>");
                    this.Response.End();
                    return;
                }
            }
            //修改点击数
            bllArticle.UpdateViewCount(ArticleData.ID,Caltenix.Web.Request.GetClientIP(true));
        }

    }
}
