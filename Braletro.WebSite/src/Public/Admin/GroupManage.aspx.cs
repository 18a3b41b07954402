/*
 * Shows a paged list of member groups to an administrator who holds the manage-groups power.
 * Page_Load checks the power. On the first request it takes the page size from AppSetting and
 * binds the first page. The select button jumps back to page 1 and recounts, while a pager page
 * change only rebinds the rows.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Wuqi.Webdiyer;
using Braletro.Common;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// 会员组管理
    /// </summary>
    public class GroupManage : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected Repeater rpGroupList;
        protected AspNetPager Pager;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "会员组管理";

            bool[] HasPower = new MemberGroup().PowerCheck(AdminMember.MemberGroupID,
                (int)PowerObject.MemberGroup_Manage);
            if (!HasPower[0])
            {
                Handler.Error(MyTitle,
                    CurrentUrl,
                    RedirectUrl,
                    new Braletro.Common.Exception.PowerCheck((int)PowerObject.MemberGroup_Manage));
                return;
            }
            if (!IsPostBack)
            {
                Pager.PageSize = AppSetting.AdminDataPageSize;
                MyDataBind(true);
            }
        }
        protected void btSelectData_Click(object sender, System.EventArgs e)
        {
            // Going back to page 1 before recounting keeps the pager from pointing past the end of
            // a shorter result.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, System.EventArgs e)
        {
            MyDataBind(false);
        }
        /// <summary>
        /// ReloadRecordCount is false only on a page change, where the earlier total is reused.
        /// Rows start at (CurrentPageIndex - 1) * PageSize, so page 2 at size 20 starts at row 20.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            MemberGroup mg = new MemberGroup();
            if (ReloadRecordCount)
            {
                Pager.RecordCount = mg.RecordCount(-1);
            }
            rpGroupList.DataSource = mg.LoadDataSet(-1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpGroupList.DataBind();
        }
    }
}
