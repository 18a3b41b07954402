/*
 * Adds a link to a link category. Page_Load checks the admin group's permission on every request.
 * On the first request it also sets input length limits, fills the category, icon, rating and
 * target lists, and preselects the category given by the CategoryID parameter. btSave_Click
 * converts the selections, reads the link_rel field directly from the request and passes
 * everything to Add on the link business rules. It then shows a success page, or an error page
 * that points back to this form.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Common;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// LinkAdd 的摘要说明。
    /// </summary>
    public class LinkAdd : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected System.Web.UI.WebControls.DropDownList ddlIcon;
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.TextBox tbUrl;
        protected System.Web.UI.WebControls.DropDownList ddlLinkCategory;
        protected System.Web.UI.WebControls.TextBox tbDescription;
        protected System.Web.UI.WebControls.Button btSave;
        protected System.Web.UI.WebControls.TextBox tbImage;
        protected System.Web.UI.WebControls.TextBox tbRssUrl;
        protected System.Web.UI.WebControls.DropDownList ddlRating;
        protected System.Web.UI.WebControls.DropDownList ddlTarget;
        protected System.Web.UI.WebControls.CheckBox cbxVisible;
        protected System.Web.UI.WebControls.TextBox tbNotes;
  
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //初始化基本设置
            MyTitle = "添加链接";

            //权限检查
            Braletro.Public.BusinessRules.MemberGroup brgroup = new Braletro.Public.BusinessRules.MemberGroup();
            bool[] PowerResult = brgroup.PowerCheck(AdminMember.MemberGroupID, 74);
            if (!PowerResult[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(74));
                return;
            }

            //初始化页面参数
            if (!IsPostBack)
            {
                // Length caps on the name, URL and description boxes.
                tbName.MaxLength = 120;
                tbUrl.MaxLength = 255;
                tbDescription.MaxLength = 255;
                Braletro.Public.BusinessRules.LinkCategory myLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
                ddlLinkCategory.DataSource = myLinkCategory.LoadDataSet(); ;
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();

                //添加图标预览事件
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");

                //绑定图标列表
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                // The icon list shows each entry's Key and submits its Value, the reverse of the
                // rating and target lists. The onchange script set above shows the chosen file
                // from the Common/Images/Icon folder as a preview.
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // An empty-valued first entry makes no icon the default, and the preview script
                // hides the image for an empty value.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                //初始化链接评价
                ddlRating.DataSource = Braletro.Common.Dictionary.Rating.Get();
                ddlRating.DataTextField = "Value";
                ddlRating.DataValueField = "Key";
                ddlRating.DataBind();

                //初始化链接型式
                ddlTarget.DataSource = Braletro.Common.Dictionary.LinkTarget.Get();
                ddlTarget.DataTextField = "Value";
                ddlTarget.DataValueField = "Key";
                ddlTarget.DataBind();

                //绑定参数
                string CategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
                // Preselects only when the parameter matches a listed category ID; otherwise the
                // first category stays selected.
                if (ddlLinkCategory.Items.FindByValue(CategoryID) != null)
                {
                    // A DropDownList allows only one selected item, so the current selection is
                    // cleared before the new one is marked.
                    ddlLinkCategory.SelectedItem.Selected = false;
                    ddlLinkCategory.Items.FindByValue(CategoryID).Selected = true;
                }
            }
        }

        protected void btSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                Braletro.Public.BusinessRules.Link EntityAdmin = new Braletro.Public.BusinessRules.Link();
                int CategoryID = Caltenix.DataType.Convert.ToInt32(ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
                short Rating = Caltenix.DataType.Convert.ToInt16(ddlRating.SelectedValue, 1, 32767, 0);
                // link_rel is not a server control on this page, so its posted value is read
                // straight from the request.
                string MyRelValue = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);
                EntityAdmin.Add(CategoryID, Rating, cbxVisible.Checked, tbName.Text, tbUrl.Text, ddlIcon.SelectedValue, tbImage.Text, ddlTarget.SelectedValue, tbDescription.Text, MyRelValue, tbRssUrl.Text, tbNotes.Text);
                string[] TempUrlText = new string[] { "返回链接管理", "返回公共框架管理首页" };
                string[] TempSelfUrl = new string[] { AppUrl + "/Admin/Link/LinkManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Handler.Succeed("添加链接成功！", TempUrlText, TempSelfUrl);
            }
            catch (Exception ex)
            {
                // Both error links point to this form so the admin can retry.
                Handler.Error("添加链接", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
