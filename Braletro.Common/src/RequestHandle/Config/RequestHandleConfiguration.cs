/*
 * Loads URL rewrite rules from Common\Config\RequestHandle.config, taking either the domain set or
 * the path set, and fills placeholders in each LookFor pattern from the site settings. The
 * resulting list is cached per rule set, blogger domain and blogger URL, with no timeout and a
 * dependency on that file, so edits to the file reload the rules. RequestHandleRules is one
 * LookFor/SendTo pair and RequestHandleRulesCollection is the list of them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Xml;
using Braletro.Common.Helper.Caching;
using System.Collections.Generic;
using Caltenix.IO;

namespace Braletro.Common.RequestHandle.Config
{
    /// <summary>
    /// URL映射配置类
    /// </summary>
    [Serializable]
    public class RequestHandleConfiguration
    {
        /// <summary>
        /// 获取静态化规则配置类
        /// </summary>
        /// <param name="IsDomainRewrite">是否是域名的映射规则</param>
        /// <returns>返回的静态化规则配置类</returns>
        public static RequestHandleRulesCollection GetConfig(bool IsDomainRewrite)
        {
            RequestHandleRulesCollection RulesCollection;
            string CacheName;
            string RootNodeName;
            string BloggerDomainName = Braletro.Common.Config.Get("BloggerDomainName");
            string BloggerUrl;
            if (!string.IsNullOrEmpty(Braletro.Common.Config.Get("BloggerPath")))
            {
                BloggerUrl = AppSetting.AppUrl.Replace(AppSetting.UrlScheme, string.Empty) + "/" + Braletro.Common.Config.Get("BloggerPath");
            }
            else
            {
                BloggerUrl = AppSetting.AppUrl.Replace(AppSetting.UrlScheme, string.Empty);
            }
            if (IsDomainRewrite)
            {
                CacheName = "Braletro_RequestHandleConfig_DomainRewrite";
                RootNodeName = "DomainRewrite";
            }
            else
            {
                CacheName = "Braletro_RequestHandleConfig_PathRewrite";
                RootNodeName = "PathRewrite";
            }

            // Both placeholder values are part of the cache name, so changing either setting
            // creates a new entry instead of reusing rules built with the old values.
            CacheName = CacheName + "_" + BloggerDomainName + "_" + BloggerUrl;

            // Unlike Config, this cache is used whatever the CacheLevel is.
            RulesCollection = Cache<RequestHandleRulesCollection>.Get(CacheName);
            if (RulesCollection == null)
            {
                RulesCollection = new RequestHandleRulesCollection();

                string filename = AppSetting.AppPath + "\\Common\\Config\\RequestHandle.config";
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(filename);
                // The // steps match Rule elements at any depth below the chosen section, in
                // document order, and the rules are kept in that order.
                XmlNodeList xmlnodelist = xmldoc.SelectNodes("//RequestHandleConfig//" + RootNodeName + "//Rule");

                for (int i = 0; i < xmlnodelist.Count; i++)
                {
                    RequestHandleRules t = new RequestHandleRules();
                    // Each Rule needs LookFor and SendTo child elements, and a missing one throws.
                    t.LookFor = xmlnodelist[i].SelectSingleNode("LookFor").InnerText;
                    t.SendTo = xmlnodelist[i].SelectSingleNode("SendTo").InnerText;

                    // Only the first placeholder found is handled, so a pattern with both keeps
                    // #BloggerUrl unreplaced. Rules that need a blogger domain are dropped when
                    // none is configured.
                    if (t.LookFor.IndexOf("#BloggerDomainName") > -1)
                    {
                        if (!string.IsNullOrEmpty(BloggerDomainName))
                        {
                            t.LookFor = t.LookFor.Replace("#BloggerDomainName", BloggerDomainName);
                            RulesCollection.Add(t);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (t.LookFor.IndexOf("#BloggerUrl") > -1)
                    {
                        if (string.IsNullOrEmpty(BloggerUrl))
                        {
                            // With no blogger URL the placeholder and its following slash are
                            // removed, so #BloggerUrl/post becomes post.
                            t.LookFor = t.LookFor.Replace("#BloggerUrl/", string.Empty);
                        }
                        else
                        {
                            t.LookFor = t.LookFor.Replace("#BloggerUrl", BloggerUrl);
                        }
                        RulesCollection.Add(t);
                    }
                    else
                        RulesCollection.Add(t);
                }
                // NotRemovable with no expiration keeps the rules until the file changes.
                Cache<RequestHandleRulesCollection>.Insert(CacheName, RulesCollection, new Braletro.Common.Helper.Caching.Cache.CacheDependency(filename), Helper.Caching.Cache.NoAbsoluteExpiration, Helper.Caching.Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, null);
            }
            return RulesCollection;
        }
    }

    /// <summary>
    /// URL映射规则
    /// </summary>
    public class RequestHandleRules
    {
        string _LookFor;

        /// <summary>
        /// 匹配规则
        /// </summary>
        public string LookFor
        {
            get { return _LookFor; }
            set { _LookFor = value; }
        }

        string _SendTo;

        /// <summary>
        /// 规则名
        /// </summary>
        public string SendTo
        {
            get { return _SendTo; }
            set { _SendTo = value; }
        }
    }

    /// <summary>
    /// 映射规则列表
    /// </summary>
    [Serializable]
    public class RequestHandleRulesCollection : System.Collections.Generic.List<RequestHandleRules>
    {

    }
}
