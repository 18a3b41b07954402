/*
 * Admin page for a blog's link categories: it lists them a page at a time, adds a new one from the
 * form, and deletes one on request. Page_Load first handles Action=delete, then attaches the
 * client-side icon preview and fills both dropdowns on the first request only, relying on view
 * state after postbacks. It then rebinds the repeater on every request. Add and delete both report
 * through Handler.Succeed with three return links, or through Handler.Error with the current URL.
 */
using System;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Common;
using Braletro.Common.Web;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Dictionary;
using System.Web.UI.WebControls;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public class LinkCategoryManage : BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.Repeater rpLinkCategory;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected System.Web.UI.WebControls.DropDownList ddlIcon;
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.CheckBox cbxShowImages;
        protected System.Web.UI.WebControls.CheckBox cbxShowDescription;
        protected System.Web.UI.WebControls.CheckBox cbxShowRating;
        protected System.Web.UI.WebControls.CheckBox cbxShowUpdated;
        protected System.Web.UI.WebControls.DropDownList ddlSortOrder;
        protected System.Web.UI.WebControls.CheckBox cbxSortAsc;
        protected System.Web.UI.WebControls.TextBox tbListLimit;
        protected System.Web.UI.WebControls.Button btSave;

        protected string SortOrderText;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "链接分类管理";
            // Lower-casing makes the Action match case-insensitive.
            string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

            // Deletion runs before the listing is bound at the end of Page_Load, so that listing
            // is read after the removal.
            if (Action == "delete") Delete();

            // Shows the chosen icon from AppUrl/Common/Images/Icon/; the empty-valued first item
            // hides the preview.
            ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
            if (!IsPostBack)
            {
                // The icon dictionary binds Key as text and Value as value, while the sort-order
                // list below binds the other way round.
                ddlIcon.DataSource = Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // Inserted after DataBind so the bind does not replace it; its empty value is what
                // the preview script and Add receive for "no icon".
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                ddlSortOrder.DataSource = Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder.Get();
                ddlSortOrder.DataTextField = "Value";
                ddlSortOrder.DataValueField = "Key";
                ddlSortOrder.DataBind();
            }

            // Runs on every request, including postbacks, and always refreshes the record count.
            MyDataBind(true);
        }


        /// <summary>
        /// Turns the 1-based CurrentPageIndex into a row offset, e.g. page 3 with PageSize 10
        /// starts at row 20; page changes pass false because the total is unchanged.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            LinkCategory brLinkCategory = new LinkCategory();
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brLinkCategory.RecordCount(MyBlogData.ID);
            }
            rpLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLinkCategory.DataBind();
        }

        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            MyDataBind(false);
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                LinkCategory brLinkCategory = new LinkCategory();

                // Text that cannot be parsed or falls outside 0 to Int16.MaxValue becomes 0.
                short ListLimit = Caltenix.DataType.Convert.ToInt16(tbListLimit.Text, 0, System.Int16.MaxValue, 0);

                int LinkCategoryID = brLinkCategory.Add(
                    MyBlogData.ID,
                    tbName.Text,
                    cbxShowImages.Checked,
                    cbxShowDescription.Checked,
                    cbxShowRating.Checked,
                    cbxShowUpdated.Checked,
                    cbxSortAsc.Checked,
                    ddlSortOrder.SelectedValue,
                    ddlIcon.SelectedValue,
                    ListLimit);

                string[] _MenuText = { "返回链接分类管理", "返回控制面板", "返回博客首页" };
                string[] _MenuUrl = { MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Handler.Succeed("添加链接分类成功！", _MenuText, _MenuUrl);
            }
            catch (Exception ex)
            {
                // Any exception from parsing or Add is reported with the current URL as both
                // return targets.
                Handler.Error("添加链接分类", this.CurrentUrl, this.CurrentUrl, ex);
            }
        }


        protected void Delete()
        {
            try
            {
                // The lower bound is 1, so missing or invalid input becomes 0.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                LinkCategory brLinkCategory = new LinkCategory();
                // The request token must match DeleteToken before anything is loaded or removed.
                if (Caltenix.Web.Request.ReadParamsString("Token", string.Empty) != DeleteToken)
                {
                    throw new Exception("删除链接分类的请求无效");
                }
                Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory LinkCategoryData = brLinkCategory.LoadData(CategoryID);
                // A category whose BlogID is not the current blog's is treated the same as a
                // missing one, so only this blog's categories can be deleted.
                if (LinkCategoryData == null || LinkCategoryData.BlogID != MyBlogData.ID)
                {
                    throw new Exception("删除的链接分类不存在");
                }
                brLinkCategory.Delete(CategoryID);

                string[] _MenuText = { "返回链接分类管理", "返回控制面板", "返回博客首页" };
                string[] _MenuUrl = { MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Handler.Succeed("删除链接分类成功！", _MenuText, _MenuUrl);
            }
            catch (Exception ex)
            {
                Handler.Error("删除链接分类", this.CurrentUrl, this.CurrentUrl, ex);
            }
        }
    }
}
