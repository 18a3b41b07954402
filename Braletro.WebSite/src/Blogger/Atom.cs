/*
 * Writes an Atom feed of one blog's posts straight to the response as XML. The optional PostType,
 * CategoryID and CategoryName request parameters pick which posts are included, and a category
 * name is turned into an ID only when no usable ID was given. Up to PostPerRss posts are loaded
 * (10 when that setting is not positive), and each row becomes one entry. The feed-level updated
 * time comes from the first returned row. Each entry's link is built from the blog URL, the post
 * type, and either the post name or a date path plus ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Article.BusinessRules;

namespace Braletro.WebSite.Blogger
{
    public class Atom : Braletro.Blog.Web.PageBase.Blogger
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            // The range is -1 to int.MaxValue and the fallback is -1, so an absent or unusable
            // CategoryID stays -1, which marks "no category given" here.
            int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
            // An explicit CategoryID wins; the name is looked up only within this blog, and an
            // unknown name leaves CategoryID at -1.
            if (CategoryID == -1 && !string.IsNullOrEmpty(CategoryName))
            {
                pbCategory eCategory = brCategory.LoadData(MyBlogData.ID, CategoryName);
                if (eCategory != null)
                {
                    CategoryID = eCategory.ID;
                }
                eCategory = null;
            }

            Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
            pbMember entMember = brMember.LoadData(MyBlogData.MemberID);

            // Headers and the feed preamble are written before the posts are queried, so the XML
            // is produced in a single forward pass.
            Response.ContentType = "text/xml";
            Response.Write("<?xml version=\"1.0\" encoding=\"" + Braletro.Common.AppSetting.ResponseEncoding + "\"?>\n");
            Response.Write("<feed xmlns=\"http://www.w3.org/2005/Atom\">\n");
            Response.Write("    <title type=\"html\"><![CDATA[" + MyBlogData.Title + "]]></title>\n");
            Response.Write("    <subtitle type=\"html\"><![CDATA[" + MyBlogData.Title + "]]></subtitle>\n");
            Response.Write("    <id>" + MyBloggerUrl + "</id>\n");
            Response.Write("    <link rel=\"alternate\" type=\"text/html\" href=\"" + MyBloggerUrl + "\" /> \n");
            Response.Write("    <link rel=\"self\" type=\"application/atom+xml\" href=\"" + MyBloggerUrl + "/Atom" + ExtensionName + "\" />\n");
            Response.Write("    <generator uri=\"http://www.braletro.org\" version=\"1.02\">Braletro.Blog 1.02 Build070308</generator>\n");

            // A non-positive PostPerRss setting falls back to 10 entries, e.g. 0 gives 10 and 25
            // gives 25.
            int iLimit = 0;
            if (MyBlogData.PostPerRss>0)
            {
                iLimit = MyBlogData.PostPerRss;
            }else{
                iLimit = 10;
            }
            Braletro.Article.BusinessRules.Article brArticle=new Braletro.Article.BusinessRules.Article();
            // Filters by this blog, the resolved CategoryID, PostType and Normal status over the
            // full DateTime range; the final argument is the iLimit worked out above.
            DataSet ds = brArticle.LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, (short)enumPostStatus.Normal, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, iLimit);
            // The feed-level updated element uses the first row's PostTime and is left out when no
            // rows come back; zzz writes the offset as +hh:mm, as Atom dates need.
            if (ds != null && ds.Tables[0]!=null && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]!=null)
            {
                Response.Write("    <updated>" + ((DateTime)ds.Tables[0].Rows[0]["PostTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
            }
            string url, subject, poststr, abstracts, authorstr;
            DateTime postdate;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                postdate = (DateTime)dr["PostTime"];
                subject = dr["Name"].ToString();
                poststr = dr["PostType"].ToString();
                // Named posts link as blog/PostType/Name; unnamed ones fall back to the ID under a
                // date path, e.g. ID 42 gives blog/PostType/yyyy/MM/dd/42 plus ExtensionName.
                url = MyBloggerUrl + "/" + poststr;
                if (subject == string.Empty)
                {
                    subject = dr["ID"].ToString();
                    url += "/" + postdate.ToString("yyyy") + "/" + postdate.ToString("MM") + "/" + postdate.ToString("dd");
                }
                    subject = subject + "" + ExtensionName;
                // The full body is sent only when excerpt mode is off and the post has no
                // password; password-protected posts always get the excerpt.
                if (!MyBlogData.RssUseExcerpt && string.IsNullOrEmpty(dr["Password"].ToString()))
                {
                    abstracts = dr["Body"].ToString();
                }
                else
                {
                    abstracts = dr["Excerpt"].ToString();
                }


                authorstr = string.Empty;
                // A source element is built only when SourceName is set, using SourceUrl if
                // present and otherwise the blog URL.
                if (!string.IsNullOrEmpty(dr["SourceName"].ToString()))
                {
                    if (!string.IsNullOrEmpty(dr["SourceUrl"].ToString()))
                    {
                        authorstr = "<source url=\"" + dr["SourceUrl"].ToString() + "\">" + dr["SourceName"] + "</source>";
                    }
                    else
                    {
                        authorstr = "<source url=\"" + MyBloggerUrl + "\">" + dr["SourceName"] + "</source>";
                    }
                }

                Response.Write("    <entry>\n");
                Response.Write("        <title type=\"html\"><![CDATA[" + dr["Title"] + "]]></title>\n");
                Response.Write("        <author>\n");
                Response.Write("            <name>" + dr["AuthorName"] + "</name>\n");
                Response.Write("            <uri>" + MyBloggerUrl + "</uri>\n");
                Response.Write("            <email></email>\n");
                Response.Write("        </author>\n");
                // One category lookup per entry; poststr is free to reuse here because url was
                // already built from it, and a missing category gets a fixed fallback label.
                pbCategory eCategory = brCategory.LoadData((int)dr["CategoryID"]);
                if (eCategory != null)
                {
                    poststr = eCategory.DisplayName;
                }
                else
                {
                    poststr = "未分类";
                }
                // The scheme points at the blog filtered to this post's category.
                Response.Write("        <category term=\"\" scheme=\"" + MyBloggerUrl + "?CategoryID=" + dr["CategoryID"] + "\" label=\"" + poststr + "\" />\n");
                Response.Write("        <updated>" + ((DateTime)dr["UpdateTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
                Response.Write("        <published>" + postdate.ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</published>\n");
                Response.Write("        <summary type=\"html\"><![CDATA[" + abstracts + "]]></summary>\n");
                // link and id share the same URL, so each entry's id is its post address.
                Response.Write("        <link rel=\"alternate\" type=\"text/html\" href=\"" + url + "/" + subject + "\" />\n");
                Response.Write("        <id>" + url + "/" + subject + "</id>\n");
                Response.Write("    </entry>\n");
            }

            Response.Write("</feed>\n");
            // Ending the response stops the page from appending any further output after the feed.
            Response.End();
        }
    }
}
