/*
 * Gives the module the default title "Support" only when no title has been set, leaving an
 * assigned title unchanged.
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
    public class Support : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Title))
            {
                this.Title = "Support";
            }
        }
    }
}
