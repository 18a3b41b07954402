/*
 * Sends the visitor from a comment ID to the page that shows that comment. The comment is loaded
 * first, and its module type picks which parent to load: an article or a photo. The redirect URL
 * is built from that parent and ends in a "#Comment_" anchor with the comment's ID. Any other
 * module type goes to the blogger's default page.
 */
using System;
using System.Web;

using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blogger
{
    public class CommentRedirect : Braletro.Blog.Web.PageBase.Blogger
    {
        //参数（CommentID）
        protected void Page_Load(object sender, EventArgs e)
        {
            int CommentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty), 1, int.MaxValue, 0);

            Braletro.Public.BusinessRules.Comment br = new Braletro.Public.BusinessRules.Comment();

            pbComment CommentData = br.LoadData(CommentID);

            // The module type is matched by comparing its stored TypeID with the ID looked up by
            // module name.
            if (CommentData.ModuleType == ModuleType.Get("Braletro.Article").TypeID)
            {
                Braletro.Article.BusinessRules.Article articleBr = new Braletro.Article.BusinessRules.Article();
                Braletro.Article.Entity.bgArticle article = articleBr.LoadData(CommentData.ParentID);
                // An article without a Name gets a date-based path, for example ID 42 gives
                // PostType/yyyy/MM/dd/42 plus the extension.
                if (string.IsNullOrEmpty(article.Name))
                {
                    // Buffered output is discarded so only the redirect goes out.
                    Response.Clear();
                    Response.Redirect(MyBloggerUrl + "/" + article.PostType + "/" + article.PostTime.ToString("yyyy") + "/" + article.PostTime.ToString("MM") + "/" + article.PostTime.ToString("dd") + "/" + article.ID + ExtensionName + "#Comment_" + CommentData.ID);
                }
                else
                {
                    Response.Clear();
                    Response.Redirect(MyBloggerUrl + "/" + article.PostType + "/" + article.Name + ExtensionName + "#Comment_" + CommentData.ID);
                }
            }
            else if (CommentData.ModuleType == ModuleType.Get("Braletro.Album.Photo").TypeID)
            {
                Braletro.Album.BusinessRules.Photo photoBr = new Braletro.Album.BusinessRules.Photo();
                Braletro.Album.Entity.Photo photo = photoBr.LoadData(CommentData.ParentID);
                Response.Clear();
                // A photo's link uses its album ID, then its own ID.
                Response.Redirect(MyBloggerUrl + "/Album/" + photo.AlbumID + "/" + photo.ID + ExtensionName + "#Comment_" + CommentData.ID);
            }
            else
            {
                Response.Clear();
                Response.Redirect(MyBloggerUrl + "/Default" + ExtensionName);
            }
        }
    }
}
