/*
 * Admin page that lists, adds and deletes link categories. Page_Load first handles an
 * Action=delete request parameter, and it does so on every request. It then, on the first request
 * only, checks the list permission, fills the icon and sort-order lists, and binds the first page
 * with a fresh record count. Add and delete each check their own permission code before calling
 * the LinkCategory business rules, and each ends in a success or error page. Pager changes rebind
 * the current page and reuse the stored total.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// 功能：链接分类管理页
    /// 创建日期：2007-09-19
    /// </summary>
    public class LinkCategoryManage : Braletro.Public.Web.PageBase.PublicAdmin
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
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected string SortOrderText;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region action
            // This runs before the IsPostBack test, so any request carrying Action=delete, in any
            // letter case, deletes before the rest of Page_Load. Page_Load keeps going after
            // Delete returns.
            switch (Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower())
            {
                case "delete":
                    Delete();
                    break;
            }
            #endregion

            MyTitle = "链接分类管理";

            #region pageload
            if (!IsPostBack)
            {
                #region 操作权限判断
                Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                // PowerCheck takes an array of codes and returns an array of flags; only one code
                // is asked for here, so index 0 is its answer.
                bool[] MyPower = MyMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { 70 });
                if (MyPower[0] == false)
                {
                    // The return skips the page-size setup and all binding when the permission is
                    // missing.
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(70));
                    return;
                }
                #endregion

                // MyDataBind uses this size to turn the page number into a row offset.
                Pager.PageSize = Braletro.Common.AppSetting.AdminDataPageSize;

                // Client script: choosing an icon points the image LinkIconPreview at
                // AppUrl/Common/Images/Icon/ plus the selected value and shows it; choosing the
                // empty value hides the image.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // Inserted after DataBind so it stays first and is selected by default; its empty
                // value hides the preview and is what Add receives when no icon is chosen.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                ddlSortOrder.DataSource = Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder.Get();
                // Unlike the icon list, this list shows the dictionary Value and posts the Key.
                ddlSortOrder.DataTextField = "Value";
                ddlSortOrder.DataValueField = "Key";
                ddlSortOrder.DataBind();

                MyDataBind(true);
            }
            #endregion pageload
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.LinkCategory MyData = new Braletro.Public.BusinessRules.LinkCategory();

            if (ReloadRecordCount)
            {
                // The count is reloaded only when asked; page changes keep the previous total.
                Pager.RecordCount = MyData.RecordCount();
            }
            // Pager pages start at 1, so page 3 with a page size of 20 skips (3-1)*20 = 40 rows.
            rpLinkCategory.DataSource = MyData.LoadDataSet((Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLinkCategory.DataBind();
        }

        /// <summary>
        /// 分页导航
        /// </summary>
        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // Only the page changes here, not the filter, so the stored total is still valid.
            MyDataBind(false);
        }

        /// <summary>
        /// 保存添加的链接分类
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                #region 操作权限判断
                Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                bool[] MyPower = MyMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { 71 });
                if (MyPower[0] == false)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(71));
                    return;
                }
                #endregion

                Braletro.Public.BusinessRules.LinkCategory MyData = new Braletro.Public.BusinessRules.LinkCategory();
                // The text is read as a short between 0 and Int16.MaxValue, with 0 as the
                // fallback.
                short ListLimit = Caltenix.DataType.Convert.ToInt16(tbListLimit.Text, (short)0, Int16.MaxValue, (short)0);
                // The argument order must match the Add signature; the sort order and the icon are
                // passed as the selected strings.
                MyData.Add(tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked, cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, ListLimit);

                string[] Caption = new string[2];
                string[] Url = new string[2];
                Caption[0] = "返回链接分类管理";
                Url[0] = AppUrl + "/Admin/Link/LinkCategoryManage" + ExtensionName;
                Caption[1] = "返回公共框架管理首页";
                Url[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Braletro.Common.Web.Handler.Succeed("添加链接分类成功！", Caption, Url);
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error("添加链接分类", CurrentUrl, CurrentUrl, ex);
            }
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        protected void Delete()
        {
            try
            {
                #region 操作权限判断
                Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                bool[] MyPower = MyMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { 73 });
                if (MyPower[0] == false)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(73));
                    return;
                }
                #endregion

                // CategoryID comes from the request parameters rather than a form control, read as
                // 1..int.MaxValue with 0 as the fallback, and is passed to Delete unchanged.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

                Braletro.Public.BusinessRules.LinkCategory MyData = new Braletro.Public.BusinessRules.LinkCategory();
                MyData.Delete(CategoryID);

                string[] Caption = new string[2];
                string[] Url = new string[2];
                Caption[0] = "返回链接分类管理";
                Url[0] = AppUrl + "/Admin/Link/LinkCategoryManage" + ExtensionName;
                Caption[1] = "返回公共框架管理首页";
                Url[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Braletro.Common.Web.Handler.Succeed("删除链接分类成功！", Caption, Url);
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error("删除链接分类", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
