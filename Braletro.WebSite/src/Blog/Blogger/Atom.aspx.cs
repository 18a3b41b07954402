/*
 * Writes an Atom feed of the current blog's posts straight to the response as XML text, then ends
 * the response so no page markup follows. A category can be chosen by CategoryID or, when no
 * usable ID is given, by CategoryName looked up within this blog. Posts are loaded in one call
 * capped by the blog's PostPerRss setting. Each row becomes one entry whose link, summary and
 * category label are derived from its columns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Blog.Web.PageBase;
using RBD = Braletro.Blog.Article.BusinessRules;
using PBD = Braletro.Public.BusinessRules;
using PBE = Braletro.Public.Entity;

namespace Braletro.WebSite.Blog.Blogger
{
    public partial class Atom : Braletro.Blog.Web.PageBase.Blogger
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            PBD::Category pbCategory = new PBD::Category();

            string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
            // The lower bound and the fallback are both -1, so -1 marks a missing or unusable
            // CategoryID.
            int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);

            // The name lookup is tried only when no ID was given. An unknown name leaves
            // CategoryID at -1.
            if ((CategoryID == -1) && !string.IsNullOrEmpty(CategoryName))
            {
                PBE::pbCategory pbCategory_Entity = pbCategory.LoadData(base.MyBlogData.ID, CategoryName);
                if (pbCategory_Entity != null) CategoryID = pbCategory_Entity.ID;
                pbCategory_Entity = null;
            }

            PBD::Member pbMember = new PBD::Member();
            pbMember.LoadData(base.MyBlogData.MemberID);

            base.Response.ContentType = "text/xml";
            base.Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");
            base.Response.Write("<feed xmlns=\"http://www.w3.org/2005/Atom\">\n");
            base.Response.Write("    <title type=\"html\"><![CDATA[" + base.MyBlogData.Title + "]]></title>\n");
            base.Response.Write("    <subtitle type=\"html\"><![CDATA[" + base.MyBlogData.Title + "]]></subtitle>\n");
            base.Response.Write("    <id>" + base.MyBloggerUrl + "</id>\n");
            base.Response.Write("    <link rel=\"alternate\" type=\"text/html\" href=\"" + base.MyBloggerUrl + "\" /> \n");
            base.Response.Write("    <link rel=\"self\" type=\"application/atom+xml\" href=\"" + base.MyBloggerUrl + "/Atom" + base.ExtensionName + "\" />\n");
            base.Response.Write("    <generator uri=\"http://www.blogsoft.example\" version=\"1.0.061202\">Braletro.Blog 1.0</generator>\n");

            //文章处理start
            int limit = 0;
            // A PostPerRss of zero or below falls back to 10 entries. For example, PostPerRss 25
            // gives 25 and PostPerRss 0 gives 10.
            if (base.MyBlogData.PostPerRss > 0)
            {
                limit = base.MyBlogData.PostPerRss;
            }
            else
            {
                limit = 10;
            }

            RBD::Article ArticleBusiness = new RBD::Article();
            DataSet MyDataSet = ArticleBusiness.LoadDataSet(-1, base.MyBlogData.ID, CategoryID, PostType, (short)1, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, limit);

            // The feed-level updated element is taken from the first returned row's PostTime. It
            // is left out when no rows come back.
            if (MyDataSet != null && MyDataSet.Tables[0] != null && MyDataSet.Tables[0].Rows.Count > 0 && MyDataSet.Tables[0].Rows[0] != null)
            {
                // With invariant culture, the zzz specifier writes the UTC offset with a colon,
                // such as +08:00, giving an RFC 3339 style timestamp.
                base.Response.Write("    <updated>" + ((DateTime)MyDataSet.Tables[0].Rows[0]["PostTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
            }

            foreach (DataRow dr in MyDataSet.Tables[0].Rows)
            {
                DateTime dt = (DateTime)dr["PostTime"];

                string name = dr["Name"].ToString();
                string ptype = dr["PostType"].ToString();

                string xlink = base.MyBloggerUrl + "/" + ptype;

                // Posts without a Name are addressed by ID under a dated path. A post with ID 42
                // and PostType Article gives MyBloggerUrl/Article/yyyy/MM/dd/42 plus
                // ExtensionName, while a post named hello gives MyBloggerUrl/Article/hello plus
                // ExtensionName.
                if (name == string.Empty)
                {
                    name = dr["ID"].ToString();
                    xlink = xlink + "/" + dt.ToString("yyyy") + "/" + dt.ToString("MM") + "/" + dt.ToString("dd");
                }

                name = name + "" + base.ExtensionName;

                string summary;
                // Posts with a password always use the excerpt, so their body is not written into
                // the feed. For other posts, RssUseExcerpt chooses between the excerpt and the
                // full body.
                if (base.MyBlogData.RssUseExcerpt || !string.IsNullOrEmpty(dr["Password"].ToString()))
                {
                    summary = dr["Excerpt"].ToString();
                }
                else
                {
                    summary = dr["Body"].ToString();
                }

                string source = string.Empty;

                if (!string.IsNullOrEmpty(dr["SourceName"].ToString()))
                {
                    if (!string.IsNullOrEmpty(dr["SourceUrl"].ToString()))
                    {
                        source = "<source url=\"" + dr["SourceUrl"].ToString() + "\">" + dr["SourceName"] + "</source>";
                    }
                    else
                    {
                        source = "<source url=\"" + base.MyBloggerUrl + "\">" + dr["SourceName"] + "</source>";
                    }
                }

                string categoryDisplayName = string.Empty;
                // The category is looked up once per row. Rows whose category does not load get
                // the fixed uncategorised label instead.
                PBE::pbCategory pbCategory_Entity = pbCategory.LoadData((int)dr["CategoryID"]);
                if (pbCategory_Entity != null)
                {
                    categoryDisplayName = pbCategory_Entity.DisplayName;
                }
                else
                {
                    categoryDisplayName = "未分类";
                }

                base.Response.Write("    <entry>\n");
                base.Response.Write("        <title type=\"html\"><![CDATA[" + dr["Title"] + "]]></title>\n");
                base.Response.Write("        <author>\n");
                base.Response.Write("            <name>" + dr["AuthorName"] + "</name>\n");
                base.Response.Write("            <uri>" + base.MyBloggerUrl + "</uri>\n");
                base.Response.Write("            <email></email>\n");
                base.Response.Write("        </author>\n");
                // The scheme attribute links back to the blog filtered by this row's CategoryID.
                base.Response.Write("        <category term=\"\" scheme=\"" + base.MyBloggerUrl + "?CategoryID=" + dr["CategoryID"] + "\" label=\"" + categoryDisplayName + "\" />\n");
                base.Response.Write("        <updated>" + ((DateTime)dr["UpdateTime"]).ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</updated>\n");
                base.Response.Write("        <published>" + dt.ToString("yyyy-MM-dd'T'HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture) + "</published>\n");
                base.Response.Write("        <summary type=\"html\"><![CDATA[" + summary + "]]></summary>\n");
                base.Response.Write("        <link rel=\"alternate\" type=\"text/html\" href=\"" + xlink + "/" + name + "\" />\n");
                // The entry id reuses the alternate link URL, so it stays the same as long as the
                // post's name, type and, for unnamed posts, post date do.
                base.Response.Write("        <id>" + xlink + "/" + name + "</id>\n");
                base.Response.Write("    </entry>\n");
            }
            // The Response.End that follows stops page processing, so nothing from the page is
            // appended after the closing feed tag.
            base.Response.Write("</feed>\n");
            //程序终止
            base.Response.End();
        }
    }
}
