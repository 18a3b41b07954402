/*
 * Produces the RDF trackback discovery block for a page, wrapped in an HTML comment so it can sit
 * in page markup without being rendered.
 */
using System;
using System.Web;

namespace Braletro.Common.Helper.Trackback
{
    public class RDF
    {
        /// <summary>
        /// Creates the rdf discovery block for a post trackback.
        /// </summary>
        public static string Get(string Title, string PageUrl, string TrackbackUrl)
        {
            string crlf = Environment.NewLine;
            // Each value is HTML-encoded, so a quote or ampersand in a title or URL cannot break
            // out of its attribute value.
            string Result =
                crlf + "<!--" + crlf +
                "<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\"" + crlf +
                "xmlns:dc=\"http://purl.org/dc/elements/1.1/\"\n" +
                "xmlns:trackback=\"http://madskills.com/public/xml/rss/module/trackback/\">" + crlf +
                "<rdf:Description" + crlf +
                "rdf:about=\"" + HttpUtility.HtmlEncode(PageUrl) + "\"" + crlf +
                "dc:identifier=\"" + HttpUtility.HtmlEncode(PageUrl) + "\"" + crlf +
                "dc:title=\"" + HttpUtility.HtmlEncode(Title) + "\"" + crlf +
                "trackback:ping=\"" + HttpUtility.HtmlEncode(TrackbackUrl) + "\" />" + crlf +
                "</rdf:RDF>" + crlf +
                "-->" + crlf;
            return Result;
        }
    }
}
