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
    }
}
