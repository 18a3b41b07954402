/*
 * Builds a blog's public address from site settings. The bgBlog overload only unpacks the blog's
 * flag and name. The other overload reads the config on each call and returns a subdomain address,
 * a path under the application URL, or the bare application URL.
 */
using System;
using System.Collections.Generic;
using Braletro.Blog.Entity;
using System.Web;
using Caltenix.Web;
using Braletro.Common;

namespace Braletro.Blog.Web
{
    /// <summary>
    /// 帮助类
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// 取得博客访问地址
        /// </summary>
        /// <param name="BlogData">博客信息</param>
        /// <returns>博客访问地址</returns>
        public static String GetMyBloggerUrl(bgBlog BlogData)
        {
            return GetMyBloggerUrl(BlogData.AllowMyDomainName,BlogData.Name);
        }

        /// <summary>
        /// 取得博客访问地址
        /// </summary>
        /// <param name="AllowMyDomainName">是否允许使用博主自己绑定的域名进行访问</param>
        /// <param name="Name">博客名称</param>
        /// <returns></returns>
        public static String GetMyBloggerUrl(bool AllowMyDomainName, String Name)
        {
            string MyBloggerUrl;
            // Both keys must exist in the returned dictionary, because its indexer throws on a
            // missing key.
            Dictionary<string, string> Settings = Config.Get();

            // The subdomain form is used only when a blogger domain is configured and the blog
            // allows it. For example, name tom with domain blogs.example.com gives UrlScheme
            // followed by tom.blogs.example.com.
            if (!string.IsNullOrEmpty(Settings["BloggerDomainName"]) && AllowMyDomainName)
            {
                MyBloggerUrl = AppSetting.UrlScheme + Name + "." + Settings["BloggerDomainName"].ToString();

                // The port comes from the current request, so this needs an HTTP context; for
                // example, port 8080 appends :8080.
                if (HttpContext.Current.Request.Url.Port != 80)
                {
                    MyBloggerUrl += ":" + HttpContext.Current.Request.Url.Port;
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(Settings["BloggerPath"]))
                {
                    MyBloggerUrl = AppSetting.AppUrl + "/" + Settings["BloggerPath"] + "/" + Name;
                }
                else
                {
                    // With neither setting, every blog maps to the application URL itself, without
                    // its name.
                    MyBloggerUrl = AppSetting.AppUrl;
                }
            }

            return MyBloggerUrl;
        }
    }
}
