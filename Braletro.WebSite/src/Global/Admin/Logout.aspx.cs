/*
 * Ends an admin session by removing the Braletro_AdminName session entry, then reports success
 * with one link back to RedirectUrl.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Web;

namespace Braletro.WebSite.Global.Admin
{
    public class Logout : RootPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "退出后台管理中心";
            Session.Remove("Braletro_AdminName");

            // Parallel one-element arrays pair the link label with its URL.
            string[] linkText = { "返回 " + RedirectUrl };
            string[] linkUrl = { RedirectUrl };
            Handler.Succeed(MyTitle + "成功！", linkText, linkUrl);
        }
    }
}
