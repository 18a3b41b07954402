using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>The blogger's control panel, /Blog/demo/Admin/..., signed in as the seeded blogger.</summary>
	[Collection("site")]
	public class BloggerPanelTests
	{
		const string Admin = "/Blog/demo/Admin/";
		static string Unique() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

		static Browser SignIn(string name = "blogger", string password = "blogger123") { return Browser.Member(name, password); }

		/// <summary>Ticks the list rows that hold one of the texts, then clicks the button.</summary>
		static string SelectRows(Browser b, string path, string button, params string[] texts)
		{
			var html = b.Get(path);
			var ticked = new List<string>();
			foreach (Match row in Regex.Matches(html, "<tr><td><input[^>]*name=\"([^\"]*\\$cbxSelect)\".*?</tr>", RegexOptions.Singleline))
				if (Array.Exists(texts, t => row.Value.Contains(t))) { ticked.Add(row.Groups[1].Value); ticked.Add("on"); }
			return b.SubmitPage(path, html, button, ticked.ToArray());
		}

		static string AddPost(Browser b, string title, params string[] fields)
		{
			var all = new List<string> { "tbTitle", title, "MyEditor", "<p>body of " + title + "</p>" };
			all.AddRange(fields);
			b.Submit(Admin + "Article/Post_ArticleAdd.aspx", "btAdd", all.ToArray());
			return Site.Sql("SELECT ID FROM bgArticle WHERE Title='" + title + "'");
		}

		static void Comment(string post, string title)
		{
			var fields = new List<string> { "tbAuthorName", "visitor", "tbAuthorMail", "", "tbAuthorUrl", "", "tbTitle", title, "tbBody", "says " + title };
			new Browser().Submit(post, "btSave", fields.ToArray());
		}

		/// <summary>A blog of no member, for what changes a blog as a whole; the admin manages it (power 85, any blog).</summary>
		static string SpareBlog()
		{
			var name = "panel" + Unique();
			Site.Sql("CREATE TEMPORARY TABLE t AS SELECT * FROM bgBlog WHERE Name='demo'; UPDATE t SET ID=0, MemberID=0, Name='" + name + "'; INSERT INTO bgBlog SELECT * FROM t;");
			return name;
		}

		static void DropBlog(string name)
		{
			Site.Sql("DELETE FROM bgBlog WHERE Name='" + name + "'"); // its star entries and referers go with it (schema)
		}

		/// <summary>Runs a check with the ID of a spare blog, another blog than demo, dropped after it.</summary>
		internal static void OtherBlog(Action<string> check)
		{
			var name = SpareBlog();
			try { check(Site.Sql("SELECT ID FROM bgBlog WHERE Name='" + name + "'")); }
			finally { DropBlog(name); }
		}

		internal static string Id(string sql) { return Site.Sql(sql + "; SELECT LAST_INSERT_ID();"); }

		[Fact]
		public void PanelIsTheOwnersOnly()
		{
			var page = SignIn().Get(Admin + "FilesManage.aspx");
			Assert.Contains(Admin + "Article/Post_ArticleAdd.aspx", page);
			Assert.Contains("/Blog/demo/Plugins/RenteVex/Admin/Default.aspx", page);
			var member = SignIn("member", "member123");
			Assert.DoesNotContain("Post_ArticleAdd", member.Get(Admin + "Default.aspx"));
			Assert.Equal("/Error.aspx", member.LastUrl.AbsolutePath);
		}

		[Fact]
		public void PostSelectorListsThePostTypes()
		{
			Assert.Contains(Admin + "Article/Post_ArticleAdd.aspx\">日志</a>", SignIn().Get(Admin + "Article/PostSelector.aspx"));
		}

		[Fact]
		public void NewPostWithTagsShowsEverywhereAndADraftNowhere()
		{
			var b = SignIn();
			string title = "Panel " + Unique(), draft = "Draft " + Unique(), tag = "t" + Unique();
			var id = AddPost(b, title, "tbTag", tag + ",second", "ddlCategory", "1");
			b.Submit(Admin + "Article/Post_ArticleAdd.aspx", "btSave", "tbTitle", draft, "MyEditor", "<p>draft</p>");
			Assert.Equal("1\t1\t" + tag + ",second", Site.Sql("SELECT PostState, CategoryID, Tag FROM bgArticle WHERE ID=" + id));
			Assert.Equal("5", Site.Sql("SELECT PostState FROM bgArticle WHERE Title='" + draft + "'"));
			foreach (var page in new[] { "/Blog/demo/Default.aspx", "/Blog/demo/Category/notes/ArticleList.aspx", "/Blog/demo/ArticleList.aspx?Tag=" + tag, "/Blog/demo/RSS2.aspx", "/Blog/demo/Atom.aspx", "/Default.aspx", "/RSS2.aspx" })
			{
				var html = new Browser().Get(page);
				Assert.Contains(title, html);
				Assert.DoesNotContain(draft, html);
			}
			Assert.Contains("日志标题", b.Submit(Admin + "Article/Post_ArticleAdd.aspx", "btAdd", "tbTitle", ""));
		}

		[Fact]
		public void EditedPostKeepsItsFieldsAndTakesTheNewTitle()
		{
			var b = SignIn();
			var id = AddPost(b, "Edit " + Unique(), "tbTag", "kept");
			var title = "Edited " + Unique();
			Assert.Contains("编辑文章成功", b.Submit(Admin + "Article/Post_ArticleEdit.aspx?PostID=" + id, "btSave", "tbTitle", title, "rblPostState", "5"));
			Assert.Equal(title + "\tkept\t5", Site.Sql("SELECT Title, Tag, PostState FROM bgArticle WHERE ID=" + id));
			Assert.Contains("日志标题", b.Submit(Admin + "Article/Post_ArticleEdit.aspx?PostID=" + id, "btSave", "tbTitle", ""));
			OtherBlog(blog =>
			{
				var theirs = Id("INSERT INTO bgArticle (ChannelID, BlogID, PostState, Title, PostType, Body) VALUES (1, " + blog + ", 1, 'theirs', 'Article', 'their body')");
				var path = Admin + "Article/Post_ArticleEdit.aspx?PostID=" + theirs;
				b.SubmitPage(path, b.Get(Admin + "Article/Post_ArticleEdit.aspx?PostID=" + id), "btSave", "tbTitle", "taken");
				Assert.Equal("theirs", Site.Sql("SELECT Title FROM bgArticle WHERE ID=" + theirs));
				Assert.Contains("编辑的文章数据不存在", b.Get(path));
			});
		}

		[Fact]
		public void PostListFiltersByStateAndKeyword()
		{
			var b = SignIn();
			var word = "w" + Unique();
			AddPost(b, "Listed " + word);
			var draft = "Drafted " + Unique();
			b.Submit(Admin + "Article/Post_ArticleAdd.aspx", "btSave", "tbTitle", draft, "MyEditor", "<p>" + word + "</p>");
			var drafts = b.Get(Admin + "Article/PostManage.aspx?PostState=5");
			Assert.Contains(draft, drafts);
			Assert.DoesNotContain("Listed " + word, drafts);
			var found = b.Submit(Admin + "Article/PostManage.aspx", "btSelectData", "tbKeyword", word);
			Assert.Contains("Listed " + word, found);
			Assert.Contains(draft, found);
			Assert.DoesNotContain("Hello Braletro", found);
		}

		[Fact]
		public void DeletedPostIsGone()
		{
			var b = SignIn();
			var title = "Doomed " + Unique();
			var id = AddPost(b, title);
			var path = Admin + "Article/PostDelete.aspx?PostID=" + id;
			var form = b.Get(path);
			OtherBlog(blog =>
			{
				var theirs = Id("INSERT INTO bgArticle (ChannelID, BlogID, PostState, Title, PostType) VALUES (1, " + blog + ", 1, 'theirs', 'Article')");
				Assert.Contains("日志数据不存在", b.SubmitPage(Admin + "Article/PostDelete.aspx?PostID=" + theirs, form, "btDelete"));
				Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM bgArticle WHERE ID=" + theirs));
				Assert.Contains("日志数据不存在", b.Get(Admin + "Article/PostDelete.aspx?PostID=" + theirs));
			});
			var photoComment = Id("INSERT INTO pbComment (ModuleType, ModuleID, ParentID, Title) VALUES (1204, 1, " + id + ", 'on a photo')");
			Assert.Contains("成功", b.SubmitPage(path, form, "btDelete"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM bgArticle WHERE ID=" + id));
			Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM pbComment WHERE ID=" + photoComment)); // a photo's comment with the same parent ID stays
			Site.Sql("DELETE FROM pbComment WHERE ID=" + photoComment);
			Assert.DoesNotContain(title, new Browser().Get("/Blog/demo/Default.aspx"));
			b.Get(Admin + "Article/PostDelete.aspx");
			Assert.Equal("/Error.aspx", b.LastUrl.AbsolutePath);
		}

		[Fact]
		public void CategoryIsAddedOnceByName()
		{
			var b = SignIn();
			var name = "c" + Unique();
			var add = Admin + "Category/CategoryAdd.aspx?ModuleTypeName=Braletro.Article";
			Assert.Contains("成功", b.Submit(add, "btAdd", "tbName", name, "tbDisplayName", "显示" + name));
			Assert.Contains("已被使用", b.Submit(add, "btAdd", "tbName", name, "tbDisplayName", "again"));
			Assert.Contains("分类名称", b.Submit(add, "btAdd", "tbName", "", "tbDisplayName", "empty"));
			Assert.Equal("1\t显示" + name, Site.Sql("SELECT COUNT(*), MAX(DisplayName) FROM pbCategory WHERE ModuleID=1 AND Name='" + name + "'"));
			Site.Sql("DELETE FROM pbCategory WHERE Name='" + name + "'");
		}

		[Fact]
		public void CategoryIsEdited()
		{
			var b = SignIn();
			var name = "e" + Unique();
			b.Submit(Admin + "Category/CategoryAdd.aspx?ModuleTypeName=Braletro.Article", "btAdd", "tbName", name, "tbDisplayName", "before");
			var id = Site.Sql("SELECT ID FROM pbCategory WHERE Name='" + name + "'");
			var edit = Admin + "Category/CategoryEdit.aspx?ModuleTypeName=Braletro.Article&CategoryID=" + id;
			Assert.Contains("成功", b.Submit(edit, "btSave", "tbDisplayName", "after", "cbxVisible", null));
			Assert.Equal("after\t0", Site.Sql("SELECT DisplayName, Visible FROM pbCategory WHERE ID=" + id));
			Assert.Contains("重复", b.Submit(edit, "btSave", "tbName", "notes"));
			OtherBlog(blog =>
			{
				var theirs = Id("INSERT INTO pbCategory (ModuleType, ModuleID, ParentID, Name, DisplayName, Visible, `Order`) VALUES (1201, " + blog + ", 0, 'theirs', 'their category', 1, 1)");
				var path = Admin + "Category/CategoryEdit.aspx?ModuleTypeName=Braletro.Article&CategoryID=" + theirs;
				b.SubmitPage(path, b.Get(edit), "btSave", "tbDisplayName", "taken");
				Assert.Equal("their category", Site.Sql("SELECT DisplayName FROM pbCategory WHERE ID=" + theirs));
				Assert.Contains("日志分类数据不存在", b.Get(path));
				Site.Sql("DELETE FROM pbCategory WHERE ID=" + theirs);
			});
			Site.Sql("DELETE FROM pbCategory WHERE ID=" + id);
		}

		[Fact]
		public void CategoriesAreListedWithTheirLinks()
		{
			var b = SignIn();
			var name = "l" + Unique();
			b.Submit(Admin + "Category/CategoryAdd.aspx?ModuleTypeName=Braletro.Article", "btAdd", "tbName", name, "tbDisplayName", "listed");
			var id = Site.Sql("SELECT ID FROM pbCategory WHERE Name='" + name + "'");
			var list = b.Get(Admin + "Category/CategoryManage.aspx?ModuleTypeName=Braletro.Article");
			Assert.Contains(">notes<", list);
			Assert.Contains(">" + name + "<", list);
			Assert.Contains("CategoryDelete.aspx?ModuleTypeName=Braletro.Article&amp;CategoryID=" + id, list);
			Site.Sql("DELETE FROM pbCategory WHERE ID=" + id);
		}

		[Fact]
		public void DeletedCategoryMovesItsPosts()
		{
			var b = SignIn();
			var name = "d" + Unique();
			b.Submit(Admin + "Category/CategoryAdd.aspx?ModuleTypeName=Braletro.Article", "btAdd", "tbName", name, "tbDisplayName", "doomed");
			var id = Site.Sql("SELECT ID FROM pbCategory WHERE Name='" + name + "'");
			var post = AddPost(b, "Moved " + Unique(), "ddlCategory", id);
			var path = Admin + "Category/CategoryDelete.aspx?ModuleTypeName=Braletro.Article&CategoryID=" + id;
			Assert.Contains("成功", b.SubmitPage(path, b.Get(path), "btDelete", "ddlMoveToCategory", "1"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM pbCategory WHERE ID=" + id));
			Assert.Equal("1", Site.Sql("SELECT CategoryID FROM bgArticle WHERE ID=" + post));
		}

		[Fact]
		public void CommentListFiltersAndSendsTheSelectedOnes()
		{
			var b = SignIn();
			var who = "p" + Unique();
			for (int i = 0; i < 3; i++)
				Site.Sql("INSERT INTO pbComment (ModuleType, ModuleID, ParentID, CommentState, AuthorName, AuthorIP, Title, Body) VALUES (1201, 1, 1, 1, '" + who + "', '127.0.0.1', 'pending " + i + "', 'wait')");
			var ids = Site.Sql("SELECT ID FROM pbComment WHERE AuthorName='" + who + "' ORDER BY ID").Split('\n');
			var path = Admin + "Comment/CommentManage.aspx?ModuleTypeName=Braletro.Article&CommentState=1";
			Assert.Contains("pending 2", b.Get(path));
			Assert.Equal(3, Regex.Matches(b.Submit(path, "btSelectData", "tbAuthorName", who), "cbxSelect\"").Count);
			SelectRows(b, path, "btCheckup", "CommentID=" + ids[0] + "\"", "CommentID=" + ids[2] + "\"");
			Assert.Equal("/Blog/demo/Admin/Comment/CommentOperation.aspx", b.LastUrl.AbsolutePath);
			var chosen = Regex.Match(b.LastUrl.Query, "CommentID=([0-9,]*)").Groups[1].Value.Split(',');
			Assert.Equal(new[] { ids[0], ids[2] }, chosen.OrderBy(int.Parse));
		}

		[Fact]
		public void SelectedCommentsAreApprovedOrDeleted()
		{
			var b = SignIn();
			var who = "o" + Unique();
			for (int i = 0; i < 2; i++)
				Site.Sql("INSERT INTO pbComment (ModuleType, ModuleID, ParentID, CommentState, AuthorName, AuthorIP, Title, Body) VALUES (1201, 1, 1, 1, '" + who + "', '127.0.0.1', 'op " + i + "', 'wait')");
			var ids = Site.Sql("SELECT ID FROM pbComment WHERE AuthorName='" + who + "' ORDER BY ID").Replace('\n', ',');
			var approve = Admin + "Comment/CommentOperation.aspx?Action=checkup&ModuleTypeName=Braletro.Article&CommentID=" + ids;
			Assert.Contains("审核成功", b.Submit(approve, "btEnter"));
			Assert.Equal("2\t2", Site.Sql("SELECT MIN(CommentState), MAX(CommentState) FROM pbComment WHERE AuthorName='" + who + "'"));
			var delete = Admin + "Comment/CommentOperation.aspx?Action=delete&ModuleTypeName=Braletro.Article&CommentID=" + ids;
			Assert.Contains("op 1", b.Get(delete));
			var form = b.Get(delete);
			OtherBlog(blog =>
			{
				var theirs = Id("INSERT INTO pbComment (ModuleType, ModuleID, ParentID, CommentState, AuthorName, AuthorIP, Title, Body) VALUES (1201, " + blog + ", 1, 1, '" + who + "', '127.0.0.1', 'theirs', 'x')");
				foreach (var action in new[] { "checkup", "delete" })
				{
					var path = Admin + "Comment/CommentOperation.aspx?Action=" + action + "&ModuleTypeName=Braletro.Article&CommentID=" + theirs;
					b.SubmitPage(path, form, "btEnter");
					Assert.Equal("1", Site.Sql("SELECT CommentState FROM pbComment WHERE ID=" + theirs));
					Assert.Contains("评论ID错误", b.Get(path));
				}
				Site.Sql("DELETE FROM pbComment WHERE ID=" + theirs);
			});
			Assert.Contains("删除成功", b.SubmitPage(delete, form, "btEnter"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM pbComment WHERE AuthorName='" + who + "'"));
		}

		[Fact]
		public void OneCommentIsShown()
		{
			var title = "view " + Unique();
			Comment("/Blog/demo/Article/2024/01/15/1.aspx", title);
			var id = Site.Sql("SELECT ID FROM pbComment WHERE Title='" + title + "'");
			var b = SignIn();
			Assert.Contains("says " + title, b.Get(Admin + "CommentEdit.aspx?ModuleTypeName=Braletro.Article&CommentID=" + id));
			Assert.Contains("评论ID有误", b.Get(Admin + "CommentEdit.aspx?ModuleTypeName=Braletro.Article&CommentID=0"));
			Site.Sql("UPDATE pbComment SET ModuleID=999999 WHERE ID=" + id); // as if another blog's
			Assert.Contains("评论数据不存在", b.Get(Admin + "CommentEdit.aspx?ModuleTypeName=Braletro.Article&CommentID=" + id));
		}

		[Fact]
		public void HomeShowsRecentCommentsAndThePendingCount()
		{
			Site.Sql("UPDATE bgBlog SET CommentModeration=0 WHERE Name='demo'");
			var title = "recent " + Unique();
			Comment("/Blog/demo/Article/2024/01/15/1.aspx", title);
			var pending = Site.Sql("SELECT COUNT(*) FROM pbComment WHERE ModuleType=1201 AND ModuleID=1 AND CommentState=1");
			var home = SignIn().Get(Admin + "Default.aspx");
			Assert.Contains(title, home);
			Assert.Contains("待审核评论: " + pending + " 条", home);
		}

		static string GuestBook(string title)
		{
			new Browser().Submit("/Blog/demo/GuestBook.aspx", "btSave", "tbAuthorName", "gb", "tbTitle", title, "tbBody", "body of " + title);
			return Site.Sql("SELECT ID FROM pbGuestBook WHERE Title='" + title + "'");
		}

		[Fact]
		public void GuestBookListFiltersAndSendsTheSelectedOnes()
		{
			var b = SignIn();
			string a = GuestBook("gbA" + Unique()), c = GuestBook("gbC" + Unique());
			Site.Sql("UPDATE pbGuestBook SET State=2 WHERE ID=" + c);
			var open = b.Get(Admin + "GuestBook/GuestBookManage.aspx?State=1");
			Assert.Contains("GuestBookID=" + a + "\"", open);
			Assert.DoesNotContain("GuestBookID=" + c + "\"", open);
			SelectRows(b, Admin + "GuestBook/GuestBookManage.aspx", "btDelete", "GuestBookID=" + a + "\"", "GuestBookID=" + c + "\"");
			Assert.Equal("/Blog/demo/Admin/GuestBook/GuestBookOperation.aspx", b.LastUrl.AbsolutePath);
			var chosen = Regex.Match(b.LastUrl.Query, "GuestBookID=([0-9,]*)").Groups[1].Value.Split(',');
			Assert.Equal(new[] { a, c }.OrderBy(i => int.Parse(i)), chosen.OrderBy(i => int.Parse(i)));
		}

		[Fact]
		public void GuestBookEntryIsEditedAndReplied()
		{
			var b = SignIn();
			var id = GuestBook("gbE" + Unique());
			var path = Admin + "GuestBook/GuestBookEdit.aspx?GuestBookID=" + id;
			Assert.Contains("成功", b.Submit(path, "btSave", "tbBody", "hello\nreply: thanks", "cbxPrivate", "on"));
			Assert.Equal("2\thello\\nreply: thanks", Site.Sql("SELECT State, Body FROM pbGuestBook WHERE ID=" + id));
			Assert.Contains("留言标题", b.Submit(path, "btSave", "tbTitle", ""));
			OtherBlog(blog =>
			{
				var theirs = Id("INSERT INTO pbGuestBook (ModuleType, ModuleID, ParentID, State, AuthorName, AuthorIP, Title, Body) SELECT ModuleType, " + blog + ", 0, 1, 'gb', '127.0.0.1', 'theirs', 'their body' FROM pbGuestBook WHERE ID=" + id);
				var theirPath = Admin + "GuestBook/GuestBookEdit.aspx?GuestBookID=" + theirs;
				b.SubmitPage(theirPath, b.Get(path), "btSave", "tbBody", "taken");
				Assert.Equal("their body", Site.Sql("SELECT Body FROM pbGuestBook WHERE ID=" + theirs));
				Assert.Contains("编辑的留言数据，不存在", b.Get(theirPath));
				Site.Sql("DELETE FROM pbGuestBook WHERE ID=" + theirs);
			});
		}

		[Fact]
		public void SelectedGuestBookEntriesAreDeleted()
		{
			var b = SignIn();
			string ids = GuestBook("gbD" + Unique()) + "," + GuestBook("gbD" + Unique());
			var path = Admin + "GuestBook/GuestBookOperation.aspx?Action=delete&GuestBookID=" + ids;
			var form = b.Get(path);
			OtherBlog(blog =>
			{
				var theirs = Id("INSERT INTO pbGuestBook (ModuleType, ModuleID, ParentID, State, AuthorName, AuthorIP, Title, Body) SELECT ModuleType, " + blog + ", 0, 1, 'gb', '127.0.0.1', 'theirs', 'their body' FROM pbGuestBook WHERE ID IN (" + ids + ") LIMIT 1");
				var theirPath = Admin + "GuestBook/GuestBookOperation.aspx?Action=delete&GuestBookID=" + theirs;
				b.SubmitPage(theirPath, form, "btEnter");
				Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM pbGuestBook WHERE ID=" + theirs));
				Assert.Contains("留言ID错误", b.Get(theirPath));
				Site.Sql("DELETE FROM pbGuestBook WHERE ID=" + theirs);
			});
			Assert.Contains("删除成功", b.SubmitPage(path, form, "btEnter"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM pbGuestBook WHERE ID IN (" + ids + ")"));
		}

		[Fact]
		public void NoticeIsSavedAndShownOnTheBlog()
		{
			var b = SignIn();
			var news = "<p>notice <b>" + Unique() + "</b></p>";
			var form = b.Get(Admin + "NewsEdit.aspx");
			Assert.Contains("/Files/UploadInline.aspx", form);
			Assert.Contains("成功", b.SubmitPage(Admin + "NewsEdit.aspx", form, "btSave", "MyEditor", news));
			Assert.Equal(news, Site.Sql("SELECT News FROM bgBlog WHERE Name='demo'"));
			Assert.Contains(news, new Browser().Get("/Blog/demo/Default.aspx"));
		}

		[Fact]
		public void BlogStarApplicationWaitsForReview()
		{
			var blog = SpareBlog();
			try
			{
				var b = SignIn("admin", "admin123");
				var path = "/Blog/" + blog + "/Admin/PutinforBlogStar.aspx";
				Assert.Contains("成功", b.Submit(path, "btEnter", "tbImage", "http://img.example/me.png", "tbNote", "pick me"));
				Assert.Equal("0\tpick me", Site.Sql("SELECT s.IsValid, s.Notes FROM bgBlogStar s JOIN bgBlog b ON b.ID=s.BlogID WHERE b.Name='" + blog + "'"));
				Assert.Contains("等待审核", b.Get(path));
			}
			finally { DropBlog(blog); }
		}

		[Fact]
		public void ReferersAreDeletedOneByOneOrAll()
		{
			var blog = SpareBlog();
			try
			{
				foreach (var from in new[] { "http://one.example/", "http://two.example/" })
				{
					var req = new HttpRequestMessage(HttpMethod.Get, Site.Url + "Blog/" + blog + "/Default.aspx");
					req.Headers.Referrer = new Uri(from);
					new HttpClient().SendAsync(req).Wait();
				}
				var b = SignIn("admin", "admin123");
				var path = "/Blog/" + blog + "/Admin/ReferersManage.aspx";
				Assert.Contains("成功", SelectRows(b, path, "btDelete", "\"http://one.example\""));
				var left = "SELECT GROUP_CONCAT(ReferingUrl) FROM bgReferers r JOIN bgBlog b ON b.ID=r.BlogID WHERE b.Name='" + blog + "' AND ReferingUrl LIKE 'http%'";
				Assert.Equal("http://two.example", Site.Sql(left));
				Assert.Contains("成功", b.Submit(path, "btClean"));
				Assert.Equal("NULL", Site.Sql(left));
			}
			finally { DropBlog(blog); }
		}

		[Fact]
		public void SettingsAreSaved()
		{
			var b = SignIn();
			var sub = "sub " + Unique();
			var before = Site.Sql("SELECT SubTitle, CommentTimeSpan FROM bgBlog WHERE Name='demo'").Split('\t');
			try
			{
				Assert.Contains("成功", b.Submit(Admin + "Setting.aspx", "btSave", "tbSubTitle", sub, "tbCommentTimeSpan", "9", "ddlStartOfWeek", "2"));
				Assert.Equal(sub + "\t9\t2\tDemo Blog", Site.Sql("SELECT SubTitle, CommentTimeSpan, StartOfWeek, Title FROM bgBlog WHERE Name='demo'"));
				Assert.Contains("主标题", b.Submit(Admin + "Setting.aspx", "btSave", "tbTitle", ""));
			}
			finally { Site.Sql("UPDATE bgBlog SET SubTitle='" + before[0] + "', CommentTimeSpan=" + before[1] + ", StartOfWeek=1 WHERE Name='demo'"); }
		}

		[Fact]
		public void SkinIsPickedAndCustomCssSaved()
		{
			var b = SignIn();
			var list = b.Get(Admin + "SkinManage.aspx");
			Assert.Contains("SkinPath=Default\"", list);
			Assert.Contains("SkinPath=Simple\"", list);
			try
			{
				Assert.Contains("成功", b.Get(Admin + "SkinManage.aspx?Action=UseSkin&SkinPath=Simple"));
				var css = "body{color:#" + Unique().Substring(0, 6) + "}";
				Assert.Contains("成功", b.Submit(Admin + "SkinManage.aspx", "btSave", "tbSecondaryCss", css));
				Assert.Equal("Simple\t" + css, Site.Sql("SELECT SkinPath, SecondaryCss FROM bgBlog WHERE Name='demo'"));
				var page = new Browser().Get("/Blog/demo/Default.aspx");
				Assert.Contains("href=\"http://127.0.0.1:8080/Skins/Simple/Style.css\"", page);
				Assert.Contains("<style type=\"text/css\">" + css + "</style>", page);
			}
			finally { Site.Sql("UPDATE bgBlog SET SkinPath='Default' WHERE Name='demo'"); }
		}

		[Fact]
		public void LayoutPageShowsTheLayoutModulesAndPlaces()
		{
			var page = SignIn().Get(Admin + "wp_Default.aspx");
			Assert.Contains("Braletro.WebSite.Blogger.Default", page);
			Assert.Contains(">日志分类</option>", page);
			Assert.Contains(">侧边栏</option>", page);
		}

		[Fact]
		public void ShootPageCreatesAnAlbumAndNamesTheReceiver()
		{
			var b = SignIn();
			var title = "cam " + Unique();
			var page = b.Submit(Admin + "Album/Shoot.aspx", "btnAlbumCreate", "tbTitle", title, "tbDescription", "shots");
			var id = Site.Sql("SELECT ID FROM Album WHERE Title='" + title + "'");
			Assert.Equal("AlbumID=" + id, b.LastUrl.Query.TrimStart('?'));
			Assert.Contains(Admin + "Album/ShootReceiveData.aspx?AlbumID=" + id, page);
			Assert.Contains(title, b.Get(Admin + "Album/Shoot.aspx"));
		}

		[Fact]
		public void PixelDataIsSavedAsAJpegPhoto()
		{
			var b = SignIn();
			var title = "cam " + Unique();
			b.Submit(Admin + "Album/Shoot.aspx", "btnAlbumCreate", "tbTitle", title);
			var album = Site.Sql("SELECT ID FROM Album WHERE Title='" + title + "'");
			var pixels = string.Join(",", new[] { "ff0000", "00ff00", "0000ff", "ffffff", "000000", "ff00ff" });
			var xml = new StringContent("<INFO><w>3</w><h>2</h><PX>" + pixels + ",</PX></INFO>", Encoding.UTF8, "text/xml");
			var client = new HttpClient(new HttpClientHandler { CookieContainer = b.Cookies });
			Assert.Contains("Succeed.aspx", client.PostAsync(Site.Url + "Blog/demo/Admin/Album/ShootReceiveData.aspx?AlbumID=" + album, xml).Result.RequestMessage.RequestUri.AbsolutePath);
			var file = Site.Sql("SELECT FilePath FROM Photo WHERE AlbumID=" + album);
			var jpeg = File.ReadAllBytes(Site.Root + "/Braletro.WebSite/web/Upload" + file);
			Assert.Equal(0xFF, jpeg[0]); Assert.Equal(0xD8, jpeg[1]);
			Assert.True(File.Exists(Site.Root + "/Braletro.WebSite/web/Upload" + file.Replace(".jpg", "Small.jpg")));
			Assert.Contains("Error.aspx", client.PostAsync(Site.Url + "Blog/demo/Admin/Album/ShootReceiveData.aspx?AlbumID=0", new StringContent("")).Result.RequestMessage.RequestUri.AbsolutePath);
			OtherBlog(blog =>
			{
				var theirs = Id("INSERT INTO Album (BlogID, ChannelID, Title) VALUES (" + blog + ", 1, 'theirs')");
				xml = new StringContent("<INFO><w>3</w><h>2</h><PX>" + pixels + ",</PX></INFO>", Encoding.UTF8, "text/xml");
				Assert.Contains("Error.aspx", client.PostAsync(Site.Url + "Blog/demo/Admin/Album/ShootReceiveData.aspx?AlbumID=" + theirs, xml).Result.RequestMessage.RequestUri.AbsolutePath);
				Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM Photo WHERE AlbumID=" + theirs));
			});
		}
	}
}
