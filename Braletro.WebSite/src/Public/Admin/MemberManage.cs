/*
 * Admin page that searches and lists members and sends the selected ones to an operations page.
 * The permission check runs on every request, postbacks included. The first request fills the
 * filter lists, preselects filters from request parameters and binds the first page. MyDataBind
 * turns the filter controls into arguments and passes the same set to both RecordCount and
 * LoadDataSet. btEnter_Click gathers the ticked member IDs and redirects. While the repeater
 * builds rows, ItemCreated stores each row and its member group in page fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// 功能：会员管理页
    /// 创建日期：2007-07-30
    /// </summary>
    public class MemberManage : Braletro.Public.Web.PageBase.PublicAdmin
    {
        /// <summary>
        /// These two fields describe the repeater item being created; each new item overwrites
        /// them.
        /// </summary>
        protected Braletro.Public.Entity.pbMemberGroup MyMemberGroup;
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
        /// Used by rpMemberList_ItemCreated; Page_Load declares a local with the same name, which
        /// hides this field inside that method.
        /// </summary>
        protected Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "会员管理";

            #region pageload
            #region 操作权限判断
            Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            bool[] MyPower = brMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { (int)Braletro.Public.MemberGroup.Power.Public_Member });
            if (MyPower[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.MemberGroup.Power.Public_Member));
                return;
            }
            #endregion
            // The permission check above sits outside this test, so it also guards postbacks such
            // as search, paging and btEnter.
            if (!IsPostBack)
            {

                Pager.PageSize = Braletro.Common.AppSetting.AdminDataPageSize;

                ddlMemberGroupID.DataSource = new Braletro.Public.BusinessRules.MemberGroup().LoadDataSet((short)-1, -1, -1);
                ddlMemberGroupID.DataTextField = "Name";
                ddlMemberGroupID.DataValueField = "ID";
                ddlMemberGroupID.DataBind();
                // "-1" means any group; MyDataBind reads group IDs with a minimum of 1 and -1 as
                // the fallback, so this choice gives -1 there.
                ddlMemberGroupID.Items.Insert(0, new ListItem("任意", "-1"));

                ddlSex.DataSource = Braletro.Public.Common.Dictionary.Sex.Get();
                ddlSex.DataTextField = "Value";
                ddlSex.DataValueField = "Key";
                ddlSex.DataBind();
                ddlSex.Items.Insert(0, new ListItem("任意", "-1"));

                ddlWedlock.DataSource = Braletro.Public.Common.Dictionary.Wedlock.Get();
                ddlWedlock.DataTextField = "Value";
                ddlWedlock.DataValueField = "Key";
                ddlWedlock.DataBind();
                ddlWedlock.Items.Insert(0, new ListItem("任意", "-1"));

                ddlMoveToMemberGroupID.DataSource = new Braletro.Public.BusinessRules.MemberGroup().LoadDataSet((short)-1, -1, -1);
                ddlMoveToMemberGroupID.DataTextField = "Name";
                ddlMoveToMemberGroupID.DataValueField = "ID";
                ddlMoveToMemberGroupID.DataBind();
                if (ddlMemberGroupID.SelectedValue != null && ddlMoveToMemberGroupID.Items.FindByValue(ddlMemberGroupID.SelectedValue) != null)
                {
                    ddlMoveToMemberGroupID.Items.Remove(ddlMoveToMemberGroupID.Items.FindByValue(ddlMemberGroupID.SelectedValue));
                }

                // A filter passed in the request is applied only when it matches an existing item;
                // any other value leaves the default selection.
                string MemberGroupID = Caltenix.Web.Request.ReadParamsString("MemberGroupID", "");
                if (!string.IsNullOrEmpty(MemberGroupID) && ddlMemberGroupID.Items.FindByValue(MemberGroupID) != null)
                {
                    if (ddlMemberGroupID.SelectedItem != null)
                    {
                        // The old selection is cleared first because a DropDownList with two
                        // selected items throws when it renders.
                        ddlMemberGroupID.SelectedItem.Selected = false;
                    }
                    ddlMemberGroupID.Items.FindByValue(MemberGroupID).Selected = true;
                }

                string LastLoginTimeType = Caltenix.Web.Request.ReadParamsString("LastLoginTimeType", "");
                if (!string.IsNullOrEmpty(LastLoginTimeType) && ddlLastLoginTime.Items.FindByValue(LastLoginTimeType) != null)
                {
                    if (ddlLastLoginTime.SelectedItem != null)
                    {
                        ddlLastLoginTime.SelectedItem.Selected = false;
                    }
                    ddlLastLoginTime.Items.FindByValue(LastLoginTimeType).Selected = true;
                }
                // The day count is copied as raw text; MyDataBind parses and validates it.
                tbLastLoginTimeDay.Text = Caltenix.Web.Request.ReadParamsString("LastLoginTimeDay", "");

                string AddTimeType = Caltenix.Web.Request.ReadParamsString("AddTimeType", "");
                if (!string.IsNullOrEmpty(AddTimeType) && ddlAddTime.Items.FindByValue(AddTimeType) != null)
                {
                    if (ddlAddTime.SelectedItem != null)
                    {
                        ddlAddTime.SelectedItem.Selected = false;
                    }
                    ddlAddTime.Items.FindByValue(AddTimeType).Selected = true;
                }
                tbAddTimeDay.Text = Caltenix.Web.Request.ReadParamsString("AddTimeDay", "");

                MyDataBind(true);
            }
            #endregion pageload
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // A new filter can produce fewer pages, so paging restarts at 1 and the total is
            // recounted.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        /// <summary>
        /// 分页导航
        /// </summary>
        protected void Pager_PageChanged(object src, EventArgs e)
        {
            MyDataBind(false);
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            #region 执行参数

            // Values below 1, including the "-1" of the any choices, become -1.
            int MemberGroupID = Caltenix.DataType.Convert.ToInt32(ddlMemberGroupID.SelectedValue, 1, Int32.MaxValue, -1);
            short Sex = Caltenix.DataType.Convert.ToInt16(ddlSex.SelectedValue, (short)1, Int16.MaxValue, (short)-1);
            short Wedlock = Caltenix.DataType.Convert.ToInt16(ddlWedlock.SelectedValue, (short)1, Int16.MaxValue, (short)-1);

            // By default the bounds are the widest constants, so the date filter has no effect
            // unless a day count is given.
            DateTime MixLastLoginTime = Caltenix.DataType.ConstValue.MixDateTime;
            DateTime MaxLastLoginTime = Caltenix.DataType.ConstValue.MaxDateTime;
            // Parsed as 0 or more; empty or invalid text gives -1, which turns this date filter
            // off.
            int LastLoginTimeDay = Caltenix.DataType.Convert.ToInt32(tbLastLoginTimeDay.Text, 0, Int32.MaxValue, -1);
            if (LastLoginTimeDay > -1)
            {
                // Choice "1" sets an upper bound: with N=3 the member must have last logged in no
                // later than 23:59:59 on the day three days before today.
                if (ddlLastLoginTime.SelectedValue == "1")
                {
                    MaxLastLoginTime = DateTime.Today.AddDays(0 - LastLoginTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlLastLoginTime.SelectedValue == "2")
                {
                    // Choice "2" uses the same instant as a lower bound, so that whole day is
                    // excluded as well as everything before it.
                    MixLastLoginTime = DateTime.Today.AddDays(0 - LastLoginTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }

            DateTime MixAddTime = Caltenix.DataType.ConstValue.MixDateTime;
            DateTime MaxAddTime = Caltenix.DataType.ConstValue.MaxDateTime;
            // Works like the last-login filter but bounds the date the member was added.
            int AddTimeDay = Caltenix.DataType.Convert.ToInt32(tbAddTimeDay.Text, 0, Int32.MaxValue, -1);
            if (AddTimeDay > -1)
            {
                if (ddlAddTime.SelectedValue == "1")
                {
                    MaxAddTime = DateTime.Today.AddDays(0 - AddTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlAddTime.SelectedValue == "2")
                {
                    MixAddTime = DateTime.Today.AddDays(0 - AddTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }

            #endregion 执行参数

            Braletro.Public.BusinessRules.Member MyData = new Braletro.Public.BusinessRules.Member();
            if (ReloadRecordCount)
            {
                // RecordCount and LoadDataSet must receive the same filters in the same order, or
                // the pager's total will not match the listed rows.
                Pager.RecordCount = MyData.RecordCount(tbLoginName.Text, cbxIsFullLoginName.Checked, tbDisplayName.Text, cbxIsFullDisplayName.Checked, tbEmail.Text, MemberGroupID, Sex, Wedlock, tbLastLoginIP.Text, MixLastLoginTime, MaxLastLoginTime, MixAddTime, MaxAddTime);
            }

            // Offset works the same way: page 2 with a page size of 20 starts at row 20.
            rpMemberList.DataSource = MyData.LoadDataSet(tbLoginName.Text, cbxIsFullLoginName.Checked, tbDisplayName.Text, cbxIsFullDisplayName.Checked, tbEmail.Text, MemberGroupID, Sex, Wedlock, tbLastLoginIP.Text, MixLastLoginTime, MaxLastLoginTime, MixAddTime, MaxAddTime, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpMemberList.DataBind();
        }

        /// <summary>
        /// 跳转到操作页
        /// </summary>
        protected void btEnter_Click(object sender, EventArgs e)
        {
            #region 获得ID串
            // The action comes from this page's request parameters, not from a control.
            string MyAction = Caltenix.Web.Request.ReadParamsString("Action", string.Empty);
            string MemberIDs = string.Empty;
            foreach (RepeaterItem ri in rpMemberList.Items)
            {
                // Both controls are checked for null before the casts, so a row template without
                // them is skipped.
                if (ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked && ri.FindControl("lbID") != null)
                {
                    MemberIDs += ((Label)ri.FindControl("lbID")).Text + ",";
                }
            }
            // Ticked IDs 5 and 9 give "5," then "9," and end as "5,9"; with nothing ticked the
            // list is empty.
            MemberIDs = MemberIDs.TrimEnd(',');
            #endregion

            // Only a membergroupmove action adds the target group; any other action sends just the
            // IDs.
            if (MyAction.ToLower() == "membergroupmove")
            {
                Response.Redirect("/Admin/Member/MemberOperation" + ExtensionName + "?Action=" + MyAction + "&MemberID=" + MemberIDs + "&MoveToMemberGroupID=" + ddlMoveToMemberGroupID.SelectedValue);
            }
            else
            {
                Response.Redirect("/Admin/Member/MemberOperation" + ExtensionName + "?Action=" + MyAction + "&MemberID=" + MemberIDs);
            }
        }

        /// <summary>
        /// 会员列表项目Item_Create事件
        /// </summary>
        protected void rpMemberList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only while the repeater is data-binding; items rebuilt from view
            // state on a postback have none and are skipped.
            if (e.Item.DataItem != null)
            {
                drMyData = ((DataRowView)e.Item.DataItem).Row;

                // This runs one group lookup per row; the cast needs MemberGroupID to be stored as
                // an int. A missing group is replaced by an empty entity, so later reads of
                // MyMemberGroup do not meet a null.
                MyMemberGroup = brMemberGroup.LoadData((int)drMyData["MemberGroupID"]);
                if (MyMemberGroup == null)
                {
                    MyMemberGroup = new Braletro.Public.Entity.pbMemberGroup();
                }
            }
        }
    }
}
