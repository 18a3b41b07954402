/*
 * Serves an Atom XML feed of recent articles, either for one channel or for the whole site, by
 * writing the markup straight to the response. It reads a post type and channel ID from the
 * request and loads the channel to pick the feed-level title, id and links. It then loads up to a
 * page of articles and writes one entry per row. For each row it also loads that row's blog and
 * category to build the entry links, author URI, category label and choice of excerpt or full
 * body.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Article.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

namespace Braletro.WebSite.Blog
{
    /// <summary>
    /// atom聚合
    /// </summary>
    public class Atom : Braletro.Blog.Web.PageBase.Blog
    {
        /// <summary>
        /// 页面初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //获得必要信息
            string inPostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            // -1 stands for "no channel". The header check below treats any channel that fails to
            // load or has a non-positive ID as a site-wide feed.
            int inChannelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), -1, int.MaxValue, -1);
            //实例化对象
            Braletro.Public.BusinessRules.Channel rChannel = new Braletro.Public.BusinessRules.Channel();
            pbChannel eChannel = rChannel.LoadData(inChannelID);
            //头
            Response.ContentType = "text/xml";
            // The declared encoding comes from the same setting as the response encoding, so
            // readers decode the bytes as they were written.
            Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");
            Response.Write("<feed xmlns=\"http://www.w3.org/2005/Atom\">\n");
            // A valid channel gets its own title and links to its channel page. Otherwise the feed
            // points at the site's default page.
            if (eChannel != null && eChannel.ID > 0)
            {
                Response.Write("    <title type=\"html\"><![CDATA[" + Config["SystemName"] + " - " + eChannel.DisplayName + "]]></title>\n");
                Response.Write("    <subtitle type=\"html\"><![CDATA[" + Config["SystemName"] + " - " + eChannel.DisplayName + "]]></subtitle>\n");
                Response.Write("    <id>" + AppUrl + "/Channel" + ExtensionName + "?ChannelID=" + inChannelID + "</id>\n");
                Response.Write("    <link rel=\"alternate\" type=\"text/html\" href=\"" + AppUrl + "/Channel" + ExtensionName + "?ChannelID=" + inChannelID + "\" /> \n");
                Response.Write("    <link rel=\"self\" type=\"application/atom+xml\" href=\"" + AppUrl + "/Atom" + ExtensionName + "?ChannelID=" + inChannelID + "\" />\n");
            }
            else
            {
                Response.Write("    <title type=\"html\"><![CDATA[" + Config["SystemName"] + "]]></title>\n");
                Response.Write("    <subtitle type=\"html\"><![CDATA[" + Config["SystemName"] + "]]></subtitle>\n");
                Response.Write("    <id>" + AppUrl + "/Default" + ExtensionName + "</id>\n");
                Response.Write("    <link rel=\"alternate\" type=\"text/html\" href=\"" + AppUrl + "/Default" + ExtensionName + "\" /> \n");
                Response.Write("    <link rel=\"self\" type=\"application/atom+xml\" href=\"" + AppUrl + "/Atom" + ExtensionName + "\" />\n");
            }
            Response.Write("    <generator uri=\"http://www.braletro.example\" version=\"1.02\">Braletro.Blog 1.02 Build070308</generator>\n");
            //获得数据
            int inPageSize = 20;
            Braletro.Article.BusinessRules.Article rArticle = new Braletro.Article.BusinessRules.Article();
            // The channel ID and post type from the request filter the query, and inPageSize is
            // passed as the page size.
            DataSet dsArticle = rArticle.LoadDataSet(inChannelID, -1, -1, inPostType, 1, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, inPageSize);
            //生成内容
            if (dsArticle != null
                && dsArticle.Tables[0] != null
                && dsArticle.Tables[0].Rows.Count > 0
                && dsArticle.Tables[0].Rows[0] != null)
            {
                // The feed-level updated time is the first returned row's PostTime. The zzz
                // specifier writes the UTC offset with a colon, such as +08:00, which gives the
                // RFC 3339 form Atom expects.
                Response.Write("    <updated>" + ((DateTime)dsArticle.Tables[0].Rows[0]["PostTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture) + "</updated>\n");
            }
            Braletro.Blog.BusinessRules.Blog rBlog = new Braletro.Blog.BusinessRules.Blog();
            Braletro.Public.BusinessRules.Category rCategory = new Braletro.Public.BusinessRules.Category();
            foreach (DataRow drArticle in dsArticle.Tables[0].Rows)
            {
                // Each article's blog is loaded to get its blogger URL and its excerpt-only RSS
                // setting.
                bgBlog eBlog = rBlog.LoadData((int)drArticle["BlogID"]);
                DateTime dtPostTime = (DateTime)drArticle["PostTime"];
                string titleUrl;
                string postType = drArticle["PostType"].ToString();
                string myBloggerUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(eBlog);
                titleUrl = drArticle["Name"].ToString();
                // Articles without a slug get a date path instead. For example, an article with ID
                // 42 and no Name becomes yyyy/MM/dd/42, built from its post time.
                if (titleUrl == string.Empty) { titleUrl = dtPostTime.ToString("yyyy") + "/" + dtPostTime.ToString("MM") + "/" + dtPostTime.ToString("dd") + "/" + drArticle["ID"].ToString(); }
                // The post type prefixes the path. For example, type Post with Name hello gives
                // Post/hello followed by the page extension.
                titleUrl = postType + "/" + titleUrl + ExtensionName;
                string body;
                // Password-protected articles, and blogs set to use excerpts in RSS, publish only
                // the excerpt, so the full body is never exposed in the feed.
                if (eBlog.RssUseExcerpt || !string.IsNullOrEmpty(drArticle["Password"].ToString())) { body = drArticle["Excerpt"].ToString(); }
                else { body = drArticle["Body"].ToString(); }
                string source = string.Empty;
                // A source element is built only when a source name exists. Its URL falls back to
                // the blogger URL when no source URL is stored.
                if (!string.IsNullOrEmpty(drArticle["SourceName"].ToString()))
                {
                    if (!string.IsNullOrEmpty(drArticle["SourceUrl"].ToString())) { source = "<source url=\"" + drArticle["SourceUrl"].ToString() + "\">" + drArticle["SourceName"] + "</source>"; }
                    else { source = "<source url=\"" + myBloggerUrl + "\">" + drArticle["SourceName"] + "</source>"; }
                }
                pbCategory eCategory = rCategory.LoadData((int)drArticle["CategoryID"]);
                string categoryName;
                // Articles whose category does not load get a fixed fallback label instead.
                if (eCategory != null) { categoryName = eCategory.DisplayName; }
                else { categoryName = "未分类"; }
                Response.Write("    <entry>\n");
                // The title is passed through HtmlClean and wrapped in CDATA, so markup in titles
                // does not break the XML.
                Response.Write("        <title type=\"html\"><![CDATA[" + TextCheck.HtmlClean(drArticle["Title"].ToString()) + "]]></title>\n");
                Response.Write("        <author>\n");
                Response.Write("            <name>" + drArticle["AuthorName"] + "</name>\n");
                Response.Write("            <uri>" + myBloggerUrl + "/Default" + ExtensionName + "</uri>\n");
                Response.Write("            <email></email>\n");
                Response.Write("        </author>\n");
                // The scheme links to the blog's default page filtered by this category. The term
                // stays empty and the readable name goes in the label.
                Response.Write("        <category term=\"\" scheme=\"" + myBloggerUrl + "/Default" + ExtensionName + "?CategoryID=" + drArticle["CategoryID"] + "\" label=\"" + categoryName + "\" />\n");
                Response.Write("        <updated>" + ((DateTime)drArticle["UpdateTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture) + "</updated>\n");
                Response.Write("        <published>" + dtPostTime.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture) + "</published>\n");
                Response.Write("        <summary type=\"html\"><![CDATA[" + body + "]]></summary>\n");
                Response.Write("        <link rel=\"alternate\" type=\"text/html\" href=\"" + myBloggerUrl + "/" + titleUrl + "\" />\n");
                // The entry id reuses the permalink, so it stays stable as long as the slug or
                // date path does.
                Response.Write("        <id>" + myBloggerUrl + "/" + titleUrl + "</id>\n");
                Response.Write("    </entry>\n");
            }
            //尾
            Response.Write("</feed>\n");
            // Ending the response stops the page pipeline, so no page markup is written after the
            // closing feed element.
            Response.End();
        }
    }
}
