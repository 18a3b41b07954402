/*
 * Admin page that edits the settings of the blogger's current blog. On each request Page_Load
 * checks the member group's power for code 46. On the first request it copies the stored values in
 * MyBlogData into text boxes, check boxes and drop-down lists, binding some lists from
 * dictionaries and from channel and category data. On postback the controls keep what the user
 * entered, and btSave_Click reads them back. It turns the numeric fields into short or int values
 * through Convert and sends everything, with the blog's own ID and area, in one UpdateSetting
 * call. Handler reports the success or the error.
 */
namespace Braletro.WebSite.Blogger.Admin
{
    using Caltenix.DataType;
    using Braletro.Blog.BusinessRules;
    using Braletro.Blog.Web.PageBase;
    using Braletro.Common.Entity;
    using Braletro.Common.Exception;
    using Braletro.Common.Web;
    using Braletro.Public.BusinessRules;
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Convert = Caltenix.DataType.Convert;

    /// <summary>
    /// Page class whose protected control fields are matched by ID to the server controls in its
    /// markup. Its base class, BloggerAdmin, supplies MyBlogData, Member, MyBloggerUrl,
    /// ExtensionName, CurrentUrl and RedirectUrl, which the methods below use.
    /// </summary>
    public class Setting : BloggerAdmin
    {
        protected Button btSave;
        protected CheckBox cbxAllowOnceComment;
        protected CheckBox cbxAllowPingback;
        protected CheckBox cbxAutoFix;
        protected CheckBox cbxAutoPingback;
        protected CheckBox cbxCommentModeration;
        protected CheckBox cbxCommentNotify;
        protected CheckBox cbxCommentReg;
        protected CheckBox cbxCommentState;
        protected CheckBox cbxModerationNotify;
        protected CheckBox cbxProxyCheck;
        protected CheckBox cbxRequireNameEmail;
        /// <summary>
        /// The nine cbxUBB_ boxes map to positions 0 to 8 of the CommentUBB string in the order
        /// Link, Base, FontSize, Smilies, Image, Code, Flash, Media, Plugins. UpdateSetting
        /// receives them in that same order, so the declaration order here does not matter.
        /// </summary>
        protected CheckBox cbxUBB_Base;
        protected CheckBox cbxUBB_Code;
        protected CheckBox cbxUBB_FontSize;
        protected CheckBox cbxUBB_Flash;
        protected CheckBox cbxUBB_Image;
        protected CheckBox cbxUBB_Link;
        protected CheckBox cbxUBB_Media;
        protected CheckBox cbxUBB_Plugins;
        protected CheckBox cbxUBB_Smilies;
        protected DropDownList ddlChannel;
        protected DropDownList ddlDateFormat;
        protected DropDownList ddlDefaultCategory;
        protected DropDownList ddlEditor;
        protected DropDownList ddlLang;
        protected DropDownList ddlRssUseExcerpt;
        protected DropDownList ddlStartOfWeek;
        protected DropDownList ddlTimeFormat;
        protected DropDownList ddlTimeOffset;
        protected HtmlForm MainForm;
        protected TextBox tbBlacklistKeys;
        protected TextBox tbCommentMaxLinks;
        protected TextBox tbCommentMaxWord;
        protected TextBox tbCommentPerPage;
        protected TextBox tbCommentTimeSpan;
        protected TextBox tbModerationKeys;
        protected TextBox tbPostPerPage;
        protected TextBox tbPostPerRss;
        protected TextBox tbSubTitle;
        protected TextBox tbTitle;

        /// <summary>
        /// Handles the save button by gathering every setting from the form and writing them in one
        /// UpdateSetting call. An exception from any conversion or from the update itself is caught
        /// and passed to Handler.Error with the current URL.
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The excerpt list is read as a string flag: only the value "1" gives true, so any
                // other selected value stores false.
                bool rssUseExcerpt = false;
                if (this.ddlRssUseExcerpt.SelectedValue == "1")
                {
                    rssUseExcerpt = true;
                }
                // Each numeric field goes through Caltenix's Convert with three extra arguments.
                // Channel and default category pass 1, int.MaxValue and 0, time offset passes -12,
                // 12 and 0, and start of week passes 1, 7 and 0.
                int channelID = Convert.ToInt32(this.ddlChannel.SelectedValue, 1, int.MaxValue, 0);
                short timeOffset = Convert.ToInt16(this.ddlTimeOffset.SelectedValue, -12, 12, 0);
                short startOfWeek = Convert.ToInt16(this.ddlStartOfWeek.SelectedValue, 1, 7, 0);
                int defaultCategory = Convert.ToInt32(this.ddlDefaultCategory.SelectedValue, 1, int.MaxValue, 0);
                short postPerPage = Convert.ToInt16(this.tbPostPerPage.Text, 0, short.MaxValue, 0);
                short postPerRss = Convert.ToInt16(this.tbPostPerRss.Text, 0, short.MaxValue, 0);
                // Comment state is a two-way choice: All unless the box is checked, then
                // NeedCheckLogin. Page_Load ticks this box when the stored state prints as "1".
                short commentState = (short)Braletro.Blog.Entity.CommentStates.All;
                if (this.cbxCommentState.Checked)
                {
                    commentState = (short)Braletro.Blog.Entity.CommentStates.NeedCheckLogin;
                }
                short commentPerPage = Convert.ToInt16(this.tbCommentPerPage.Text, 0, short.MaxValue, 0);
                // Unlike the other counts, the maximum comment length passes 8000 instead of
                // short.MaxValue as its second argument.
                short commentMaxWord = Convert.ToInt16(this.tbCommentMaxWord.Text, 0, 8000, 0);
                short commentTimeSpan = Convert.ToInt16(this.tbCommentTimeSpan.Text, 0, short.MaxValue, 0);
                short commentMaxLinks = Convert.ToInt16(this.tbCommentMaxLinks.Text, 0, short.MaxValue, 0);
                // The blog ID and area ID come from MyBlogData, not from the form, so the posted
                // fields cannot choose which blog or area is written. The roughly forty arguments
                // are positional, so a new setting must match the UpdateSetting signature exactly.
                // The UBB flags go in CommentUBB index order, 0 to 8.
                new Braletro.Blog.BusinessRules.Blog().UpdateSetting(this.MyBlogData.ID, channelID, this.MyBlogData.AreaID, this.tbTitle.Text, this.tbSubTitle.Text, this.ddlLang.SelectedValue, this.ddlDateFormat.SelectedValue, this.ddlTimeFormat.SelectedValue, this.ddlEditor.SelectedValue, timeOffset, startOfWeek, defaultCategory, postPerPage, postPerRss, commentPerPage, commentMaxWord, commentTimeSpan, commentState, this.cbxAutoFix.Checked, rssUseExcerpt, this.cbxAutoPingback.Checked, this.cbxAllowPingback.Checked, this.cbxCommentReg.Checked, this.cbxCommentNotify.Checked, this.cbxModerationNotify.Checked, this.cbxCommentModeration.Checked, this.cbxRequireNameEmail.Checked, this.cbxAllowOnceComment.Checked, commentMaxLinks, this.cbxUBB_Link.Checked, this.cbxUBB_Base.Checked, this.cbxUBB_FontSize.Checked, this.cbxUBB_Smilies.Checked, this.cbxUBB_Image.Checked, this.cbxUBB_Code.Checked, this.cbxUBB_Flash.Checked, this.cbxUBB_Media.Checked, this.cbxUBB_Plugins.Checked, this.tbModerationKeys.Text, this.tbBlacklistKeys.Text, this.cbxProxyCheck.Checked);
                // linkText and linkUrl are parallel arrays: entry i of one labels entry i of the
                // other. The three entries are the settings page, the admin home and the blog
                // home.
                string[] linkText = new string[] { "返回系统设置", "返回控制面板", "返回博客首页" };
                // Each URL is MyBloggerUrl plus a path plus ExtensionName. For example, a base of
                // /u/abc with extension .aspx gives /u/abc/Admin/Setting.aspx.
                string[] linkUrl = new string[] { this.MyBloggerUrl + "/Admin/Setting" + this.ExtensionName, this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName, this.MyBloggerUrl + "/Default" + this.ExtensionName };
                Handler.Succeed("修改系统属性成功！", linkText, linkUrl);
            }
            catch (Exception exception)
            {
                Handler.Error("修改系统属性", this.CurrentUrl, this.CurrentUrl, exception);
            }
        }

        /// <summary>
        /// Runs on every request, with the power check first. The form is filled from stored
        /// settings only when the request is not a postback, so a save keeps the values the user
        /// typed for btSave_Click to read.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "修改系统属性";
            // PowerCheck returns one flag per requested code; only code 46 is asked for, so
            // element 0 is the whole answer.
            bool[] isRight = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(base.Member.MemberGroupID, new int[] { 46 });
            if (!isRight[0])
            {
                // When the member group lacks the power, the page reports through Handler and
                // skips filling the form.
                Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(46));
            }
            else if (!base.IsPostBack)
            {
                this.tbTitle.Text = base.MyBlogData.Title;
                this.tbSubTitle.Text = base.MyBlogData.SubTitle;
                if (base.MyBlogData.CommentReg)
                {
                    this.cbxCommentReg.Checked = true;
                }
                // Dictionary lists show their "key" column and submit their "value" column, so
                // stored settings are matched against values, not labels.
                this.ddlLang.DataSource = Braletro.Blog.Common.Dictionary.Lang.Get();
                this.ddlLang.DataTextField = "key";
                this.ddlLang.DataValueField = "value";
                this.ddlLang.DataBind();
                // Each preselect is guarded by FindByValue. A stored value that the list does not
                // offer leaves the list's default selection instead of dereferencing null.
                if (this.ddlLang.Items.FindByValue(base.MyBlogData.Lang.ToString()) != null)
                {
                    this.ddlLang.Items.FindByValue(base.MyBlogData.Lang.ToString()).Selected = true;
                }
                // The channel list shows DisplayName and submits ID, which btSave_Click converts
                // back into channelID.
                Braletro.Public.BusinessRules.Channel channel = new Braletro.Public.BusinessRules.Channel();
                this.ddlChannel.DataSource = channel.LoadDataSet(1, -1, -1, -1);
                this.ddlChannel.DataTextField = "DisplayName";
                this.ddlChannel.DataValueField = "ID";
                this.ddlChannel.DataBind();
                if (this.ddlChannel.Items.FindByValue(base.MyBlogData.ChannelID.ToString()) != null)
                {
                    this.ddlChannel.Items.FindByValue(base.MyBlogData.ChannelID.ToString()).Selected = true;
                }
                // The time offset and start of week lists are not bound in this code, so their
                // items come from the page markup. A stored number is selected only if its
                // ToString text equals an item value exactly.
                if (this.ddlTimeOffset.Items.FindByValue(base.MyBlogData.TimeOffset.ToString()) != null)
                {
                    this.ddlTimeOffset.Items.FindByValue(base.MyBlogData.TimeOffset.ToString()).Selected = true;
                }
                this.ddlDateFormat.DataSource = Braletro.Blog.Common.Dictionary.DateFormat.Get();
                this.ddlDateFormat.DataTextField = "key";
                this.ddlDateFormat.DataValueField = "value";
                this.ddlDateFormat.DataBind();
                if (this.ddlDateFormat.Items.FindByValue(base.MyBlogData.DateFormat.ToString()) != null)
                {
                    this.ddlDateFormat.Items.FindByValue(base.MyBlogData.DateFormat.ToString()).Selected = true;
                }
                this.ddlTimeFormat.DataSource = Braletro.Blog.Common.Dictionary.TimeFormat.Get();
                this.ddlTimeFormat.DataTextField = "key";
                this.ddlTimeFormat.DataValueField = "value";
                this.ddlTimeFormat.DataBind();
                if (this.ddlTimeFormat.Items.FindByValue(base.MyBlogData.TimeFormat.ToString()) != null)
                {
                    this.ddlTimeFormat.Items.FindByValue(base.MyBlogData.TimeFormat.ToString()).Selected = true;
                }
                if (this.ddlStartOfWeek.Items.FindByValue(base.MyBlogData.StartOfWeek.ToString()) != null)
                {
                    this.ddlStartOfWeek.Items.FindByValue(base.MyBlogData.StartOfWeek.ToString()).Selected = true;
                }
                this.ddlEditor.DataSource = Braletro.Blog.Common.Dictionary.Editor.Get();
                this.ddlEditor.DataTextField = "key";
                this.ddlEditor.DataValueField = "value";
                this.ddlEditor.DataBind();
                if (this.ddlEditor.Items.FindByValue(base.MyBlogData.Editor.ToString()) != null)
                {
                    this.ddlEditor.Items.FindByValue(base.MyBlogData.Editor.ToString()).Selected = true;
                }
                if (base.MyBlogData.AutoFix)
                {
                    this.cbxAutoFix.Checked = true;
                }
                Braletro.Public.BusinessRules.Category category = new Braletro.Public.BusinessRules.Category();
                // Categories are loaded for this blog's ID. The "0" item is inserted after
                // DataBind because binding replaces the item list.
                this.ddlDefaultCategory.DataSource = category.LoadDataSet("Braletro.Article", base.MyBlogData.ID, -1, 0, -1);
                this.ddlDefaultCategory.DataTextField = "DisplayName";
                this.ddlDefaultCategory.DataValueField = "ID";
                this.ddlDefaultCategory.DataBind();
                this.ddlDefaultCategory.Items.Insert(0, new ListItem("无分类", "0"));
                // A DefaultCategory of 0 or less skips the search, so the inserted "0" item, which
                // sits first, stays selected.
                if ((base.MyBlogData.DefaultCategory > 0) && (this.ddlDefaultCategory.Items.FindByValue(base.MyBlogData.DefaultCategory.ToString()) != null))
                {
                    this.ddlDefaultCategory.Items.FindByValue(base.MyBlogData.DefaultCategory.ToString()).Selected = true;
                }
                this.tbPostPerPage.Text = base.MyBlogData.PostPerPage.ToString();
                this.tbPostPerRss.Text = base.MyBlogData.PostPerRss.ToString();
                // CommentState is compared through its string form, so only a value that prints as
                // "1" ticks the box.
                if (base.MyBlogData.CommentState.ToString() == "1")
                {
                    this.cbxCommentState.Checked = true;
                }
                // Both branches select an item by value "1" or "0", matching the "1" test in
                // btSave_Click.
                if (base.MyBlogData.RssUseExcerpt)
                {
                    this.ddlRssUseExcerpt.Items.FindByValue("1").Selected = true;
                }
                else
                {
                    this.ddlRssUseExcerpt.Items.FindByValue("0").Selected = true;
                }
                if (base.MyBlogData.AutoPingback)
                {
                    this.cbxAutoPingback.Checked = true;
                }
                if (base.MyBlogData.AllowPingback)
                {
                    this.cbxAllowPingback.Checked = true;
                }
                if (base.MyBlogData.CommentNotify)
                {
                    this.cbxCommentNotify.Checked = true;
                }
                if (base.MyBlogData.ModerationNotify)
                {
                    this.cbxModerationNotify.Checked = true;
                }
                if (base.MyBlogData.CommentModeration)
                {
                    this.cbxCommentModeration.Checked = true;
                }
                if (base.MyBlogData.RequireNameEmail)
                {
                    this.cbxRequireNameEmail.Checked = true;
                }
                if (base.MyBlogData.AllowOnceComment)
                {
                    this.cbxAllowOnceComment.Checked = true;
                }
                this.tbCommentPerPage.Text = base.MyBlogData.CommentPerPage.ToString();
                this.tbCommentMaxWord.Text = base.MyBlogData.CommentMaxWord.ToString();
                this.tbCommentTimeSpan.Text = base.MyBlogData.CommentTimeSpan.ToString();
                this.tbCommentMaxLinks.Text = base.MyBlogData.CommentMaxLinks.ToString();
                // CommentUBB is read as a string in which '1' at an index enables that tag group,
                // and indexes 0 to 8 are read here. For example, "110000001" ticks Link, Base and
                // Plugins.
                if (base.MyBlogData.CommentUBB[0] == '1')
                {
                    this.cbxUBB_Link.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[1] == '1')
                {
                    this.cbxUBB_Base.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[2] == '1')
                {
                    this.cbxUBB_FontSize.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[3] == '1')
                {
                    this.cbxUBB_Smilies.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[4] == '1')
                {
                    this.cbxUBB_Image.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[5] == '1')
                {
                    this.cbxUBB_Code.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[6] == '1')
                {
                    this.cbxUBB_Flash.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[7] == '1')
                {
                    this.cbxUBB_Media.Checked = true;
                }
                if (base.MyBlogData.CommentUBB[8] == '1')
                {
                    this.cbxUBB_Plugins.Checked = true;
                }
                // The keyword lists are shown exactly as stored and saved back as raw text; this
                // page does not split or check them.
                this.tbModerationKeys.Text = base.MyBlogData.ModerationKeys;
                this.tbBlacklistKeys.Text = base.MyBlogData.BlacklistKeys;
                if (base.MyBlogData.ProxyCheck)
                {
                    this.cbxProxyCheck.Checked = true;
                }
            }
        }
    }
}
