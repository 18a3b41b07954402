/*
 * Supplies the fixed marital-status code list, codes 1 to 5 with their Chinese labels, and keeps
 * it in the shared cache when caching is on so that later calls reuse one dictionary.
 */
namespace Braletro.Public.Common.Dictionary
{
    using System;
    using System.Collections.Generic;

    using Braletro.Common;
    using Braletro.Common.Helper.Caching;

    public class Wedlock
    {
        /// <summary>
        /// The default is the last code, 5, the undisclosed option.
        /// </summary>
        public const short DefaultValue = 5;
        public const short MixValue = 1;
        public const short MaxValue = 5;
        /// <summary>
        /// 婚姻状况代码
        /// </summary>
        public enum EnumWedlock : short
        {
            保密 = 5
        }

        public static Dictionary<short, string> Get()
        {
            Dictionary<short, string> List = null;
            // A CacheLevel of zero or less skips the cache, so a new dictionary is built on every
            // call.
            if (AppSetting.CacheLevel > 0)
            {
                List = Braletro.Common.Helper.Caching.Cache<Dictionary<short, string>>.Get(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary" + "." + "Wedlock");
            }
            if (List == null)
            {
                List = new Dictionary<short, string>();
                List.Add(1, "未婚");
                List.Add(2, "已婚");
                List.Add(3, "离异");
                List.Add(4, "丧偶");
                List.Add(5, "保密");
                if (AppSetting.CacheLevel > 0)
                {
                    Braletro.Common.Helper.Caching.Cache<Dictionary<short, string>>.Insert(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary" + "." + "Wedlock", List, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            return List;
        }

        public static string GetValue(short Key)
        {
            string Value;
            Dictionary<short, string> List = Braletro.Public.Common.Dictionary.Wedlock.Get();
            // An unknown key leaves Value null, so callers get null rather than an exception.
            List.TryGetValue(Key, out Value);
            return Value;
        }
    }
}
