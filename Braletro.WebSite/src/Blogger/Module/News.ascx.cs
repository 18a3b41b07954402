/*
 * Gives the announcement module the title 站内公告 when no title has been set.
 */
using System;

using Braletro.Blog.Web.ControlBase;


namespace Braletro.WebSite.Blogger.Module
{
    public partial class News : BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(Title))
            {
                Title = "站内公告";
            }
        }
    }
}
