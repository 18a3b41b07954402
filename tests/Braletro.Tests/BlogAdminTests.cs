using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>The blog section administration, /Admin/Blogger/..., signed in at the admin centre only (captcha).</summary>
	[Collection("site")]
	public class BlogAdminTests
	{
		static readonly Lazy<Browser> admin = new Lazy<Browser>(() => { var b = new Browser(); b.AdminSignIn("admin", "admin123"); return b; });
		static Browser Admin { get { return admin.Value; } }
		static readonly string Tag = DateTime.Now.Ticks.ToString("x").Substring(4);

		/// <summary>GETs a page and posts it back with the given controls (by ID) set; returns the page the site answers with.</summary>
		static string Save(Browser b, string path, params string[] idValues) { return b.Submit(path, null, idValues); }

		static string Editor(string html) { return WebUtility.HtmlDecode(Regex.Match(html, "(?s)<textarea[^>]*>\\r?\\n?(.*?)</textarea>").Groups[1].Value); }

		static string Id(string sql) { return Site.Sql(sql + "; SELECT LAST_INSERT_ID();"); }

		/// <summary>A member (password pw) with a blog, made for the test; returns the blog's ID.</summary>
		static string NewBlog(string name)
		{
			return Id("INSERT INTO pbMember (LoginName, DisplayName, Password, Email, MemberGroupID) VALUES ('" + name + "', '" + name + "', UPPER(MD5('pw')), 'a@example.com', 2);"
				+ "INSERT INTO bgBlog (ChannelID, MemberID, Name, Title, Email, BlogState, SkinPath) VALUES (1, LAST_INSERT_ID(), '" + name + "', 'T " + name + "', 'a@example.com', 1, 'Default')");
		}

		static string NewPost(string title, int state)
		{
			return Id("INSERT INTO bgArticle (ChannelID, BlogID, Commend, PostState, AuthorName, Title, PostType, Body) VALUES (1, 1, 1, " + state + ", 'blogger', '" + title + "', 'Article', 'body')");
		}

		[Fact]
		public void ArticleDeleteRemovesThePost()
		{
			var id = NewPost("del" + Tag, 1);
			Assert.Contains("del" + Tag, Admin.Get("/Admin/Blogger/Article/ArticleDelete.aspx?ArticleID=" + id));
			Assert.Contains("删除日志成功", Save(Admin, "/Admin/Blogger/Article/ArticleDelete.aspx?ArticleID=" + id, "btDelete", "x"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM bgArticle WHERE ID=" + id));
			Assert.Contains("日志数据不存在", Admin.Get("/Admin/Blogger/Article/ArticleDelete.aspx"));
		}

		[Fact]
		public void ArticleManageSearchesByStateAndPostTime()
		{
			var id = NewPost("draft" + Tag, 5);
			Assert.Contains("draft" + Tag, Admin.Get("/Admin/Blogger/Article/ArticleManage.aspx"));
			var drafts = Save(Admin, "/Admin/Blogger/Article/ArticleManage.aspx", "ddlState", "5", "btSelectData", "x");
			Assert.Contains("draft" + Tag, drafts);
			Assert.DoesNotContain("Hello Braletro", drafts);
			var old = Save(Admin, "/Admin/Blogger/Article/ArticleManage.aspx", "tbPostTimeDay", "300", "ddlPostTime", "1", "btSelectData", "x");
			Assert.Contains("Hello Braletro", old);
			Assert.Contains("Second post", old);
			Assert.DoesNotContain("draft" + Tag, old);
			Site.Sql("DELETE FROM bgArticle WHERE ID=" + id);
		}

		[Fact]
		public void ArticleSettingCommendsAPostOntoThePortalHome()
		{
			var id = NewPost("commend" + Tag, 1);
			var done = Save(Admin, "/Admin/Blogger/Article/ArticleSetting.aspx?ArticleID=" + id, "cbxCommend", "on", "tbCommendOrder", "0",
				"tbLockTop", "1", "ddlState", "1", "tbViewCount", "7", "tbCommentCount", "0", "tbTrackbackCount", "0", "btSave", "x");
			Assert.Contains("修改日志属性成功", done);
			Assert.Equal("2\t1\t7", Site.Sql("SELECT Commend, LockTop, ViewCount FROM bgArticle WHERE ID=" + id));
			var home = new Browser().Get("/Default.aspx");
			Assert.Contains("commend" + Tag, Regex.Match(home, "(?s)推荐日志</h3>(.*?)<h3>").Groups[1].Value);
			Assert.Contains("日志数据不存在", Admin.Get("/Admin/Blogger/Article/ArticleSetting.aspx"));
			Site.Sql("DELETE FROM bgArticle WHERE ID=" + id);
		}

		[Fact]
		public void MasterShowsTheSystemAndBlogAdminMenus()
		{
			var html = Admin.Get("/Admin/Blogger/BloggerManage.aspx");
			Assert.Contains("<title>会员博客管理 - 博客管理</title>", html);
			Assert.Contains("/Admin/Blogger/Default.aspx\">博客</a>", html);
			Assert.Contains("/Admin/Blogger/Article/ArticleManage.aspx\">日志管理</a>", html);
		}

		[Fact]
		public void BlogStarDeleteRemovesTheEntry()
		{
			var blog = NewBlog("sd" + Tag);
			var star = Id("INSERT INTO bgBlogStar (BlogID, Notes, IsValid) VALUES (" + blog + ", 'gone" + Tag + "', 0)");
			Assert.Contains("gone" + Tag, Admin.Get("/Admin/Blogger/BlogStarDelete.aspx?BlogStarID=" + star));
			Assert.Contains("删除博客之星成功", Save(Admin, "/Admin/Blogger/BlogStarDelete.aspx?BlogStarID=" + star, "btDelete", "x"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM bgBlogStar WHERE ID=" + star));
			Assert.Contains("数据不存在", Admin.Get("/Admin/Blogger/BlogStarDelete.aspx"));
		}

		[Fact]
		public void BlogStarEditValidatesAnApplication()
		{
			var blog = NewBlog("se" + Tag);
			var star = Id("INSERT INTO bgBlogStar (BlogID, Notes, IsValid) VALUES (" + blog + ", 'apply', 0)");
			var done = Save(Admin, "/Admin/Blogger/BlogStarEdit.aspx?BlogStarID=" + star, "tbImage", "/Upload/s.gif", "tbNotes", "ok" + Tag, "cbxIsValid", "on", "btSave", "x");
			Assert.Contains("修改博客之星设置成功", done);
			Assert.Equal("/Upload/s.gif\tok" + Tag + "\t1", Site.Sql("SELECT Image, Notes, IsValid FROM bgBlogStar WHERE ID=" + star));
			Site.Sql("DELETE FROM bgBlogStar WHERE ID=" + star);
		}

		[Fact]
		public void BlogStarManageListsAndFiltersApplications()
		{
			var valid = Id("INSERT INTO bgBlogStar (BlogID, Notes, IsValid) VALUES (" + NewBlog("sv" + Tag) + ", 'valid" + Tag + "', 1)");
			var open = Id("INSERT INTO bgBlogStar (BlogID, Notes, IsValid) VALUES (" + NewBlog("so" + Tag) + ", 'open" + Tag + "', 0)");
			var all = Admin.Get("/Admin/Blogger/BlogStarManage.aspx");
			Assert.Contains("valid" + Tag, all);
			Assert.Contains("open" + Tag, all);
			var unchecked_ = Save(Admin, "/Admin/Blogger/BlogStarManage.aspx", "ddlIsValid", "2", "btSelectData", "x");
			Assert.Contains("open" + Tag, unchecked_);
			Assert.DoesNotContain("valid" + Tag, unchecked_);
			Site.Sql("DELETE FROM bgBlogStar WHERE ID IN (" + valid + "," + open + ")");
		}

		[Fact]
		public void BloggerDeleteRemovesTheBlogAndItsData()
		{
			var blog = NewBlog("bd" + Tag);
			var album = Id("INSERT INTO bgArticle (ChannelID, BlogID, PostState, Title, PostType) VALUES (1, " + blog + ", 1, 'bdpost', 'Article');"
				+ "INSERT INTO bgBlogStar (BlogID, IsValid) VALUES (" + blog + ", 1); INSERT INTO bgLink (BlogID, Name) VALUES (" + blog + ", 'bdlink');"
				+ "INSERT INTO Album (BlogID, ChannelID, Title) VALUES (" + blog + ", 1, 'bdalbum')");
			Site.Sql("INSERT INTO Photo (AlbumID, BlogID, ChannelID, Title) VALUES (" + album + ", " + blog + ", 1, 'bdphoto')");
			Assert.Contains("删除会员博客成功", Save(Admin, "/Admin/Blogger/BloggerDelete.aspx?BloggerID=" + blog, "btDelete", "x"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM bgBlog WHERE ID=" + blog));
			Assert.Equal("0", Site.Sql("SELECT (SELECT COUNT(*) FROM bgArticle WHERE BlogID=" + blog + ") + (SELECT COUNT(*) FROM bgBlogStar WHERE BlogID=" + blog
				+ ") + (SELECT COUNT(*) FROM bgLink WHERE BlogID=" + blog + ") + (SELECT COUNT(*) FROM Album WHERE BlogID=" + blog + ") + (SELECT COUNT(*) FROM Photo WHERE BlogID=" + blog + ")"));
			foreach (var page in new[] { "/Default.aspx", "/ArticleList.aspx", "/Channel.aspx?ChannelID=1" })
				Assert.Equal(HttpStatusCode.OK, new Browser().Send(page).StatusCode);
			Assert.Equal(HttpStatusCode.OK, Admin.Send("/Admin/Blogger/Article/ArticleManage.aspx").StatusCode);
			Assert.Contains("博客不存在", Admin.Get("/Admin/Blogger/BloggerDelete.aspx?BloggerID=" + blog));
		}

		[Fact]
		public void ReservedDirectoryIsRefusedByActivation()
		{
			var before = Editor(Admin.Get("/Admin/Blogger/BloggerDirectoryHold.aspx"));
			Assert.Contains("博客保留目录设置成功", Save(Admin, "/Admin/Blogger/BloggerDirectoryHold.aspx", "MyHtmlEditor", before + "\nrs" + Tag, "btSave", "x"));
			try
			{
				Site.Sql("INSERT INTO pbMember (LoginName, DisplayName, Password, Email, MemberGroupID) VALUES ('ra" + Tag + "', 'ra', UPPER(MD5('pw')), 'a@example.com', 3)");
				var b = new Browser();
				b.SignIn("ra" + Tag, "pw");
				var answer = Save(b, "/Activation.aspx", "tbName2", "rs" + Tag, "tbTitle", "Reserved", "tbEmail", "a@example.com", "btActivation", "x");
				Assert.Contains("已经被系统禁止使用", answer);
				Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM bgBlog WHERE Name='rs" + Tag + "'"));
			}
			finally { Save(Admin, "/Admin/Blogger/BloggerDirectoryHold.aspx", "MyHtmlEditor", before, "btSave", "x"); }
		}

		[Fact]
		public void BloggerManageSearchesByName()
		{
			NewBlog("ma" + Tag); NewBlog("mb" + Tag);
			var found = Save(Admin, "/Admin/Blogger/BloggerManage.aspx", "tbName", Tag, "btSelectData", "x");
			Assert.Contains(">ma" + Tag + "</a>", found);
			Assert.Contains(">mb" + Tag + "</a>", found);
			Assert.DoesNotContain(">demo</a>", found);
			Assert.DoesNotContain(">ma" + Tag + "</a>", Save(Admin, "/Admin/Blogger/BloggerManage.aspx", "tbName", Tag, "cbxIsFullName", "on", "btSelectData", "x"));
		}

		[Fact]
		public void BloggerNotifyIsSaved()
		{
			var before = Editor(Admin.Get("/Admin/Blogger/BloggerNotifyEdit.aspx"));
			Assert.Contains("修改后台通知成功", Save(Admin, "/Admin/Blogger/BloggerNotifyEdit.aspx", "MyEditor", "<b>n" + Tag + "</b>", "btSave", "x"));
			Assert.Equal("<b>n" + Tag + "</b>", Editor(Admin.Get("/Admin/Blogger/BloggerNotifyEdit.aspx")));
			Assert.Contains("<b>n" + Tag + "</b>", Browser.Member("blogger", "blogger123").Get("/Blog/demo/Admin/Default.aspx"));
			Save(Admin, "/Admin/Blogger/BloggerNotifyEdit.aspx", "MyEditor", before, "btSave", "x");
		}

		[Fact]
		public void BloggerSettingChangesStateAndFlags()
		{
			var blog = NewBlog("bs" + Tag);
			var member = Site.Sql("SELECT MemberID FROM bgBlog WHERE ID=" + blog);
			var done = Save(Admin, "/Admin/Blogger/BloggerSetting.aspx?BloggerID=" + blog, "tbMemberID", member, "tbName", "bs" + Tag, "tbEmail", "new@example.com",
				"ddlState", "2", "cbxIsAggregated", "on", "tbViewCount", "5", "tbPostCount", "0", "tbCommentCount", "0", "tbTrackbackCount", "0", "btSave", "x");
			Assert.Contains("修改会员博客设置成功", done);
			Assert.Equal("new@example.com\t2\t1\t0\t5", Site.Sql("SELECT Email, BlogState, IsAggregated, AllowMyDomainName, ViewCount FROM bgBlog WHERE ID=" + blog));
			Assert.Contains("已经被其他会员使用", Save(Admin, "/Admin/Blogger/BloggerSetting.aspx?BloggerID=" + blog, "tbName", "demo", "btSave", "x"));
			Assert.Equal("bs" + Tag, Site.Sql("SELECT Name FROM bgBlog WHERE ID=" + blog));
			Assert.Contains("博客不存在", Admin.Get("/Admin/Blogger/BloggerSetting.aspx"));
		}

		[Fact]
		public void HomeNeedsTheAdministrator()
		{
			Assert.Contains("<p>管理员: admin</p>", Admin.Get("/Admin/Blogger/Default.aspx"));
			Assert.Contains("必须以管理员身份登录", new Browser().Get("/Admin/Blogger/Default.aspx"));
			Assert.Contains("必须以管理员身份登录", Browser.Member("member", "member123").Get("/Admin/Blogger/Default.aspx"));
		}

		[Fact]
		public void SitePlacardIsSaved()
		{
			var before = Editor(Admin.Get("/Admin/SitePlacardEdit.aspx"));
			Assert.Contains("修改系统公告成功", Save(Admin, "/Admin/SitePlacardEdit.aspx", "MyEditor", "p" + Tag, "btSave", "x"));
			Assert.Equal("p" + Tag, Editor(Admin.Get("/Admin/SitePlacardEdit.aspx")));
			Assert.Contains("<div>p" + Tag + "</div>", new Browser().Get("/Default.aspx"));
			Save(Admin, "/Admin/SitePlacardEdit.aspx", "MyEditor", before, "btSave", "x");
		}

		[Fact]
		public void SySkinManageSwitchesThePortalSkin()
		{
			var list = Admin.Get("/Admin/SySkinManage.aspx");
			Assert.Contains("SkinPath=Default\"", list);
			Assert.Contains("SkinPath=Simple\"", list);
			Assert.Contains("修改系统皮肤成功", Admin.Get("/Admin/SySkinManage.aspx?Action=UseSkin&SkinPath=Simple"));
			Assert.Contains("当前系统皮肤: Simple", Admin.Get("/Admin/SySkinManage.aspx"));
			Assert.Contains("href=\"http://127.0.0.1:8080/SySkins/Simple/Style.css\"", new Browser().Get("/Default.aspx"));
			Admin.Get("/Admin/SySkinManage.aspx?Action=UseSkin&SkinPath=Default");
		}
	}
}
