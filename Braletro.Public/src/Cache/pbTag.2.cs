/*
 * Caches tag entities under an ID key and a Name key, both with the AppSetting.CacheName prefix.
 * Insert and Update write only when AppSetting.CacheLevel is above 1.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	//标签Cache
	public class pbTag
	{
		/// <summary>
		/// 按 ID 查询指定记录
		/// </summary>
		public static Entity.pbTag Load(int TagID)
		{
			Entity.pbTag Entity = Cache<Entity.pbTag>.Get(AppSetting.CacheName+"_pbTag_Entity_ID_"+TagID);						//提取缓存对象
			return Entity;
		}

		/// <summary>
		/// 按 Name 加载数据
		/// </summary>
		public static Entity.pbTag  Load(string Name)
		{
			return Cache<Entity.pbTag>.Get(AppSetting.CacheName+"_pbTag_Entity_Name_"+Name);
		}

		/// <summary>
		/// 插入缓存
		/// </summary>
		public static void Insert(Entity.pbTag Entity)
		{
			if (AppSetting.CacheLevel>1)
			{
				// A null entity is skipped, since its ID and Name would otherwise be read to build
				// the keys.
				if(Entity!=null)
				{
					Cache<Entity.pbTag>.Insert(AppSetting.CacheName+"_pbTag_Entity_ID_"+Entity.ID,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
					Cache<Entity.pbTag>.Insert(AppSetting.CacheName+"_pbTag_Entity_Name_"+Entity.Name,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
				}
			}
		}

		/// <summary>
		/// 修改缓存
		/// </summary>
		public static void Update(Entity.pbTag Entity)
		{
			if (AppSetting.CacheLevel>1)
			{
				// Refreshes only the ID key, and the Name key is not written here.
				Cache<Entity.pbTag>.Update(AppSetting.CacheName+"_pbTag_Entity_ID_"+Entity.ID,Entity);
			}
		}

		/// <summary>
		/// 删除缓存
		/// </summary>
		public static void Delete(int TagID)
		{
			// Only the ID key is removed, and the Name key is not touched.
			Cache<Entity.pbTag>.Delete(AppSetting.CacheName+"_pbTag_Entity_ID_"+TagID);
		}
	}
}
