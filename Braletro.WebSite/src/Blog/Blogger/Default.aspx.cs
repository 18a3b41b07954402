/*
 * Renders a blog's front page: the newest posts, filtered by the category, post type, tag, keyword
 * and archive date taken from the request, plus sidebar web parts from a stored layout. On the
 * first request MyDataBind reads the filters, builds the caption ParamsHtml and the feed query
 * FeedParams, and binds the post repeater. For each bound row, rpArticleList_ItemCreated fills the
 * protected fields with that post's link, body, category link and tag links, so each row
 * overwrites the previous row's values. LayoutLoad then loads this blog's layout for the page, or
 * the shared one when the blog has none, and places the sidebar parts.
 */
using System;
using System.Data;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Article.Common;
using Caltenix.DataType;
using Caltenix.Web;
using System.Web.UI.WebControls;

namespace Braletro.WebSite.Blog.Blogger
{
    public partial class Default : Braletro.Blog.Web.PageBase.Blogger
    {
        #region 变量
        /// <summary>
        /// Shared by every rpArticleList_ItemCreated call to look up each post's category;
        /// MyDataBind uses its own local instance.
        /// </summary>
        Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();

        /// <summary>
        /// These fields hold values for the row being created only; each data-bound row replaces
        /// them.
        /// </summary>
        protected DateTime PostTime;
        protected DataRow drArticleData;
        protected pbCategory tmpCategory;
        protected string CategoryHtml;
        protected string TagHtml;
        /// <summary>
        /// Caption and feed query start unset and are built in MyDataBind by appending one part per
        /// filter.
        /// </summary>
        protected string ParamsHtml;
        protected string FeedParams;

        protected string PostFile;
        protected string PostType;
        protected string PostBody;

        protected string CommentTitle;
        protected string CommentFullTitle;
        #endregion

        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            // Posts and layout are built only on the first request.
            if (IsPostBack == false)
            {
                MyDataBind(true);
                LayoutLoad();
            }
        }
        #endregion

        #region 方法
        #region MyDataBind
        protected void MyDataBind(bool ReloadRecordCount)
        {
            #region 变量
            string MyStartValue;
            string MyStopValue;

            // The default -1 leaves the category caption empty; an explicit 0 marks posts with no
            // category, and a positive value names one category.
            int MyCategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);//分类ID
            string MyCategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);//分类名称
            string MyPostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);//日志类型
            string MyTag = Caltenix.Web.Request.ReadParamsString("Tag", string.Empty);//Tag
            string MyKeyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);//关键字

            DateTime MyStartTime = DateTime.MinValue;
            DateTime MyStopTime = DateTime.MaxValue;
            // Year is limited to the current year, month to 12 and day to 31, each falling back to
            // 0, which is treated as not given.
            int MyYear = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Year", string.Empty), 0, DateTime.Now.Year, 0);
            int MyMonth = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Month", string.Empty), 0, 12, 0);
            int MyDay = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Day", string.Empty), 0, 31, 0);
            #endregion

            #region 分类参数显示
            // An id takes priority over a name, and a name is looked up within this blog; when a
            // category is found, its real id replaces MyCategoryID, so a name lookup also filters
            // by id.
            if (MyCategoryID > 0 || string.IsNullOrEmpty(MyCategoryName) == false)
            {
                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
                pbCategory CategoryData;
                if (MyCategoryID > 0)
                {
                    CategoryData = brCategory.LoadData(MyCategoryID);
                }
                else
                {
                    CategoryData = brCategory.LoadData(MyBlogData.ID, MyCategoryName);
                }
                if (CategoryData != null)
                {
                    MyCategoryID = CategoryData.ID;
                    ParamsHtml += " 分类：" + CategoryData.DisplayName;
                    FeedParams += "&CategoryID=" + MyCategoryID;
                }
                CategoryData = null;
                brCategory = null;
            }
            // Reached for CategoryID=0, or when a lookup returns a category whose id is 0.
            if (MyCategoryID == 0)
            {
                ParamsHtml += " 分类：未分类";
                FeedParams += "&CategoryID=0";
            }
            #endregion

            #region 日志类型显示
            // Request text is HTML-encoded for the caption and URL-encoded for the feed query.
            if (string.IsNullOrEmpty(MyPostType) == false)
            {
                ParamsHtml += " 类型：" + System.Web.HttpUtility.HtmlEncode(MyPostType);
                FeedParams += "&PostType=" + System.Web.HttpUtility.UrlEncode(MyPostType);
            }
            #endregion

            #region Tag参数显示
            if (string.IsNullOrEmpty(MyTag) == false)
            {
                ParamsHtml += " 标签：" + System.Web.HttpUtility.HtmlEncode(MyTag);
                FeedParams += "&Tag=" + System.Web.HttpUtility.UrlEncode(MyTag);
            }
            #endregion

            #region 关键字参数显示
            if (string.IsNullOrEmpty(MyKeyword) == false)
            {
                ParamsHtml += " 关键字：" + System.Web.HttpUtility.HtmlEncode(MyKeyword);
                FeedParams += "&Keyword=" + System.Web.HttpUtility.UrlEncode(MyKeyword);
            }
            #endregion

            #region 时间段参数显示
            // Month counts only when the year is given, and day only when the month is given; the
            // range covers whole days, from 00:00:00 to 23:59:59.
            if (MyYear > 0)
            {
                MyStartValue = MyYear + "-";
                MyStopValue = MyYear + "-";

                ParamsHtml += "归档：" + MyYear + "年";
                FeedParams += "&Year=" + MyYear;
                if (MyMonth > 0)
                {
                    MyStartValue += MyMonth + "-";
                    MyStopValue += MyMonth + "-";
                    ParamsHtml += MyMonth + "月";
                    FeedParams += "&Month=" + MyMonth;
                    // Clamps the day to the month's length: Day 31 with Month 4 becomes 30.
                    if (MyDay > DateTime.DaysInMonth(MyYear, MyMonth))
                    {
                        MyDay = DateTime.DaysInMonth(MyYear, MyMonth);
                    }
                    if (MyDay > 0)
                    {
                        MyStartValue += MyDay;
                        MyStopValue += MyDay;
                        ParamsHtml += MyDay + "日";
                        FeedParams += "&Day=" + MyDay;
                    }
                    else
                    {
                        // A month without a day spans the whole month: Year Y with Month 4 gives
                        // Y-4-01 to Y-4-30.
                        MyStartValue += "01";
                        MyStopValue += DateTime.DaysInMonth(MyYear, MyMonth);
                    }
                }
                else
                {
                    // A year alone spans Y-01-01 to Y-12-31.
                    MyStartValue += "01-01";
                    MyStopValue += "12-" + DateTime.DaysInMonth(MyYear, 12);
                }
                // Without a year, the range stays from DateTime.MinValue to DateTime.MaxValue.
                MyStartTime = DateTime.Parse(MyStartValue + " 00:00:00");
                MyStopTime = DateTime.Parse(MyStopValue + " 23:59:59");
            }
            #endregion

            if (string.IsNullOrEmpty(ParamsHtml) == false)
            {
                // Drops the leading space carried by the first caption part.
                ParamsHtml = ParamsHtml.TrimStart(' ');
            }
            // Turns the appended parts into a query string: category 5 plus tag x gives
            // ?CategoryID=5&Tag=x.
            if(string.IsNullOrEmpty(FeedParams) == false)
            {
                FeedParams = FeedParams.TrimStart('&');
                FeedParams = "?" + FeedParams;
            }

            Braletro.Blog.Article.BusinessRules.Article arReader = new Braletro.Blog.Article.BusinessRules.Article();

            // The post state passed to the query depends on the viewer: 6 for the blog's owner, 2
            // for other logged-in members, and 1 otherwise.
            short PostStateValue = 1;
            if (IsBlogOwnerMember)
            {
                PostStateValue = 6;
            }
            else if (IsLogin)
            {
                PostStateValue = 2;
            }

            // A PostPerPage below 1 falls back to 10 rows.
            int PageRowCount = MyBlogData.PostPerPage;
            if (PageRowCount < 1)
            {
                PageRowCount = 10;
            }

            // Loads one page of posts from offset 0, using the filters and the date range computed
            // above.
            rpArticleList.DataSource = arReader.LoadDataSet(-1, MyBlogData.ID, MyCategoryID, MyPostType, PostStateValue, true, MyStartTime, MyStopTime, MyTag, MyKeyword, 0, PageRowCount);
            rpArticleList.DataBind();
        }
        #endregion

        #region rpArticleList_ItemCreated
        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only while rows are created from bound data; rows rebuilt without
            // data have none and are skipped.
            if (e.Item.DataItem != null)
            {
                drArticleData = ((DataRowView)e.Item.DataItem).Row;

                PostTime = (DateTime)drArticleData["PostTime"];

                #region 取日志URL
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                // A post without a name gets a date path: ID 42 and no name becomes
                // PostType/yyyy/MM/dd/42 plus ExtensionName, with the date parts taken from
                // PostTime.
                if (PostFile == string.Empty)
                {
                    PostFile = PostTime.ToString("yyyy") + "/" +
                               PostTime.ToString("MM") + "/" +
                               PostTime.ToString("dd") + "/" +
                               drArticleData["ID"].ToString();
                }
                PostFile = PostType + "/" + PostFile + ExtensionName;
                #endregion

                #region 取日志内容
                // Posts marked to show an excerpt, and any post with a password, show the excerpt
                // in the list instead of the body.
                if ((bool)drArticleData["ShowExcerpt"] || string.IsNullOrEmpty(drArticleData["Password"].ToString()) == false)
                {
                    PostBody = drArticleData["Excerpt"].ToString();
                }
                else
                {
                    PostBody = drArticleData["Body"].ToString();

                    #region 根据日志类型表达式重置日志内容
                    // Music bodies are turned into HTML through the Music post type's entity;
                    // other types keep the stored body.
                    if (drArticleData["PostType"].ToString() == "Music")
                        PostBody = Braletro.Blog.PostType.Music.GetHtml(Braletro.Blog.PostType.Music.GetEntity(PostBody));
                    #endregion
                }
                #endregion

                #region 生成分类HTML
                tmpCategory = brCategory.LoadData((int)drArticleData["CategoryID"]);
                // A missing category, or one with id 0, links to the shared no-category page.
                if (tmpCategory != null && tmpCategory.ID > 0)
                {
                    CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/" + tmpCategory.Name + "/Default" + ExtensionName + "'>" + tmpCategory.DisplayName + "</a>";
                }
                else
                {
                    CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/Default" + ExtensionName + "'>未分类</a>";
                }
                #endregion

                #region 生成Tag HTML
                if (string.IsNullOrEmpty(drArticleData["Tag"].ToString()) == false)
                {
                    TagHtml = string.Empty;
                    // Tags are stored comma-separated; each becomes a link back to this page
                    // filtered by that tag, with its text HTML-encoded and its query value
                    // URL-encoded.
                    String[] MyTagArr = drArticleData["Tag"].ToString().Split(',');
                    for (int i = 0; i < MyTagArr.Length; i++)
                    {
                        TagHtml += "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "?Tag=" + System.Web.HttpUtility.UrlEncode(MyTagArr[i]) + "\">" + System.Web.HttpUtility.HtmlEncode(MyTagArr[i]) + "</a>, ";
                    }
                    // Removes the comma and space left after the last link.
                    TagHtml = TagHtml.TrimEnd(',', ' ');
                    TagHtml = "<br /><img src=\"" + BlogUrl + "/Skins/" + SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }
                else
                {
                    // Reset so that a post without tags does not show the previous row's tags.
                    TagHtml = string.Empty;
                }
                #endregion
            }
        }
        #endregion

        #region rpComment_ItemCreated
        protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                CommentFullTitle = ((DataRowView)e.Item.DataItem).Row["Title"].ToString();

                // Titles over 12 characters are cut: a 15-character title shows its first 12
                // characters plus an ellipsis, while CommentFullTitle keeps the whole text.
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
        #endregion

        protected void LayoutLoad()
        {
            Braletro.Public.BusinessRules.WebPart.Layout MyLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart MyWebPart = new Braletro.Public.Common.WebPart();

            // Layouts are looked up by blog ID and this page's type name; when the blog has none,
            // the set stored under ID 0 is used.
            System.Collections.Generic.List<Braletro.Public.Entity.wpLayout> MyDataList = MyLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blog.Blogger.Default");
            if (MyDataList.Count < 1)
            {
                MyDataList = MyLayout.LoadDataList(0, "Braletro.WebSite.Blog.Blogger.Default");
            }
            System.Collections.Generic.List<Braletro.Public.Entity.wpLayout>.Enumerator MyDataEnum = MyDataList.GetEnumerator();
            while (MyDataEnum.MoveNext())
            {
                Braletro.Public.Entity.wpLayout Model = MyDataEnum.Current;
                // Only the sidebar place is handled; layouts for other places are read but not
                // loaded.
                switch (Model.Place)
                {
                    case "sidebar":
                        MyWebPart.LoadPageLayout(this, phSidebar, Model.Layout);
                        break;
                }
            }
        }
        #endregion
    }
}
