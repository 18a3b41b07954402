/*
 * Searches site members for an admin. On every request the page checks a permission, and on the
 * first load it fills the filter dropdowns, applies filter defaults from request parameters and
 * runs the first query. MyDataBind turns the filter controls into a group, a sex, a wedlock value
 * and two date windows, then asks the Member business rules for a total count and one page of rows
 * bound to rpMemberList. A new search resets paging and recounts, while a page change skips the
 * count. btEnter_Click gathers the IDs of checked rows and redirects to the member operation page,
 * and rpMemberList_ItemCreated loads each row's member group into fields for the item being
 * created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix;
using Caltenix.ClassLib;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web;

namespace Braletro.WebSite.Public.Admin
{
    public class MemberManage : PageBase.PublicAdmin
    {
        /// <summary>
        /// MyMemberGroup and drMyData hold the data of the repeater item currently being created;
        /// rpMemberList_ItemCreated overwrites them item by item.
        /// </summary>
        protected pbMemberGroup MyMemberGroup;
        protected DataRow drMyData;
        protected TextBox tbLoginName;
        protected CheckBox cbxIsFullLoginName;
        protected TextBox tbDisplayName;
        protected CheckBox cbxIsFullDisplayName;
        protected TextBox tbEmail;
        protected DropDownList ddlMemberGroupID;
        protected DropDownList ddlSex;
        protected DropDownList ddlWedlock;
        protected TextBox tbLastLoginIP;
        protected DropDownList ddlLastLoginTime;
        protected TextBox tbLastLoginTimeDay;
        protected DropDownList ddlAddTime;
        protected TextBox tbAddTimeDay;
        protected Button btSelectData;
        protected Repeater rpMemberList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected DropDownList ddlMoveToMemberGroupID;
        protected Button btEnter;
        /// <summary>
        /// A single instance reused for every per-row group lookup.
        /// </summary>
        protected Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "会员管理";
            bool[] PowerCheckResult;
            string SelectedValueStr, LastLoginTimeType, AddTimeType;

            // Permission 80 is checked against the logged-in admin's group on every request,
            // including postbacks; index 0 of the result answers the single ID passed.
            PowerCheckResult = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(base.AdminMember.MemberGroupID, new int[] { 80 });
            if (!PowerCheckResult[0])
            { Handler.Error(this.MyTitle, base.CurrentUrl, base.RedirectUrl, new Braletro.Common.Exception.PowerCheck(80)); return; }
            if (!base.IsPostBack)
            {

                // The page size must be set before the first MyDataBind, which computes the row
                // offset from it.
                this.Pager.PageSize = AppSetting.AdminDataPageSize;

                //ddlMemberGroupID数据绑定
                this.ddlMemberGroupID.DataSource = new Braletro.Public.BusinessRules.MemberGroup().LoadDataSet((short)-1, -1, -1);
                this.ddlMemberGroupID.DataTextField = "Name";
                this.ddlMemberGroupID.DataValueField = "ID";
                this.ddlMemberGroupID.DataBind();
                // The "-1" value of this "any" entry reaches MyDataBind as -1, because -1 is
                // outside the lower bound of 1 and is also the last argument there.
                this.ddlMemberGroupID.Items.Insert(0, new ListItem("任意", "-1"));

                //ddlSex数据绑定
                this.ddlSex.DataSource = Braletro.Public.Common.Dictionary.Sex.Get();
                this.ddlSex.DataTextField = "Value";
                this.ddlSex.DataValueField = "Key";
                this.ddlSex.DataBind();
                this.ddlSex.Items.Insert(0, new ListItem("任意", "-1"));

                //ddlWedlock数据绑定
                this.ddlWedlock.DataSource = Braletro.Public.Common.Dictionary.Wedlock.Get();
                this.ddlWedlock.DataTextField = "Value";
                this.ddlWedlock.DataValueField = "Key";
                this.ddlWedlock.DataBind();
                this.ddlWedlock.Items.Insert(0, new ListItem("任意", "-1"));

                //ddlMoveToMemberGroupID数据绑定
                this.ddlMoveToMemberGroupID.DataSource = new Braletro.Public.BusinessRules.MemberGroup().LoadDataSet((short)-1, -1, -1);
                this.ddlMoveToMemberGroupID.DataTextField = "Name";
                this.ddlMoveToMemberGroupID.DataValueField = "ID";
                this.ddlMoveToMemberGroupID.DataBind();
                // Removes from the move-target list the group equal to ddlMemberGroupID's
                // selection at this point, which is before the MemberGroupID request parameter is
                // applied below.
                if (!string.IsNullOrEmpty(this.ddlMemberGroupID.SelectedValue) && this.ddlMoveToMemberGroupID.Items.FindByValue(this.ddlMemberGroupID.SelectedValue) != null)
                { this.ddlMoveToMemberGroupID.Items.Remove(this.ddlMoveToMemberGroupID.Items.FindByValue(this.ddlMemberGroupID.SelectedValue)); }

                //设置某些控件的默认值
                if (!string.IsNullOrEmpty(SelectedValueStr = Caltenix.Web.Request.ReadParamsString("MemberGroupID", "")) && this.ddlMemberGroupID.Items.FindByValue(SelectedValueStr) != null) { if (this.ddlMemberGroupID.SelectedItem != null) { this.ddlMemberGroupID.SelectedItem.Selected = false; } this.ddlMemberGroupID.Items.FindByValue(SelectedValueStr).Selected = true; }
                // A default is applied only when the parameter is non-empty and matches an
                // existing item, and any prior selection is cleared first so the list never has
                // two selected items.
                if (!string.IsNullOrEmpty(LastLoginTimeType = Caltenix.Web.Request.ReadParamsString("LastLoginTimeType", "")) && this.ddlLastLoginTime.Items.FindByValue(LastLoginTimeType) != null) { if (this.ddlLastLoginTime.SelectedItem != null) { this.ddlLastLoginTime.SelectedItem.Selected = false; } this.ddlLastLoginTime.Items.FindByValue(LastLoginTimeType).Selected = true; }
                // Day counts are copied as raw text; MyDataBind does the numeric conversion.
                this.tbLastLoginTimeDay.Text = Caltenix.Web.Request.ReadParamsString("LastLoginTimeDay", "");
                if (!string.IsNullOrEmpty(AddTimeType = Caltenix.Web.Request.ReadParamsString("AddTimeType", "")) && this.ddlAddTime.Items.FindByValue(AddTimeType) != null) { if (this.ddlAddTime.SelectedItem != null) { this.ddlAddTime.SelectedItem.Selected = false; } this.ddlAddTime.Items.FindByValue(AddTimeType).Selected = true; }
                this.tbAddTimeDay.Text = Caltenix.Web.Request.ReadParamsString("AddTimeDay", "");

                //开始查询
                this.MyDataBind(true);
            }
        }

        /// <summary>
        /// A new search starts at page 1 and recounts, since changed filters may match a different
        /// number of rows.
        /// </summary>
        protected void btSelectData_Click(object sender, EventArgs e)
        {
            this.Pager.CurrentPageIndex = 1;
            this.MyDataBind(true);
        }

        /// <summary>
        /// Paging keeps the current filters and passes false, so only the page of rows is reloaded
        /// and no count query runs.
        /// </summary>
        protected void Pager_PageChanged(object src, EventArgs e)
        {
            this.MyDataBind(false);
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            int MemberGroupID = Caltenix.DataType.Convert.ToInt32(this.ddlMemberGroupID.SelectedValue, 1, int.MaxValue, -1);
            short Sex = Caltenix.DataType.Convert.ToInt16(this.ddlSex.SelectedValue, (short)1, short.MaxValue, -1);
            short Wedlock = Caltenix.DataType.Convert.ToInt16(this.ddlWedlock.SelectedValue, (short)1, short.MaxValue, -1);

            //最后登录时间范围限制
            DateTime LastLoginBeginTime = Caltenix.DataType.ConstValue.MixDateTime;
            // Both windows start as the widest range from ConstValue, so an empty or unreadable
            // day field leaves that time unfiltered.
            DateTime LastLoginEndTime = Caltenix.DataType.ConstValue.MaxDateTime;
            // The last argument is -1, and the check below treats -1 as meaning no day filter.
            int Addday = Caltenix.DataType.Convert.ToInt32(this.tbLastLoginTimeDay.Text, 0, int.MaxValue, -1);
            if (Addday > -1)
            {
                // Option 1 caps the last login at the end of the day N days ago, and option 2
                // makes that same moment the lower bound. For N = 3, both use today minus 3 days
                // at 23:59:59. Any other option value leaves the window open.
                if (this.ddlLastLoginTime.SelectedValue == "1") { LastLoginEndTime = System.DateTime.Today.AddDays(-Addday).AddHours(23).AddMinutes(59).AddSeconds(59); }
                if (this.ddlLastLoginTime.SelectedValue == "2") { LastLoginBeginTime = System.DateTime.Today.AddDays(-Addday).AddHours(23).AddMinutes(59).AddSeconds(59); }
            }

            //创建时间范围限制
            DateTime AddBeginTime = Caltenix.DataType.ConstValue.MixDateTime;
            DateTime AddEndTime = Caltenix.DataType.ConstValue.MaxDateTime;
            // Creation dates follow the same rules as the last-login window above.
            int Addday2 = Caltenix.DataType.Convert.ToInt32(this.tbAddTimeDay.Text, 0, int.MaxValue, -1);
            if (Addday2 > -1)
            {
                if (this.ddlAddTime.SelectedValue == "1") { AddEndTime = System.DateTime.Today.AddDays(-Addday2).AddHours(23).AddMinutes(59).AddSeconds(59); }
                if (this.ddlAddTime.SelectedValue == "2") { AddBeginTime = System.DateTime.Today.AddDays(-Addday2).AddHours(23).AddMinutes(59).AddSeconds(59); }
            }

            Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
            // Counting runs only when asked for; it takes the same filter arguments as LoadDataSet
            // and so only changes when the filters do.
            if (ReloadRecordCount)
            { this.Pager.RecordCount = brMember.RecordCount(this.tbLoginName.Text, this.cbxIsFullLoginName.Checked, this.tbDisplayName.Text, this.cbxIsFullDisplayName.Checked, this.tbEmail.Text, MemberGroupID, Sex, Wedlock, this.tbLastLoginIP.Text, LastLoginBeginTime, LastLoginEndTime, AddBeginTime, AddEndTime); }
            // The row offset is (CurrentPageIndex - 1) * PageSize, so page 3 with 20 rows per page
            // starts at row 40.
            this.rpMemberList.DataSource = brMember.LoadDataSet(this.tbLoginName.Text, this.cbxIsFullLoginName.Checked, this.tbDisplayName.Text, this.cbxIsFullDisplayName.Checked, this.tbEmail.Text, MemberGroupID, Sex, Wedlock, this.tbLastLoginIP.Text, LastLoginBeginTime, LastLoginEndTime, AddBeginTime, AddEndTime, (this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize, this.Pager.PageSize);
            this.rpMemberList.DataBind();
        }

        protected void btEnter_Click(object sender, EventArgs e)
        {
            // Action comes from a request parameter rather than from a server control, and it is
            // passed on unchanged in the redirect.
            string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty);
            string MemberIDs = string.Empty;
            // Only rows whose cbxSelect checkbox is checked and that have an lbID label
            // contribute, each ID followed by a comma.
            foreach (RepeaterItem ri in this.rpMemberList.Items) { if ((ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked) && ri.FindControl("lbID") != null) { MemberIDs += ((System.Web.UI.WebControls.Label)ri.FindControl("lbID")).Text + ","; } }
            // Drops the trailing comma, so checked rows 5 and 9 give "5,9"; with nothing checked,
            // the MemberID parameter is empty.
            MemberIDs = MemberIDs.TrimEnd(',');

            // Only the membergroupmove action, compared after ToLower, also sends the chosen
            // target group.
            if (Action.ToLower() == "membergroupmove")
            { this.Response.Redirect("/Admin/Member/MemberOperation" + base.ExtensionName + "?Action=" + Action + "&MemberID=" + MemberIDs + "&MoveToMemberGroupID=" + this.ddlMoveToMemberGroupID.SelectedValue); }
            else
            { this.Response.Redirect("/Admin/Member/MemberOperation" + base.ExtensionName + "?Action=" + Action + "&MemberID=" + MemberIDs); }
        }

        protected void rpMemberList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only while the repeater is being data-bound, so on postbacks that
            // rebuild items from view state this block does nothing.
            if (e.Item.DataItem != null)
            {
                this.drMyData = ((DataRowView)e.Item.DataItem).Row;
                // The cast requires the MemberGroupID column to hold an int.
                this.MyMemberGroup = this.brMemberGroup.LoadData((int)this.drMyData["MemberGroupID"]);
                // An empty group entity replaces a missing one, so code reading MyMemberGroup for
                // this row gets an object rather than null.
                if (this.MyMemberGroup == null) { this.MyMemberGroup = new Braletro.Public.Entity.pbMemberGroup(); }
            }
        }
    }
}
