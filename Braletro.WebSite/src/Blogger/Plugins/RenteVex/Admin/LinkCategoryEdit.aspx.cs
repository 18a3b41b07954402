/*
 * Edits a link category owned by the current blog. On the first request, the category named by the
 * CategoryID parameter is loaded, checked against MyBlogData.ID, and copied into the form,
 * including an icon list with a client-side preview. On save the same load and ownership check is
 * repeated before Update writes every form value back. A success page with three return links
 * follows. Any exception during save goes to the error handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Common.Web;
using Caltenix.DataType;
using Braletro.Common.Dictionary;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Caltenix.Web;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public class LinkCategoryEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected DropDownList ddlIcon;
        protected TextBox tbName;
        protected CheckBox cbxShowImages;
        protected CheckBox cbxShowDescription;
        protected CheckBox cbxShowRating;
        protected CheckBox cbxShowUpdated;
        protected DropDownList ddlSortOrder;
        protected CheckBox cbxSortAsc;
        protected TextBox tbListLimit;
        protected Button btSave;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "链接分类管理";
            if (!IsPostBack)
            {
                // The same parameter is read again in btSave_Click, so the query string must still
                // carry CategoryID when the form posts back.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                LinkCategory bc = new LinkCategory();
                bgLinkCategory bc_Data = bc.LoadData(CategoryID);
                // A category belonging to another blog is rejected with the same message as a
                // missing one.
                if (bc_Data == null || bc_Data.BlogID != MyBlogData.ID)
                {
                    Handler.Error("编辑链接分类", CurrentUrl, CurrentUrl, new Exception("编辑的链接分类不存在"));
                    return;
                }

                // Choosing an icon swaps the LinkIconPreview image to that file under
                // /Common/Images/Icon/. The empty "无图标" choice hides the preview instead.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // The empty option is inserted after DataBind, because binding rebuilds the item
                // list and would drop it.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
                // The stored icon is preselected only when it is still in the list. Otherwise the
                // empty first option stays selected.
                if (ddlIcon.Items.FindByValue(bc_Data.Icon) != null)
                {
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(bc_Data.Icon).Selected = true;
                }

                tbName.Text = bc_Data.Name;
                cbxShowImages.Checked = bc_Data.ShowImages;
                cbxShowDescription.Checked = bc_Data.ShowDescription;
                cbxShowRating.Checked = bc_Data.ShowRating;
                cbxShowUpdated.Checked = bc_Data.ShowUpdated;
                // The sort order is restored only when the stored value matches one of the
                // dropdown's items.
                if (ddlSortOrder.Items.FindByValue(bc_Data.SortOrder) != null)
                {
                    ddlSortOrder.SelectedItem.Selected = false;
                    ddlSortOrder.Items.FindByValue(bc_Data.SortOrder).Selected = true;
                }
                cbxSortAsc.Checked = bc_Data.SortAsc;
                tbListLimit.Text = bc_Data.ListLimit.ToString();
            }
        }
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                LinkCategory bc = new LinkCategory();
                bgLinkCategory bc_Data = bc.LoadData(CategoryID);
                // The ownership check is repeated on save rather than trusting the first request,
                // and it throws so that the catch below reports it.
                if (bc_Data == null || bc_Data.BlogID != MyBlogData.ID)
                    throw new Exception("编辑的链接分类不存在");
                // The list limit text is converted to a short here and then passed as the last
                // argument to Update.
                short ListLimit = Caltenix.DataType.Convert.ToInt16(tbListLimit.Text, 0, short.MaxValue, 0);
                bc.Update(CategoryID, tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked, cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, ListLimit);

                // The names and URLs are parallel arrays, paired by index for the success page's
                // return links.
                string[] RedirectName = new string[3];
                string[] RedirectUrl = new string[3];
                RedirectName[0] = "返回链接分类管理";
                RedirectUrl[0] = MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName;
                RedirectName[1] = "返回控制面板";
                RedirectUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                RedirectName[2] = "返回博客首页";
                RedirectUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Handler.Succeed("编辑链接分类成功！", RedirectName, RedirectUrl);
            }
            catch (Exception er)
            {
                Handler.Error("编辑链接分类", CurrentUrl, CurrentUrl, er);
                return;
            }
        }
    }
}
