/*
 * Signs an administrator out by removing the admin name from the session, then shows a success
 * page whose single link leads back to the redirect URL.
 */
using System;

using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Admin
{
    public partial class Logout : RootPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "退出后台管理中心";

            this.Session.Remove("Braletro_AdminName");

            // Link names and commands pair up by index.
            string[] linkNames = new string[1];
            string[] linkCommands = new string[1];

            linkNames[0] = "返回 " + this.RedirectUrl;
            linkCommands[0] = this.RedirectUrl;

            Braletro.Common.Web.Handler.Succeed(this.MyTitle + "成功！", linkNames, linkCommands);
        }
    }
}
