using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>The links plug-in (/Blog/demo/Plugins/RenteVex/...) and the photo albums (/Blog/demo/Album/..., /Blog/demo/Admin/Album/...).</summary>
	[Collection("site")]
	public class LinksAlbumTests
	{
		const string Links = "/Blog/demo/Plugins/RenteVex/";
		const string Admin = "/Blog/demo/Admin/Album/";
		static readonly byte[] Jpeg = Convert.FromBase64String("/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgyPC4zNDL/2wBDAQkJCQwLDBgNDRgyIRwhMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjL/wAARCAAwAEADASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwDi6KKK+ZP3EKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigD/9k=");
		static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAeCAYAAABe3VzdAAAABGdBTUEAALGPC/xhBQAAAAFzUkdCAK7OHOkAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAADxJREFUWIXtzjEBgDAQALEH/54fCQw3tEOiIM/M7lzsPR34I1gJVoKVYCVYCVaClWAlWAlWgpVgJVgJVh/adgI6bwAkeAAAAABJRU5ErkJggg==");
		static readonly Lazy<Browser> blogger = new Lazy<Browser>(() => SignIn());
		/// <summary>A public album with a JPEG and a PNG, made once for the visitor tests: album ID, photo IDs.</summary>
		static readonly Lazy<string[]> gallery = new Lazy<string[]>(() =>
		{
			var title = "Gallery " + Unique();
			var album = NewAlbum(blogger.Value, title, "2");
			Upload(blogger.Value, album, "2", Tuple.Create("red.jpg", Jpeg), Tuple.Create("blue.png", Png));
			var photos = Site.Sql("SELECT ID FROM Photo WHERE AlbumID=" + album + " ORDER BY ID").Split('\n');
			return new[] { album, photos[0], photos[1] };
		});

		static string Unique() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

		static Browser SignIn() { return Browser.Member("blogger", "blogger123"); }

		/// <summary>The full name of the control with the given ID in the repeater row that shows the text.</summary>
		static string RowField(string html, string text, string id)
		{
			var at = html.IndexOf(text);
			return Regex.Match(html.Substring(at), "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
		}

		/// <summary>The value of the last option of a drop-down list.</summary>
		static string LastOption(string html, string id)
		{
			var list = Regex.Match(html, "(?s)<select name=\"[^\"]*\\$" + id + "\".*?</select>").Value;
			var options = Regex.Matches(list, "value=\"([^\"]*)\"");
			return options[options.Count - 1].Groups[1].Value;
		}

		static string NewCategory(Browser b, string name, string sortOrder, bool asc)
		{
			var page = b.Submit(Links + "Admin/LinkCategoryManage.aspx", "btSave", "tbName", name, "ddlIcon", "link.gif", "ddlSortOrder", sortOrder, "cbxSortAsc", asc ? "on" : null, "tbListLimit", "10");
			Assert.Contains("添加链接分类成功", page);
			return Site.Sql("SELECT ID FROM bgLinkCategory WHERE Name='" + name + "'");
		}

		/// <summary>Follows a category's delete link with the token that the category list's delete links carry.</summary>
		static string DeleteCategory(Browser b, string category)
		{
			var token = Regex.Match(b.Get(Links + "Admin/LinkCategoryManage.aspx"), "&amp;Token=(\\w+)").Groups[1].Value;
			return b.Get(Links + "Admin/LinkCategoryManage.aspx?Action=Delete&CategoryID=" + category + "&Token=" + token);
		}

		static string NewLink(Browser b, string category, string name, string rating)
		{
			var page = b.Submit(Links + "Admin/LinkAdd.aspx?CategoryID=" + category, "btSave", "tbName", name, "tbUrl", "http://" + name + ".example/",
				"ddlRating", rating, "ddlTarget", "_blank", "link_rel", "friend met", "tbDescription", "about " + name);
			Assert.Contains("添加链接成功", page);
			return Site.Sql("SELECT ID FROM bgLink WHERE Name='" + name + "'");
		}

		static string NewAlbum(Browser b, string title, string viewStatus, string password = "")
		{
			var page = b.Submit(Admin + "AlbumAdd.aspx", "btSave", "tbTitle", title, "tbDescription", "about " + title, "rblViewStatus", viewStatus, "tbPassword", password);
			Assert.Contains("创建相册成功", page);
			return Site.Sql("SELECT ID FROM Album WHERE Title='" + title + "'");
		}

		/// <summary>Uploads files into an album through the multipart form of PhotoAdd; returns the page answered.</summary>
		static string Upload(Browser b, string album, string count, params Tuple<string, byte[]>[] files)
		{
			Site.Sql("UPDATE pbMember SET UploadOnToday=0 WHERE LoginName='blogger'"); // the group's daily upload limit, reached by earlier runs
			var path = Admin + "PhotoAdd.aspx?AlbumID=" + album;
			var html = b.Get(path);
			var form = new MultipartFormDataContent();
			foreach (var f in Browser.Hidden(html)) form.Add(new StringContent(f.Value), f.Key);
			form.Add(new StringContent(count), "UploadCount");
			form.Add(new StringContent("x"), Browser.FieldName(html, "btUpload"));
			for (int i = 0; i < files.Length; i++) form.Add(new ByteArrayContent(files[i].Item2), "UploadFile_" + (i + 1), files[i].Item1);
			var client = new HttpClient(new HttpClientHandler { CookieContainer = b.Cookies }) { BaseAddress = new Uri(Site.Url) };
			return client.PostAsync(path.TrimStart('/'), form).Result.Content.ReadAsStringAsync().Result;
		}

		// ---- links plug-in ----

		[Fact]
		public void BloggerListsLinksByCategoryAndDeletesTheTickedOnes()
		{
			var b = blogger.Value;
			var cat = NewCategory(b, "Cat" + Unique(), "", false);
			string one = "one" + Unique(), two = "two" + Unique();
			NewLink(b, cat, one, "3"); NewLink(b, cat, two, "4");
			var path = Links + "Admin/Default.aspx?CategoryID=" + cat;
			var html = b.Get(path);
			Assert.Contains(one, html); Assert.Contains(two, html);
			var tick = Regex.Match(html, "<tr><td><input[^>]*name=\"([^\"]*\\$cbxSelect)\"(?:(?!</tr>).)*" + one, RegexOptions.Singleline).Groups[1].Value;
			Assert.Contains("删除链接成功", b.SubmitPage(path, html, "btDelete", tick, "on"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM bgLink WHERE Name='" + one + "'"));
			Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM bgLink WHERE Name='" + two + "'"));
		}

		[Fact]
		public void BloggerAddsALinkAndANamelessOneIsRefused()
		{
			var b = blogger.Value;
			var cat = NewCategory(b, "Cat" + Unique(), "", false);
			var name = "add" + Unique();
			NewLink(b, cat, name, "5");
			Assert.Equal(cat + "\t5\t1\thttp://" + name + ".example/\t_blank\tfriend met\tabout " + name,
				Site.Sql("SELECT CategoryID, Rating, Visible, Url, Target, Rel, Description FROM bgLink WHERE Name='" + name + "'"));
			Assert.Contains("链接名称", b.Submit(Links + "Admin/LinkAdd.aspx?CategoryID=" + cat, "btSave", "tbName", "", "tbUrl", "http://x.example/"));
		}

		[Fact]
		public void BloggerEditsALinkCategory()
		{
			var b = blogger.Value;
			var cat = NewCategory(b, "Cat" + Unique(), "Rating", true);
			var path = Links + "Admin/LinkCategoryEdit.aspx?CategoryID=" + cat;
			var html = b.Get(path);
			Assert.Contains("selected=\"selected\" value=\"Rating\"", html);
			var name = "Renamed" + Unique();
			Assert.Contains("编辑链接分类成功", b.SubmitPage(path, html, "btSave", "tbName", name, "ddlSortOrder", "AddTime", "cbxSortAsc", null, "tbListLimit", "5"));
			Assert.Equal(name + "\tAddTime\t0\t5", Site.Sql("SELECT Name, SortOrder, SortAsc, ListLimit FROM bgLinkCategory WHERE ID=" + cat));
			Assert.Contains("编辑的链接分类不存在", b.Get(Links + "Admin/LinkCategoryEdit.aspx?CategoryID=999999"));
			BloggerPanelTests.OtherBlog(blog =>
			{
				var theirs = BloggerPanelTests.Id("INSERT INTO bgLinkCategory (BlogID, Name) VALUES (" + blog + ", 'theirs')");
				b.SubmitPage(Links + "Admin/LinkCategoryEdit.aspx?CategoryID=" + theirs, html, "btSave", "tbName", "taken");
				Assert.Equal("theirs", Site.Sql("SELECT Name FROM bgLinkCategory WHERE ID=" + theirs));
				Assert.Contains("编辑的链接分类不存在", b.Get(Links + "Admin/LinkCategoryEdit.aspx?CategoryID=" + theirs));
			});
		}

		[Fact]
		public void BloggerAddsListsAndDeletesLinkCategories()
		{
			var b = blogger.Value;
			var name = "Cat" + Unique();
			var cat = NewCategory(b, name, "Rating", true);
			Assert.Equal("Rating\t1\t10\tlink.gif", Site.Sql("SELECT SortOrder, SortAsc, ListLimit, Icon FROM bgLinkCategory WHERE ID=" + cat));
			Assert.Contains("分类名称", b.Submit(Links + "Admin/LinkCategoryManage.aspx", "btSave", "tbName", ""));
			Assert.Contains(name, b.Get(Links + "Admin/LinkCategoryManage.aspx"));
			NewLink(b, cat, "in" + Unique(), "1");
			Assert.Contains("删除链接分类的请求无效", b.Get(Links + "Admin/LinkCategoryManage.aspx?Action=Delete&CategoryID=" + cat));
			Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM bgLinkCategory WHERE ID=" + cat));
			BloggerPanelTests.OtherBlog(blog =>
			{
				var theirs = BloggerPanelTests.Id("INSERT INTO bgLinkCategory (BlogID, Name) VALUES (" + blog + ", 'theirs')");
				Assert.Contains("删除的链接分类不存在", DeleteCategory(b, theirs));
				Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM bgLinkCategory WHERE ID=" + theirs));
			});
			Assert.Contains("删除链接分类成功", DeleteCategory(b, cat));
			Assert.Equal("0\t0", Site.Sql("SELECT (SELECT COUNT(*) FROM bgLinkCategory WHERE ID=" + cat + "), (SELECT COUNT(*) FROM bgLink WHERE CategoryID=" + cat + ")"));
		}

		[Fact]
		public void BloggerEditsALink()
		{
			var b = blogger.Value;
			string cat = NewCategory(b, "Cat" + Unique(), "", false), other = NewCategory(b, "Cat" + Unique(), "", false);
			var link = NewLink(b, cat, "edit" + Unique(), "2");
			var path = Links + "Admin/LinkEdit.aspx?LinkID=" + link;
			var html = b.Get(path);
			Assert.Contains("value=\"friend met\"", html);
			var name = "edited" + Unique();
			Assert.Contains("编辑链接成功", b.SubmitPage(path, html, "btSave", "tbName", name, "ddlRating", "7", "ddlLinkCategory", other, "link_rel", "friend", "cbxVisible", null));
			Assert.Equal(name + "\t7\t" + other + "\tfriend\t0", Site.Sql("SELECT Name, Rating, CategoryID, Rel, Visible FROM bgLink WHERE ID=" + link));
			Assert.Contains("编辑的链接不存在", b.Get(Links + "Admin/LinkEdit.aspx?LinkID=999999"));
		}

		[Fact]
		public void VisitorSeesTheLinksOfACategoryInItsSortOrderAndThePlugInInTheMenu()
		{
			var b = blogger.Value;
			var name = "Cat" + Unique();
			var cat = NewCategory(b, name, "Rating", true);
			string high = "high" + Unique(), low = "low" + Unique();
			NewLink(b, cat, high, "8"); NewLink(b, cat, low, "2");
			var html = new Browser().Get(Links + "Default.aspx?CategoryID=" + cat);
			Assert.True(html.Contains("链接分类导航 &gt;&gt; " + name), html);
			Assert.True(html.IndexOf(low) < html.IndexOf(high), "ascending rating: low first");
			Assert.Contains("/Blog/demo/Plugins/RenteVex/Default.aspx\">RenteVex</a>", html);
			Assert.Contains("编辑链接分类成功", b.Submit(Links + "Admin/LinkCategoryEdit.aspx?CategoryID=" + cat, "btSave", "cbxSortAsc", null));
			html = new Browser().Get(Links + "Default.aspx?CategoryID=" + cat);
			Assert.True(html.IndexOf(high) < html.IndexOf(low), "descending rating: high first");
		}

		[Fact]
		public void SideModuleListsTheBlogsLinks()
		{
			var b = blogger.Value;
			var cat = NewCategory(b, "Cat" + Unique(), "", false);
			string top = "top" + Unique(), next = "next" + Unique();
			NewLink(b, cat, next, "8"); NewLink(b, cat, top, "9");
			try
			{
				var html = new Browser().Get("/Blog/demo/Default.aspx");
				var module = html.Substring(html.IndexOf("<h4>链接</h4>"));
				Assert.Contains("href=\"http://" + top + ".example/\" target=\"_blank\" title=\"about " + top + "\"", module);
				Assert.True(module.IndexOf(top) < module.IndexOf(next), "highest rating first");
			}
			finally { DeleteCategory(b, cat); }
		}

		// ---- albums: control panel ----

		[Fact]
		public void BloggerCreatesAlbumsAndAnUntitledOneIsRefused()
		{
			var b = blogger.Value;
			string open = "Open " + Unique(), locked = "Locked " + Unique();
			var a1 = NewAlbum(b, open, "2");
			var a2 = NewAlbum(b, locked, "1", "secret");
			Assert.Equal("1\t2\t1", Site.Sql("SELECT BlogID, ViewStatus, Password='' FROM Album WHERE ID=" + a1));
			Assert.Equal("1\t" + Site.Sql("SELECT UPPER(MD5('secret'))"), Site.Sql("SELECT ViewStatus, Password FROM Album WHERE ID=" + a2));
			Assert.Contains("相册名称", b.Submit(Admin + "AlbumAdd.aspx", "btSave", "tbTitle", ""));
		}

		[Fact]
		public void BloggerEditsAnAlbumsSettings()
		{
			var b = blogger.Value;
			var album = NewAlbum(b, "Edit " + Unique(), "2");
			var path = Admin + "AlbumEdit.aspx?AlbumID=" + album;
			var title = "Edited " + Unique();
			var html = b.Get(path);
			var channel = LastOption(html, "ddlChannel");
			Assert.Contains("编辑相册设置成功", b.SubmitPage(path, html, "btSave", "tbTitle", title, "rblViewStatus", "3", "tbBgMusic", "http://m.example/a.mp3", "cbxLockTop", "on", "ddlChannel", channel));
			Assert.Equal(title + "\t3\thttp://m.example/a.mp3\t1\t" + channel, Site.Sql("SELECT Title, ViewStatus, BgMusic, LockTop, ChannelID FROM Album WHERE ID=" + album));
			Assert.Contains("相册数据不存在", b.Get(Admin + "AlbumEdit.aspx?AlbumID=999999"));
			BloggerPanelTests.OtherBlog(blog =>
			{
				var theirs = BloggerPanelTests.Id("INSERT INTO Album (BlogID, ChannelID, Title) VALUES (" + blog + ", 1, 'theirs')");
				b.SubmitPage(Admin + "AlbumEdit.aspx?AlbumID=" + theirs, html, "btSave", "tbTitle", "taken");
				Assert.Equal("theirs", Site.Sql("SELECT Title FROM Album WHERE ID=" + theirs));
				Assert.Contains("相册数据不存在", b.Get(Admin + "AlbumEdit.aspx?AlbumID=" + theirs));
			});
		}

		[Fact]
		public void BloggerRenamesAndDeletesAlbumsInTheList()
		{
			var b = blogger.Value;
			string title = "List " + Unique(), gone = "Gone " + Unique();
			var album = NewAlbum(b, title, "2");
			var doomed = NewAlbum(b, gone, "2");
			Upload(b, doomed, "1", Tuple.Create("red.jpg", Jpeg));
			var photo = Site.Sql("SELECT ID FROM Photo WHERE AlbumID=" + doomed);
			CommentOnPhoto(doomed, photo);
			var path = Admin + "AlbumManage.aspx";
			var html = b.Get(path);
			var renamed = "Renamed " + Unique();
			html = b.SubmitPage(path, html, RowField(html, title, "btUpdateTitle"), RowField(html, title, "tbTitle"), renamed);
			Assert.Equal(renamed, Site.Sql("SELECT Title FROM Album WHERE ID=" + album));
			Assert.Contains("相册名称", b.SubmitPage(path, html, RowField(html, renamed, "btUpdateTitle"), RowField(html, renamed, "tbTitle"), ""));
			Site.Sql("UPDATE Album SET ChannelID=999999 WHERE ID=" + album); // as a deleted channel leaves its albums
			Assert.Contains(renamed, b.Get(path));
			html = b.Get(path);
			html = b.SubmitPage(path, html, RowField(html, gone, "btDeleteAlbum"));
			Assert.DoesNotContain(gone, html);
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM Album WHERE ID=" + doomed));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM pbComment WHERE ModuleType=1204 AND ParentID=" + photo));
		}

		[Fact]
		public void BloggerUploadsAJpegAndAPng()
		{
			var b = blogger.Value;
			var title = "Upload " + Unique();
			var html = b.Get(Admin + "PhotoAdd.aspx");
			var channel = LastOption(html, "ddlChannel");
			Assert.Contains("上传到相册: " + title, b.SubmitPage(Admin + "PhotoAdd.aspx", html, "btnAlbumCreate", "tbTitle", title, "rblViewStatus", "3", "ddlChannel", channel));
			var album = Site.Sql("SELECT ID FROM Album WHERE Title='" + title + "'");
			Assert.Equal("3\t" + channel, Site.Sql("SELECT ViewStatus, ChannelID FROM Album WHERE ID=" + album));
			Assert.Contains("全部相片上传成功", Upload(b, album, "2", Tuple.Create("red.jpg", Jpeg), Tuple.Create("blue.png", Png)));
			var rows = Site.Sql("SELECT FileName, FilePath FROM Photo WHERE AlbumID=" + album + " ORDER BY ID").Split('\n');
			Assert.Equal(2, rows.Length);
			Assert.StartsWith("red.jpg\t/2/Album/" + album + "/", rows[0]);
			Assert.StartsWith("blue.png\t/2/Album/" + album + "/", rows[1]);
			var file = Site.Root + "/Braletro.WebSite/web/Upload" + rows[1].Split('\t')[1];
			Assert.Equal(Png, System.IO.File.ReadAllBytes(file));
			Assert.True(System.IO.File.Exists(file.Replace(".png", "Small.png")));
			Assert.Contains("本次上传相片全部失败", Upload(b, album, "1", Tuple.Create("notes.txt", new byte[] { 104, 105 })));
			BloggerPanelTests.OtherBlog(blog =>
			{
				var theirs = BloggerPanelTests.Id("INSERT INTO Album (BlogID, ChannelID, Title) VALUES (" + blog + ", 1, 'theirs')");
				Upload(b, theirs, "1", Tuple.Create("red.jpg", Jpeg));
				Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM Photo WHERE AlbumID=" + theirs));
			});
		}

		[Fact]
		public void BloggerEditsAPhoto()
		{
			var b = blogger.Value;
			string album = NewAlbum(b, "Photo " + Unique(), "2"), other = NewAlbum(b, "Other " + Unique(), "2");
			Upload(b, album, "2", Tuple.Create("red.jpg", Jpeg), Tuple.Create("blue.png", Png));
			var photos = Site.Sql("SELECT ID FROM Photo WHERE AlbumID=" + album + " ORDER BY ID").Split('\n');
			var path = Admin + "PhotoEdit.aspx?PhotoID=" + photos[0];
			var html = b.Submit(path, "btSaveTitle", "tbTitle", "Red square");
			html = b.SubmitPage(path, html, "btnAddTag", "tbTag", "红色系");
			html = b.SubmitPage(path, html, "btUpdateViewStatus", "rblViewStatus", "1", "tbPassword", "pw123");
			Assert.Contains("alert('设置封面成功')", b.SubmitPage(path, html, "imgSetCover"));
			Assert.Contains("相片名称", b.Submit(path, "btSaveTitle", "tbTitle", ""));
			b.Submit(path, "btUpdateAlbumID", "ddlAlbumID", other);
			Assert.Equal("Red square\t红色系\t1\t" + Site.Sql("SELECT UPPER(MD5('pw123'))") + "\t" + other,
				Site.Sql("SELECT Title, Tags, ViewStatus, Password, AlbumID FROM Photo WHERE ID=" + photos[0]));
			Assert.EndsWith("Small.jpg", Site.Sql("SELECT CoverPhoto FROM Album WHERE ID=" + album));
			Assert.Contains("删除相片成功", b.Submit(Admin + "PhotoEdit.aspx?PhotoID=" + photos[1], "imgDeletePhoto"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM Photo WHERE ID=" + photos[1]));
			BloggerPanelTests.OtherBlog(blog =>
			{
				var theirs = BloggerPanelTests.Id("INSERT INTO Photo (AlbumID, BlogID, ChannelID, Title, Tags) VALUES (0, " + blog + ", 1, 'theirs', '')");
				b.Submit(Admin + "PhotoEdit.aspx?PhotoID=" + theirs, "btSaveTitle", "tbTitle", "taken");
				b.Submit(Admin + "PhotoEdit.aspx?PhotoID=" + theirs, "imgDeletePhoto");
				Assert.Equal("theirs", Site.Sql("SELECT Title FROM Photo WHERE ID=" + theirs));
			});
			// a group that may edit photos (27) but not delete them (28)
			var u = Unique();
			var group = BloggerPanelTests.Id("INSERT INTO pbMemberGroup (Name, PowerList) SELECT 'nodel" + u + "', CONCAT(LEFT(PowerList, 28), '0', SUBSTRING(PowerList, 30)) FROM pbMemberGroup WHERE ID=2");
			var blogID = BloggerPanelTests.Id("INSERT INTO pbMember (LoginName, DisplayName, Password, Email, MemberGroupID) VALUES ('nd" + u + "', 'nd', UPPER(MD5('pw')), 'a@example.com', " + group + ");"
				+ "INSERT INTO bgBlog (ChannelID, MemberID, Name, Title, Email, BlogState, SkinPath) VALUES (1, LAST_INSERT_ID(), 'nd" + u + "', 'nd', 'a@example.com', 1, 'Default')");
			try
			{
				var photo = BloggerPanelTests.Id("INSERT INTO Photo (AlbumID, BlogID, ChannelID, Title, Tags) VALUES (0, " + blogID + ", 1, 'kept', '')");
				var own = Browser.Member("nd" + u, "pw");
				Assert.Contains("kept", own.Get("/Blog/nd" + u + "/Admin/Album/PhotoEdit.aspx?PhotoID=" + photo));
				Assert.Contains("(28)权限", own.Submit("/Blog/nd" + u + "/Admin/Album/PhotoEdit.aspx?PhotoID=" + photo, "imgDeletePhoto"));
				Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM Photo WHERE ID=" + photo));
			}
			finally { Site.Sql("DELETE FROM bgBlog WHERE ID=" + blogID + "; DELETE FROM pbMember WHERE LoginName='nd" + u + "'; DELETE FROM pbMemberGroup WHERE ID=" + group); }
		}

		[Fact]
		public void BloggerEditsAndDeletesPhotosInTheList()
		{
			var b = blogger.Value;
			var album = NewAlbum(b, "Manage " + Unique(), "2");
			Upload(b, album, "2", Tuple.Create("red.jpg", Jpeg), Tuple.Create("blue.png", Png));
			var photos = Site.Sql("SELECT ID FROM Photo WHERE AlbumID=" + album + " ORDER BY ID").Split('\n');
			var path = Admin + "PhotoManage.aspx?AlbumID=" + album;
			var html = b.Get(path);
			Assert.Contains("alt=\"red.jpg\"", html); Assert.Contains("alt=\"blue.png\"", html);
			html = b.SubmitPage(path, html, RowField(html, "alt=\"red.jpg\"", "btUpdateDescription"), RowField(html, "alt=\"red.jpg\"", "tbDescription"), "A red one");
			Assert.Equal("A red one", Site.Sql("SELECT Description FROM Photo WHERE ID=" + photos[0]));
			CommentOnPhoto(album, photos[1]);
			html = b.SubmitPage(path, html, RowField(html, "alt=\"blue.png\"", "btDeletePhoto"));
			Assert.DoesNotContain("alt=\"blue.png\"", html);
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM Photo WHERE ID=" + photos[1]));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM pbComment WHERE ModuleType=1204 AND ParentID=" + photos[1]));
		}

		static void CommentOnPhoto(string album, string photo)
		{
			var v = new Browser();
			var path = "/Blog/demo/Album/" + album + "/" + photo + ".aspx";
			Assert.Contains("添加相片评论成功", v.SubmitPage(path, v.Get(path), "btSave", "tbAuthorName", "Visitor", "tbTitle", "Re", "tbBody", "On " + photo));
		}

		// ---- albums: visitors ----

		[Fact]
		public void VisitorViewsAPhotoCommentsOnItAndJumpsToTheSecond()
		{
			var g = gallery.Value;
			var v = new Browser();
			var path = "/Blog/demo/Album/" + g[0] + "/" + g[1] + ".aspx";
			var html = v.Get(path);
			Assert.Contains("GetPhoto.aspx?PhotoID=" + g[1] + "&amp;GetSmall=false", html);
			var body = "Nice photo " + Unique();
			Assert.Contains("添加相片评论成功", v.SubmitPage(path, html, "btSave", "tbAuthorName", "Visitor", "tbTitle", "Re", "tbBody", body));
			Assert.Equal("1204\t" + g[1], Site.Sql("SELECT ModuleType, ParentID FROM pbComment WHERE Body='" + body + "'"));
			Assert.Contains(body, v.Get(path));
			v.Submit(path, "btnGoPhoto", "tbGoPhotoNum", "2");
			Assert.Matches("^/Blog/demo/Album/" + g[0] + "/(" + g[1] + "|" + g[2] + ")\\.aspx$", v.LastUrl.AbsolutePath);
			Assert.Contains("目标图片不存在", v.Submit(path, "btnGoPhoto", "tbGoPhotoNum", "3"));
		}

		[Fact]
		public void VisitorBrowsesAnAlbumsPhotosAndAPasswordAlbumAsksForItsPassword()
		{
			var g = gallery.Value;
			var html = new Browser().Get("/Blog/demo/Album/" + g[0] + "/Default.aspx");
			Assert.Contains("/Blog/demo/Album/" + g[0] + "/" + g[1] + ".aspx", html);
			Assert.Contains("/Blog/demo/Album/" + g[0] + "/" + g[2] + ".aspx", html);
			var locked = NewAlbum(blogger.Value, "Secret " + Unique(), "1", "secret");
			var v = new Browser();
			html = v.Get("/Blog/demo/Album/" + locked + "/Default.aspx");
			Assert.Contains("/Blog/demo/PassWordCheck.aspx?Type=album&ID=" + locked, v.LastUrl.PathAndQuery);
			Assert.Contains("about Secret", v.SubmitPage(v.LastUrl.PathAndQuery, html, "btCheck", "tbPassword", "secret"));
		}

		[Fact]
		public void AWrongAlbumOrPhotoPasswordAnswersOnlyTheAlert()
		{
			var locked = NewAlbum(blogger.Value, "Wrong " + Unique(), "1", "secret");
			var open = NewAlbum(blogger.Value, "Holds " + Unique(), "2");
			var photo = Site.Sql("INSERT INTO Photo (AlbumID, BlogID, ChannelID, ViewStatus, Title, Password) VALUES (" + open + ", 1, 1, 1, 'Hidden photo', UPPER(MD5('secret'))); SELECT LAST_INSERT_ID()");
			foreach (var path in new[] { "/Blog/demo/Album/" + locked + "/Default.aspx", "/Blog/demo/Album/" + open + "/" + photo + ".aspx" })
			{
				var v = new Browser();
				var html = v.Get(path);
				var answer = v.SubmitPage(v.LastUrl.PathAndQuery, html, "btCheck", "tbPassword", "wrong");
				Assert.StartsWith("<script>alert('密码输入错误！');", answer);
				Assert.DoesNotContain("</html>", answer);
			}
		}

		[Fact]
		public void VisitorWatchesAnAlbumAsSlideshow()
		{
			var g = gallery.Value;
			var html = new Browser().Get("/Blog/demo/Album/AlbumView_MV.aspx?AlbumID=" + g[0]);
			foreach (var row in Site.Sql("SELECT FilePath FROM Photo WHERE AlbumID=" + g[0]).Split('\n'))
				Assert.Contains("<img src=\"" + Site.Url + "Upload" + row + "\"", html);
		}

		[Fact]
		public void VisitorSeesTheAlbumHomeWithTheTopAlbumAndRecentPhotoComments()
		{
			var b = blogger.Value;
			var title = "Top " + Unique();
			var album = NewAlbum(b, title, "2");
			Upload(b, album, "1", Tuple.Create("red.jpg", Jpeg));
			b.Submit(Admin + "AlbumEdit.aspx?AlbumID=" + album, "btSave", "cbxLockTop", "on");
			var photo = Site.Sql("SELECT ID FROM Photo WHERE AlbumID=" + album);
			var v = new Browser();
			v.Submit("/Blog/demo/Album/" + album + "/" + photo + ".aspx", "btSave", "tbAuthorName", "Visitor", "tbTitle", "Hi " + title, "tbBody", "hello");
			var html = v.Get("/Blog/demo/Album/Default.aspx");
			var top = Regex.Match(html, "(?s)<div id=\"[^\"]*plTopAlbum\">.*?</div>\\s*<h4>").Value;
			Assert.Contains(title, top);
			Assert.Contains("/Blog/demo/Album/" + album + "/" + photo + ".aspx", top);
			Assert.Contains("Hi " + title.Substring(0, 9), html);
		}

		[Fact]
		public void BrowserGetsAPhotoItsThumbnailAndADownload()
		{
			var g = gallery.Value;
			var v = new Browser();
			Assert.Equal(Jpeg, v.Bytes("/Blog/demo/Album/GetPhoto.aspx?PhotoID=" + g[1] + "&GetSmall=false"));
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, new ArraySegment<byte>(v.Bytes("/Blog/demo/Album/GetPhoto.aspx?PhotoID=" + g[1]), 0, 2));
			var range = new HttpRequestMessage(HttpMethod.Get, Site.Url + "Blog/demo/Album/GetPhoto.aspx?PhotoID=" + g[1] + "&GetSmall=false");
			range.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(0, 9);
			var part = new HttpClient().SendAsync(range).Result;
			Assert.Equal("bytes 0-9/" + Jpeg.Length, part.Content.Headers.ContentRange.ToString());
			Assert.Equal(new ArraySegment<byte>(Jpeg, 0, 10), part.Content.ReadAsByteArrayAsync().Result);
			var download = v.Send("/Blog/demo/Album/GetPhoto.aspx?PhotoID=" + g[2] + "&GetSmall=false&IsDownload=true");
			Assert.Equal("attachment blue.png", download.Content.Headers.ContentDisposition.DispositionType + " " + download.Content.Headers.ContentDisposition.FileName);
			Assert.Equal(Png, download.Content.ReadAsByteArrayAsync().Result);
			Assert.Contains("您要打开的相片不存在", v.Get("/Blog/demo/Album/GetPhoto.aspx?PhotoID=999999"));
		}

		[Fact]
		public void VisitorBrowsesTheBlogsAlbums()
		{
			var b = blogger.Value;
			var title = "Listed " + Unique();
			var album = NewAlbum(b, title, "2");
			Upload(b, album, "1", Tuple.Create("red.jpg", Jpeg));
			b.Submit(Admin + "AlbumEdit.aspx?AlbumID=" + album, "btSave", "cbxLockTop", "on"); // top albums come first
			var html = new Browser().Get("/Blog/demo/Album/List.aspx");
			Assert.Matches("/Blog/demo/Album/" + album + "/Default.aspx\">" + title + "</a>.*\\(1 张", html);
		}

		[Fact]
		public void AlbumInfoModuleShowsTheAlbum()
		{
			var g = gallery.Value;
			var html = new Browser().Get("/Blog/demo/Album/" + g[0] + "/Default.aspx");
			var module = html.Substring(html.IndexOf("<h4>相册信息</h4>"));
			Assert.Contains(Site.Sql("SELECT Title FROM Album WHERE ID=" + g[0]) + "</a>", module);
			Assert.Contains("相片: 2", module);
		}

		[Fact]
		public void PhotoInfoModuleShowsThePhotoAndItsTags()
		{
			var b = blogger.Value;
			var album = NewAlbum(b, "Tags " + Unique(), "2");
			Upload(b, album, "1", Tuple.Create("red.jpg", Jpeg));
			var photo = Site.Sql("SELECT ID FROM Photo WHERE AlbumID=" + album);
			b.Submit(Admin + "PhotoEdit.aspx?PhotoID=" + photo, "btnAddTag", "tbTag", "风景照");
			var html = new Browser().Get("/Blog/demo/Album/" + album + "/" + photo + ".aspx");
			var module = html.Substring(html.IndexOf("<h4>相片信息</h4>"));
			Assert.Contains("文件: red.jpg", module);
			Assert.Contains("权限: 任何人可见", module);
			Assert.Contains("标签: 风景照", module);
		}
	}
}
