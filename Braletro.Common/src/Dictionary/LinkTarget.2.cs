/*
 * Supplies the fixed list of link target choices, keyed by the target attribute value with a
 * display label. The list is cached under a fixed key when caching is enabled.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;
namespace Braletro.Common.Dictionary
{
    /// <summary>
    /// 词典:链接目标
    /// </summary>
    public class LinkTarget
    {
        /// <summary>
        /// 默认值
        /// </summary>
        public const string DefaultValue = "";
        /// <summary>
        /// 取得词典列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> oResult = null;
            if (AppSetting.CacheLevel > 0)
            {
                //取得词典列表
                oResult = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary.LinkTarget");
            }
            if (oResult == null)
            {
                oResult = new Dictionary<string, string>();
                // The empty key matches DefaultValue and is labelled 无 (none); "_blank" is
                // labelled 新窗口 (new window).
                oResult.Add("", "无");
                oResult.Add("_blank", "新窗口");
                oResult.Add("_top", "_top");
                // Stored with only a sliding expiry of CacheTimeOut seconds and no file
                // dependency, so the entry is rebuilt only after it goes unused that long or is
                // removed.
                if (AppSetting.CacheLevel > 0)
                {
                    //加入到缓存
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary.LinkTarget"
                            , oResult
                            , TimeSpan.FromSeconds(AppSetting.CacheTimeOut)
                            , CacheItemPriority.NotRemovable);
                }
            }
            return oResult;
        }
    }
}
