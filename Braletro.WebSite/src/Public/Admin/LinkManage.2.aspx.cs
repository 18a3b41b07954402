/*
 * Lists links a page at a time, filtered by category, and deletes the rows whose checkboxes are
 * ticked. Permission check 70 and the list setup run only on the first request. Postbacks skip
 * them, and the delete handler makes its own check with 76. MyDataBind counts and loads links for
 * the selected category, and rpLink_ItemCreated loads each row's category into MyCategoryData.
 * Because nothing is rebound on postback, the repeater items still carry the posted checkbox
 * states when btDelete_Click reads them.
 */
using System;
using System.Web.UI.WebControls;

using Caltenix.DataType;
using Caltenix.DataFormat;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Public.Admin
{
    public class LinkManage : PublicAdmin
    {
        /// <summary>
        /// 链接分类数据结构
        /// </summary>
        protected pbLinkCategory MyCategoryData;
        /// <summary>
        /// 链接分类业务对象
        /// </summary>
        protected LinkCategory brLinkCategory = null;
        protected DropDownList ddlLinkCategory;
        protected Button btSelectData;
        protected Repeater rpLink;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected Button btDelete;
        /// <summary>
        /// 页面初始化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //设定页面Title
            this.MyTitle = "链接管理";

            if (!IsPostBack)
            {
                #region 判断会员是否具有该页面的访问权限

                MemberGroup brMemberGroup = new MemberGroup();
                bool[] reVal = brMemberGroup.PowerCheck(
                    this.AdminMember.MemberGroupID, 70);
                if (!reVal[0])
                {
                    Handler.Error(
                        this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(70));
                    return;
                }
                #endregion 判断会员是否具有该页面的访问权限

                // Returning the confirm result from onclick cancels the postback when the user
                // declines.
                this.btDelete.Attributes.Add("onclick", "return confirm('您是否确定要删除这些链接？');");

                this.Pager.PageSize = AppSetting.AdminDataPageSize;

                this.brLinkCategory = new LinkCategory();
                this.ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet();
                this.ddlLinkCategory.DataTextField = "Name";
                this.ddlLinkCategory.DataValueField = "ID";
                this.ddlLinkCategory.DataBind();
                // The "all" item has the value -1, which MyDataBind passes through as the category
                // filter.
                this.ddlLinkCategory.Items.Insert(0, new ListItem("所有", "-1"));


                string CategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
                if (this.ddlLinkCategory.Items.FindByValue(CategoryID) != null)
                {
                    // Clearing the current selection first keeps the list at one selected item.
                    this.ddlLinkCategory.SelectedItem.Selected = false;
                    this.ddlLinkCategory.Items.FindByValue(CategoryID).Selected = true;
                }

                this.MyDataBind(true);
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="ReloadRecordCount">重载记录数与否的标志变量</param>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Link brLink = new Link();
            // The lower bound here is -1, so the "all" value -1 is accepted alongside real
            // category IDs; the short is widened to int for both calls.
            short CategoryID = this.ddlLinkCategory.SelectedValue.ToInt16(-1, short.MaxValue, -1);
            if (ReloadRecordCount)
            {
                this.Pager.RecordCount = brLink.RecordCount((int)CategoryID);
            }
            // The pager index is 1-based, so page 2 with a page size of 20 skips 20 rows.
            this.rpLink.DataSource = brLink.LoadDataSet((int)CategoryID, (this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize, this.Pager.PageSize);
            this.rpLink.DataBind();
        }
        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btSelectData_Click(object sender, EventArgs e)
        {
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
        /// 友情链接子项创建时
        /// </summary>
        protected void rpLink_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            //设定常规
            if (e.Item.DataItem != null)
            {
                if (this.brLinkCategory == null)
                {
                    this.brLinkCategory = new LinkCategory();
                }
                else
                {
                    this.brLinkCategory = new LinkCategory();
                }

                // One category load runs per created row. The row's CategoryID is converted with
                // fallback -1, and MyCategoryData holds that row's category until the next item
                // replaces it.
                this.MyCategoryData = this.brLinkCategory.LoadData(
                    ((System.Data.DataRowView)e.Item.DataItem).Row["CategoryID"].ToInt32(1, int.MaxValue, -1));
            }
        }
        /// <summary>
        /// 删除按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDelete_Click(object sender, EventArgs e)
        {

            try
            {
                #region 判断会员是否具有该页面的访问权限

                MemberGroup brMemberGroup = new MemberGroup();
                bool[] reVal = brMemberGroup.PowerCheck(
                    this.AdminMember.MemberGroupID, 76);
                if (!reVal[0])
                {
                    Handler.Error(
                        this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(76));
                    return;
                }
                #endregion 判断会员是否具有该页面的访问权限

                //查找ID
                string MyLinkID = string.Empty;
                // Only items that contain both a cbxSelect checkbox and an lbID label count, and
                // each checked one appends its label text and a comma, so rows 5 and 9 give
                // "5,9,".
                foreach (System.Web.UI.WebControls.RepeaterItem c in this.rpLink.Items)
                {
                    if (c.FindControl("cbxSelect") != null && ((CheckBox)c.FindControl("cbxSelect")).Checked && c.FindControl("lbID") != null)
                    {
                        MyLinkID += ((Label)c.FindControl("lbID")).Text + ",";
                    }
                }
                // Trimming the trailing comma keeps Split from producing an empty last element:
                // "5,9," becomes "5,9" and then [5, 9]. With nothing checked, the string stays
                // empty and Split returns one empty element.
                MyLinkID = MyLinkID.TrimEnd(',');
                //实例化pbLink
                int[] MyLinkArray = MyLinkID.Split(',').ToInt32(1, int.MaxValue, 0);
                Link brLink = new Link();
                // All selected IDs go to Delete in a single call.
                brLink.Delete(MyLinkArray);

                //操作成功
                Handler.Succeed("删除链接分类成功！",
                    new string[] { "返回链接管理", "返回公共框架管理首页" },
                    new string[] { this.AppUrl + "/Admin/Link/LinkManage" + this.ExtensionName, this.AppUrl + "/Admin/Default" + this.ExtensionName }
                 );
            }
            catch (Exception ex)
            {
                // Any exception from the delete goes to an error page pointing back at this page.
                Handler.Error("删除链接", this.CurrentUrl, this.CurrentUrl, ex);
            }
        }
    }
}
