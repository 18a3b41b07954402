/*
 * Switches the member panel between states: a guest sees the login panel under the default title,
 * while a logged-in member sees the member panel titled with a welcome using their display name.
 */
using System;

namespace Braletro.WebSite.Blog.Blogger.Module {
    /// <summary>
    /// 站点成员的登录处理模块
    /// </summary>
    public partial class MemberPanel : Braletro.Blog.Web.ControlBase.BloggerModule {
        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(this.Title)) {
                this.Title = "请您登录";
            }

            if (MyPage.IsLogin) {
                this.plGuest.Visible = false;
                this.Title = MyPage.Member.DisplayName + ", 欢迎您!";
            } else {
                this.plMember.Visible = false;
            }
        }
    }
}
