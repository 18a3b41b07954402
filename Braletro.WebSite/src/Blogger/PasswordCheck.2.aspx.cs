/*
 * Collects a password for a protected item and stores its MD5 hash in the session under a key
 * built from the item's type and ID, then redirects back to the given URL. Page_Load keeps the
 * Url, Type and ID query values in view state so the button handler can read them on postback.
 * IsLocalUrl limits the redirect to this host or a relative path.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Entity;
using Braletro.Common.Web;

using BaseClass = Braletro.Common.Entity.BaseClass;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger
{
	public class PasswordCheck : Braletro.Blog.Web.PageBase.Blogger
	{
	    protected System.Web.UI.HtmlControls.HtmlForm MyForm;
	    protected System.Web.UI.WebControls.TextBox tbPassword;
	    protected System.Web.UI.WebControls.Button btCheck;

		protected void Page_Load(object sender, EventArgs e)
		{
			this.ViewState["Url"] = Caltenix.Web.Request.ReadParamsString("Url", string.Empty);
			this.ViewState["Type"] = Caltenix.Web.Request.ReadParamsString("Type", string.Empty);
			this.ViewState["ID"] = Caltenix.Web.Request.ReadParamsString("ID", string.Empty);
		}

		protected void btCheck_Click(object sender, EventArgs e)
		{
		    if (!string.IsNullOrEmpty(this.ViewState["Type"].ToString())
                && !string.IsNullOrEmpty(this.ViewState["ID"].ToString())
                && !string.IsNullOrEmpty(this.ViewState["Url"].ToString()))
			{
				string Type = this.ViewState["Type"].ToString().ToLower();
				// The session key is the lower-cased type, then "_Password_", then the ID, for
				// example "article_Password_5".
				this.Session[Type + "_Password_" + this.ViewState["ID"]] = Security.HashEncrypt(tbPassword.Text, "md5");
				string url = Server.UrlDecode(this.ViewState["Url"].ToString());
				if (IsLocalUrl(url))
				{
					Response.Redirect(url);
				}
			}
		}

		private bool IsLocalUrl(string url)
		{
			if (string.IsNullOrEmpty(url))
				return false;

			Uri uri;
			// An absolute URL passes only with an http or https scheme and the same host as the
			// current request, compared without regard to case.
			if (Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
					&& string.Equals(uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
			}

			// Scheme-relative forms such as "//other.host" and their backslash variants are
			// refused before the relative-URL check.
			if (url.StartsWith("//") || url.StartsWith("\\\\") || url.StartsWith("/\\") || url.StartsWith("\\/"))
				return false;

			return Uri.IsWellFormedUriString(Uri.EscapeUriString(url), UriKind.Relative);
		}
	}
}
