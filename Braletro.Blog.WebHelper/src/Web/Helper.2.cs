/*
 * Builds the public address of a blog from site configuration, picking a subdomain of the
 * configured blogger domain, a folder under the configured blogger path, or the bare application
 * URL.
 */
using System.Collections.Generic;
using Caltenix.Web;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Common;

namespace Braletro.Blog.Web
{
    public class Helper
    {
        /// <summary>
        /// 通过搜取的值返回访问某条博客的URL,目前支持3种模式：域名、独立路径（一级目录）、共享路径
        /// </summary>
        /// <param name="BlogData">需要取得访问URL的博客实体</param>
        public static string GetMyBloggerUrl(bgBlog BlogData)
        {
            return GetMyBloggerUrl(BlogData.AllowMyDomainName, BlogData.Name);
        }

        /// <summary>
        /// 通过搜取的值返回访问某条博客的URL,目前支持3种模式：域名、独立路径（一级目录）、共享路径
        /// </summary>
        public static string GetMyBloggerUrl(bool AllowMyDomainName, string Name)
        {
            string MyBloggerUrl;
            Dictionary<string, string> Config = Braletro.Common.Config.Get();
            // The subdomain form needs both a configured domain and the blog's consent; e.g. name
            // amy, domain blogs.example.org and a request on port 8080 give the scheme followed by
            // amy.blogs.example.org:8080.
            if (!string.IsNullOrEmpty(Config["BloggerDomainName"]) && AllowMyDomainName != false)
            {
                MyBloggerUrl = AppSetting.UrlScheme + Name + "." + Config["BloggerDomainName"].ToString();
                if (System.Web.HttpContext.Current.Request.Url.Port != 80)
                {
                    MyBloggerUrl = MyBloggerUrl + ":" + System.Web.HttpContext.Current.Request.Url.Port;
                }
            }
            else if (!string.IsNullOrEmpty(Config["BloggerPath"]))
            {
                MyBloggerUrl = AppSetting.AppUrl + "/" + Config["BloggerPath"] + "/" + Name;
            }
            else
            {
                // No name is added here, so every blog maps to the same application URL.
                MyBloggerUrl = AppSetting.AppUrl;
            }
            return MyBloggerUrl;
        }
    }
}
