/*
 * Sidebar module whose code only supplies a default heading.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Common;
using Caltenix.Web;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    public class Support : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A Title set by the caller is kept; "Support" is used only when it is null or empty.
            if (string.IsNullOrEmpty(Title))
            {
                Title = "Support";
            }
        }
    }
}
