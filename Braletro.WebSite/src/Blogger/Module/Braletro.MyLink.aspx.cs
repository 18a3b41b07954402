/*
 * Module whose code-behind only supplies a default site-notice heading when its Title is empty,
 * leaving any configured title in place.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.ControlBase;
using Braletro.Common;

namespace Braletro.WebSite.Blogger.Module
{
    public class News : BloggerModule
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
