/*
 * Signs an administrator out by removing the admin name from the session, then writes a plain text
 * reply whose leading "1," comes before the message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Braletro.Common;

namespace Braletro.WebSite.Global.Admin.For11
{
    public class Logout : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Session.Remove("Braletro_AdminName");

            Response.Write("1,注销成功");
        }
    }
}
