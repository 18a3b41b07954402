/*
 * Master page for blog admin pages: on load it keeps the hosting page as its BlogAdmin base type,
 * or reports an error and stops, then formats the time elapsed since the request's StartTimer
 * item.
 */
using System;

namespace Braletro.WebSite.Blog.Admin {
    /// <summary>
    /// 博客管理母版页
    /// </summary>
    public partial class BlogAdminMaster : System.Web.UI.MasterPage {
        protected Braletro.Blog.Web.PageBase.BlogAdmin MyPage;

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (Page is Braletro.Blog.Web.PageBase.BlogAdmin) {
                this.MyPage = (Braletro.Blog.Web.PageBase.BlogAdmin)Page;
            } else {
                Braletro.Common.Web.Handler.Error(
                    "页面访问",
                    Request.RawUrl, string.Empty,
                    new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Blog.Web.PageBase.BlogAdmin才允许使用该母版页!")
                );
                return;
            }

            //获取页面运行时间
            if (System.Web.HttpContext.Current.Items["StartTimer"] != null) {
                // Three decimals with grouping, so 1234.5 ms becomes "1,234.500"; without a
                // StartTimer item UseTime stays empty.
                this.UseTime = (DateTime.Now - (DateTime)System.Web.HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }

        protected string UseTime = "";
    }
}
