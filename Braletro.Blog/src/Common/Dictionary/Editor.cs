/*
 * Builds the editor option list, mapping a display label to the value that DefaultValue matches,
 * and reuses a cached copy when CacheLevel is above 0. A newly built list is stored back only when
 * CacheLevel exceeds 1, so at level 1 the cache is read here but never filled.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Common.Dictionary
{
    public class Editor
    {
        public const string DefaultValue = "FCKeditor";
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dict = null;
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                Dict = Cache<Dictionary<string, string>>.Get(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Editor");
            }
            if (Dict == null)
            {
                Dict = new Dictionary<string, string>();
                Dict.Add("FCKeditor2.0", "FCKeditor");
                if (Braletro.Common.AppSetting.CacheLevel > 1)
                {
                    Cache<Dictionary<string, string>>.Insert(Braletro.Common.AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Editor", Dict, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            return Dict;
        }
    }
}
