/*
 * Binds the system type list to a repeater on every load, postbacks included, and keeps a typed
 * reference to the hosting page.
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

namespace Braletro.WebSite.Global.Admin.UserControl
{
    public class SysType : System.Web.UI.UserControl
    {
        protected Repeater rpSysType;
        protected Braletro.Public.Web.PageBase.RootPage MyPage;

        protected void Page_Load(object sender, EventArgs e)
        {
            // MyPage is set only when the hosting page is a RootPage; on any other page it stays
            // null, so markup using it must allow for that.
            if (this.Page is Braletro.Public.Web.PageBase.RootPage)
            {
                MyPage = (Braletro.Public.Web.PageBase.RootPage)this.Page;
            }
            rpSysType.DataSource = Braletro.Common.SysType.LoadDataSet();
            rpSysType.DataBind();
        }
    }
}
