/*
 * Admin page that lists link categories page by page, adds a new category from the form, and
 * deletes one named in the request. Page_Load handles a delete request first, on every request
 * including postbacks. On the first load only, it checks permission code 70, fills the icon and
 * sort-order lists, and binds the first page with a fresh record count. MyDataBind turns the
 * pager's one-based page index into a row offset, and the pager event rebinds without recounting.
 * Saving and deleting each check their own permission code and report the outcome through Handler.
 */
using System;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Plugins.RenteVex.Common.Dictionary;
using Braletro.Common;
using Braletro.Common.Dictionary;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;
using Wuqi.Webdiyer;

namespace Braletro.WebSite.Public.Admin
{
    public partial class LinkCategoryManage : PublicAdmin
    {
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
        protected Repeater rpLinkCategory;
        protected AspNetPager Pager;
        protected string SortOrderText;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The action name is lower-cased, so any casing of "delete" starts the deletion; with
            // the empty default, no action runs.
            string action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
            if (action == "delete") { Delete(); }
            MyTitle = "链接分类管理";
            if (!IsPostBack)
            {
                var bMemberGroup = new MemberGroup();
                // PowerCheck takes an array of codes and is indexed per code; only the first entry
                // is read because a single code is passed.
                if (!bMemberGroup.PowerCheck(AdminMember.MemberGroupID, new[] { 70 })[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(70));
                } else {
                    Pager.PageSize = AppSetting.AdminDataPageSize;
                    // Choosing an icon shows a preview built from the option value under the app's
                    // icon folder; choosing the empty option hides the preview.
                    ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                    ddlIcon.DataSource = Icon.Get();
                    // Icons bind Key as text and Value as value, the reverse of the sort-order
                    // list, so the option value is the name the preview script loads.
                    ddlIcon.DataTextField = "Key";
                    ddlIcon.DataValueField = "Value";
                    ddlIcon.DataBind();
                    // The "no icon" item is inserted after DataBind, which would otherwise clear
                    // it; its empty value is what the preview script treats as hide.
                    ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
                    ddlSortOrder.DataSource = SortOrder.Get();
                    ddlSortOrder.DataTextField = "Value";
                    ddlSortOrder.DataValueField = "Key";
                    ddlSortOrder.DataBind();
                    MyDataBind(true);
                }
            }
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            var bLinkCategory = new LinkCategory();
            // Page changes skip the count and reuse the one already set on the pager.
            if (ReloadRecordCount) { Pager.RecordCount = bLinkCategory.RecordCount(); }
            // Example: with page size 20 on page 3, the offset is (3 - 1) * 20 = 40, and 20 rows
            // are loaded.
            rpLinkCategory.DataSource = bLinkCategory.LoadDataSet((Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLinkCategory.DataBind();
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            MyDataBind(false);
        }

        /// <summary>
        /// Permission 71 is checked on every click because the first-load check in Page_Load does
        /// not run on postbacks.
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                var bMemberGroup = new MemberGroup();
                if (!bMemberGroup.PowerCheck(AdminMember.MemberGroupID, new[] { 71 })[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(71));
                    return;
                }
                var bllLinkCategory = new LinkCategory();
                // The conversion receives bounds 0 to short.MaxValue and a fallback of 0 along
                // with the text.
                short listLimit = Caltenix.DataType.Convert.ToInt16(tbListLimit.Text, 0, short.MaxValue, 0);
                int id = bllLinkCategory.Add(tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked, cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, listLimit);
                Handler.Succeed("添加链接分类成功！", new string[] { "返回链接分类管理", "返回公共框架管理首页" }, new string[] { AppUrl + "/Admin/Link/LinkCategoryManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName });
            }
            catch (Exception ex)
            { Handler.Error("添加链接分类", CurrentUrl, CurrentUrl, ex); }
        }

        /// <summary>
        /// Called from Page_Load whenever Action is delete, so it checks permission 73 and the
        /// token itself.
        /// </summary>
        protected void Delete()
        {
            try
            {
                var bMemberGroup = new MemberGroup();
                if (!bMemberGroup.PowerCheck(AdminMember.MemberGroupID, new[] { 73 })[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(73));
                    return;
                }
                // The request's Token must equal the page's DeleteToken, so a link carrying only a
                // CategoryID does not delete; a mismatch throws into the catch and is reported as
                // an error.
                if (Caltenix.Web.Request.ReadParamsString("Token", string.Empty) != DeleteToken)
                {
                    throw new Exception("删除链接分类的请求无效");
                }
                // The conversion receives bounds 1 to int.MaxValue and a fallback of 0 along with
                // the text.
                int categoryId = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                var bll = new LinkCategory();
                bll.Delete(categoryId);
                Handler.Succeed("删除链接分类成功！", new string[] { "返回链接分类管理", "返回公共框架管理首页" }, new string[] { AppUrl + "/Admin/Link/LinkCategoryManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName });
            }
            catch (Exception ex)
            { Handler.Error("删除链接分类", CurrentUrl, CurrentUrl, ex); }
        }
    }    
}
