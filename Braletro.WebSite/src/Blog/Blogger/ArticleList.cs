/*
 * Renders a blog's paged list of posts, narrowed by category, post type, tag, keyword and an
 * archive year, month or day read from the request. On the first request Page_Load sizes the
 * pager. MyDataBind then turns the request parameters into a filter label, a feed query string and
 * a time range, counts the matching posts and loads one page of rows. LayoutLoad fills the
 * sidebar. While the repeater binds, rpArticleList_ItemCreated rewrites the shared protected
 * fields for each row, so the item template can read that row's link, body, category and tags.
 */
namespace Braletro.WebSite.Blog.Blogger
{
    #region using namespaces

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Caltenix.DataType;
    using Caltenix.Web;

    using Wuqi.Webdiyer;

    using Braletro.Common;
    using Braletro.Public.Entity;
    using Braletro.Public.BusinessRules;
    using Braletro.Public.BusinessRules.WebPart;
    using Braletro.Public.Common;
    using Braletro.Blog.PostType;
    using Braletro.Blog.Article.BusinessRules;
    using Braletro.Blog.Web.PageBase;

    using Convert = Caltenix.DataType.Convert;

    #endregion

    public class ArticleList : Braletro.Blog.Web.PageBase.Blogger
    {
        #region 变量定义

        /// <summary>
        /// Per-item values: rpArticleList_ItemCreated overwrites PostTime through TagHtml for each
        /// row, so they only describe the row currently being created.
        /// </summary>
        protected DateTime PostTime;
        protected DataRow drArticleData;
        protected pbCategory tmpCategory;
        protected string CategoryHtml;
        protected string TagHtml;
        /// <summary>
        /// Built by MyDataBind: ParamsHtml is the readable description of the active filters, and
        /// FeedParams holds the same filters as a query string that starts with '?' or stays unset.
        /// </summary>
        protected string ParamsHtml;
        protected string FeedParams;
        protected string PostFile;
        protected string PostType;
        protected string PostBody;
        protected HtmlForm MainForm;
        protected Repeater rpArticleList;
        protected AspNetPager Pager;
        protected PlaceHolder phSidebar;

        /// <summary>
        /// Reused by rpArticleList_ItemCreated for every row's category lookup; MyDataBind declares
        /// its own local of the same name.
        /// </summary>
        private Category brCategory = new Category();

        #endregion

        #region 事件处理

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding and layout loading happen only on the first request; postbacks do not rebind
            // here.
            if (!IsPostBack)
            {
                // A PostPerPage of zero or less leaves the pager's own page size in place.
                if (MyBlogData.PostPerPage > 0)
                {
                    Pager.PageSize = MyBlogData.PostPerPage;
                }

                MyDataBind();

                LayoutLoad();
            }
        }

        protected void MyDataBind()
        {
            #region 筛选

            // A positive CategoryID is used ahead of CategoryName; when a lookup succeeds,
            // CategoryID becomes the found ID, so the later queries filter by ID even when only a
            // name was given.
            int CategoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
            if (CategoryID > 0 || !string.IsNullOrEmpty(CategoryName))
            {
                Category brCategory = new Category();
                pbCategory tmpEntity
                    = CategoryID > 0 ? brCategory.LoadData(CategoryID)
                    : brCategory.LoadData(MyBlogData.ID, CategoryName);
                if (tmpEntity != null)
                {
                    CategoryID = tmpEntity.ID;

                    ParamsHtml += " 分类：" + tmpEntity.DisplayName;

                    FeedParams += "&CategoryID=" + CategoryID;
                }
                tmpEntity = null;
                brCategory = null;
            }
            // Zero selects posts without a category; it is tested after the lookup, which may
            // already have replaced the value.
            if (CategoryID == 0)
            {
                ParamsHtml += " 分类：未分类";

                FeedParams += "&CategoryID=0";
            }

            // This local hides the PostType field; the queries below use the request value, while
            // the field is set per row later.
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            if (!string.IsNullOrEmpty(PostType))
            {
                // Each value is HTML-encoded for the label and URL-encoded for the feed query.
                ParamsHtml += " 类型：" + System.Web.HttpUtility.HtmlEncode(PostType);

                FeedParams += "&PostType=" + System.Web.HttpUtility.UrlEncode(PostType);
            }

            string Tag = Caltenix.Web.Request.ReadParamsString("Tag", string.Empty);
            if (!string.IsNullOrEmpty(Tag))
            {
                ParamsHtml += " 标签：" + System.Web.HttpUtility.HtmlEncode(Tag);

                FeedParams += "&Tag=" + System.Web.HttpUtility.UrlEncode(Tag);
            }

            string Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
            if (!string.IsNullOrEmpty(Keyword))
            {
                ParamsHtml += " 关键字：" + System.Web.HttpUtility.HtmlEncode(Keyword);

                FeedParams += "&Keyword=" + System.Web.HttpUtility.UrlEncode(Keyword);
            }

            DateTime MinPostTime = DateTime.MinValue;
            DateTime MaxPostTime = DateTime.MaxValue;
            // Year, Month and Day only filter when above zero; Month is used only with a Year, and
            // Day only with a Month.
            int Year = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Year", string.Empty), 0, DateTime.Now.Year, 0);
            int Month = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Month", string.Empty), 0, 12, 0);
            int Day = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Day", string.Empty), 0, 31, 0);
            string CurrentMaxDate = string.Empty;
            string CurrentMinDate = string.Empty;
            if (Year > 0)
            {
                CurrentMinDate += Year + "-";
                CurrentMaxDate += Year + "-";

                ParamsHtml += "归档：" + Year + "年";

                FeedParams += "&Year=" + Year;

                if (Month > 0)
                {
                    CurrentMinDate += Month + "-";
                    CurrentMaxDate += Month + "-";

                    ParamsHtml += Month + "月";

                    FeedParams += "&Month=" + Month;

                    // An impossible day for the month is dropped and the whole month is used. For
                    // example, Month 4 with Day 31 fails because April has 30 days, so the range
                    // runs from day 01 to day 30 and Day is left out of the label and the feed.
                    if (Day > 0 && Day <= DateTime.DaysInMonth(Year, Month))
                    {
                        CurrentMinDate += Day;
                        CurrentMaxDate += Day;

                        ParamsHtml += Day + "日";

                        FeedParams += "&Day=" + Day;
                    }
                    else
                    {
                        CurrentMinDate += "01";
                        CurrentMaxDate += DateTime.DaysInMonth(Year, Month);
                    }
                }
                else
                {
                    // Year only: the range covers January 1 to December 31.
                    CurrentMinDate += "01-01";
                    CurrentMaxDate += "12-" + DateTime.DaysInMonth(Year, 12);
                }

                // The strings look like 'Y-4-01'; the minimum takes the start of its day and the
                // maximum the last second of its day, so posts on the final day are included.
                MinPostTime = DateTime.Parse(CurrentMinDate + " 00:00:00");
                MaxPostTime = DateTime.Parse(CurrentMaxDate + " 23:59:59");
            }

            // Every label except the archive one is added with a leading space, so trimming
            // removes the gap before the first label.
            if (!string.IsNullOrEmpty(ParamsHtml))
            {
                ParamsHtml = ParamsHtml.TrimStart(' ');
            }

            // For example '&Tag=x&Year=…' becomes '?Tag=x&Year=…'; with no filters nothing was
            // appended, and no '?' is added.
            if (!string.IsNullOrEmpty(FeedParams))
            {
                FeedParams = FeedParams.TrimStart('&');
                FeedParams = "?" + FeedParams;
            }

            #endregion

            #region 绑定

            Article brArticle = new Article();

            // The count and the page query take the same filter arguments, so the pager's page
            // count matches the rows returned.
            Pager.RecordCount = brArticle.RecordCount(-1, MyBlogData.ID, CategoryID, PostType, 1, true, MinPostTime, MaxPostTime, Tag, Keyword);

            //获取当前页面
            int CurrentPageIndex = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);

            //设置当前页
            if (CurrentPageIndex > 0 && CurrentPageIndex != Pager.CurrentPageIndex)
            {
                // The page index comes from the URL parameter the pager itself uses; only a
                // positive value that differs is applied, before the offset below is computed.
                Pager.CurrentPageIndex = CurrentPageIndex;
            }

            // The offset is (page - 1) * size: page 3 with 10 per page skips 20 rows and takes 10.
            rpArticleList.DataSource = brArticle.LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, 1, true, MinPostTime, MaxPostTime, Tag, Keyword, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpArticleList.DataBind();

            #endregion
        }

        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items, and items rebuilt on postback, carry no
            // DataItem, so nothing is computed for them.
            if (e.Item.DataItem != null)
            {
                drArticleData = ((DataRowView)e.Item.DataItem).Row;

                PostTime = (DateTime)drArticleData["PostTime"];

                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                // A post without a Name gets a path from its PostTime and ID, such as
                // yyyy/MM/dd/42 for ID 42. Either form is then prefixed with the post type and
                // suffixed with ExtensionName, as in Music/yyyy/MM/dd/42 plus the extension.
                if (PostFile == string.Empty)
                {
                    PostFile = PostTime.ToString("yyyy")
                        + "/" + PostTime.ToString("MM")
                        + "/" + PostTime.ToString("dd")
                        + "/" + drArticleData["ID"].ToString();
                }
                PostFile = PostType + "/" + PostFile + ExtensionName;

                // A post with a password, or one set to show an excerpt, displays only its Excerpt
                // and never its Body.
                if ((bool)drArticleData["ShowExcerpt"] || !string.IsNullOrEmpty(drArticleData["Password"].ToString()))
                {
                    PostBody = drArticleData["Excerpt"].ToString();
                }
                else
                {
                    PostBody = drArticleData["Body"].ToString();
                    #region 格式化Music
                    // Music bodies are passed through Music.GetEntity and Music.GetHtml before
                    // display; other types show Body as stored.
                    if (drArticleData["PostType"].ToString() == "Music")
                    {
                        PostBody = Music.GetHtml(Music.GetEntity(PostBody));
                    }
                    #endregion
                }

                #region 绑定分类

                tmpCategory = brCategory.LoadData((int)drArticleData["CategoryID"]);

                // A missing category, or one whose ID is zero or less, links to the uncategorized
                // list.
                if (tmpCategory != null && tmpCategory.ID > 0)
                {
                    CategoryHtml = "<a href='" + MyBloggerUrl
                        + "/Category/" + tmpCategory.Name
                        + "/Default" + ExtensionName + "'>"
                        + tmpCategory.DisplayName + "</a>";
                }
                else
                {
                    CategoryHtml = "<a href='" + MyBloggerUrl
                        + "/Category/Default" + ExtensionName + "'>"
                        + "未分类" + "</a>";
                }
                #endregion

                #region 绑定标签
                // Tags are comma-separated; each becomes a link to this list filtered by that tag,
                // with the query URL-encoded and the text HTML-encoded.
                if (!string.IsNullOrEmpty(drArticleData["Tag"].ToString()))
                {
                    TagHtml = string.Empty;
                    string[] arrTag = drArticleData["Tag"].ToString().Split(',');
                    for (int i = 0; i < arrTag.Length; i++)
                    {
                        TagHtml += "<a href=\"" + MyBloggerUrl
                            + "/Default" + ExtensionName
                            + "?Tag=" + System.Web.HttpUtility.UrlEncode(arrTag[i]) + "\">"
                            + System.Web.HttpUtility.HtmlEncode(arrTag[i]) + "</a>" + ", ";
                    }
                    // Removes the ', ' left after the last link before the icon and heading are
                    // put in front.
                    TagHtml = TagHtml.TrimEnd(',', ' ');
                    TagHtml = "<br /><img src=\"" + BlogUrl + "/Skins/" + SkinInfo.SkinPath
                        + "/icon_tag.gif\" /><strong>Tags:</strong> "
                        + TagHtml;
                }
                else
                {
                    // Reset so a row without tags does not show the previous row's tags.
                    TagHtml = string.Empty;
                }
                #endregion
            }
        }

        #endregion

        #region 自定义事件

        /// <summary>
        /// 工具栏初始化
        /// </summary>
        protected void LayoutLoad()
        {
            Layout brLayout = new Layout();
            WebPart objWebPart = new WebPart();

            // Layouts stored for this blog under the Default page key are used first; if there are
            // none, the entries stored with ID 0 under the ArticleList key are used instead.
            List<wpLayout> listLayoutData = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blog.Blogger.Default");
            if (listLayoutData.Count < 1)
            {
                listLayoutData = brLayout.LoadDataList(0, "Braletro.WebSite.Blog.Blogger.ArticleList");
            }
            foreach (wpLayout objLayout in listLayoutData)
            {
                // Only the sidebar place is rendered; layouts for any other place are skipped.
                switch (objLayout.Place)
                {
                    case "sidebar":
                        objWebPart.LoadPageLayout(this, phSidebar, objLayout.Layout);
                        break;
                }
            }
        }

        #endregion
    }
}
