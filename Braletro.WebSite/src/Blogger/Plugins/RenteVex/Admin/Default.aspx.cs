/*
 * Lists a blog's links in a repeater that is filtered by category and paged, and deletes the links
 * an admin ticks. On first load, Page_Load fills the category dropdown, preselects the category
 * named in the request, and calls MyDataBind, which every path uses to fetch the current page of
 * links. Choosing a category resets to page one and recounts the records, while paging reuses the
 * count already held. Delete gathers the IDs of the checked rows, hands them to Link in one call,
 * then shows a success page with three ways back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Entity;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public class Default : BloggerAdmin
    {
        #region Class Instantiation

        // Business Rules
        protected bgLinkCategory MyCategoryData;
        /// <summary>
        /// Used by Page_Load to fill the dropdown and by rpLink_ItemCreated for each row's category
        /// lookup.
        /// </summary>
        protected LinkCategory brLinkCategory;

        #endregion

        #region 临时变量

        protected HtmlForm MainForm;
        protected DropDownList ddlLinkCategory;
        protected Button btSelectData;
        protected Repeater rpLink;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected Button btDelete;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "链接管理";
            if (!IsPostBack)
            {
                brLinkCategory = new LinkCategory();
                ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID);
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();
                String tempCategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", String.Empty);
                // The selection changes only when the requested category is in the list. The
                // current item is cleared first because a DropDownList throws if two items are
                // selected.
                if (ddlLinkCategory.Items.FindByValue(tempCategoryID) != null)
                {
                    ddlLinkCategory.SelectedItem.Selected=false;
                    ddlLinkCategory.Items.FindByValue(tempCategoryID).Selected = true;
                }
                MyDataBind(true);
            }
        }

        protected void MyDataBind(Boolean ReloadRecordCount)
        {

            Link brLink = new Link();
            Int16 CategoryID = Caltenix.DataType.Convert.ToInt16(ddlLinkCategory.SelectedValue, (short)-1, Int16.MaxValue, (short)-1);
            if (ReloadRecordCount)
            {
                // The total is recounted only when the filter may have changed; paging keeps the
                // value Pager already holds.
                Pager.RecordCount = brLink.RecordCount(MyBlogData.ID,CategoryID);
            }
            // Rows are fetched by offset: page 3 with PageSize 20 skips (3-1)*20 = 40 records and
            // takes 20.
            rpLink.DataSource = brLink.LoadDataSet(MyBlogData.ID, CategoryID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLink.DataBind();
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // Back to page one, since the new category may have fewer pages than the current
            // index.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            MyDataBind(false);
        }

        protected void rpLink_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only while the repeater is being data-bound, so items rebuilt on
            // postback skip the lookup.
            if (e.Item.DataItem != null)
            {
                if (brLinkCategory == null)
                {
                    brLinkCategory = new LinkCategory();
                }
                else
                {
                    brLinkCategory = new LinkCategory();
                }
                // Each row's CategoryID is read from its DataRowView and loaded into
                // MyCategoryData, so there is one lookup per row.
                MyCategoryData = brLinkCategory.LoadData(Caltenix.DataType.Convert.ToInt32(((System.Data.DataRowView)e.Item.DataItem).Row["CategoryID"], 1, int.MaxValue, -1));
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                string ID = string.Empty;  //保存用户识别组合ID
                foreach (RepeaterItem myItem in rpLink.Items)
                {
                    // Builds a comma-joined list from the lbID label of every checked row; for
                    // example, rows 3 and 7 give "3,7,".
                    if (myItem.FindControl("cbxSelect") != null && ((CheckBox)myItem.FindControl("cbxSelect")).Checked)
                    {
                        if (myItem.FindControl("lbID") != null)
                        {
                            ID = ID + ((Label)myItem.FindControl("lbID")).Text + ",";
                        }
                    }
                }
                // The trailing comma is dropped so the split below gives ["3","7"] with no empty
                // last element.
                ID = ID.TrimEnd(',');
                //删除选中的项，假如是多项则以","为分割点，将字符串转换成数组
                int[] intId = Caltenix.DataType.Convert.ToInt32(ID.Split(','), 1, int.MaxValue, 0);

                Link brLink = new Link();
                brLink.Delete(intId);
                // Labels and URLs are matched by position, so both arrays must keep the same
                // length and order.
                string[] strAdminText = { "返回链接管理", "返回控制面板", "返回博客首页" };
                string[] strAdminUrl = { MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Handler.Succeed("删除链接成功！", strAdminText, strAdminUrl);
            }
            catch (Exception exp)
            {
                // Any failure while collecting or deleting IDs is reported through Handler.Error,
                // with the current page as the return target.
                Handler.Error("删除链接", CurrentUrl, CurrentUrl, exp);
            }
        }
    }
}
