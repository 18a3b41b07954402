/*
 * Provides the photo visibility states as a map from numeric code to display label, with the
 * default code and the allowed range. Get reads a shared cache first, builds the map on a miss,
 * and writes it back only at a higher cache level.
 */
using System;
using Braletro.Common;

namespace Braletro.Album.Common.Dictionary
{
    /// <summary>
    /// 相片可见状态数据层
    /// </summary>
    public class PhotoViewStatus
    {
        /// <summary>
        /// 默认值
        /// <一般用在编辑页面的默认值上>
        /// </summary>
        public const int DefaultValue = 2;

        /// <summary>
        /// 可见性状态值下限
        /// </summary>
        public const int MixValue = 1;

        /// <summary>
        /// 可见性状态值上限
        /// </summary>
        public const int MaxValue = 5;

        /// <summary>
        /// 获取所有列表
        /// </summary>
        /// <returns>当前列表</returns>
        public static System.Collections.Generic.Dictionary<int, string> Get()
        {
            System.Collections.Generic.Dictionary<int, string> allStates = null;
            // Level 1 reads from the cache but never writes to it, so at that level a fresh map is
            // built on each call unless the entry was stored elsewhere.
            if (AppSetting.CacheLevel > 0)
            {
                allStates = Braletro.Common.Helper.Caching.Cache<System.Collections.Generic.Dictionary<int, string>>.Get(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.PhotoState");
            }

            if (allStates == null)
            {
                allStates = new System.Collections.Generic.Dictionary<int, string>();

                //编辑时的相片可见状态
                allStates.Add(1, "密码保护");
                allStates.Add(2, "公开可见");//默认值
                allStates.Add(3, "会员可见");
                // Code 4 is not listed although it lies between MixValue and MaxValue, so a value
                // that passes a range check may have no label here.
                allStates.Add(5, "私人相片");

                if (AppSetting.CacheLevel > 1)
                {
                    Braletro.Common.Helper.Caching.Cache<System.Collections.Generic.Dictionary<int, string>>.Insert(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.PhotoState", allStates, System.TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.NotRemovable);
                }
            }
            return allStates;
        }
    }
}
