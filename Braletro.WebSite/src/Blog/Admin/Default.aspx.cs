/*
 * Blog module admin home page: it sets the page title, then checks that the admin's member group
 * holds Blog power 10 and passes a PowerCheck error to Handler.Error if it does not.
 */
using System;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog.Admin {
    /// <summary>
    /// 博客管理模块首页
    /// </summary>
    public partial class Default : Braletro.Blog.Web.PageBase.BlogAdmin {
        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            MyTitle = "首页";

            //安全检测
            bool[] powers = new MemberGroup().PowerCheck("Blog", AdminMember.MemberGroupID, new int[] { 10 });
            // The array holds one result for each requested power code, so index 0 is power 10.
            if (!powers[0]) {
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new PowerCheck("Blog", 10));
            }
        }
    }
}
