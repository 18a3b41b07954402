/*
 * Returns the font names listed in Fonts.config under the application path. It reads them from the
 * cache when caching is enabled and otherwise parses the file on every call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Web;
using Braletro.Common.Helper.Caching;
using Braletro.Common.RequestHandle.Config;

namespace Braletro.Common.Dictionary
{
    public class Fonts
    {
        /// <summary>
        /// 获取数据字典.
        /// </summary>
        /// <returns></returns>
        public static IList<string> Get()
        {
            IList<string> list = null;

            if (AppSetting.CacheLevel > 0)
            {
                // A CacheLevel of zero or below skips the cache both for reading and for storing,
                // so the file is read each time.
                list = Cache<IList<string>>.Get(AppSetting.CacheName + "Fonts");
            }


            if (null == list)
            {
                string configFile = AppSetting.AppPath + "\\Common\\Config\\Fonts.config";
                list = new List<string>();
                XmlDocument myXmlDocument = new XmlDocument();
                myXmlDocument.XmlResolver = null;
                myXmlDocument.Load(configFile);
                // Every child of the root Fonts element must carry a name attribute; a comment
                // node or an element without one makes this loop throw.
                foreach (XmlNode node in myXmlDocument.SelectSingleNode("/Fonts").ChildNodes)
                {
                    list.Add(node.Attributes["name"].Value);
                }

                if (AppSetting.CacheLevel > 0)
                {
                    // The list is stored with a dependency on the config file and a span of
                    // CacheTimeOut seconds, under the same key read above.
                    Cache<IList<string>>.Insert(AppSetting.CacheName+"Fonts", list, new Braletro.Common.Helper.Caching.Cache.CacheDependency(configFile), Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.NotRemovable, null);
                }

            }
            return list;

        }

    }
}
