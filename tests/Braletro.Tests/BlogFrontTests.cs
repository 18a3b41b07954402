using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>A blog as its visitors see it: /Blog/demo/... (seeded posts 1 "Hello Braletro" and 2 "second-post").</summary>
	[Collection("site")]
	public class BlogFrontTests
	{
		const string Post1 = "/Blog/demo/Article/2024/01/15/1.aspx";
		const string Post2 = "/Blog/demo/Article/second-post.aspx";

		/// <summary>Posts the comment form of a post; returns the page the site answers with.</summary>
		static string Comment(Browser b, string post, string name, string body)
		{
			var html = b.Get(post);
			var form = Browser.Hidden(html);
			if (html.Contains("$tbAuthorName\"")) form[Browser.FieldName(html, "tbAuthorName")] = name;
			form[Browser.FieldName(html, "tbAuthorMail")] = "";
			form[Browser.FieldName(html, "tbAuthorUrl")] = "";
			form[Browser.FieldName(html, "tbTitle")] = "Re:" + body;
			form[Browser.FieldName(html, "tbBody")] = body;
			form[Browser.FieldName(html, "btSave")] = "x";
			return b.Post(post, form);
		}

		[Fact]
		public void HomeShowsPostsAndSideModulesAndCountsTheVisit()
		{
			var views = int.Parse(Site.Sql("SELECT ViewCount FROM bgBlog WHERE Name='demo'"));
			var referer = "http://example.org/" + Guid.NewGuid().ToString("N");
			var req = new HttpRequestMessage(HttpMethod.Get, Site.Url + "Blog/demo/Default.aspx");
			req.Headers.Add("X-Forwarded-For", "10.1." + new Random().Next(255) + "." + new Random().Next(1, 255));
			req.Headers.Referrer = new Uri(referer);
			var html = new HttpClient().SendAsync(req).Result.Content.ReadAsStringAsync().Result;
			Assert.Contains("/Blog/demo/Article/", html);
			foreach (var title in new[] { "博主资料", "会员面板", "搜索", "日志分类", "随笔", "日志类型", "最新评论", "统计", "公告", "支持" })
				Assert.Contains(title, html);
			Assert.Equal(views + 1, int.Parse(Site.Sql("SELECT ViewCount FROM bgBlog WHERE Name='demo'")));
			Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM bgReferers WHERE BlogID=1 AND ReferingUrl='" + referer + "'"));
		}

		[Fact]
		public void PostListFiltersByCategoryTagDateAndKeyword()
		{
			var b = new Browser();
			var byCategory = b.Get("/Blog/demo/Category/notes/ArticleList.aspx?Year=2024");
			Assert.Contains(Post1, byCategory); Assert.DoesNotContain(Post2, byCategory);
			var byTag = b.Get("/Blog/demo/ArticleList.aspx?Tag=demo&Year=2024");
			Assert.Contains(Post1, byTag); Assert.DoesNotContain(Post2, byTag);
			var byMonth = b.Get("/Blog/demo/ArticleList.aspx?Year=2024&Month=2");
			Assert.Contains(Post2, byMonth); Assert.DoesNotContain(Post1, byMonth);
			var byKeyword = b.Get("/Blog/demo/Default.aspx?Keyword=reached&Year=2024");
			Assert.Contains(Post2, byKeyword); Assert.DoesNotContain(Post1, byKeyword);
			Assert.Contains(Post2, b.Get("/Blog/demo/ArticleList.aspx?Year=2024&Month=2&Day=30"));
			Assert.Contains(Post2, b.Get("/Blog/demo/Default.aspx?Year=2024&Month=2&Day=30"));
			var name = "tagged" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Site.Sql("INSERT INTO bgArticle (CategoryID, ChannelID, BlogID, PostState, CommentStatus, AuthorName, Name, Title, PostType, Tag, Body, PostTime) VALUES (1, 1, 1, 1, 1, 'x', '" + name + "', 'Tagged', 'Article', 'C#', 'b', NOW())");
			try
			{
				Assert.Contains("/Blog/demo/Default.aspx?Tag=C%23\"", b.Get("/Blog/demo/Default.aspx"));
				Assert.Contains("/Blog/demo/Article/" + name, b.Get("/Blog/demo/Default.aspx?Tag=C%23"));
			}
			finally { Site.Sql("DELETE FROM bgArticle WHERE Name='" + name + "'"); }
		}

		[Fact]
		public void FeedsAreWellFormed()
		{
			var b = new Browser();
			var rss = XDocument.Parse(b.Get("/Blog/demo/RSS2.aspx"));
			Assert.Contains(rss.Descendants("item"), i => i.Element("link").Value.EndsWith(Post1));
			XNamespace atom = "http://www.w3.org/2005/Atom";
			var feed = XDocument.Parse(b.Get("/Blog/demo/Atom.aspx"));
			Assert.Contains(feed.Descendants(atom + "entry"), e => e.Element(atom + "id").Value.EndsWith(Post2));
			var name = "sourced" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Site.Sql("INSERT INTO bgArticle (CategoryID, ChannelID, BlogID, PostState, CommentStatus, AuthorName, Name, Title, PostType, SourceName, SourceUrl, Body, PostTime) VALUES (1, 1, 1, 1, 1, 'Tom & Jerry', '" + name + "', 'Sourced', 'Article', 'A & B', 'http://a.example/?a=1&b=2', 'b', NOW())");
			try
			{
				foreach (var path in new[] { "/Blog/demo/RSS2.aspx", "/RSS2.aspx" })
					Assert.Contains(XDocument.Parse(b.Get(path)).Descendants("item"), i => i.Element("link").Value.Contains(name) && i.Element("author").Value == "Tom & Jerry");
				foreach (var path in new[] { "/Blog/demo/Atom.aspx", "/Atom.aspx" })
					foreach (var date in XDocument.Parse(b.Get(path)).Descendants().Where(e => e.Name == atom + "updated" || e.Name == atom + "published"))
						System.Xml.XmlConvert.ToDateTimeOffset(date.Value);
			}
			finally { Site.Sql("DELETE FROM bgArticle WHERE Name='" + name + "'"); }
		}

		[Fact]
		public void CommentsOfGuestAndMemberShowUpAndAnEmptyOneIsRefused()
		{
			Site.Sql("UPDATE bgBlog SET CommentModeration=0 WHERE Name='demo'");
			var guest = "guest" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Assert.Contains("成功", Comment(new Browser(), Post1, guest, "guest says " + guest));
			Assert.Contains("成功", Comment(Browser.Member("member", "member123"), Post1, "", "member says " + guest));
			var count = Site.Sql("SELECT COUNT(*) FROM pbComment");
			Assert.DoesNotContain("成功", Comment(new Browser(), Post1, guest, ""));
			Assert.Equal(count, Site.Sql("SELECT COUNT(*) FROM pbComment"));
			Assert.Equal("会员", Site.Sql("SELECT AuthorName FROM pbComment WHERE Body='member says " + guest + "'"));
			var page = new Browser().Get(Post1);
			Assert.Contains("guest says " + guest, page);
			Assert.Contains("member says " + guest, page);
		}

		[Fact]
		public void CommentLinkRedirectsToThePostAnchor()
		{
			Comment(new Browser(), Post1, "redirect", "redirect me");
			var id = Site.Sql("SELECT MAX(ID) FROM pbComment WHERE Body='redirect me'");
			var res = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }).GetAsync(Site.Url + "Blog/demo/CommentRedirect.aspx?CommentID=" + id).Result;
			Assert.EndsWith(Post1 + "#Comment_" + id, res.Headers.Location.ToString());
		}

		[Fact]
		public void GuestBookIsReadAndWritten()
		{
			var text = "hello book " + Guid.NewGuid().ToString("N");
			var b = new Browser();
			var fields = new Dictionary<string, string> { { "ctl00$cphMain$tbAuthorName", "visitor" + text.Substring(11, 6) }, { "ctl00$cphMain$tbTitle", "hi" }, { "ctl00$cphMain$tbBody", text }, { "ctl00$cphMain$btSave", "x" } };
			Assert.Contains("成功", b.PostBack("/Blog/demo/GuestBook/Public.aspx", fields));
			Assert.Contains(text, b.Get("/Blog/demo/GuestBook/Public.aspx"));
			fields["ctl00$cphMain$tbBody"] = "";
			Assert.DoesNotContain("成功", b.PostBack("/Blog/demo/GuestBook/Public.aspx", fields));
			Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM pbGuestBook WHERE Body='" + text + "'"));
		}

		[Fact]
		public void PasswordProtectedPostOpensWithItsPassword()
		{
			var name = "locked" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Site.Sql("INSERT INTO bgArticle (CategoryID, ChannelID, BlogID, PostState, CommentStatus, AuthorName, Name, Title, PostType, Password, Body, PostTime) VALUES (1, 1, 1, 1, 1, 'x', '" + name + "', 'Locked', 'Article', UPPER(MD5('secret')), '<p>behind the lock</p>', NOW())");
			var b = new Browser();
			var ask = b.Get("/Blog/demo/Article/" + name + ".aspx");
			Assert.Contains("PassWordCheck.aspx", b.LastUrl.AbsolutePath);
			Assert.DoesNotContain("behind the lock", ask);
			var path = b.LastUrl.PathAndQuery;
			Assert.DoesNotContain("behind the lock", b.PostBack(path, new Dictionary<string, string> { { "ctl00$cphMain$tbPassword", "wrong" }, { "ctl00$cphMain$btCheck", "x" } }));
			Assert.Contains("behind the lock", b.PostBack(path, new Dictionary<string, string> { { "ctl00$cphMain$tbPassword", "secret" }, { "ctl00$cphMain$btCheck", "x" } }));
		}

		[Fact]
		public void TrackbackPingIsStoredAsAComment()
		{
			var title = "ping " + Guid.NewGuid().ToString("N");
			var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "url", "http://other.example/post" }, { "title", title }, { "excerpt", "an excerpt" }, { "blog_name", "Other" } });
			var xml = XDocument.Parse(new HttpClient().PostAsync(Site.Url + "Blog/demo/Trackback.aspx?tbID=2", form).Result.Content.ReadAsStringAsync().Result);
			Assert.Equal("0", xml.Root.Element("error").Value);
			Assert.Equal("1", Site.Sql("SELECT IsTrackback FROM pbComment WHERE ParentID=2 AND Title='" + title + "'"));
			Assert.Contains(title, new Browser().Get(Post2));
		}
	}
}
