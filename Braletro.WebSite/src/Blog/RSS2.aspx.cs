/*
 * Writes an RSS 2.0 XML feed straight into the response, scoped to one channel when the ChannelID
 * parameter names an existing channel and to the whole site otherwise. The channel header is
 * written first. Then one article query is run, optionally filtered by PostType, and each returned
 * row becomes an item. For each item the author's blog is looked up to build the permalink and
 * pick excerpt or full body, and its category is looked up for the category label. The response is
 * ended right after the closing tag.
 */
using System;
using Braletro.Common.Web;
using Braletro.Common;
using Caltenix.DataType;
using Caltenix.Web;
using System.Web.UI.WebControls;
using Braletro.Public.BusinessRules;
using System.Data;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Article.BusinessRules;
using Braletro.Blog.Web.Skin;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blog
{
    public class RSS2 : Braletro.Blog.Web.PageBase.Blog
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // An empty PostType is passed through unchanged to the article query below, alongside
            // ChannelID.
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            int ChannelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), -1, int.MaxValue, -1);
            Channel bc = new Channel();
            // bc_Data is null or has ID 0 or less when ChannelID names no channel, and that sends
            // the header into the site-wide branch below.
            Braletro.Public.Entity.pbChannel bc_Data = bc.LoadData(ChannelID);

            // The content type and the XML declaration must go out before any element, and the
            // declaration's encoding is taken from the same AppSetting the site responds with.
            Response.ContentType = "text/xml";
            Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");
            Response.Write("<rss version=\"2.0\">\n");
            Response.Write("    <channel>\n");

            // With a valid channel, the title reads "SystemName - DisplayName" and the link points
            // at the channel page. Otherwise only SystemName and the default page are used.
            if (bc_Data != null && bc_Data.ID > 0)
            {
                // 应用标题
                Response.Write("        <title>" + Config["SystemName"] + " - " + bc_Data.DisplayName + "</title>\n");

                // 网站 URL
                Response.Write("        <link>" + AppUrl + "/Channel" + ExtensionName + "?ChannelID=" + ChannelID + "</link>\n");

                // 应用说明
                Response.Write("        <description><![CDATA[" + Config["SystemName"] + " - " + bc_Data.DisplayName + "]]></description>\n");
            }
            else
            {
                // 应用标题
                Response.Write("        <title>" + Config["SystemName"] + "</title>\n");

                // 网站 URL
                Response.Write("        <link>" + AppUrl + "/Default" + ExtensionName + "</link>\n");

                // 应用说明
                Response.Write("        <description><![CDATA[" + Config["SystemName"] + "]]></description>\n");
            }

            // 语言
            Response.Write("        <language>" + Braletro.Common.AppSetting.Lang + "</language>\n");

            // 版权
            Response.Write("        <copyright><![CDATA[Copyright " + Config["AdminMail"] + "]]></copyright>\n");

            // 站点管理者
            Response.Write("        <webMaster><![CDATA[" + Config["AdminMail"] + "]]></webMaster>\n");

            // 作者
            Response.Write("        <managingEditor><![CDATA[" + Config["AdminMail"] + "]]></managingEditor>\n");
            
            // 程序名
            Response.Write("        <generator>Braletro.Blog 1.02 Build070308</generator>\n");

            // The feed is capped by this count: the query below is asked for MyPageSize rows
            // starting at 0.
            int MyPageSize = 20;

            Braletro.Article.BusinessRules.Article a = new Braletro.Article.BusinessRules.Article();
            DataSet ds = a.LoadDataSet(ChannelID, -1, -1, PostType, (short)DataState.Public, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, MyPageSize);

            Braletro.Blog.BusinessRules.Blog b = new Braletro.Blog.BusinessRules.Blog();
            Braletro.Public.BusinessRules.Category c = new Braletro.Public.BusinessRules.Category();

            // Each row costs one blog lookup and one category lookup, both made through the two
            // rule objects created once above.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // 日志作者博客信息
                bgBlog Braletro_Blog = b.LoadData((int)dr["BlogID"]);

                string FileUrl;   // 文件URL
                string FileName;  // 文件名

                DateTime PostTime = (DateTime)dr["PostTime"];
                FileName = dr["Name"].ToString();
                string LogType = dr["PostType"].ToString();
                FileUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(Braletro_Blog);

                // Posts without a Name fall back to a date path. A row with empty Name, ID 15 and
                // PostType "Log" ends up as "Log/yyyy/MM/dd/15" plus ExtensionName, with the date
                // parts taken from PostTime. FileName is empty at this point, so its prefix adds
                // nothing.
                if (FileName == string.Empty)
                {
                    FileName = FileName + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + dr["ID"].ToString();
                }
                FileName = LogType + "/" + FileName + this.ExtensionName;

                string ArticleBody;
                // The excerpt replaces the body when the blog asks for excerpts in RSS or when the
                // post has any password, so the body of a protected post is never written into the
                // feed.
                if (Braletro_Blog.RssUseExcerpt || !string.IsNullOrEmpty(dr["Password"].ToString()))
                {
                    ArticleBody = dr["Excerpt"].ToString();
                }
                else
                {
                    ArticleBody = dr["Body"].ToString();
                }
                string Source = string.Empty;
                // A source element is emitted only when SourceName is set. Without a SourceUrl,
                // the author's blog URL stands in as the url attribute.
                if (!string.IsNullOrEmpty(dr["SourceName"].ToString()))
                {
                    if (!string.IsNullOrEmpty(dr["SourceUrl"].ToString()))
                    {
                        Source = "<source url=\"" + System.Security.SecurityElement.Escape(dr["SourceUrl"].ToString()) + "\">" + System.Security.SecurityElement.Escape(dr["SourceName"].ToString()) + "</source>";
                    }
                    else
                    {
                        Source = "<source url=\"" + FileUrl + "\">" + System.Security.SecurityElement.Escape(dr["SourceName"].ToString()) + "</source>";
                    }
                }
                string CategoryDisplayName;
                // A category id with no record gets the fixed label "未分类" instead of failing.
                Braletro.Public.Entity.pbCategory cr_Data = c.LoadData((int)dr["CategoryID"]);
                if (cr_Data != null)
                {
                    CategoryDisplayName = cr_Data.DisplayName;
                }
                else
                {
                    CategoryDisplayName = "未分类";
                }

                Response.Write("        <item>\n");
                // The link and the guid (written below) carry the same permalink, built from the
                // blog URL and the FileName computed above.
                Response.Write("            <link>" + FileUrl + "/" + FileName + "</link>\n");
                Response.Write("            <title><![CDATA["
                    + Caltenix.DataType.TextCheck.HtmlClean(dr["Title"].ToString()) + "]]></title>\n");
                Response.Write("            <author>" + System.Security.SecurityElement.Escape(dr["AuthorName"].ToString()) + "</author>\n");
                Response.Write("            <category><![CDATA[" + CategoryDisplayName + "]]></category>\n");
                // The "r" format gives the RFC 1123 date pattern that RSS pubDate expects.
                Response.Write("            <pubDate>" + PostTime.ToString("r") + "</pubDate>\n");
                if (!string.IsNullOrEmpty(Source))
                {
                    Response.Write("            " + Source + "\n");
                }
                Response.Write("            <guid>" + FileUrl + "/" + FileName + "</guid>\n");
                Response.Write("            <description><![CDATA[" + ArticleBody + "]]></description>\n");
                Response.Write("        </item>\n");
            }

            Response.Write("    </channel>\n");
            Response.Write("</rss>\n");
            // Ending the response here keeps anything else the page might render from being
            // written after the closing rss tag.
            Response.End();
        }
    }
}
