/*
 * Provides the album view-permission codes with their display labels, plus the default and bound
 * values. The label list is cached when the cache level allows.
 */
using System;
using System.Collections.Generic;
using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Album.Common.Dictionary
{
    /// <summary>
    /// 相册查看权限
    /// </summary>
    public class AlbumViewStatus
    {
        /// <summary>
        /// 默认值
        /// </summary>
        public const int DefaultValue = 2;
        /// <summary>
        /// 最小值
        /// </summary>
        public const int MixValue = 1;
        /// <summary>
        /// 最大值
        /// </summary>
        public const int MaxValue = 5;

        /// <summary>
        /// 取得状态列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> Get()
        {
            Dictionary<int, string> d = null;
            // Reading from the cache needs a CacheLevel above 0, but writing below needs a level
            // above 1. At level 1 the list is therefore rebuilt on every call.
            if (AppSetting.CacheLevel > 0)
            {
                d = Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.AlbumState");
            }
            if (d == null)
            {
                // Built fresh on a miss. Key 4 has no entry even though MaxValue is 5, and
                // DefaultValue 2 matches an existing key.
                d = new Dictionary<int, string>();
                d.Add(1, "密码保护");
                d.Add(2, "公开可见");
                d.Add(3, "会员可见");
                d.Add(5, "私人相册");

                if (AppSetting.CacheLevel > 1)
                {
                    // Stored for AppSetting.CacheTimeOut seconds under a fixed key prefixed with
                    // CacheName.
                    Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.AlbumState", d,
                        TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
                }
            }
            return d;
        }
    }
}
