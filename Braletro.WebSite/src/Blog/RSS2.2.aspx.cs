/*
 * Serves an RSS 2.0 feed of recent articles, built by writing the XML straight to the response
 * rather than rendering the page. The channel header describes either one channel or the whole
 * site, depending on whether the ChannelID in the request loads a real channel. Up to twenty
 * articles are then loaded, and each row is joined with its blog and category to build item links,
 * summaries and optional source elements. The response is ended after the closing tags so nothing
 * else is appended to the XML.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web.ControlHelper;
using Caltenix.DataType;

using Braletro.Article.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Entity;
using Braletro.Common;
using Braletro.Common.Web;

using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog
{
    public class RSS2 : Braletro.Blog.Web.PageBase.Blog
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //取出栏目标识
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", String.Empty);

            int ChannelID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", String.Empty), -1, Int32.MaxValue, -1);
            // 读取栏目信息
            Braletro.Public.BusinessRules.Channel priChannel = new Braletro.Public.BusinessRules.Channel();
            // The loaded channel decides the feed header; a null result or one with no positive ID
            // gives the site-wide title and link below.
            Braletro.Public.Entity.pbChannel myChannelPara = priChannel.LoadData(ChannelID);

            // The encoding in the XML declaration is taken from AppSetting.ResponseEncoding, so it
            // should match the encoding the response actually uses.
            Response.ContentType = "text/xml";
            Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");
            Response.Write("<rss version=\"2.0\">\n");
            Response.Write("    <channel>\n");
            if (myChannelPara != null && myChannelPara.ID > 0)
            {
                Response.Write("        <title>" + Config["SystemName"] + " - " + myChannelPara.DisplayName + "</title>\n");
                Response.Write("        <link>" + AppUrl + "/Channel" + ExtensionName + "?ChannelID=" + ChannelID + "</link>\n");
                Response.Write("        <description><![CDATA[" + Config["SystemName"] + " - " + myChannelPara.DisplayName + "]]></description>\n");
            }
            else
            {
                Response.Write("        <title>" + Config["SystemName"] + "</title>\n");
                Response.Write("        <link>" + AppUrl + "/Default" + ExtensionName + "</link>\n");
                Response.Write("        <description><![CDATA[" + Config["SystemName"] + "]]></description>\n");
            }
            Response.Write("        <language>" + AppSetting.Lang + "</language>\n");
            Response.Write("        <copyright><![CDATA[Copyright " + Config["AdminMail"] + "]]></copyright>\n");
            Response.Write("        <webMaster><![CDATA[" + Config["AdminMail"] + "]]></webMaster>\n");
            Response.Write("        <managingEditor><![CDATA[" + Config["AdminMail"] + "]]></managingEditor>\n");

            Response.Write("        <generator>Braletro.Blog 1.02 Build070325</generator>\n");

            // topN is passed as the last argument to LoadDataSet, so at most this many items are
            // written.
            int topN = 20;
            Braletro.Article.BusinessRules.Article myArticle = new Braletro.Article.BusinessRules.Article();
            DataSet myDataSet = myArticle.LoadDataSet(ChannelID, -1, -1, PostType, 1, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, topN);

            Braletro.Blog.BusinessRules.Blog myBlogPri = new Braletro.Blog.BusinessRules.Blog();
            Braletro.Public.BusinessRules.Category priCategory = new Braletro.Public.BusinessRules.Category();

            foreach (DataRow myDataRow in myDataSet.Tables[0].Rows)
            {
                // Each row triggers its own blog lookup, because the item links and the source
                // fallback depend on that blog's URL.
                Braletro.Blog.Entity.bgBlog myBlog = myBlogPri.LoadData((int)myDataRow["BlogID"]);

                DateTime myPostTime = (DateTime)myDataRow["PostTime"];
                string UrlName = myDataRow["Name"].ToString();
                string UrlPostType = myDataRow["PostType"].ToString();
                string bUrl = Helper.GetMyBloggerUrl(myBlog);

                // Rows without a Name get a date path from their post time plus the row ID, so a
                // post with ID 42 becomes yyyy/MM/dd/42.
                if (UrlName == string.Empty)
                {
                    UrlName = UrlName + myPostTime.ToString("yyyy") + "/" + myPostTime.ToString("MM") + "/" + myPostTime.ToString("dd") + "/" + myDataRow["ID"];
                }

                // The post type and the site extension wrap the name, giving for example
                // PostType/yyyy/MM/dd/42 followed by ExtensionName, relative to the blogger URL.
                UrlName = UrlPostType + "/" + UrlName + ExtensionName;

                string myExcerpt;

                // The excerpt is used when the blog prefers excerpts, or whenever the row has a
                // password, so a protected post's body is never put in the feed.
                if (myBlog.RssUseExcerpt || !String.IsNullOrEmpty(myDataRow["Password"].ToString()))
                {
                    myExcerpt = myDataRow["Excerpt"].ToString();
                }
                else
                {
                    myExcerpt = myDataRow["Body"].ToString();
                }

                string mySourceHtml = string.Empty;

                // A source element is written only when SourceName is set; without a SourceUrl it
                // points at the blogger's own URL instead.
                if (!string.IsNullOrEmpty(myDataRow["SourceName"].ToString()))
                {
                    if (!string.IsNullOrEmpty(myDataRow["SourceUrl"].ToString()))
                    {
                        mySourceHtml = "<source url=\"" + HttpUtility.HtmlEncode(myDataRow["SourceUrl"].ToString()) + "\">" + HttpUtility.HtmlEncode(myDataRow["SourceName"].ToString()) + "</source>";
                    }
                    else
                    {
                        mySourceHtml = "<source url=\"" + bUrl + "\">" + HttpUtility.HtmlEncode(myDataRow["SourceName"].ToString()) + "</source>";
                    }
                }

                string CategoryName;
                // A category that cannot be loaded gets a fixed fallback name, so every item still
                // carries a category element.
                Braletro.Public.Entity.pbCategory myCategory = priCategory.LoadData((int)myDataRow["CategoryID"]);

                if (myCategory != null)
                {
                    CategoryName = myCategory.DisplayName;
                }
                else
                {
                    CategoryName = "未分类";
                }

                Response.Write("        <item>\n");
                Response.Write("            <link>" + bUrl + "/" + UrlName + "</link>\n");
                Response.Write("            <title><![CDATA[" + TextCheck.HtmlClean(myDataRow["Title"].ToString()) + "]]></title>\n");
                Response.Write("            <author>" + HttpUtility.HtmlEncode(myDataRow["AuthorName"].ToString()) + "</author>\n");
                Response.Write("            <category><![CDATA[" + CategoryName + "]]></category>\n");
                // The "r" format gives the RFC 1123 date form that RSS pubDate expects.
                Response.Write("            <pubDate>" + myPostTime.ToString("r") + "</pubDate>\n");

                if (!String.IsNullOrEmpty(mySourceHtml))
                {
                    Response.Write("            " + mySourceHtml + "\n");
                }

                // The guid repeats the item link, so an item's identity changes if its name, post
                // type or extension changes.
                Response.Write("            <guid>" + bUrl + "/" + UrlName + "</guid>\n");
                Response.Write("            <description><![CDATA[" + myExcerpt + "]]></description>\n");
                Response.Write("        </item>\n");

            }

            Response.Write("    </channel>\n");
            Response.Write("</rss>\n");

            // Ending the response here keeps the page's own markup from being appended after the
            // closing rss tag.
            Response.End();
        }
    }
}
