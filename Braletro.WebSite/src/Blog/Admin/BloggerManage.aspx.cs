/*
 * Admin page that lists member blogs, filtered by state, channel, name, title and age in days,
 * with paging. Page_Load checks the admin's power first; on the first request it fills both
 * drop-downs, preselects a channel taken from the request and binds. Searching resets to page 1
 * and recounts, while paging rebinds without recounting. As each repeater item is created, the
 * owner, channel and state text for that row are loaded into the page fields.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using Caltenix.Web;
using Caltenix.DataType;

using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Wuqi.Webdiyer;

using System.Data.SqlClient;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Blog.Admin
{
    public class BloggerManage : BlogAdmin
    {
        /// <summary>
        /// These per-row fields are overwritten by rpBloggerList_ItemCreated for every bound item,
        /// so they only hold the row currently being created.
        /// </summary>
        protected string StateText;
        protected DataRow MyDataRow;
        protected pbMember OwnerMember;
        protected pbChannel MyChannel;
        protected DropDownList ddlChannel;
        protected DropDownList ddlState;
        protected TextBox tbName;
        protected CheckBox cbxIsFullName;
        protected TextBox tbTitle;
        protected CheckBox cbxIsFullTitle;
        protected DropDownList ddlAddTime;
        protected TextBox tbAddTimeDay;
        protected Button btSelectData;
        protected Repeater rpBloggerList;
        protected AspNetPager Pager;
        public BloggerManage()
        {
        }

        protected Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
        protected Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "会员博客管理";
            #region 判断会员是否有权限访问此功能
            MemberGroup bllMemberGroup = new MemberGroup();
            // PowerCheck returns one flag per requested power, so index 0 is the result for
            // AllowEdit_BloggerSetting.
            bool[] bPower = bllMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { PowerList.AllowEdit_BloggerSetting });
            if (!bPower[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(PowerList.AllowEdit_BloggerSetting));
                // The return keeps the rest of the load, including data binding, from running
                // after the error has been handled.
                return;
            }
            #endregion
            if (!IsPostBack)
            {
                // 设置分页按钮每页记录数
                Pager.PageSize = AppSetting.AdminDataPageSize;
                ddlState.DataSource = Braletro.Blog.Common.Dictionary.BloggerState.Get();
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();
                // The "all" item is inserted after DataBind, because binding replaces the list's
                // items; its value -1 matches the default that MyDataBind passes to its
                // conversion.
                ddlState.Items.Insert(0, new ListItem("所有状态", "-1"));
                ddlChannel.DataSource = brChannel.LoadDataSet(-1, -1, -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                ddlChannel.Items.Insert(0, new ListItem("所有频道", "-1"));
                string ChannelID = Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty);
                // FindByValue returns null when the ChannelID parameter is missing or names no
                // listed channel, and the selection then stays on "all channels".
                if (ddlChannel.Items.FindByValue(ChannelID) != null)
                {
                    ddlChannel.Items.FindByValue(ChannelID).Selected = true;
                }
                MyDataBind(true);
            }
        }
        protected void rpBloggerList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {

            // DataItem is null for items rebuilt from view state on postback, so the lookups only
            // run while the repeater is actually being data-bound.
            if (e.Item.DataItem != null)
            {
                MyDataRow = ((DataRowView)e.Item.DataItem).Row;
                OwnerMember = brMember.LoadData((int)MyDataRow["MemberID"]);
                MyChannel = brChannel.LoadData((int)MyDataRow["ChannelID"]);
                // BlogState comes back as a boxed short, so it is unboxed as short and then
                // widened; a direct (int) cast of the boxed value would throw
                // InvalidCastException.
                if (!Braletro.Blog.Common.Dictionary.BloggerState.Get().TryGetValue((int)(short)MyDataRow["BlogState"], out StateText))
                {
                    StateText = "未知";
                }
            }
        }
        protected void btSelectData_Click(object sender, System.EventArgs e)
        {
            // A new filter may yield fewer pages, so paging restarts at 1 before the count is
            // reloaded.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }
        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // The filter is unchanged while paging, so the stored RecordCount is kept and the
            // count query is skipped.
            MyDataBind(false);
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            short intBlogState = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, 1, Int16.MaxValue, -1);
            int intChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 1, Int32.MaxValue, -1);
            int intOwnerID = -1;
            DateTime minValue = ConstValue.MixDateTime;
            DateTime maxValue = ConstValue.MaxDateTime;
            int intAddDay = Caltenix.DataType.Convert.ToInt32(tbAddTimeDay.Text, 0, Int32.MaxValue, -1);
            // A value of -1 means the days box gave no usable number, and the date range then
            // stays at its full default span.
            if (intAddDay > -1)
            {
                if (ddlAddTime.SelectedValue == "1")
                {
                    // For example, with 3 days this bound becomes the end of the day three days
                    // before today, 23:59:59.
                    maxValue = DateTime.Today.AddDays(-intAddDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlAddTime.SelectedValue == "2")
                {
                    minValue = DateTime.Today.AddDays(-intAddDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }
            Braletro.Blog.BusinessRules.Blog MyBLL = new Braletro.Blog.BusinessRules.Blog();
            if (ReloadRecordCount == true)
            {
                // The count uses the same filter arguments as LoadDataSet below, so the pager
                // total matches the rows that are listed.
                Pager.RecordCount = MyBLL.RecordCount(intChannelID, intOwnerID, intBlogState,
                    tbName.Text, this.cbxIsFullName.Checked, tbTitle.Text, this.cbxIsFullTitle.Checked,
                    minValue, maxValue, string.Empty, true, string.Empty, true);
            }
            // The row offset is (page - 1) * size, so page 3 with a page size of 20 starts at row
            // 40.
            rpBloggerList.DataSource = MyBLL.LoadDataSet(intChannelID, intOwnerID, intBlogState,
                    this.tbName.Text, this.cbxIsFullName.Checked, tbTitle.Text, this.cbxIsFullTitle.Checked,
                    minValue, maxValue, string.Empty, true, string.Empty, true, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpBloggerList.DataBind();
        }
    }
}
