/*
 * Takes a password for a protected post, keeps its MD5 hash in session under the post's ID and
 * sends the visitor back to the given URL when it resolves to this host.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;

using Caltenix.Web;

using Braletro.Common.Helper;

namespace Braletro.WebSite.Blog.Blogger
{
    public class PasswordCheck : Braletro.Blog.Web.PageBase.Blogger
    {
        protected System.Web.UI.HtmlControls.HtmlForm MyForm;
        protected System.Web.UI.WebControls.TextBox tbPassword;
        protected System.Web.UI.WebControls.Button btCheck;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, so the values come from the current request's parameters,
            // with an empty string as the fallback.
            ViewState["Url"] = Caltenix.Web.Request.ReadParamsString("Url", string.Empty);
            ViewState["Type"] = Caltenix.Web.Request.ReadParamsString("Type", string.Empty);
            ViewState["ID"] = Caltenix.Web.Request.ReadParamsString("ID", string.Empty);
        }

        protected void btCheck_Click(object sender, EventArgs e)
        {
            // Nothing happens unless type, ID and URL are all present, and only the type 'post'
            // (any case) is handled.
            if (!string.IsNullOrEmpty(ViewState["Type"].ToString())
                && !string.IsNullOrEmpty(ViewState["ID"].ToString())
                && !string.IsNullOrEmpty(ViewState["Url"].ToString()))
            {
                string Type = ViewState["Type"].ToString().ToLower();
                switch (Type)
                {
                    case "post":
                        // The hash is stored without any check here; ID 42 gives the key
                        // Article_Password_42.
                        Session["Article_Password_" + ViewState["ID"]] = Security.HashEncrypt(tbPassword.Text, "md5");
                        string url = Server.UrlDecode(ViewState["Url"].ToString());
                        Uri target;
                        // The URL is resolved against the request URL, so a relative path passes,
                        // while one naming another host leaves the visitor on this page.
                        if (Uri.TryCreate(Request.Url, url, out target) && target.Host == Request.Url.Host)
                            Response.Redirect(url);
                        break;
                }
            }
        }
    }
}
