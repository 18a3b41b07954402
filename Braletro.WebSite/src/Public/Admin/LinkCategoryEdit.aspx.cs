/*
 * Lets an administrator edit a link category. Every request first checks group right 72. The first
 * request then loads the category named by the CategoryID parameter, fills the icon and sort-order
 * lists and copies the stored values into the form. On postback btSave_Click reads the same
 * parameter and writes all form values back in one update, then shows a result page with links to
 * the category list and the admin home.
 */
using System;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Dictionary;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Convert = Caltenix.DataType.Convert;
using SortOrder = Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder;

namespace Braletro.WebSite.Public.Admin
{
    public class LinkCategoryEdit : PublicAdmin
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

        protected void Page_Load(object sender, EventArgs e)
        {
            //检查权限
            MyTitle = "编辑链接分类";

            if (!new MemberGroup().PowerCheck(AdminMember.MemberGroupID, 72)[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(72));

                return;
            }

            if (!IsPostBack)
            {
                //读取链接分类信息
                int categoryId = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, Int32.MaxValue, 0);
                Braletro.Public.BusinessRules.LinkCategory brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
                pbLinkCategory lc = brLinkCategory.LoadData(categoryId);

                // A missing or unknown category stops here with an error page, leaving the form
                // empty.
                if (lc == null) //无法读取指定的链接分类
                {
                    Handler.Error("编辑链接分类", CurrentUrl, CurrentUrl, new Exception("编辑的链接分类不存在"));

                    return;
                }

                //设置下拉菜单
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Icon.Get();
                // The icon list shows the dictionary keys and stores the values, while the
                // sort-order list below does the reverse.
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // The blank first item stands for no icon, so a category with an empty Icon value
                // can be matched and saved.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                ddlSortOrder.DataSource = SortOrder.Get();
                ddlSortOrder.DataTextField = "Value";
                ddlSortOrder.DataValueField = "Key";
                ddlSortOrder.DataBind();

                #region 绘制LinkCategoryEdit页面
                // Only a stored value that is present in the list gets selected. The item picked
                // by default is deselected first, because a drop-down list cannot render with two
                // selected items.
                if (ddlIcon.Items.FindByValue(lc.Icon) != null)
                {
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(lc.Icon).Selected = true;
                }
                tbName.Text = lc.Name;
                cbxShowImages.Checked = lc.ShowImages;
                cbxShowDescription.Checked = lc.ShowDescription;
                cbxShowRating.Checked = lc.ShowRating;
                cbxShowUpdated.Checked = lc.ShowUpdated;
                if (ddlSortOrder.Items.FindByValue(lc.SortOrder) != null)
                {
                    ddlSortOrder.SelectedItem.Selected = false;
                    ddlSortOrder.Items.FindByValue(lc.SortOrder).Selected = true;
                }
                cbxSortAsc.Checked = lc.SortAsc;
                tbListLimit.Text = lc.ListLimit.ToString();
                #endregion
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The category is identified again from the request parameter rather than from
                // page state, so the URL must still carry CategoryID on postback.
                int categoryId = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, Int32.MaxValue, 0);

                #region 编辑链接分类信息

                Braletro.Public.BusinessRules.LinkCategory brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
                short listLimit = Convert.ToInt16(tbListLimit.Text, 0, Int16.MaxValue, 0);

                // All fields are written in one call, and each list's selected value is what gets
                // stored, so an icon of "" means none.
                brLinkCategory.Update(categoryId, tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked,
                    cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, listLimit); //修改链接分类信息

                #endregion

                string[] linkTitle = new string[2];
                string[] linkUrl = new string[2];
                linkTitle[0] = "返回链接分类管理";
                linkUrl[0] = AppUrl + "/Admin/Link/LinkCategoryManage" + ExtensionName;
                linkTitle[1] = "返回公共框架管理首页";
                linkUrl[1] = AppUrl + "/Admin/Default" + ExtensionName;

                Handler.Succeed("编辑链接分类成功！", linkTitle, linkUrl);
            }
            catch (Exception error)
            {
                // Any failure, including one from the update, shows an error page linking back to
                // this page.
                Handler.Error("编辑链接分类", CurrentUrl, CurrentUrl, error);
            }
        }
    }
}
