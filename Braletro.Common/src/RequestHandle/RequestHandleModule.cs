/*
 * Plugs into the ASP.NET pipeline and hands each request to RewriterUtils.RewriteUrl during
 * authorization.
 */
using System.Web;
using Caltenix.IO;
using Braletro.Common.RequestHandle.Config;
using System;

namespace Braletro.Common.RequestHandle
{
    /// <summary>
    /// 路径解析器
    /// </summary>
    public class RequestHandleModule : IHttpModule
    {
        /// <summary>
        /// 路径解析器
        /// </summary>
        public virtual void Init(HttpApplication app)
        {
            // AuthorizeRequest runs after authentication and before the request handler is mapped.
            app.AuthorizeRequest += new EventHandler(RequestHandle_AuthorizeRequest);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Dispose()
        {
        }

        private void RequestHandle_AuthorizeRequest(object sender, EventArgs e)
        {
            HttpApplication app = (HttpApplication)sender;
            string url;
            string filePath;
            // The url and filePath outputs are not used here.
            RewriterUtils.RewriteUrl(app.Context, out url, out filePath);
        }
    }
}
