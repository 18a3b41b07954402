/*
 * Supplies the sort choices for link lists as a map from a bgLink property name to its display
 * label. The map is built on first use and kept in the cache when AppSetting.CacheLevel is above
 * 0; otherwise it is rebuilt on every call. The non-empty keys are the values a category's
 * SortOrder can take, because Link.QueryBuild orders by "bgLink." plus that name.
 */
using System;
using System.Collections.Generic;

using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Plugins.RenteVex.Common.Dictionary
{
    public class SortOrder
    {
        /// <summary>
        /// 获取字典表
        /// </summary>
        /// <returns>Dictionary</returns>
        public static Dictionary<string, string> Get()
        {
            #region 缓存-获取数据
            Dictionary<string, string> Dic = null;
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                // The key is CacheName plus the full type name of SortOrder, read through
                // reflection. The insert below builds the same key, so a cached map is found again
                // on the next call.
                Dic = Braletro.Common.Helper.Caching.Cache<Dictionary<string, string>>.Get(Braletro.Common.AppSetting.CacheName + "_" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString());
            }
            #endregion

            if (Dic == null)
            {
                Dic = new Dictionary<string, string>();

                #region 常规值
				Dic.Add("", "默认");
				
				// These keys must stay exact bgLink property names, or the ORDER BY built from
				// them will name a property that does not exist.
				Dic.Add("Rating", "评级");
				Dic.Add("AddTime", "添加时间");
				Dic.Add("UpdateTime", "更新时间");
                #endregion
    
                #region 缓存-写入数据
                if (Braletro.Common.AppSetting.CacheLevel > 0)
                {
                    Braletro.Common.Helper.Caching.Cache<Dictionary<string, string>>.Insert(
                        Braletro.Common.AppSetting.CacheName + "_" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString(), Dic,
                        TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut),
                        CacheItemPriority.Normal);
                }
                #endregion
            }
            
            #region 返回数据
            return Dic;
            #endregion
    	}
    }
}
