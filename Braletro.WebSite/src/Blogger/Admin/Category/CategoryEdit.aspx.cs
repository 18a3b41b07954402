/*
 * Edits one existing category of the module type named by ModuleTypeName, for the current blog.
 * Page_Load resolves the module type and checks that type's power bit on every request, then on
 * the first request loads the category named by CategoryID and fills the form. btSave_Click reads
 * CategoryID from the request again and repeats the load and ownership check before updating,
 * because nothing from the first request is kept server-side. MyModuleType, set in Page_Load, is
 * read by btSave_Click for its return link.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Caltenix.DataType;
using Braletro.Common.Web;
using Braletro.Common.Dictionary;
using Braletro.BusinessRules.Common;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Public.Common;

namespace Braletro.WebSite.Blogger.Admin.Category
{
    /// <summary>
    /// 日志分类编辑
    /// </summary>
    public class CategoryEdit : BloggerAdmin
    {
        #region 控件

        protected HtmlForm MainForm;
        protected TextBox tbName;
        protected DropDownList ddlIcon;
        protected TextBox tbDisplayName;
        protected TextBox tbDescription;
        protected CheckBox cbxVisible;
        protected Button btSave;

        #endregion 控件

        #region 属性

        protected ModuleType MyModuleType;

        #endregion 属性

        protected void Page_Load(object sender, EventArgs e)
        {
            // Get yields null for an unknown or missing type name, which the next check turns into
            // an error.
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));

            //判断所要管理的模块否是支持日志分类
            if (MyModuleType == null)
            {
                Handler.Error("系统错误",
                    CurrentUrl,
                    RedirectUrl,
                    new Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            //设置标题
            this.MyTitle = "编辑" + MyModuleType.DisplayName + "分类";

            //权限检测：日志相关
            if (!new MemberGroup().PowerCheck(base.Member.MemberGroupID, MyModuleType.Category_PowerBit)[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(MyModuleType.Category_PowerBit));
                return;
            }

            // Filling only on the first request keeps the posted values on postback, so
            // btSave_Click reads what the user typed.
            if (!IsPostBack)
            {
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                // Errors go back to the referring page when there is one, else to RedirectUrl.
                string BackUrl = Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl;

                // A missing or invalid CategoryID comes out as 0 through the bounds 1 to
                // int.MaxValue.
                if (CategoryID == 0)
                {
                    Handler.Error("编辑日志分类", CurrentUrl, BackUrl, new System.Exception("日志分类ID有误"));
                    return;
                }

                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
                pbCategory DataCategory = brCategory.LoadData(CategoryID);

                // A category whose ModuleID is not this blog's ID is treated as not existing, so
                // one blog cannot open another's category.
                if (DataCategory == null || DataCategory.ModuleID != MyBlogData.ID)
                {
                    Handler.Error("编辑日志分类", CurrentUrl, BackUrl, new System.Exception("日志分类数据不存在"));
                    return;
                }

                // The preview image loads from /Common/Images/Icon/ and is hidden when the empty
                // "无图标" option is chosen.
                ddlIcon.Attributes.Add("onchange",
                    "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // Inserted after DataBind, because binding replaces the item list.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                if (ddlIcon.Items.FindByValue(DataCategory.Icon) != null)
                {
                    // A DropDownList throws when more than one item is selected, so the current
                    // selection is cleared before the stored icon is selected.
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(DataCategory.Icon).Selected = true;
                }

                tbName.Text = DataCategory.Name;
                tbDisplayName.Text = DataCategory.DisplayName;
                tbDescription.Text = DataCategory.Description;
                cbxVisible.Checked = DataCategory.Visible;
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
                pbCategory DataCategory = brCategory.LoadData(CategoryID);
                // Repeated here because a postback can carry any CategoryID, regardless of the one
                // loaded on the first request.
                if (DataCategory == null || DataCategory.ModuleID != MyBlogData.ID)
                    throw new System.Exception("日志分类数据不存在");
                // An empty SelectedValue stores no icon.
                brCategory.Update(CategoryID, tbName.Text, tbDisplayName.Text, tbDescription.Text, ddlIcon.SelectedValue, cbxVisible.Checked);
                // The label and URL arrays are matched by position, so their order must stay
                // aligned.
                Handler.Succeed("编辑日志分类成功！",
                    new string[] { "返回日志分类管理", "返回控制面板", "返回博客首页" },
                    new string[] { 
                        MyBloggerUrl + "/Admin/Category/CategoryManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName,
                        MyBloggerUrl + "/Admin/Default" + ExtensionName,
                        MyBloggerUrl + "/Default" + ExtensionName
                    });
            }
            catch (Exception ex)
            {
                // Failures, including the ownership check, return the user to this page.
                Handler.Error("编辑日志分类", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
