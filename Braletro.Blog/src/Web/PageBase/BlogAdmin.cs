/*
 * Base page for blog admin pages; its constructor sets AdminPage before any page event runs.
 */
using System;

namespace Braletro.Blog.Web.PageBase
{
    /// <summary>
    /// 博客管理页面根类
    /// 所有博客管理相关文件必须继承本类
    /// </summary>
    public class BlogAdmin : Braletro.Blog.Web.PageBase.Blog
    {
        public BlogAdmin()
        {
            this.AdminPage = true;
        }

        protected void Page_PreInit(object sender, EventArgs e)
        {

        }



    }
}
