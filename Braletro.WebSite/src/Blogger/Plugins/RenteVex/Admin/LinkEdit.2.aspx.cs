/*
 * Edits one stored link for the current blog and saves the changes. On the first GET, Page_Load
 * loads the link named by the LinkID request parameter, binds the category, icon, rating and
 * target lists, preselects each from the stored values and splits the stored rel string into
 * RelList. On Save, btSave_Click reloads the same link and reads the posted control values plus a
 * separate link_rel request field. It then hands them all to Link.Update. Failures go to
 * Handler.Error, and success goes to Handler.Succeed with three return links.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Dictionary;
using Braletro.Common.Entity;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public class LinkEdit : BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected DropDownList ddlIcon;
        protected TextBox tbName;
        protected TextBox tbUrl;
        protected TextBox tbDescription;
        protected DropDownList ddlLinkCategory;
        protected Button btSave;
        protected TextBox tbImage;
        protected TextBox tbRssUrl;
        protected TextBox tbNotes;
        protected DropDownList ddlRating;
        protected DropDownList ddlTarget;
        protected CheckBox cbxVisible;

        /// <summary>
        /// Page instances are not kept between requests, so this is filled anew by Page_Load on the
        /// first GET and again by btSave_Click on a save.
        /// </summary>
        protected Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity;
        /// <summary>
        /// Holds the stored rel tokens split on single spaces. It stays null on postbacks because
        /// only the first-load branch fills it.
        /// </summary>
        protected System.Collections.Generic.IList<string> RelList;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "编辑链接";

            // Bound items and user edits come back through view state on postback. Page_Load runs
            // before the click handler, so rebinding here would overwrite the posted values before
            // btSave_Click reads them.
            if (!IsPostBack)
            {
                int linkID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                Link brLink = new Link();
                LinkEntity = brLink.LoadData(linkID);
                if (LinkEntity == null)
                {
                    Braletro.Common.Web.Handler.Error("编辑链接", CurrentUrl, CurrentUrl, new Exception("编辑的链接不存在"));
                    return;
                }
                LinkCategory brLinkCategory = new LinkCategory();
                ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID);
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();

                // The client script previews the chosen icon from AppUrl/Common/Images/Icon/ plus
                // the item's value, and hides the preview for the empty-value item.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Icon.Get();
                // Unlike the rating and target lists, this list shows the dictionary key and
                // submits its value, so LinkEntity.Icon is matched against values.
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // DataBind replaces the item collection, so the empty entry is inserted afterwards
                // to sit first and survive binding.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                ddlRating.DataSource = Rating.Get();
                ddlRating.DataTextField = "Value";
                ddlRating.DataValueField = "Key";
                ddlRating.DataBind();

                ddlTarget.DataSource = LinkTarget.Get();
                ddlTarget.DataTextField = "Value";
                ddlTarget.DataValueField = "Key";
                ddlTarget.DataBind();

                // If the stored value is absent from the list, the list's default first item stays
                // selected.
                if (ddlIcon.Items.FindByValue(LinkEntity.Icon) != null)
                {
                    // The current selection is cleared first because a DropDownList with two
                    // selected items throws when it renders.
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
                // Splitting 'nofollow me' gives two entries. An empty Rel gives one empty entry,
                // and double spaces give empty entries in between.
                string[] relArray = LinkEntity.Rel.Split(new char[] { ' ' });
                foreach (string rel in relArray)
                {
                    RelList.Add(rel);
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Link brLink = new Link();
                int linkID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                LinkEntity = brLink.LoadData(linkID);
                // A link whose category is not among the list items restored from the first load
                // is treated as missing, the same as a link that no longer exists.
                if (LinkEntity == null || ddlLinkCategory.Items.FindByValue(LinkEntity.CategoryID.ToString()) == null)
                {
                    throw new Exception("编辑的链接不存在");
                }
                int categoryID = Convert.ToInt32(ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
                short rating = Convert.ToInt16(ddlRating.SelectedValue, 1, short.MaxValue, 0);
                // The rel value comes from a raw request field named link_rel rather than a server
                // control, so the page markup must post a field with that name.
                string rel = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);
                brLink.Update(linkID,
                        categoryID,
                        rating,
                        cbxVisible.Checked,
                        tbName.Text,
                        tbUrl.Text,
                        ddlIcon.SelectedValue,
                        tbImage.Text,
                        ddlTarget.SelectedValue,
                        tbDescription.Text,
                        rel,
                        tbRssUrl.Text,
                        tbNotes.Text);

                string[] urlTitle = new string[3] { "返回链接管理", "返回控制面板", "返回博客首页" };
                string[] urlLink = new string[3] { MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Braletro.Common.Web.Handler.Succeed("编辑链接成功！", urlTitle, urlLink);
            }
            catch (Exception ex)
            {
                // Any failure here, including the not-found exception above, returns to
                // CurrentUrl.
                Braletro.Common.Web.Handler.Error("编辑链接", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
