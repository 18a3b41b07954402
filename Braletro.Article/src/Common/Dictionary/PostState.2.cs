/*
 * Supplies the post state codes with their display labels as a dictionary, built in code and
 * cached when the cache level allows.
 */
using System;
using System.Collections.Generic;
using Braletro.Common;
using Caching = Braletro.Common.Helper.Caching;

namespace Braletro.Article.Common.Dictionary
{
	/// <summary>
	/// 帖子状态
	/// </summary>
	public class PostState
	{
		public const int DefaultValue = 1;
		public const int MixValue = 1;
		public const int MaxValue = 5;
        public static Dictionary<int, String> Get()
		{
			Dictionary<int, String> dic = null;
			if (AppSetting.CacheLevel > 0)
				dic = Caching.Cache<Dictionary<int, String>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.PostState");
			if (dic == null)
			{
                dic = new Dictionary<int, String>();
				dic.Add(1, "公开发表");
				dic.Add(2, "会员可见");
				dic.Add(3, "私人日志");
				// Key 4 is not defined, so the keys are 1, 2, 3 and 5, and an indexer lookup for 4
				// throws KeyNotFoundException.
				dic.Add(5, "草稿日志");
				// Reading the cache needs a level above 0 but storing needs a level above 1, so at
				// level 1 the dictionary is rebuilt on every call.
				if (AppSetting.CacheLevel > 1)
					Caching.Cache<Dictionary<int, String>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.PostState", dic, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Caching.CacheItemPriority.AboveNormal);
			}
			return dic;
		}
	}
}
