/*
 * Supplies the sort choices as a map from field key to display label. It reuses the cached copy
 * when caching is on and builds and stores a new map when none is found.
 */
using System;
using System.Collections.Generic;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
namespace Braletro.Blog.Plugins.RenteVex.Common.Dictionary
{
	public class SortOrder
	{
		public static Dictionary<string, string> Get()
		{
			Dictionary<string, string> result = null;
			if (AppSetting.CacheLevel > 0)
			{
				result = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder");
			}
			// The map is built fresh on every call when CacheLevel is 0, and also when the cached
			// entry is missing or has expired.
			if (result == null)
			{
				result = new Dictionary<string, string>();
				// The empty key stands for the default order.
				result.Add("", "默认");
				result.Add("Rating", "评级");
				result.Add("AddTime", "添加时间");
				result.Add("UpdateTime", "更新时间");
				if (AppSetting.CacheLevel > 0)
				{
					Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder", result, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
				}
			}
			return result;
		}
	}
}
