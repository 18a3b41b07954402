/*
 * Lists one blogger's public posts as a paged repeater, filtered by category, post type, tag,
 * keyword and an optional year, month or day read from the request. On first load Page_Load
 * applies the blog's posts-per-page setting to the pager, then calls MyDataBind and LayoutLoad.
 * MyDataBind turns the parameters into filter values, a readable summary in ParamsHtml and a query
 * string in FeedParams, then counts the matches and binds the current page.
 * rpArticleList_ItemCreated fills per-row fields (link path, body, category link, tag links) as
 * each row is bound. LayoutLoad places the blog's configured sidebar parts into phSidebar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Win32;


using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web;
using Braletro.Blog.Web.Navigation;

using Caltenix.String;
using Caltenix.DataType;

using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;

using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

namespace Braletro.WebSite.Blogger
{
    public class ArticleList : Braletro.Blog.Web.PageBase.Blogger
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.Repeater rpArticleList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected System.Web.UI.WebControls.PlaceHolder phSidebar;

        protected bool ShowExcerpt;
        protected DateTime PostTime;
        protected DataRow drArticleData;
        /// <summary>
        /// Category of the row being bound, looked up again for every row through brCategory.
        /// </summary>
        protected pbCategory tmpCategory;
        protected string CategoryHtml;
        protected string TagHtml;
        /// <summary>
        /// ParamsHtml and FeedParams start as null; C# string concatenation treats null as empty,
        /// so the first += works and the pair stays null when no filter applies.
        /// </summary>
        protected string ParamsHtml;
        protected string FeedParams;
        protected string PostFile;
        protected string PostType;
        protected string PostBody;

        /// <summary>
        /// One shared instance serves the category lookups of every row in
        /// rpArticleList_ItemCreated.
        /// </summary>
        private Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 页面首次执行时 执行代码
            if (IsPostBack == false)
            {
                if (this.MyBlogData.PostPerPage > 0)
                {
                    // Set before MyDataBind because the row offset and page size passed to
                    // LoadDataSet are read from the pager.
                    this.Pager.PageSize = (int)this.MyBlogData.PostPerPage;
                }

                MyDataBind();
                LayoutLoad();
            }
            #endregion
        }

        protected void MyDataBind()
        {
            // 一般参数处理
            int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
            // A positive ID takes precedence; the name is looked up within this blog only when no
            // positive ID was given.
            if (CategoryID > 0 || !string.IsNullOrEmpty(CategoryName))
            {
                Braletro.Public.BusinessRules.Category br = new Braletro.Public.BusinessRules.Category();
                pbCategory CategoryData;
                if (CategoryID > 0)
                {
                    CategoryData = br.LoadData(CategoryID);
                }
                else
                {
                    CategoryData = br.LoadData(this.MyBlogData.ID, CategoryName);
                }

                if (CategoryData != null)
                {
                    // Replaces the request value with the resolved ID, so a name-only request
                    // filters by the matching category's ID.
                    CategoryID = CategoryData.ID;

                    ParamsHtml += " 分类：" + CategoryData.DisplayName;
                    FeedParams += "&CategoryID=" + CategoryID;
                }
            }
            // 没找到则视为未分类
            if (CategoryID == 0)
            {
                // A request with CategoryID=0 skips the lookup above and reaches this branch
                // directly, listing uncategorized posts.
                ParamsHtml += " 分类：未分类";
                FeedParams += "&CategoryID=0";
            }

            // This local PostType hides the field of the same name; the local value is only a
            // filter, while the field is set per row when items are created.
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            if (!string.IsNullOrEmpty(PostType))
            {
                ParamsHtml += " 类型：" + HttpUtility.HtmlEncode(PostType);
                FeedParams += "&PostType=" + HttpUtility.UrlEncode(PostType);
            }

            string Tag = Caltenix.Web.Request.ReadParamsString("Tag", string.Empty);
            if (!string.IsNullOrEmpty(Tag))
            {
                ParamsHtml += " 标签：" + HttpUtility.HtmlEncode(Tag);
                FeedParams += "&Tag=" + HttpUtility.UrlEncode(Tag);
            }

            string Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
            if (!string.IsNullOrEmpty(Keyword))
            {
                ParamsHtml += " 关键字：" + HttpUtility.HtmlEncode(Keyword);
                FeedParams += "&Keyword=" + HttpUtility.UrlEncode(Keyword);
            }

            // 日期参数处理
            DateTime StartTime = DateTime.MinValue;
            DateTime EndTime = DateTime.MaxValue;

            int Year = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Year", string.Empty), 0, DateTime.Now.Year, default(int));
            int Month = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Month", string.Empty), 0, 12, default(int));
            int Day = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Day", string.Empty), 0, 31, default(int));

            string StartTimeFormatString = string.Empty; // 起始时间
            string EndTimeFormatString = string.Empty;   // 结束时间
            // Builds date strings for a whole year, month or day, e.g. Year 2020 and Month 2 with
            // no valid day give "2020-2-01" and "2020-2-29".
            if (Year > 0)
            {
                StartTimeFormatString += Year + "-";
                EndTimeFormatString += Year + "-";
                ParamsHtml += " 归档：" + Year + "年";
                FeedParams += "&Year=" + Year;
                if (Month > 0)
                {
                    StartTimeFormatString += Month + "-";
                    EndTimeFormatString += Month + "-";
                    ParamsHtml += Month + "月";
                    FeedParams += "&Month=" + Month;

                    // A day beyond the month's length, such as 31 for February, falls back to the
                    // whole month and is left out of the summary and feed parameters.
                    if (Day > 0 && Day <= DateTime.DaysInMonth(Year, Month))
                    {
                        StartTimeFormatString += Day + "";
                        EndTimeFormatString += Day + "";
                        ParamsHtml += Day + "日";
                        FeedParams += "&Day=" + Day;
                    }
                    else
                    {
                        StartTimeFormatString += "01";
                        EndTimeFormatString += DateTime.DaysInMonth(Year, Month);
                    }
                }
                else
                {
                    StartTimeFormatString += "01-01";
                    // With only a year, the range spans "Year-01-01" to "Year-12-31", since
                    // December always has 31 days.
                    EndTimeFormatString += "12-" + DateTime.DaysInMonth(Year, 12);
                }

                // The start is taken at midnight and the end at 23:59:59, so posts from the whole
                // last day are included.
                StartTime = DateTime.Parse(StartTimeFormatString + " 00:00:00");
                EndTime = DateTime.Parse(EndTimeFormatString + " 23:59:59");
            }

            if (!string.IsNullOrEmpty(ParamsHtml))
            {
                // Each summary fragment begins with a space, so only the leading one is removed.
                ParamsHtml = ParamsHtml.TrimStart(' ');
            }

            if (!string.IsNullOrEmpty(FeedParams))
            {
                FeedParams = FeedParams.TrimStart('&');
                // The leading "&" becomes "?", e.g. "&CategoryID=3&Tag=x" turns into
                // "?CategoryID=3&Tag=x".
                FeedParams = "?" + FeedParams;
            }

            // 获取数据
            Braletro.Article.BusinessRules.Article Br = new Braletro.Article.BusinessRules.Article();

            // The count and the page load pass identical filter arguments, so the pager's page
            // count matches the rows that can be loaded.
            this.Pager.RecordCount = Br.RecordCount(-1, this.MyBlogData.ID, CategoryID, PostType, (short)PostStateType.Public, true, StartTime, EndTime, Tag, Keyword);

            // 自定义页索引处理，当QS中存在有效参数时候，则以此值为初值
            int PageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(this.Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            // Only a positive index that differs from the pager's current one replaces it;
            // otherwise the pager keeps its own index.
            if (PageIndex > 0 && PageIndex != this.Pager.CurrentPageIndex)
            {
                this.Pager.CurrentPageIndex = PageIndex;
            }

            // The row offset comes from the 1-based page index, e.g. page 2 with a PageSize of 15
            // skips 15 rows.
            rpArticleList.DataSource = 
                Br.LoadDataSet(
                    -1, this.MyBlogData.ID, CategoryID, PostType, (short)PostStateType.Public, true, 
                    StartTime, EndTime, Tag, Keyword, 
                    (this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize, 
                    this.Pager.PageSize
                );

            rpArticleList.DataBind();
        }

        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drArticleData = ((DataRowView)e.Item.DataItem).Row;
                PostTime = (DateTime)drArticleData["PostTime"];
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                // An unnamed post gets a date-and-ID path, e.g. PostTime 2021-03-07 and ID 42 give
                // "2021/03/07/42" before the type folder and extension are added.
                if (PostFile == string.Empty)
                {
                    PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
                }

                // 类型对应文件夹在post.aspx/trackback.axpx/xmlrpc.aspx中验证
                PostFile = PostType + "/" + PostFile + this.ExtensionName;

                ShowExcerpt = true;
                PostBody = drArticleData["Excerpt"].ToString();
                // The excerpt is shown by default; an unprotected post with no excerpt shows the
                // full body if it is an Article, or generated HTML if it is Music.
                if (string.IsNullOrEmpty(PostBody) && string.IsNullOrEmpty(drArticleData["Password"].ToString()))
                {
                    // 文章类型
                    if (PostType == "Article")
                    {
                        PostBody = drArticleData["Body"].ToString();
                        ShowExcerpt = false;
                    }
                    else if (PostType == "Music")
                    {
                        PostBody = Braletro.Blog.PostType.Music.GetHtml(Braletro.Blog.PostType.Music.GetEntity(drArticleData["Body"].ToString()));
                    }
                }

                // 显示分类
                tmpCategory = brCategory.LoadData((int)drArticleData["CategoryID"]);
                // A category is linked by its Name only when the lookup finds one with a positive
                // ID; an ID of 0 or a missing category falls to the uncategorized link.
                if (tmpCategory != null && tmpCategory.ID > 0)
                {
                    CategoryHtml = "<a href='" + this.MyBloggerUrl + "/Category/" + tmpCategory.Name + "/ArticleList" + this.ExtensionName + "'>" + tmpCategory.DisplayName + "</a>";
                }
                else
                {
                    CategoryHtml = "<a href='" + this.MyBloggerUrl + "/Category/" + "ArticleList" + this.ExtensionName + "'>未分类</a>";
                }

                // 显示Tag
                if (!string.IsNullOrEmpty(drArticleData["Tag"].ToString()))
                {
                    TagHtml = string.Empty; // 清空原始数据
                    string[] TagList = drArticleData["Tag"].ToString().Split(new char[] { ',' });
                    for (int i = 0; i < TagList.Length; i++)
                    {
                        TagHtml += "<a href=\"" + this.MyBloggerUrl + "/Default" + this.ExtensionName + "?Tag=" + HttpUtility.UrlEncode(TagList[i]) + "\">" + HttpUtility.HtmlEncode(TagList[i]) + "</a>, ";
                    }

                    // Removes the ", " left after the last link, so tags "a,b" end as two links
                    // separated by a single comma.
                    TagHtml = TagHtml.TrimEnd(new char[] { ',', ' ' });

                    // Tag links point at this blogger's Default page, while the icon comes from
                    // the blog's skin folder under AppUrl.
                    TagHtml = "<br /><img src=\"" + this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }
                else
                {
                    TagHtml = string.Empty;
                }
            }
        }

        protected void LayoutLoad()
        {
            #region 显示模块配置
            Braletro.Public.BusinessRules.WebPart.Layout LayoutBr = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart Common = new Braletro.Public.Common.WebPart();
            // The blog's own layout is looked up under the Default page key; when it has none, the
            // layout stored for blog 0 under the ArticleList key is used.
            List<wpLayout> LayoutList = LayoutBr.LoadDataList(this.MyBlogData.ID, "Braletro.WebSite.Blogger.Default");

            // 尝试调取默认值
            if (LayoutList.Count < 1)
            {
                LayoutList = LayoutBr.LoadDataList(0, "Braletro.WebSite.Blogger.ArticleList");
            }

            // 页面加载
            foreach (wpLayout Layout in LayoutList)
            {
                // Only entries placed in "sidebar" are rendered; layouts for any other place are
                // skipped.
                switch (Layout.Place)
                {
                    // 侧栏
                    case "sidebar":
                        Common.LoadPageLayout(this, this.phSidebar, Layout.Layout);
                        break;
                }
            }
            #endregion
        }
    }
}
