/*
 * Lists posts from all blogs as a paged repeater, optionally filtered by a Keyword request
 * parameter. Page_Load reads the keyword and builds an HTML-encoded note for display, then calls
 * MyDataBind. MyDataBind counts the matching posts for the pager, applies a page index taken from
 * the request, and binds one page of rows to rpArticleList. As each row is bound,
 * rpArticleList_ItemCreated loads the post's blog and fills the protected fields with that row's
 * link path, body, author URL and tag links, overwriting the previous row's values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Win32;


using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web;

using Caltenix.DataType;

using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

namespace Braletro.WebSite.Blog
{
    public class ArticleList : Braletro.Blog.Web.PageBase.Blog
    {
        protected System.Web.UI.HtmlControls.HtmlForm ArticleList_MainForm;
        protected System.Web.UI.WebControls.Repeater rpArticleList;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        protected bool ShowExcerpt;
        protected DateTime PostTime;
        protected DataRow drArticleData;
        /// <summary>
        /// Loaded separately for each row from its BlogID, so every listed item costs one extra
        /// blog lookup.
        /// </summary>
        protected bgBlog Post_Blogger;
        protected string MyBloggerUrl;
        protected string PostFile;
        protected string PostType;
        protected string PostBody;

        private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();

        /// <summary>
        /// 搜索关键字
        /// </summary>
        protected string Keyword = string.Empty;

        /// <summary>
        /// 搜索关键字提示
        /// </summary>
        protected string KeywordNote = string.Empty;

        /// <summary>
        /// Holds the tag links of the row last handled by rpArticleList_ItemCreated, or empty when
        /// that row has no tags.
        /// </summary>
        protected string TagHtml = string.Empty;

        // 参数链接
        protected string ParamsHtml = string.Empty;


        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "日志列表";

            // 搜索参数处理
            Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
            if (!string.IsNullOrEmpty(Keyword))
            {
                // Only the note is HTML-encoded for display; Keyword itself stays raw because it
                // is passed as a filter to the count and load queries.
                KeywordNote = ",日志中包含关键字:" + HttpUtility.HtmlEncode(Keyword);
            }

            MyDataBind();
        }

        protected void MyDataBind()
        {
            Braletro.Article.BusinessRules.Article Br = new Braletro.Article.BusinessRules.Article();

            // The count and the page load pass identical filter arguments, so the pager's page
            // count matches the rows that LoadDataSet can return.
            this.Pager.RecordCount = Br.RecordCount(-1, -1, -1, string.Empty, (short)1, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, Keyword);

            // 自定义页索引处理，当QS中存在有效参数时候，则以此值为初值
            int PageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(this.Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            // Only a positive index that differs from the pager's current one replaces it;
            // otherwise the pager keeps its own index.
            if (PageIndex > 0 && PageIndex != this.Pager.CurrentPageIndex)
            {
                this.Pager.CurrentPageIndex = PageIndex;
            }

            // The row offset comes from the 1-based page index, e.g. page 3 with a PageSize of 10
            // skips 20 rows and loads the next 10.
            rpArticleList.DataSource =
                Br.LoadDataSet(
                    -1, -1, -1, string.Empty, (short)1, false, 
                    ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, Keyword,
                    (this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize,
                    this.Pager.PageSize
                );

            rpArticleList.DataBind();
        }

        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no DataItem, so only data rows reach the
            // field assignments.
            if (e.Item.DataItem != null)
            {
                drArticleData = ((DataRowView)e.Item.DataItem).Row;
                Post_Blogger = brBlog.LoadData((int)drArticleData["BlogID"]);
                PostTime = (DateTime)drArticleData["PostTime"];
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                MyBloggerUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(Post_Blogger);
                // An unnamed post gets a date-and-ID path, e.g. PostTime 2021-03-07 and ID 42 give
                // "2021/03/07/42", and with PostType "Article" and an ExtensionName of ".aspx" the
                // final path is "Article/2021/03/07/42.aspx".
                if (PostFile == string.Empty)
                {
                    PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
                }

                // 类型对应文件夹在post.aspx/trackback.axpx/xmlrpc.aspx中验证
                PostFile = PostType + "/" + PostFile + this.ExtensionName;

                // The excerpt is used by default; only an Article with no excerpt and no password
                // switches to the full body and clears ShowExcerpt.
                ShowExcerpt = true;
                PostBody = drArticleData["Excerpt"].ToString();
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


                // 聚合用正文内容
                if (PostType == "Article" && string.IsNullOrEmpty(drArticleData["Excerpt"].ToString()) && string.IsNullOrEmpty(drArticleData["Password"].ToString()))
                {
                    // An Article with no excerpt and no password gets its full body again,
                    // matching the choice made above.
                    PostBody = drArticleData["Body"].ToString();
                }
                else if (!(PostType == "Music" && string.IsNullOrEmpty(drArticleData["Excerpt"].ToString()) && string.IsNullOrEmpty(drArticleData["Password"].ToString())))
                {
                    // Every other row except an unprotected Music post without an excerpt is reset
                    // to the excerpt, so that Music case keeps its generated HTML.
                    PostBody = drArticleData["Excerpt"].ToString();
                }

                // 显示Tag
                if (!string.IsNullOrEmpty(drArticleData["Tag"].ToString()))
                {
                    TagHtml = string.Empty; // 清空原始数据
                    string[] TagList = drArticleData["Tag"].ToString().Split(new char[] { ',' });
                    for (int i = 0; i < TagList.Length; i++)
                    {
                        TagHtml += "<a href=\"" + this.AppUrl + "/Default" + this.ExtensionName + "?Tag=" + HttpUtility.UrlEncode(TagList[i]) + "\">" + HttpUtility.HtmlEncode(TagList[i]) + "</a>, ";
                    }

                    // Removes the ", " left after the last link, so tags "a,b" end as two links
                    // separated by a single comma.
                    TagHtml = TagHtml.TrimEnd(new char[] { ',', ' ' });

                    // The icon path comes from the site-wide SySkins folder and SySkinInfo, and
                    // tag links point at the site's Default page rather than a blogger's.
                    TagHtml = "<br /><img src=\"" + this.AppUrl + "/SySkins/" + this.SySkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }
                else
                {
                    TagHtml = string.Empty;
                }
            }
        }
    }
}
