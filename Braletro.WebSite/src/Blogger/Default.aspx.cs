/*
 * Renders a blog's post list, filtered by query parameters for category id or name, post type,
 * tag, keyword and a year/month/day archive. MyDataBind turns these parameters into a readable
 * filter line (ParamsHtml), a feed query string (FeedParams) and a date range. It then binds one
 * page of matching posts to rpArticleList, with the visibility level set by whether the viewer
 * owns the blog or is logged in. As each repeater row is created, rpArticleList_ItemCreated
 * overwrites the protected fields with that row's link, body, category link and tag links.
 * rpComment_ItemCreated shortens comment titles, and LayoutLoad fills the sidebar from the blog's
 * saved layout or from the shared default. Binding and layout run only on the first request, not
 * on postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.DataType;
using Convert = Caltenix.DataType.Convert;

using Braletro.Blog.Web.PageBase;
using Braletro.Article.BusinessRules;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Entity;

namespace Braletro.WebSite.Blogger
{
    public class Default : Braletro.Blog.Web.PageBase.Blogger
    {
        /// <summary>
        /// Shared by rpArticleList_ItemCreated for every row's category lookup; MyDataBind uses its
        /// own local instance instead.
        /// </summary>
        Category brCategory = new Category();

        /// <summary>
        /// These fields are overwritten for each row by rpArticleList_ItemCreated, so they always
        /// hold the values of the row most recently created.
        /// </summary>
        protected bool ShowExcerpt;
        protected DateTime PostTime;
        protected DataRow drArticleData;
        protected pbCategory tmpCategory;
        protected string CategoryHtml;
        protected string TagHtml;
        protected string ParamsHtml;
        protected string FeedParams;
        protected string PostFile;
        /// <summary>
        /// MyDataBind declares a local PostType that hides this field, so the field is set only per
        /// row in rpArticleList_ItemCreated.
        /// </summary>
        protected string PostType;
        protected string PostBody;
        protected string CommentTitle;
        protected string CommentFullTitle;

        protected HtmlForm MainForm;
        protected Repeater rpArticleList;
        protected PlaceHolder phSidebar;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                MyDataBind(true);
                LayoutLoad();
            }
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            //分类显示
            int CategoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
            // The category is looked up by name only when no positive id is given.
            if (CategoryID > 0 || !string.IsNullOrEmpty(CategoryName))
            {
                Category brCategory = new Category();
                pbCategory Category;
                if (CategoryID > 0)
                {
                    Category = brCategory.LoadData(CategoryID);
                }
                else
                {
                    Category = brCategory.LoadData(MyBlogData.ID, CategoryName);
                }
                // If no category is found, CategoryID keeps its incoming value, so a name that
                // matches nothing leaves it at -1 and the list is not filtered by category.
                if (Category != null)
                {
                    CategoryID = Category.ID;
                    ParamsHtml = ParamsHtml + " 分类：" + Category.DisplayName;
                    FeedParams = FeedParams + "&CategoryID=" + CategoryID;
                }
                Category = null;
                brCategory = null;
            }
            if (CategoryID == 0)
            {
                ParamsHtml = ParamsHtml + " 分类：未分类";
                FeedParams = FeedParams + "&CategoryID=0";
            }

            //类型显示
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            if (!string.IsNullOrEmpty(PostType))
            {
                // Each user value is HTML-encoded for the filter text and URL-encoded for the feed
                // query, so the same value is escaped differently for each use.
                ParamsHtml = ParamsHtml + " 类型：" + Server.HtmlEncode(PostType);
                FeedParams = FeedParams + "&PostType=" + Server.UrlEncode(PostType);
            }

            //标签显示
            string Tag = Caltenix.Web.Request.ReadParamsString("Tag", string.Empty);
            if (!string.IsNullOrEmpty(Tag))
            {
                ParamsHtml = ParamsHtml + " 标签：" + Server.HtmlEncode(Tag);
                FeedParams = FeedParams + "&Tag=" + Server.UrlEncode(Tag);
            }

            //关键字显示
            string Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
            if (!string.IsNullOrEmpty(Keyword))
            {
                ParamsHtml = ParamsHtml + " 关键字：" + Server.HtmlEncode(Keyword);
                FeedParams = FeedParams + "&Keyword=" + Server.UrlEncode(Keyword);
            }

            DateTime StartDate = DateTime.MinValue;
            DateTime EndDate = DateTime.MaxValue;
            // Year, Month and Day fall back to 0, meaning "not given", and are read within the
            // bounds passed here.
            int Year = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Year", string.Empty), 0, DateTime.Now.Year, 0);
            int Month = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Month", string.Empty), 0, 12, 0);
            int Day = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Day", string.Empty), 0, 31, 0);
            string strStartDate = string.Empty;
            string strEndDate = string.Empty;
            // A month is used only with a year, and a day only with a month. For example,
            // Year=2007 alone gives 2007-01-01 to 2007-12-31, and Year=2007, Month=2, Day=30 fails
            // the DaysInMonth check, so the range becomes the whole month, 2007-2-01 to 2007-2-28.
            if (Year > 0)
            {
                strStartDate = strStartDate + Year + "-";
                strEndDate = strEndDate + Year + "-";
                ParamsHtml = ParamsHtml + " 归档：" + Year + "年";
                FeedParams = FeedParams + "&Year=" + Year;

                if (Month > 0)
                {
                    strStartDate = strStartDate + Month + "-";
                    strEndDate = strEndDate + Month + "-";
                    ParamsHtml = ParamsHtml + Month + "月";
                    FeedParams = FeedParams + "&Month=" + Month;

                    if (Day > 0 && Day <= DateTime.DaysInMonth(Year, Month))
                    {
                        strStartDate = strStartDate + Day;
                        strEndDate = strEndDate + Day;
                        ParamsHtml = ParamsHtml + Day + "日";
                        FeedParams = FeedParams + "&Day=" + Day;
                    }
                    else
                    {
                        strStartDate = strStartDate + "01";
                        strEndDate = strEndDate + DateTime.DaysInMonth(Year, Month);
                    }
                }
                else
                {
                    strStartDate = strStartDate + "01-01";
                    strEndDate = strEndDate + "12-" + DateTime.DaysInMonth(Year, 12);
                }

                // The range covers whole days, from midnight at the start to 23:59:59 at the end.
                StartDate = DateTime.Parse(strStartDate + " 00:00:00");
                EndDate = DateTime.Parse(strEndDate + " 23:59:59");
            }

            if (!string.IsNullOrEmpty(ParamsHtml))
            {
                ParamsHtml = ParamsHtml.TrimStart(' ');
            }
            // Leading separators are stripped and a "?" is prepended, e.g. "&CategoryID=0&Tag=x"
            // becomes "?CategoryID=0&Tag=x".
            if (!string.IsNullOrEmpty(FeedParams))
            {
                FeedParams = FeedParams.TrimStart('&');
                FeedParams = "?" + FeedParams;
            }
            Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();

            // The level passed to LoadDataSet is 6 for the blog owner, 2 for another logged-in
            // member and 1 for anyone else.
            short postState = 1;
            if (IsBlogOwnerMember)
            {
                postState = 6;
            }
            else
            {
                if (IsLogin)
                {
                    postState = 2;
                }
            }
            
            int PostPerPage = MyBlogData.PostPerPage;
            // A blog setting below 1 falls back to 10 posts per page.
            if (PostPerPage < 1)
            {
                PostPerPage = 10;
            }

            rpArticleList.DataSource = brArticle.LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, postState
                , true, StartDate, EndDate, Tag, Keyword, 0, PostPerPage);
            rpArticleList.DataBind();
        }

        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header and footer items, and for those items the fields keep
            // their previous values.
            if (e.Item.DataItem != null)
            {
                drArticleData = ((DataRowView)e.Item.DataItem).Row;

                PostTime = (DateTime)drArticleData["PostTime"];
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                // Posts without a Name are addressed by date and ID. For example, an Article with
                // ID 42 posted on 5 March 2007 becomes "Article/2007/03/05/42" plus ExtensionName.
                if (PostFile == string.Empty)
                {
                    PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
                }
                PostFile = PostType + "/" + PostFile + ExtensionName;

                ShowExcerpt = true;
                PostBody = drArticleData["Excerpt"].ToString();
                // The full body replaces the excerpt only when there is no excerpt and no
                // password. Articles show their raw body with ShowExcerpt false, Music posts get
                // generated player HTML with ShowExcerpt still true, and other types keep an empty
                // body.
                if (string.IsNullOrEmpty(PostBody) && string.IsNullOrEmpty(drArticleData["Password"].ToString()))
                {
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

                tmpCategory = brCategory.LoadData((int)drArticleData["CategoryID"]);
                // Categories that are not found or have an ID of 0 or less link to the
                // uncategorized list; the URL uses Name while the link text uses DisplayName.
                if (tmpCategory !=null && tmpCategory.ID> 0)
                {
                    CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/" + tmpCategory.Name + "/ArticleList" + ExtensionName + "'>" + tmpCategory.DisplayName + "</a>";
                }
                else
                {
                    CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/ArticleList" + ExtensionName + "'>未分类</a>";
                }

                if (!string.IsNullOrEmpty(drArticleData["Tag"].ToString()))
                {
                    TagHtml = string.Empty;
                    // Tags are stored comma-separated, and each becomes a link back to this page
                    // filtered by that tag. For example, "a,b" gives two links joined by ", ", and
                    // the trailing ", " is trimmed.
                    string[] Tags = drArticleData["Tag"].ToString().Split(',');
                    for (int i = 0; i < Tags.Length; i = i + 1)
                    {
                        TagHtml = TagHtml + "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "?Tag=" + System.Web.HttpUtility.UrlEncode(Tags[i]) + "\">" + System.Web.HttpUtility.HtmlEncode(Tags[i]) + "</a>, ";
                    }
                    TagHtml = TagHtml.TrimEnd(',', ' ');
                    TagHtml = "<br /><img src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }
                else
                {
                    TagHtml = string.Empty;

                }
            }
        }

        //最新评论模块显示加工
        protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                CommentFullTitle = ((DataRowView)e.Item.DataItem).Row["Title"].ToString();
                // Titles longer than 12 characters are cut to 12 plus "...", and the full text
                // stays in CommentFullTitle.
                if (CommentFullTitle.Length > 12)
                {
                    CommentTitle = CommentFullTitle.Substring(0, 12) + "...";
                }
                else
                {
                    CommentTitle = CommentFullTitle;
                }
            }
        }

        protected void LayoutLoad()
        {
            Braletro.Public.BusinessRules.WebPart.Layout brPWLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart WPCommon = new Braletro.Public.Common.WebPart();
            // Layouts are looked up for this blog under this page's key, and if there are none,
            // the set stored under blog ID 0 is used.
            System.Collections.Generic.List<wpLayout> ColLayout = brPWLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
            if (ColLayout.Count<1)
            {
                ColLayout = brPWLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            }
            foreach (wpLayout PWLayout in ColLayout)
            {
                // Only the "sidebar" place is loaded, into phSidebar; any other place in the
                // layout list is skipped.
                switch (PWLayout.Place)
                {
                    case "sidebar":
                        WPCommon.LoadPageLayout(this, phSidebar, PWLayout.Layout);
                        break;
                }
            }
        }
    }
}
