/*
 * Lists member blogs for administrators, filtered by state, channel, name, title and age in days,
 * with paging. Every request first passes permission check 84. The first request fills the state
 * and channel lists, preselects a channel from the ChannelID request parameter and binds page one.
 * The query button and the pager both go through MyDataBind, which fetches a total and one page of
 * rows with the same filters. As each repeater item is created, its member, channel and state text
 * are loaded into protected fields.
 */
using System;
using System.Collections.Generic;

using System.Data;

using System.Web.UI;
using System.Web.UI.WebControls;

using Caltenix.DataType;
using Caltenix.DataFormat;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

using Braletro.Blog.Common;

namespace Braletro.WebSite.Blog.Admin
{
    public class BloggerManage : Braletro.Blog.Web.PageBase.BlogAdmin
    {
        /// <summary>
        /// 博客状态文字
        /// </summary>
        protected string StateText;
        /// <summary>
        /// 当前数据行
        /// </summary>
        protected DataRow MyDataRow;
        /// <summary>
        /// 博客所属会员
        /// </summary>
        protected pbMember OwnerMember;
        /// <summary>
        /// 博客所属频道
        /// </summary>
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
        protected Wuqi.Webdiyer.AspNetPager Pager;

        /// <summary>
        /// 页面载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //设定页面Title
            this.MyTitle = "会员博客管理";

            #region 判断会员是否具有该页面的访问权限

            MemberGroup brMemberGroup = new MemberGroup();
            // This runs before the IsPostBack test, so query and paging postbacks are checked too;
            // only the first element of the returned array decides.
            bool[] reVal = brMemberGroup.PowerCheck(
                this.AdminMember.MemberGroupID, 84);
            if (!reVal[0])
            {
                Handler.Error(
                    this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(84));
                return;
            }
            #endregion 判断会员是否具有该页面的访问权限

            if (!this.IsPostBack)
            {
                this.Pager.PageSize = Braletro.Common.AppSetting.AdminDataPageSize;

                //绑定状态
                this.ddlState.DataSource = Braletro.Blog.Common.Dictionary.BloggerState.Get();
                this.ddlState.DataTextField = "Value";
                this.ddlState.DataValueField = "Key";
                this.ddlState.DataBind();
                this.ddlState.Items.Insert(0, new ListItem("所有状态", "-1"));

                //绑定频道
                this.ddlChannel.DataSource = this.brChannel.LoadDataSet(
                    (short)(-1), (short)(-1), -1, -1);
                this.ddlChannel.DataTextField = "DisplayName";
                this.ddlChannel.DataValueField = "ID";
                this.ddlChannel.DataBind();
                this.ddlChannel.Items.Insert(0, new ListItem("所有频道", "-1"));

                // A ChannelID that matches no item is ignored, which leaves the first "all" entry
                // selected.
                string ChannelID = Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty);
                if (this.ddlChannel.Items.FindByValue(ChannelID) != null)
                {
                    this.ddlChannel.Items.FindByValue(ChannelID).Selected = true;
                }

                //绑定数据
                this.MyDataBind(true);
            }
        }
        /// <summary>
        /// 会员博客列表子项创建时
        /// </summary>
        protected void rpBloggerList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null when items are rebuilt from view state on a postback, so the
            // lookups run only while the repeater is being bound.
            if (e.Item.DataItem != null)
            {
                // These fields hold the item being created and are replaced by the next one, and
                // each row costs one member load and one channel load.
                this.MyDataRow = ((DataRowView)e.Item.DataItem).Row;

                this.OwnerMember = this.brMember.LoadData((int)MyDataRow["MemberID"]);
                this.MyChannel = this.brChannel.LoadData((int)MyDataRow["ChannelID"]);

                // A state code missing from the dictionary is shown as "未知" instead of failing.
                if (!Braletro.Blog.Common.Dictionary.BloggerState.Get().TryGetValue((short)MyDataRow["BlogState"], out this.StateText))
                {
                    this.StateText = "未知";
                }
            }
        }
        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // New filters can change the result count, so paging restarts at page one and the
            // total is recounted.
            this.Pager.CurrentPageIndex = 1;
            this.MyDataBind(true);
        }
        /// <summary>
        /// 分页控件页改变事件
        /// </summary>
        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            //每次点击分页控件时要重新复制数据
            this.MyDataBind(false);
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="ReloadRecordCount"></param>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            // Choosing the "all" item, whose value is -1, sends -1 for state and channel alike.
            short State = this.ddlState.SelectedValue.ToInt16(1, short.MaxValue, -1);
            int ChannelID = this.ddlChannel.SelectedValue.ToInt32(1, int.MaxValue, -1);
            int GroupID = -1;
            DateTime AddStartTime = ConstValue.MixDateTime, AddEndTime = ConstValue.MaxDateTime;
            // An empty or unparsable day count gives -1, which leaves the full default date range
            // in place.
            int AddTimeDays = this.tbAddTimeDay.Text.ToInt32(0, int.MaxValue, -1);
            if (AddTimeDays > -1)
            {
                switch (this.ddlAddTime.SelectedValue)
                {
                    case "1":
                        // Option "1" caps the add time at the last second of the day N days ago: N
                        // = 3 gives DateTime.Today minus three days plus 23:59:59, and N = 0 gives
                        // the end of today.
                        AddEndTime = DateTime.Today.AddDays(-AddTimeDays).AddHours(23).AddMinutes(59).AddSeconds(59);
                        break;
                    case "2":
                        // Option "2" uses that same moment as the lower bound instead, so only
                        // blogs added after it match; any other option value leaves both bounds
                        // open.
                        AddStartTime = DateTime.Today.AddDays(-AddTimeDays).AddHours(23).AddMinutes(59).AddSeconds(59);
                        break;
                }
            }
            Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
            if (ReloadRecordCount)
            {
                
                // RecordCount and LoadDataSet take the same filters in the same order; change both
                // together or the pager total will not match the rows shown.
                this.Pager.RecordCount = brBlog.RecordCount(
                    ChannelID, GroupID, State, this.tbName.Text, this.cbxIsFullName.Checked, this.tbTitle.Text, this.cbxIsFullTitle.Checked,
                    AddStartTime, AddEndTime, string.Empty, true, string.Empty, true);
            }
            // The pager index is 1-based, so page 3 with a page size of 20 skips 40 rows and loads
            // 20.
            this.rpBloggerList.DataSource = brBlog.LoadDataSet(
                ChannelID, GroupID, State, this.tbName.Text, this.cbxIsFullName.Checked, this.tbTitle.Text, this.cbxIsFullTitle.Checked,
                AddStartTime, AddEndTime, string.Empty, true, string.Empty, true,
                (this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize, this.Pager.PageSize);
            this.rpBloggerList.DataBind();
        }

        /// <summary>
        /// Created with each page instance and shared by Page_Load for the channel list and by
        /// rpBloggerList_ItemCreated for every row.
        /// </summary>
        protected Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
        protected Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
    }
}
