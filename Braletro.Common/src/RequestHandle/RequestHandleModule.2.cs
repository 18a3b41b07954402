/*
 * An HTTP module that hooks every request's AuthorizeRequest stage and passes the request context
 * to RewriterUtils.RewriteUrl.
 */
using System;
using System.Web;
using System.Web.Caching;

using Braletro.Common;

namespace Braletro.Common.RequestHandle
{
    /// <summary>
    /// 处理Http请求的模块
    /// </summary>
    public class RequestHandleModule : IHttpModule
    {
        /// <summary>
        /// 初始化配置
        /// </summary>
        public virtual void Init(HttpApplication app)
        {
            // Subscribing here attaches the handler to each HttpApplication instance ASP.NET
            // creates. It then runs for every request, after authentication.
            app.AuthorizeRequest += new EventHandler(this.RequestHandle_AuthorizeRequest);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Dispose()
        {
        }

        #region 路由处理

        /// <summary>
        /// 分析处理请求
        /// </summary>
        private void RequestHandle_AuthorizeRequest(object sender, EventArgs e)
        {
            HttpApplication App = (HttpApplication)sender;

            string SendToUrl, FilePath;
            RewriterUtils.RewriteUrl(App.Context, out SendToUrl, out FilePath);
        }

        #endregion
    }
}
