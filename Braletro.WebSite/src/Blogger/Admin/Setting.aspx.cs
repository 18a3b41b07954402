/*
 * Edit form for a blogger's blog settings. Page_Load checks permission 46 for the logged-in
 * member's group. On first load it fills every control from MyBlogData, binding the language,
 * channel, date and time format, editor and category lists before selecting the stored value in
 * each. btSave_Click reads the controls back and converts numeric inputs with a minimum, maximum
 * and fallback each. It turns checkboxes and the excerpt list into flags, passes everything to
 * Blog.UpdateSetting in one call, and then shows the success page with three return links.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Blog.Common.Dictionary;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Exception;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blogger.Admin
{
    public class Setting : BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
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
        /// <summary>
        /// The nine UBB checkboxes map by position to the characters of MyBlogData.CommentUBB,
        /// index 0 to 8, where '1' means enabled.
        /// </summary>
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
        /// 【编辑系统属性】加载时触发事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // 输出到页面标题栏的标题名
            MyTitle = "修改系统属性";

            // 权限验证: 有权限继续,无权限提示出错
            if (!brMemberGroup.PowerCheck(Member.MemberGroupID, 46)[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(46));
                return;
            }

            // 首次加载页面时执行: 加载到页面控件
            if (!IsPostBack)
            {
                // 【编辑系统属性】 加载
                // Web
                tbTitle.Text = MyBlogData.Title;
                tbSubTitle.Text = MyBlogData.SubTitle;
                // Checkboxes are only ever set to true here. A false setting relies on the control
                // starting unchecked on first load.
                if (MyBlogData.CommentReg)
                    cbxCommentReg.Checked = true;
                // Lang.Get supplies key/value pairs: the key is shown to the user, and the value
                // is what is matched against the stored setting and posted back.
                ddlLang.DataSource = Lang.Get();
                ddlLang.DataTextField = "key";
                ddlLang.DataValueField = "value";
                ddlLang.DataBind();
                // Each list is bound first and then searched for the stored value. If the value is
                // not among the items, nothing is selected and the list shows its first entry.
                if (ddlLang.Items.FindByValue(MyBlogData.Lang.ToString()) != null)
                    ddlLang.Items.FindByValue(MyBlogData.Lang.ToString()).Selected = true;

                // Date & Time
                Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
                // Channel rows come from LoadDataSet with the fixed arguments (1, -1, -1, -1).
                // Each item shows DisplayName and posts the channel ID.
                ddlChannel.DataSource = brChannel.LoadDataSet((short)1, (short)-1, -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
                    ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
                // ddlTimeOffset and ddlStartOfWeek are not bound in this code, so only the stored
                // value is selected among the items they already have.
                if (ddlTimeOffset.Items.FindByValue(MyBlogData.TimeOffset.ToString()) != null)
                    ddlTimeOffset.Items.FindByValue(MyBlogData.TimeOffset.ToString()).Selected = true;
                ddlDateFormat.DataSource = DateFormat.Get();
                ddlDateFormat.DataTextField = "key";
                ddlDateFormat.DataValueField = "value";
                ddlDateFormat.DataBind();
                if (ddlDateFormat.Items.FindByValue(MyBlogData.DateFormat.ToString()) != null)
                    ddlDateFormat.Items.FindByValue(MyBlogData.DateFormat.ToString()).Selected = true;
                ddlTimeFormat.DataSource = TimeFormat.Get();
                ddlTimeFormat.DataTextField = "key";
                ddlTimeFormat.DataValueField = "value";
                ddlTimeFormat.DataBind();
                if (ddlTimeFormat.Items.FindByValue(MyBlogData.TimeFormat.ToString()) != null)
                    ddlTimeFormat.Items.FindByValue(MyBlogData.TimeFormat.ToString()).Selected = true;
                if (ddlStartOfWeek.Items.FindByValue(MyBlogData.StartOfWeek.ToString()) != null)
                    ddlStartOfWeek.Items.FindByValue(MyBlogData.StartOfWeek.ToString()).Selected = true;

                // General Category
                ddlEditor.DataSource = Editor.Get();
                ddlEditor.DataTextField = "key";
                ddlEditor.DataValueField = "value";
                ddlEditor.DataBind();
                if (ddlEditor.Items.FindByValue(MyBlogData.Editor.ToString()) != null)
                    ddlEditor.Items.FindByValue(MyBlogData.Editor.ToString()).Selected = true;
                if (MyBlogData.AutoFix)
                    cbxAutoFix.Checked = true;
                    
                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
                // Categories are loaded for the "Braletro.Article" type and this blog's ID.
                ddlDefaultCategory.DataSource = brCategory.LoadDataSet("Braletro.Article", MyBlogData.ID, -1, 0, -1);
                ddlDefaultCategory.DataTextField = "DisplayName";
                ddlDefaultCategory.DataValueField = "ID";
                ddlDefaultCategory.DataBind();
                // The no-category entry with value "0" is inserted after DataBind, which would
                // otherwise replace it. As the first item, it stays shown when DefaultCategory is
                // 0 or is not found in the list.
                ddlDefaultCategory.Items.Insert(0, new ListItem("无分类", "0"));
                if (MyBlogData.DefaultCategory > 0)
                    if (ddlDefaultCategory.Items.FindByValue(MyBlogData.DefaultCategory.ToString()) != null)
                        ddlDefaultCategory.Items.FindByValue(MyBlogData.DefaultCategory.ToString()).Selected = true;

                // Feeds
                tbPostPerPage.Text = MyBlogData.PostPerPage.ToString();
                tbPostPerRss.Text = MyBlogData.PostPerRss.ToString();

                // Option
                if (MyBlogData.CommentState.ToString() == "1")
                    cbxCommentState.Checked = true;
                // Both "1" and "0" items must already exist in ddlRssUseExcerpt; if FindByValue
                // returns null here, setting Selected throws.
                if (MyBlogData.RssUseExcerpt)
                    ddlRssUseExcerpt.Items.FindByValue("1").Selected = true;
                else
                    ddlRssUseExcerpt.Items.FindByValue("0").Selected = true;
                if (MyBlogData.AutoPingback)
                    cbxAutoPingback.Checked = true;
                if (MyBlogData.AllowPingback)
                    cbxAllowPingback.Checked = true;

                // Comment
                if (MyBlogData.CommentNotify)
                    cbxCommentNotify.Checked = true;
                if (MyBlogData.ModerationNotify)
                    cbxModerationNotify.Checked = true;
                if (MyBlogData.CommentModeration)
                    cbxCommentModeration.Checked = true;
                if (MyBlogData.RequireNameEmail)
                    cbxRequireNameEmail.Checked = true;
                if (MyBlogData.AllowOnceComment)
                    cbxAllowOnceComment.Checked = true;
                tbCommentPerPage.Text = MyBlogData.CommentPerPage.ToString();
                tbCommentMaxWord.Text = MyBlogData.CommentMaxWord.ToString();
                tbCommentTimeSpan.Text = MyBlogData.CommentTimeSpan.ToString();
                tbCommentMaxLinks.Text = MyBlogData.CommentMaxLinks.ToString();
                // CommentUBB is read as a flag string of at least nine characters, one per option
                // in the order Link, Base, FontSize, Smilies, Image, Code, Flash, Media, Plugins.
                // For example, "110000001" checks Link, Base and Plugins.
                if (MyBlogData.CommentUBB[0] == '1')
                    cbxUBB_Link.Checked = true;
                if (MyBlogData.CommentUBB[1] == '1')
                    cbxUBB_Base.Checked = true;
                if (MyBlogData.CommentUBB[2] == '1')
                    cbxUBB_FontSize.Checked = true;
                if (MyBlogData.CommentUBB[3] == '1')
                    cbxUBB_Smilies.Checked = true;
                if (MyBlogData.CommentUBB[4] == '1')
                    cbxUBB_Image.Checked = true;
                if (MyBlogData.CommentUBB[5] == '1')
                    cbxUBB_Code.Checked = true;
                if (MyBlogData.CommentUBB[6] == '1')
                    cbxUBB_Flash.Checked = true;
                if (MyBlogData.CommentUBB[7] == '1')
                    cbxUBB_Media.Checked = true;
                if (MyBlogData.CommentUBB[8] == '1')
                    cbxUBB_Plugins.Checked = true;
                // Moderation and blacklist keys are shown as stored and saved back exactly as
                // typed.
                tbModerationKeys.Text = MyBlogData.ModerationKeys;
                tbBlacklistKeys.Text = MyBlogData.BlacklistKeys;
                if (MyBlogData.ProxyCheck)
                    cbxProxyCheck.Checked = true;
            }
        }

        /// <summary>
        /// 【编辑系统属性】内容提交
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // 获取页面控件的输入值
                // Feed
                bool rssUseExcerpt = false;
                // Any selected value other than "1" counts as false.
                if (ddlRssUseExcerpt.SelectedValue == "1")
                    rssUseExcerpt = true;

                // Time
                int channelID = Convert.ToInt32(ddlChannel.SelectedValue, 1, int.MaxValue, 0);
                short timeOffset = Convert.ToInt16(ddlTimeOffset.SelectedValue, -12, 12, 0);
                short startOfWeek = Convert.ToInt16(ddlStartOfWeek.SelectedValue, 1, 7, 0);

                // Category
                int defaultCategory = Convert.ToInt32(ddlDefaultCategory.SelectedValue, 1, int.MaxValue, 0);

                // Feeds
                short postPerPage = Convert.ToInt16(tbPostPerPage.Text, 0, 32767, 0);
                short postPerRss = Convert.ToInt16(tbPostPerRss.Text, 0, 32767, 0);

                // Comment
                short commentState = 2;
                if (cbxCommentState.Checked)
                    commentState = 1;
                short commentPerPage = Convert.ToInt16(tbCommentPerPage.Text, 0, 32767, 0);
                // The comment length limit is bounded at 8000 rather than the full short range.
                short commentMaxWord = Convert.ToInt16(tbCommentMaxWord.Text, 0, 8000, 0);
                short commentTimeSpan = Convert.ToInt16(tbCommentTimeSpan.Text, 0, 32767, 0);
                short commentMaxLinks = Convert.ToInt16(tbCommentMaxLinks.Text, 0, 32767, 0);

                // 使用UpdateSetting方法更新Blog属性
                Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
                // The arguments are positional and many share a type, so their order must match
                // UpdateSetting exactly; two swapped checkbox values would still compile but save
                // the wrong settings. ID and AreaID come from MyBlogData, not from the form.
                brBlog.UpdateSetting(MyBlogData.ID, channelID, MyBlogData.AreaID, tbTitle.Text, tbSubTitle.Text, ddlLang.SelectedValue, ddlDateFormat.SelectedValue,
                    ddlTimeFormat.SelectedValue, ddlEditor.SelectedValue, timeOffset, startOfWeek, defaultCategory, postPerPage, postPerRss, commentPerPage, commentMaxWord,
                    commentMaxLinks, commentState, cbxAutoFix.Checked, rssUseExcerpt, cbxAutoPingback.Checked, cbxAllowPingback.Checked, cbxCommentReg.Checked,
                    cbxCommentNotify.Checked, cbxModerationNotify.Checked, cbxCommentModeration.Checked, cbxRequireNameEmail.Checked, cbxAllowOnceComment.Checked, commentTimeSpan,
                    cbxUBB_Link.Checked, cbxUBB_Base.Checked, cbxUBB_FontSize.Checked, cbxUBB_Smilies.Checked, cbxUBB_Image.Checked, cbxUBB_Code.Checked, cbxUBB_Flash.Checked,
                    cbxUBB_Media.Checked, cbxUBB_Plugins.Checked, tbModerationKeys.Text, tbBlacklistKeys.Text, cbxProxyCheck.Checked);

                // 前台提示操作已经成功
                string[] text = { "返回系统设置", "返回控制面板", "返回博客首页" };
                // These URLs pair by index with the link texts above.
                string[] url = { MyBloggerUrl + "/Admin/Setting" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Handler.Succeed("修改系统属性成功！", text, url);
            }
            catch (Exception exc)
            {
                // Any exception from parsing or from UpdateSetting goes to the error page, with
                // the current URL as the return link.
                Handler.Error("修改系统属性", CurrentUrl, CurrentUrl, exc);
            }
        }
    }
}
