/*
 * Lets a blogger add a category under a module type named by the ModuleTypeName request parameter.
 * Page_Load resolves that module type, checks the member group's category power bit, and reports
 * an error and stops if either fails. On the first request it also fills the icon list.
 * btAdd_Click sends the form values to the Category business rule and shows success links, or
 * reports the exception.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blogger.Admin.Category
{
    /// <summary>
    /// 日志分类添加
    /// </summary>
    public class CategoryAdd : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// Set in Page_Load on every request, including postbacks, because Page_Load runs before
        /// btAdd_Click reads it.
        /// </summary>
        protected ModuleType MyModuleType;
        protected HtmlForm MainForm;
        protected TextBox tbName;
        protected DropDownList ddlIcon;
        protected TextBox tbDisplayName;
        protected TextBox tbDescription;
        protected CheckBox cbxVisible;
        protected Button btAdd;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName")); if (MyModuleType == null) { Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!")); return; }

            MyTitle = "添加" + MyModuleType.DisplayName + "分类";
            // Only the first flag of the returned array gates access here.
            bool[] Power = new MemberGroup().PowerCheck(Member.MemberGroupID, MyModuleType.Category_PowerBit);
            if (!Power[0]) { Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(MyModuleType.Category_PowerBit)); return; }

            if (!IsPostBack)
            {
                // The client script shows the chosen icon from the Icon folder in the preview
                // image, and hides it when the blank entry is chosen.
                this.ddlIcon.Attributes.Add("onchange", "if(this.value!=''){" + "document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''" + "}else{" + "document.images['LinkIconPreview'].style.display='none'" + "}");
                this.ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                this.ddlIcon.DataTextField = "Key";
                this.ddlIcon.DataValueField = "Value";
                this.ddlIcon.DataBind();
                // Inserted after DataBind so binding does not clear it; its empty value saves the
                // category with no icon.
                this.ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        protected void btAdd_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();

                brCategory.Add(MyModuleType.TypeName, MyBlogData.ID, 0, tbName.Text, tbDisplayName.Text, tbDescription.Text, ddlIcon.SelectedValue, cbxVisible.Checked);

                Handler.Succeed("添加日志分类成功！", new string[] { "返回日志分类管理", "返回控制面板", "返回博客首页" }, new string[] { MyBloggerUrl + "/Admin/Category/CategoryManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName });
            }
            catch (System.Exception ex) { Handler.Error("添加日志分类", CurrentUrl, CurrentUrl, ex); }
        }
    }
}
