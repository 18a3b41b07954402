/*
 * Shows a blog's own post list, filtered by category, post type, tag, keyword and an archive date
 * range, all read from request parameters, one page at a time. MyDataBind builds a readable
 * summary of the filters in ParamsHtml and a query string for the feed link in FeedParams. It then
 * runs the same filters through the article rules for the record count and for the current page of
 * rows. rpArticleList_ItemCreated fills per-row fields such as the post link, body or excerpt,
 * category link and tag links, and LayoutLoad places the blog's sidebar web parts. MyDataBind and
 * LayoutLoad run only on the first request, not on postback.
 */
#region 引用命名
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Entity;
using Braletro.Public.Common;
using Braletro.Article.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.PostType;
#endregion

namespace Braletro.WebSite.Blogger
{
 public class ArticleList : Braletro.Blog.Web.PageBase.Blogger
 {
  #region 成员变量
  /// <summary>
  /// Reused for the category lookup of every row in rpArticleList_ItemCreated.
  /// </summary>
  private Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
  #endregion

  #region 控件变量
  protected HtmlForm MainForm;
  protected Repeater rpArticleList;
  protected Wuqi.Webdiyer.AspNetPager Pager;
  protected PlaceHolder phSidebar;
  #endregion

  #region 实体变量
  protected bool ShowExcerpt;
  protected DateTime PostTime;
  protected DataRow drArticleData;
  protected pbCategory tmpCategory;
  #endregion

  #region 变量
  protected String CategoryHtml;
  protected String TagHtml;
  /// <summary>
  /// ParamsHtml and FeedParams start null and are only appended to in MyDataBind.
  /// </summary>
  protected String ParamsHtml;
  protected String FeedParams;
  protected String PostFile;
  protected String PostType;
  protected String PostBody;
  #endregion

  #region 页面载入
  protected void Page_Load(object sender, EventArgs e)
  {
   if (!IsPostBack)
   {
    // 分页
    if (MyBlogData.PostPerPage > 0)
    {
     // Page size is set before MyDataBind because the row offset there is computed from it; a blog
     // with PostPerPage 0 or less keeps the pager's own size.
     Pager.PageSize = MyBlogData.PostPerPage;
    }
    MyDataBind();
    LayoutLoad();
   }
  }
  #endregion

  #region 绑定数据
  protected void MyDataBind()
  {
   Int32 n = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", String.Empty), -1, Int32.MaxValue, -1);
   String strCategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", String.Empty);
   // 分类
   if (n > 0 || !String.IsNullOrEmpty(strCategoryName))
   {
    Braletro.Public.BusinessRules.Category bcCategory = new Braletro.Public.BusinessRules.Category();
    pbCategory CategoryEntity;
    // A positive CategoryID is tried first; a CategoryName is looked up within this blog only when
    // no positive ID was given.
    if (n > 0)
    {
     CategoryEntity = bcCategory.LoadData(n);
    }
    else
    {
     CategoryEntity = bcCategory.LoadData(MyBlogData.ID, strCategoryName);
    }
    // When the category is found, n becomes its real ID for the queries below; when it is not, n
    // keeps the requested value and nothing is added to the summary or feed.
    if (CategoryEntity != null)
    {
     n = CategoryEntity.ID;
     ParamsHtml += " 分类：" + CategoryEntity.DisplayName;
     FeedParams += "&CategoryID=" + n;
    }
    CategoryEntity = null;
    bcCategory = null;
   }
   // An n of 0 selects uncategorized posts and is shown and forwarded that way.
   if (n == 0)
   {
    ParamsHtml += " 分类：未分类";
    FeedParams += "&CategoryID=0";
   }
   // 类型
   String strPostType = Caltenix.Web.Request.ReadParamsString("PostType", String.Empty);
   if (!String.IsNullOrEmpty(strPostType))
   {
    // User input is HTML-encoded for the summary and URL-encoded for the feed query.
    ParamsHtml += " 类型：" + System.Web.HttpUtility.HtmlEncode(strPostType);
    FeedParams += "&PostType=" + System.Web.HttpUtility.UrlEncode(strPostType);
   }
   // 标签
   String strTag = Caltenix.Web.Request.ReadParamsString("Tag", String.Empty);
   if (!String.IsNullOrEmpty(strTag))
   {
    ParamsHtml += " 标签：" + System.Web.HttpUtility.HtmlEncode(strTag);
    FeedParams += "&Tag=" + System.Web.HttpUtility.UrlEncode(strTag);
   }
   // 搜索关键字
   String strKeyword = Caltenix.Web.Request.ReadParamsString("Keyword", String.Empty);
   if (!String.IsNullOrEmpty(strKeyword))
   {
    ParamsHtml += " 关键字：" + System.Web.HttpUtility.HtmlEncode(strKeyword);
    FeedParams += "&Keyword=" + System.Web.HttpUtility.UrlEncode(strKeyword);
   }
   // 日期
   DateTime dtBeginPostTime = DateTime.MinValue;
   // Without a year the range stays DateTime.MinValue to DateTime.MaxValue, so no date filter
   // applies.
   DateTime dtEndPostTime = DateTime.MaxValue;
   Int32 dtYear = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Year", String.Empty), 0, DateTime.Now.Year, 0);
   Int32 dtMonth = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Month", String.Empty), 0, 12, 0);
   Int32 dtDay = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Day", String.Empty), 0, 31, 0);
   String strBeginPostTime = String.Empty;
   String strEndPostTime = String.Empty;
   // A month counts only with a year, and a day only with a month; e.g. Year=2024 gives 2024-01-01
   // 00:00:00 to 2024-12-31 23:59:59, and Year=2024&Month=2 gives 2024-2-01 to 2024-2-29.
   if (dtYear > 0)
   {
    strBeginPostTime += dtYear + "-";
    strEndPostTime += dtYear + "-";
    ParamsHtml += " 归档：" + dtYear + "年";
    FeedParams += "&Year=" + dtYear;
    if (dtMonth > 0)
    {
     strBeginPostTime += dtMonth + "-";
     strEndPostTime += dtMonth + "-";
     ParamsHtml += dtMonth + "月";
     FeedParams += "&Month=" + dtMonth;
     // A day beyond the month's length, e.g. 31 for April, is dropped: the whole month is used,
     // and Day is left out of the summary and the feed.
     if (dtDay > 0 && dtDay <= DateTime.DaysInMonth(dtYear, dtMonth))
     {
      strBeginPostTime += dtDay;
      strEndPostTime += dtDay;
      ParamsHtml += dtDay + "日";
      FeedParams += "&Day=" + dtDay;
     }
     else
     {
      strBeginPostTime += "01";
      strEndPostTime += DateTime.DaysInMonth(dtYear, dtMonth);
     }
    }
    else
    {
     strBeginPostTime += "01-01";
     // DaysInMonth for December is always 31.
     strEndPostTime += "12-" + DateTime.DaysInMonth(dtYear, 12);
    }
    dtBeginPostTime = DateTime.Parse(strBeginPostTime + " 00:00:00");
    dtEndPostTime = DateTime.Parse(strEndPostTime + " 23:59:59");
   }
   if (!String.IsNullOrEmpty(ParamsHtml))
   {
    // Drops the leading space left by the first appended filter.
    ParamsHtml = ParamsHtml.TrimStart(new Char[] { ' ' });
   }
   if (!String.IsNullOrEmpty(FeedParams))
   {
    // Turns "&Year=2024&Month=2" into "?Year=2024&Month=2"; with no filter FeedParams stays null.
    FeedParams = FeedParams.TrimStart(new Char[] { '&' });
    FeedParams = "?" + FeedParams;
   }
   // 
   Braletro.Article.BusinessRules.Article bcArticle = new Braletro.Article.BusinessRules.Article();
   //
   Pager.RecordCount = bcArticle.RecordCount(-1, MyBlogData.ID, n, strPostType, (Int16)1, true, dtBeginPostTime, dtEndPostTime, strTag, strKeyword);
   // Only a positive page number from the pager's URL parameter replaces the current index.
   Int32 pageNo = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, String.Empty), 1, Int32.MaxValue, 0);
   if (pageNo > 0 && pageNo != Pager.CurrentPageIndex)
   {
    Pager.CurrentPageIndex = pageNo;
   }
   //
   rpArticleList.DataSource = bcArticle.LoadDataSet(-1, MyBlogData.ID, n, strPostType, (Int16)1, true, dtBeginPostTime, dtEndPostTime, strTag, strKeyword, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
   // The data set uses the same filters as RecordCount plus the offset (CurrentPageIndex - 1) *
   // PageSize, so page 2 with PostPerPage 15 skips 15 rows.
   rpArticleList.DataBind();
  }
  #endregion

  #region 数据项创建
  protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
  {
   // Items without a DataItem, such as those rebuilt on postback or header and footer items, leave
   // the fields untouched.
   if (e.Item.DataItem != null)
   {
    drArticleData = ((DataRowView)e.Item.DataItem).Row;
    PostTime = (DateTime)drArticleData["PostTime"];
    PostFile = drArticleData["Name"].ToString();
    PostType = drArticleData["PostType"].ToString();
    // 判断并生成uri相对路径
    if (PostFile == String.Empty)
    {
     // Unnamed posts get a yyyy/MM/dd/ID path; the type prefix and ExtensionName are added next.
     PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
    }
    PostFile = PostType + "/" + PostFile + ExtensionName;
    // 文章内容截断
    ShowExcerpt = true;
    PostBody = drArticleData["Excerpt"].ToString();
    // Only a post with neither excerpt nor password shows its body: in full for Article, with
    // ShowExcerpt false, or rendered by the Music helper for Music.
    if (String.IsNullOrEmpty(PostBody) && String.IsNullOrEmpty(drArticleData["Password"].ToString()))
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
    // 分类
    tmpCategory = brCategory.LoadData((Int32)drArticleData["CategoryID"]);
    // A missing category, or one with ID 0 or less, links to the uncategorized list; otherwise the
    // link uses the category's Name in the path and its DisplayName as text.
    if (tmpCategory != null && tmpCategory.ID > 0)
    {
     CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/" + tmpCategory.Name + "/ArticleList" + ExtensionName + "'>" + tmpCategory.DisplayName + "</a>";
    }
    else
    {
     CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/ArticleList" + ExtensionName + "'>未分类</a>";
    }
    // 标签
    if (!String.IsNullOrEmpty(drArticleData["Tag"].ToString()))
    {
     // Reset because the field still holds the previous row's tags.
     TagHtml = String.Empty;
     String[] strArrTags = drArticleData["Tag"].ToString().Split(',');
     for (Int32 n = 0; n < strArrTags.Length; n++)
     {
      // Tag links point to this blog's Default page with the URL-encoded tag; the link text is
      // HTML-encoded.
      TagHtml += "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "?Tag=" + System.Web.HttpUtility.UrlEncode(strArrTags[n]) + "\">" + System.Web.HttpUtility.HtmlEncode(strArrTags[n]) + "</a>, ";
     }
     // Removes the final ", " separator.
     TagHtml = TagHtml.TrimEnd(new Char[] { ',', ' ' });
     TagHtml = "<br /><img src=\"/Skins/" + SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
    }
    else
    {
     TagHtml = String.Empty;
    }
   }
  }
  #endregion

  #region 页面布局
  protected void LayoutLoad()
  {
   Braletro.Public.BusinessRules.WebPart.Layout LayoutBLL = new Braletro.Public.BusinessRules.WebPart.Layout();
   Braletro.Public.Common.WebPart WebPartBLL = new Braletro.Public.Common.WebPart();
   // Layouts saved by this blog under the Default page key are used; only when there are none does
   // the code fall back to the layouts with ID 0 under the ArticleList key.
   List<wpLayout> LayoutList = LayoutBLL.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
   if (LayoutList.Count < 1)
   {
    LayoutList = LayoutBLL.LoadDataList(0, "Braletro.WebSite.Blogger.ArticleList");
   }
   foreach (wpLayout LayoutEntity in LayoutList)
   {
    // Only the sidebar place is loaded, into phSidebar; layouts for any other place are skipped.
    switch (LayoutEntity.Place)
    {
     case "sidebar":
      WebPartBLL.LoadPageLayout(this, phSidebar, LayoutEntity.Layout);
      break;
     default:
      break;
    }
   }
  }
#endregion
 }
}
