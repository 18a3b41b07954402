using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>The portal pages (site root), the member pages (/Member/), the file pop-ups (/Files/) and the shared pages.</summary>
	[Collection("site")]
	public class PortalMemberTests
	{
		const string M = "ctl00$cphMain$";

		static string Unique() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 9); }
		static Dictionary<string, string> Form(params string[] kv) { var d = new Dictionary<string, string>(); for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1]; return d; }
		static string Said(string html) { var m = Regex.Match(html, "错误信息: ([^<]*)"); return WebUtility.HtmlDecode(m.Success ? m.Groups[1].Value : Regex.Match(html, "<h3>([^<]*)</h3>").Groups[1].Value); }

		static Browser Member(string name = "member", string password = "member123") { return Browser.Member(name, password); }

		/// <summary>Registers a member through the terms page and Register.aspx (trying the captcha characters when it is on).</summary>
		static string Register(Browser b, string login, string password, params string[] more)
		{
			var path = b.Send("/Member/Register.aspx").RequestMessage.RequestUri.PathAndQuery;   // no Agree: sent to the terms first
			Assert.Equal("/Member/RegisterReadme.aspx", path);
			path = b.Send("/Member/RegisterReadme.aspx", Browser.Hidden(b.Get(path)).Concat(Form(M + "btRegister", "x")).ToDictionary(p => p.Key, p => p.Value)).RequestMessage.RequestUri.PathAndQuery;
			var html = b.Get(path);
			var form = Browser.Hidden(html);
			foreach (var f in Form(M + "tbLoginName", login, M + "tbDisplayName", login + " D", M + "tbEmail", login + "@example.com", M + "tbPassword", password, M + "tbPasswordEnter", password,
				M + "tbQuestion", "pet?", M + "tbAnswer", "cat", M + "btMemberAdd", "x")) form[f.Key] = f.Value;
			for (int i = 0; i < more.Length; i += 2) form[M + more[i]] = more[i + 1];
			if (!html.Contains("tbValidateCode")) return b.Post(path, form);
			b.Bytes("/GetValidateCode.aspx?Bit=1");
			string page = null;
			foreach (var c in Browser.CodeChars)
			{
				form[M + "tbValidateCode"] = c.ToString();
				if (!(page = b.Post(path, form)).Contains("验证码输入有误")) break;
			}
			return page;
		}

		/// <summary>Two new public posts of blog demo (newest first in every list), written once for the class.</summary>
		static readonly Lazy<string[]> posts = new Lazy<string[]>(() =>
		{
			var t = new[] { "First " + Unique(), "Second " + Unique() };
			Site.Sql("INSERT INTO bgArticle (CategoryID, ChannelID, BlogID, Commend, PostState, CommentStatus, PingStatus, AuthorName, Name, Title, Tag, PostType, Body, IsOriginal, PostTime) VALUES " +
				"(1, 1, 1, 1, 1, 1, 1, 'blogger', '', '" + t[0] + "', '', 'Article', '<p>one</p>', 1, NOW()), (0, 1, 1, 1, 1, 1, 1, 'blogger', '" + t[1].Replace(' ', '-') + "', '" + t[1] + "', '', 'Article', '<p>two</p>', 1, NOW())");
			return t;
		});

		static int MemberID(string login) { return int.Parse(Site.Sql("SELECT ID FROM pbMember WHERE LoginName='" + login + "'")); }

		[Fact]
		public void ArticleQuoteWritesThePostsAsScript()
		{
			var js = new Browser().Get("/ArticleQuote.aspx?BlogID=1&MaxResults=100&CustomStyle=true");
			Assert.StartsWith("document.write('<div id=\"ArticleQuoteItemList\"><ul>');", js.Trim());
			Assert.Contains("/Blog/demo/Article/2024/01/15/1.aspx\">Hello Braletro</a>", js);
			Assert.Contains("/Blog/demo/Article/second-post.aspx\">Second post</a>", js);
			Assert.DoesNotContain("Hello Braletro", new Browser().Get("/ArticleQuote.aspx?BlogID=1&Keyword=zzznothing"));
		}

		[Fact]
		public void ActivationOpensABlogAndRefusesTakenOrReservedNames()
		{
			Assert.Contains("/Error.aspx", new Browser().Send("/Activation.aspx").RequestMessage.RequestUri.ToString());
			var login = Unique(); var b = new Browser();
			Register(b, login, "pw" + login); b.SignIn(login, "pw" + login);
			Func<string, string> activate = name => Said(b.PostBack("/Activation.aspx", Form(M + "tbName2", name, M + "tbTitle", "Title " + name, M + "tbEmail", login + "@example.com", M + "ddlChannel", "1", M + "btActivation", "x")));
			Assert.Contains("已经被其他会员使用", activate("demo"));
			Assert.Contains("已经被系统禁止使用", activate("Admin"));
			Assert.Equal("激活博客成功！", activate("b" + login));
			Assert.Equal("b" + login + "\tTitle b" + login + "\t1", Site.Sql("SELECT Name, Title, ChannelID FROM bgBlog WHERE MemberID=" + MemberID(login)));
			Assert.Contains("Title b" + login, new Browser().Get("/Blog/b" + login + "/Default.aspx"));
			var panel = "/Blog/b" + login + "/Admin/";
			Assert.Contains(panel + "Article/Post_ArticleAdd.aspx", b.Get(panel + "Default.aspx"));
			Assert.Contains("成功", b.Submit(panel + "Article/Post_ArticleAdd.aspx", "btAdd", "tbTitle", "Own " + login, "MyEditor", "<p>mine</p>"));
			Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM bgArticle a JOIN bgBlog g ON g.ID=a.BlogID WHERE a.Title='Own " + login + "' AND g.Name='b" + login + "'"));
			b.Get("/Blog/demo/Admin/Default.aspx");
			Assert.Equal("/Error.aspx", b.LastUrl.AbsolutePath);
			Site.Sql("DELETE FROM bgBlog WHERE Name='b" + login + "'"); // its post goes with it (the side bar ranks blogs by posts)
		}

		[Fact]
		public void ArticleListSearchesPostBodies()
		{
			Assert.True(Regex.Matches(new Browser().Get("/ArticleList.aspx"), "<h4><a href=").Count > 1);
			var found = new Browser().Get("/ArticleList.aspx?Keyword=first+post");
			Assert.Contains("/Blog/demo/Article/2024/01/15/1.aspx\">Hello Braletro</a>", found);
			Assert.DoesNotContain(">Second post</a>", found);
			Assert.Contains("/Blog/demo/Article/second-post.aspx\">Second post</a>", new Browser().Get("/ArticleList.aspx?Keyword=reached+by+its+name"));
		}

		[Fact]
		public void AtomFeedIsWellFormedAndNamesThePosts()
		{
			var p = posts.Value;
			var xml = new XmlDocument(); xml.LoadXml(new Browser().Get("/Atom.aspx?ChannelID=1"));
			var ns = new XmlNamespaceManager(xml.NameTable); ns.AddNamespace("a", "http://www.w3.org/2005/Atom");
			var titles = xml.SelectNodes("/a:feed/a:entry/a:title", ns).Cast<XmlNode>().Select(n => n.InnerText).ToList();
			Assert.Contains(p[0], titles);
			Assert.Contains(p[1], titles);
			Assert.Contains(xml.SelectNodes("/a:feed/a:entry/a:link/@href", ns).Cast<XmlNode>(), n => n.Value.EndsWith("/Blog/demo/Article/" + p[1].Replace(' ', '-') + ".aspx"));
		}

		[Fact]
		public void PortalMasterShowsChannelsAndTheVisitorsPanel()
		{
			var guest = new Browser().Get("/BlogList.aspx");
			Assert.Contains("/Channel.aspx?ChannelID=1\">综合</a>", guest);
			Assert.Contains("/Member/Login.aspx?Redirect=", guest);
			var blogger = Member("blogger", "blogger123").Get("/BlogList.aspx");
			Assert.Contains("/Blog/demo/Admin/Default.aspx\">管理博客</a>", blogger);
			Assert.DoesNotContain("/Member/Login.aspx?Redirect=", blogger);
			Assert.Contains("/Activation.aspx\">开通博客</a>", Member().Get("/BlogList.aspx"));
		}

		[Fact]
		public void BlogListSearchesBlogTitles()
		{
			Assert.Contains("/Blog/demo/Default.aspx\">Demo Blog</a>", new Browser().Get("/BlogList.aspx"));
			Assert.Contains("/Blog/demo/Default.aspx\">Demo Blog</a>", new Browser().Get("/BlogList.aspx?Keyword=Demo"));
			Assert.DoesNotContain("Demo Blog</a> A seeded blog", new Browser().Get("/BlogList.aspx?Keyword=zzznothing"));
		}

		[Fact]
		public void BlogStarListsTheFeaturedBloggers()
		{
			var star = Site.Sql("INSERT INTO bgBlogStar (BlogID, Image, Notes, IsValid) VALUES (1, '/Common/Images/Icon/link.gif', 'pictured', 1); SELECT LAST_INSERT_ID()");
			try
			{
				var html = new Browser().Get("/BlogStar.aspx");
				Assert.Contains("<div><a href=\"http://127.0.0.1:8080/Blog/demo/Default.aspx\">Demo Blog</a>", html);
				Assert.Contains("博客之星: Demo Blog", html);
				Assert.Contains("<img src=\"/Common/Images/Icon/link.gif\" alt=\"\" /> pictured", html);
			}
			finally { Site.Sql("DELETE FROM bgBlogStar WHERE ID=" + star); }
		}

		[Fact]
		public void HomePageListsStarsNewPostsAndChannels()
		{
			var p = posts.Value;
			var html = new Browser().Get("/Default.aspx");
			Assert.Contains("<a href=\"http://127.0.0.1:8080/Blog/demo/Default.aspx\">Demo Blog</a>", Regex.Match(html, "(?s)<h3>博客之星</h3>(.*?)<h3>").Groups[1].Value);
			var newPosts = Regex.Match(html, "(?s)<h3>最新日志</h3>(.*?)<h3>").Groups[1].Value;
			Assert.Contains(">" + p[0] + "</a> - <a href=\"http://127.0.0.1:8080/Blog/demo/Default.aspx\">Demo Blog</a>", newPosts);
			Assert.Contains("/Blog/demo/Article/" + p[1].Replace(' ', '-') + ".aspx\">" + p[1] + "</a>", newPosts);
			Assert.Contains("<h4><a href=\"http://127.0.0.1:8080/Channel.aspx?ChannelID=1\">综合</a></h4>", html);
		}

		[Fact]
		public void ChannelListsItsPosts()
		{
			var p = posts.Value;
			var html = new Browser().Get("/Channel.aspx?ChannelID=1");
			Assert.Contains("<title>综合 - ", html);
			Assert.Contains(">" + p[0] + "</a></h4>", html);
			Assert.Contains(">" + p[1] + "</a></h4>", html);
			Assert.Contains("<div><p>one</p></div>", html);
		}

		[Fact]
		public void Rss2FeedIsWellFormedAndNamesThePosts()
		{
			var p = posts.Value;
			var xml = new XmlDocument(); xml.LoadXml(new Browser().Get("/RSS2.aspx"));
			var items = xml.SelectNodes("/rss/channel/item").Cast<XmlNode>().ToList();
			Assert.Contains(items, i => i["title"].InnerText == p[0] && i["link"].InnerText.Contains("/Blog/demo/Article/" + DateTime.Now.ToString("yyyy")) && i["category"].InnerText == "随笔");
			Assert.Contains(items, i => i["title"].InnerText == p[1] && i["category"].InnerText == "未分类");
		}

		[Fact]
		public void SideBarRanksBlogsByPosts()
		{
			var html = new Browser().Get("/Default.aspx");
			var byPosts = Regex.Match(html, "(?s)<h4>日志最多</h4>(.*?)<h4>").Groups[1].Value.Trim();
			Assert.StartsWith("<a href=\"http://127.0.0.1:8080/Blog/demo/Default.aspx\">Demo Blog</a> (" + Site.Sql("SELECT PostCount FROM bgBlog WHERE ID=1") + ")", byPosts);
		}

		[Fact]
		public void GetPasswordAsksTheQuestionThenSetsANewPassword()
		{
			var login = Unique(); var b = new Browser();
			Register(b, login, "old" + login);
			var step2 = b.PostBack("/Member/GetPassword.aspx", Form("LoginName", login, M + "btLoginName", "x"));
			Assert.Contains("密码提示问题: pet?", step2);
			var form = Browser.Hidden(step2); form["Answer"] = "dog"; form[M + "btQuestion"] = "x";
			Assert.Contains("密码提示答案", Said(b.Post("/Member/GetPassword.aspx", form)));
			form["Answer"] = "cat";
			var step3 = b.Post("/Member/GetPassword.aspx", form);
			var form3 = Browser.Hidden(step3); form3[M + "tbPassword"] = form3[M + "tbPasswordEnter"] = "new" + login; form3[M + "btChangePassowrd"] = "x";
			Assert.Equal("会员密码找回成功！", Said(b.Post("/Member/GetPassword.aspx", form3)));
			Assert.Contains("会员登录成功", new Browser().SignIn(login, "new" + login));
		}

		[Fact]
		public void InfoEditSavesTheProfileAfterTheOldPassword()
		{
			var login = Unique(); var b = new Browser();
			Register(b, login, "pw" + login); b.SignIn(login, "pw" + login);
			var path = "/Member/InfoEdit.aspx?MemberID=" + MemberID(login);
			Assert.Contains("登录名或密码错误", Said(b.PostBack(path, Form(M + "OldPassword", "wrong", M + "tbWork", "x", M + "btMemberSave", "x"))));
			Assert.Equal("会员资料编辑成功！", Said(b.PostBack(path, Form(M + "OldPassword", "pw" + login, M + "tbWork", "tester", M + "tbQQ", "12345", M + "rblSex", "1", M + "btMemberSave", "x"))));
			Assert.Equal("tester\t12345\t1", Site.Sql("SELECT Work, QQ, Sex FROM pbMember WHERE LoginName='" + login + "'"));
			Assert.Contains("您没有修改他人资料", Said(b.Get("/Member/InfoEdit.aspx?MemberID=2")));
		}

		[Fact]
		public void InfoViewShowsAMembersProfileAndBlog()
		{
			var html = Member().Get("/Member/InfoView.aspx?MemberID=2");
			Assert.Contains("<tr><td>登录名</td><td>blogger</td></tr>", html);
			Assert.Contains("<tr><td>电子邮件</td><td>blogger@example.com</td></tr>", html);
			Assert.Contains("/Blog/demo/Default.aspx</a>", html);
			Assert.Contains("会员不存在", Said(Member().Get("/Member/InfoView.aspx?MemberID=999999")));
		}

		[Fact]
		public void LoginSignsInWithTheRightPasswordOnly()
		{
			var b = new Browser();
			Assert.Contains("登录名或密码错误", Said(b.SignIn("member", "wrong")));
			Assert.Contains("/Member/Login.aspx?Redirect=", b.Get("/Default.aspx"));
			Assert.Contains("会员登录成功", b.SignIn("member", "member123"));
			Assert.Contains("/Member/InfoEdit.aspx?MemberID=3\">我的资料</a>", b.Get("/Default.aspx"));
		}

		[Fact]
		public void LogoutSignsOut()
		{
			var b = Member();
			Assert.Contains("/Member/Logout.aspx\">退出</a>", b.Get("/Default.aspx"));
			Assert.Equal("注销登录成功！", Said(b.Get("/Member/Logout.aspx")));
			Assert.Contains("/Member/Login.aspx?Redirect=", b.Get("/Default.aspx"));
		}

		[Fact]
		public void MemberMasterShowsTheVisitorsPanel()
		{
			Assert.Contains("/Member/RegisterReadme.aspx\">注册</a>", new Browser().Get("/Member/GetPassword.aspx"));
			var html = Member().Get("/Member/GetPassword.aspx");
			Assert.Contains("会员:", html);
			Assert.Contains("/Member/InfoEdit.aspx?MemberID=3\">我的资料</a>", html);
		}

		[Fact]
		public void RegisterAddsAMemberAndRefusesATakenName()
		{
			var login = Unique();
			Assert.Equal("注册新会员成功！", Said(Register(new Browser(), login, "pw" + login, "rblSex", "2", "tbWork", "dev")));
			Assert.Equal(login + " D\t2\tdev\t3", Site.Sql("SELECT DisplayName, Sex, Work, MemberGroupID FROM pbMember WHERE LoginName='" + login + "'"));
			Assert.Contains("已被使用", Said(Register(new Browser(), "member", "pw12345")));
		}

		[Fact]
		public void RegisterReadmeShowsTheTermsAndLeadsToRegister()
		{
			var b = new Browser();
			Assert.Contains("ctl00_cphMain_plContract", b.Get("/Member/RegisterReadme.aspx"));
			var res = b.Send("/Member/RegisterReadme.aspx", Browser.Hidden(b.Get("/Member/RegisterReadme.aspx")).Concat(Form(M + "btRegister", "x")).ToDictionary(p => p.Key, p => p.Value));
			Assert.Equal("/Member/Register.aspx?Agree=1", res.RequestMessage.RequestUri.PathAndQuery);
			Assert.Contains("ctl00$cphMain$tbLoginName", res.Content.ReadAsStringAsync().Result);
		}

		[Fact]
		public void FileManageLoads()
		{
			var res = new Browser().Send("/Files/FileManage.aspx");
			Assert.Equal(HttpStatusCode.OK, res.StatusCode);
			Assert.Contains("<form method=\"post\" action=\"FileManage.aspx\" id=\"form1\">", res.Content.ReadAsStringAsync().Result);
		}

		/// <summary>Posts UploadInline's form with a file, as multipart/form-data, in the browser's session.</summary>
		static string Upload(Browser b, string query, string fileName, byte[] bytes, string description)
		{
			var path = "/Files/UploadInline.aspx" + query;
			var content = new MultipartFormDataContent();
			foreach (var f in Browser.Hidden(b.Get(path)).Concat(Form("Description", description, "btn_upload", "x")))
				content.Add(new StringContent(f.Value), "\"" + f.Key + "\"");
			var file = new ByteArrayContent(bytes); file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
			content.Add(file, "\"file1\"", "\"" + fileName + "\"");
			using (var client = new HttpClient(new HttpClientHandler { CookieContainer = b.Cookies }) { BaseAddress = new Uri(Site.Url) })
				return client.PostAsync(path.TrimStart('/'), content).Result.Content.ReadAsStringAsync().Result;
		}

		[Fact]
		public void FilesViewInlineListsTheMembersFiles()
		{
			var login = Unique(); var b = new Browser();
			Register(b, login, "pw" + login); b.SignIn(login, "pw" + login);
			Upload(b, "?ParentID=7", "a.txt", new byte[] { 65 }, "first");
			Upload(b, "?ParentID=7", "b.txt", new byte[] { 66 }, "second");
			var html = b.Get("/Files/FilesViewInline.aspx?ParentID=7");
			Assert.Contains(">a.txt</a> 0KB first", html);
			Assert.Contains(">b.txt</a> 0KB second", html);
		}

		[Fact]
		public void UploadInlineStoresAnAllowedFile()
		{
			var b = Member();
			var gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");
			var desc = Unique();
			Site.Sql("UPDATE pbMember SET UploadOnToday=0 WHERE ID=3");
			var answer = Upload(b, "?SysType=blog&ParentID=3&CategoryID=0", "dot.gif", gif, desc);
			Assert.Contains("上传成功", answer);
			var path = Site.Sql("SELECT FilePath FROM pbFiles WHERE MemberID=3 AND Description='" + desc + "'");
			Assert.Equal(gif, new Browser().Bytes("/Upload/3/" + path));
			Assert.Contains("类型的文件", Said(Upload(b, "", "x.exe", new byte[] { 77, 90 }, "exe")));
			Assert.Equal("1", Site.Sql("SELECT UploadOnToday FROM pbMember WHERE ID=3"));   // the stored file counts toward the daily limit
		}

		[Fact]
		public void ErrorShowsTheMessageOnce()
		{
			var b = new Browser();
			var res = b.Send("/Member/InfoView.aspx?MemberID=2");   // a guest on a member page
			var url = res.RequestMessage.RequestUri.PathAndQuery;
			Assert.StartsWith("/Error.aspx?ID=", url);
			Assert.Contains("此页面只必须以会员身份登录后才可进行", res.Content.ReadAsStringAsync().Result);
			Assert.Contains("未知错误", b.Get(url));
		}

		[Fact]
		public void SucceedShowsTheMessageAndReturnLinksOnce()
		{
			var b = new Browser();
			var page = b.SignIn("member", "member123", "/Member/Login.aspx?Redirect=%2FBlogList.aspx");
			var url = b.LastUrl.PathAndQuery;
			Assert.StartsWith("/Succeed.aspx?ID=", url);
			Assert.Contains("<a href=\"/BlogList.aspx\">返回 /BlogList.aspx</a>", page);
			Assert.Contains("未知操作成功！", b.Get(url));
		}

		[Fact]
		public void HtmlEditorRoundTripsItsText()
		{
			var b = Member("blogger", "blogger123");
			var path = "/Blog/demo/Admin/NewsEdit.aspx";
			var news = "<p>News " + Unique() + "</p>";
			b.PostBack(path, Form("ctl00$cphMainAdmin$MyEditor$MyEditor", news, "ctl00$cphMainAdmin$btSave", "x"));
			Assert.Equal(news, Site.Sql("SELECT News FROM bgBlog WHERE ID=1"));
			Assert.Contains(WebUtility.HtmlEncode(news), b.Get(path));
		}
	}
}
