/*
 * Renders a paged, site-wide list of issued posts, optionally narrowed by a Keyword request
 * parameter. Page_Load reads the keyword and calls MyDataBind. MyDataBind sets the pager's total
 * count and current page from the same filter, then binds one page of rows to the repeater. As the
 * repeater creates each item, rpArticleList_ItemCreated loads that post's blog and fills shared
 * protected fields (link, body, tags, blogger URL) that the item template reads before the next
 * item overwrites them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Braletro.Article.BusinessRules;
using Braletro.Common;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;

using Caltenix.DataType;
using Caltenix.Web;
using IO = System.IO;

namespace Braletro.WebSite.Blog
{
    public class ArticleList : Braletro.Blog.Web.PageBase.Blog
    {
        protected HtmlForm ArticleList_MainForm;
        protected Repeater rpArticleList;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();

        /// <summary>
        /// Keyword is kept raw for the query; only KeywordNote holds the HTML-encoded copy for
        /// display.
        /// </summary>
        protected string Keyword = string.Empty;
        protected string KeywordNote = string.Empty;
        protected string TagHtml = string.Empty;
        protected string ParamsHtml = string.Empty;


        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "日志列表";

            Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
            if (!string.IsNullOrEmpty(Keyword))   //检测是否存在查询关键字
            {
                // Encoding keeps the user's keyword from being emitted as markup when the note is
                // written into the page.
                KeywordNote = ",日志中包含关键字:" + HttpUtility.HtmlEncode(Keyword);
            }

            MyDataBind();
        }

        protected void MyDataBind()
        {
            Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
            // The count query uses the same filter arguments as LoadDataSet below, so the pager's
            // page count matches the rows that can be fetched.
            Pager.RecordCount = brArticle.RecordCount(-1, -1, -1, string.Empty, (short)PostStatus.Issued, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, Keyword);

            // The page number comes from the parameter name the pager uses in its own links; the
            // fallback 0 marks a missing or unusable value, which the check below skips so the
            // pager keeps its own index.
            int pageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            if (pageIndex > 0 && pageIndex != Pager.CurrentPageIndex)
            {
                Pager.CurrentPageIndex = pageIndex;
            }
            // The last two arguments are an offset and a row count: with page 3 and a page size of
            // 10, the offset is (3 - 1) * 10 = 20 and 10 rows are requested.
            rpArticleList.DataSource = brArticle.LoadDataSet(-1, -1, -1, string.Empty, (short)PostStatus.Issued, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, Keyword, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpArticleList.DataBind();
        }

        /// <summary>
        /// These fields hold the values of the item currently being created; each ItemCreated call
        /// overwrites them, so the template must read them while that item is bound.
        /// </summary>
        protected Braletro.Blog.Entity.bgBlog Post_Blogger;  //在Repeater项绑定时间时要使用的数据
        protected string MyBloggerUrl;
        protected string PostFile;
        protected string PostType;
        protected string PostBody;
        protected DateTime PostTime;
        protected DataRow drArticleData;
        protected bool ShowExcerpt;
        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is only set while items are built by DataBind; items created without one
            // leave the fields unchanged.
            if (e.Item.DataItem != null)
            {
                drArticleData = ((DataRowView)e.Item.DataItem).Row;

                Post_Blogger = brBlog.LoadData((int)drArticleData["BlogID"]);
                PostTime = (DateTime)drArticleData["PostTime"];
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                MyBloggerUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(Post_Blogger);
                // A post without a Name gets a date-based path instead: a post with ID 42 and an
                // empty Name becomes PostType/yyyy/MM/dd/42 followed by ExtensionName.
                if (PostFile == string.Empty)
                {
                    PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
                }
                PostFile = PostType + "/" + PostFile + ExtensionName;
                ShowExcerpt = true;
                PostBody = drArticleData["Excerpt"].ToString();
                // Full content is only considered when there is no excerpt and no password, so a
                // post with a password does not get its Body here.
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

                // This second step sets the final body: other post types, or any post with an
                // excerpt or password, show the excerpt; an Article with neither shows its Body; a
                // Music post with neither keeps the HTML built above.
                if ((PostType != "Article" && PostType != "Music") || !string.IsNullOrEmpty(drArticleData["Excerpt"].ToString()) || !string.IsNullOrEmpty(drArticleData["Password"].ToString()))
                {
                    PostBody = drArticleData["Excerpt"].ToString();
                }
                else if (PostType == "Article")
                {
                    PostBody = drArticleData["Body"].ToString();
                }

                if (!string.IsNullOrEmpty(drArticleData["Tag"].ToString()))
                {
                    TagHtml = string.Empty;
                    // Tags are stored as one comma-separated string; each becomes a link to the
                    // site default page filtered by that tag, URL-encoded in the href and
                    // HTML-encoded in the text.
                    string[] tagList = drArticleData["Tag"].ToString().Split(',');
                    for (int i = 0; i < tagList.Length; i++)
                    {
                        TagHtml += "<a href=\"/Default" + ExtensionName + "?Tag=" + HttpUtility.UrlEncode(tagList[i]) + "\">" + HttpUtility.HtmlEncode(tagList[i]) + "</a>, ";
                    }
                    // Removes the trailing ", " left by the loop, so tags "a,b" yield two links
                    // separated by a single ", ".
                    TagHtml = TagHtml.TrimEnd(new char[] { ',', ' ' });
                    TagHtml = "<br /><img src=\"/Skins/" + SySkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }
                else
                {
                    // Reset so an untagged item does not show the previous item's tags.
                    TagHtml = string.Empty;
                }
            }
        }

    }
}
