/*
 * Registration terms page: loading it sets a fixed page title, and its register button forwards
 * the visitor to the registration page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;

namespace Braletro.WebSite.Public.Member
{
	public class RegisterReadme : Braletro.Public.Web.PageBase.Public
	{
		protected HtmlForm Register_MainForm;
		protected Panel plContract;
		protected Button btRegister;

		protected void Page_Load(object sender, EventArgs e)
		{
			MyTitle = "注册必读";
		}

		protected void btRegister_Click(object sender, EventArgs e)
		{
			// ResolveUrl maps ~ to the application root, and Agree=1 travels in the query string
			// to the registration page.
			Response.Redirect(ResolveUrl("~/Member/Register" + ExtensionName + "?Agree=1"));
		}
	}
}
