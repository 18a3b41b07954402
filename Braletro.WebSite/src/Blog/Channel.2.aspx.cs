/*
 * Lists the published articles of one blog channel, one page at a time. Page_Load loads the
 * channel named by the ChannelID parameter and uses its display name as the title. MyDataBind then
 * counts that channel's articles for the pager and binds only the current page to the repeater. As
 * each repeater item is created, rpArticleList_ItemCreated fills the shared protected fields from
 * that item's row, and the next item overwrites them.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Article.Entity;
using Braletro.Public.Entity;
using Braletro.Blog.Entity;
using Braletro.Common.Exception;
using Wuqi.Webdiyer;

namespace Braletro.WebSite.Blog
{
    /// <summary>
    /// 博客频道
    /// pbChannel：博客频道
    /// arArticle：文章
    /// </summary>
    public class Channel : Braletro.Blog.Web.PageBase.Blog
    {
        protected System.Web.UI.HtmlControls.HtmlForm Channel_MainForm;

        /// <summary>
        /// 博客区块列表
        /// </summary>
        protected System.Web.UI.WebControls.Repeater rpArticleList;

        /// <summary>
        /// 文章分页
        /// </summary>
        protected Wuqi.Webdiyer.AspNetPager Pager;

        /// <summary>
        /// Reused for every repeater item to load the blogger that owns each article row.
        /// </summary>
        private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();

        /// <summary>
        /// 博客频道实体
        /// </summary>
        protected Braletro.Public.Entity.pbChannel ChannelEntity;

        /// <summary>
        /// Per-item values set in rpArticleList_ItemCreated. They hold only the item currently
        /// being created.
        /// </summary>
        protected bool ShowExcerpt;
        protected System.DateTime PostTime;
        protected System.Data.DataRow drArticleData;
        protected Braletro.Blog.Entity.bgBlog Post_Blogger;
        protected string MyBloggerUrl;
        protected string PostFile;
        protected string PostType;
        protected string PostBody;

        /// <summary>
        /// 文章标签
        /// </summary>
        protected string TagHtml = string.Empty;

        /// <summary>
        /// Url搜索参数
        /// </summary>
        protected string ParamsHtml = string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //实例化频道实体
            int ChannelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), -1, int.MaxValue, -1);
            Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
            ChannelEntity = brChannel.LoadData(ChannelID);

            //读取博客频道标题
            MyTitle = ChannelEntity.DisplayName;

            //绑定数据
            MyDataBind();
        }

        protected void MyDataBind()
        {
            Braletro.Article.BusinessRules.Article arArticle = new Braletro.Article.BusinessRules.Article();

            //分页处理
            Pager.RecordCount = arArticle.RecordCount(ChannelEntity.ID, -1, -1, string.Empty, (short)1, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, string.Empty);
            // Only a positive number that differs from the pager's current index is applied, so a
            // result of 0 keeps the pager's own index.
            int PageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            if (PageIndex > 0 && PageIndex != Pager.CurrentPageIndex) Pager.CurrentPageIndex = PageIndex;
            // Only one page is fetched: the start offset is (CurrentPageIndex - 1) * PageSize and
            // the count is PageSize. For example, page 3 with a page size of 10 asks for 10 rows
            // from offset 20. This call passes the same filter arguments as the count above, so
            // the two agree.
            rpArticleList.DataSource = arArticle.LoadDataSet(ChannelEntity.ID, -1, -1, string.Empty, (short)1, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, string.Empty, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpArticleList.DataBind();
        }

        protected void rpArticleList_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Header, footer and postback-rebuilt items carry no DataItem, so only items bound
            // from a row are filled in.
            if (e.Item.DataItem != null)
            {
                drArticleData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                Post_Blogger = brBlog.LoadData((int)drArticleData["BlogID"]);
                PostTime = (System.DateTime)drArticleData["PostTime"];
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                MyBloggerUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(Post_Blogger);

                //文章链接
                if (PostFile == string.Empty) PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
                // A row with no Name falls back to year/month/day/ID taken from PostTime. Either
                // way the path is then prefixed with the post type and given ExtensionName, so
                // type Article, no name and ID 42 give Article/yyyy/MM/dd/42 plus the extension.
                PostFile = PostType + "/" + PostFile + ExtensionName;

                //文章内容显示规则
                ShowExcerpt = true;
                // The excerpt is the default body. Only a row with neither excerpt nor password
                // uses the full text: an Article shows Body with ShowExcerpt cleared, a Music post
                // renders Body through the music helper, and other types end with an empty body.
                PostBody = drArticleData["Excerpt"].ToString();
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

                //文章标签链接
                if (!string.IsNullOrEmpty(drArticleData["Tag"].ToString()))
                {
                    // Each comma-separated tag becomes a link, URL-encoded in the address and
                    // HTML-encoded in the text. Rows without tags get an empty TagHtml, so tags
                    // never carry over from the previous item.
                    string[] TagList = drArticleData["Tag"].ToString().Split(',');
                    TagHtml = string.Empty;
                    for (int i = 0; i < TagList.Length; i++)
                    {
                        TagHtml += 
                            "<a href=\"" + AppUrl + "/Default"+ExtensionName+"?Tag=" + System.Web.HttpUtility.UrlEncode(TagList[i]) + "\">" + System.Web.HttpUtility.HtmlEncode(TagList[i]) + 
                            "</a>, ";
                    }
                    // Drops the trailing ", " left by the loop, so tags a,b end as two links
                    // joined by one comma and space.
                    TagHtml = TagHtml.TrimEnd(',', ' ');
                    TagHtml =
                        "<br /><img src=\"" + AppUrl + "/SySkins/" + SySkinInfo.SkinPath + "/icon_tag.gif\" />" +
                        "<strong>Tags:</strong> " + TagHtml;
                }
                else
                    TagHtml = string.Empty;
            }
        }
    }
}
