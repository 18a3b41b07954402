/*
 * Admin page that lists blog posts with search filters and paging, once it has checked that the
 * signed-in admin's group holds power 97. On first load it fills the filter lists (recommendation,
 * state, channel and post type) and binds the first page. The search button goes back to page one
 * and recounts, while a page change rebinds without recounting. MyDataBind reads every filter
 * control into query arguments, passes the same set to the article rules for a count and for one
 * page of rows, and binds the repeater. As each repeater item is built, its row's channel, blog,
 * state text and post link are worked out into shared page fields.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Article.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Public.Entity;
using System.Data;
using Caltenix.Web;
using Caltenix.DataType;

namespace Braletro.WebSite.Blog.Admin.Article
{
    public class ArticleManage : BlogAdmin
    {
        #region 临时变量

        /// <summary>
        /// Display text of the current row's post state, set in rpArticleList_ItemCreated; it falls
        /// back to a fixed unknown label when the state code has no dictionary entry.
        /// </summary>
        protected String StateText;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "博客日志管理";

            // PowerCheck returns an array and only its first element decides access; on failure
            // the error handler runs and the return keeps the page from binding any data.
            if (!new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, 97)[0])//权限判断
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(97));
                return;
            }

            if (!IsPostBack)
            {
                Pager.PageSize = AppSetting.AdminDataPageSize;

                // -1 is the value for no recommendation filter; MyDataBind reads the selected
                // value as CommendType.
                ddlCommend.Items.Add(new ListItem("所有日志", "-1"));
                ddlCommend.Items.Add(new ListItem("非推荐日志", "1"));
                ddlCommend.Items.Add(new ListItem("推荐日志", "2"));


                ddlState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();
                // The "all" entry is inserted after DataBind because binding replaces the list's
                // items; putting it at index 0 makes it the default choice.
                ddlState.Items.Insert(0, new ListItem("所有状态", "-1"));

                ddlChannel.DataSource = brChannel.LoadDataSet((short)-1, (short)-1, -1, -1); 
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                ddlChannel.Items.Insert(0, new ListItem("所有频道", "-1"));
                String tempChannelID = Caltenix.Web.Request.ReadParamsString("ChannelID",String.Empty);
                // The ChannelID query value preselects a channel only when it matches a listed ID;
                // a missing or unknown value leaves "all channels" selected.
                if (ddlChannel.Items.FindByValue(tempChannelID) != null)
                {
                    ddlChannel.Items.FindByValue(tempChannelID).Selected = true;
                }


                ddlPostType.DataSource = Braletro.Article.Common.ArticleType.LoadDataSet();
                ddlPostType.DataTextField = "DisplayName";
                ddlPostType.DataValueField = "Name";
                ddlPostType.DataBind();
                // An empty string is the all-types value, so PostType reaches the query empty when
                // no type is chosen.
                ddlPostType.Items.Insert(0, new ListItem("所有类型", ""));
                

                // True, so the pager's record count is computed before the first page is shown.
                MyDataBind(true);
            }
        }

        #region 临时变量

        // Attributes
        protected System.Data.DataRow MyDataRow;        //当前数据集
        /// <summary>
        /// These per-item fields are overwritten for each repeater row in
        /// rpArticleList_ItemCreated, so they only hold the row currently being built.
        /// </summary>
        protected Braletro.Public.Entity.pbChannel MyChannel;        //用于绑定频道数据
        protected Braletro.Blog.Entity.bgBlog MyBlogData;              //用于绑定博客数据
        private DateTime NowArticleTime;            //文章时间
        protected String NowArticleType;               //文章类型
        protected String NowArticlePath;               //文章路径
        protected String NowArticleFile;               //文章链接

        protected DropDownList ddlCommend;
        protected DropDownList ddlChannel;
        protected DropDownList ddlPostType;
        protected DropDownList ddlState;
        protected CheckBox cbxPostStateIn;
        protected TextBox tbBlogID;
        protected TextBox tbTag;
        protected TextBox tbKeyword;
        protected DropDownList ddlPostTime;
        protected TextBox tbPostTimeDay;
        protected DropDownList ddlAddTime;
        protected TextBox tbAddTimeDay;
        protected DropDownList ddlUpdateTime;
        protected TextBox tbUpdateTimeDay;
        protected Button btSelectData;
        protected Repeater rpArticleList;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        #endregion

        // Business Rules
        protected Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
        protected Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();

        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null when items are rebuilt from view state on postback, so the lookups
            // below run only while the repeater is being data bound.
            if (e.Item.DataItem != null)
            {
                MyDataRow = ((DataRowView)e.Item.DataItem).Row;
                // Unboxing needs the exact stored type: ChannelID and BlogID must be int columns,
                // and PostState is unboxed as short before it is widened to int for the dictionary
                // key. Each row costs one channel load and one blog load.
                MyChannel = brChannel.LoadData((int)MyDataRow["ChannelID"]);
                MyBlogData = brBlog.LoadData((int)MyDataRow["BlogID"]);
                if (!Braletro.Article.Common.Dictionary.PostState.Get().TryGetValue((int)(short)MyDataRow["PostState"],out StateText))
                {
                    StateText = "未知";
                }
                                
                //计算博客文章地址
                NowArticleTime = (DateTime)MyDataRow["PostTime"];
                NowArticleFile = MyDataRow["Name"].ToString();
                NowArticleType = MyDataRow["PostType"].ToString();
                NowArticlePath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(MyBlogData);
                // A post without a Name gets a date path from PostTime plus its ID; for example,
                // ID 42 posted on yyyy/MM/dd gives yyyy/MM/dd/42.
                if (string.IsNullOrEmpty(NowArticleFile))
                {
                    NowArticleFile = NowArticleTime.ToString("yyyy") + "/"
                    + NowArticleTime.ToString("MM") + "/"
                    + NowArticleTime.ToString("dd") + "/"
                    + MyDataRow["ID"];
                }
                // The type folder and the extension are added in both cases, so type T and name N
                // give T/N followed by ExtensionName. The blogger's base URL is kept apart in
                // NowArticlePath.
                NowArticleFile = NowArticleType + "/" + NowArticleFile + ExtensionName;
            }
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // Going back to page 1 means a new filter never starts past the end of a smaller
            // result, and the count is reloaded for the new filters.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // Reuses the record count from the last search or first load, while the rows are still
            // read from the current filter controls.
            MyDataBind(false);
        }

        protected void MyDataBind(Boolean ReloadRecordCount)
        {
            Int16 CommendType =  Caltenix.DataType.Convert.ToInt16(ddlCommend.SelectedValue, (short)-1, Int16.MaxValue, (short)-1);
            int ChannelID =  Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 1, Int32.MaxValue, -1);
            int BlogID  =  Caltenix.DataType.Convert.ToInt32(tbBlogID.Text, 1, Int32.MaxValue, -1);
            // The category is never filtered on this page.
            int CategoryID = -1;
            String PostType = ddlPostType.SelectedValue;
            // -1 is the no-filter value carried by the "all" entries of the state and channel
            // lists.
            Int16 PostState = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, (short)1, Int16.MaxValue, (short)-1);
            Boolean PostStateIn = cbxPostStateIn.Checked;
            DateTime PostTimeStart = ConstValue.MixDateTime;
            DateTime PostTimeEnd = ConstValue.MaxDateTime;

            // Each day box pairs with a before/after list. With N days, "1" sets the end of the
            // window and "2" sets its start, both to 23:59:59 on the day N days before today. For
            // example, N=3 with "1" keeps items up to the last second of three days ago. A tempDay
            // of -1 sets no bound, leaving the full MixDateTime to MaxDateTime range.
            int tempDay = Caltenix.DataType.Convert.ToInt32(tbPostTimeDay.Text, 0, Int32.MaxValue, -1);
            if(tempDay>-1)
            {
                if (ddlPostTime.SelectedValue == "1")
                {
                    PostTimeEnd = (DateTime.Today.AddDays(-tempDay)).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlPostTime.SelectedValue == "2")
                {
                    PostTimeStart = (DateTime.Today.AddDays(-tempDay)).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }

            DateTime AddTimeStart = ConstValue.MixDateTime;
            DateTime AddTimeEnd = ConstValue.MaxDateTime;
            // Same rule as the post-time window, applied to the add time.
            tempDay = Caltenix.DataType.Convert.ToInt32(tbAddTimeDay.Text, 0, Int32.MaxValue, -1);
            if (tempDay > -1)
            {
                if (ddlAddTime.SelectedValue == "1")
                {
                    AddTimeEnd = (DateTime.Today.AddDays(-tempDay)).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlAddTime.SelectedValue == "2")
                {
                    AddTimeStart = (DateTime.Today.AddDays(-tempDay)).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }

            DateTime UpdateTimeStart = ConstValue.MixDateTime;
            DateTime UpdateTimeEnd = ConstValue.MaxDateTime;
            // Same rule again, for the update time; tempDay is reused across all three windows.
            tempDay = Caltenix.DataType.Convert.ToInt32(tbUpdateTimeDay.Text, 0, Int32.MaxValue, -1);
            if (tempDay > -1)
            {
                if (ddlUpdateTime.SelectedValue == "1")
                {
                    UpdateTimeEnd = (DateTime.Today.AddDays(-tempDay)).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                if (ddlUpdateTime.SelectedValue == "2")
                {
                    UpdateTimeStart = (DateTime.Today.AddDays(-tempDay)).AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }

            String Tag = tbTag.Text;
            String Keyword = tbKeyword.Text;


            Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
            // The count query and the page query take identical filter arguments, so the pager
            // total matches the rows it pages through.
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brArticle.RecordCount(ChannelID, BlogID, CategoryID, CommendType, PostType, PostState, PostStateIn,
                    PostTimeStart, PostTimeEnd, AddTimeStart, AddTimeEnd, UpdateTimeStart, UpdateTimeEnd, Tag, Keyword);
            }
            // Pager pages start at 1, so the offset is (page - 1) * size; page 3 with 20 rows per
            // page skips 40 rows.
            rpArticleList.DataSource = brArticle.LoadDataSet(ChannelID, BlogID, CategoryID, CommendType, PostType, PostState, PostStateIn,
                    PostTimeStart, PostTimeEnd, AddTimeStart, AddTimeEnd, UpdateTimeStart, UpdateTimeEnd, Tag, Keyword,
                    (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpArticleList.DataBind();
        }
    }
}
