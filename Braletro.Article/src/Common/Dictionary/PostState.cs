/*
 * Supplies the map from publication-state code to display label. It takes the map from the cache
 * when caching is on; otherwise it builds the map and, at a higher cache level, stores it.
 */
using System;
using System.Collections.Generic;
using Braletro.Common;
using Braletro.Common.SchemaProvider;

namespace Braletro.Article.Common.Dictionary
{
    #region PostState 发表状态
    public class PostState
    {
        /// <summary>
        /// DefaultValue 1 and MaxValue 5 are the lowest and highest keys in the map below.
        /// </summary>
        public const int DefaultValue = 1;
        public const int MixValue = 1;
        public const int MaxValue = 5;
        public static Dictionary<int, string> Get()
        {
            Dictionary<int, string> Result = null;

            //缓存中获取
            if (AppSetting.CacheLevel > CacheCommonLevel.NoCaching)
                Result = Braletro.Common.Helper.Caching.Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.PostState");

            //判断是否为空
            if (Result == null)
            {
                //实例化
                Result = new Dictionary<int, string>();

                // Keys are 1, 2, 3 and 5, with no 4, so reading key 4 through the indexer throws
                // KeyNotFoundException.
                Result.Add(1, "公开发表");
                Result.Add(2, "会员可见");
                Result.Add(3, "私人日志");
                Result.Add(5, "草稿日志");

                //保存至缓存
                if (AppSetting.CacheLevel > CacheCommonLevel.ServerCaching)
                    Braletro.Common.Helper.Caching.Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.PostState", Result, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.BelowNormal);
            }

            return Result;
        }
    }
    #endregion
}
