/*
 * Lists blog posts for administrators, filtered by recommendation, channel, blog, state, type,
 * tag, keyword and three date windows, and shows them one page at a time. Page_Load first checks
 * permission 97 and then, on the first request only, fills the filter dropdowns and binds the
 * list. MyDataBind reads every filter from the form controls on each call, counts the matching
 * rows when asked, and binds one page. For each bound row, rpArticleList_ItemCreated fills the
 * protected per-row fields with the row's channel, blog, state text and link path.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Braletro.Article.BusinessRules;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Bestcomy.Web.Controls.Upload;
using Caltenix.DataType;

namespace Braletro.WebSite.Blog.Admin.Article
{
    public partial class ArticleManage : BlogAdmin 
    {
        /// <summary>
        /// Per-row values set by rpArticleList_ItemCreated; each new item overwrites them, so they
        /// describe only the row currently being created.
        /// </summary>
        protected string StateText;
        protected string NowArticleType;
        protected string NowArticlePath;
        protected string NowArticleFile;
        protected DataRow MyDataRow;
        protected pbChannel MyChannel;
        protected Braletro.Blog.Entity.bgBlog MyBlogData;
        private DateTime NowArticleTime;

        /// <summary>
        /// Shared by Page_Load, which fills the channel filter from it, and by ItemCreated, which
        /// looks up each row's channel.
        /// </summary>
        protected Channel brChannel = new Channel();
        protected Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "博客日志管理";

            //检测管理权限
            MemberGroup brGroup = new MemberGroup();
            // Only the first entry of the returned array decides access; without it the error
            // handler runs and the return skips all list setup.
            bool[] HasPower = brGroup.PowerCheck(AdminMember.MemberGroupID, 97);
            if (!HasPower[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(97));
                return;
            }

            if (!IsPostBack)
            {
                // Runs only on the first request; on postback the dropdowns keep their items
                // through view state.
                Pager.PageSize = AppSetting.AdminDataPageSize;

                // -1 is the no-filter value throughout, and each inserted 所有 item carries it so
                // MyDataBind can pass it straight to the query; the post type filter uses an empty
                // string instead.
                ddlCommend.Items.Add(new ListItem("所有日志", "-1"));
                ddlCommend.Items.Add(new ListItem("非推荐日志", "1"));
                ddlCommend.Items.Add(new ListItem("推荐日志", "2"));

                ddlState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();
                ddlState.Items.Insert(0, new ListItem("所有状态", "-1"));

                ddlChannel.DataSource = brChannel.LoadDataSet(-1, -1, -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                ddlChannel.Items.Insert(0, new ListItem("所有频道", "-1"));

                // A ChannelID in the request preselects that channel when it matches a bound item,
                // so the list can open already filtered.
                String GetChannelID = Caltenix.Web.Request.ReadParamsString("ChannelID", String.Empty);
                if (ddlChannel.Items.FindByValue(GetChannelID) != null)
                {
                    ddlChannel.Items.FindByValue(GetChannelID).Selected = true;
                }

                ddlPostType.DataSource = Braletro.Article.Common.ArticleType.LoadDataSet();
                ddlPostType.DataTextField = "DisplayName";
                ddlPostType.DataValueField = "Name";
                ddlPostType.DataBind();
                ddlPostType.Items.Insert(0, new ListItem("所有类型", ""));

                MyDataBind(true); 
            }
        }

        protected void rpArticleList_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only during DataBind; items rebuilt from view state on postback have
            // none and are skipped.
            if (e.Item.DataItem != null)
            {
                MyDataRow = ((DataRowView)e.Item.DataItem).Row;
                MyChannel = brChannel.LoadData((int)MyDataRow["ChannelID"]);
                MyBlogData = brBlog.LoadData((int)MyDataRow["BlogID"]);

                // Uses 未知 when the row's state code is not a key of the PostState dictionary.
                if (!Braletro.Article.Common.Dictionary.PostState.Get().TryGetValue((Int16)MyDataRow["PostState"], out StateText))
                    StateText = "未知";

                NowArticleTime = (DateTime)MyDataRow["PostTime"];
                NowArticleFile = MyDataRow["Name"].ToString();
                NowArticleType = MyDataRow["PostType"].ToString();
                NowArticlePath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(MyBlogData);

                //如果是空则采用默认的链接
                if (String.IsNullOrEmpty(NowArticleFile))
                {
                    // A post with an empty Name gets a path built from its post time and ID, in
                    // the form yyyy/MM/dd/ID.
                    NowArticleFile = NowArticleTime.ToString("yyyy") + "/" + NowArticleTime.ToString("MM") + 
                        "/" + NowArticleTime.ToString("dd") + "/" + MyDataRow["ID"].ToString();
                }

                // The type prefix and extension are added in both cases, so a row of type T with
                // no name and ID 57 ends as T/yyyy/MM/dd/57 followed by ExtensionName.
                NowArticleFile = NowArticleType + "/" + NowArticleFile + ExtensionName;
            }
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // New filters can shrink the result, so paging restarts at page 1 and the record count
            // is recomputed.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            // Changing page keeps the filters, so the pager's stored record count is reused.
            MyDataBind(false);
        }

        /// <summary>
        /// Holds no filter state of its own; every value comes from the form controls, so the count
        /// and the page always use the filters currently shown.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Int16 GetCommend = Caltenix.DataType.Convert.ToInt16(ddlCommend.SelectedValue, -1, Int16.MaxValue, -1);
            int GetChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 1, int.MaxValue, -1);
            int GetBlogID = Caltenix.DataType.Convert.ToInt32(tbBlogID.Text, 1, int.MaxValue, -1);

            int GetArea = -1;
            Int16 GetState = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, 1, Int16.MaxValue, -1);

            string GetPostType = ddlPostType.SelectedValue;
            bool GetPostStateIn = cbxPostStateIn.Checked;

            string GetTag = tbTag.Text;
            string GetKeyword = tbKeyword.Text;

            DateTime GetStartPostTime = ConstValue.MixDateTime;
            DateTime GetEndPostTime = ConstValue.MaxDateTime;
            int GetPostTimeDay = Caltenix.DataType.Convert.ToInt32(tbPostTimeDay.Text, 0, int.MaxValue, -1);
            // A day count of 0 or more turns on the post-time filter: ddlPostTime value 1 sets the
            // end bound, value 2 the start bound, both at 23:59:59 of the day that many days
            // before today, so 3 gives three days ago at 23:59:59.
            if (GetPostTimeDay > -1)
            {
                if (ddlPostTime.SelectedValue == "1")
                {
                    GetEndPostTime = DateTime.Today.AddDays(-GetPostTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlPostTime.SelectedValue == "2")
                {
                    GetStartPostTime = DateTime.Today.AddDays(-GetPostTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }
            // The add-time window follows the same rule as the post-time window, using its own
            // controls.
            DateTime GetStartAddTime = ConstValue.MixDateTime;
            DateTime GetEndAddTime = ConstValue.MaxDateTime;
            int GetAddTimeDay = Caltenix.DataType.Convert.ToInt32(tbAddTimeDay.Text, 0, int.MaxValue, -1);
            if (GetAddTimeDay > -1)
            {
                if (ddlAddTime.SelectedValue == "1")
                {
                    GetEndAddTime = DateTime.Today.AddDays(-GetAddTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlAddTime.SelectedValue == "2")
                {
                    GetStartAddTime = DateTime.Today.AddDays(-GetAddTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }
            // The update-time window follows the same rule as well.
            DateTime GetStartUpdateTime = ConstValue.MixDateTime;
            DateTime GetEndUpdateTime = ConstValue.MaxDateTime;
            int GetUpdateTimeDay = Caltenix.DataType.Convert.ToInt32(tbUpdateTimeDay.Text, 0, int.MaxValue, -1);
            if (GetUpdateTimeDay > -1)
            {
                if (ddlUpdateTime.SelectedValue == "1")
                {
                    GetEndUpdateTime = DateTime.Today.AddDays(-GetUpdateTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlUpdateTime.SelectedValue == "2")
                {
                    GetStartUpdateTime = DateTime.Today.AddDays(-GetUpdateTimeDay).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }

            Braletro.Article.BusinessRules.Article MyRules = new Braletro.Article.BusinessRules.Article();
            if (ReloadRecordCount)
            {
                // Takes the same filter arguments as LoadDataSet below, so the pager's page count
                // matches the rows that can be listed.
                Pager.RecordCount = MyRules.RecordCount(GetChannelID, GetBlogID, GetArea, GetCommend, GetPostType, GetState,
                    GetPostStateIn, GetStartPostTime, GetEndPostTime, GetStartAddTime, GetEndAddTime, GetStartUpdateTime,
                    GetEndUpdateTime, GetTag, GetKeyword);
            }
            // The offset is (page - 1) * size: page 3 with 20 rows per page skips 40 rows and
            // takes 20.
            rpArticleList.DataSource = MyRules.LoadDataSet(GetChannelID, GetBlogID, GetArea, GetCommend, GetPostType, GetState,
                GetPostStateIn, GetStartPostTime, GetEndPostTime, GetStartAddTime, GetEndAddTime, GetStartUpdateTime,
                GetEndUpdateTime, GetTag, GetKeyword, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpArticleList.DataBind(); 
        }

    }
}
