/*
 * Keeps each place entity in the cache under two keys, one built from its ID and one from its
 * Page, so that it can be loaded either way. Insert writes both entries, Update moves the Page
 * entry when the page changes, and Delete removes both. Update and Delete find the old Page key
 * through the ID entry.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.DataAccess;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Common.Exception;
using Entity = Braletro.Public.Entity;
namespace Braletro.Public.Cache
{
	//----------------------------------------------------------------
	// 这是对Entity类wpPlace的封装,采用统一的方式调用缓存,
	// 并且确保与其它地方的数据保持相同的版本。
	//----------------------------------------------------------------
	public class wpPlace
	{
		/// <summary>
		/// 读入实体类
		/// </summary>
		/// <param name="PlaceID"></param>
		/// <returns></returns>
		public static Entity.wpPlace Load(int PlaceID)
		{
		    // The key must match the one built in Insert and Update. For example, with CacheName
		    // "X" and PlaceID 5 the key is "X_wpPlace_Entity_ID_5".
		    return Cache<Entity.wpPlace>.Get(AppSetting.CacheName + "_wpPlace_Entity_ID_" + PlaceID.ToString());
	    }

		/// <summary>
		/// 读入实体类
		/// </summary>
		/// <param name="Page"></param>
		/// <returns></returns>
		public static Entity.wpPlace Load(String Page)
		{
		    // This reads the second entry that Insert and Update store for the same entity.
		    return Cache<Entity.wpPlace>.Get(AppSetting.CacheName + "_wpPlace_Entity_Page_" + Page);
	    }
		/// <summary>
		/// 插入新实体类
		/// </summary>
		/// <param name="Entity">实体类</param>
		public static void Insert(Entity.wpPlace Entity)
		{
			// Nothing is cached when CacheLevel is zero or below, or when there is no entity.
			if (AppSetting.CacheLevel > 0 && Entity != null)
			{
				// 缓存键字符串
				string CacheKey;
		    	CacheKey = AppSetting.CacheName + "_wpPlace_Entity_ID_" + Entity.ID.ToString();
				Cache<Entity.wpPlace>.Insert(CacheKey, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);

				// The same object is stored again under its Page. Both entries get the same
				// timeout and priority.
				CacheKey = AppSetting.CacheName + "_wpPlace_Entity_Page_" + Entity.Page;
				Cache<Entity.wpPlace>.Insert(CacheKey, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
			}
		}

		/// <summary>
		/// 更新实体类
		/// </summary>
		/// <param name="Entity">实体类</param>
		public static void Update(Entity.wpPlace Entity)
		{
			if (AppSetting.CacheLevel > 0)
			{
				// 缓存键字符串
				string CacheKey;
		    	CacheKey = AppSetting.CacheName + "_wpPlace_Entity_ID_" + Entity.ID.ToString();
				// The old copy is read before it is overwritten because its Page may differ from
				// the new one. Otherwise the stale Page key would still return this entity.
				Entity.wpPlace Old = Cache<Entity.wpPlace>.Get(CacheKey);
				if (Old != null)
					Cache<Entity.wpPlace>.Delete(AppSetting.CacheName + "_wpPlace_Entity_Page_" + Old.Page);
				Cache<Entity.wpPlace>.Update(CacheKey, Entity);

				CacheKey = AppSetting.CacheName + "_wpPlace_Entity_Page_" + Entity.Page;
				Cache<Entity.wpPlace>.Insert(CacheKey, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
			}
		}

		/// <summary>
		/// 删除实体类的缓存
		/// </summary>
		/// <param name="PlaceID"></param>
		public static void Delete(int PlaceID)
		{
		    // 缓存键字符串
		    string CacheKey;
		    	CacheKey = AppSetting.CacheName + "_wpPlace_Entity_ID_" + PlaceID.ToString();
	    	// The Page key can only be found through the ID entry, so it is read before the ID key
	    	// is deleted.
	    	Entity.wpPlace Old = Cache<Entity.wpPlace>.Get(CacheKey);
	    	if (Old != null)
	    		Cache<Entity.wpPlace>.Delete(AppSetting.CacheName + "_wpPlace_Entity_Page_" + Old.Page);
	    	Cache<Entity.wpPlace>.Delete(CacheKey);
		}
	}
}
