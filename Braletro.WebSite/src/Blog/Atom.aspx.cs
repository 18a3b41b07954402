/*
 * Writes an Atom feed straight to the response instead of rendering page markup. It reads PostType
 * and ChannelID from the request and tries to load the channel, whose display name goes into the
 * feed title. It then loads at most RssMaxRecords posts through the article business rules. Each
 * post row becomes an entry, with its blog and category looked up separately for links, summary
 * choice and label. The feed-level updated element comes from the first row, and the response is
 * ended after the closing tag.
 */
using System;
using System.Data;
using Caltenix;
using Braletro.Blog.Entity;
using Braletro.Blog.Web;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using BllArticle = Braletro.Article.BusinessRules.Article;
using BllBlog = Braletro.Blog.BusinessRules.Blog;


namespace Braletro.WebSite.Blog
{
    /// <summary>
    /// Atom Atom输出页
    /// </summary>
    public class Atom : Braletro.Blog.Web.PageBase.Blog
    {
        /// <summary>
        /// 初始化 Page_Load 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // An absent PostType becomes an empty string, which is passed unchanged to the post
            // query below.
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            // The converted value goes both to the channel lookup and as the first filter of the
            // post query, so a value that matches no channel still reaches LoadDataSet.
            int ChannelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), -1, int.MaxValue, -1);
            Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
            // pcChannel may be null, which the header branch below has to handle.
            pbChannel pcChannel = brChannel.LoadData(ChannelID);

            // The XML declaration names AppSetting.ResponseEncoding so the declared encoding
            // follows the response encoding setting.
            this.Response.ContentType = "text/xml";
            this.Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");
            this.Response.Write("<feed xmlns=\"http://www.w3.org/2005/Atom\">\n");
            // The channel name is added only when a channel was loaded and its ID is above zero;
            // otherwise title and subtitle hold SystemName alone.
            if (pcChannel != null && pcChannel.ID > 0)
            {
                // CDATA lets names that contain characters such as & or < pass into the XML
                // without escaping.
                this.Response.Write("    <title type=\"html\"><![CDATA[" + this.Config["SystemName"] + " - " + pcChannel.DisplayName + "]]></title>\n");
                this.Response.Write("    <subtitle type=\"html\"><![CDATA[" + this.Config["SystemName"] + " - " + pcChannel.DisplayName + "]]></subtitle>\n");
                this.Response.Write("    <id>" + this.AppUrl + "/Default" + this.ExtensionName + "</id>\n");
                this.Response.Write("    <link rel=\"alternate\" type=\"text/html\" href=\"" + this.AppUrl + "/Default" + this.ExtensionName + "\" /> \n");
                this.Response.Write("    <link rel=\"self\" type=\"application/atom+xml\" href=\"" + this.AppUrl + "/Atom" + this.ExtensionName + "\" />\n");
            }
            else
            {
                this.Response.Write("    <title type=\"html\"><![CDATA[" + this.Config["SystemName"] + "]]></title>\n");
                this.Response.Write("    <subtitle type=\"html\"><![CDATA[" + this.Config["SystemName"] + "]]></subtitle>\n");
                this.Response.Write("    <id>" + this.AppUrl + "/Channel" + this.ExtensionName + "?ChannelID=" + ChannelID + "</id>\n");
                this.Response.Write("    <link rel=\"alternate\" type=\"text/html\" href=\"" + this.AppUrl + "/Channel" + this.ExtensionName + "?ChannelID=" + ChannelID + "\" /> \n");
                this.Response.Write("    <link rel=\"self\" type=\"application/atom+xml\" href=\"" + this.AppUrl + "/Atom" + this.ExtensionName + "?ChannelID=" + ChannelID + "\" />\n");
            }
            this.Response.Write("    <generator uri=\"http://www.blogsuite.example\" version=\"1.02\">Braletro.Blog 1.02 Build070325</generator>\n");

            // RssMaxRecords is the last argument of LoadDataSet and caps how many entries the feed
            // can hold.
            int RssMaxRecords = 20;
            BllArticle brArticle = new BllArticle();
            DataSet dsPost = brArticle.LoadDataSet(ChannelID, -1, -1, PostType, (short)1, true, System.DateTime.MinValue, System.DateTime.MaxValue, string.Empty, string.Empty, 0, RssMaxRecords);
            // The feed-level updated element is written only when the query returned at least one
            // row, and it takes that first row's PostTime.
            if (dsPost != null && dsPost.Tables[0] != null && dsPost.Tables[0].Rows.Count > 0 && dsPost.Tables[0].Rows[0] != null)
            {
                DateTime rssMaxRecordsPostTime = (DateTime)dsPost.Tables[0].Rows[0]["PostTime"];
                // This pattern with the invariant culture gives the date, a literal T, the time
                // and a numeric offset such as +08:00, which is the timestamp form Atom expects.
                this.Response.Write("    <updated>" + rssMaxRecordsPostTime.ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
            }

            BllBlog brBlog = new BllBlog();
            Braletro.Public.BusinessRules.Category pdCategory = new Category();
            // For each row, the blog supplies the link base and the excerpt setting, and the
            // category supplies the label.
            foreach (DataRow drPost in dsPost.Tables[0].Rows)
            {
                bgBlog gbBlog = brBlog.LoadData((int)drPost["BlogID"]);
                string oTitle, oPostFile, oPostType, oLink, oAbstract, oCategory;
                DateTime oPostTime = (DateTime)drPost["PostTime"];
                oPostFile = drPost["Name"].ToString();
                oPostType = drPost["PostType"].ToString();
                oLink = Braletro.Blog.Web.Helper.GetMyBloggerUrl(gbBlog);
                // A post without a Name gets a path built from its post date and ID, for example
                // yyyy/MM/dd/42 for ID 42.
                if (oPostFile == string.Empty)
                {
                    oPostFile = oPostFile + oPostTime.ToString("yyyy") + "/" + oPostTime.ToString("MM") + "/" + oPostTime.ToString("dd") + "/" + drPost["ID"].ToString();
                }
                // The path is then prefixed with the post type and suffixed with ExtensionName:
                // type Article, name hello and extension .aspx give Article/hello.aspx.
                oPostFile = oPostType + "/" + oPostFile + this.ExtensionName;
                // The excerpt replaces the body when the blog sets RssUseExcerpt or the post has a
                // non-empty Password, so text of password-protected posts stays out of the feed.
                if (gbBlog.RssUseExcerpt || !string.IsNullOrEmpty(drPost["Password"].ToString()))
                {
                    oAbstract = drPost["Excerpt"].ToString();
                }
                else
                {
                    oAbstract = drPost["Body"].ToString();
                }
                // When the category cannot be loaded, a fixed fallback label is used instead of a
                // display name.
                pbCategory pcCategory = pdCategory.LoadData((int)drPost["CategoryID"]);
                if (pcCategory != null)
                {
                    oCategory = pcCategory.DisplayName;
                }
                else
                {
                    oCategory = "未分类";
                }

                this.Response.Write("    <entry>\n");
                // The title is cleaned, and the author name and category label are HTML-encoded
                // because they land in element text or attributes; the summary sits in CDATA
                // unencoded.
                this.Response.Write("        <title type=\"html\"><![CDATA[" + Caltenix.DataType.TextCheck.HtmlClean(drPost["Title"].ToString()) + "]]></title>\n");
                this.Response.Write("        <author>\n");
                this.Response.Write("            <name>" + System.Web.HttpUtility.HtmlEncode(drPost["AuthorName"].ToString()) + "</name>\n");
                this.Response.Write("            <uri>" + oLink + "/Default" + this.ExtensionName + "</uri>\n");
                this.Response.Write("            <email></email>\n");
                this.Response.Write("        </author>\n");
                this.Response.Write("        <category term=\"\" scheme=\"" + oLink + "/Default" + this.ExtensionName + "?CategoryID=" + drPost["CategoryID"] + "\" label=\"" + System.Web.HttpUtility.HtmlEncode(oCategory) + "\" />\n");
                // Entry updated comes from UpdateTime and published from PostTime, both in the
                // same timestamp format as the feed header.
                this.Response.Write("        <updated>" + ((DateTime)drPost["UpdateTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
                this.Response.Write("        <published>" + oPostTime.ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</published>\n");
                this.Response.Write("        <summary type=\"html\"><![CDATA[" + oAbstract + "]]></summary>\n");
                // The alternate link and the id share one value, so each entry's id is its post
                // URL.
                this.Response.Write("        <link rel=\"alternate\" type=\"text/html\" href=\"" + oLink + "/" + oPostFile + "\" />\n");
                this.Response.Write("        <id>" + oLink + "/" + oPostFile + "</id>\n");
                this.Response.Write("    </entry>\n");
            }
            this.Response.Write("</feed>\n");
            // Ending the response stops the request right after the closing tag, so nothing else
            // is appended to the XML.
            this.Response.End();
        }
    }
}
