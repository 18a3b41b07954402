/*
 * Code-behind for several ASP.NET Web Forms pages and user controls of a blog site: an album home
 * page, an admin page for editing a link category, an admin page for deleting a blog, a post-type
 * list module and a comment entry control. On the first request, Page_Load fills controls from
 * business-rule objects. The admin pages and the comment control re-read their inputs in a button
 * click handler, call one business-rule method, then pass to Braletro.Common.Web.Handler for a
 * success or error page. Permission checks go through MemberGroup.PowerCheck with a single right
 * number and read only the first element of the result. The Repeater ItemCreated handlers copy
 * values from each row into page fields, so the item's template can read them while that item is
 * built.
 */
namespace VALRETEC.WebSite.Blog.Blogger.Album
{

    public class Default : Braletro.Blog.Web.PageBase.Blogger
    {
        /// <summary>
        /// The fields from here through drPhotoData are per-item scratch state. The ItemCreated
        /// handlers overwrite them for each repeater item, so they only hold the current item's
        /// values while that item is being built.
        /// </summary>
        protected string AlbumDescription;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected int PhotoNum;
        protected System.Data.DataRow drAlbumData;
        protected string CommentTitle;
        protected string CommentFullTitle;
        protected string PhotoUrl;
        protected string SmallPhotoUrl;
        protected System.Data.DataRow drPhotoData;
        /// <summary>
        /// Holds the display values for the first album, keyed by name, for the top-album panel. It
        /// stays empty when no album is returned.
        /// </summary>
        protected System.Collections.Hashtable htTopAlbumInfo = new System.Collections.Hashtable();
        /// <summary>
        /// One shared instance, used for photo counts both in Page_Load and for every album list
        /// item.
        /// </summary>
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();

        /// <summary>
        /// MainForm 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;

        /// <summary>
        /// plTopAlbum 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel plTopAlbum;

        /// <summary>
        /// rpTopAlbumPhotoList 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Repeater rpTopAlbumPhotoList;

        /// <summary>
        /// rpAlbumList 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Repeater rpAlbumList;

        /// <summary>
        /// rpCommentList 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Repeater rpCommentList;

        /// <summary>
        /// phSidebar 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder phSidebar;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            base.MyTitle = "相册首页";
            Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
            // The view level starts at 2 and rises to 3 for a logged-in visitor and to 5 for a
            // member of the blog owner. The later check wins, so a logged-in owner member gets 5.
            short viewStatus = 2;
            if (base.IsLogin) viewStatus = 3;
            if (base.IsBlogOwnerMember) viewStatus = 5;
            System.Data.DataSet dsAlbum = brAlbum.LoadDataSet(base.MyBlogData.ID, viewStatus, true, 1, 7);
            // The first album row is featured in the top panel. If the query gives no table or no
            // rows, the panel is hidden and the empty set is still bound below.
            if (dsAlbum.Tables.Count > 0 && dsAlbum.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow drTopAlbum = dsAlbum.Tables[0].Rows[0];
                int topAlbumID = (int)drTopAlbum["ID"];
                htTopAlbumInfo["ID"] = topAlbumID;
                htTopAlbumInfo["Title"] = drTopAlbum["Title"].ToString();
                htTopAlbumInfo["ViewCount"] = drTopAlbum["ViewCount"].ToString();
                htTopAlbumInfo["AddTime"] = ((System.DateTime)drTopAlbum["AddTime"]).ToString(base.DateFormat);
                Braletro.Public.Entity.pbChannel channel = new Braletro.Public.BusinessRules.Channel().LoadData((int)drTopAlbum["ChannelID"]);
                if ((object)channel != null) htTopAlbumInfo["ChannelName"] = channel.DisplayName;
                else htTopAlbumInfo["ChannelName"] = "默认";
                // A DBNull description converts to an empty string, so a missing description also
                // gets the placeholder text.
                if (drTopAlbum["Description"] == null || drTopAlbum["Description"].ToString() == string.Empty) htTopAlbumInfo["Description"] = "该相册暂时没有添加任何说明...";
                else htTopAlbumInfo["Description"] = drTopAlbum["Description"].ToString();
                // An empty or DBNull cover path falls back to the skin's "no cover" image. A
                // password status can still replace either value in the switch below.
                if (!string.IsNullOrEmpty(drTopAlbum["CoverPhoto"].ToString())) htTopAlbumInfo["CoverPhoto"] = Braletro.Common.AppSetting.UploadUrl + "/" + drTopAlbum["CoverPhoto"].ToString();
                else htTopAlbumInfo["CoverPhoto"] = base.AppUrl + "/Skins/" + base.SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
                string iconAlt;
                string iconFile;
                // ViewStatus is compared as a string: "1", "3", "4" and "5" get their own icon,
                // and any other value, including "2" or DBNull, gets the public icon. Status "1"
                // also replaces the cover with the skin's password image.
                switch (drTopAlbum["ViewStatus"].ToString())
                {
                    case "1":
                        iconAlt = "密码保护";
                        iconFile = "vs_Password.gif";
                        htTopAlbumInfo["CoverPhoto"] = base.AppUrl + "/Skins/" + base.SkinInfo.SkinPath + "/Album/CoverPhoto_Password.gif";
                        break;
                    case "3":
                        iconAlt = "会员可见";
                        iconFile = "vs_Member.gif";
                        break;
                    case "4":
                        iconAlt = "好友可见";
                        iconFile = "vs_Friend.gif";
                        break;
                    case "5":
                        iconAlt = "私人相册";
                        iconFile = "vs_Private.gif";
                        break;
                    default:
                        iconAlt = "公开";
                        iconFile = "vs_Public.gif";
                        break;
                }
                // Builds raw img markup by concatenation. The alt text and the file name come only
                // from the fixed strings in the switch above.
                htTopAlbumInfo["ViewStatusIcon"] = "<img alt=\"" + iconAlt + "\" src=\"" + base.AppUrl + "/Skins/" + base.SkinInfo.SkinPath + "/Album/" + iconFile + "\" />";
                htTopAlbumInfo["PhotoNum"] = brPhoto.RecordCount((int)drTopAlbum["ID"], base.MyBlogData.ID, -1);
                // Photos of a status-"1" album are never loaded, so its thumbnail repeater stays
                // empty and only the password cover is shown.
                if (drTopAlbum["ViewStatus"].ToString() != "1")
                {
                    rpTopAlbumPhotoList.DataSource = new Braletro.Album.BusinessRules.Photo().LoadDataSet(topAlbumID, -1, -1, 1, 20);
                    rpTopAlbumPhotoList.DataBind();
                }
                // Removing the featured row keeps it from appearing again in rpAlbumList. It must
                // come after every read of drTopAlbum, because a row removed from its table can no
                // longer return its values.
                dsAlbum.Tables[0].Rows.RemoveAt(0);
            }
            else
            {
                plTopAlbum.Visible = false;
            }
            // Bound after the removal, so the list shows only the remaining albums.
            rpAlbumList.DataSource = dsAlbum;
            rpAlbumList.DataBind();
            Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
            // Loads recent comments on photos for this blog, which rpCommentList_ItemCreated then
            // shortens for display.
            System.Data.DataSet dsComment = brComment.LoadDataSet("Braletro.Album.Photo", base.MyBlogData.ID, -1, (short)2, string.Empty, 0, 10);
            rpCommentList.DataSource = dsComment;
            rpCommentList.DataBind();
            // Runs last, after all repeaters are bound, to add sidebar parts to phSidebar.
            LayoutLoad();
        }

        /// <summary>
        /// Repeater fires ItemCreated before it binds the item. The fields set here are therefore
        /// ready when the item's binding expressions run.
        /// </summary>
        protected void rpAlbumList_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Header, footer and separator items have no DataItem, and neither do items rebuilt
            // from view state on postback. They are skipped.
            if (e.Item.DataItem == null) return;
            drAlbumData = ((System.Data.DataRowView)e.Item.DataItem).Row;
            // Repeats the description, cover and status rules of the top album, but writes to page
            // fields instead of htTopAlbumInfo. A change to one copy needs the same change in the
            // other.
            if (drAlbumData["Description"] == null || drAlbumData["Description"].ToString() == string.Empty) AlbumDescription = "该相册暂时没有添加任何说明...";
            else AlbumDescription = drAlbumData["Description"].ToString();
            if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString())) CoverPhoto = Braletro.Common.AppSetting.UploadUrl + "/" + drAlbumData["CoverPhoto"].ToString();
            else CoverPhoto = base.AppUrl + "/Skins/" + base.SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
            string iconAlt;
            string iconFile;
            switch (drAlbumData["ViewStatus"].ToString())
            {
                case "1":
                    iconAlt = "密码保护";
                    iconFile = "vs_Password.gif";
                    CoverPhoto = base.AppUrl + "/Skins/" + base.SkinInfo.SkinPath + "/Album/CoverPhoto_Password.gif";
                    break;
                case "3":
                    iconAlt = "会员可见";
                    iconFile = "vs_Member.gif";
                    break;
                case "4":
                    iconAlt = "好友可见";
                    iconFile = "vs_Friend.gif";
                    break;
                case "5":
                    iconAlt = "私人相册";
                    iconFile = "vs_Private.gif";
                    break;
                default:
                    iconAlt = "公开";
                    iconFile = "vs_Public.gif";
                    break;
            }
            ViewStatusIcon = "<img alt=\"" + iconAlt + "\" src=\"" + base.AppUrl + "/Skins/" + base.SkinInfo.SkinPath + "/Album/" + iconFile + "\" />";
            // Costs one RecordCount call per album item, using the shared brPhoto instance.
            PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], base.MyBlogData.ID, -1);
        }

        protected void rpCommentList_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem == null) return;
            CommentFullTitle = ((System.Data.DataRowView)e.Item.DataItem).Row["Title"].ToString();
            // Titles over 12 characters are cut to 12 plus "...". For example, a 15-character
            // title becomes 12 characters followed by "...", and a title of exactly 12 stays
            // whole. CommentFullTitle keeps the untruncated text.
            if (CommentFullTitle.Length > 12) CommentTitle = CommentFullTitle.Substring(0, 12) + "...";
            else CommentTitle = CommentFullTitle;
        }

        protected void LayoutLoad()
        {
            Braletro.Public.BusinessRules.WebPart.Layout brLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart webPart = new Braletro.Public.Common.WebPart();
            // Looks for a layout saved for this blog under the fixed page key. If none exists, it
            // falls back to the entries stored under blog ID 0.
            System.Collections.Generic.List<Braletro.Public.Entity.wpLayout> layoutList = brLayout.LoadDataList(base.MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
            if (layoutList.Count < 1) layoutList = brLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            foreach (Braletro.Public.Entity.wpLayout layout in layoutList)
            {
                // Only entries whose Place is "sidebar" are loaded, each appended to phSidebar in
                // list order. Entries for other places are ignored on this page.
                if (layout.Place == "sidebar") webPart.LoadPageLayout(this, phSidebar, layout.Layout);
            }
        }

        protected void rpTopAlbumPhotoList_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem == null) return;
            drPhotoData = ((System.Data.DataRowView)e.Item.DataItem).Row;
            // Both URLs come from the same FilePath. They differ only in the second flag passed to
            // GetPhotoUrl.
            PhotoUrl = Braletro.Album.Common.Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), false, true);
            SmallPhotoUrl = Braletro.Album.Common.Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), true, true);
        }
    }
}
namespace Braletro.WebSite.Public.Admin
{


    public class LinkCategoryEdit : Braletro.Public.Web.PageBase.PublicAdmin
    {

        /// <summary>
        /// ddlIcon 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlIcon;

        /// <summary>
        /// tbName 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbName;

        /// <summary>
        /// cbxShowImages 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbxShowImages;

        /// <summary>
        /// cbxShowDescription 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbxShowDescription;

        /// <summary>
        /// cbxShowRating 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbxShowRating;

        /// <summary>
        /// cbxShowUpdated 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbxShowUpdated;

        /// <summary>
        /// ddlSortOrder 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlSortOrder;

        /// <summary>
        /// cbxSortAsc 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbxSortAsc;

        /// <summary>
        /// tbListLimit 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbListLimit;

        /// <summary>
        /// btSave 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btSave;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            base.MyTitle = "编辑链接分类";
            // The check runs on every request, postbacks included, and Page_Load runs before
            // btSave_Click. Only pc[0] is read, because one right number is passed.
            bool[] pc = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(base.AdminMember.MemberGroupID, new int[] { 72 });
            if (!pc[0]) { Braletro.Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new Braletro.Common.Exception.PowerCheck(72)); return; }
            // Controls are filled only on the first request, so values the user posted are not
            // overwritten before btSave_Click reads them.
            if (!base.IsPostBack)
            {
                int categoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.LinkCategory brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
                Braletro.Public.Entity.pbLinkCategory linkCategory = brLinkCategory.LoadData(categoryID);
                if ((object)linkCategory == null)
                {
                    Braletro.Common.Web.Handler.Error("编辑链接分类", base.CurrentUrl, base.CurrentUrl, new System.Exception("编辑的链接分类不存在"));
                    return;
                }
                // The client-side script points the preview image at the chosen icon under
                // /Common/Images/Icon/ and shows it. Choosing the empty value hides it.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + base.AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // Inserted after DataBind, which would otherwise clear it. Index 0 makes "no
                // icon", with an empty value, the first choice.
                ddlIcon.Items.Insert(0, new System.Web.UI.WebControls.ListItem("无图标", ""));
                ddlSortOrder.DataSource = Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder.Get();
                // This list shows the dictionary's Value and stores its Key, the reverse of
                // ddlIcon, which shows Key and stores Value.
                ddlSortOrder.DataTextField = "Value";
                ddlSortOrder.DataValueField = "Key";
                ddlSortOrder.DataBind();
                if (ddlIcon.Items.FindByValue(linkCategory.Icon) != null)
                {
                    // A DropDownList refuses to render with two selected items, so the current
                    // selection is cleared first. SelectedItem is not null here because the list
                    // has items. If the stored icon is not in the list, the first item stays
                    // selected.
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(linkCategory.Icon).Selected = true;
                }
                tbName.Text = linkCategory.Name;
                cbxShowImages.Checked = linkCategory.ShowImages;
                cbxShowDescription.Checked = linkCategory.ShowDescription;
                cbxShowRating.Checked = linkCategory.ShowRating;
                cbxShowUpdated.Checked = linkCategory.ShowUpdated;
                if (ddlSortOrder.Items.FindByValue(linkCategory.SortOrder) != null)
                {
                    ddlSortOrder.SelectedItem.Selected = false;
                    ddlSortOrder.Items.FindByValue(linkCategory.SortOrder).Selected = true;
                }
                cbxSortAsc.Checked = linkCategory.SortAsc;
                tbListLimit.Text = linkCategory.ListLimit.ToString();
            }
        }

        protected void btSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The category ID is read again from the request, because nothing from Page_Load
                // is kept across the postback.
                int categoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.LinkCategory brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
                // The list limit text is converted with the bounds 0 and short.MaxValue and the
                // fallback 0 before it is saved.
                short listLimit = Caltenix.DataType.Convert.ToInt16(tbListLimit.Text, (short)0, short.MaxValue, (short)0);
                // Saves every field at once from the posted controls. Any exception, whether from
                // parsing or from Update, goes to the catch below and shows the error page instead
                // of the success links.
                brLinkCategory.Update(categoryID, tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked, cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, listLimit);
                string[] lbLinkText = { "返回链接分类管理", "返回公共框架管理首页" };
                string[] lbLink = { base.AppUrl + "/Admin/Link/LinkCategoryManage" + base.ExtensionName, base.AppUrl + "/Admin/Default" + base.ExtensionName };
                Braletro.Common.Web.Handler.Succeed("编辑链接分类成功！", lbLinkText, lbLink);
            }
            catch (System.Exception ex)
            {
                Braletro.Common.Web.Handler.Error("编辑链接分类", base.CurrentUrl, base.CurrentUrl, ex);
            }
        }
    }
}

namespace Braletro.WebSite.Blog.Admin
{


    public class BloggerDelete : Braletro.Blog.Web.PageBase.BlogAdmin
    {
        /// <summary>
        /// Set only on the first request, and null on postbacks. It holds the loaded blog for the
        /// page to show before deletion.
        /// </summary>
        protected Braletro.Blog.Entity.bgBlog BloggerEntity;

        /// <summary>
        /// btDelete 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btDelete;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            base.MyTitle = "删除会员博客";
            bool[] pc = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(base.AdminMember.MemberGroupID, new int[] { 87 });
            if (!pc[0]) { Braletro.Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new Braletro.Common.Exception.PowerCheck(87)); return; }
            if (!base.IsPostBack)
            {
                // A browser confirm dialog guards the button. If the user cancels, onclick returns
                // false and no postback happens.
                btDelete.Attributes.Add("onclick", "return confirm('您确定要彻底删除该博客的一切数据吗？');");
                int bloggerID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
                BloggerEntity = brBlog.LoadData(bloggerID);
                // A missing blog goes to the error page. Nothing else follows in this branch.
                if ((object)BloggerEntity == null) Braletro.Common.Web.Handler.Error("删除会员博客", base.CurrentUrl, base.CurrentUrl, new System.Exception("博客不存在"));
            }
        }

        protected void btDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The blog ID is read again from the request on postback, because BloggerEntity is
                // not kept between requests.
                int bloggerID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
                brBlog.Delete(bloggerID);
                string[] lbLinkText = { "返回会员博客频管理", "返回博客管理首页" };
                string[] lbLink = { base.AppUrl + "/Admin/Blogger/BloggerManage" + base.ExtensionName, base.AppUrl + "/Admin/Default" + base.ExtensionName };
                Braletro.Common.Web.Handler.Succeed("删除会员博客成功！", lbLinkText, lbLink);
            }
            catch (System.Exception ex)
            {
                Braletro.Common.Web.Handler.Error("删除会员博客", base.CurrentUrl, base.RedirectUrl, ex);
            }
        }
    }
}
namespace Braletro.WebSite.Blogger.Module
{


    public class PostTypeList : Braletro.Blog.Web.ControlBase.BloggerModule
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A title set by the host is kept. The default label is used only when Title is null
            // or empty.
            if (string.IsNullOrEmpty(base.Title)) base.Title = "日志格式";
            System.Data.DataSet dsArticleType = Braletro.Article.Common.ArticleType.LoadDataSet();
            rpPostType.DataSource = dsArticleType;
            rpPostType.DataBind();
        }

        /// <summary>
        /// rpPostType 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Repeater rpPostType;

        private string _SeparatorTemplate = "<br />";
        /// <summary>
        /// The default is an HTML line break. A host can set any other markup string.
        /// </summary>
        public string SeparatorTemplate { get { return _SeparatorTemplate; } set { _SeparatorTemplate = value; } }

    }
}
namespace Braletro.WebSite.Blogger.Module
{


    public class CommentAdd : Braletro.Blog.Web.ControlBase.BloggerControl
    {

        protected Braletro.Blog.Web.PageBase.Blogger MyPage;
        /// <summary>
        /// The module type defaults to the article type. Setting ModuleTypeName replaces it with
        /// the result of ModuleType.Get for the given name.
        /// </summary>
        private Braletro.Common.ModuleType ModuleType = Braletro.Common.ModuleType.Get("Braletro.Article");
        private int _ModuleID;
        private int _ParentID;
        private string _ContentTitle = string.Empty;

        public string ModuleTypeName { get { return this.ModuleType.TypeName; } set { this.ModuleType = Braletro.Common.ModuleType.Get(value); } }
        public int ModuleID { get { return this._ModuleID; } set { this._ModuleID = value; } }
        public int ParentID { get { return this._ParentID; } set { this._ParentID = value; } }
        public string ContentTitle { get { return this._ContentTitle; } set { this._ContentTitle = value; } }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // MyPage is assigned only when the hosting page derives from the Blogger page base.
            // The code below uses MyPage without a check, so the control needs such a host.
            if (this.Page is Braletro.Blog.Web.PageBase.Blogger) this.MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            if (!base.IsPostBack)
            {
                // Pre-fills the comment title with "Re:" followed by ContentTitle. ContentTitle
                // defaults to an empty string, which gives just "Re:".
                this.tbTitle.Text = "Re:" + this.ContentTitle;
                // For member IDs above 1, the author name is filled from the member and locked,
                // and the mail field is pre-filled. Lower IDs leave the fields for the visitor to
                // fill in.
                if (this.MyPage.Member.ID > 1)
                {
                    this.tbAuthorName.Text = this.MyPage.Member.DisplayName;
                    this.tbAuthorName.Enabled = false;
                    this.tbAuthorMail.Text = this.MyPage.Member.Email;
                }
                // Ctrl+Enter in the body looks up the save button by its ClientID through the
                // page's $ function and clicks it, submitting the comment from the keyboard.
                this.tbBody.Attributes.Add("onkeydown", "if(event.ctrlKey && event.keyCode == 13){$(\"" + this.btSave.ClientID + "\").click();}");
            }
        }

        /// <summary>
        /// tbAuthorName 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbAuthorName;

        /// <summary>
        /// cbxIsAnonymous 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbxIsAnonymous;

        /// <summary>
        /// tbAuthorMail 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbAuthorMail;

        /// <summary>
        /// tbAuthorUrl 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbAuthorUrl;

        /// <summary>
        /// tbTitle 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbTitle;

        /// <summary>
        /// tbBody 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox tbBody;

        /// <summary>
        /// btSave 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btSave;

        protected void btSave_Click(object sender, System.EventArgs e)
        {
            Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
            string authorName = this.tbAuthorName.Text;
            string authorMail = this.tbAuthorMail.Text;
            // tbAuthorName is disabled for such members, and a disabled field posts no value, so
            // the name can come back empty here. It is refilled from the member.
            if (this.MyPage.Member.ID > 1 && string.IsNullOrEmpty(authorName)) authorName = this.MyPage.Member.DisplayName;
            try
            {
                // The comment right is checked only for logged-in visitors. Visitors who are not
                // logged in reach Add without a PowerCheck.
                if (this.MyPage.IsLogin)
                {
                    bool[] pc = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(this.MyPage.Member.MemberGroupID, new int[] { 4 });
                    if (!pc[0]) { Braletro.Common.Web.Handler.Error(this.MyPage.MyTitle, this.MyPage.CurrentUrl, this.MyPage.RedirectUrl, new Braletro.Common.Exception.PowerCheck(4)); return; }
                }
                //添加评论
                brComment.Add(this.ModuleType.TypeName, this.MyPage.MyBlogData.ID, this._ParentID, this.MyPage.Member.ID, this.cbxIsAnonymous.Checked, false, authorName, authorMail, this.tbAuthorUrl.Text, this.Request.UserHostAddress, this.tbTitle.Text, this.tbBody.Text);
            }
            catch (System.Exception ex)
            {
                Braletro.Common.Web.Handler.Error("添加" + this.ModuleType.DisplayName + "评论", this.MyPage.CurrentUrl, this.MyPage.CurrentUrl, ex);
                // The early return keeps the success page from showing after a failed Add.
                return;
            }
            string[] lbLinkText = { "返回当前" + this.ModuleType.DisplayName, "返回博客首页" };
            // The first link goes back to the current page and the second to the blogger's home
            // page, built from MyBloggerUrl and the site's extension.
            string[] lbLink = { this.MyPage.CurrentUrl, this.MyPage.MyBloggerUrl + "/Default" + this.MyPage.ExtensionName };
            Braletro.Common.Web.Handler.Succeed("添加" + this.ModuleType.DisplayName + "评论成功！", lbLinkText, lbLink);
        }

    }
}
