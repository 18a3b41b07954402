/*
 * Adds a category for the module type named by the ModuleTypeName request parameter. Page_Load
 * resolves that type into MyModuleType, requires the member group to pass power check 6 on "Blog",
 * and fills the icon dropdown on the first request. btAdd_Click then combines MyModuleType with
 * the form fields to add the category and show a success page with return links. ASP.NET runs
 * Page_Load before postback click events, so MyModuleType is already set when the add handler
 * reads it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Blog;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Dictionary;
using PBD = Braletro.Public.BusinessRules;
using Caltenix.Web;
using Caltenix.DataType;

namespace Braletro.WebSite.Blog.Blogger.Admin.Category
{
    public partial class CategoryAdd : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        new protected ModuleType MyModuleType;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This is resolved again on every request, including postbacks, because a page field
            // does not survive between requests and btAdd_Click needs it.
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                // An unknown module type reports the error and stops here, before the title is
                // built or permissions are checked.
                Handler.Error("系统错误", Request.RawUrl, base.RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            base.MyTitle = "添加" + MyModuleType.DisplayName + "分类";

            PBD::MemberGroup MemberGroup = new PBD::MemberGroup();
            // Only the first element of the returned flags decides access.
            bool[] PowerCheck = MemberGroup.PowerCheck("Blog", base.Member.MemberGroupID, 6);
            if (!PowerCheck[0])
            {
                Handler.Error(base.MyTitle, Request.RawUrl, base.RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 6));
                return;
            }

            // The dropdown is bound only on the first request; on postback, view state restores
            // the items and the chosen value, and rebinding here would reset the selection.
            if (!base.IsPostBack)
            {
                //初始化：分类图标
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + base.AppUrl + "/Global/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // The empty-valued first item means no icon, and the onchange script hides the
                // preview image for an empty value.
                ddlIcon.Items.Insert(0, new ListItem("无图标", string.Empty));
            }
        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            try
            {
                PBD::Category Category = new PBD::Category();

                // The category is tied to this module type and the current blog's ID; any
                // exception raised here goes to the catch below.
                Category.Add(MyModuleType.TypeName, base.MyBlogData.ID, 0, tbName.Text, tbDisplayName.Text, tbDescription.Text, ddlIcon.SelectedValue, cbxVisible.Checked);

                // Text and Url are parallel arrays: Text[i] is the label of the link to Url[i].
                string[] Text = { "返回日志分类管理", "返回控制面板", "返回博客首页" };
                string[] Url = { base.MyBloggerUrl + "/Admin/Category/CategoryManage" + base.ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };
                Handler.Succeed("添加日志分类成功！", Text, Url);
            }
            catch (Exception exp)
            {
                Handler.Error("添加日志分类", Request.RawUrl, Request.RawUrl, exp);
            }
        }
    }
}
