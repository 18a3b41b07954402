/*
 * Base for a blog owner's back-office pages; constructing one turns on the management checks.
 */
using System;
using Braletro.Common.Entity;
using Caltenix.Web;

namespace Braletro.Blog.Web.PageBase
{
    public class BloggerAdmin : Blogger
    {
        public BloggerAdmin()
        {
            //该页面为博客拥有人的后台页面
            IsOwnerPage = true;
        }

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// True when every ID names a comment of this blog (a comment's ModuleID is its blog's ID).
        /// </summary>
        protected bool IsMyBlogComments(int[] CommentIDs)
        {
            Braletro.Public.BusinessRules.Comment MyComment = new Braletro.Public.BusinessRules.Comment();
            foreach (int CommentID in CommentIDs)
            {
                Braletro.Public.Entity.pbComment CommentData = MyComment.LoadData(CommentID);
                if (CommentData == null || CommentData.ModuleID != MyBlogData.ID)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when every ID names a guestbook entry of this blog (an entry's ModuleID is its blog's ID).
        /// </summary>
        protected bool IsMyBlogGuestBook(int[] GuestBookIDs)
        {
            Braletro.Public.BusinessRules.GuestBook MyGuestBook = new Braletro.Public.BusinessRules.GuestBook();
            foreach (int GuestBookID in GuestBookIDs)
            {
                Braletro.Public.Entity.pbGuestBook GuestBookData = MyGuestBook.LoadData(GuestBookID);
                if (GuestBookData == null || GuestBookData.ModuleID != MyBlogData.ID)
                    return false;
            }
            return true;
        }
    }
}
