/*
 * Lets a blogger view and change their blog's settings on one admin page. On the first request
 * Page_Load copies each value from MyBlogData into its control, binding the lookup lists
 * (languages, channels, date and time formats, editors, categories) before choosing the stored
 * entry. On later requests the controls keep what the user entered. btSave_Click then reads every
 * control back, converts the numeric ones to short or int values, and sends the whole set in one
 * UpdateSetting call, reporting success or the caught exception through Handler. The two methods
 * must agree setting by setting, so a setting added to one needs its counterpart in the other.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Caltenix.DataType;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public class Setting : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// ASP.NET fills each protected control field from the server control with the same ID in
        /// the page markup, so a field and its control ID must be renamed together; a mismatch
        /// leaves the field null.
        /// </summary>
        protected TextBox tbTitle;
        protected TextBox tbSubTitle;
        protected CheckBox cbxCommentReg;
        protected DropDownList ddlLang;
        protected DropDownList ddlChannel;
        protected DropDownList ddlTimeOffset;
        protected DropDownList ddlDateFormat;
        protected DropDownList ddlTimeFormat;
        protected DropDownList ddlStartOfWeek;
        protected DropDownList ddlEditor;
        protected CheckBox cbxAutoFix;
        protected DropDownList ddlDefaultCategory;
        protected TextBox tbPostPerPage;
        protected TextBox tbPostPerRss;
        protected DropDownList ddlRssUseExcerpt;
        protected CheckBox cbxAutoPingback;
        protected CheckBox cbxAllowPingback;
        protected CheckBox cbxCommentState;
        protected TextBox tbCommentPerPage;
        protected TextBox tbCommentMaxWord;
        protected TextBox tbCommentTimeSpan;
        protected CheckBox cbxUBB_Link;
        protected CheckBox cbxUBB_Base;
        protected CheckBox cbxUBB_FontSize;
        protected CheckBox cbxUBB_Smilies;
        protected CheckBox cbxUBB_Image;
        protected CheckBox cbxUBB_Code;
        protected CheckBox cbxUBB_Flash;
        protected CheckBox cbxUBB_Media;
        protected CheckBox cbxUBB_Plugins;
        protected CheckBox cbxCommentNotify;
        protected CheckBox cbxModerationNotify;
        protected CheckBox cbxCommentModeration;
        protected CheckBox cbxRequireNameEmail;
        protected CheckBox cbxAllowOnceComment;
        protected TextBox tbCommentMaxLinks;
        protected TextBox tbModerationKeys;
        protected TextBox tbBlacklistKeys;
        protected CheckBox cbxProxyCheck;
        protected Button btSave;

        /// <summary>
        /// The title is set before the postback check, so it is assigned on every request,
        /// including the save postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "修改系统属性";

            // On a postback the controls already hold the user's edits, and Page_Load runs before
            // btSave_Click, so refilling them here would overwrite those edits before they are
            // saved.
            if (!IsPostBack)
            {
                tbTitle.Text = MyBlogData.Title;
                tbSubTitle.Text = MyBlogData.SubTitle;
                if (MyBlogData.CommentReg)
                {
                    cbxCommentReg.Checked = true;
                }

                // Lookup lists display the "key" column and store the "value" column, so
                // SelectedValue later sends the stored value, not the displayed text, to
                // UpdateSetting.
                ddlLang.DataSource = Braletro.Blog.Common.Dictionary.Lang.Get();
                ddlLang.DataTextField = "key";
                ddlLang.DataValueField = "value";
                ddlLang.DataBind();
                // A stored value with no matching item leaves nothing explicitly selected instead
                // of throwing; the list then falls back to its first item, and that item is what
                // the next save writes.
                if (ddlLang.Items.FindByValue(MyBlogData.Lang.ToString()) != null)
                {
                    ddlLang.Items.FindByValue(MyBlogData.Lang.ToString()).Selected = true;
                }

                Braletro.Public.BusinessRules.Channel MyChannel = new Braletro.Public.BusinessRules.Channel();
                // The channel list stores each row's ID, so the value saved for the channel is an
                // ID, not its display name.
                ddlChannel.DataSource = MyChannel.LoadDataSet(1, -1, -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
                {
                    ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
                }

                // ddlTimeOffset is not data-bound in this file, so the stored offset can only
                // match items the control already holds when the page loads.
                if (ddlTimeOffset.Items.FindByValue(MyBlogData.TimeOffset.ToString()) != null)
                {
                    ddlTimeOffset.Items.FindByValue(MyBlogData.TimeOffset.ToString()).Selected = true;
                }

                ddlDateFormat.DataSource = Braletro.Blog.Common.Dictionary.DateFormat.Get();
                ddlDateFormat.DataTextField = "key";
                ddlDateFormat.DataValueField = "value";
                ddlDateFormat.DataBind();
                if (ddlDateFormat.Items.FindByValue(MyBlogData.DateFormat.ToString()) != null)
                {
                    ddlDateFormat.Items.FindByValue(MyBlogData.DateFormat.ToString()).Selected = true;
                }

                ddlTimeFormat.DataSource = Braletro.Blog.Common.Dictionary.TimeFormat.Get();
                ddlTimeFormat.DataTextField = "key";
                ddlTimeFormat.DataValueField = "value";
                ddlTimeFormat.DataBind();
                if (ddlTimeFormat.Items.FindByValue(MyBlogData.TimeFormat.ToString()) != null)
                {
                    ddlTimeFormat.Items.FindByValue(MyBlogData.TimeFormat.ToString()).Selected = true;
                }

                // As with the time offset, the start-of-week items are not bound here.
                if (ddlStartOfWeek.Items.FindByValue(MyBlogData.StartOfWeek.ToString()) != null)
                {
                    ddlStartOfWeek.Items.FindByValue(MyBlogData.StartOfWeek.ToString()).Selected = true;
                }

                ddlEditor.DataSource = Braletro.Blog.Common.Dictionary.Editor.Get();
                ddlEditor.DataTextField = "key";
                ddlEditor.DataValueField = "value";
                ddlEditor.DataBind();
                if (ddlEditor.Items.FindByValue(MyBlogData.Editor.ToString()) != null)
                {
                    ddlEditor.Items.FindByValue(MyBlogData.Editor.ToString()).Selected = true;
                }

                if (MyBlogData.AutoFix)
                {
                    cbxAutoFix.Checked = true;
                }

                Braletro.Public.BusinessRules.Category MyCategory = new Braletro.Public.BusinessRules.Category();
                ddlDefaultCategory.DataSource = MyCategory.LoadDataSet("Braletro.Blog.Article", MyBlogData.ID, -1, 0, -1);
                ddlDefaultCategory.DataTextField = "DisplayName";
                ddlDefaultCategory.DataValueField = "ID";
                ddlDefaultCategory.DataBind();
                // The "0" entry is inserted after DataBind because binding replaces the item list;
                // at index 0 it is the one shown whenever no category gets selected below.
                ddlDefaultCategory.Items.Insert(0, new ListItem("无分类", "0"));
                // A DefaultCategory of 0 or less skips the lookup and leaves the inserted "0"
                // entry selected.
                if (MyBlogData.DefaultCategory > 0)
                {
                    if (ddlDefaultCategory.Items.FindByValue(MyBlogData.DefaultCategory.ToString()) != null)
                    {
                        ddlDefaultCategory.Items.FindByValue(MyBlogData.DefaultCategory.ToString()).Selected = true;
                    }
                }

                tbPostPerPage.Text = MyBlogData.PostPerPage.ToString();
                tbPostPerRss.Text = MyBlogData.PostPerRss.ToString();

                // The checkbox reflects only the NeedCheckLogin state; any other stored state
                // shows unchecked, and saving then writes CommentStates.All, so a third state
                // would not survive a save.
                if ((Braletro.Blog.Entity.CommentStates)MyBlogData.CommentState
                    == Braletro.Blog.Entity.CommentStates.NeedCheckLogin)
                {
                    cbxCommentState.Checked = true;
                }

                // Unlike the other lists, these lookups are used without a null check, so
                // ddlRssUseExcerpt must already contain items valued "1" and "0".
                if (MyBlogData.RssUseExcerpt)
                {
                    ddlRssUseExcerpt.Items.FindByValue("1").Selected = true;
                }
                else
                {
                    ddlRssUseExcerpt.Items.FindByValue("0").Selected = true;
                }

                if (MyBlogData.AutoPingback)
                {
                    cbxAutoPingback.Checked = true;
                }

                if (MyBlogData.AllowPingback)
                {
                    cbxAllowPingback.Checked = true;
                }

                if (MyBlogData.CommentNotify)
                {
                    cbxCommentNotify.Checked = true;
                }

                if (MyBlogData.ModerationNotify)
                {
                    cbxModerationNotify.Checked = true;
                }

                if (MyBlogData.CommentModeration)
                {
                    cbxCommentModeration.Checked = true;
                }

                if (MyBlogData.RequireNameEmail)
                {
                    cbxRequireNameEmail.Checked = true;
                }

                if (MyBlogData.AllowOnceComment)
                {
                    cbxAllowOnceComment.Checked = true;
                }

                tbCommentPerPage.Text = MyBlogData.CommentPerPage.ToString();
                tbCommentMaxWord.Text = MyBlogData.CommentMaxWord.ToString();
                tbCommentTimeSpan.Text = MyBlogData.CommentTimeSpan.ToString();
                tbCommentMaxLinks.Text = MyBlogData.CommentMaxLinks.ToString();

                // CommentUBB is read as a flag string with one character per option in positions 0
                // to 8, so it must be at least nine characters long; for example "110000001"
                // checks Link, Base and Plugins only.
                if (MyBlogData.CommentUBB[0] == '1')
                {
                    cbxUBB_Link.Checked = true;
                }
                if (MyBlogData.CommentUBB[1] == '1')
                {
                    cbxUBB_Base.Checked = true;
                }
                if (MyBlogData.CommentUBB[2] == '1')
                {
                    cbxUBB_FontSize.Checked = true;
                }
                if (MyBlogData.CommentUBB[3] == '1')
                {
                    cbxUBB_Smilies.Checked = true;
                }
                if (MyBlogData.CommentUBB[4] == '1')
                {
                    cbxUBB_Image.Checked = true;
                }
                if (MyBlogData.CommentUBB[5] == '1')
                {
                    cbxUBB_Code.Checked = true;
                }
                if (MyBlogData.CommentUBB[6] == '1')
                {
                    cbxUBB_Flash.Checked = true;
                }
                if (MyBlogData.CommentUBB[7] == '1')
                {
                    cbxUBB_Media.Checked = true;
                }
                if (MyBlogData.CommentUBB[8] == '1')
                {
                    cbxUBB_Plugins.Checked = true;
                }

                tbModerationKeys.Text = MyBlogData.ModerationKeys;
                tbBlacklistKeys.Text = MyBlogData.BlacklistKeys;
                if (MyBlogData.ProxyCheck)
                {
                    cbxProxyCheck.Checked = true;
                }
            }
        }

        /// <summary>
        /// Reads every control back and saves them in one call; any exception from conversion or
        /// the update goes to Handler.Error instead of reaching the page.
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a selected value of "1" gives true; "0" or any other value saves false.
                bool RssUseExcerpt = false;
                if (ddlRssUseExcerpt.SelectedValue == "1")
                {
                    RssUseExcerpt = true;
                }
                int ChannelID = Convert.ToInt32(ddlChannel.SelectedValue, 1, Int32.MaxValue, 0);
                short TimeOffset = Convert.ToInt16(ddlTimeOffset.SelectedValue, -12, 12, 0);
                short StartOfWeek = Convert.ToInt16(ddlStartOfWeek.SelectedValue, 1, 7, 0);
                int DefaultCategory = Convert.ToInt32(ddlDefaultCategory.SelectedValue, 1, Int32.MaxValue, 0);
                short PostPerPage = Convert.ToInt16(tbPostPerPage.Text, 0, Int16.MaxValue, 0);
                short PostPerRss = Convert.ToInt16(tbPostPerRss.Text, 0, Int16.MaxValue, 0);
                // Starts from All and switches to NeedCheckLogin only when checked, the reverse of
                // the mapping Page_Load uses to set the box.
                short CommentState = (short)Braletro.Blog.Entity.CommentStates.All;
                if (cbxCommentState.Checked)
                {
                    CommentState = (short)Braletro.Blog.Entity.CommentStates.NeedCheckLogin;
                }
                short CommentPerPage = Convert.ToInt16(tbCommentPerPage.Text, 0, Int16.MaxValue, 0);
                // CommentMaxWord is the one text field passed 8000 instead of Int16.MaxValue as
                // its upper argument.
                short CommentMaxWord = Convert.ToInt16(tbCommentMaxWord.Text, 0, 8000, 0);
                short CommentTimeSpan = Convert.ToInt16(tbCommentTimeSpan.Text, 0, Int16.MaxValue, 0);
                short CommentMaxLinks = Convert.ToInt16(tbCommentMaxLinks.Text, 0, Int16.MaxValue, 0);

                Braletro.Blog.BusinessRules.Blog MyBlog = new Braletro.Blog.BusinessRules.Blog();
                // Arguments are positional and many share a type, so reordering them here or in
                // UpdateSetting would still compile yet store values under the wrong settings;
                // AreaID is passed through from MyBlogData, so this page never changes it.
                MyBlog.UpdateSetting(MyBlogData.ID
                    , ChannelID
                    , MyBlogData.AreaID
                    , tbTitle.Text
                    , tbSubTitle.Text
                    , ddlLang.SelectedValue
                    , ddlDateFormat.SelectedValue
                    , ddlTimeFormat.SelectedValue
                    , ddlEditor.SelectedValue
                    , TimeOffset
                    , StartOfWeek
                    , DefaultCategory
                    , PostPerPage
                    , PostPerRss
                    , CommentPerPage
                    , CommentMaxWord
                    , CommentMaxLinks
                    , CommentState
                    , cbxAutoFix.Checked
                    , RssUseExcerpt
                    , cbxAutoPingback.Checked
                    , cbxAllowPingback.Checked
                    , cbxCommentReg.Checked
                    , cbxCommentNotify.Checked
                    , cbxModerationNotify.Checked
                    , cbxCommentModeration.Checked
                    , cbxRequireNameEmail.Checked
                    , cbxAllowOnceComment.Checked
                    , CommentTimeSpan
                    , cbxUBB_Link.Checked
                    , cbxUBB_Base.Checked
                    , cbxUBB_FontSize.Checked
                    , cbxUBB_Smilies.Checked
                    , cbxUBB_Image.Checked
                    , cbxUBB_Code.Checked
                    , cbxUBB_Flash.Checked
                    , cbxUBB_Media.Checked
                    , cbxUBB_Plugins.Checked
                    , tbModerationKeys.Text
                    , tbBlacklistKeys.Text
                    , cbxProxyCheck.Checked
                    );

                // The two arrays pair by index: each label goes with the URL at the same position,
                // each built from MyBloggerUrl plus ExtensionName.
                Braletro.Common.Web.Handler.Succeed("修改系统属性成功！"
                    , new string[] { "返回系统设置", "返回控制面板", "返回博客首页" }
                    , new string[] { MyBloggerUrl + "/Admin/Setting" + ExtensionName
                        , MyBloggerUrl + "/Admin/Default" + ExtensionName
                        , MyBloggerUrl + "/Default" + ExtensionName }
                    );
            }
            catch (Exception ex)
            {
                // The current request's RawUrl is passed for both URL arguments, so both point
                // back at this settings page.
                Braletro.Common.Web.Handler.Error("修改系统属性", Request.RawUrl, Request.RawUrl, ex);
            }
        }
    }
}
