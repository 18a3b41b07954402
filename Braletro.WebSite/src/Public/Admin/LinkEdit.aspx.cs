/*
 * Lets an administrator edit one stored link. Page_Load first requires power 75 for the member's
 * group and shows an error page without it. On the first request it loads the link named by the
 * LinkID request value, binds the category, icon, rating and target lists, and fills the controls
 * from the record. On postback, btSave_Click rereads LinkID, collects the control values plus the
 * posted link_rel value, passes them to Update, and then shows a success page or an error page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Admin
{
    public class LinkEdit : PublicAdmin
    {
        protected DropDownList ddlIcon;
        protected TextBox tbName;
        protected TextBox tbUrl;
        protected DropDownList ddlLinkCategory;
        protected TextBox tbDescription;
        protected Button btSave;
        protected TextBox tbImage;
        protected TextBox tbRssUrl;
        protected DropDownList ddlRating;
        protected DropDownList ddlTarget;
        protected CheckBox cbxVisible;
        protected TextBox tbNotes;
        /// <summary>
        /// LinkEntity and RelList are assigned only inside the !IsPostBack branch, so they are null
        /// during a postback. btSave_Click therefore works from the request and the controls, not
        /// from these fields.
        /// </summary>
        protected pbLink LinkEntity;
        protected IList<string> RelList;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "编辑链接";
            #region 判断会员是否有权限访问此功能
            MemberGroup bllMemberGroup = new MemberGroup();
            // Only the first flag of the returned array is tested, which matches the single power
            // number passed in.
            bool[] bPower = bllMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { 75 });
            if (!bPower[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(75));
                return;
            }
            #endregion
            if (!IsPostBack)
            {
                int LinkID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.Link bllLink = new Braletro.Public.BusinessRules.Link();
                LinkEntity = bllLink.LoadData(LinkID);
                // LoadData returning null for the converted LinkID is turned into an error page,
                // and the method stops before any control is bound.
                if (LinkEntity == null)
                {
                    Braletro.Common.Web.Handler.Error("编辑链接", CurrentUrl, CurrentUrl, new Exception("编辑的链接不存在"));
                    return;
                }
                LinkCategory bllLinkCategory = new LinkCategory();
                ddlLinkCategory.DataSource = bllLinkCategory.LoadDataSet();
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();
                // 添加图标事件
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                // 绑定下拉列表
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                // Icon items show the dictionary Key and submit the Value, the part the preview
                // script appends. The rating and target lists below are bound the other way round:
                // they show Value and submit Key.
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // The item is inserted after DataBind because binding clears the item list. As
                // item 0 it stays the default when the stored Icon matches no option.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
                ddlRating.DataSource = Braletro.Common.Dictionary.Rating.Get();
                ddlRating.DataTextField = "Value";
                ddlRating.DataValueField = "Key";
                ddlRating.DataBind();
                ddlTarget.DataSource = Braletro.Common.Dictionary.LinkTarget.Get();
                ddlTarget.DataTextField = "Value";
                ddlTarget.DataValueField = "Key";
                ddlTarget.DataBind();
                // 反填数据
                if (ddlIcon.Items.FindByValue(LinkEntity.Icon) != null)
                {
                    // A DropDownList refuses to render with more than one selected item, so the
                    // current selection is cleared before the stored value is selected. The
                    // FindByValue guard keeps the default when the stored value is absent. The
                    // category, rating and target lists below follow the same pattern.
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(LinkEntity.Icon).Selected = true;
                }
                tbName.Text = LinkEntity.Name;
                tbDescription.Text = LinkEntity.Description;
                tbUrl.Text = LinkEntity.Url;
                if (ddlLinkCategory.Items.FindByValue(LinkEntity.CategoryID.ToString()) != null)
                {
                    ddlLinkCategory.SelectedItem.Selected = false;
                    ddlLinkCategory.Items.FindByValue(LinkEntity.CategoryID.ToString()).Selected = true;
                }
                tbImage.Text = LinkEntity.Image;
                tbRssUrl.Text = LinkEntity.RssUrl;
                tbNotes.Text = LinkEntity.Notes;
                if (ddlRating.Items.FindByValue(LinkEntity.Rating.ToString()) != null)
                {
                    ddlRating.SelectedItem.Selected = false;
                    ddlRating.Items.FindByValue(LinkEntity.Rating.ToString()).Selected = true;
                }
                if (ddlTarget.Items.FindByValue(LinkEntity.Target) != null)
                {
                    ddlTarget.SelectedItem.Selected = false;
                    ddlTarget.Items.FindByValue(LinkEntity.Target).Selected = true;
                }
                cbxVisible.Checked = LinkEntity.Visible;
                RelList = new List<string>();
                // The value is split on single spaces, so "nofollow external" gives two entries,
                // while two spaces in a row give an empty entry between them.
                string[] strRel = LinkEntity.Rel.Split(' ');
                for (int i = 0; i < strRel.Length; i++)
                {
                    RelList.Add(strRel[i]);
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Public.BusinessRules.Link bllLink = new Braletro.Public.BusinessRules.Link();
                // LinkID comes from the request again because LinkEntity is not kept across the
                // postback. It uses the same conversion arguments as Page_Load.
                int LinkID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                int CategoryID = Caltenix.DataType.Convert.ToInt32(ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
                short Rating = Caltenix.DataType.Convert.ToInt16(ddlRating.SelectedValue, 1, Int16.MaxValue, 0);
                // Rel is read from the raw link_rel request value rather than from a server
                // control, so whatever the form posts under that name is passed to Update.
                string Rel = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);
                bllLink.Update(LinkID, CategoryID, Rating, cbxVisible.Checked, tbName.Text, tbUrl.Text, ddlIcon.SelectedValue, tbImage.Text, ddlTarget.SelectedValue, tbDescription.Text, Rel, tbRssUrl.Text, tbNotes.Text);
                // The two arrays are parallel: the label at index n goes with the URL at index n
                // on the success page.
                string[] ReturnUrlText = new string[2];
                string[] ReturnUrl = new string[2];
                ReturnUrlText[0] = "返回链接管理";
                ReturnUrl[0] = AppUrl + "/Admin/Link/LinkManage" + ExtensionName;
                ReturnUrlText[1] = "返回公共框架管理首页";
                ReturnUrl[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Braletro.Common.Web.Handler.Succeed("编辑链接成功！", ReturnUrlText, ReturnUrl);
            }
            catch (Exception exp)
            {
                Braletro.Common.Web.Handler.Error("编辑链接", CurrentUrl, CurrentUrl, exp);
            }
        }
    }
}
