/*
 * Admin page that lists channels with paging, behind the same channel-management power check that
 * the channel-adding page uses. First load and the search button bind page one and recount the
 * records, while page changes rebind with the stored count. Both the count and the page query pass
 * -1 for their two filter arguments.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Public.Admin
{
    public class ChannelManage : PublicAdmin
    {
        #region 临时变量

        protected Repeater rpChannelList;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "频道管理";

            if (!new MemberGroup().PowerCheck(AdminMember.MemberGroupID, (int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理)[0])//权限判断
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理));
                // Returning after the error keeps a request without the power from binding any
                // data.
                return;
            }

            if (!IsPostBack)
            {
                MyDataBind(true);
            }
        }



        protected void rpChannelList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {

        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            MyDataBind(false);
        }

        protected void MyDataBind(Boolean ReloadRecordCount)
        {
            Channel brChannel = new Channel();
            if (ReloadRecordCount)
            {
                // The count is only refreshed when asked, so page turns reuse the total from the
                // last search or first load.
                Pager.RecordCount = brChannel.RecordCount((short)-1, (short)-1);
            }
            // The offset counts the rows skipped before the current 1-based page; for example,
            // page 2 with size 15 starts after 15 rows.
            rpChannelList.DataSource = brChannel.LoadDataSet((short)-1, (short)-1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpChannelList.DataBind();
        }

    }
}
