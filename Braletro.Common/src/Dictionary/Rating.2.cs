/*
 * Supplies the rating scale as a dictionary from level to label. When caching is enabled it is
 * read from, or stored in, the shared cache in the same way as the other dictionary classes.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;
namespace Braletro.Common.Dictionary
{
    /// <summary>
    /// 词典:评价等级
    /// </summary>
    public class Rating
    {
        /// <summary>
        /// 默认值
        /// </summary>
        public const int DefaultValue = 0;

        /// <summary>
        /// 限制最小值
        /// </summary>
        public const short MixValue = 0;
        /// <summary>
        /// 限制最大值
        /// </summary>
        public const short MaxValue = 9;

        /// <summary>
        /// 取得词典列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> Get()
        {
            Dictionary<int, string> oResult = null;
            // The cache is consulted only when CacheLevel is positive; a miss, or a cached object
            // of another type, returns null and falls through to rebuilding.
            if (AppSetting.CacheLevel > 0)
            {
                //取得词典列表
                oResult = Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary.Rating");
            }
            if (oResult == null)
            {
                oResult = new Dictionary<int, string>();
                // Keys run from 0 to 9, matching the MixValue and MaxValue limits; 0, the
                // DefaultValue, is labelled 不评级 (not rated), and 1 to 9 are labelled with their
                // own digit.
                oResult.Add(0, "不评级");
                oResult.Add(1, "1");
                oResult.Add(2, "2");
                oResult.Add(3, "3");
                oResult.Add(4, "4");
                oResult.Add(5, "5");
                oResult.Add(6, "6");
                oResult.Add(7, "7");
                oResult.Add(8, "8");
                oResult.Add(9, "9");
                if (AppSetting.CacheLevel > 0)
                {
                    //加入到缓存
                    Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary.Rating"
                            , oResult
                            , TimeSpan.FromSeconds(AppSetting.CacheTimeOut)
                            , CacheItemPriority.NotRemovable);
                }
            }
            return oResult;
        }
    }
}
