/*
 * Sends a visitor from a comment ID to that comment's anchor on its article page: it loads the
 * comment, checks that it belongs to the article module, loads the parent article and builds
 * either a date-based or a name-based URL ending in #Comment_ plus the comment ID.
 */
using System;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Article.BusinessRules;
using Braletro.Blog.Article.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common;

namespace Braletro.WebSite.Blog.Blogger {
    /// <summary>
    /// 留言转向页面
    /// </summary>
    public partial class CommentRedirect : Braletro.Blog.Web.PageBase.Blogger {
        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            int commentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty), 1, Int32.MaxValue, 0);
            Comment brComment = new Comment();
            pbComment commentData = brComment.LoadData(commentID);

            // Only comments whose module type equals the article module's type ID get a redirect
            // here.
            if (commentData.ModuleType == ModuleType.Get("Braletro.Blog.Article").TypeID) {
                //日志
                Braletro.Blog.Article.BusinessRules.Article brArticle = new Braletro.Blog.Article.BusinessRules.Article();
                bgArticle articleData = brArticle.LoadData(commentData.ParentID);
                // Articles without a Name use year/month/day/ID, each date part zero-padded to its
                // format width.
                if (string.IsNullOrEmpty(articleData.Name)) {
                    Response.Redirect(MyBloggerUrl + "/" + articleData.PostType + "/" + articleData.PostTime.ToString("yyyy") + "/" + articleData.PostTime.ToString("MM") + "/" + articleData.PostTime.ToString("dd") + "/" + articleData.ID + ExtensionName + "#Comment_" + commentData.ID);
                } else {
                    Response.Redirect(MyBloggerUrl + "/" + articleData.PostType + "/" + articleData.Name + ExtensionName + "#Comment_" + commentData.ID);
                }
            }
        }
    }
}
