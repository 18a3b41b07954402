/*
 * Shows the member panel and a greeting with the member's display name to a logged-in visitor, or
 * the guest panel with a login title otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Blog.Web.ControlBase;
using Braletro.Public.Web.PageBase;


namespace Braletro.WebSite.Blogger.Module
{
    public partial class MemberPanel : BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(Title))
            {
                Title = "请您登录";
            }

            // A logged-in visitor's greeting replaces any title that was already set.
            if (MyPage.IsLogin)
            {
                plGuest.Visible = false;
                Title = MyPage.Member.DisplayName + ", 欢迎您!";
            }
            else
            {
                plMember.Visible = false;
            }
        }
    }
}
