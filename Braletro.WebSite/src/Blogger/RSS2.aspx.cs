/*
 * Writes an RSS 2.0 feed for the blog straight into the response as text, then ends the response
 * so no page markup follows. The same PostType, CategoryID and CategoryName parameters that the
 * post list page puts into its feed link choose which posts appear. A channel header is built from
 * the blog and its owner's member record. Then one item is written for each post returned, up to
 * the blog's PostPerRss count or 10, always at visibility level 1. Each item carries a link,
 * title, author, category, date, optional source, guid and a body that is either the excerpt or
 * the full text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.DataType;
using Convert = Caltenix.DataType.Convert;

using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Entity;
using Braletro.Album.BusinessRules;
using Braletro.Album.Entity;
using Braletro.Article.BusinessRules;
using Braletro.Public.Common;

namespace Braletro.WebSite.Blogger
{
    public class RSS2 : Braletro.Blog.Web.PageBase.Blogger
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //设置必要参数
            Category brCategory = new Category();
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            int CategoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
            // The name is used only when no CategoryID is given; a name that matches nothing
            // leaves -1 (no category filter), and an explicit 0 still selects uncategorized posts.
            if (CategoryID==-1)
            {
                if (!string.IsNullOrEmpty(CategoryName))
                {
                    pbCategory Category = brCategory.LoadData(MyBlogData.ID, CategoryName);
                    if (Category != null)
                    {
                        CategoryID = Category.ID;
                    }
                    Category = null;
                }
            }
            pbMember MemberData = new Member().LoadData(MyBlogData.MemberID);

            //开始输出RSS
            Response.ContentType = "text/xml";
            // The declared encoding comes from the ResponseEncoding setting, so it should match
            // the encoding the response is actually written in.
            Response.Write("<?xml version=\"1.0\" encoding=\"" + Common.AppSetting.ResponseEncoding + "\"?>\n");
            Response.Write("<rss version=\"2.0\">\n");
            Response.Write("    <channel>\n");
            Response.Write("        <title>" + HttpUtility.HtmlEncode(MyBlogData.Title) + "</title>\n");
            Response.Write("        <link>" + MyBloggerUrl + "/Default" + ExtensionName + "</link>\n");
            // SubTitle is placed in CDATA without encoding, unlike the title, which is
            // HTML-encoded.
            Response.Write("        <description><![CDATA[" + MyBlogData.SubTitle + "]]></description>\n");
            Response.Write("        <language>" + MyBlogData.Lang + "</language>\n");
            Response.Write("        <copyright><![CDATA[Copyright " + MyBlogData.AddTime.Year + " " + MemberData.DisplayName + "]]></copyright>\n");
            Response.Write("        <webMaster><![CDATA[" + Config["AdminMail"] + "]]></webMaster>\n");
            Response.Write("        <managingEditor><![CDATA[" + MemberData.Email + "]]></managingEditor>\n");
            Response.Write("        <generator>Braletro.Blog 1.02 Build070325</generator>\n");
            Response.Write("        <image>\n");
            Response.Write("\t        <title>" + HttpUtility.HtmlEncode(MyBlogData.Title) + "</title>\n");
            Response.Write("\t        <url>logos</url>\n");
            Response.Write("            <link>" + MyBloggerUrl + "/Default" + ExtensionName + "</link>\n");
            Response.Write("\t        <description>" + HttpUtility.HtmlEncode(MyBlogData.Title) + "</description>\n");
            Response.Write("        </image>\n");

            //变量准备
            int ArticleNum = 0;
            // A PostPerRss of 0 or less falls back to 10 items.
            if (MyBlogData.PostPerRss>0)
            {
                ArticleNum = MyBlogData.PostPerRss;
            }
            else
            {
                ArticleNum = 10;
            }
            Braletro.Article.BusinessRules.Article Article = new Braletro.Article.BusinessRules.Article();
            // Level 1 is fixed here, the same level the post list page uses for visitors who are
            // not logged in, so the feed ignores who is asking.
            DataSet dsArticle = Article.LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, 1, true,
                DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, ArticleNum);

            //内部变量
            string link;
            string FileName;
            string TempPostType;
            string Body;
            string Source;
            string CategoryHtml;
            DateTime PostTime;
            pbCategory tmpCategory;

            //循环生成  Item
            foreach (DataRow drArticle in dsArticle.Tables[0].Rows)
            {
                PostTime = (DateTime)drArticle["PostTime"];
                FileName = drArticle["Name"].ToString();
                TempPostType = drArticle["PostType"].ToString();

                // Links match the post list page's paths, e.g. MyBloggerUrl/Article/name.ext for
                // named posts and MyBloggerUrl/Article/2007/03/05/42.ext for unnamed ones.
                link = MyBloggerUrl + "/" + TempPostType;
                if (FileName == string.Empty)
                {
                    FileName = drArticle["ID"].ToString();
                    link = link + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd");
                }
                FileName = FileName + "" + ExtensionName;

                // Password-protected posts always get only their excerpt, whatever the blog's
                // RssUseExcerpt setting.
                if (MyBlogData.RssUseExcerpt == true || !string.IsNullOrEmpty(drArticle["Password"].ToString()))
                {
                    //RSS摘要
                    Body = drArticle["Excerpt"].ToString();
                }
                else
                {
                    //全文输出
                    Body = drArticle["Body"].ToString();
                }

                Source = string.Empty;
                // A source element is written only when SourceName is set, and its url falls back
                // to the blog URL when SourceUrl is empty.
                if (!string.IsNullOrEmpty(drArticle["SourceName"].ToString()))
                {
                    if (!string.IsNullOrEmpty(drArticle["SourceUrl"].ToString()))
                    {
                        Source = "<source url=\"" + HttpUtility.HtmlEncode(drArticle["SourceUrl"].ToString()) + "\">" + HttpUtility.HtmlEncode(drArticle["SourceName"].ToString()) + "</source>";
                    }
                    else
                    {
                        Source = "<source url=\"" + MyBloggerUrl + "\">" + HttpUtility.HtmlEncode(drArticle["SourceName"].ToString()) + "</source>";
                    }
                }

                // Unlike the post list page, any category that is found shows its DisplayName
                // here, even one with ID 0; only a missing category shows as uncategorized.
                tmpCategory = brCategory.LoadData((int)drArticle["CategoryID"]);
                if (tmpCategory != null)
                {
                    CategoryHtml = tmpCategory.DisplayName;
                }
                else
                {
                    CategoryHtml = "未分类";
                }

                Response.Write("        <item>\n");
                Response.Write("            <link>" + link + "/" + FileName + "</link>\n");
                Response.Write("            <title><![CDATA[" + drArticle["Title"] + "]]></title>\n");
                Response.Write("            <author>" + HttpUtility.HtmlEncode(drArticle["AuthorName"].ToString()) + "</author>\n");
                Response.Write("            <category><![CDATA[" + CategoryHtml + "]]></category>\n");
                Response.Write("            <pubDate>" + PostTime.ToString("r") + "</pubDate>\n");
                if (!string.IsNullOrEmpty(Source))
                {
                    Response.Write("            " + Source + "\n");
                }
                // The guid repeats the item link, so a post whose Name or PostType changes gets a
                // new guid.
                Response.Write("            <guid>" + link + "/" + FileName + "</guid>\n");
                Response.Write("            <description><![CDATA[" + Body + "]]></description>\n");                
                Response.Write("        </item>\n");
            }

            Response.Write("    </channel>\n");
            Response.Write("</rss>\n");
            // Ending the response keeps the page's own markup from being added after the XML.
            Response.End();
        }
    }
}
