/*
 * Supplies the fixed code-to-label table for marital status, with codes 1 to 5 and 5 as the
 * default. Get builds the table and, when caching is enabled, keeps it in the application cache.
 * GetValue reads one label from that table.
 */
using System;
using System.Collections.Generic;

namespace Braletro.Public.Common.Dictionary
{
    /// <summary>
    /// 结婚情况
    /// </summary>
    public class Wedlock
    {
        /// <summary>
        /// 保密
        /// </summary>
        public const short DefaultValue = 5;
        /// <summary>
        /// 未婚
        /// </summary>
        public const short MixValue = 1;
        /// <summary>
        /// 保密
        /// </summary>
        public const short MaxValue = 5;

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public static Dictionary<short, string> Get()
        {
            Dictionary<short, string> dic = null;
            // A CacheLevel of zero or below skips the cache entirely, so every call rebuilds the
            // table. A null from the cache lookup also leads to the rebuild below.
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                dic = Braletro.Common.Helper.Caching.Cache<Dictionary<short, string>>.Get(Braletro.Common.AppSetting.CacheName + "_Braletro.Common.Dictionary.Wedlock");
            }
            if (dic == null)
            {

                dic = new Dictionary<short, string>();

                dic.Add((short)1, "未婚");
                dic.Add((short)2, "已婚");
                dic.Add((short)3, "离异");
                dic.Add((short)4, "丧偶");
                dic.Add((short)5, "保密");
                if (Braletro.Common.AppSetting.CacheLevel > 0)
                {
                    // The entry expires after CacheTimeOut seconds. When it expires, the next call
                    // rebuilds and re-inserts it.
                    Braletro.Common.Helper.Caching.Cache<Dictionary<short, string>>.Insert(Braletro.Common.AppSetting.CacheName + "_Braletro.Common.Dictionary.Wedlock", dic, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.High);
                }
            }
            return dic;
        }


        /// <summary>
        /// 根据主键获取值
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static string GetValue(short Key)
        {
            string Value;
            Dictionary<short, string> a = Get();
            // TryGetValue leaves Value as null for a key outside 1 to 5. For example, GetValue(0)
            // returns null rather than throwing.
            a.TryGetValue(Key,out Value);
            return Value;
        }


    }
}
