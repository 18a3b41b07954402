/*
 * Lets a blogger edit an existing article. Page_Load first checks that the member's group holds
 * power 18. On the first request it loads the article named by the PostID parameter and fills
 * every control from it, including the date and time drop-downs built from PostTime. On postback,
 * btSave_Click reads the same PostID again and turns the control values back into flags, a state
 * and a post time. It passes them all to Article.Update and then shows links back to the admin
 * pages, while any exception is reported through Handler.Error.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Web;
using Braletro.Common.Helper;
using Braletro.Common.Layout;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Layout;
using Braletro.Blog.Configuration;
using Braletro.Common.Exception;
using Braletro.Common.Entity;
using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;
using Braletro.Article.Common;
using Braletro.Public.BusinessRules;
using System.Data.Common;

namespace Braletro.WebSite.Blogger.Admin.Article
{
    public partial class Post_ArticleEdit : BloggerAdmin
    {
        #region 页面加载事件过程
        /// <summary>
        /// 功能：页面加载事件过程，在这里可以全局处理一些事务
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "编辑文章日志";
            MemberGroup bllMemberGroup = new MemberGroup();
            int iGroupID = base.Member.MemberGroupID;
            // PowerCheck returns an array of flags, and only the first one decides access here, so
            // a member whose group lacks power 18 sees the error page and nothing else runs.
            bool[] bFlag = bllMemberGroup.PowerCheck(iGroupID, 18);
            if (!bFlag[0])
            {
                //没有访问权限
                Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(18));
                return;
            }

            // Controls are filled only on the first request, so on the save postback the values
            // the user changed are not overwritten before btSave_Click reads them.
            if (!IsPostBack)
            {
                //编辑
                int iPostID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
                if (iPostID == 0)
                {
                    // The return link is the referring page when the browser sent one, otherwise
                    // the page's RedirectUrl.
                    Handler.Error("编辑文章", base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("编辑的文章ID有误"));
                    return;
                }
                Braletro.Article.BusinessRules.Article bllPost = new Braletro.Article.BusinessRules.Article();
                bgArticle myPost = bllPost.LoadData(iPostID);
                // A null result means no article was loaded for this ID.
                if (myPost == null)
                {
                    Handler.Error("编辑文章", base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("编辑的文章数据不存在"));
                    return;
                }

                //加载相应文章的完成信息至控件
                ddlPostYear.Items.Clear();
                // The lists are emptied so that the loops below add exactly one entry per value.
                ddlPostMonth.Items.Clear();
                ddlPostDay.Items.Clear();
                ddlPostHours.Items.Clear();
                ddlPostMinutes.Items.Clear();
                ddlPostSeconds.Items.Clear();

                #region 加载日志状态列表
                //加载日志状态列表
                rblPostState.DataSource = Dictionary.PostState.Get();
                rblPostState.DataValueField = "Key";
                rblPostState.DataTextField = "Value";
                rblPostState.DataBind();
                // The lookup is guarded because a stored state missing from the dictionary would
                // give null, and in that case no radio button is selected.
                if (rblPostState.Items.FindByValue(myPost.PostState.ToString()) != null)
                {
                    rblPostState.Items.FindByValue(myPost.PostState.ToString()).Selected = true;
                }
                #endregion

                #region 加载栏目列表
                //加载栏目列表
                Channel bllChannel = new Channel();
                ddlChannel.DataSource = bllChannel.LoadDataSet((short)1, (short)(-1), -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                if (ddlChannel.Items.FindByValue(myPost.ChannelID.ToString()) != null)
                {
                    ddlChannel.Items.FindByValue(myPost.ChannelID.ToString()).Selected = true;
                }
                #endregion

                #region 加载分类列表
                //加载分类列表
                Category bllCategory = new Category();
                ddlCategory.DataSource = bllCategory.LoadDataSet("Braletro.Article", base.MyBlogData.ID, -1, 0, -1);
                ddlCategory.DataTextField = "DisplayName";
                ddlCategory.DataValueField = "ID";
                ddlCategory.DataBind();
                // The "未分类" entry is inserted at index 0 with value 0 after binding, so an article
                // with CategoryID 0 matches it.
                ddlCategory.Items.Insert(0, new ListItem("未分类", "0"));
                if (ddlCategory.Items.FindByValue(myPost.CategoryID.ToString()) != null)
                {
                    // A DropDownList reports its first item as selected when none is chosen, so
                    // that item is deselected first to avoid two selected items, which the control
                    // rejects when it renders.
                    ddlCategory.SelectedItem.Selected = false;
                    ddlCategory.Items.FindByValue(myPost.CategoryID.ToString()).Selected = true;
                }
                #endregion

                #region 固顶文章相关设置

                //固顶文章
                if (myPost.LockTop >= 1)
                {
                    // Any LockTop of 1 or more shows as checked, and saving writes back 1, so a
                    // stored 2 becomes 1.
                    cbxLockTop.Checked = true;
                }
                else
                {
                    cbxLockTop.Checked = false;
                }

                #endregion

                #region 评论与Pingback相关设置
                //评论与Pingback相关设置
                if (myPost.CommentStatus == 1)
                {
                    // Only 1 counts as enabled, and save writes 2 when the box is unchecked, so
                    // any other stored value is saved back as 2.
                    cbxCommentStatus.Checked = true;
                }
                else
                {
                    cbxCommentStatus.Checked = false;
                }
                if (myPost.PingStatus == 1)
                {
                    cbxPingStatus.Checked = true;
                }
                else
                {
                    cbxPingStatus.Checked = false;
                }
   
                #endregion


                #region 日志内容
                //日志内容
                tbName.Text = myPost.Name;
                tbTitle.Text = myPost.Title;
                tbTag.Text = myPost.Tag;
                tbPassword.Text = myPost.Password;
                tbSourceName.Text = myPost.SourceName;
                tbSourceUrl.Text = myPost.SourceUrl;
                // The body goes into the HTML editor and is read back through GetBody on save.
                MyEditor.Text = myPost.Body;
                tbExcerpt.Text = myPost.Excerpt;
                cbxIsOriginal.Checked = myPost.IsOriginal;

                #endregion


                #region 时间事件设置
                //时间事件设置

                DateTime dtNow = System.DateTime.Now;

                //年份
                for (int i = 0; i <= 30; i++)
                {
                    // There are 31 entries, from the current year back 30 years: if the year is Y,
                    // the list runs from Y down to Y-30. A post year outside that range matches
                    // nothing, and the list then keeps the current year as its first item.
                    ddlPostYear.Items.Add(dtNow.Year.ToString());
                    dtNow = dtNow.AddYears(-1);
                }
                if (ddlPostYear.Items.FindByValue(myPost.PostTime.Year.ToString()) != null)
                {
                    ddlPostYear.Items.FindByValue(myPost.PostTime.Year.ToString()).Selected = true;
                }
                //月份
                dtNow = System.DateTime.Now;
                for (int i = 1; i <= 12; i++)
                {
                    ddlPostMonth.Items.Add(i.ToString());
                }
                if (ddlPostMonth.Items.FindByValue(myPost.PostTime.Month.ToString()) != null)
                {
                    ddlPostMonth.Items.FindByValue(myPost.PostTime.Month.ToString()).Selected = true;
                }
                //天数
                for (int i = 1; i <= 31; i++)
                {
                    // Days run from 1 to 31 whatever the month, and save clamps the day to the
                    // real month length.
                    ddlPostDay.Items.Add(i.ToString());
                }
                if (ddlPostDay.Items.FindByValue(myPost.PostTime.Day.ToString()) != null)
                {
                    ddlPostDay.Items.FindByValue(myPost.PostTime.Day.ToString()).Selected = true;
                }
                //小时
                for (int i = 0; i <= 23; i++)
                {
                    ddlPostHours.Items.Add(i.ToString());
                }
                if (ddlPostHours.Items.FindByValue(myPost.PostTime.TimeOfDay.Hours.ToString()) != null)
                {
                    ddlPostHours.Items.FindByValue(myPost.PostTime.TimeOfDay.Hours.ToString()).Selected = true;
                }
                //分钟
                for (int i = 0; i <= 59; i++)
                {
                    ddlPostMinutes.Items.Add(i.ToString());
                }
                if (ddlPostMinutes.Items.FindByValue(myPost.PostTime.TimeOfDay.Minutes.ToString()) != null)
                {
                    ddlPostMinutes.Items.FindByValue(myPost.PostTime.TimeOfDay.Minutes.ToString()).Selected = true;
                }
                //秒
                for (int i = 0; i <= 59; i++)
                {
                    ddlPostSeconds.Items.Add(i.ToString());
                }
                if (ddlPostSeconds.Items.FindByValue(myPost.PostTime.TimeOfDay.Seconds.ToString()) != null)
                {
                    ddlPostSeconds.Items.FindByValue(myPost.PostTime.TimeOfDay.Seconds.ToString()).Selected = true;
                }

                #endregion
            }
        }
        #endregion

        #region 保存事件
        /// <summary>
        /// 保存事件
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID comes from the query parameter again, not from page state, so the form
                // must post back to the same URL that carries PostID.
                int iPostID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
                // The lower bound here is 0 rather than 1, so the "未分类" choice with value 0 is
                // kept.
                int iCategoryID = Caltenix.DataType.Convert.ToInt32(ddlCategory.SelectedValue, 0, int.MaxValue, 0);
                int iChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                short sLockTop = 0;
                if (cbxLockTop.Checked == true)
                {
                    sLockTop = 1;
                }
                // 1 means checked and 2 unchecked, which matches the test against 1 in Page_Load.
                short sCommentStatus = 1;
                if (cbxCommentStatus.Checked == false)
                {
                    sCommentStatus = 2;
                }
                short sPingStatus = 1;
                if (cbxPingStatus.Checked == false)
                {
                    sPingStatus = 2;
                }

                #region 日志发布时间
                int iPostYear = int.Parse(this.ddlPostYear.SelectedValue);
                int iPostMonth = int.Parse(this.ddlPostMonth.SelectedValue);
                // The day is clamped to the month: 31 with February 2023 gives DaysInMonth 28, so
                // the day becomes 28; in 2024 it becomes 29.
                int iPostDay = System.Math.Min(int.Parse(this.ddlPostDay.SelectedValue), System.DateTime.DaysInMonth(iPostYear, iPostMonth));
                // The parts are joined into text such as "2023-2-28 14:5:9" and parsed back into a
                // DateTime.
                DateTime dtPostTime = DateTime.Parse(iPostYear + "-" +
                    iPostMonth + "-" +
                    iPostDay + " " +
                    this.ddlPostHours.SelectedValue + ":" +
                    this.ddlPostMinutes.SelectedValue + ":" +
                    this.ddlPostSeconds.SelectedValue);
                #endregion

                string sType = "Article";
                // The arguments give the range 1 to 5 with a fallback of 1 for the selected state.
                short sPostState = Caltenix.DataType.Convert.ToInt16(rblPostState.SelectedValue, (short)1, (short)5, (short)1);
                string sBody = this.GetBody();
                bool bHasBodyMore = false;
                // The "more" flag is set when an excerpt is given or the body is over 1000
                // characters. For example, a 1200-character body with an empty excerpt gives true.
                if (tbExcerpt.Text != string.Empty || sBody.Length > 1000)
                {
                    bHasBodyMore = true;
                }

                Braletro.Article.BusinessRules.Article bllArticle = new Braletro.Article.BusinessRules.Article();
                // The arguments are positional, and several are strings or shorts of the same
                // type, so their order must match Update's parameters exactly.
                bllArticle.Update(iPostID, iCategoryID, iChannelID, base.Member, sLockTop, sPostState, sCommentStatus, sPingStatus, cbxAutoPing.Checked, tbName.Text, tbTitle.Text, tbTag.Text, sType, tbPassword.Text, tbPingTarget.Text, tbSourceName.Text, tbSourceUrl.Text, sBody, tbExcerpt.Text, bHasBodyMore, cbxIsOriginal.Checked, dtPostTime, base.MyBlogData.Title, base.MyBloggerUrl);
                // title[i] is paired with url[i], and each URL is built from the blogger's base
                // URL plus the site extension.
                string[] title = new string[3];
                string[] url = new string[3];
                title[0] = "返回日志管理";
                url[0] = base.MyBloggerUrl + "/Admin/Article/PostManage" + base.ExtensionName;
                title[1] = "返回控制面板";
                url[1] = base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName;
                title[2] = "返回博客首页";
                url[2] = base.MyBloggerUrl + "/Default" + base.ExtensionName;
                Handler.Succeed("编辑文章成功！", title, url);

            }
            catch (Exception ex)
            {
                // Any failure, such as a parse error, a bad year or month passed to DaysInMonth,
                // or an exception from Update, is shown with the current page as both the source
                // and the return link.
                Handler.Error("编辑文章", base.CurrentUrl, base.CurrentUrl, ex);
            }
        }
        #endregion

        /// <summary>
        /// This is the single point where save reads the article body from the editor.
        /// </summary>
        protected string GetBody()
        {
            return MyEditor.Text;
        }
    }
}
