/*
 * Writes an Atom feed of a blog's newest articles straight to the response as hand-built XML, then
 * ends the request. The category comes from CategoryID, or from CategoryName when no ID is given.
 * The number of entries is the blog's PostPerRss setting, or 10 when that is not positive. Each
 * article row becomes one entry: a permalink, the excerpt or the body, and the category label.
 */
#region 调用命名空间
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.IO;
using Wuqi.Webdiyer;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Article.BusinessRules;
#endregion

namespace Braletro.WebSite.Blogger
{
    public class Atom : Braletro.Blog.Web.PageBase.Blogger
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();

            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            // -1 is both the lower bound and the fallback, so a missing or invalid CategoryID
            // becomes -1 and is passed on to the article query.
            int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
            // The name lookup runs only when no numeric ID was given. An unknown name leaves
            // CategoryID at -1.
            if (CategoryID == -1 & !string.IsNullOrEmpty(CategoryName))
            {
                pbCategory CategoryData = brCategory.LoadData(MyBlogData.ID, CategoryName);
                if (CategoryData != null)
                {
                    CategoryID = CategoryData.ID;
                }
                CategoryData = null;
            }


            #region Rss
            // The owner's member record is loaded before any output is written.
            Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
            brMember.LoadData(MyBlogData.MemberID);

            Response.ContentType = "text/xml";
            // The XML declaration names the configured response encoding so that feed readers
            // decode the text correctly.
            Response.Write("<?xml version=\"1.0\" encoding=\"" + Common.AppSetting.ResponseEncoding + "\"?>\n");

            Response.Write("<feed xmlns=\"http://www.w3.org/2005/Atom\">\n");
            Response.Write("    <title type=\"html\"><![CDATA[" + MyBlogData.Title + "]]></title>\n");
            Response.Write("    <subtitle type=\"html\"><![CDATA[" + MyBlogData.Title + "]]></subtitle>\n");
            Response.Write("    <id>" + MyBloggerUrl + "</id>\n");
            Response.Write("    <link rel=\"alternate\" type=\"text/html\" href=\"" + MyBloggerUrl + "\" /> \n");
            Response.Write("    <link rel=\"self\" type=\"application/atom+xml\" href=\"" + MyBloggerUrl + "/Atom" + ExtensionName + "\" />\n");
            Response.Write("    <generator uri=\"http://www.weblog.example\" version=\"1.02\">Braletro.Blog 1.02 Build070325</generator>\n");

            // For example, PostPerRss 0 or -5 gives 10 entries, and 20 gives 20.
            int RecordCountPerPage = 0;
            if (MyBlogData.PostPerRss > 0)
            {
                RecordCountPerPage = MyBlogData.PostPerRss;
            }
            else
            {
                RecordCountPerPage = 10;
            }

            Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
            // The query starts at offset 0 and returns at most RecordCountPerPage rows. Date
            // bounds MinValue..MaxValue place no limit on time.
            DataSet ds = brArticle.LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, 1, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, RecordCountPerPage);

            // The feed-level updated element takes the PostTime of the first row and is left out
            // when no rows come back.
            if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0] != null)
            {
                // The "zzz" specifier writes the UTC offset, such as +08:00. The invariant culture
                // keeps the date digits and separators fixed whatever the server locale.
                Response.Write("    <updated>" + ((DateTime)ds.Tables[0].Rows[0]["PostTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
            }

            foreach (DataRow myrow in ds.Tables[0].Rows)
            {

                DateTime PostTime = (DateTime)myrow["PostTime"];
                string FileName = myrow["Name"].ToString();
                string ItemPostType = myrow["PostType"].ToString();
                // Articles with a Name get Url/Name. Unnamed ones use their ID under a date path.
                // For example, ID 42 of type Post gives MyBloggerUrl/Post/yyyy/MM/dd/42 plus
                // ExtensionName.
                string Url = MyBloggerUrl + "/" + ItemPostType;
                if (FileName == string.Empty)
                {
                    FileName = myrow["ID"].ToString();
                    Url = Url + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd");
                }
                FileName = FileName + "" + ExtensionName;
                string PostText = string.Empty;
                // Password-protected articles always give the excerpt, so their body never appears
                // in the feed.
                if (MyBlogData.RssUseExcerpt || !string.IsNullOrEmpty(myrow["Password"].ToString()))
                {
                    PostText = myrow["Excerpt"].ToString();
                }
                else
                {
                    PostText = myrow["Body"].ToString();
                }

                // The category is looked up once per row. A missing category gets a fixed
                // "uncategorised" label instead of a null.
                pbCategory MyCategory = brCategory.LoadData((int)myrow["CategoryID"]);
                string CategoryDisplayName;
                if (MyCategory != null)
                {
                    CategoryDisplayName = MyCategory.DisplayName;
                }
                else
                {
                    CategoryDisplayName = "未分类";
                }

                Response.Write("    <entry>\n");
                // Title and summary go inside CDATA, so their markup is kept as is. Author name
                // and category label are HTML-encoded because they sit in plain element text and
                // attributes.
                Response.Write("        <title type=\"html\"><![CDATA[" + myrow["Title"] + "]]></title>\n");
                Response.Write("        <author>\n");
                Response.Write("            <name>" + System.Web.HttpUtility.HtmlEncode(myrow["AuthorName"].ToString()) + "</name>\n");
                Response.Write("            <uri>" + MyBloggerUrl + "</uri>\n");
                Response.Write("            <email></email>\n");
                Response.Write("        </author>\n");
                Response.Write("        <category term=\"\" scheme=\"" + MyBloggerUrl + "?CategoryID=" + myrow["CategoryID"] + "\" label=\"" + System.Web.HttpUtility.HtmlEncode(CategoryDisplayName) + "\" />\n");
                Response.Write("        <updated>" + ((DateTime)myrow["UpdateTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
                Response.Write("        <published>" + PostTime.ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</published>\n");
                Response.Write("        <summary type=\"html\"><![CDATA[" + PostText + "]]></summary>\n");
                Response.Write("        <link rel=\"alternate\" type=\"text/html\" href=\"" + Url + "/" + FileName + "\" />\n");
                // The permalink also serves as the entry id, so changing the URL scheme changes
                // every entry's identity for feed readers.
                Response.Write("        <id>" + Url + "/" + FileName + "</id>\n");

                Response.Write("    </entry>\n");
            }

            Response.Write("</feed>\n");
            // Response.End stops the page here, so nothing else is appended after the closing feed
            // element.
            Response.End();
            #endregion
        }
    }
}
