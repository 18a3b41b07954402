using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Braletro.Common.Exception;
using Caltenix.DataType;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>
	/// The libraries read HttpContext.Current (web root, application state, cache, session) and the
	/// NHibernate settings of the app config (the csproj takes web.config as it). Each test gets a
	/// request on a linked copy of the web root whose My.config sets BadWord to "darn".
	/// </summary>
	static class Library
	{
		public static readonly string Unique = DateTime.Now.Ticks.ToString("x");

		static Library()
		{
			var dir = Path.Combine(Path.GetTempPath(), "braletro-web-" + Process.GetCurrentProcess().Id);
			Process.Start("cp", "-rs \"" + Site.Root + "/Braletro.WebSite/web\" \"" + dir + "\"").WaitForExit();
			AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(dir, true);
			var my = Path.Combine(dir, "Common/Config/My.config");
			var xml = Regex.Replace(File.ReadAllText(my), "<Key>BadWord</Key>\\s*<Value(\\s*/>|>[^<]*</Value>)", "<Key>BadWord</Key><Value>darn</Value>"); // either layout: the admin pages rewrite the file
			File.Delete(my);
			File.WriteAllText(my, xml);
			AppDomain.CurrentDomain.SetData(".appPath", dir + "/");
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			// Mono's HttpRuntime routes ConfigurationManager to the web configuration, which finds no
			// web.config outside a hosted application: keep the app config (web.config, see csproj).
			var system = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
			var client = system.GetValue(null);
			HttpRuntime.AppDomainAppPath.ToString();
			system.SetValue(null, client);
		}

		public static void Request()
		{
			var context = new HttpContext(new SimpleWorkerRequest("Default.aspx", "", TextWriter.Null));
			SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			HttpContext.Current = context;
		}
	}

	public class LibraryTextTests
	{
		public LibraryTextTests() { Library.Request(); }

		[Fact]
		public void SafeFilterAndEmail()
		{
			bool reject;
			TextCheck.SafeFilter(new string('t', 256), "", 1, 255, "1111000", false, out reject);
			Assert.True(reject);
			Assert.Equal("bob", TextCheck.SafeFilter("bob<script>alert(1)</script>", "", 1, 50, "1111110", false, out reject));
			Assert.True(reject);
			Assert.Equal("A <b>title</b>", TextCheck.SafeFilter("A <b>title</b>", "", 1, 255, "1111100", false, out reject));
			Assert.False(reject);
			Assert.True(TextCheck.IsEmail("a.b@example.com"));
			Assert.False(TextCheck.IsEmail("a.b@example"));
		}

		[Fact]
		public void EncodeIPKeepsOrder()
		{
			Assert.True(Caltenix.Net.IPAddress.EncodeIP("10.0.0.2") < Caltenix.Net.IPAddress.EncodeIP("10.0.1.1"));
		}

		[Fact]
		public void HelperText()
		{
			Assert.Equal("oh ****!", Braletro.Common.Helper.Text.BadWordReplace("oh darn!"));
			var body = "<a href=\"http://a.example/1\">x</a> <a href='https://b.example/2'>y</a> ftp://c.example";
			Assert.Equal(new[] { "http://a.example/1", "https://b.example/2" }, Braletro.Common.Helper.Text.GetHyperlinkList(body));
			Assert.Equal(3, Braletro.Common.Helper.Text.CheckHyperlinkCount(body));
		}
	}

	[Collection("site")]
	public class LibraryMemberTests
	{
		public LibraryMemberTests() { Library.Request(); }

		[Fact]
		public void SignUpSignInAndPower()
		{
			var members = new Braletro.Public.BusinessRules.Member();
			var name = "t" + Library.Unique;
			members.AddCheck(name, name, name + "@example.com");
			int id = members.Add(name, name, "secret1", name + "@example.com", "", "", 3, 5, "", "", "", "", "", "", "", "", "", "", "", new DateTime(1990, 1, 1));
			Assert.Throws<Other>(() => members.AddCheck(name, "x" + name, "x" + name + "@example.com"));
			Assert.Equal(id, members.Check(name, "secret1", "").ID);
			Assert.Throws<Other>(() => members.Check(name, "wrong1", ""));
			Assert.Equal(id, members.Login(name, "secret1", 0).ID);
			Assert.Equal(id, members.SignIn().ID);

			var groups = new Braletro.Public.BusinessRules.MemberGroup();
			Assert.True(groups.PowerCheck(members.LoadData("admin").MemberGroupID, 7)[0]);
			Assert.False(groups.PowerCheck(members.LoadData(id).MemberGroupID, 7)[0]);
		}
	}

	[Collection("site")]
	public class LibraryBlogTests
	{
		public LibraryBlogTests() { Library.Request(); }

		static int NewMember(string name)
		{
			return new Braletro.Public.BusinessRules.Member().Add(name, name, "secret1", name + "@example.com", "", "", 3, 5, "", "", "", "", "", "", "", "", "", "", "", new DateTime(1990, 1, 1));
		}

		static int NewBlog(string name)
		{
			return new Braletro.Blog.BusinessRules.Blog().Activation(NewMember(name), 1, 0, name, "My blog", "", name + "@example.com");
		}

		[Fact]
		public void ActivationAndUniqueVisits()
		{
			var blogs = new Braletro.Blog.BusinessRules.Blog();
			var name = "b" + Library.Unique;
			int member = NewMember(name);
			Assert.Throws<Other>(() => blogs.Activation(member, 1, 0, "demo", "Taken", "", name + "@example.com"));
			int id = blogs.Activation(member, 1, 0, name, "My blog", "", name + "@example.com");
			Assert.Equal(id, blogs.LoadData(name).ID);

			blogs.UpdateViewCount(id, "10.1.1.1");
			blogs.UpdateViewCount(id, "10.1.1.1");
			blogs.UpdateViewCount(id, "10.1.1.2");
			Assert.Equal("2", Site.Sql("SELECT ViewCount FROM bgBlog WHERE ID = " + id));

			// the blog list filtered by its member's login name (exact) or nick name (part of it)
			Assert.Equal(1, blogs.RecordCount(-1, -1, -1, "", true, "", true, ConstValue.MixDateTime, ConstValue.MaxDateTime, name, true, "", false));
			Assert.Equal(id, (int)blogs.LoadDataSet(-1, -1, -1, "", true, "", true, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", false, name.Substring(1), false, 0, 10).Tables[0].Rows[0]["ID"]);
		}

		[Fact]
		public void ArticlePost()
		{
			var articles = new Braletro.Article.BusinessRules.Article();
			var name = "p" + Library.Unique;
			int blog = NewBlog(name);
			var author = new Braletro.Public.BusinessRules.Member().LoadData(name);
			var body = "<p>See <a href=\"http://a.example/\">a</a> and <a href=\"http://b.example/\">b</a>.</p>";
			int id = articles.Add(1, blog, 0, author, 0, 1, 1, 1, false, name, "A post", "tag" + Library.Unique, "Article", "", "", "", "", body, "", false, true, DateTime.Now, name, "");
			Assert.Equal(body, articles.LoadData(id).Body);
			Assert.Equal(id, articles.LoadData(blog, name).ID);
			Assert.Equal("tag" + Library.Unique, articles.LoadData(id).Tag);
			Assert.Throws<ParamsError>(() => articles.Add(1, blog, 0, author, 0, 1, 1, 1, false, "", "", "", "Article", "", "", "", "", body, "", false, true, DateTime.Now, name, ""));
		}

		[Fact]
		public void AlbumAndLinks()
		{
			int blog = NewBlog("c" + Library.Unique);
			var albums = new Braletro.Album.BusinessRules.Album();
			int album = albums.Add(blog, 1, "Album " + Library.Unique, "", "", "", 1);
			Assert.Equal("Album " + Library.Unique, albums.LoadData(album).Title);
			Assert.Throws<ParamsError>(() => albums.Add(blog, 1, "", "", "", "", 1));

			int category = new Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory().Add(blog, "Links " + Library.Unique, false, false, false, false, true, "Name", "", -1);
			var links = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
			links.Add(blog, category, 0, true, "Second", "http://b.example/", "", "", "", "", "", "", "");
			links.Add(blog, category, 0, true, "First", "http://a.example/", "", "", "", "", "", "", "");
			DataTable table = links.LoadDataSet(blog, category).Tables[0];
			Assert.Equal(new[] { "First", "Second" }, new[] { table.Rows[0]["Name"], table.Rows[1]["Name"] });
		}
	}
}
