/*
 * Master page for the admin area. It requires the content page to derive from RootPage and keeps a
 * typed reference to it in MyPage; for any other page it reports an error and stops. It also turns
 * the request's elapsed time into text for display.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Braletro.Public.Entity;
using Braletro.Public.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Security;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Web;
using Braletro.Common;
using Braletro.Common.Web.Mvc;

namespace Braletro.WebSite.Public.Admin
{
    public class PublicAdmin : System.Web.UI.MasterPage
    {
        protected string UseTime = "";
        protected ContentPlaceHolder cphHead;
        protected HtmlForm MainForm;
        protected ContentPlaceHolder cphMain;
        protected RootPage MyPage;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (this.Page is RootPage)
            {
                MyPage = (RootPage) this.Page;
            }
            else
            {
                Braletro.Common.Web.Handler.Error("页面访问", Request.RawUrl, String.Empty, new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Public.Web.PageBase.PublicAdmin才允许使用该母版页!"));
                return;
            }

            if (HttpContext.Current.Items["StartTimer"] != null)
            {
                // Milliseconds since the StartTimer item stored for this request, formatted with
                // the current culture's separators; for example, 1234.5 ms shows as "1,234.500".
                // The text stays empty when no timer was stored.
                UseTime = (DateTime.Now - (DateTime) HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }
    }
}
