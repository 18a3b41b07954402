/*
 * Two text writers, one for HTML 3.2 output and one for standard HTML output, rewrite any
 * attribute named "action", matched case-insensitively, to the URL of the current request. That
 * URL is built once in each constructor from the configured scheme, the request's host authority
 * and the raw URL with its query string. Both read HttpContext.Current, so they must be created
 * during a request.
 */
using System.Web;
using System.Web.UI;

using Common = Braletro.Common;

namespace Braletro.Public.Web.PageBase
{
    internal class FormFixerHtml32TextWriter : Html32TextWriter
    {
        private string _url;

        internal FormFixerHtml32TextWriter(System.IO.TextWriter writer)
            : base(writer)
        {
            _url = Braletro.Common.AppSetting.UrlScheme + HttpContext.Current.Request.Url.Authority + HttpContext.Current.Request.RawUrl;
        }
        public override void WriteAttribute(string name, string value, bool encode)
        {
            if (_url != null)
            {
                // The third argument true makes the name comparison ignore case. Other attributes
                // pass through unchanged.
                if (string.Compare(name, "action", true) == 0)
                {
                    value = _url;
                }
            }
            base.WriteAttribute(name, value, encode);
        }
    }

    /// <summary>
    /// 定义FormFixerHtmlTextWriter
    /// </summary>
    internal class FormFixerHtmlTextWriter : HtmlTextWriter
    {
        private string _url;

        internal FormFixerHtmlTextWriter(System.IO.TextWriter writer)
            : base(writer)
        {
            _url = Braletro.Common.AppSetting.UrlScheme + HttpContext.Current.Request.Url.Authority + HttpContext.Current.Request.RawUrl;
        }
        /// <summary>
        /// Same rewrite as the HTML 3.2 writer, for the standard HTML writer.
        /// </summary>
        public override void WriteAttribute(string name, string value, bool encode)
        {
            if (_url != null)
            {
                if (string.Compare(name, "action", true) == 0)
                {
                    value = _url;
                }
            }
            base.WriteAttribute(name, value, encode);
        }
    }
}
