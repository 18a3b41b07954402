/*
 * Edits one category of the current blog. Page_Load resolves the module type and checks power 6 on
 * every request. On the first request only, it loads the category named by CategoryID, rejects it
 * unless its ModuleID equals the current blog's ID, and fills the form and icon list from it.
 * btSave_Click reloads the category from the request's CategoryID, repeats the ownership check,
 * writes the form values through Update, and shows return links or the error. The two loads are
 * independent, so the row saved is the one whose id is in the request at save time.
 */
using System;
using System.Web.UI.WebControls;

using Braletro.Common;
using Braletro.Common.Dictionary;

using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

using Braletro.Blog.Web.PageBase;

using Caltenix.Web;

namespace Braletro.WebSite.Blog.Blogger.Admin.Category
{
    public partial class CategoryEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 变量
        /// <summary>
        /// Resolved on every load, so btSave_Click can use it on postback to build the return link.
        /// </summary>
        protected ModuleType MyModuleType;
        #endregion

        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            //检查传入的模块类型名称是否合法 并取得模块类型对象
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Braletro.Common.Web.Handler.Error("系统错误", Request.RawUrl, this.RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            this.MyTitle = "编辑" + MyModuleType.DisplayName + "分类";

            //检查用户权限
            MemberGroup brMemberGroup = new MemberGroup();
            // One power id is requested, so its flag is at index 0.
            bool[] PowerValue = brMemberGroup.PowerCheck("Blog", this.Member.MemberGroupID, new int[] {6 });//模块分类管理
            if (PowerValue[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, Request.RawUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 6));
                return;
            }


            // Fields are filled only once, so on postback the values the user typed are not
            // overwritten before btSave_Click reads them.
            if (this.IsPostBack == false)
            {
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                if (CategoryID == 0)
                {
                    Braletro.Common.Web.Handler.Error("编辑日志分类", Request.RawUrl, this.RedirectUrl, new Exception("日志分类ID有误"));
                    return;
                }
                Braletro.Public.BusinessRules.Category arCategory = new Braletro.Public.BusinessRules.Category();
                pbCategory CategoryData = arCategory.LoadData(CategoryID);
                // A category that belongs to another blog is reported the same way as a missing
                // one.
                if (CategoryData == null || CategoryData.ModuleID != MyBlogData.ID)
                {
                    Braletro.Common.Web.Handler.Error("编辑日志分类", Request.RawUrl, this.RedirectUrl, new Exception("日志分类数据不存在"));
                    return;
                }

                // Client script for the preview image: a non-empty icon value sets the image
                // source to the icon folder plus that value and shows it; the empty value of the
                // no-icon item hides the image.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Global/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                // Each dictionary entry becomes one item, with Key as the shown text and Value as
                // the submitted icon value.
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
                // A DropDownList allows only one selected item, so the current selection is
                // cleared before the stored icon is selected; an icon missing from the list leaves
                // the no-icon item at index 0 selected.
                if (ddlIcon.Items.FindByValue(CategoryData.Icon) != null)
                {
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(CategoryData.Icon).Selected = true;
                }

                tbName.Text = CategoryData.Name;
                tbDisplayName.Text = CategoryData.DisplayName;
                tbDescription.Text = CategoryData.Description;
                cbxVisible.Checked = CategoryData.Visible;
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.Category arCategory = new Braletro.Public.BusinessRules.Category();
                pbCategory CategoryData = arCategory.LoadData(CategoryID);
                // CategoryID comes from the request again, so the ownership check is repeated here
                // rather than relying on the check from the first load.
                if (CategoryData == null || CategoryData.ModuleID != MyBlogData.ID)
                    throw new Exception("日志分类数据不存在");
                // Saves every field at once; choosing the no-icon item passes an empty icon value.
                arCategory.Update(CategoryID, tbName.Text, tbDisplayName.Text, tbDescription.Text, ddlIcon.SelectedValue, cbxVisible.Checked);

                // Parallel arrays: the text and the URL at the same index form one return link.
                string[] ReturnUrlsText = new string[3];
                string[] ReturnUrls = new string[3];
                ReturnUrlsText[0] = "返回日志分类管理";
                ReturnUrls[0] = MyBloggerUrl + "/Admin/Category/CategoryManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName;
                ReturnUrlsText[1] = "返回控制面板";
                ReturnUrls[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                ReturnUrlsText[2] = "返回博客首页";
                ReturnUrls[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Braletro.Common.Web.Handler.Succeed("编辑日志分类成功！", ReturnUrlsText, ReturnUrls);
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error("编辑日志分类", Request.RawUrl, Request.RawUrl, ex);
            }
        }
        #endregion
    }
}
