/*
 * Admin page that lists the current blog's links for one link category at a time, pages through
 * them and deletes the checked ones. Page_Load fills the category dropdown on the first request
 * and binds the list. btSelectData_Click and Pager_PageChanged call MyDataBind again, recounting
 * only when the filter changes. rpLink_ItemCreated loads each row's category into MyCategoryData
 * for the item template, and btDelete_Click reports success or failure through Common.Web.Handler.
 */
namespace Braletro.WebSite.Blog.Blogger.Plugins.RenteVex.Admin
{
    #region using namespaces

    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using Caltenix.DataType;
    using Caltenix.Web;

    using Wuqi.Webdiyer;

    using Braletro.Common;
    using Braletro.Blog.Plugins.RenteVex.Common;
    using Braletro.Blog.Plugins.RenteVex.Entity;
    using Braletro.Blog.Plugins.RenteVex.BusinessRules;
    using Braletro.Blog.Web.PageBase;

    using Convert = Caltenix.DataType.Convert;

    #endregion

    public class Default : BloggerAdmin
    {
        #region 变量定义

        protected bgLinkCategory MyCategoryData;
        protected LinkCategory brLinkCategory;
        protected DropDownList ddlLinkCategory;
        protected Button btSelectData;
        protected Repeater rpLink;
        protected AspNetPager Pager;
        protected Button btDelete;

        #endregion

        #region 构造函数

        protected void Page_PreInit(object sender, EventArgs e)
        {
            base.Page_PreInit(sender, e);

            // The master page can only be set during PreInit; the base handler runs first.
            this.MasterPageFile = "~/" + SysType.GetPath("Blog") + "/Blogger/Admin/BloggerAdmin.master";
        }
        #endregion

        #region 事件处理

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

                // A CategoryID from the request preselects that category only if it is in the
                // list; any other value keeps the default selection.
                string CategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
                if (ddlLinkCategory.Items.FindByValue(CategoryID) != null)
                {
                    // The current item is deselected first because a DropDownList does not allow
                    // more than one selected item.
                    ddlLinkCategory.SelectedItem.Selected = false;
                    ddlLinkCategory.Items.FindByValue(CategoryID).Selected = true;
                }

                MyDataBind(true);
            }
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            // Passing false keeps the existing RecordCount, which is enough when only the page
            // index changed and the category stayed the same.
            Link brLink = new Link();

            short CategoryID = Convert.ToInt16(ddlLinkCategory.SelectedValue, -1, short.MaxValue, -1);

            //重绑数据总数
            if (ReloadRecordCount)
            {
                //绑定数据总数
                Pager.RecordCount = brLink.RecordCount(MyBlogData.ID, CategoryID);
            }

            //绑定
            rpLink.DataSource = brLink.LoadDataSet(MyBlogData.ID, CategoryID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLink.DataBind();
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // Resets to page 1 so a newly chosen category does not open on a page beyond its own
            // count.
            Pager.CurrentPageIndex = 1;

            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // Rebinds only when the page actually changes, and keeps the record count because the
            // filter is unchanged.
            if (Pager.CurrentPageIndex != e.NewPageIndex)
            {
                Pager.CurrentPageIndex = e.NewPageIndex;

                MyDataBind(false);
            }
        }

        protected void rpLink_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                // A new LinkCategory is created for each row either way and is then used to load
                // that row's category into MyCategoryData.
                if (brLinkCategory == null)
                {
                    brLinkCategory = new LinkCategory();
                }
                else
                {
                    brLinkCategory = new LinkCategory();
                }
                MyCategoryData = brLinkCategory.LoadData(Convert.ToInt32(((DataRowView)e.Item.DataItem).Row["CategoryID"], 1, int.MaxValue, -1));
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                string strLinkID = string.Empty;
                foreach (RepeaterItem item in rpLink.Items)
                {
                    // Only items that have both a checked cbxSelect checkbox and an lbID label
                    // contribute an ID.
                    if (item.FindControl("cbxSelect") != null && ((CheckBox)item.FindControl("cbxSelect")).Checked
                        && item.FindControl("lbID") != null
                        )
                    {
                        strLinkID += ((Label)item.FindControl("lbID")).Text + ",";
                    }
                }
                // The IDs are joined as '3,7,'; the trailing comma is removed before splitting.
                string[] arr = strLinkID.TrimEnd(',').Split(',');
                int[] arrID = Convert.ToInt32(arr, 1, int.MaxValue, 0);

                Link brLink = new Link();
                // All checked links are removed in one call; any exception goes to Handler.Error
                // with the current URL.
                brLink.Delete(arrID);

                string[] arrReturnText = new string[] { "返回链接管理", "返回控制面板", "返回博客首页" };
                string[] arrReturnUrl = new string[] { 
                    MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + ExtensionName,
                    MyBloggerUrl + "/Admin/Default" + ExtensionName,
                    MyBloggerUrl + "/Default" + ExtensionName };
                // The success page offers three ways back: this page, the control panel and the
                // blog home.
                Common.Web.Handler.Succeed("删除链接成功！", arrReturnText, arrReturnUrl);
            }
            catch (Exception objException)
            {
                Common.Web.Handler.Error("删除链接", Request.RawUrl, Request.RawUrl, objException);
            }
        }

        #endregion
    }
}
