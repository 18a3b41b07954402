/*
 * Edits one link. Every request passes permission check 75. On the first request Page_Load loads
 * the link named by the LinkID request parameter and reports an error if none is found. It then
 * binds the category, icon, rating and target lists, selects the stored values, and fills the text
 * boxes and RelList. LinkEntity is set only on that first request, so btSave_Click reads LinkID
 * from the request again and sends the form values, plus the link_rel request parameter, to
 * Link.Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.DataType;
using Caltenix.DataFormat;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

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
        /// 要编辑的链接
        /// </summary>
        protected pbLink LinkEntity;
        /// <summary>
        /// 链接的Rel属性值列表
        /// </summary>
        protected IList<string> RelList;

        /// <summary>
        /// 页面载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //设定页面Title
            this.MyTitle = "编辑链接";

            #region 判断会员是否具有该页面的访问权限

            MemberGroup brMemberGroup = new MemberGroup();
            bool[] reVal = brMemberGroup.PowerCheck(this.AdminMember.MemberGroupID, 75);
            if (!reVal[0])
            {
                Handler.Error(
                    this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(75));
                return;
            }
            #endregion 判断会员是否具有该页面的访问权限

            if (!this.IsPostBack)
            {
                #region 查找指定的链接
                // A missing or unparsable LinkID gives the fallback 0, and the null check below
                // turns a link that fails to load into the error page.
                int MyLinkID = Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty).ToInt32(1, int.MaxValue, 0);
                Link brLink = new Link();
                this.LinkEntity = brLink.LoadData(MyLinkID);
                //判断要编辑的链接是否存在
                if (this.LinkEntity == null)
                {
                    Handler.Error("编辑链接", this.CurrentUrl, this.CurrentUrl, new Exception("编辑的链接不存在"));
                    return;
                }
                #endregion 查找指定的链接

                #region 绑定链接分类列表
                LinkCategory brLinkCategory = new LinkCategory();

                ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet();
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();
                #endregion

                #region 绑定图标列表
                // The script shows the selected icon in an image named LinkIconPreview by
                // appending the option value to the icon folder under AppUrl, and hides that image
                // when the value is empty, so the page must contain it.
                ddlIcon.Attributes.Add(
                    "onchange",
                    "if(this.value!=''){document.images['LinkIconPreview'].src='" + this.AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");

                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                // Unlike the other lists, the text comes from Key and the value from Value,
                // because the value is what the preview script appends to the icon path and what
                // gets saved as the icon.
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // The empty-valued first item means no icon: the script hides the preview and the
                // save sends an empty string.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
                #endregion

                #region 绑定关系列表
                ddlRating.DataSource = Braletro.Common.Dictionary.Rating.Get();
                ddlRating.DataTextField = "Value";
                ddlRating.DataValueField = "Key";
                ddlRating.DataBind();
                #endregion

                #region 绑定打开方式列表
                ddlTarget.DataSource = Braletro.Common.Dictionary.LinkTarget.Get();
                ddlTarget.DataTextField = "Value";
                ddlTarget.DataValueField = "Key";
                ddlTarget.DataBind();
                #endregion

                // A stored icon that is not in the list is skipped, leaving the default first item
                // selected.
                if (ddlIcon.Items.FindByValue(LinkEntity.Icon) != null)
                {
                    // The current selection is cleared first because a DropDownList fails to
                    // render with more than one item selected; the category, rating and target
                    // lists below repeat this pattern.
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(LinkEntity.Icon).Selected = true;
                }

                this.tbName.Text = this.LinkEntity.Name;
                this.tbDescription.Text = this.LinkEntity.Description;
                this.tbUrl.Text = this.LinkEntity.Url;

                if (ddlLinkCategory.Items.FindByValue(this.LinkEntity.CategoryID.ToString()) != null)
                {
                    ddlLinkCategory.SelectedItem.Selected = false;
                    ddlLinkCategory.Items.FindByValue(this.LinkEntity.CategoryID.ToString()).Selected = true;
                }

                this.tbImage.Text = this.LinkEntity.Image;
                this.tbRssUrl.Text = this.LinkEntity.RssUrl;
                this.tbNotes.Text = this.LinkEntity.Notes;

                if (ddlRating.Items.FindByValue(this.LinkEntity.Rating.ToString()) != null)
                {
                    ddlRating.SelectedItem.Selected = false;
                    ddlRating.Items.FindByValue(this.LinkEntity.Rating.ToString()).Selected = true;
                }

                if (ddlTarget.Items.FindByValue(this.LinkEntity.Target) != null)
                {
                    ddlTarget.SelectedItem.Selected = false;
                    ddlTarget.Items.FindByValue(this.LinkEntity.Target).Selected = true;
                }

                this.cbxVisible.Checked = this.LinkEntity.Visible;

                #region 读取Rel属性值并进行相应设置
                this.RelList = new List<string>();
                // Rel is split on single spaces, so "nofollow external" gives two entries, while
                // two spaces in a row add an empty entry.
                foreach (string Rel in this.LinkEntity.Rel.Split(' '))
                {
                    this.RelList.Add(Rel);
                }
                #endregion 读取Rel属性值并进行相应设置
            }
        }
        /// <summary>
        /// 保存按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btSave_Click(object sender, EventArgs e)
        {

            try
            {
                // The link ID comes from the request again because LinkEntity is filled only on
                // the first request and is unset on this postback.
                Link brLink = new Link();
                //查找指定的链接
                int MyLinkID = Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty).ToInt32(1, int.MaxValue, 0);

                int MyCategoryID = ddlLinkCategory.SelectedValue.ToInt32(1, int.MaxValue, 0);
                // Rating falls back to 0 when the selected value does not parse, and the rel value
                // is read by name from the request parameters rather than from a server control.
                brLink.Update(
                    MyLinkID, MyCategoryID, ddlRating.SelectedValue.ToInt16((short)1, short.MaxValue, 0), this.cbxVisible.Checked, this.tbName.Text, this.tbUrl.Text, ddlIcon.SelectedValue, this.tbImage.Text, ddlTarget.SelectedValue, this.tbDescription.Text, Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty), this.tbRssUrl.Text, this.tbNotes.Text);
                // The two arrays are paired by index, each label with the URL at the same
                // position.
                Handler.Succeed(
                    "编辑链接成功！",
                    new string[] { "返回链接管理", "返回公共框架管理首页" },
                    new string[] { this.AppUrl + "/Admin/Link/LinkManage" + this.ExtensionName, this.AppUrl + "/Admin/Default" + this.ExtensionName });
            }
            catch (Exception ex)
            {
                // Any exception raised inside the try, including one from Update, goes to an error
                // page pointing back at the current URL.
                Handler.Error("编辑链接", this.CurrentUrl, this.CurrentUrl, ex);
            }

        }
    }
}
