/*
 * Supplies the date formats a blog can choose from, mapping a sample rendering of one date to the
 * .NET pattern that produces it. The table is read from the shared cache when CacheLevel is above
 * 0 and built on a miss. A freshly built table is stored back only when CacheLevel is above 1.
 */
using System;
using System.Collections.Generic;

namespace Braletro.Blog.Common.Dictionary
{
    /// <summary>
    /// DateFormat 日期格式
    /// </summary>
    public class DateFormat
    {
        public const string DefaultValue = "yyyy-MM-dd";

        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> d = null;
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                d = Braletro.Common.Helper.Caching.Cache<Dictionary<string, string>>.Get(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.DateFormat");
            }
            if (d == null)
            {
                d = new Dictionary<string, string>();
                d.Add("1984/19/06", "yyyy/dd/MM");
                d.Add("1984-06-19", DefaultValue);
                // At CacheLevel 1 the table is read from the cache but never written, so it is
                // rebuilt on every call.
                if (Braletro.Common.AppSetting.CacheLevel > 1)
                {
                    Braletro.Common.Helper.Caching.Cache<Dictionary<string, string>>.Insert(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.DateFormat", d, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.Normal);
                }
            }
            return d;
        }
    }
}
