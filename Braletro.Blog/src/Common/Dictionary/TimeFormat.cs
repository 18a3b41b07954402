/*
 * Builds the time-format option list: each key is a sample rendering and each value is the .NET
 * format string, which DefaultValue matches. A cached copy is read when CacheLevel exceeds 0, and
 * a newly built list is stored only when CacheLevel exceeds 1.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Common.Dictionary
{
    public class TimeFormat
    {
        public const string DefaultValue = "HH:mm:ss";
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dict = null;
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                Dict = Cache<Dictionary<string, string>>.Get(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.TimeFormat");
            }
            if (Dict == null)
            {
                Dict = new Dictionary<string, string>();
																// The key shows what the format produces, for
																// example 14:07:20 for HH:mm:ss.
																Dict.Add("14:07:20", "HH:mm:ss");

                if (Braletro.Common.AppSetting.CacheLevel > 1)
                {
                    Cache<Dictionary<string, string>>.Insert(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.TimeFormat", Dict, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            return Dict;
        }
    }
}
