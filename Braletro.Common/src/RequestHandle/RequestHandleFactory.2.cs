/*
 * Handler factory that lets RewriterUtils rewrite the incoming URL and physical path before the
 * page for them is compiled and returned.
 */
using System.Web;
using System.Web.UI;
namespace Braletro.Common.RequestHandle
{
    public class RequestHandleFactory : IHttpHandlerFactory
    {
        public virtual IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            string rewrite_url = url;
            string rewrite_pathTranslated = pathTranslated;
            RewriterUtils.RewriteUrl(context, out rewrite_url, out rewrite_pathTranslated);
            // An empty rewrite result keeps the original value, so the request falls back to its
            // unrewritten page.
            if (!string.IsNullOrEmpty(rewrite_url))
                url = rewrite_url;
            if (!string.IsNullOrEmpty(rewrite_pathTranslated))
                pathTranslated = rewrite_pathTranslated;

            return PageParser.GetCompiledPageInstance(url, pathTranslated, context);
        }
        public virtual void ReleaseHandler(IHttpHandler handler)
        {
        }
    }
}
