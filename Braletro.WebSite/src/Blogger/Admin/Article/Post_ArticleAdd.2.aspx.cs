/*
 * Builds the form a blogger uses to write a new article and turns the submitted form into one
 * Article.Add call. Page_Load checks permission 17 for the member's group. On the first request
 * only, it fills the post-state choices, the channel and category lists with the blog's defaults,
 * and six date-time lists set to the current time. Both buttons share PostAdd, and the only
 * difference is whether the post is forced into the unaudited draft state. PostAdd reads every
 * control, derives the numeric flags, the post time and the encrypted flag, stores the article,
 * and shows a success page with three navigation links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Common.Exception;
using Braletro.Common.Entity;

using Braletro.Public.BusinessRules;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web;
using Braletro.Blog.Web.PageBase;

using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;

namespace Braletro.WebSite.Blogger.Admin.Article
{
    /// <summary>
    /// 添加文章
    /// </summary>
    public class Post_ArticleAdd : BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.CheckBox cbxIsOriginal;
        protected System.Web.UI.WebControls.CheckBox cbxLockTop;
        protected System.Web.UI.WebControls.DropDownList ddlCategory;
        protected System.Web.UI.WebControls.DropDownList ddlChannel;
        protected Braletro.WebSite.UserControl.HtmlEditor MyEditor;
        protected System.Web.UI.WebControls.Button btAdd;
        protected System.Web.UI.WebControls.Button btSave;
        protected Braletro.WebSite.Blogger.Admin.UserControl.Upload Upload1;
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

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "发表文章日志";

            // 权限检查
            bool[] BlogPower =
                new MemberGroup()
                .PowerCheck(this.Member.MemberGroupID, new int[] { 17 });

            // The single permission id 17 was passed, so its result is at index 0; without it the
            // page stops before building any list.
            if (BlogPower[0] == false)
            {
                Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(17));
                return;
            }

            // Lists are built only on the first request, since rebinding on postback would reset
            // the selections that PostAdd reads.
            if (IsPostBack == false)
            {
                // 文章状态初始化
                rblPostState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
                rblPostState.DataValueField = "Key";
                rblPostState.DataTextField = "Value";
                rblPostState.DataBind();

                // 发表为默认选项 保存草稿时候会自动提示保存
                if (rblPostState.Items.FindByValue(((int)PostStateType.Public).ToString()) != null)
                {
                    rblPostState.Items.FindByValue(((int)PostStateType.Public).ToString()).Selected = true;
                }

                // 允许评论
                if (this.MyBlogData.CommentState == 1)
                {
                    cbxCommentStatus.Checked = true;
                }
                else
                {
                    cbxCommentStatus.Checked = false;
                }

                // 频道列表
                Channel cbr = new Channel();
                ddlChannel.DataSource = cbr.LoadDataSet((short)ChannelState.Show, -1, -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();

                // The blog's own channel is preselected only when it appears among the shown
                // channels; otherwise the list's first entry stays selected.
                if (ddlChannel.Items.FindByValue(this.MyBlogData.ChannelID.ToString()) != null)
                {
                    ddlChannel.Items.FindByValue(this.MyBlogData.ChannelID.ToString()).Selected = true;
                }

                // 分类列表
                Category br = new Category();
                ddlCategory.DataSource = br.LoadDataSet("Braletro.Article", this.MyBlogData.ID);
                ddlCategory.DataTextField = "DisplayName";
                ddlCategory.DataValueField = "ID";
                ddlCategory.DataBind();
                // The "未分类" entry with value "0" goes first, so it is the selected item when the
                // blog's default category is not found.
                ddlCategory.Items.Insert(0, new ListItem("未分类", "0"));

                if (ddlCategory.Items.FindByValue(this.MyBlogData.DefaultCategory.ToString()) != null)
                {
                    // The current selection is cleared first because a DropDownList throws during
                    // rendering when more than one item is marked selected.
                    ddlCategory.SelectedItem.Selected = false;
                    ddlCategory.Items.FindByValue(this.MyBlogData.DefaultCategory.ToString()).Selected = true;
                }

                // 日期时间列表
                DateTime CurrentTime = DateTime.Now;

                // 发布年份
                for (int i = 0; i <= 30; i++)
                {
                    ddlPostYear.Items.Add(CurrentTime.Year.ToString());
                    CurrentTime = CurrentTime.AddYears(-1);
                }

                // The year loop moved CurrentTime back thirty-one years, so it is reset before the
                // month, day and time defaults are read from it.
                CurrentTime = DateTime.Now;

                // 发布月份
                for (int i = 1; i <= 12; i++)
                {
                    ddlPostMonth.Items.Add(i.ToString());
                }

                // No null check is needed here or in the time lists below, because each list is
                // built to hold every value the current time can produce, written without leading
                // zeros.
                ddlPostMonth.Items.FindByValue(CurrentTime.Month.ToString()).Selected = true;

                // 发布日期
                for (int i = 1; i <= DateTime.DaysInMonth(CurrentTime.Year, CurrentTime.Month); i++)
                {
                    ddlPostDay.Items.Add(i.ToString());
                }

                ddlPostDay.Items.FindByValue(CurrentTime.Day.ToString()).Selected = true;

                // 小时
                for (int i = 0; i <= 23; i++)
                {
                    ddlPostHours.Items.Add(i.ToString());
                }

                ddlPostHours.Items.FindByValue(CurrentTime.TimeOfDay.Hours.ToString()).Selected = true;

                // 分
                for (int i = 0; i <= 59; i++)
                {
                    ddlPostMinutes.Items.Add(i.ToString());
                }

                ddlPostMinutes.Items.FindByValue(CurrentTime.TimeOfDay.Minutes.ToString()).Selected = true;

                // 秒
                for (int i = 0; i <= 59; i++)
                {
                    ddlPostSeconds.Items.Add(i.ToString());
                }

                ddlPostSeconds.Items.FindByValue(CurrentTime.TimeOfDay.Seconds.ToString()).Selected = true;
            }
        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            PostAdd(false);
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            PostAdd(true);
        }

        protected void PostAdd(bool SaveDraft)
        {
            try
            {
                Braletro.Article.BusinessRules.Article Br = new Braletro.Article.BusinessRules.Article();

                // The category value "0" comes from the inserted unclassified entry.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(ddlCategory.SelectedValue, 0, int.MaxValue, 0);
                int ChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);

                // 是否锁定
                short IsLockTop = 0;
                if (cbxLockTop.Checked)
                {
                    IsLockTop = 1;
                }

                // 是否允许评论
                short CommentStatus = (short)BlogStateType.Public;
                short PingStatus = (short)BlogStateType.Public;
                if (!cbxCommentStatus.Checked)
                {
                    CommentStatus = (short)BlogStateType.Private;
                }

                if (!cbxPingStatus.Checked)
                {
                    PingStatus = (short)BlogStateType.Private;
                }

                // 发布时间
                DateTime PostTime = DateTime.Parse(
                    ddlPostYear.SelectedValue + "-"
                    + ddlPostMonth.SelectedValue + "-"
                    + ddlPostDay.SelectedValue + " "
                    + ddlPostHours.SelectedValue + ":"
                    + ddlPostMinutes.SelectedValue + ":"
                    + ddlPostSeconds.SelectedValue);

                string PostType = "Article";

                // 博客状态 保存草稿 或者 总是存草稿
                short PostState;
                // A draft save always stores Unaudited, whatever the radio list shows; otherwise
                // the radio value is converted with Public and Unaudited as limits and Public as
                // the default.
                if (SaveDraft)
                {
                    PostState = (short)PostStateType.Unaudited;
                }
                else
                {
                    PostState = Caltenix.DataType.Convert.ToInt16(rblPostState.SelectedValue, (short)PostStateType.Public, (short)PostStateType.Unaudited, (short)PostStateType.Public);
                }

                // 将正文内容处理
                string MyBody = GetBody();

                // 摘要为空 正文长度过长，自动添加摘要
                bool IsEncrypted = false;
                // The flag is set when an excerpt is given, when the body exceeds 1000 characters,
                // or when a password is entered; a 1200-character body with no excerpt or password
                // still sets it.
                if (tbExcerpt.Text != string.Empty || MyBody.Length > 1000 || !string.IsNullOrEmpty(tbPassword.Text))
                {
                    IsEncrypted = true;
                }

                // 添加文章
                Br.Add(ChannelID, this.MyBlogData.ID, CategoryID, this.Member, IsLockTop, PostState, CommentStatus, PingStatus, cbxAutoPing.Checked,
                    tbName.Text, tbTitle.Text, tbTag.Text, PostType, tbPassword.Text, tbPingTarget.Text, tbSourceName.Text, tbSourceUrl.Text,
                    MyBody, tbExcerpt.Text, IsEncrypted, cbxIsOriginal.Checked, PostTime, this.MyBlogData.Title, this.MyBloggerUrl);

                string[] NaviNames = new string[3];
                string[] NaviLinks = new string[3];
                NaviNames[0] = "返回日志管理";
                NaviLinks[0] = this.MyBloggerUrl + "/Admin/Article/PostManage" + this.ExtensionName;
                NaviNames[1] = "返回控制面板";
                NaviLinks[1] = this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName;
                NaviNames[2] = "返回博客首页";
                NaviLinks[2] = this.MyBloggerUrl + "/Default" + this.ExtensionName;

                Braletro.Common.Web.Handler.Succeed("添加文章成功！", NaviNames, NaviLinks);
            }
            catch (Exception ex)
            {
                // Errors lead back to this same page rather than to RedirectUrl.
                Braletro.Common.Web.Handler.Error("添加文章", this.CurrentUrl, this.CurrentUrl, ex);
            }
        }

        /// <summary>
        /// Returns the editor's text unchanged; PostAdd uses it both as the body and for the length
        /// test.
        /// </summary>
        protected string GetBody()
        {
            return MyEditor.Text;
        }
    }
}
