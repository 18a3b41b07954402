/*
 * Lists the current blog's links by category, one page at a time, and deletes the rows whose
 * checkboxes are checked. On the first request Page_Load fills the category dropdown and binds the
 * list. The search button and the pager both go through MyDataBind, and only the button recounts
 * the records. btDelete_Click collects the IDs of checked rows, deletes them together and shows a
 * result page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Caltenix.DataType;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public partial class Default : BloggerAdmin
    {
        /// <summary>
        /// Category of the row currently being created; rpLink_ItemCreated replaces it for each
        /// row.
        /// </summary>
        protected bgLinkCategory MyCategoryData;

        protected Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory brLinkCategory;

        protected void Page_Load(object sender, EventArgs e)
        {
            //将页面标题等信息绑定到前台
            MyTitle = "链接管理";

            if (!IsPostBack)
            {
                // Created here only on the first request; rpLink_ItemCreated creates its own
                // instance for each row.
                brLinkCategory = new Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory();

                ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID);
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();
                // A CategoryID in the request picks the initial category when it matches a bound
                // item.
                String GetCategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", String.Empty);
                if (ddlLinkCategory.Items.FindByValue(GetCategoryID) != null)
                {
                    // A DropDownList allows only one selected item, so the current selection is
                    // cleared before the requested one is selected.
                    ddlLinkCategory.SelectedItem.Selected = false;
                    ddlLinkCategory.Items.FindByValue(GetCategoryID).Selected = true;
                }

                MyDataBind(true); 
            }
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Blog.Plugins.RenteVex.BusinessRules.Link brLink = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
            // Both the count and the page are scoped to the current blog's ID and the selected
            // category.
            short GetCategoryID = Caltenix.DataType.Convert.ToInt16(ddlLinkCategory.SelectedValue, -1, Int16.MaxValue, -1);

            if (ReloadRecordCount)
            {
                Pager.RecordCount = brLink.RecordCount(MyBlogData.ID, GetCategoryID);
            }
            rpLink.DataSource = brLink.LoadDataSet(MyBlogData.ID, GetCategoryID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLink.DataBind();
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // A new category changes the result, so paging restarts at page 1 and the count is
            // recomputed.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            MyDataBind(false);
        }

        protected void rpLink_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            // Only items created during DataBind carry a row; items rebuilt on postback are
            // skipped.
            if (e.Item.DataItem != null)
            {
                brLinkCategory = new Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory();
                MyCategoryData = brLinkCategory.LoadData(Caltenix.DataType.Convert.ToInt32(((DataRowView)e.Item.DataItem).Row["CategoryID"], 1, int.MaxValue, -1));
            }
        }
        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //取主键
                String GetID = String.Empty;
                // Builds a comma-separated list from the lbID text of every row whose cbxSelect is
                // checked; the list is then trimmed and split back into integers.
                foreach (RepeaterItem Item in rpLink.Items)
                {
                    if (Item.FindControl("cbxSelect") != null 
                        && ((CheckBox)Item.FindControl("cbxSelect")).Checked
                        && Item.FindControl("lbID") != null)
                    {
                        GetID += ((Label)Item.FindControl("lbID")).Text + ",";
                    }
                }
                //取主键的删除内容
                GetID = GetID.TrimEnd(','); 
                int[] IDs = Caltenix.DataType.Convert.ToInt32(GetID.Split(','), 1, int.MaxValue, 0); 

                Braletro.Blog.Plugins.RenteVex.BusinessRules.Link Rules = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
                // All selected links are deleted in a single call.
                Rules.Delete(IDs);

                //删除成功提示内容
                String[] ToPagesName = new String[3];
                String[] ToPagesUrl = new String[3];
                ToPagesName[0] = "返回链接管理";
                ToPagesUrl[0] = MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + ExtensionName;
                ToPagesName[1] = "返回控制面板";
                ToPagesUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                ToPagesName[2] = "返回博客首页";
                ToPagesUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                // On success the user gets three return links; any exception thrown while
                // collecting or deleting goes to the error handler, with the current URL as both
                // targets.
                Handler.Succeed("删除链接成功！", ToPagesName, ToPagesUrl);
            }
            catch (Exception MyException)
            {
                Handler.Error("删除链接", CurrentUrl, CurrentUrl, MyException);
            }
        }
    }
}
