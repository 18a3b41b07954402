/*
 * Admin page that adds and deletes the current blog's link categories and lists them with paging.
 * Page_Load handles an Action=delete request first. It then sets up the icon and sort-order
 * dropdowns and rebinds the list on every request. btSave_Click creates a category from the form,
 * Delete removes one after checking a token and blog ownership, and both report through
 * Common.Web.Handler success or error pages.
 */
namespace Braletro.WebSite.Blog.Blogger.Plugins.RenteVex.Admin
{
    #region using namespaces

    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using Caltenix.DataType;
    using Caltenix.Web;

    using Wuqi.Webdiyer;

    using Braletro.Common;
    using Braletro.Blog.Plugins.RenteVex.Common;
    using Braletro.Blog.Plugins.RenteVex.BusinessRules;
    using Braletro.Blog.Web.PageBase;

    using Convert = Caltenix.DataType.Convert;

    #endregion

    public class LinkCategoryManage : BloggerAdmin
    {
        #region 变量定义

        protected Repeater rpLinkCategory;
        protected AspNetPager Pager;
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
        protected string SortOrderText;

        #endregion

        #region 构造函数

        protected void Page_PreInit(object sender, EventArgs e)
        {
            base.Page_PreInit(sender, e);

            // The master page can only be set during PreInit; the base handler runs first.
            this.MasterPageFile = "~/" + SysType.GetPath("Blog") + "/Blogger/Admin/BloggerAdmin.master";
        }
        #endregion

        #region 事件处理

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "链接分类管理";

            #region 特殊动作
            // Action is lowercased, so 'Delete' and 'delete' both match; the delete runs before
            // any binding on this request.
            string strAction = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
            switch (strAction)
            {
                case "delete":
                    Delete();
                    break;
            }
            #endregion

            #region 初始化用户控件
            // The onchange script shows the chosen icon in the LinkIconPreview image and hides
            // that image when the empty 'no icon' item is chosen.
            ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Global/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
            if (!IsPostBack)
            {
                // The icon list shows each Key and stores each Value, which is the file name the
                // preview script appends to the icon folder.
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // Inserted at index 0 after binding, so the empty 'no icon' value is the default
                // choice.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                // The sort-order list is mapped the other way round: Value is shown and Key is
                // stored.
                ddlSortOrder.DataSource = Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder.Get();
                ddlSortOrder.DataTextField = "Value";
                ddlSortOrder.DataValueField = "Key";
                ddlSortOrder.DataBind();
            }
            #endregion

            // Runs on first load and on postbacks alike, so the list and its count are read again
            // on every request.
            MyDataBind(true);
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            LinkCategory brLinkCategory = new LinkCategory();

            //重绑数据总数
            if (ReloadRecordCount)
            {
                //绑定数据总数
                Pager.RecordCount = brLinkCategory.RecordCount(MyBlogData.ID);
            }

            //绑定
            rpLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLinkCategory.DataBind();
        }

        protected void Pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // Rebinds only on an actual page change and keeps the count, since the set of
            // categories is unchanged.
            if (Pager.CurrentPageIndex != e.NewPageIndex)
            {
                Pager.CurrentPageIndex = e.NewPageIndex;

                MyDataBind(false);
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                #region 检验
                #region 基本信息
                // The list limit text is converted to the short that Add expects; the call
                // receives 0 and short.MaxValue as its bounds.
                short intListLimit = Convert.ToInt16(tbListLimit.Text, 0, short.MaxValue, 0);
                #endregion
                #endregion

                LinkCategory brLinkCategory = new LinkCategory();

                // Dropdown values are passed as stored: the sort key, and the icon file name,
                // which is empty when no icon was chosen.
                brLinkCategory.Add(
                    MyBlogData.ID,
                    tbName.Text,
                    cbxShowImages.Checked,
                    cbxShowDescription.Checked,
                    cbxShowRating.Checked,
                    cbxShowUpdated.Checked,
                    cbxSortAsc.Checked,
                    ddlSortOrder.SelectedValue,
                    ddlIcon.SelectedValue,
                    intListLimit
                );

                string[] arrReturnText = new string[] { "返回链接分类管理", "返回控制面板", "返回博客首页" };
                string[] arrReturnUrl = new string[] { 
                    MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName,
                    MyBloggerUrl + "/Admin/Default" + ExtensionName,
                    MyBloggerUrl + "/Default" + ExtensionName };
                Common.Web.Handler.Succeed("添加链接分类成功！", arrReturnText, arrReturnUrl);
            }
            catch (Exception objException)
            {
                Common.Web.Handler.Error("添加链接分类", Request.RawUrl, Request.RawUrl, objException);
            }
        }

        protected void Delete()
        {
            try
            {
                int CategoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                LinkCategory brLinkCategory = new LinkCategory();
                // The Token parameter must equal DeleteToken; this is checked before any lookup,
                // and a mismatch throws into the catch below.
                if (Caltenix.Web.Request.ReadParamsString("Token", string.Empty) != DeleteToken)
                {
                    throw new Exception("删除链接分类的请求无效");
                }
                Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory LinkCategoryData = brLinkCategory.LoadData(CategoryID);
                // A missing category, or one whose BlogID is not the current blog's, throws before
                // deleting, so a blog can only delete its own categories.
                if (LinkCategoryData == null || LinkCategoryData.BlogID != MyBlogData.ID)
                {
                    throw new Exception("删除的链接分类不存在");
                }
                brLinkCategory.Delete(CategoryID);

                string[] arrReturnText = new string[] { "返回链接分类管理", "返回控制面板", "返回博客首页" };
                string[] arrReturnUrl = new string[] { 
                    MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName,
                    MyBloggerUrl + "/Admin/Default" + ExtensionName,
                    MyBloggerUrl + "/Default" + ExtensionName };
                Common.Web.Handler.Succeed("删除链接分类成功！", arrReturnText, arrReturnUrl);
            }
            catch (Exception objException)
            {
                // Failures from the token check, the lookup or the delete all end here and go to
                // the error page with the current URL.
                Common.Web.Handler.Error("删除链接分类", Request.RawUrl, Request.RawUrl, objException);
            }
        }

        #endregion
    }
}
