/*
 * Edits one category of the current blog for the module named by the ModuleTypeName parameter. On
 * every request, Page_Load resolves the module and checks the member's category permission. On the
 * first request it also loads the category given by CategoryID and fills the form. btSave_Click
 * reloads that category, checks again that it belongs to the current blog, saves the form and
 * shows a success page.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blogger.Admin.Category
{
    /// <summary>
    /// 日志分类编辑
    /// </summary>
    public class CategoryEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected TextBox tbName;
        protected DropDownList ddlIcon;
        protected TextBox tbDisplayName;
        protected TextBox tbDescription;
        protected CheckBox cbxVisible;
        protected Button btSave;

        /// <summary>
        /// Resolved on every Page_Load, postbacks included, so btSave_Click can use its TypeName in
        /// the return link.
        /// </summary>
        protected ModuleType MyModuleType;
        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName")); if (MyModuleType == null) { Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!")); return; }

            MyTitle = "编辑" + MyModuleType.DisplayName + "分类";
            // The permission bit comes from the module, so this one page serves category editing
            // for each module type.
            bool[] Power = new MemberGroup().PowerCheck(Member.MemberGroupID, MyModuleType.Category_PowerBit);
            if (!Power[0]) { Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(MyModuleType.Category_PowerBit)); return; }

            // The form is filled only on the first request; on postback the controls keep what the
            // user typed, which btSave_Click then saves.
            if (!IsPostBack)
            {
                /**********************************************
                 * 读取
                **********************************************/
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                if (CategoryID == 0)
                {
                    // A CategoryID of 0 is rejected; the error page returns to the referring page
                    // when the browser sent one, otherwise to RedirectUrl.
                    Handler.Error("编辑日志分类", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("日志分类ID有误"));
                    return;
                }

                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();

                pbCategory CategoryData = brCategory.LoadData(CategoryID);

                // A category belonging to another blog is reported as missing, so its data is
                // never shown here.
                if (CategoryData == null || CategoryData.ModuleID != MyBlogData.ID)
                {
                    Handler.Error("编辑日志分类", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("日志分类数据不存在"));
                    return;
                }

                /**********************************************
                 * 显示
                **********************************************/
                this.ddlIcon.Attributes.Add("onchange", "if(this.value!=''){" + "document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''" + "}else{" + "document.images['LinkIconPreview'].style.display='none'" + "}");
                this.ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                this.ddlIcon.DataTextField = "Key";
                this.ddlIcon.DataValueField = "Value";
                this.ddlIcon.DataBind();
                // The no-icon entry has an empty value, which the onchange script treats as a
                // signal to hide the preview image.
                this.ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
                if (this.ddlIcon.Items.FindByValue(CategoryData.Icon) != null)
                {
                    // Clearing the current selection before marking the stored icon keeps a single
                    // selected item, as a DropDownList requires.
                    this.ddlIcon.SelectedItem.Selected = false;
                    this.ddlIcon.Items.FindByValue(CategoryData.Icon).Selected = true;
                }

                this.tbName.Text = CategoryData.Name;
                this.tbDisplayName.Text = CategoryData.DisplayName;
                this.tbDescription.Text = CategoryData.Description;
                this.cbxVisible.Checked = CategoryData.Visible;

            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // This handler runs on a postback, so the ID is read from the request again and
                // the ownership check is repeated before updating.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
                pbCategory CategoryData = brCategory.LoadData(CategoryID);
                if (CategoryData == null || CategoryData.ModuleID != MyBlogData.ID)
                    throw new Exception("日志分类数据不存在");

                brCategory.Update(CategoryID, tbName.Text, tbDisplayName.Text, tbDescription.Text, ddlIcon.SelectedValue, cbxVisible.Checked);

                // The three labels pair by position with the three URLs: category management for
                // the same module, the control panel, and the blog home.
                Handler.Succeed("编辑日志分类成功！", new string[] { "返回日志分类管理", "返回控制面板", "返回博客首页" }, new string[] { MyBloggerUrl + "/Admin/Category/CategoryManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName });
            }
            catch (System.Exception ex) { Handler.Error("编辑日志分类", CurrentUrl, CurrentUrl, ex); }
        }
    }
}
