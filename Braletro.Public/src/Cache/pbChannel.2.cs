/*
 * Caches channel entities under two keys, one built from the ID and one from the Name, both
 * prefixed with AppSetting.CacheName, so either Load overload finds the same object. Insert and
 * Update write only when AppSetting.CacheLevel is above 0, while Load and Delete run at any level.
 * Update and Delete take the old name because the name key can only be removed by its previous
 * value.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	//频道分类Cache
	public class pbChannel
	{
		/// <summary>
		/// 按 ID 查询指定记录
		/// </summary>
		public static Entity.pbChannel Load(int ChannelID)
		{
			// With CacheName "App" and ChannelID 7 the key is "App_pbChannel_Entity_ID_7"; the
			// "_ID_" segment keeps it apart from a channel whose Name is "7".
			Entity.pbChannel Entity = Cache<Entity.pbChannel>.Get(AppSetting.CacheName+"_pbChannel_Entity_ID_"+ChannelID);						//提取缓存对象
			return Entity;
		}

		/// <summary>
		/// 按 Name 加载数据
		/// </summary>
		public static Entity.pbChannel  Load(string Name)
		{
			return Cache<Entity.pbChannel>.Get(AppSetting.CacheName+"_pbChannel_Entity_Name_"+Name);
		}

		/// <summary>
		/// 插入缓存
		/// </summary>
		public static void Insert(Entity.pbChannel Entity)
		{
			if (AppSetting.CacheLevel>0)
			{
				if(Entity!=null)
				{
					Cache<Entity.pbChannel>.Insert(AppSetting.CacheName+"_pbChannel_Entity_ID_"+Entity.ID,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
					Cache<Entity.pbChannel>.Insert(AppSetting.CacheName+"_pbChannel_Entity_Name_"+Entity.Name,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
				}
			}
		}

		/// <summary>
		/// 修改缓存
		/// </summary>
		public static void Update(string OldChannelName,Entity.pbChannel Entity)
		{
			if (AppSetting.CacheLevel>0)
			{
				// Entity is dereferenced here without a null check, so callers must pass a
				// non-null channel.
				Cache<Entity.pbChannel>.Update(AppSetting.CacheName+"_pbChannel_Entity_ID_"+Entity.ID,Entity);
				Cache<Entity.pbChannel>.Delete(AppSetting.CacheName+"_pbChannel_Entity_Name_"+OldChannelName);
				Cache<Entity.pbChannel>.Insert(AppSetting.CacheName+"_pbChannel_Entity_Name_"+Entity.Name,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
			}
		}

		/// <summary>
		/// 删除缓存
		/// </summary>
		public static void Delete(string OldChannelName,int ChannelID)
		{
			Cache<Entity.pbChannel>.Delete(AppSetting.CacheName+"_pbChannel_Entity_ID_"+ChannelID);
			Cache<Entity.pbChannel>.Delete(AppSetting.CacheName+"_pbChannel_Entity_Name_"+OldChannelName);
		}
	}
}
