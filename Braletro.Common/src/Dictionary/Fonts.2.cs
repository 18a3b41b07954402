/*
 * Reads the list of supported font names from Common\Config\Fonts.config. When CacheLevel is above
 * zero, the list is cached with a dependency on that file so that edits to the file invalidate it.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using Braletro.Common.Helper.Caching;

namespace Braletro.Common.Dictionary
{
    /// <summary>
    /// 支持字体
    /// </summary>
    public class Fonts
    {

        /// <summary>
        /// 例子:
        /// IList&lt;string> fontlist = Braletro.Common.Dictionary.Fonts.Get();
        /// </summary>
        /// <returns></returns>
        public static IList<string> Get()
        {
            IList<string> FontsList = null;

            if (AppSetting.CacheLevel > 0)
            {
                // A null result, either from a cache miss or because caching is off, falls through
                // to reading the file.
                FontsList = Cache<IList<string>>.Get(AppSetting.CacheName + "Fonts");
            }
            if (FontsList == null)
            {

                string configFile = AppSetting.AppPath + "\\Common\\Config\\Fonts.config";
                FontsList = new List<string>();

                System.Xml.XmlDocument xDoc = new XmlDocument();
                // With no resolver, external references such as DTDs are not fetched while
                // loading.
                xDoc.XmlResolver = null;
                xDoc.Load(configFile);

                // Each child of the root Fonts element adds its name attribute, in document order.
                // A missing root element or a missing attribute raises an exception.
                foreach (XmlNode xNode in xDoc.SelectSingleNode("/Fonts").ChildNodes)
                {
                    FontsList.Add(xNode.Attributes["name"].Value);
                }

                if (AppSetting.CacheLevel > 0)
                {
                    // The cache key is CacheName + "Fonts", and the entry is marked NotRemovable;
                    // the file dependency and the sliding timeout from CacheTimeOut still apply.
                    Cache<IList<string>>.Insert(AppSetting.CacheName + "Fonts", FontsList, new Braletro.Common.Helper.Caching.Cache.CacheDependency(configFile), Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable, null);
                }
            }
            return FontsList;
        }
    }
}
