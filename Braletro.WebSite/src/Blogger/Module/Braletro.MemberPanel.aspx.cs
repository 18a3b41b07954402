/*
 * Login panel module that hides the guest panel or the member panel depending on whether the host
 * page reports a signed-in member.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Blog.Web.ControlBase;
using Braletro.Blog.BusinessRules;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blogger.Module
{
    public class MemberPanel : BloggerModule
    {
        #region 临时变量

        protected Panel plGuest;
        protected Panel plMember;

        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            // A default title is set first. For a signed-in member it is then replaced by a
            // greeting with the member's display name, so only guests see the default.
            if (String.IsNullOrEmpty(Title))
            {
                Title = "请您登录";
            }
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
