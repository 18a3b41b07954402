/*
 * Sends a trackback ping as a form POST and judges success from the reply. Send builds the form
 * body, posts it through SendPing and keeps the response text. If the reply is XML with a response
 * element, its error code decides the result. Any other reply is scanned by GetRDF for a
 * trackback:ping URL in RDF markup, and that URL is pinged once more without reading the answer.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.Security;

namespace Braletro.Common.Helper.Trackback
{
    /// <summary>
    /// 引用
    /// </summary>
    public class Ping
    {
        /// <summary>
        /// 引用
        /// </summary>
        /// <param name="PingUrl">Ping地址</param>
        /// <param name="Title">标题</param>
        /// <param name="SiteUrl">页面地址</param>
        /// <param name="SiteName">模块名</param>
        /// <param name="Excerpt">摘要</param>
        /// <returns>引用发送返回结果</returns>
        public bool Send(string PingUrl, string Title, string SiteUrl, string SiteName, string Excerpt)
        {
            string responseText = null;

            // Each value is passed through Server.HtmlEncode before joining, so this line needs a
            // current HttpContext.
            string Parameters = "title=" + System.Web.HttpContext.Current.Server.HtmlEncode(Title) + "&url=" + System.Web.HttpContext.Current.Server.HtmlEncode(SiteUrl) + "&blog_name=" + System.Web.HttpContext.Current.Server.HtmlEncode(SiteName) + "&excerpt=" + System.Web.HttpContext.Current.Server.HtmlEncode(Excerpt);

            // 提交Ping
            try
            {
                // A thrown request error and an empty reply both count as failure.
                responseText = SendPing(PingUrl, Parameters, true);
                if (string.IsNullOrEmpty(responseText))
                    return false;
            }
            catch
            {
                return false;
            }

            // 尝试解析其中返回的XML
            try
            {
                // Only a reply that starts with an XML declaration or tag and contains a response
                // element is parsed here. A missing error node throws, and the empty catch turns
                // that into a fall-through to the RDF step.
                if ((responseText.IndexOf("<?xml", System.StringComparison.CurrentCultureIgnoreCase) == 0 || responseText.IndexOf("<xml", System.StringComparison.CurrentCultureIgnoreCase) == 0) && responseText.IndexOf("<response>", System.StringComparison.CurrentCultureIgnoreCase) > -1)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(responseText);
                    string result = xmldoc.SelectSingleNode("/response/error").InnerXml;
                    // Only the exact text 0 counts as success.
                    if (result == "0")
                        return true;
                    else
                        return false;
                }
            }
            catch
            {

            }

            // 通过<rdf:RDF />中的<trackback:ping>中的URL再次进行Ping
            try
            {
                // GetRDF returns null when the reply already contains SiteUrl or holds no usable
                // RDF, and Send then still returns true.
                PingUrl = GetRDF(responseText, PingUrl, SiteUrl);
                if (!string.IsNullOrEmpty(PingUrl))
                {
                    if (!PingUrl.ToLower().StartsWith("http://"))
                        PingUrl = "http://" + PingUrl;
                    // The second ping's response is not read, so its outcome does not change the
                    // result; only a thrown error makes Send return false.
                    SendPing(PingUrl, Parameters, false);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #region 发送Trackback Ping
        /// <summary>
        /// 发送一个 Trackback Ping
        /// </summary>
        /// <param name="PingUrl">Ping地址</param>
        /// <param name="Parameters">参数</param>
        /// <param name="GetResponseText">是否返回响应</param>
        /// <returns></returns>
        private string SendPing(string PingUrl, string Parameters, bool GetResponseText)
        {
            Stream requestStream = null;

            // The body is encoded with the configured request encoding, so ContentLength is the
            // byte count, not the character count.
            byte[] bytearray = System.Text.Encoding.GetEncoding(AppSetting.RequestEncoding).GetBytes(Parameters);

            System.Net.HttpWebRequest WebRequestObject = WebRequest.CreateRequest(PingUrl);
            WebRequestObject.Method = "POST";
            WebRequestObject.ContentLength = bytearray.Length;
            WebRequestObject.ContentType = "application/x-www-form-urlencoded";

            try
            {
                // After a full write the stream is closed and set to null; if writing throws, the
                // finally block closes it instead.
                requestStream = WebRequestObject.GetRequestStream();
                requestStream.Write(bytearray, 0, bytearray.Length);
                requestStream.Close();
                requestStream.Dispose();
                requestStream = null;

                // When GetResponseText is false, no response is read and null is returned.
                if (GetResponseText)
                    return WebRequest.GetResponseText(WebRequestObject);
                else
                    return null;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (requestStream != null)
                    requestStream.Close();
            }
        }
        #endregion

        #region 提取RDF及重新获得TrackbackUrl
        /// <summary>
        /// 提取RDF及重新获得TrackbackUrl
        /// </summary>
        /// <param name="PageText">提取站点返回的结果</param>
        /// <param name="PingUrl">备用Ping地址</param>
        /// <param name="SiteUrl">被阅读页面地址</param>
        /// <returns>返回结果以<rdf:RDF >中的<trackback:ping>为准</returns>
        private string GetRDF(string PageText, string PingUrl, string SiteUrl)
        {
            // SiteUrl is used as a regular expression pattern. When the reply already mentions it,
            // no RDF is looked for and null is returned.
            bool Found = Regex.IsMatch(PageText, SiteUrl, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!Found)
            {
                // Matches each opening rdf: element that has attributes, optionally followed
                // directly by a closing rdf:RDF tag.
                Regex Reg = new Regex("<rdf:\\w+\\s[^>]*?>(</rdf:rdf>)?", RegexOptions.IgnoreCase);
                Match Mat = Reg.Match(PageText);
                while (Mat.Success)
                {
                    if (Mat.Groups.ToString().Length > 0)
                    {
                        string rdf = Mat.Groups[0].ToString();
                        // The first matched tag that mentions trackback:ping ends the search. Its
                        // quoted ping URL is returned, or the whole tag text if the attribute form
                        // does not match.
                        if (rdf.IndexOf("trackback:ping") > 0)
                        {
                            string TrackBackReg = "trackback:ping=\"([^\"]+)\"";
                            Regex TrackbackUrlReg = new Regex(TrackBackReg, RegexOptions.IgnoreCase);
                            Match TrackbackUrlMatch = TrackbackUrlReg.Match(rdf);
                            if (TrackbackUrlMatch.Success)
                                return TrackbackUrlMatch.Result("$1");
                            else
                                return rdf;
                        }
                    }
                    Mat = Mat.NextMatch();
                }
            }
            return null;
        }
        #endregion
    }
}
