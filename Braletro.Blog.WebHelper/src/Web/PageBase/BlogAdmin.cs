/*
 * Base for the blog plug-in's back-office pages; its constructor marks every instance as an admin
 * page.
 */
using Caltenix.Web;
using Braletro.Common.Web;

namespace Braletro.Blog.Web.PageBase
{
    /// <summary>
    /// 博客插件后台管理的页面（Admin目录下的页面）
    /// </summary>
    public class BlogAdmin : Blog
    {
        public BlogAdmin()
        {
            //页面在后台
            AdminPage = true;
        }
    }
}
