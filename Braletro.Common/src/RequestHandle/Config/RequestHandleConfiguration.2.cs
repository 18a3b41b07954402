/*
 * Builds the list of URL-rewrite rules for either path rewriting or domain rewriting, read from
 * Common\Config\RequestHandle.config under AppPath. A rule pattern may contain #BloggerDomainName
 * or #BloggerUrl. These are filled from the BloggerDomainName and BloggerPath entries in Config
 * and from AppUrl before the rule is kept. The finished list is cached with a dependency on the
 * rules file. Its key includes both filled-in values, so changing those settings selects a new
 * entry instead of reusing the old list.
 */
using System;
using System.Xml;

using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Common.RequestHandle.Config
{
    /// <summary>
    /// 应用请求处理配置
    /// </summary>
    [Serializable]
    public class RequestHandleConfiguration
    {
        /// <summary>
        /// 获取请求处理配置
        /// </summary>
        public static RequestHandleRulesCollection GetConfig(bool IsDomainRewrite)
        {
            RequestHandleRulesCollection RulesCollection;

            string CacheNameKey;
            string SelectNodesKey;

            //按目录重写
            if (IsDomainRewrite == false)
            {
                CacheNameKey = "Braletro_RequestHandleConfig_PathRewrite";
                SelectNodesKey = "PathRewrite";
            }
            //域名重写
            else
            {
                CacheNameKey = "Braletro_RequestHandleConfig_DomainRewrite";
                SelectNodesKey = "DomainRewrite";
            }

            //请求处理用到的两个常用参数
            string BloggerDomainName = Braletro.Common.Config.Get("BloggerDomainName");
            string BloggerUrl;

            // BloggerUrl is AppUrl with the scheme prefix removed, plus /BloggerPath when that
            // setting is non-empty. For a BloggerPath of blog, it becomes the host and application
            // path followed by /blog.
            if (!string.IsNullOrEmpty(Braletro.Common.Config.Get("BloggerPath")))
                BloggerUrl = AppSetting.AppUrl.Replace(AppSetting.UrlScheme, string.Empty) + "/" + Braletro.Common.Config.Get("BloggerPath");
            else
                BloggerUrl = AppSetting.AppUrl.Replace(AppSetting.UrlScheme, string.Empty);

            CacheNameKey = CacheNameKey + "_" + BloggerDomainName + "_" + BloggerUrl;

            if (Cache<RequestHandleRulesCollection>.Get(CacheNameKey) == null)
            {
                RulesCollection = new RequestHandleRulesCollection();

                //实例化请求处理规则
                RequestHandleRules RequestHandleRule;

                //规则配置文件路径
                string ConfigFile = AppSetting.AppPath + "\\Common\\Config\\RequestHandle.config";

                XmlDocument XDoc = new XmlDocument();
                // The rules file must exist. A load failure propagates to the caller and nothing
                // is cached.
                XDoc.Load(ConfigFile);

                //规则节点集
                XmlNodeList XRemote = XDoc.SelectNodes("//RequestHandleConfig//" + SelectNodesKey + "//Rule");

                for (int i = 0; i < XRemote.Count; i++)
                {
                    RequestHandleRule = new RequestHandleRules();

                    // Every Rule element needs both LookFor and SendTo children. A missing child
                    // makes SelectSingleNode return null, and reading InnerText then throws.
                    RequestHandleRule.LookFor = XRemote[i].SelectSingleNode("LookFor").InnerText;
                    RequestHandleRule.SendTo = XRemote[i].SelectSingleNode("SendTo").InnerText;

                    // The checks are exclusive. A pattern holding #BloggerDomainName is filled
                    // only with the domain name, and it is dropped entirely when that setting is
                    // empty, even if it also holds #BloggerUrl.
                    if (RequestHandleRule.LookFor.IndexOf("#BloggerDomainName") > -1)
                    {
                        //删除空规则
                        if (!string.IsNullOrEmpty(BloggerDomainName))
                        {
                            RequestHandleRule.LookFor = RequestHandleRule.LookFor.Replace("#BloggerDomainName", BloggerDomainName);
                            RulesCollection.Add(RequestHandleRule);

                        }
                    }
                    else if (RequestHandleRule.LookFor.IndexOf("#BloggerUrl") > -1)
                    {
                        // An empty BloggerUrl removes the placeholder together with the slash
                        // after it, so #BloggerUrl/x becomes x rather than /x. The rule is kept
                        // either way.
                        if (string.IsNullOrEmpty(BloggerUrl))
                        {
                            RequestHandleRule.LookFor = RequestHandleRule.LookFor.Replace("#BloggerUrl/", string.Empty);
                        }
                        else
                        {
                            RequestHandleRule.LookFor = RequestHandleRule.LookFor.Replace("#BloggerUrl", BloggerUrl);
                        }
                        RulesCollection.Add(RequestHandleRule);
                    }
                    else
                    {
                        RulesCollection.Add(RequestHandleRule);
                    }
                }
                //把请求处理规则放入缓存
                Cache<RequestHandleRulesCollection>.Insert(CacheNameKey, RulesCollection, new Cache.CacheDependency(ConfigFile), Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, null);
            }
            else
            {
                RulesCollection = Cache<RequestHandleRulesCollection>.Get(CacheNameKey);
            }

            return RulesCollection;
        }

    }
}
