/*
 * Builds HttpWebRequest objects that carry a fixed user agent, a referer and a 30-second timeout,
 * and reads a response body as a string. The body is decoded with the charset named in the
 * Content-Type header or, if none is given, with the configured default encoding. The response is
 * closed once its text has been read.
 */
using System;
using System.Text;

using System.Net;
using System.IO;

namespace Braletro.Common.Helper
{
    public class WebRequest
    {
        private static string DefaultReferer = @"http://www.braletro.example";
        /// <summary>
        /// Milliseconds; applied as the request's synchronous timeout.
        /// </summary>
        private const int Timeout = 30000;
        /// <summary>
        /// Built once when the type initialises, from the OS and runtime versions of the current
        /// process.
        /// </summary>
        private static readonly string UserAgent = "Braletro.Common 1.02 Build070325 http://www.braletro.example ("
                                                + Environment.OSVersion.ToString() + "; .NET CLR "
                                                + Environment.Version.ToString() + ")";

        public static HttpWebRequest CreateRequest(string RequestUrl)
        {
            return CreateRequest(RequestUrl, DefaultReferer);
        }
        public static HttpWebRequest CreateRequest(string RequestUrl, string Referral)
        {
            HttpWebRequest Request = (HttpWebRequest)HttpWebRequest.Create(RequestUrl);
            if (Request != null)
            {
                Request.UserAgent = UserAgent;
                Request.Referer = Referral;
                Request.Timeout = Timeout;
            }
            return Request;
        }

        /// <summary>
        /// 发送请求并得到相应
        /// </summary>
        public static string GetResponseText(HttpWebRequest Request)
        {
            // GetResponse throws WebException for non-success HTTP statuses, so no text is
            // returned for them.
            return GetResponseText((HttpWebResponse)Request.GetResponse());
        }
        public static string GetResponseText(HttpWebResponse Response)
        {
            string Result;
            using (Stream stream = Response.GetResponseStream())
            {
                string Encode = string.Empty;
                string ContentType = Response.ContentType ?? string.Empty;
                int CharsetIndex = ContentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (CharsetIndex >= 0)
                    Encode = ContentType.Substring(CharsetIndex + 8).Split(';')[0].Trim().Trim('"').Trim();
                if (string.IsNullOrEmpty(Encode))
                    Encode = AppSetting.RequestEncoding;
                // An unknown charset name makes GetEncoding throw instead of falling back to the
                // default.
                Encoding ResponseEncoding = System.Text.Encoding.GetEncoding(Encode);
                using (StreamReader Sr = new StreamReader(stream, ResponseEncoding))
                    Result = Sr.ReadToEnd();
            }
            Response.Close();
            return Result;
        }
    }
}
