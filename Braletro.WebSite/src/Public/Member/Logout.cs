/*
 * Signs the current member out through the Member business rules, then shows a success message
 * with one link back to RedirectUrl; the link's text also displays that URL.
 */
using System;
using System.Web;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Member
{
    public class Logout : RootPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "注销登录";

            Braletro.Public.BusinessRules.Member bMember = new Braletro.Public.BusinessRules.Member();
            bMember.Logout();
            string[] linkname = new string[] { "返回 " + this.RedirectUrl };
            string[] link = new string[] { this.RedirectUrl };

            Handler.Succeed(this.MyTitle + "成功！", linkname, link);
        }
    }
}
