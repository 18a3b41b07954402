/*
 * Keeps a typed reference to the hosting page when that page is a Blogger page. On any other page
 * MyPage stays null, so the control's markup must allow for that.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger.Admin.UserControl
{
    public class Upload : System.Web.UI.UserControl
    {
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            }
        }
    }
}
