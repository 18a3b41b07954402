/*
 * Writes an RSS 2.0 feed for the current blog straight into the response, building the XML from
 * concatenated strings. A category can be chosen by numeric CategoryID or, failing that, by
 * CategoryName looked up within this blog, and PostType narrows the posts further. The channel
 * header comes from MyBlogData and the blog owner's member record. A capped number of issued posts
 * is then loaded, and each row becomes an item whose link, body, source and category are worked
 * out from its columns.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using Braletro.Blog.Entity;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Article.BusinessRules;
using Braletro.Blog.Web.PageBase;

using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;

namespace Braletro.WebSite.Blogger
{
	public class RSS2 : Braletro.Blog.Web.PageBase.Blogger
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// One instance serves both the name lookup below and the per-item category lookup in
			// the loop.
			Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();

			string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
			// -1 is the "no category given" value; only while it stays -1 does the name lookup
			// below run.
			int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
			string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
			if (CategoryID == -1 && !string.IsNullOrEmpty(CategoryName))
			{
				// The lookup is scoped to this blog's ID, so a category with the same name in
				// another blog is not matched; if none is found CategoryID stays -1.
				pbCategory Category = brCategory.LoadData(MyBlogData.ID, CategoryName);
				if (Category != null)
				{
					CategoryID = Category.ID;
				}
				Category = null;
			}

			//构造Xml文档
			Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
			pbMember Member = brMember.LoadData(MyBlogData.MemberID); ;

			Response.ContentType = "text/xml";
			// The declared encoding is read from AppSetting.ResponseEncoding.
			Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");
			Response.Write("<rss version=\"2.0\">\n");
			Response.Write("    <channel>\n");
			// Plain-text elements go through SecurityElement.Escape, which turns <, >, &, quotes
			// and apostrophes into entities; fields that may hold markup are wrapped in CDATA
			// instead.
			Response.Write("        <title>" + System.Security.SecurityElement.Escape(MyBlogData.Title) + "</title>\n");
			Response.Write("        <link>" + MyBloggerUrl + "/Default" + ExtensionName + "</link>\n");
			Response.Write("        <description><![CDATA[" + MyBlogData.SubTitle + "]]></description>\n");
			Response.Write("        <language>" + MyBlogData.Lang + "</language>\n");
			Response.Write("        <copyright><![CDATA[Copyright " + MyBlogData.AddTime.Year + " " + Member.DisplayName + "]]></copyright>\n");
			Response.Write("        <webMaster><![CDATA[" + Config["AdminMail"] + "]]></webMaster>\n");
			Response.Write("        <managingEditor><![CDATA[" + Member.Email + "]]></managingEditor>\n");
			Response.Write("        <generator>Braletro.Blog 1.02 Build070308</generator>\n");
			Response.Write("        <image>\n");
			Response.Write("\t        <title>" + System.Security.SecurityElement.Escape(MyBlogData.Title) + "</title>\n");
			Response.Write("\t        <url>logos</url>\n");
			Response.Write("            <link>" + MyBloggerUrl + "/Default" + ExtensionName + "</link>\n");
			Response.Write("\t        <description>" + System.Security.SecurityElement.Escape(MyBlogData.Title) + "</description>\n");
			Response.Write("        </image>\n");

			// The feed length comes from the blog's PostPerRss setting; zero or a negative value
			// falls back to 10, so a setting of 25 gives 25 items and 0 gives 10.
			int TopNum = 0;
			if (MyBlogData.PostPerRss > 0)
			{
				TopNum = MyBlogData.PostPerRss;
			}
			else
			{
				TopNum = 10;
			}

			// CategoryID may still be -1 here, and TopNum is passed as the last argument to cap
			// how many rows come back.
			DataSet dsPostList = new Braletro.Article.BusinessRules.Article().LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, (short)PostStatus.Issued, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, TopNum);
			foreach (DataRow dr in dsPostList.Tables[0].Rows)
			{
				DateTime PostTime = (DateTime)dr["PostTime"];
				string PostFile = dr["Name"].ToString();
				string postType = dr["PostType"].ToString();
				string PostUrl = MyBloggerUrl + "/" + postType;
				// Posts without a file name are addressed by ID under year/month/day folders built
				// from PostTime, e.g. MyBloggerUrl/type/yyyy/MM/dd/ID plus ExtensionName; named
				// posts sit directly under the type folder.
				if (PostFile == string.Empty)
				{
					PostFile = dr["ID"].ToString();
					PostUrl += "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd");
				}
				PostFile = PostFile + "" + ExtensionName;

				string PostBody = "";
				// A password-protected post only ever exposes its excerpt, even when the blog is
				// set to publish full bodies.
				if (MyBlogData.RssUseExcerpt || !string.IsNullOrEmpty(dr["Password"].ToString()))
				{
					PostBody = dr["Excerpt"].ToString();
				}
				else
				{
					PostBody = dr["Body"].ToString();
				}

				string SourceHtml = string.Empty;
				// A source element is written only when SourceName is set; without a SourceUrl it
				// points at the blog's own URL.
				if (!string.IsNullOrEmpty(dr["SourceName"].ToString()))
				{
					if (!string.IsNullOrEmpty(dr["SourceUrl"].ToString()))
					{
						SourceHtml = "<source url=\"" + System.Security.SecurityElement.Escape(dr["SourceUrl"].ToString()) + "\">" + System.Security.SecurityElement.Escape(dr["SourceName"].ToString()) + "</source>";
					}
					else
					{
						SourceHtml = "<source url=\"" + MyBloggerUrl + "\">" + System.Security.SecurityElement.Escape(dr["SourceName"].ToString()) + "</source>";
					}
				}

				// Each item needs its own category lookup; a missing category gets a fixed
				// fallback name.
				pbCategory tmpCategory = brCategory.LoadData((int)dr["CategoryID"]);
				string tmpCategoryName = string.Empty;
				if (tmpCategory != null)
				{
					tmpCategoryName = tmpCategory.DisplayName;
				}
				else
				{
					tmpCategoryName = "未分类";
				}

				Response.Write("        <item>\n");
				Response.Write("            <link>" + PostUrl + "/" + PostFile + "</link>\n");
				Response.Write("            <title><![CDATA[" + dr["Title"] + "]]></title>\n");
				Response.Write("            <author>" + System.Security.SecurityElement.Escape(dr["AuthorName"].ToString()) + "</author>\n");
				Response.Write("            <category><![CDATA[" + tmpCategoryName + "]]></category>\n");
				// The "r" format gives the RFC 1123 pattern that RSS pubDate uses.
				Response.Write("            <pubDate>" + PostTime.ToString("r") + "</pubDate>\n");
				if (!string.IsNullOrEmpty(SourceHtml))
				{
					Response.Write("            " + SourceHtml + "\n");
				}
				// The guid repeats the item link, so a post's identity follows its URL.
				Response.Write("            <guid>" + PostUrl + "/" + PostFile + "</guid>\n");
				Response.Write("            <description><![CDATA[" + PostBody + "]]></description>\n");
				Response.Write("        </item>\n");
			}

			Response.Write("    </channel>\n");
			Response.Write("</rss>\n");

			// Ending the response here stops any page markup from being written after the feed.
			Response.End();
		}
	}
}
