/*
 * Creates HttpWebRequest objects preset with a fixed user agent, a referrer and a timeout, and
 * reads a response body into one string. CreateRequest prepares the request and the caller may
 * adjust it; GetResponseText then sends it, decodes the body and closes the response.
 */
using System;

namespace Braletro.Common.Helper
{
    /// <summary>
    /// Utilities for making web requests.
    /// </summary>
    public class WebRequest
    {
        /// <summary>
        /// Applied as HttpWebRequest.Timeout, which counts milliseconds, so 30000 is thirty
        /// seconds.
        /// </summary>
        private const int Timeout = 30000;

        private static string DefaultReferer = "http://www.portal.example";

        /// <summary>
        /// Built once when the class is first used, embedding the OS version and the CLR version of
        /// the running machine.
        /// </summary>
        private static readonly string UserAgent =
            String.Format("Braletro.Common 1.02 Build070308 http://www.portal.example ({0}; .NET CLR {1})", System.Environment.OSVersion.ToString(), System.Environment.Version.ToString());

        public static System.Net.HttpWebRequest CreateRequest(string RequestUrl)
        {
            return CreateRequest(RequestUrl, DefaultReferer);
        }

        public static System.Net.HttpWebRequest CreateRequest(string RequestUrl, string Referral)
        {
            // The cast needs an http or https address: other schemes return a different WebRequest
            // type and the cast throws InvalidCastException, while a malformed address throws
            // UriFormatException.
            System.Net.HttpWebRequest Request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(RequestUrl);
            if (null != Request)
            {
                Request.UserAgent = UserAgent;
                Request.Referer = Referral;
                Request.Timeout = Timeout;
            }
            return Request;
        }

        /// <summary>
        /// Handles a web request and returns the response as a string.
        /// </summary>
        /// <param name="Request">Pre-configured request to handle.</param>
        /// <returns>The content from the response stream.</returns>
        /// <remarks>
        /// This method is fine for small responses, but may not be well suited
        /// for handling larger responses since the response is loaded into and returned
        /// from memory as a String.
        /// </remarks>
        public static string GetResponseText(System.Net.HttpWebRequest Request)
        {
            // GetResponse throws WebException for error statuses and time-outs, so no text is
            // returned in those cases.
            return GetResponseText((System.Net.HttpWebResponse)Request.GetResponse());
        }

        /// <summary>
        /// Handles a web response and returns the content as a string.
        /// </summary>
        /// <param name="Response">Response being handled.</param>
        /// <returns>The content from the response stream.</returns>
        /// <remarks>
        /// This method is fine for small responses, but may not be well suited
        /// for handling larger responses since the response is loaded into and returned
        /// from memory as a String.
        /// </remarks>
        public static string GetResponseText(System.Net.HttpWebResponse Response)
        {
            string Content;
            using (System.IO.Stream ResponseStream = Response.GetResponseStream())
            {
                // A Content-Type without a charset falls back to AppSetting.RequestEncoding; the chosen
                // name goes to Encoding.GetEncoding, which throws ArgumentException for names it
                // does not know.
                string ContentEncoding = string.Empty;
                string ContentType = Response.ContentType ?? string.Empty;
                int CharsetIndex = ContentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (CharsetIndex >= 0)
                {
                    ContentEncoding = ContentType.Substring(CharsetIndex + 8).Split(';')[0].Trim().Trim('"').Trim();
                }
                if (string.IsNullOrEmpty(ContentEncoding))
                {
                    ContentEncoding = AppSetting.RequestEncoding;
                }
                System.Text.Encoding Encoding = System.Text.Encoding.GetEncoding(ContentEncoding);
                using (System.IO.StreamReader ResponseReader = new System.IO.StreamReader(ResponseStream, Encoding))
                {
                    Content = ResponseReader.ReadToEnd();
                }
            }
            Response.Close();
            return Content;
        }
    }
}
