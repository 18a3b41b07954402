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
