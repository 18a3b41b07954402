/*
 * Lists all channels to an administrator who holds permission 69, one page at a time. Page_Load
 * checks the permission and binds the first page on the first request. The search button recounts
 * and restarts at page 1, and the pager only moves to another page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Admin
{
    public partial class ChannelManage : PublicAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "频道管理";

            //检测管理权限
            MemberGroup brGroup = new MemberGroup();
            bool[] HasPower = brGroup.PowerCheck(AdminMember.MemberGroupID, 69);
            if (!HasPower[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(69));
                // The return makes sure a refused administrator never reaches the data binding
                // below.
                return;
            }

            if (!IsPostBack)
            {
                MyDataBind(true);
            }
        }

        protected void rpChannelList_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            MyDataBind(false); 
        }
        
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Channel brRules = new Channel();
            if (ReloadRecordCount)
            {
                // Both the count and the page pass -1 for the two filters, so the whole channel
                // list is paged.
                Pager.RecordCount = brRules.RecordCount(-1, -1);
            }            
            // The offset is (page - 1) * size, so page 2 with 20 rows per page starts at row 20.
            rpChannelList.DataSource = brRules.LoadDataSet(-1, -1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpChannelList.DataBind();            
        }
    }
}
