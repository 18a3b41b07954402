/*
 * Supplies the rating choices 0 to 9, where 0 has its own label and 1 to 9 show their digits. The
 * dictionary is read from the ASP.NET cache when AppSetting.CacheLevel is above zero, and it is
 * rebuilt and cached on a miss.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;

namespace Braletro.Common.Dictionary
{
    public class Rating
    {
        public const int DefaultValue = 0;
        public const short MixValue = 0;
        public const short MaxValue = 9;
        public static Dictionary<int, string> Get()
        {
            Dictionary<int, string> _Dictionary = null;
            if (AppSetting.CacheLevel > 0)
            {
                _Dictionary = Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_Braletro.Common.Dictionary.Rating");
            }
            if (_Dictionary == null)
            {
                _Dictionary = new Dictionary<int, string>();
                _Dictionary.Add(0, "不评级");
                _Dictionary.Add(1, "1");
                _Dictionary.Add(2, "2");
                _Dictionary.Add(3, "3");
                _Dictionary.Add(4, "4");
                _Dictionary.Add(5, "5");
                _Dictionary.Add(6, "6");
                _Dictionary.Add(7, "7");
                _Dictionary.Add(8, "8");
                _Dictionary.Add(9, "9");
                if (AppSetting.CacheLevel > 0)
                {
                    // Cached with a sliding expiry of CacheTimeOut seconds; callers share the
                    // cached instance, so changes made to it are seen by later callers until it
                    // expires.
                    Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_Braletro.Common.Dictionary.Rating", _Dictionary, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            return _Dictionary;
        }
    }
}
