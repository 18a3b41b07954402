/*
 * Logs an administrator out by removing the admin name from session, then reports success with one
 * link back to RedirectUrl.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Braletro.Common.Web;

namespace Braletro.WebSite.Admin
{
    /// <summary>
    /// Logout 的摘要说明。
    /// </summary>
    public class Logout : Braletro.Public.Web.PageBase.RootPage
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.MyTitle = "退出后台管理中心";
            this.Session.Remove("Braletro_AdminName");
            // Captions and link targets are paired by index, so both arrays must match in length.
            string[] TempUrlText = new string[] { "返回 " + RedirectUrl };
            string[] TempSelfUrl = new string[] { RedirectUrl };
            Handler.Succeed(MyTitle + "成功！", TempUrlText, TempSelfUrl);
        }
    }
}
