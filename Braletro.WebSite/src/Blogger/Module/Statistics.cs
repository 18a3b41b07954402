/*
 * Sidebar module that only sets a default heading when its Title is empty.
 */
using System;
using Braletro.Blog.Web.ControlBase;

namespace Braletro.WebSite.Blogger.Module
{
    public class Statistics : BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Title))
            {
                this.Title = "站内统计";
            }
        }
    }
}
