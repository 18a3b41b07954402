/*
 * Reads the current request: parameters (query string first, then form), the client's IP
 * address, and the client's operating system and browser.
 */
using System;
using System.Web;

namespace Caltenix.Web
{
    public class Request
    {
        /// <summary>
        /// Operating system and browser of the client, as the browser capabilities name them.
        /// </summary>
        public class ClientInfo
        {
            public string OS = string.Empty;
            public string Browser = string.Empty;
        }

        public ClientInfo GetClientInfo()
        {
            ClientInfo Info = new ClientInfo();
            HttpBrowserCapabilities Caps = HttpContext.Current.Request.Browser;
            if (Caps != null)
            {
                Info.OS = Caps.Platform;
                Info.Browser = Caps.Browser + " " + Caps.Version;
            }
            return Info;
        }

        /// <summary>
        /// The named query-string parameter, else the form field, else an empty string.
        /// </summary>
        public static string ReadParamsString(string Name)
        {
            return ReadParamsString(Name, string.Empty);
        }

        /// <summary>
        /// The named query-string parameter, else the form field; DefaultValue when both are
        /// missing or empty.
        /// </summary>
        public static string ReadParamsString(string Name, string DefaultValue)
        {
            HttpRequest Req = HttpContext.Current.Request;
            string Value = Req.QueryString[Name];
            if (string.IsNullOrEmpty(Value))
            {
                Value = Req.Form[Name];
            }
            return string.IsNullOrEmpty(Value) ? DefaultValue : Value;
        }

        /// <summary>
        /// The client's address; with CheckProxy the first address of X-Forwarded-For is used
        /// when a proxy sent one.
        /// </summary>
        public static string GetClientIP(bool CheckProxy)
        {
            HttpRequest Req = HttpContext.Current.Request;
            if (CheckProxy)
            {
                string Forwarded = Req.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (!string.IsNullOrEmpty(Forwarded))
                {
                    return Forwarded.Split(',')[0].Trim();
                }
            }
            return Req.UserHostAddress;
        }
    }
}
