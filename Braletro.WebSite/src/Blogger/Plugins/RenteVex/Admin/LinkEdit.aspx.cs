/*
 * Lets a blogger edit one stored link. On the first request the page loads the link named by the
 * LinkID request parameter, fills the category, icon, rating and target lists, and copies the
 * link's fields into the form. On Save it sends the posted values back through the Link business
 * rules. btSave_Click reads LinkID from the request again instead of using LinkEntity, since page
 * fields do not survive between requests. Errors on load and on save both go to Handler.Error,
 * with the current URL as the return target.
 */
using System;
using Caltenix;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Entity;
using System.Collections.Generic;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public class LinkEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// Code-behind fields, which ASP.NET binds by name to the page's markup controls; this
        /// class never assigns them.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.DropDownList ddlIcon;
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.TextBox tbUrl;
        protected System.Web.UI.WebControls.TextBox tbDescription;
        protected System.Web.UI.WebControls.DropDownList ddlLinkCategory;
        protected System.Web.UI.WebControls.Button btSave;
        protected System.Web.UI.WebControls.TextBox tbImage;
        protected System.Web.UI.WebControls.TextBox tbRssUrl;
        protected System.Web.UI.WebControls.TextBox tbNotes;
        protected System.Web.UI.WebControls.DropDownList ddlRating;
        protected System.Web.UI.WebControls.DropDownList ddlTarget;
        protected System.Web.UI.WebControls.CheckBox cbxVisible;

        /// <summary>
        /// Set only during the first (non-postback) request, so it is null when btSave_Click runs
        /// on a later request.
        /// </summary>
        protected Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity;
        /// <summary>
        /// The link's Rel text split on single spaces, also filled only on the first request;
        /// "friend met" gives two entries, and a double space gives an empty entry between them.
        /// </summary>
        protected IList<string> RelList;
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "编辑链接";
            if (!base.IsPostBack)
            {
                int LinkID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Blog.Plugins.RenteVex.BusinessRules.Link bLink = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
                this.LinkEntity = bLink.LoadData(LinkID);
                // The return skips all of the binding below, so the form is never filled from a
                // missing link.
                if (this.LinkEntity == null) { Handler.Error("编辑链接", base.CurrentUrl, base.CurrentUrl, new System.Exception("编辑的链接不存在")); return; }

                //Data!
                LinkCategory brLinkCategory = new LinkCategory();
                this.ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet(this.MyBlogData.ID);
                this.ddlLinkCategory.DataTextField = "Name";
                this.ddlLinkCategory.DataValueField = "ID";
                this.ddlLinkCategory.DataBind();
                // The client script points the LinkIconPreview image at the chosen file under
                // /Common/Images/Icon/, and hides the image when the empty-valued entry inserted
                // below is chosen.
                this.ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + base.AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                this.ddlIcon.DataSource = Dictionary.Icon.Get();
                this.ddlIcon.DataTextField = "Key";
                this.ddlIcon.DataValueField = "Value";
                this.ddlIcon.DataBind();
                // Inserted after DataBind, which replaces the item list, so this entry at index 0
                // survives; its empty value is what the onchange script tests for.
                this.ddlIcon.Items.Insert(0, new System.Web.UI.WebControls.ListItem("无图标", ""));
                this.ddlRating.DataSource = Dictionary.Rating.Get();
                this.ddlRating.DataTextField = "Value";
                this.ddlRating.DataValueField = "Key";
                this.ddlRating.DataBind();
                this.ddlTarget.DataSource = Dictionary.LinkTarget.Get();
                this.ddlTarget.DataTextField = "Value";
                this.ddlTarget.DataValueField = "Key";
                this.ddlTarget.DataBind();


                // Each preselection first clears the item the DropDownList selects by default,
                // because ASP.NET rejects a list with two selected items; if the stored value is
                // not in the list, the default first item stays selected.
                if (this.ddlIcon.Items.FindByValue(this.LinkEntity.Icon) != null)
                {
                    this.ddlIcon.SelectedItem.Selected = false;
                    this.ddlIcon.Items.FindByValue(this.LinkEntity.Icon).Selected = true;
                }

                this.tbName.Text = this.LinkEntity.Name;
                this.tbDescription.Text = this.LinkEntity.Description;
                this.tbUrl.Text = this.LinkEntity.Url;

                if (this.ddlLinkCategory.Items.FindByValue(this.LinkEntity.CategoryID.ToString()) != null)
                {
                    this.ddlLinkCategory.SelectedItem.Selected = false;
                    this.ddlLinkCategory.Items.FindByValue(this.LinkEntity.CategoryID.ToString()).Selected = true;
                }
                this.tbImage.Text = this.LinkEntity.Image;
                this.tbRssUrl.Text = this.LinkEntity.RssUrl;
                this.tbNotes.Text = this.LinkEntity.Notes;

                if (this.ddlRating.Items.FindByValue(this.LinkEntity.Rating.ToString()) != null)
                {
                    this.ddlRating.SelectedItem.Selected = false;
                    this.ddlRating.Items.FindByValue(this.LinkEntity.Rating.ToString()).Selected = true;
                }
                if (this.ddlTarget.Items.FindByValue(this.LinkEntity.Target) != null)
                {
                    this.ddlTarget.SelectedItem.Selected = false;
                    this.ddlTarget.Items.FindByValue(this.LinkEntity.Target).Selected = true;
                }
                this.cbxVisible.Checked = this.LinkEntity.Visible;

                this.RelList = new List<string>();
                foreach (string Rel in this.LinkEntity.Rel.Split(' '))
                {
                    this.RelList.Add(Rel);
                }

            }
        }

        /// <summary>
        /// Handles the save postback, rebuilding every value from the request and the posted
        /// controls.
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Blog.Plugins.RenteVex.BusinessRules.Link brLink = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();

                int LinkID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                int LinkCategoryID = Caltenix.DataType.Convert.ToInt32(this.ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
                // Category and rating come from the posted dropdown values, with the rating
                // narrowed to short.
                short Rating = Caltenix.DataType.Convert.ToInt16(this.ddlRating.SelectedValue, 1, short.MaxValue, 0);

                //Rel
                string Rels = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);

                // Rels is read from the link_rel request parameter rather than from a server
                // control, so it holds whatever the form posts under that name; any exception from
                // Update is caught below and shown through Handler.Error.
                brLink.Update(LinkID, LinkCategoryID, Rating, this.cbxVisible.Checked, this.tbName.Text, this.tbUrl.Text, this.ddlIcon.SelectedValue, this.tbImage.Text, this.ddlTarget.SelectedValue, this.tbDescription.Text, Rels, this.tbRssUrl.Text, this.tbNotes.Text);
                // The three labels and three URLs are paired by position: link management, the
                // admin panel and the blog home, all under MyBloggerUrl with the site's
                // ExtensionName.
                Handler.Succeed("编辑链接成功！", new string[] { "返回链接管理", "返回控制面板", "返回博客首页" }, new string[] { base.MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName });
            }
            catch (System.Exception Exp)
            { Handler.Error("编辑链接", base.CurrentUrl, base.CurrentUrl, Exp); }
        }
    }
}
