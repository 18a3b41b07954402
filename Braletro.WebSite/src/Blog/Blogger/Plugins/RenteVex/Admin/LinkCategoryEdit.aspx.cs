/*
 * Edit form for one link category of the current blog, chosen by the CategoryID query parameter.
 * On first load it loads the category and rejects it if it is missing or belongs to another blog.
 * It then copies the category's fields into the form, preselecting icon and sort order only when
 * the stored value is in the list. btSave_Click loads the category again, repeats the ownership
 * check and writes the form values back with one Update call.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Dictionary;
using RBD = Braletro.Blog.Plugins.RenteVex.BusinessRules;
using RBE = Braletro.Blog.Plugins.RenteVex.Entity;

namespace Braletro.WebSite.Blog.Blogger.Plugins.RenteVex.Admin
{
    public partial class LinkCategoryEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        new protected void Page_PreInit(object sender, EventArgs e)
        {
            base.Page_PreInit(sender, e);
            this.MasterPageFile = "~/" + SysType.GetPath("Blog") + "/Blogger/Admin/BloggerAdmin.master";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "链接分类管理";

            if (!base.IsPostBack)
            {
                // The ID is converted with bounds 1 to int.MaxValue and fallback 0. An unusable ID
                // then has to pass the null and ownership check below.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                RBD::LinkCategory Category = new RBD::LinkCategory();
                RBE::bgLinkCategory Entity = Category.LoadData(CategoryID);

                // Comparing BlogID with the current blog rejects a category from another blog,
                // even when its ID is typed into the URL.
                if (Entity == null || Entity.BlogID != MyBlogData.ID)
                {
                    Handler.Error("编辑链接分类", Request.RawUrl, Request.RawUrl, new Exception("编辑的链接分类不存在"));
                    return;
                }

                //初始化：链接图标
                this.ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + base.AppUrl + "/Global/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                this.ddlIcon.DataSource = Icon.Get();
                this.ddlIcon.DataTextField = "Key";
                this.ddlIcon.DataValueField = "Value";
                this.ddlIcon.DataBind();
                // The no-icon item is inserted after binding, so a category with an empty Icon
                // finds and selects it below.
                this.ddlIcon.Items.Insert(0, new ListItem("无图标", string.Empty));

                if (this.ddlIcon.Items.FindByValue(Entity.Icon) != null)
                {
                    // The existing selection is cleared first, because a DropDownList rejects
                    // having two selected items.
                    this.ddlIcon.SelectedItem.Selected = false;
                    this.ddlIcon.Items.FindByValue(Entity.Icon).Selected = true;
                }

                this.tbName.Text = Entity.Name;
                this.cbxShowImages.Checked = Entity.ShowImages;
                this.cbxShowDescription.Checked = Entity.ShowDescription;
                this.cbxShowRating.Checked = Entity.ShowRating;
                this.cbxShowUpdated.Checked = Entity.ShowUpdated;

                // A SortOrder value that is not in the list leaves the default selection
                // unchanged.
                if (ddlSortOrder.Items.FindByValue(Entity.SortOrder) != null)
                {
                    this.ddlSortOrder.SelectedItem.Selected = false;
                    this.ddlSortOrder.Items.FindByValue(Entity.SortOrder).Selected = true;
                }

                this.cbxSortAsc.Checked = Entity.SortAsc;
                this.tbListLimit.Text = Entity.ListLimit.ToString();
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID is read from the query string again because the first-load branch does
                // not run on postback.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                RBD::LinkCategory Category = new RBD::LinkCategory();
                RBE::bgLinkCategory Entity = Category.LoadData(CategoryID);
                if (Entity == null || Entity.BlogID != MyBlogData.ID)
                    throw new Exception("编辑的链接分类不存在");

                // ListLimit is converted with bounds 0 to 32767 and fallback 0.
                short ListLimit = Caltenix.DataType.Convert.ToInt16(this.tbListLimit.Text, 0, 32767, 0);
                Category.Update(CategoryID, this.tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked, cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, ListLimit);

                string[] Text = { "返回链接分类管理", "返回控制面板", "返回博客首页" };
                string[] Url = { base.MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + base.ExtensionName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };
                Handler.Succeed("编辑链接分类成功！", Text, Url);
            }
            catch (Exception exp)
            {
                // Any failure, including the missing-category exception above, is reported with
                // the current URL as the return target.
                Handler.Error("编辑链接分类", Request.RawUrl, Request.RawUrl, exp);
            }
        }
    }
}
