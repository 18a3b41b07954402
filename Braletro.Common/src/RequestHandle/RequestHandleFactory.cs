/*
 * Serves ASP.NET pages after address rewriting. GetHandler asks RewriterUtils.RewriteUrl for a new
 * virtual path and physical path, keeps each original path when its rewritten value is empty, and
 * compiles the page at the resulting paths.
 */
using System.Web;
using System.Web.Compilation;
using System.Web.UI;

namespace Braletro.Common.RequestHandle
{
    /// <summary>
    /// UrlRewritingFactory ?创建处理?的IHttpHandlerFactory实例 程序集创建修订后的URL
    /// </summary>
    public class RequestHandleFactory : IHttpHandlerFactory
    {
        /// <summary>
        /// RequestHandleFactory实现BuildManager类进行GetHandler类方法并限制!http处理指示符
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="requestType">requestType</param>
        /// <param name="url">url</param>
        /// <param name="pathTranslated">pathTranslated</param>
        /// <returns>servedHandler</returns>
        public virtual IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            //获取Url路径
            string rewrittenUrl = url;
            // RewriteUrl overwrites both out arguments, so these starting values are discarded;
            // the originals survive only in url and pathTranslated.
            string rewrittenPathTranslated = pathTranslated;
            //Url转换
            RewriterUtils.RewriteUrl(context, out rewrittenUrl, out rewrittenPathTranslated);
            //Url路径不为空,则重新赋值
            if (!string.IsNullOrEmpty(rewrittenUrl))
            {
                url = rewrittenUrl;
            }
            if (!string.IsNullOrEmpty(rewrittenPathTranslated))
            {
                // The two checks are independent, so one path can be rewritten while the other
                // keeps its request value.
                pathTranslated = rewrittenPathTranslated;
            }
            //返回编辑后的页面
            return PageParser.GetCompiledPageInstance(url, pathTranslated, context);
        }
        /// <summary>
        /// ReleaseHandler
        /// </summary>
        /// <param name="handler">handler</param>
        public virtual void ReleaseHandler(IHttpHandler handler)
        {
        }
    }
}
