/*
 * Turns a comment ID from the request into a redirect to the item the comment belongs to, anchored
 * at that comment. The comment's ModuleType picks the target. Articles go to a dated or named
 * article URL, album photos go to an album and photo URL, and any other type goes to the blogger's
 * Default page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common;
using Caltenix.Web;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger
{
	/// <summary>
	/// 评论定向
	/// </summary>
	public class CommentRedirect : Braletro.Blog.Web.PageBase.Blogger
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// The arguments give a range of 1 to Int32.MaxValue and a default of 0 for the parsed
			// CommentID.
			int CommentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty), 1, Int32.MaxValue, 0);
			Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
			Braletro.Public.Entity.pbComment CommentEntity = brComment.LoadData(CommentID);
			if (CommentEntity.ModuleType == Braletro.Common.ModuleType.Get("Braletro.Article").TypeID)
			{
				//评论日志
				Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
				Braletro.Article.Entity.bgArticle ArticleEntity = brArticle.LoadData(CommentEntity.ParentID);
				// An article without a Name is addressed by its post date and ID instead, so ID 42
				// with comment 7 gives /PostType/yyyy/MM/dd/42 plus ExtensionName and #Comment_7.
				if (string.IsNullOrEmpty(ArticleEntity.Name))
				{
					// Clearing first discards any output buffered before the redirect.
					Response.Clear();
					Response.Redirect(MyBloggerUrl + "/" + ArticleEntity.PostType
						+ "/" + ArticleEntity.PostTime.ToString("yyyy") + "/" + ArticleEntity.PostTime.ToString("MM")
						+ "/" + ArticleEntity.PostTime.ToString("dd") + "/" + ArticleEntity.ID + ExtensionName
						+ "#Comment_" + CommentEntity.ID);
				}
				else
				{
					Response.Clear();
					// A named article uses its Name as the last path segment, for example
					// /PostType/Name plus ExtensionName and #Comment_7.
					Response.Redirect(MyBloggerUrl + "/" + ArticleEntity.PostType
						+ "/" + ArticleEntity.Name + ExtensionName
						+ "#Comment_" + CommentEntity.ID);
				}
			}
			else if (CommentEntity.ModuleType == Braletro.Common.ModuleType.Get("Braletro.Album.Photo").TypeID)
			{
				//评论照片
				Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
				Braletro.Album.Entity.Photo PhotoEntity = brPhoto.LoadData(CommentEntity.ParentID);
				Response.Clear();
				// For photo 15 in album 3, the target is /Album/3/15 plus ExtensionName and
				// #Comment_ with the comment ID.
				Response.Redirect(MyBloggerUrl + "/" + "Album/" + PhotoEntity.AlbumID + "/" + PhotoEntity.ID + ExtensionName
					+ "#Comment_" + CommentEntity.ID);
			}
			else
			{
				Response.Clear();
				Response.Redirect(MyBloggerUrl + "/Default" + ExtensionName);
			}
		}
}
}
