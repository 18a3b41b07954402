/*
 * Shows the registration notice and sends a user who agrees on to the registration page. Page_Load
 * only sets the title, and the button handler redirects to the Register page with Agree=1 in the
 * query string. Nothing is stored on this page; the query string is the only record of the
 * agreement.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Caltenix.Security;

using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Member
{
    public class RegisterReadme : Braletro.Public.Web.PageBase.Public
    {
        protected System.Web.UI.HtmlControls.HtmlForm Register_MainForm;
        protected System.Web.UI.WebControls.Panel plContract;
        protected System.Web.UI.WebControls.Button btRegister;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "注册必读";
        }

        protected void btRegister_Click(object sender, EventArgs e)
        {
            Response.Redirect(AppUrl + "/Member/Register" + this.ExtensionName + "?Agree=1");
        }
    }
}
