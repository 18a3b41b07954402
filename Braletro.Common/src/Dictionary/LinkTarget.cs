/*
 * Supplies the link target choices, keyed by the HTML target attribute value and paired with a
 * display label, cached like the other option lists when AppSetting.CacheLevel is above zero.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;

namespace Braletro.Common.Dictionary
{
    public class LinkTarget
    {
        public const string DefaultValue = "";
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> _Dictionary = null;
            // With caching turned off, the dictionary is rebuilt on every call.
            if (AppSetting.CacheLevel > 0)
            {
                _Dictionary = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Common.Dictionary.LinkTarget");
            }
            if (_Dictionary == null)
            {
                _Dictionary = new Dictionary<string, string>();
                // DefaultValue matches this first key, so a default selection maps to the first
                // entry.
                _Dictionary.Add("", "无");
                _Dictionary.Add("_blank", "新窗口");
                _Dictionary.Add("_top", "_top");
                if (AppSetting.CacheLevel > 0)
                {
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Common.Dictionary.LinkTarget", _Dictionary, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            return _Dictionary;
        }
    }
}
