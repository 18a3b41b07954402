/*
 * Blogger back-office page that loads one article into an edit form and writes the edited values
 * back. Page_Load checks blog permission 5. Then, only on the first request, it reads PostID from
 * the request, loads the article and binds the state, channel and category lists. It sets the
 * check boxes from stored numeric flags and fills six drop-downs that together give the post time.
 * btSave_Click reads PostID again, maps the check boxes back to numbers, rebuilds the date from
 * the drop-downs, decides whether a read-more link is needed and passes everything to
 * Article.Update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.WebSite.Blog.Blogger.Admin.UserControl;
using Caltenix.Web;
using Caltenix.DataType;

using Braletro.Public.BusinessRules;
using Braletro.Blog.Article.BusinessRules;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog.Blogger.Admin.Article
{
    /// <summary>
    /// 编辑文章
    /// </summary>
    public class Post_ArticleEdit : BloggerAdmin
    {
        /// <summary>
        /// Controls declared in the page markup; Page_Load copies the stored article into them and
        /// btSave_Click reads them back into the Article.Update call.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.CheckBox cbxIsOriginal;
        protected System.Web.UI.WebControls.CheckBox cbxLockTop;
        protected System.Web.UI.WebControls.DropDownList ddlCategory;
        protected System.Web.UI.WebControls.DropDownList ddlChannel;
        protected Braletro.WebSite.Global.HtmlEditor MyEditor;
        protected System.Web.UI.WebControls.Button btSave;
        protected Upload Upload1;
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
        /// 加载时执行
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //页面标题
            MyTitle = "编辑文章日志";

            //判断用户组是否有新增文章的权限
            Braletro.Public.BusinessRules.MemberGroup MemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            //判断用户组是否有后台登录的操作权限
            bool[] check = MemberGroup.PowerCheck("Blog", Member.MemberGroupID, new int[] { 5 });
            // check[0] is read as the result for the single permission number requested; without
            // it the handler reports the error and stops.
            if (!check[0])
            {
                //出错处理
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new PowerCheck("Blog", 5));
                return;
            }

            // The form is filled only on the first request so that on postback the user's edits,
            // kept in view state, are what btSave_Click reads.
            if (!IsPostBack)
            {
                //获取文章ID
                int PostID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
                // The page treats 0 as the failed-read result, so a missing, non-numeric or
                // out-of-range PostID stops here; the error page returns to the referring page
                // when one is known.
                if (PostID == 0)
                {
                    Handler.Error("编辑文章", Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("编辑的文章ID有误"));
                    return;
                }

                //创建文章对象
                Braletro.Blog.Article.BusinessRules.Article Post = new Braletro.Blog.Article.BusinessRules.Article();
                //载入文章
                Braletro.Blog.Article.Entity.bgArticle myPost = Post.LoadData(PostID);
                // A valid-looking ID with no stored article also stops here, before any control is
                // bound.
                if (myPost == null)
                {
                    Handler.Error("编辑文章", Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("编辑的文章数据不存在"));
                    return;
                }

                //绑定状态下拉框
                rblPostState.DataSource = Braletro.Blog.Article.Common.Dictionary.PostState.Get();
                rblPostState.DataValueField = "Key";
                rblPostState.DataTextField = "Value";
                rblPostState.DataBind();
                // The stored numeric PostState is matched as text against the dictionary keys; an
                // unknown state leaves no radio button selected.
                if (rblPostState.Items.FindByValue(myPost.PostState.ToString()) != null)
                {
                    rblPostState.Items.FindByValue(myPost.PostState.ToString()).Selected = true;
                }

                //创建频道对象
                Braletro.Public.BusinessRules.Channel Channel = new Braletro.Public.BusinessRules.Channel();
                //绑定频道下拉框
                ddlChannel.DataSource = Channel.LoadDataSet((short)1, (short)(-1), -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                // The channel is matched on its ID column; with no match the list shows its first
                // channel, which btSave_Click would then save.
                if (ddlChannel.Items.FindByValue(myPost.ChannelID.ToString()) != null)
                {
                    ddlChannel.Items.FindByValue(myPost.ChannelID.ToString()).Selected = true;
                }

                //创建分类对象
                Braletro.Public.BusinessRules.Category Category = new Braletro.Public.BusinessRules.Category();
                //绑定分类下拉框
                ddlCategory.DataSource = Category.LoadDataSet("Braletro.Blog.Article", MyBlogData.ID, -1, 0, -1);
                ddlCategory.DataTextField = "DisplayName";
                ddlCategory.DataValueField = "ID";
                ddlCategory.DataBind();
                // The "未分类" entry with value "0" is added after DataBind, so it survives the bind
                // and lets a CategoryID of 0 find a match.
                ddlCategory.Items.Insert(0, new ListItem("未分类", "0"));
                if (ddlCategory.Items.FindByValue(myPost.CategoryID.ToString()) != null)
                {
                    ddlCategory.SelectedItem.Selected = false;
                    ddlCategory.Items.FindByValue(myPost.CategoryID.ToString()).Selected = true;
                }
                //文章是否置顶
                if (myPost.LockTop >= 1)
                {
                    // Any LockTop of 1 or more shows as checked, but btSave_Click writes back only
                    // 0 or 1, so a stored value of 3 is saved as 1.
                    cbxLockTop.Checked = true;
                }
                else
                {
                    cbxLockTop.Checked = false;
                }

                //评论状态
                if (myPost.CommentStatus == 1)
                {
                    // Only exactly 1 counts as checked; btSave_Click saves an unchecked box as 2,
                    // so a stored 0 or 5 becomes 2 after a save without changes.
                    cbxCommentStatus.Checked = true;
                }
                else
                {
                    cbxCommentStatus.Checked = false;
                }

                //引用状态
                if (myPost.PingStatus == 1)
                {
                    // Ping status follows the same 1/2 mapping as comment status.
                    cbxPingStatus.Checked = true;
                }
                else
                {
                    cbxPingStatus.Checked = false;
                }

                //显示文章标题
                tbName.Text = myPost.Name;
                //显示文章标题
                tbTitle.Text = myPost.Title;
                //显示标签
                tbTag.Text = myPost.Tag;
                //显示密码
                tbPassword.Text = myPost.Password;
                //显示来源名称
                tbSourceName.Text = myPost.SourceName;
                //显示来源连接
                tbSourceUrl.Text = myPost.SourceUrl;
                //显示文章内容
                MyEditor.Text = myPost.Body;
                //显示文章摘要
                tbExcerpt.Text = myPost.Excerpt;
                //文章是否为原创
                cbxIsOriginal.Checked = myPost.IsOriginal;

                // The year list is anchored on the server's current date, not on the post's time.
                DateTime PostDate = DateTime.Now;

                //显示年份范围
                for (int i = 0; i <= 30; i++)
                {
                    // The loop runs 31 times, so if the current year is Y the items run from Y
                    // down to Y-30, newest first.
                    ddlPostYear.Items.Add(PostDate.Year.ToString());
                    PostDate = PostDate.AddYears(-1);
                }
                // A post older than that range finds no match, and the list then defaults to its
                // first item, the current year.
                if (ddlPostYear.Items.FindByValue(myPost.PostTime.Year.ToString()) != null)
                {
                    ddlPostYear.Items.FindByValue(myPost.PostTime.Year.ToString()).Selected = true;
                }

                PostDate = DateTime.Now;

                //显示月份范围
                for (int i = 1; i <= 12; i++)
                {
                    ddlPostMonth.Items.Add(i.ToString());
                }
                if (ddlPostMonth.Items.FindByValue(myPost.PostTime.Month.ToString()) != null)
                {
                    ddlPostMonth.Items.FindByValue(myPost.PostTime.Month.ToString()).Selected = true;
                }

                //显示日期范围
                for (int i = 1; i <= DateTime.DaysInMonth(myPost.PostTime.Year, myPost.PostTime.Month); i++)
                {
                    // The day count comes from the stored post's own month, so a post dated in
                    // April gets days 1 to 30 whatever month is chosen later.
                    ddlPostDay.Items.Add(i.ToString());
                }
                if (ddlPostDay.Items.FindByValue(myPost.PostTime.Day.ToString()) != null)
                {
                    ddlPostDay.Items.FindByValue(myPost.PostTime.Day.ToString()).Selected = true;
                }

                //显示小时范围
                for (int i = 0; i <= 23; i++)
                {
                    ddlPostHours.Items.Add(i.ToString());
                }
                // Items are unpadded integers such as "7", and Hours.ToString() is unpadded too,
                // so the stored time matches; the same holds for minutes and seconds.
                if (ddlPostHours.Items.FindByValue(myPost.PostTime.TimeOfDay.Hours.ToString()) != null)
                {
                    ddlPostHours.Items.FindByValue(myPost.PostTime.TimeOfDay.Hours.ToString()).Selected = true;
                }

                //显示分钟范围
                for (int i = 0; i <= 59; i++)
                {
                    ddlPostMinutes.Items.Add(i.ToString());
                }
                if (ddlPostMinutes.Items.FindByValue(myPost.PostTime.TimeOfDay.Minutes.ToString()) != null)
                {
                    ddlPostMinutes.Items.FindByValue(myPost.PostTime.TimeOfDay.Minutes.ToString()).Selected = true;
                }

                //显示秒数范围
                for (int i = 0; i <= 59; i++)
                {
                    ddlPostSeconds.Items.Add(i.ToString());
                }
                if (ddlPostSeconds.Items.FindByValue(myPost.PostTime.TimeOfDay.Seconds.ToString()) != null)
                {
                    ddlPostSeconds.Items.FindByValue(myPost.PostTime.TimeOfDay.Seconds.ToString()).Selected = true;
                }
            }
        }

        /// <summary>
        /// 保存文章日志
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            // PostID is read again from the request because the page keeps it in no control. The
            // post time is rebuilt by DateTime.Parse from the six selections, for example month 2
            // with day 30 is not a real date and throws. That exception, like any from conversion
            // or Update, lands in the catch below, which sends the user back to this same page.
            try
            {
                //获取文章ID
                int PostID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
                //获取分类ID
                int CategoryID = Convert.ToInt32(ddlCategory.SelectedValue, 0, int.MaxValue, 0);
                //获取频道ID
                int ChannelID = Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);

                //文章置顶
                short LockTop = 0;
                if (cbxLockTop.Checked)
                {
                    // Checked always saves 1 and unchecked 0, whatever value was stored before.
                    LockTop = 1;
                }

                //评论状态
                short CommentStatus = 1;
                if (!cbxCommentStatus.Checked)
                {
                    // Unchecked maps to 2, not 0, and Page_Load treats everything but 1 as
                    // unchecked.
                    CommentStatus = 2;
                }

                //引用状态
                short PingStatus = 1;
                if (!cbxPingStatus.Checked)
                {
                    PingStatus = 2;
                }

                //文章时间
                DateTime PostTime = DateTime.Parse(
                    ddlPostYear.SelectedValue + "-" +
                    ddlPostMonth.SelectedValue + "-" +
                    ddlPostDay.SelectedValue + " " +
                    ddlPostHours.SelectedValue + ":" +
                    ddlPostMinutes.SelectedValue + ":" +
                    ddlPostSeconds.SelectedValue
                );

                //文章类型
                string ContentType = "Article";

                //文章状态
                short PostState = Convert.ToInt16(rblPostState.SelectedValue, Braletro.Blog.Article.Common.Dictionary.PostState.MixValue, Braletro.Blog.Article.Common.Dictionary.PostState.MaxValue, Braletro.Blog.Article.Common.Dictionary.PostState.DefaultValue);

                //获取文章内容
                string Body = GetBody();

                // IsMore becomes true when an excerpt is given or the body text is longer than
                // 1000 characters. For example, an empty excerpt with a 1200-character body gives
                // true, while an 800-character body gives false.
                bool IsMore = false;

                //如果文章摘要为空或是文章字数不超过1000字则全文显示否则显示阅读全文链接 
                if (tbExcerpt.Text != string.Empty || Body.Length > 1000)
                {
                    IsMore = true;
                }

                //执行修改
                Braletro.Blog.Article.BusinessRules.Article Post = new Braletro.Blog.Article.BusinessRules.Article();
                // MyBlogData.Title and MyBloggerUrl come from the page base and are passed along
                // with the member; the argument order must match Update's parameter list because
                // many neighbouring parameters share a type.
                Post.Update(PostID, CategoryID, ChannelID, Member, LockTop, PostState, CommentStatus, PingStatus, cbxAutoPing.Checked, tbName.Text, tbTitle.Text, tbTag.Text, ContentType, tbPassword.Text, tbPingTarget.Text, tbSourceName.Text, tbSourceUrl.Text, Body, tbExcerpt.Text, IsMore, cbxIsOriginal.Checked, PostTime, MyBlogData.Title, MyBloggerUrl);

                // This local MyTitle hides the page's MyTitle property inside the try block;
                // titles and URLs pair by index.
                string[] MyTitle = new string[3];
                string[] MyUrl = new string[3];

                //提交成功后返回URL
                MyTitle[0] = "返回日志管理";
                MyUrl[0] = MyBloggerUrl + "/Admin/Article/PostManage" + ExtensionName;
                MyTitle[1] = "返回控制面板";
                MyUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                MyTitle[2] = "返回博客首页";
                MyUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;

                // Handler.Succeed receives the three pairs in order: post management, control
                // panel, blog home.
                Handler.Succeed("编辑文章成功！", MyTitle, MyUrl);
            }
            catch (Exception Err)
            {
                //出错处理
                Handler.Error("编辑文章", Request.RawUrl, Request.RawUrl, Err);
            }
        }

        /// <summary>
        /// 返回要保存的日志内容
        /// </summary>
        /// <returns>日志内容</returns>
        protected string GetBody()
        {
            // Returns the editor text unchanged; btSave_Click reads the body only through this
            // method.
            return MyEditor.Text;
        }
    }
}
