/*
 * Lists the published articles of one channel, chosen by the ChannelID request parameter, one page
 * at a time. Page_Load loads the channel, sets the page title from it and then calls MyDataBind.
 * MyDataBind asks the article rules for the matching row count, which sizes the pager, and for the
 * rows of the current page, which feed the repeater. For each data row, rpArticleList_ItemCreated
 * overwrites the shared protected fields (author, link path, body or excerpt, tag HTML) with that
 * row's values, so they hold only the current row while it is being created.
 */
#region 引用命名
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;
using Braletro.Public.Entity;
using Braletro.Article.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.PostType;
#endregion

namespace Braletro.WebSite.Blog
{
 public class Channel : Braletro.Blog.Web.PageBase.Blog
 {
  #region 成员变量
  /// <summary>
  /// Created once per request and reused for the author blog lookup of every row in
  /// rpArticleList_ItemCreated.
  /// </summary>
  private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
  #endregion

  #region 控件变量
  protected HtmlForm Channel_MainForm;
  protected Repeater rpArticleList;
  protected Wuqi.Webdiyer.AspNetPager Pager;
  #endregion

  #region 实体变量
  protected pbChannel ChannelEntity;
  protected bool ShowExcerpt;
  protected DateTime PostTime;
  protected DataRow drArticleData;
  protected bgBlog Post_Blogger;
  protected string MyBloggerUrl;
  protected string PostFile;
  protected string PostType;
  protected string PostBody;
  #endregion

  #region 变量
  protected string TagHtml = String.Empty;
  protected string ParamsHtml = String.Empty;
  #endregion

  #region 页面载入
  protected void Page_Load(object sender, EventArgs e)
  {
   // The parsed ChannelID selects the channel whose entity supplies the title and the ID used by
   // every article query below.
   int n = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", String.Empty), -1, Int32.MaxValue, -1);
   Braletro.Public.BusinessRules.Channel bcChannel = new Braletro.Public.BusinessRules.Channel();
   ChannelEntity = bcChannel.LoadData(n);
   MyTitle = ChannelEntity.DisplayName;
   // 绑定数据
   MyDataBind();
  }
  #endregion

  #region 绑定数据
  protected void MyDataBind()
  {
   // RecordCount and LoadDataSet get the same filter arguments (this channel, state 1, the full
   // ConstValue date range, no tag or keyword); if they differ, the pager's page count no longer
   // matches the rows shown.
   Braletro.Article.BusinessRules.Article bcArticle = new Braletro.Article.BusinessRules.Article();
   //
   Pager.RecordCount = bcArticle.RecordCount(ChannelEntity.ID, -1, -1, String.Empty, (Int16)1, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, String.Empty);
   // Only a positive page number read from the pager's URL parameter replaces the current page
   // index.
   int n = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, String.Empty), 1, Int32.MaxValue, 0);
   if (n > 0 && n != Pager.CurrentPageIndex)
   {
    Pager.CurrentPageIndex = n;
   }
   //
   rpArticleList.DataSource = bcArticle.LoadDataSet(ChannelEntity.ID, -1, -1, String.Empty, (Int16)1, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, String.Empty, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
   // Rows start at (CurrentPageIndex - 1) * PageSize, so page 3 with a page size of 10 skips 20
   // rows and takes the next 10.
   rpArticleList.DataBind();
  }
  #endregion

  #region 数据项创建
  protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
  {
   // DataItem is null for items rebuilt from view state on postback and for header, footer and
   // separator items, so only freshly bound data rows fill the fields.
   if (e.Item.DataItem != null)
   {
    drArticleData = ((DataRowView)e.Item.DataItem).Row;
    // One blog lookup per row; the same entity also yields MyBloggerUrl below.
    Post_Blogger = brBlog.LoadData((Int32)drArticleData["BlogID"]);
    PostTime = (DateTime)drArticleData["PostTime"];
    PostFile = drArticleData["Name"].ToString();
    PostType = drArticleData["PostType"].ToString();
    MyBloggerUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(Post_Blogger);
    // 判断并生成uri相对路径
    if (PostFile == String.Empty)
    {
     // A post without a Name gets a date-based path, e.g. PostTime 2008-03-05 and ID 42 give
     // 2008/03/05/42.
     PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
    }
    // Prefixes the post type and appends the site extension, e.g. Article/2008/03/05/42 followed
    // by ExtensionName.
    PostFile = PostType + "/" + PostFile + ExtensionName;
    // 文章内容截断
    ShowExcerpt = true;
    PostBody = drArticleData["Excerpt"].ToString();
    // A stored excerpt is shown as is; only a post with no excerpt and no password falls back to
    // its body. Articles then show the full Body with ShowExcerpt false, Music posts render their
    // Body through the Music helper with ShowExcerpt still true, and other types keep the empty
    // excerpt.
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
    // 标签
    if (!String.IsNullOrEmpty(drArticleData["Tag"].ToString()))
    {
     // Reset before appending, because the field still holds the previous row's tags.
     TagHtml = String.Empty;
     String[] strArrTags = drArticleData["Tag"].ToString().Split(',');
     for (Int32 n = 0; n < strArrTags.Length; n++)
     {
      // The tag is URL-encoded for the query string and then HTML-encoded for the attribute, while
      // the link text is only HTML-encoded; each link is followed by ", ".
      TagHtml += "<a href=\"/Default" + ExtensionName + "?Tag=" + HttpUtility.HtmlEncode(HttpUtility.UrlEncode(strArrTags[n])) + "\">" + HttpUtility.HtmlEncode(strArrTags[n]) + "</a>, ";
     }
     // Strips the trailing separator, so the tags "a,b" end as two links joined by ", ".
     TagHtml = TagHtml.TrimEnd(new Char[] { ',', ' ' });
     TagHtml = "<br /><img src=\"Skins/" + SySkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
    }
    else
    {
     // Clears the previous row's tag HTML for a row that has no tags.
     TagHtml = String.Empty;
    }
   }
  }
  #endregion
 }
}
