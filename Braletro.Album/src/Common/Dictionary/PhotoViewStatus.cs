/*
 * Builds the map from photo visibility code to display label, reusing a cached copy when the cache
 * level is above zero and rebuilding it when none is found; the rebuilt map is stored only at
 * levels above one.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;
using Braletro.Common;


namespace Braletro.Album.Common.Dictionary
{
	public class PhotoViewStatus
	{
        #region 静态定义

        public const int DefaultValue = 2;
        /// <summary>
        /// The map's codes run from 1 to 5, but 4 has no entry.
        /// </summary>
        public const int MixValue = 1;
        public const int MaxValue = 5;

        #endregion

        public static Dictionary<int, string> Get()
        {
            Dictionary<int, string> temp = null;
            if (AppSetting.CacheLevel > 0)
                temp = Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.PhotoState");
            // Null here means caching is off (level 0) or the cache missed.
            if (temp == null)
            {
                temp = new Dictionary<int, string>();
                temp.Add(1, "密码保护");
                temp.Add(2, "公开可见");
                temp.Add(3, "会员可见");
                temp.Add(5, "私人相片");
                if (AppSetting.CacheLevel > 1)
                    Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.PhotoState", temp, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
            }
            return temp;
        }

	}
}
