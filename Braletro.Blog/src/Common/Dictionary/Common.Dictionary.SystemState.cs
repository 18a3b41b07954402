/*
 * Supplies the system-state table with keys 1 to 3, whose bounds are DefaultValue, MixValue and
 * MaxValue. It reads the table from cache when CacheLevel is above zero and otherwise builds it
 * fresh.
 */
using System;
using System.Collections.Generic;

using Braletro.Common;
using Braletro.Common.Helper.Caching;


namespace Braletro.Blog.Common.Dictionary
{
	/// <summary>
	/// 系统状态
	/// </summary>
	public class SystemState
	{
		/// <summary>1 正常</summary>
        public const int DefaultValue = 1;

        /// <summary>1-正常</summary>
        public const int MixValue = 1;
        
        /// <summary>3-停用</summary>
        public const int MaxValue = 3;

		/// <summary>
		/// 字典数据，以1、3作键，以数据字典表为准。
		/// </summary>
		/// <returns>系统状态字典表数据，以1、3作键。</returns>
		public static Dictionary<int, string> Get()
		{
			Dictionary<int, string> D = null;

			if (AppSetting.CacheLevel > 0)
				D = Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.SystemState");

			// A cache miss or caching switched off both lead here, rebuilding the three fixed
			// entries.
			if (D == null)
			{
				D = new Dictionary<int, string>();
				D.Add(1, "正常");
				D.Add(2, "只读");
				D.Add(3, "停用");

				// Stored only above level 1, so at level 1 the table is looked up but never cached
				// here, and each call rebuilds it.
				if (AppSetting.CacheLevel > 1)
				    Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.SystemState",
																    D, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
			}

			return D;
		}
	}
}
