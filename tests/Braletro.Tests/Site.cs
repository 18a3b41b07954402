using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Braletro.Tests
{
	/// <summary>The running site (start.sh), started once for all tests of the "site" collection.</summary>
	public class Site : IDisposable
	{
		public const string Url = "http://127.0.0.1:8080/";
		public static readonly string Root = FindRoot();
		readonly Process start;
		readonly StringBuilder output = new StringBuilder();

		public Site()
		{
			if (Answers()) return;
			start = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(Root, "start.sh") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
			start.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			start.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			start.BeginOutputReadLine();
			start.BeginErrorReadLine();
			for (var until = DateTime.Now.AddMinutes(10); !output.ToString().Contains(Url); System.Threading.Thread.Sleep(500))
				if (start.HasExited || DateTime.Now > until) throw new Exception("start.sh failed:\n" + output);
		}

		public void Dispose()
		{
			if (start == null || start.HasExited) return;
			Process.Start("kill", start.Id.ToString()).WaitForExit();
			start.WaitForExit(60000);
		}

		static bool Answers()
		{
			try { using (var c = new System.Net.Sockets.TcpClient()) { c.Connect("127.0.0.1", 8080); return true; } }
			catch (System.Net.Sockets.SocketException) { return false; }
		}

		static string FindRoot()
		{
			var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(d.FullName, "start.sh"))) d = d.Parent;
			return d.FullName;
		}

		/// <summary>Runs SQL on the site's database; returns the rows, tab-separated.</summary>
		public static string Sql(string sql)
		{
			var p = Process.Start(new ProcessStartInfo("mariadb", "--no-defaults -uroot -N -B --socket=" + Root + "/.run/mysqld.sock braletro") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
			p.StandardInput.Write(sql); p.StandardInput.Close();
			var rows = p.StandardOutput.ReadToEnd(); p.WaitForExit();
			return rows.Trim();
		}
	}

	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<Site> { }

	/// <summary>A browser: keeps cookies, follows redirects.</summary>
	public class Browser
	{
		public readonly CookieContainer Cookies = new CookieContainer();
		readonly HttpClient client;
		public Uri LastUrl;

		public Browser()
		{
			client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri(Site.Url), Timeout = TimeSpan.FromMinutes(5) };
		}

		public HttpResponseMessage Send(string path, IDictionary<string, string> form = null)
		{
			var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, path.TrimStart('/'));
			if (form != null)
				req.Content = new StringContent(string.Join("&", form.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))), Encoding.UTF8, "application/x-www-form-urlencoded");
			var res = client.SendAsync(req).Result;
			LastUrl = res.RequestMessage.RequestUri;
			return res;
		}

		public byte[] Bytes(string path) { return Send(path).Content.ReadAsByteArrayAsync().Result; }
		public string Get(string path) { return Send(path).Content.ReadAsStringAsync().Result; }
		public string Post(string path, IDictionary<string, string> form) { return Send(path, form).Content.ReadAsStringAsync().Result; }

		/// <summary>GETs a WebForms page and posts it back: its hidden fields (__VIEWSTATE...) plus the given ones.</summary>
		public string PostBack(string path, IDictionary<string, string> fields)
		{
			var form = Hidden(Get(path));
			foreach (var f in fields) form[f.Key] = f.Value;
			return Post(path, form);
		}

		/// <summary>The characters a captcha code can hold: a one-character code (?Bit=1) is found by trying each.</summary>
		public const string CodeChars = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";

		/// <summary>A new browser signed in as a member.</summary>
		public static Browser Member(string name, string password) { var b = new Browser(); b.SignIn(name, password); return b; }

		/// <summary>Signs in through /Member/Login.aspx; with the captcha on, asks a one-character code and tries each character it can be.</summary>
		public string SignIn(string name, string password, string path = "/Member/Login.aspx")
		{
			var form = new Dictionary<string, string> { { "Action", "Login" }, { "LoginName", name }, { "Password", password }, { "CookieDays", "0" } };
			if (!Get(path).Contains("name=\"ValidateCode\"")) return Post(path, form);
			string page = null;
			foreach (var c in CodeChars)
			{
				Bytes("/GetValidateCode.aspx?Bit=1");
				form["ValidateCode"] = c.ToString();
				if (!(page = Post(path, form)).Contains("验证码输入有误")) break;
			}
			return page;
		}

		/// <summary>Posts the admin login, asking for a one-character code and trying the characters it can hold.</summary>
		public string AdminSignIn(string name, string password)
		{
			Bytes("/GetValidateCode.aspx?Bit=1");
			var form = Hidden(Get("/Admin/Login.aspx"));
			form["tbLoginName"] = name; form["tbPassword"] = password; form["btLogin"] = "登录";
			string html = null;
			foreach (var c in CodeChars)
			{
				form["ValidateCode"] = c.ToString();
				html = Post("/Admin/Login.aspx", form);
				if (!html.Contains("验证码输入有误")) break;
			}
			return html;
		}

		/// <summary>The posted name of the control with the given ID (inside a naming container it ends with $ID); the ID itself when there is none such.</summary>
		public static string FieldName(string html, string id)
		{
			var m = Regex.Match(html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : id;
		}

		static string Attr(string tag, string a) { var m = Regex.Match(tag, "\\s" + a + "=\"([^\"]*)\""); return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null; }

		/// <summary>Every field a browser would post for the page as it stands: hidden, text and password inputs, ticked boxes,
		/// the selected option (else the first) of each list, the text areas.</summary>
		public static Dictionary<string, string> Form(string html)
		{
			var f = Hidden(html);
			foreach (Match m in Regex.Matches(html, "<input[^>]*>"))
			{
				var name = Attr(m.Value, "name"); var type = (Attr(m.Value, "type") ?? "text").ToLower();
				if (name == null) continue;
				if (type == "text" || type == "password") f[name] = Attr(m.Value, "value") ?? "";
				else if ((type == "checkbox" || type == "radio") && m.Value.Contains("checked")) f[name] = Attr(m.Value, "value") ?? "on";
			}
			foreach (Match m in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
			{
				string v = null;
				foreach (Match o in Regex.Matches(m.Groups[2].Value, "<option([^>]*)value=\"([^\"]*)\""))
					if (v == null || o.Groups[1].Value.Contains("selected")) v = WebUtility.HtmlDecode(o.Groups[2].Value);
				if (v != null) f[WebUtility.HtmlDecode(m.Groups[1].Value)] = v;
			}
			foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
				f[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\r', '\n');
			return f;
		}

		/// <summary>GETs the page and posts its form as a browser would; see SubmitPage.</summary>
		public string Submit(string path, string button, params string[] fields) { return SubmitPage(path, Get(path), button, fields); }

		/// <summary>Posts the form of html as a browser would, with the given fields (control ID or full name, value; null leaves
		/// one out) and the clicked button (ID or full name; an image button, ID "img...", gets .x/.y; null clicks none).</summary>
		public string SubmitPage(string path, string html, string button, params string[] fields)
		{
			var form = Form(html);
			for (int i = 0; i < fields.Length; i += 2)
			{
				var key = fields[i].Contains("$") ? fields[i] : FieldName(html, fields[i]);
				if (fields[i + 1] == null) form.Remove(key); else form[key] = fields[i + 1];
			}
			if (button != null)
			{
				var name = button.Contains("$") ? button : FieldName(html, button);
				if (button.StartsWith("img")) { form[name + ".x"] = "1"; form[name + ".y"] = "1"; } else form[name] = "x";
			}
			return Post(path, form);
		}

		public static Dictionary<string, string> Hidden(string html)
		{
			var form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
			{
				var name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
				if (name != "") form[WebUtility.HtmlDecode(name)] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
			}
			return form;
		}
	}
}
