/*
 * Master page for the admin pages. On load it requires the content page to derive from RootPage
 * and keeps a typed reference in MyPage; otherwise it shows an error page and stops. It then puts
 * the elapsed request time in UseTime, measured from a DateTime stored earlier in the request
 * under HttpContext.Items["StartTimer"].
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Common.Web;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Admin
{
    public class PublicAdminMaster : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder cphHead;
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected ContentPlaceHolder cphMain;

        /// <summary>
        /// 使用该母版页的页面
        /// </summary>
        protected RootPage MyPage;

        /// <summary>
        /// 页面运行时间
        /// </summary>
        protected string UseTime = "";

        /// <summary>
        /// 页面加载时触发事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // 检查页面是否是从Ruiao.Public.Web.PageBase.RootPage派生出的,如果不是,做出错处理
            if (this.Page is RootPage)
                MyPage = (RootPage)this.Page;
            else
            {
                Handler.Error("页面访问", Request.RawUrl, string.Empty, new Other("页面必须继承至Ruiao.Public.Web.PageBase.PublicAdmin才允许使用该母版页!"));
                return;
            }

            // With no stored start time, UseTime stays empty. The format adds a thousands
            // separator and three decimals, so 1234.5 ms becomes "1,234.500" and 0.25 ms becomes
            // "0.250".
            if (System.Web.HttpContext.Current.Items["StartTimer"] != null)
                UseTime = (DateTime.Now - (DateTime)System.Web.HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
        }
    }
}
