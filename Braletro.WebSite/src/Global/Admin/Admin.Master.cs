/*
 * Master page for the global admin area. It requires its content page to derive from RootPage and
 * reports how long the request has taken so far.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Global.Admin
{
    public class AdminMaster : System.Web.UI.MasterPage
    {
        /// <summary>
        /// This is set only when the content page derives from RootPage and is null otherwise.
        /// </summary>
        protected RootPage MyPage;
        /// <summary>
        /// Holds the milliseconds since the request's StartTimer item, formatted with
        /// "###,##0.000", so 1234.5678 becomes "1,234.568". It stays empty when no StartTimer item
        /// is stored.
        /// </summary>
        protected string UseTime = "";
        protected ContentPlaceHolder cphHead;
        protected Braletro.WebSite.Global.Admin.UserControl.SysType SysType1;
        protected HtmlForm MainForm;
        protected ContentPlaceHolder cphMain;

        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any other page gets the shared error page, and Page_Load returns before the timing
            // step.
            if (this.Page is RootPage)
            {
                MyPage = (RootPage)this.Page;
            }
            else
            {
                Braletro.Common.Web.Handler.Error("页面访问", this.Request.RawUrl, string.Empty, new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Public.Web.PageBase.RootPage才允许使用该母版页!"));
                return;
            }

            //计算页面执行时间
            if (System.Web.HttpContext.Current.Items["StartTimer"] != null) UseTime = (DateTime.Now - (DateTime)System.Web.HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
        }
    }
}
