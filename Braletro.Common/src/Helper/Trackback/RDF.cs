/*
 * Builds the RDF trackback discovery block for a page. It is wrapped in an HTML comment so
 * browsers hide it while trackback clients can still read it from the page source.
 */
using System;
using System.Web;
using System.Web.Security;

namespace Braletro.Common.Helper.Trackback
{
    /// <summary>
    /// trackback rss  
    /// </summary>
    public class RDF
    {
        /// <summary>
        /// 获取 trackback rss 页面
        /// </summary>
        /// <param name="Title">文章标题</param>
        /// <param name="PageUrl">页面地址</param>
        /// <param name="TrackbackUrl">接受URL</param>
        /// <returns>trackback rss 页面</returns>
        public static string Get(string Title, string PageUrl, string TrackbackUrl)
        {
            string nl = Environment.NewLine;
            // Title is encoded for the attribute and the comment; PageUrl and TrackbackUrl are placed
            // into the attributes exactly as given, and PageUrl fills both rdf:about and dc:identifier.
            return nl + "<!--" + nl + "<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\"" + nl + "xmlns:dc=\"http://purl.org/dc/elements/1.1/\"\nxmlns:trackback=\"http://madskills.com/public/xml/rss/module/trackback/\">" + nl + "<rdf:Description" + nl + "rdf:about=\"" + PageUrl + "\"" + nl + "dc:identifier=\"" + PageUrl + "\"" + nl + "dc:title=\"" + (HttpUtility.HtmlEncode(Title) ?? string.Empty).Replace("--", "&#45;&#45;") + "\"" + nl + "trackback:ping=\"" + TrackbackUrl + "\" />" + nl + "</rdf:RDF>" + nl + "-->" + nl;
        }
    }
}
