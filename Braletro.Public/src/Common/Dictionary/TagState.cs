/*
 * Supplies the fixed lookup of tag states, which maps Int16 codes to display labels; the lookup is
 * either built fresh or read from the shared cache.
 */
using System;
using System.Web;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;
namespace Braletro.Public.Common.Dictionary
{
	/// <summary>
	/// 标签栏目状态
	/// </summary>
	public class TagState
	{
		/// <summary>
		/// 默认值
		/// </summary>
		public Int16 DefaultValue =1;

		/// <summary>
		/// 获取全部项目
		/// </summary>
		public static Dictionary<Int16, string> Get()
		{
			Dictionary<Int16, string> l_Dictionary = null;


            // The cache is read when CacheLevel is above 0 but written only when it is above 1, so
            // at level 1 the dictionary is rebuilt on every call.
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                l_Dictionary = Braletro.Common.Helper.Caching.Cache<Dictionary<Int16, string>>.Get(Braletro.Common.AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.TagState");
            }
			if (l_Dictionary == null)
			{
				l_Dictionary = new Dictionary<Int16, string>();
				// Keys 1 and 2 are the only entries in the lookup.
				l_Dictionary.Add(1, "正常");
				l_Dictionary.Add(2, "禁用");

                if (Braletro.Common.AppSetting.CacheLevel > 1)
                {
                    Braletro.Common.Helper.Caching.Cache<Dictionary<Int16, string>>.Insert(Braletro.Common.AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.TagState", l_Dictionary, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.Default);
                }
			}
			return l_Dictionary;
		}
	}
}
