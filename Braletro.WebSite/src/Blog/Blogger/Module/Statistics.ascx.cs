/*
 * Sidebar module for site statistics whose only code gives it a default title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Blog.Web.ControlBase;
using Braletro.Blog;
using Braletro.Common;
using TB = Braletro.Public.BusinessRules;
using Caltenix.Web;
using Caltenix.DataType;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    public partial class Statistics : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A title set elsewhere is kept, and the default is applied only when the title is
            // null or empty.
            if (string.IsNullOrEmpty(base.Title))
            {
                base.Title = "站内统计";
            }
        }
    }
}
