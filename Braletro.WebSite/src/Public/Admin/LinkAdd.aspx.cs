/*
 * Admin form for adding a link. Page_Load checks the Public_Link_Manage power. On the first
 * request it sets input length limits, binds the category, icon, rating and target drop-downs, and
 * preselects the category named by the CategoryID parameter. btSave_Click converts the selections
 * and reads the rel value by name from the request parameters. It passes everything to Link.Add,
 * then shows a success page with links back to link management and the admin home.
 */
using System;

using Caltenix.Web;
using Caltenix.DataType;

using Braletro.Public.Web.PageBase;
using Braletro.Common.Dictionary;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Public.Admin
{
    public partial class LinkAdd : PublicAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "添加链接";

            // 权限验证

            bool[] powerArray = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(this.AdminMember.MemberGroupID, new int[] { (int)Braletro.Public.MemberGroup.Power.Public_Link_Manage });

            // powerArray[0] is the flag for the single power ID passed to PowerCheck.
            if (!powerArray[0])
                Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.MemberGroup.Power.Public_Link_Manage));
            else
            {
                // Lists are bound only on the first request, so the user's selections survive the
                // postback to btSave_Click.
                if (!IsPostBack)
                {
                    // MaxLength only limits what the browser lets the user type; btSave_Click
                    // doesn't check these lengths again.
                    this.tbName.MaxLength = 120;
                    this.tbUrl.MaxLength = 255;
                    this.tbDescription.MaxLength = 255;

                    // 读出各内容
                    Braletro.Public.BusinessRules.LinkCategory brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
                    this.ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet();
                    this.ddlLinkCategory.DataTextField = "Name";
                    this.ddlLinkCategory.DataValueField = "ID";
                    this.ddlLinkCategory.DataBind();

                    //系统图标
                    this.ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + this.AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                    // The icon dictionary's Key is shown as text. Its Value is the file name that
                    // the onchange script appends to /Common/Images/Icon/ for the LinkIconPreview
                    // image.
                    this.ddlIcon.DataSource = Icon.Get();
                    this.ddlIcon.DataTextField = "Key";
                    this.ddlIcon.DataValueField = "Value";
                    this.ddlIcon.DataBind();
                    // The no-icon entry with an empty value sits at index 0, so it is the default
                    // choice. For it the script hides the preview, and btSave_Click passes an
                    // empty icon value to Link.Add.
                    this.ddlIcon.Items.Insert(0, new System.Web.UI.WebControls.ListItem("无图标", ""));

                    //链接评价
                    this.ddlRating.DataSource = Rating.Get();
                    // Rating and target bind the other way round from icons: Value is the text and
                    // Key is the posted value.
                    this.ddlRating.DataTextField = "Value";
                    this.ddlRating.DataValueField = "Key";
                    this.ddlRating.DataBind();

                    //链接目标
                    this.ddlTarget.DataSource = LinkTarget.Get();
                    this.ddlTarget.DataTextField = "Value";
                    this.ddlTarget.DataValueField = "Key";
                    this.ddlTarget.DataBind();

                    // Preselection happens only when the parameter matches a bound category ID. An
                    // absent or unknown CategoryID leaves the first category selected.
                    string categoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
                    if (this.ddlLinkCategory.Items.FindByValue(categoryID) != null)
                    {
                        // The current item is deselected first, because ASP.NET rejects a
                        // DropDownList with more than one selected item. SelectedItem is non-null
                        // here since the list contains at least the item just found.
                        this.ddlLinkCategory.SelectedItem.Selected = false;
                        this.ddlLinkCategory.Items.FindByValue(categoryID).Selected = true;
                    }
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Public.BusinessRules.Link brLink = new Braletro.Public.BusinessRules.Link();

                // The category is read with bounds 1..int.MaxValue and default 0. The rating uses
                // the short equivalents: 1..short.MaxValue with default 0.
                int categoryID = Caltenix.DataType.Convert.ToInt32(this.ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
                short rating = Caltenix.DataType.Convert.ToInt16(this.ddlRating.SelectedValue, (short)1, short.MaxValue, (short)0);
                // The rel value is not a server control of this page; it is read from the request
                // parameters by the name link_rel.
                string rel = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);

                int newLinkID = brLink.Add(categoryID, rating, this.cbxVisible.Checked, this.tbName.Text, this.tbUrl.Text, this.ddlIcon.SelectedValue, this.tbImage.Text, this.ddlTarget.SelectedValue, this.tbDescription.Text, rel, this.tbRssUrl.Text, this.tbNotes.Text);

                string[] linkNames = new string[2];
                string[] linkCommands = new string[2];

                linkNames[0] = "返回链接管理";
                linkCommands[0] = this.AppUrl + "/Admin/Link/LinkManage" + this.ExtensionName;

                linkNames[1] = "返回公共框架管理首页";
                linkCommands[1] = this.AppUrl + "/Admin/Default" + this.ExtensionName;

                Braletro.Common.Web.Handler.Succeed("添加链接成功！", linkNames, linkCommands);
            }
            catch(Exception ex)
            {
                // On failure the error page offers the current URL as the way back, so the admin
                // returns to this form.
                Braletro.Common.Web.Handler.Error("添加链接", this.CurrentUrl, this.CurrentUrl, ex);
            }
        }
    }
}
