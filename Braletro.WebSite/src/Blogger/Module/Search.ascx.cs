/*
 * Search box module for the blog sidebar; it only supplies a default title when none is
 * configured.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.ControlBase;

namespace Braletro.WebSite.Blogger.Module
{
    public class Search : BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(base.Title)) { base.Title = "搜索"; }
        }
    }
}
