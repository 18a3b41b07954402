/*
 * Builds the language option list, mapping display labels to language codes, and DefaultValue
 * matches the first code. A cached copy is read when CacheLevel exceeds 0, and a newly built list
 * is stored only when CacheLevel exceeds 1.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Common.Dictionary
{
    public class Lang
    {
        public const string DefaultValue = "zh-cn";
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dict = null;
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                Dict = Cache<Dictionary<string, string>>.Get(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Lang");
            }
            if (Dict == null)
            {
                Dict = new Dictionary<string, string>();
																																			// Keys are the labels shown in the list; values are
																																			// the codes compared with DefaultValue.
																																			Dict.Add("中文", "zh-cn");
Dict.Add("英文", "en-us");
                if (Braletro.Common.AppSetting.CacheLevel > 1)
                {
                    Cache<Dictionary<string, string>>.Insert(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Lang", Dict, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            return Dict;
        }
    }
}
