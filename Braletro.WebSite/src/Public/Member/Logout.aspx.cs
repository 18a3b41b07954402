/*
 * Signs the current member out through Member.Logout, then shows a success page titled from
 * MyTitle with one link back to RedirectUrl.
 */
namespace Braletro.WebSite.Public.Member
{
    using Caltenix.DataType;
    using Braletro.Common.Entity;
    using Braletro.Common.Exception;
    using Braletro.Common.Web;
    using Braletro.Public.BusinessRules;
    using Braletro.Public.Web.PageBase;
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    public class Logout : RootPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "注销登录";
            Braletro.Public.BusinessRules.Member member = new Braletro.Public.BusinessRules.Member();
            member.Logout();
            // The text and link arrays pair by index, one caption per URL.
            string[] text1 = new string[] { "返回 " + base.RedirectUrl };
            string[] linkUrl = new string[] { base.RedirectUrl };
            Handler.Succeed(base.MyTitle + "成功！", text1, linkUrl);
        }
    }
}
