/*
 * Collects a password for a protected resource and records it in session before sending the user
 * back. Page_Load keeps the Url, Type and ID request parameters in view state. On the button
 * click, when all three are non-empty, the MD5 hash of the entered password goes into session
 * under a key built from the lower-cased type and the ID. The redirect to the decoded URL happens
 * only if IsLocalUrl accepts it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Blogger
{
	/// <summary>
	///		登录输入密码 的摘要说明。
	/// </summary>
	public class PasswordCheck : Braletro.Blog.Web.PageBase.Blogger
	{
		protected HtmlForm MyForm;
		protected TextBox tbPassword;
		protected Button btCheck;
				
		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.ViewState["Url"]=Caltenix.Web.Request.ReadParamsString("Url",string.Empty);
			this.ViewState["Type"] =Caltenix.Web.Request.ReadParamsString("Type",string.Empty);
			this.ViewState["ID"] =Caltenix.Web.Request.ReadParamsString("ID",string.Empty);
		}

		protected void btCheck_Click(object sender, System.EventArgs e)
		{
			if(this.ViewState["Type"].ToString()!=string.Empty && this.ViewState["ID"].ToString()!=string.Empty && this.ViewState["Url"].ToString()!=string.Empty)
			{
				string Type=this.ViewState["Type"].ToString().ToLower();
                // With Type "Article" and ID 5, the session key is "article_Password_5". The hash,
                // not the typed text, is stored.
                this.Session[Type + "_Password_" + this.ViewState["ID"]] = Braletro.Common.Helper.Security.HashEncrypt(this.tbPassword.Text, "md5");

				string Url=this.Server.UrlDecode(this.ViewState["Url"].ToString());
				if(this.IsLocalUrl(Url))
				{
					this.Response.Redirect(Url);
				}
			}
		}

		/// <summary>
		/// Accepts relative URLs, and absolute http or https URLs whose host equals the current
		/// request's host, ignoring case. Input with control characters, or starting with "//",
		/// "/\" or "\", is rejected because browsers can resolve such forms to another host.
		/// </summary>
		private bool IsLocalUrl(string url)
		{
			if(string.IsNullOrEmpty(url))
				return false;
			url=url.Trim();
			foreach(char c in url)
			{
				if(c<' ')
					return false;
			}
			if(url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
				return false;
			Uri absolute;
			if(Uri.TryCreate(url,UriKind.Absolute,out absolute))
			{
				return (absolute.Scheme==Uri.UriSchemeHttp || absolute.Scheme==Uri.UriSchemeHttps)
					&& string.Equals(absolute.Host,this.Request.Url.Host,StringComparison.OrdinalIgnoreCase);
			}
			Uri relative;
			// Anything that is not absolute but parses as relative, such as "/Blog/Article.aspx",
			// is accepted.
			return Uri.TryCreate(url,UriKind.Relative,out relative);
		}
	}
}
