using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>The site administration centre (/Admin/...), signed in as the seeded administrator through the captcha.</summary>
	[Collection("site")]
	public class SiteAdminTests
	{
		static readonly string MyConfig = Path.Combine(Site.Root, "Braletro.WebSite/web/Common/Config/My.config");
		static string U() { return Guid.NewGuid().ToString("N").Substring(0, 6); }
		static string Id(string sql) { return Site.Sql(sql + "; SELECT LAST_INSERT_ID();"); }

		/// <summary>The old client's login: the captcha (asked only while CheckCodeByMemberLogin is on) passed the same way.</summary>
		static string For11(Browser b, string query)
		{
			b.Bytes("/GetValidateCode.aspx?Bit=1");
			string answer = null;
			foreach (var c in Browser.CodeChars)
				if ((answer = b.Get("/Global/Admin/For11/Login.aspx?" + query + "&ValidateCode=" + c)) != "0,验证码输入有误!") break;
			return answer;
		}

		static Browser Admin()
		{
			var b = new Browser();
			Assert.Contains("登录成功", b.AdminSignIn("admin", "admin123"));
			return b;
		}

		static string Dec(string s) { return WebUtility.HtmlDecode(s); }
		/// <summary>The check box of a power-tree node, by its label.</summary>
		static string TreeBox(string html, string label) { return Regex.Match(html, "name=\"([^\"]*_cs_\\d+)\" type=\"checkbox\"[^>]*/><a[^>]*>" + label + "<").Groups[1].Value; }

		/// <summary>Ticks the rows of a list whose text contains one of the words, sets the fields (control id, value), then clicks the button.</summary>
		static string Tick(Browser b, string path, string html, string button, string[] words, params string[] idValues)
		{
			var f = Browser.Form(html);
			for (int i = 0; i < idValues.Length; i += 2) f[Browser.FieldName(html, idValues[i])] = idValues[i + 1];
			foreach (Match row in Regex.Matches(html, "<tr>.*?</tr>", RegexOptions.Singleline))
			{
				var box = Regex.Match(row.Value, "name=\"([^\"]*cbxSelect)\"");
				if (!box.Success) continue;
				if (Array.Exists(words, w => row.Value.Contains(w))) f[Dec(box.Groups[1].Value)] = "on"; else f.Remove(Dec(box.Groups[1].Value));
			}
			f[Browser.FieldName(html, button)] = "x";
			return b.Post(path, f);
		}

		/// <summary>Runs a test that saves site settings, then puts My.config back as it was.</summary>
		static void KeepConfig(Action a)
		{
			var saved = File.ReadAllBytes(MyConfig);
			try { a(); } finally { File.WriteAllBytes(MyConfig, saved); }
		}

		static string ConfigValue(string key) { return Regex.Match(File.ReadAllText(MyConfig), "<Key>" + key + "</Key>\\s*<Value>([^<]*)</Value>").Groups[1].Value; }

		[Fact]
		public void GlobalDefaultShowsCacheLevels()
		{
			var html = Admin().Get("/Admin/GlobalDefault.aspx");
			Assert.Contains("缓存级别: 关闭", html);
			Assert.Contains("管理员: admin", html);
		}

		[Fact]
		public void LoginNeedsCaptchaPasswordAndPower()
		{
			var b = new Browser();
			Assert.Contains("验证码输入有误", b.Post("/Admin/Login.aspx", new Dictionary<string, string>(Browser.Hidden(b.Get("/Admin/Login.aspx"))) { { "tbLoginName", "admin" }, { "tbPassword", "admin123" }, { "btLogin", "x" }, { "ValidateCode", "" } }));
			Assert.Contains("登录名或密码错误", b.AdminSignIn("admin", "wrong"));
			Assert.Contains("没有进入后台(7)权限", new Browser().AdminSignIn("member", "member123"));
			Assert.Contains("登录成功", b.AdminSignIn("admin", "admin123"));
			Assert.Contains("公共框架管理首页", b.Get("/Admin/Default.aspx"));
		}

		[Fact]
		public void LogoutEndsTheAdminSession()
		{
			var b = Admin();
			Assert.Contains("退出后台管理中心成功", b.Get("/Admin/Logout.aspx"));
			Assert.Contains("必须以管理员身份登录", b.Get("/Admin/Default.aspx"));
		}

		[Fact]
		public void For11LoginAnswersWithSignCode()
		{
			var b = new Browser();
			Assert.Equal("0,登录名或密码错误!", For11(b, "LoginName=admin&Password=wrong"));
			var key = Regex.Match(File.ReadAllText(Path.Combine(Site.Root, "Braletro.WebSite/web/web.config")), "key=\"For11SignKey\" value=\"([^\"]*)\"").Groups[1].Value;
			var hash = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("admin" + Site.Sql("SELECT Password FROM pbMember WHERE LoginName='admin'") + key))).Replace("-", "");
			Assert.Equal("1," + hash + ",登录成功", For11(b, "LoginName=admin&Password=admin123"));
			Assert.Contains("公共框架管理首页", b.Get("/Admin/Default.aspx"));
			Assert.Contains("签名验证失败", b.Get("/Global/Admin/For11/Login.aspx?LoginName=admin&Password=admin123&IsLocal=false&SignCode=x"));
		}

		[Fact]
		public void For11LogoutEndsTheAdminSession()
		{
			var b = new Browser();
			Assert.StartsWith("1,", For11(b, "LoginName=admin&Password=admin123"));
			Assert.Equal("1,注销成功", b.Get("/Global/Admin/For11/Logout.aspx"));
			Assert.Contains("必须以管理员身份登录", b.Get("/Admin/Default.aspx"));
		}

		[Fact]
		public void SysTypeMenuLinksEachSystemsAdmin()
		{
			var html = Admin().Get("/Admin/GlobalDefault.aspx");
			Assert.Matches("href=\"[^\"]*/Admin/Default.aspx\">公共框架</a>", html);
			Assert.Matches("href=\"[^\"]*/Admin/Blogger/Default.aspx\">博客</a>", html);
		}

		[Fact]
		public void BadWordListIsSavedAndShown()
		{
			KeepConfig(() =>
			{
				var b = Admin();
				Assert.Contains("内容过滤字符设置成功", b.Submit("/Admin/BadWordEdit.aspx", "btSave", "MyHtmlEditor", "badone\nbadtwo=**"));
				Assert.Contains("badone\nbadtwo=**", Browser.Form(b.Get("/Admin/BadWordEdit.aspx"))["ctl00$cphMain$MyHtmlEditor"]);
				Assert.Contains("badone", ConfigValue("BadWord"));
			});
		}

		[Fact]
		public void ChannelAddStoresItAndRefusesATakenName()
		{
			var b = Admin(); var n = "ch" + U();
			Assert.Contains("添加博客频道成功", b.Submit("/Admin/ChannelAdd.aspx", "btSave", "tbName", n, "tbDisplayName", "频道" + n, "tbDescription", "d", "cbxIsAggregated", null));
			Assert.Equal("频道" + n + "\t1\t0", Site.Sql("SELECT DisplayName, Visible, IsAggregated FROM pbChannel WHERE Name='" + n + "'"));
			Assert.Contains("频道名称已被使用", b.Submit("/Admin/ChannelAdd.aspx", "btSave", "tbName", n, "tbDisplayName", "again"));
			Site.Sql("DELETE FROM pbChannel WHERE Name='" + n + "'");
		}

		[Fact]
		public void ChannelDeleteMovesItsPosts()
		{
			var b = Admin(); var n = "ch" + U();
			var ch = Id("INSERT INTO pbChannel (Name, DisplayName, Visible) VALUES ('" + n + "', 'del " + n + "', 1)");
			var post = Id("INSERT INTO bgArticle (ChannelID, BlogID, PostState, Title, PostType) VALUES (" + ch + ", 1, 6, 'moved', 'Article')");
			Assert.Contains("删除博客频道成功", b.Submit("/Admin/ChannelDelete.aspx?ChannelID=" + ch, "btDelete", "ddlMoveToChannel", "1"));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM pbChannel WHERE ID=" + ch));
			Assert.Equal("1", Site.Sql("SELECT ChannelID FROM bgArticle WHERE ID=" + post));
			Site.Sql("DELETE FROM bgArticle WHERE ID=" + post);
		}

		[Fact]
		public void ChannelEditUpdatesIt()
		{
			var b = Admin(); var n = "ch" + U();
			var ch = Id("INSERT INTO pbChannel (Name, DisplayName, Visible, `Order`) VALUES ('" + n + "', 'old name', 1, 9)");
			Assert.Contains("value=\"old name\"", b.Get("/Admin/ChannelEdit.aspx?ChannelID=" + ch));
			Assert.Contains("修改博客频道设置成功", b.Submit("/Admin/ChannelEdit.aspx?ChannelID=" + ch, "btSave", "tbDisplayName", "new name", "tbOrder", "7", "cbxVisible", null));
			Assert.Equal("new name\t0\t7", Site.Sql("SELECT DisplayName, Visible, `Order` FROM pbChannel WHERE ID=" + ch));
			Site.Sql("DELETE FROM pbChannel WHERE ID=" + ch);
		}

		[Fact]
		public void ChannelManageListsChannels()
		{
			var n = U();
			Site.Sql("INSERT INTO pbChannel (Name, DisplayName, Visible) VALUES ('a" + n + "', 'list a" + n + "', 1), ('b" + n + "', 'list b" + n + "', 0)");
			var html = Admin().Get("/Admin/Channel/ChannelManage.aspx");
			Assert.Contains("list a" + n, html); Assert.Contains("list b" + n, html); Assert.Contains("综合", html);
			Site.Sql("DELETE FROM pbChannel WHERE Name IN ('a" + n + "', 'b" + n + "')");
		}

		[Fact]
		public void DefaultShowsThePublicAdminHome()
		{
			var html = Admin().Get("/Admin/Default.aspx");
			Assert.Contains("公共框架管理首页", html);
			Assert.Contains("索引缓存级别:", html);
			Assert.Contains("必须以管理员身份登录", new Browser().Get("/Admin/Default.aspx"));
		}

		[Fact]
		public void FilesManageSearchesAndSendsTheTickedToDelete()
		{
			var b = Admin(); var n = U();
			var id = Id("INSERT INTO pbFiles (ParentID, MemberID, FileName, FilePath, FileSize) VALUES (4242, 2, 'a" + n + ".txt', 'a" + n + ".txt', 3), (4242, 3, 'b" + n + ".txt', 'b" + n + ".txt', 4)");
			var html = b.Submit("/Admin/Files/FilesManage.aspx", "btSelectData", "tbParentID", "4242", "tbMemberID", "2");
			Assert.Contains("a" + n + ".txt", html); Assert.DoesNotContain("b" + n + ".txt", html); Assert.Contains("blogger", html);
			Assert.Contains("a" + n + ".txt", Tick(b, "/Admin/Files/FilesManage.aspx", html, "Button1", new[] { "a" + n }));
			Assert.EndsWith("/Admin/Files/FilesOperation.aspx?Action=Delete&FilesID=" + id, b.LastUrl.ToString());
			Site.Sql("DELETE FROM pbFiles WHERE ParentID=4242");
		}

		[Fact]
		public void FilesOperationDeletesRowAndFile()
		{
			var b = Admin(); var n = "f" + U() + ".txt";
			var dir = Path.Combine(Site.Root, "Braletro.WebSite/web/Upload/2");
			Directory.CreateDirectory(dir); File.WriteAllText(Path.Combine(dir, n), "x");
			var id = Id("INSERT INTO pbFiles (ParentID, MemberID, FileName, FilePath, FileSize) VALUES (4343, 2, '" + n + "', '" + n + "', 1)");
			Site.Sql("UPDATE pbMember SET UploadSize=5 WHERE ID=2");
			var html = b.Get("/Admin/Files/FilesOperation.aspx?Action=Delete&FilesID=" + id);
			Assert.Contains(n, html);
			Assert.Contains("删除文件成功", Tick(b, "/Admin/Files/FilesOperation.aspx?Action=Delete&FilesID=" + id, html, "btEnter", new[] { n }));
			Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM pbFiles WHERE ID=" + id));
			Assert.False(File.Exists(Path.Combine(dir, n)));
			Assert.Equal("4", Site.Sql("SELECT UploadSize FROM pbMember WHERE ID=2"));   // the file's 1KB is released
		}

		[Fact]
		public void GroupAddStoresThePowerTree()
		{
			var b = Admin(); var n = "组" + U();
			var html = b.Get("/Admin/GroupAdd.aspx");
			var f = Browser.Form(html);
			f[Browser.FieldName(html, "tbName")] = n; f[Browser.FieldName(html, "tbUploadMaxSize")] = "2048"; f[Browser.FieldName(html, "tbUploadFileType")] = ".jpg";
			f[TreeBox(html, "查看会员资料")] = "on"; f[TreeBox(html, "进入后台")] = "on"; f[Browser.FieldName(html, "btSave")] = "x";
			Assert.Contains("添加会员组成功", b.Post("/Admin/GroupAdd.aspx", f));
			Assert.Equal("2048\t.jpg\t00100001", Site.Sql("SELECT UploadMaxSize, UploadFileType, LEFT(PowerList, 8) FROM pbMemberGroup WHERE Name='" + n + "'"));
			Assert.Contains("会员组名称[Name]输入有误", b.Submit("/Admin/GroupAdd.aspx", "btSave", "tbName", ""));
			Site.Sql("DELETE FROM pbMemberGroup WHERE Name='" + n + "'");
		}

		[Fact]
		public void GroupDeleteMovesItsMembers()
		{
			var b = Admin(); var n = U();
			var g = Id("INSERT INTO pbMemberGroup (Name, PowerList) VALUES ('del" + n + "', '0')");
			var m = Id("INSERT INTO pbMember (LoginName, DisplayName, Email, MemberGroupID) VALUES ('gd" + n + "', 'gd" + n + "', 'gd" + n + "@example.com', " + g + ")");
			Assert.Contains("删除会员组成功", b.Submit("/Admin/GroupDelete.aspx?GroupID=" + g, "btDelete", "ddlMoveToGroupID", "3"));
			Assert.Equal("0\t3", Site.Sql("SELECT (SELECT COUNT(*) FROM pbMemberGroup WHERE ID=" + g + "), MemberGroupID FROM pbMember WHERE ID=" + m));
			Assert.Contains("系统会员组不允许删除", b.Submit("/Admin/GroupDelete.aspx?GroupID=1", "btDelete", "ddlMoveToGroupID", "3"));
			Site.Sql("DELETE FROM pbMember WHERE ID=" + m);
		}

		[Fact]
		public void GroupEditShowsAndSavesPowers()
		{
			var b = Admin(); var n = U();
			var g = Id("INSERT INTO pbMemberGroup (Name, PowerList) VALUES ('ed" + n + "', '00100000000000100')");
			var html = b.Get("/Admin/GroupEdit.aspx?GroupID=" + g);
			Assert.Matches("checked=\"checked\" /><a[^>]*>查看会员资料<", html);
			Assert.Matches("checked=\"checked\" /><a[^>]*>上传文件<", html);
			var f = Browser.Form(html);
			f.Remove(TreeBox(html, "查看会员资料")); f[Browser.FieldName(html, "tbName")] = "ed2" + n; f[Browser.FieldName(html, "btSave")] = "x";
			Assert.Contains("修改会员组设置成功", b.Post("/Admin/GroupEdit.aspx?GroupID=" + g, f));
			Assert.Equal("ed2" + n + "\t0000000000000010", Site.Sql("SELECT Name, LEFT(PowerList, 16) FROM pbMemberGroup WHERE ID=" + g));
			Site.Sql("DELETE FROM pbMemberGroup WHERE ID=" + g);
		}

		[Fact]
		public void GroupManageListsGroups()
		{
			var html = Admin().Get("/Admin/Member/GroupManage.aspx");
			foreach (var g in new[] { "管理员", "博主", "会员", "游客" }) Assert.Contains(g, html);
			Assert.Contains("/Admin/GroupEdit.aspx?GroupID=3", html);
		}

		[Fact]
		public void IPBlockListIsSavedAndBlocks()
		{
			KeepConfig(() =>
			{
				var b = Admin();
				Assert.Contains("IP访问限制管理成功", b.Submit("/Admin/IPBlock.aspx", "btSave", "MyHtmlEditor", "0.0.0.0\n10.9.8.7"));
				Assert.Contains("10.9.8.7", ConfigValue("IPBlock"));
				Func<string, bool> blocked = ip =>
				{
					var req = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, Site.Url + "Default.aspx");
					req.Headers.Add("X-Forwarded-For", ip);
					using (var c = new System.Net.Http.HttpClient())
						return c.SendAsync(req).Result.Content.ReadAsStringAsync().Result.Contains("您的IP已被禁止访问");
				};
				Assert.True(blocked("10.9.8.7"));
				Assert.False(blocked("2001:db8::5"));   // an IPv6 client is in no IPv4 range, 0.0.0.0 included
				Assert.DoesNotContain("您的IP已被禁止访问", new Browser().Get("/Default.aspx"));
				b.Submit("/Admin/IPBlock.aspx", "btSave", "MyHtmlEditor", "10.9.8.*");
				Assert.True(blocked("10.9.8.7"));
				Assert.False(blocked("10.9.80.1"));
			});
		}

		[Fact]
		public void LinkAddStoresLinksAndRefusesAnEmptyName()
		{
			var b = Admin(); var n = U();
			var cat = Id("INSERT INTO pbLinkCategory (Name) VALUES ('cat" + n + "')");
			Assert.Contains("成功", b.Submit("/Admin/LinkAdd.aspx?CategoryID=" + cat, "btSave", "tbName", "one" + n, "tbUrl", "http://one.example/", "ddlRating", "3", "ddlTarget", "_blank", "link_rel", "friend"));
			Assert.Contains("成功", b.Submit("/Admin/LinkAdd.aspx?CategoryID=" + cat, "btSave", "tbName", "two" + n, "tbUrl", "http://two.example/"));
			Assert.Equal("http://one.example/\t3\t_blank\tfriend\t1\nhttp://two.example/\t0\t\t\t1", Site.Sql("SELECT Url, Rating, Target, Rel, Visible FROM pbLink WHERE CategoryID=" + cat + " ORDER BY ID"));
			Assert.Contains("链接名称[Name]输入有误", b.Submit("/Admin/LinkAdd.aspx?CategoryID=" + cat, "btSave", "tbName", ""));
			Site.Sql("DELETE FROM pbLink WHERE CategoryID=" + cat + "; DELETE FROM pbLinkCategory WHERE ID=" + cat);
		}

		[Fact]
		public void LinkCategoryEditUpdatesIt()
		{
			var b = Admin(); var n = U();
			var cat = Id("INSERT INTO pbLinkCategory (Name, ListLimit) VALUES ('cat" + n + "', 5)");
			Assert.Contains("value=\"cat" + n + "\"", b.Get("/Admin/LinkCategoryEdit.aspx?CategoryID=" + cat));
			Assert.Contains("编辑链接分类成功", b.Submit("/Admin/LinkCategoryEdit.aspx?CategoryID=" + cat, "btSave", "tbName", "new" + n, "ddlSortOrder", "Rating", "cbxSortAsc", "on", "tbListLimit", "8"));
			Assert.Equal("new" + n + "\tRating\t1\t8", Site.Sql("SELECT Name, SortOrder, SortAsc, ListLimit FROM pbLinkCategory WHERE ID=" + cat));
			Site.Sql("DELETE FROM pbLinkCategory WHERE ID=" + cat);
		}

		[Fact]
		public void LinkCategoryManageAddsListsAndDeletes()
		{
			var b = Admin(); var n = U();
			Assert.Contains("添加链接分类成功", b.Submit("/Admin/Link/LinkCategoryManage.aspx", "btSave", "tbName", "one" + n, "tbListLimit", "6"));
			Assert.Contains("添加链接分类成功", b.Submit("/Admin/Link/LinkCategoryManage.aspx", "btSave", "tbName", "two" + n));
			var html = b.Get("/Admin/Link/LinkCategoryManage.aspx");
			Assert.Contains("one" + n, html); Assert.Contains("two" + n, html);
			var id = Site.Sql("SELECT ID FROM pbLinkCategory WHERE Name='one" + n + "'");
			Assert.Contains("删除链接分类的请求无效", b.Get("/Admin/Link/LinkCategoryManage.aspx?Action=Delete&CategoryID=" + id));
			Assert.Contains("one" + n, b.Get("/Admin/Link/LinkCategoryManage.aspx"));
			var link = Regex.Match(html, "href=\"([^\"]*Action=Delete&amp;CategoryID=" + id + "&amp;[^\"]*)\"").Groups[1].Value;
			Assert.Contains("删除链接分类成功", b.Get(WebUtility.HtmlDecode(link)));
			Assert.Equal("two" + n, Site.Sql("SELECT Name FROM pbLinkCategory WHERE Name LIKE '%" + n + "'"));
			Site.Sql("DELETE FROM pbLinkCategory WHERE Name LIKE '%" + n + "'");
		}

		[Fact]
		public void LinkEditUpdatesIt()
		{
			var b = Admin(); var n = U();
			var cat = Id("INSERT INTO pbLinkCategory (Name) VALUES ('cat" + n + "')");
			var link = Id("INSERT INTO pbLink (CategoryID, Visible, Name, Url, Rel) VALUES (" + cat + ", 1, 'old" + n + "', 'http://old.example/', 'met')");
			Assert.Contains("name=\"link_rel\" value=\"met\"", b.Get("/Admin/LinkEdit.aspx?LinkID=" + link));
			Assert.Contains("编辑链接成功", b.Submit("/Admin/LinkEdit.aspx?LinkID=" + link, "btSave", "tbName", "new" + n, "tbUrl", "http://new.example/", "ddlRating", "5", "link_rel", "friend"));
			Assert.Equal("new" + n + "\thttp://new.example/\t5\tfriend", Site.Sql("SELECT Name, Url, Rating, Rel FROM pbLink WHERE ID=" + link));
			Site.Sql("DELETE FROM pbLink WHERE ID=" + link + "; DELETE FROM pbLinkCategory WHERE ID=" + cat);
		}

		[Fact]
		public void LinkManageListsByCategoryAndDeletesTicked()
		{
			var b = Admin(); var n = U();
			var cat = Id("INSERT INTO pbLinkCategory (Name) VALUES ('cat" + n + "')");
			Site.Sql("INSERT INTO pbLink (CategoryID, Visible, Name, Url) VALUES (" + cat + ", 1, 'one" + n + "', 'http://one.example/'), (" + cat + ", 1, 'two" + n + "', 'http://two.example/')");
			var path = "/Admin/Link/LinkManage.aspx?CategoryID=" + cat;
			var html = b.Get(path);
			Assert.Contains("one" + n, html); Assert.Contains("two" + n, html); Assert.Contains("cat" + n, html);
			Assert.Contains("成功", Tick(b, path, html, "btDelete", new[] { "one" + n }));
			Assert.Equal("two" + n, Site.Sql("SELECT Name FROM pbLink WHERE CategoryID=" + cat));
			Site.Sql("DELETE FROM pbLink WHERE CategoryID=" + cat + "; DELETE FROM pbLinkCategory WHERE ID=" + cat);
		}

		[Fact]
		public void MemberEditSavesAndRefusesATakenName()
		{
			var b = Admin(); var n = U();
			var m = Id("INSERT INTO pbMember (LoginName, DisplayName, Email, MemberGroupID) VALUES ('me" + n + "', 'me" + n + "', 'me" + n + "@example.com', 3)");
			Assert.Contains("修改会员设置成功", b.Submit("/Admin/MemberEdit.aspx?MemberID=" + m, "btSave", "tbDisplayName", "new" + n, "tbEmail", "new" + n + "@example.com", "ddlMemberGroupID", "2"));
			Assert.Equal("new" + n + "\tnew" + n + "@example.com\t2", Site.Sql("SELECT DisplayName, Email, MemberGroupID FROM pbMember WHERE ID=" + m));
			Assert.Contains("登录名 admin 已被使用", b.Submit("/Admin/MemberEdit.aspx?MemberID=" + m, "btSave", "tbLoginName", "admin"));
			Site.Sql("DELETE FROM pbMember WHERE ID=" + m);
		}

		[Fact]
		public void MemberManageSearchesAndSendsTheTickedToMove()
		{
			var b = Admin(); var n = U();
			var m = Id("INSERT INTO pbMember (LoginName, DisplayName, Email, MemberGroupID) VALUES ('ma" + n + "', 'ma" + n + "', 'a@example.com', 3), ('mb" + n + "', 'mb" + n + "', 'b@example.com', 3)");
			var html = b.Submit("/Admin/Member/MemberManage.aspx", "btSelectData", "tbLoginName", n);
			Assert.Contains("ma" + n, html); Assert.Contains("mb" + n, html); Assert.DoesNotContain(">admin<", html);
			Assert.Contains("移动至会员组：游客", Tick(b, "/Admin/Member/MemberManage.aspx", html, "btEnter", new[] { "ma" + n, "mb" + n }, "ddlMoveToMemberGroupID", "4"));
			Assert.Contains("Action=MemberGroupMove&MemberID=" + m + "," + (int.Parse(m) + 1) + "&MoveToMemberGroupID=4", b.LastUrl.ToString());
			// an administrator of a group without the member right (80) posting the list's search gets the error page, not the members
			var group = Id("INSERT INTO pbMemberGroup (Name, PowerList) SELECT 'nm" + n + "', CONCAT(LEFT(PowerList, 80), '0', SUBSTRING(PowerList, 82)) FROM pbMemberGroup WHERE ID=1");
			Site.Sql("INSERT INTO pbMember (LoginName, DisplayName, Password, Email, MemberGroupID) VALUES ('nm" + n + "', 'nm', UPPER(MD5('pw')), 'a@example.com', " + group + ")");
			var other = new Browser();
			Assert.Contains("登录成功", other.AdminSignIn("nm" + n, "pw"));
			Assert.Contains("(80)权限", other.Get("/Admin/Member/MemberManage.aspx"));
			html = other.SubmitPage("/Admin/Member/MemberManage.aspx", b.Get("/Admin/Member/MemberManage.aspx"), "btSelectData", "tbLoginName", n);
			Assert.Contains("(80)权限", html); Assert.DoesNotContain("ma" + n, html);
			Site.Sql("DELETE FROM pbMember WHERE LoginName LIKE '%" + n + "'; DELETE FROM pbMemberGroup WHERE ID=" + group);
		}

		[Fact]
		public void MemberOperationMovesAndDeletes()
		{
			var b = Admin(); var n = U();
			var m = int.Parse(Id("INSERT INTO pbMember (LoginName, DisplayName, Email, MemberGroupID) VALUES ('oa" + n + "', 'oa" + n + "', 'a@example.com', 3), ('ob" + n + "', 'ob" + n + "', 'b@example.com', 3)"));
			var move = "/Admin/Member/MemberOperation.aspx?Action=MemberGroupMove&MemberID=" + m + "," + (m + 1) + "&MoveToMemberGroupID=4";
			Assert.Contains("移动会员组成功", Tick(b, move, b.Get(move), "btEnter", new[] { "oa" + n, "ob" + n }));
			Assert.Equal("4\n4", Site.Sql("SELECT MemberGroupID FROM pbMember WHERE LoginName LIKE '%" + n + "'"));
			var del = "/Admin/Member/MemberOperation.aspx?Action=Delete&MemberID=" + m + "," + (m + 1);
			Assert.Contains("删除会员成功", Tick(b, del, b.Get(del), "btEnter", new[] { "oa" + n }));
			Assert.Equal("ob" + n, Site.Sql("SELECT LoginName FROM pbMember WHERE LoginName LIKE '%" + n + "'"));
			Assert.Contains("未知的操作请求", b.Get("/Admin/Member/MemberOperation.aspx?Action=Copy&MemberID=" + m));
			Site.Sql("DELETE FROM pbMember WHERE LoginName LIKE '%" + n + "'");
		}

		[Fact]
		public void PublicAdminMasterFramesTheAdminPages()
		{
			var html = Admin().Get("/Admin/IPBlock.aspx");
			Assert.Contains("<title>IP访问限制管理 - 后台管理中心</title>", html);
			foreach (var p in new[] { "/Admin/Setting.aspx", "/Admin/Channel/ChannelManage.aspx", "/Admin/Member/MemberManage.aspx", "/Admin/Link/LinkManage.aspx", "/Admin/Files/FilesManage.aspx", "/Admin/Logout.aspx" })
				Assert.Contains(p + "\"", html);
			Assert.Matches("[0-9.]+ ms", html);
		}

		[Fact]
		public void RegWordListIsSavedAndShown()
		{
			KeepConfig(() =>
			{
				var b = Admin();
				Assert.Contains("注册过滤字符设置成功", b.Submit("/Admin/RegWordEdit.aspx", "btSave", "MyHtmlEditor", "webmaster\nroot"));
				Assert.Contains("webmaster\nroot", Browser.Form(b.Get("/Admin/RegWordEdit.aspx"))["ctl00$cphMain$MyHtmlEditor"]);
				Assert.Contains("webmaster", ConfigValue("RegWord"));
			});
		}

		[Fact]
		public void RegisterContractIsShownToNewMembers()
		{
			KeepConfig(() =>
			{
				var b = Admin();
				Assert.Contains("修改注册条款成功", b.Submit("/Admin/Member/RegisterContractEdit.aspx", "btSave", "MyEditor", "<p>请遵守<b>本站条款</b></p>"));
				Assert.Contains("请遵守<b>本站条款</b>", new Browser().Get("/Member/RegisterReadme.aspx"));
			});
		}

		[Fact]
		public void SettingIsReadBackAndTakesEffect()
		{
			KeepConfig(() =>
			{
				var b = Admin();
				Assert.Contains("value=\"" + ConfigValue("SiteName") + "\"", b.Get("/Admin/Setting.aspx"));
				Assert.Contains("修改系统设置成功", b.Submit("/Admin/Setting.aspx", "btSave", "tbSiteName", "测试站点", "tbPostPageSize", "12"));
				Assert.Equal("测试站点", ConfigValue("SiteName"));
				Assert.Equal("12", ConfigValue("PostPageSize"));
				Assert.Contains("value=\"测试站点\"", b.Get("/Admin/Setting.aspx"));
				Assert.Contains("测试站点", new Browser().Get("/Default.aspx"));
				Assert.Contains("修改系统设置成功", b.Submit("/Admin/Setting.aspx", "btSave", "tbSiteUrl", "http://site.example/"));
				Assert.Equal("http://site.example/", ConfigValue("SiteUrl"));
			});
		}
	}
}
