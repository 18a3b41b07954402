/*
 * Returns a fixed two-entry dictionary of tag states, keyed 1 and 2 with their display labels. The
 * keys match the 1..2 range that pbTag declares for TagState. The result is cached under one
 * name-based key.
 */
using System;
using System.Collections.Generic;

using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.Common.Dictionary
{
    /// <summary>
    /// 标签状态数据字典
    /// </summary>
    public class TagState
    {
        /// <summary>
        /// Instance field, so it needs a TagState object even though Get is static; its value 1 is
        /// the first dictionary key.
        /// </summary>
        public short DefaultValue = 1;

        /// <summary>
        /// 返回字典结果集
        /// </summary>
        /// <returns></returns>
        public static Dictionary<short, string> Get()
        {
            Dictionary<short, string> Result = null;
            // The cache is read when CacheLevel is above 0 but written only above 1, so at level 1
            // the dictionary is rebuilt on every call.
            if (AppSetting.CacheLevel > 0)
            {
                Result = Cache<Dictionary<short, string>>.Get(AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.TagState");
            }
            if (Result == null)
            {
                Result = new Dictionary<short, string>();
                Result.Add(1, "正常");
                Result.Add(2, "禁用");
                if (AppSetting.CacheLevel > 1)
                {
                    Cache<Dictionary<short, string>>.Insert(
                       AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.TagState",
                        Result,
                        TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
                        CacheItemPriority.High);
                }
            }
            return Result;
        }
    }
}
