/*
 * Serves the blogger admin form for writing a new article. Page_Load checks the member's
 * post-management permission on every request and, on first load only, fills the state, channel,
 * category and date/time pickers with defaults taken from the blog's settings and the current
 * clock. Both buttons funnel into PostAdd, which reads every control, turns the chosen date parts
 * into one DateTime, and passes everything to Article.Add. Success shows three return links; any
 * exception is reported back to the same URL.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Article.BusinessRules;
using Braletro.Blog.Article.Common;
using Braletro.Public.BusinessRules;
using Braletro.Blog.BusinessRules;

using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;

namespace Braletro.WebSite.Blog.Blogger.Admin.Article
{
    /// <summary>
    /// Relies on the base page for Member, MyBlogData, MyBloggerUrl, ExtensionName, RedirectUrl and
    /// MyTitle, all read here without being set.
    /// </summary>
    public class Post_ArticleAdd : BloggerAdmin
    {
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.CheckBox cbxIsOriginal;
        protected System.Web.UI.WebControls.CheckBox cbxLockTop;
        protected System.Web.UI.WebControls.DropDownList ddlCategory;
        protected System.Web.UI.WebControls.DropDownList ddlChannel;
        protected Braletro.WebSite.Global.HtmlEditor MyEditor;
        protected System.Web.UI.WebControls.Button btAdd;
        protected System.Web.UI.WebControls.Button btSave;
        protected Braletro.WebSite.Blog.Blogger.Admin.UserControl.Upload Upload1;
        protected System.Web.UI.WebControls.TextBox tbExcerpt;
        protected System.Web.UI.WebControls.TextBox tbTag;
        protected System.Web.UI.WebControls.TextBox tbSourceName;
        protected System.Web.UI.WebControls.TextBox tbSourceUrl;
        protected System.Web.UI.WebControls.TextBox tbPingTarget;
        protected System.Web.UI.WebControls.CheckBox cbxAutoPing;
        protected System.Web.UI.WebControls.CheckBox cbxCommentStatus;
        protected System.Web.UI.WebControls.CheckBox cbxPingStatus;
        protected System.Web.UI.WebControls.TextBox tbPassword;
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.RadioButtonList rblPostState;
        protected System.Web.UI.WebControls.DropDownList ddlPostYear;
        protected System.Web.UI.WebControls.DropDownList ddlPostMonth;
        protected System.Web.UI.WebControls.DropDownList ddlPostDay;
        protected System.Web.UI.WebControls.DropDownList ddlPostHours;
        protected System.Web.UI.WebControls.DropDownList ddlPostMinutes;
        protected System.Web.UI.WebControls.DropDownList ddlPostSeconds;

        /// <summary>
        /// The permission check runs before the IsPostBack branch, so a member without rights is
        /// stopped on postbacks too, not only on the first view.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "发表文章日志";
            MemberGroup MyMemberGroup = new MemberGroup();
            // Only the first element of the returned array gates access here; a false value
            // reports the error and returns before any control is filled.
            bool[] ActionResults = MyMemberGroup.PowerCheck(new ModuleType("Blog").TypeName, Member.MemberGroupID, (int)Blog.ActionUrl.PostManage);
            if (!ActionResults[0])
            {
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new PowerCheck("Blog", (int)Blog.ActionUrl.PostManage));
                return;
            }

            // On postbacks the controls keep their view-state values, so the defaults below are
            // applied only once and never overwrite what the author has chosen.
            if (!IsPostBack)
            {
                rblPostState.DataSource = Dictionary.PostState.Get();
                rblPostState.DataValueField = "Key";
                rblPostState.DataTextField = "Value";
                rblPostState.DataBind();
                // The default state is selected only if the bound dictionary actually contains a
                // Show entry, so a missing entry leaves nothing selected instead of throwing.
                if(rblPostState.Items.FindByValue(((int)Dictionary.PostState.Status.Show).ToString()) != null)
                {
                    rblPostState.Items.FindByValue(((int)Dictionary.PostState.Status.Show).ToString()).Selected = true;
                }

                // The comment checkbox starts out matching the blog-wide comment setting; the
                // author can still change it for this article.
                if (MyBlogData.CommentState == Dictionary.BlogCommentState.Enable)
                {
                    cbxCommentStatus.Checked = true;
                }
                else
                {
                    cbxCommentStatus.Checked = false;
                }

                //频道
                Channel MyChannel = new Channel();

                ddlChannel.DataSource = MyChannel.LoadDataSet(
                    (short)Dictionary.ChannelState.Show,
                    (short)-1,
                    -1,
                    -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                // Preselects the blog's own channel when it appears among the listed channels;
                // otherwise the list's default stays selected.
                if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
                {
                    ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
                }

                //类别
                Category MyCategory = new Category();
                this.ddlCategory.DataSource = MyCategory.LoadDataSet(
                    "Braletro.Blog.Article",
                    this.MyBlogData.ID,
                    -1,
                    -1,
                    -1);
                this.ddlCategory.DataTextField = "DisplayName";
                this.ddlCategory.DataValueField = "ID";
                this.ddlCategory.DataBind();
                // Inserted after DataBind so the value "0" entry survives binding; it is what
                // CategoryID becomes when the author leaves the article uncategorised.
                this.ddlCategory.Items.Insert(0, new ListItem("未分类", "0"));
                if (ddlCategory.Items.FindByValue(this.MyBlogData.DefaultCategory.ToString()) != null)
                {
                    // The inserted entry is selected by default, so it is cleared first; a
                    // DropDownList that ends up with two selected items cannot render.
                    ddlCategory.SelectedItem.Selected = false;
                    ddlCategory.Items.FindByValue(this.MyBlogData.DefaultCategory.ToString()).Selected = true;
                }

                //发布时间
                DateTime CurrentDateTime = DateTime.Now;

                //年份
                for (int i = 0; i <= 30; i++)
                {
                    this.ddlPostYear.Items.Add(CurrentDateTime.Year.ToString());
                    CurrentDateTime = CurrentDateTime.AddYears(-1);
                }

                //月份
                CurrentDateTime = DateTime.Now;
                // Items are added with text only, so each value equals its unpadded text ("1" to
                // "12"), which is why FindByValue with Month.ToString() finds the current month.
                for (int i = 1; i <= 12; i++)
                {
                    this.ddlPostMonth.Items.Add(i.ToString());
                }
                this.ddlPostMonth.Items.FindByValue(CurrentDateTime.Month.ToString()).Selected = true;

                //日期
                for (int i = 1; i <= 31; i++)
                {
                    this.ddlPostDay.Items.Add(i.ToString());
                }
                this.ddlPostDay.Items.FindByValue(CurrentDateTime.Day.ToString()).Selected = true;

                //小时
                for (int i = 0; i <= 23; i++)
                {
                    this.ddlPostHours.Items.Add(i.ToString());
                }
                this.ddlPostHours.Items.FindByValue(CurrentDateTime.TimeOfDay.Hours.ToString()).Selected = true;

                //分钟
                for (int i = 0; i <= 59; i++)
                {
                    this.ddlPostMinutes.Items.Add(i.ToString());
                }
                this.ddlPostMinutes.Items.FindByValue(CurrentDateTime.TimeOfDay.Minutes.ToString()).Selected = true;

                //秒
                for (int i = 0; i <= 59; i++)
                {
                    this.ddlPostSeconds.Items.Add(i.ToString());
                }
                this.ddlPostSeconds.Items.FindByValue(CurrentDateTime.TimeOfDay.Seconds.ToString()).Selected = true;
            }
        }

        /// <summary>
        /// Publishing passes false so that the state comes from the radio list; the save button
        /// passes true to force a draft.
        /// </summary>
        protected void btAdd_Click(object sender, EventArgs e)
        {
            PostAdd(false);
        }
        protected void btSave_Click(object sender, EventArgs e)
        {
            PostAdd(true);
        }
        /// <summary>
        /// Builds every argument for Article.Add from the form controls; the whole body sits in one
        /// try so that a parse or business-rule failure ends on the error page instead of an
        /// unhandled exception.
        /// </summary>
        protected void PostAdd(bool SaveDraft)
        {
            try
            {
                Braletro.Blog.Article.BusinessRules.Article MyArticle = new Braletro.Blog.Article.BusinessRules.Article();

                // The uncategorised entry carries "0", so an article with no category is stored
                // with CategoryID 0.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(ddlCategory.SelectedValue, 0, int.MaxValue, 0);
                int ChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);

                short IsLockTop = (short)Dictionary.PostState.InLockTop.No;
                if (cbxLockTop.Checked)
                {
                    IsLockTop = (short)Dictionary.PostState.InLockTop.Yes;
                }

                // Comment and ping start enabled and are switched off only when their boxes are
                // unchecked.
                short CommentState = (short)Dictionary.PostState.InCommentState.Enable;
                short PingState = (short)Dictionary.PostState.InPingState.Enable;
                if (!cbxCommentStatus.Checked)
                {
                    CommentState = (short)Dictionary.PostState.InCommentState.Disable;
                }
                if (!cbxPingStatus.Checked)
                {
                    PingState = (short)Dictionary.PostState.InPingState.Disable;
                }

                int PostYear = int.Parse(ddlPostYear.SelectedValue);
                int PostMonth = int.Parse(ddlPostMonth.SelectedValue);
                // Clamps the chosen day to the month's length, because the day list always offers
                // 31: choosing day 31 with month 4 gives Min(31, 30) = 30 rather than an
                // impossible date.
                int PostDay = Math.Min(int.Parse(ddlPostDay.SelectedValue), DateTime.DaysInMonth(PostYear, PostMonth));
                // The parts are joined as "year-month-day h:m:s", for example "2-5 9:7:3" style
                // unpadded values from the lists, and parsed into one DateTime.
                DateTime PostDateTime = DateTime.Parse(
                    ddlPostYear.SelectedValue + "-" +
                    ddlPostMonth.SelectedValue + "-" +
                    PostDay.ToString() + " " +
                    ddlPostHours.SelectedValue + ":" +
                    ddlPostMinutes.SelectedValue + ":" +
                    ddlPostSeconds.SelectedValue);

                string PostType = "Article";
                short State = (short)Dictionary.PostState.InStatus.Show;
                // A draft save ignores the radio list entirely; only publishing lets the author
                // pick the state.
                if (SaveDraft)
                {
                    State = (short)Dictionary.PostState.InStatus.Draft;
                }
                else
                {
                    State = Caltenix.DataType.Convert.ToInt16(rblPostState.SelectedValue, (short)Dictionary.PostState.InStatus.Show, (short)Dictionary.PostState.InStatus.Draft, (short)Dictionary.PostState.InStatus.Show);
                }


                string Body = GetBody();

                bool HasExcerpt = false;
                // An excerpt is flagged when the author typed one or when the body is longer than
                // 1000 characters: a 1200-character body with an empty excerpt gives true, an
                // 800-character one gives false.
                if (tbExcerpt.Text != string.Empty || Body.Length > 1000)
                {
                    HasExcerpt = true;
                }

                MyArticle.Add(
                    ChannelID,
                    this.MyBlogData.ID,
                    CategoryID,
                    Member,
                    IsLockTop,
                    State,
                    CommentState,
                    PingState,
                    cbxAutoPing.Checked,
                    tbName.Text, tbTitle.Text, tbTag.Text,
                    PostType,
                    tbPassword.Text, tbPingTarget.Text, tbSourceName.Text, tbSourceUrl.Text,
                    Body, tbExcerpt.Text, HasExcerpt, cbxIsOriginal.Checked,
                    PostDateTime,
                    MyBlogData.Title,
                    MyBloggerUrl);

                // The two arrays are parallel, so Text[i] is shown as the label for Url[i]; all
                // three links are built from the blogger's own base URL.
                string[] Text = new string[3];
                string[] Url = new string[3];
                Text[0] = "返回日志管理";
                Url[0] = MyBloggerUrl + "/Admin/Article/PostManage" + ExtensionName;
                Text[1] = "返回控制面板";
                Url[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                Text[2] = "返回博客首页";
                Url[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Handler.Succeed("添加文章成功！", Text, Url);
            }
            catch (Exception ex)
            {
                Handler.Error("添加文章", Request.RawUrl, Request.RawUrl, ex);
            }
        }

        /// <summary>
        /// The body is read through this method alone, so PostAdd never touches the editor control
        /// directly.
        /// </summary>
        protected string GetBody()
        {
            return MyEditor.Text;
        }
    }
}
