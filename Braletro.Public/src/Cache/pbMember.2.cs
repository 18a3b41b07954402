/*
 * Caches member entities under three keys, built from the ID, the LoginName and the DisplayName
 * with the AppSetting.CacheName prefix, so each lookup method reaches the same object. Insert and
 * Update act only when AppSetting.CacheLevel is above 1, a higher threshold than the channel cache
 * uses, while the loads and Delete ignore the level.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	/// <summary>
	/// 用户实体Cache
	/// </summary>
	public class pbMember
	{
		/// <summary>
		/// 按 ID 查询指定记录
		/// </summary>
		public static Entity.pbMember Load(int MemberID)
		{
			Entity.pbMember Entity = Cache<Entity.pbMember>.Get(AppSetting.CacheName+"_pbMember_Entity_ID_"+MemberID);						//提取缓存对象
			return Entity;
		}

		/// <summary>
		/// 按 LoginName 加载数据
		/// </summary>
		public static  Entity.pbMember Load(string LoginName)
		{
			return Cache<Entity.pbMember>.Get(AppSetting.CacheName+"_pbMember_Entity_LoginName_"+LoginName);
		}

		/// <summary>
		/// 按 显示名称 加载数据
		/// </summary>
		public static  Entity.pbMember LoadDataByDisplayName(string DisplayName)
		{
			return Cache<Entity.pbMember>.Get(AppSetting.CacheName+"_pbMember_Entity_DisplayName_"+DisplayName);
		}

		/// <summary>
		/// 插入缓存
		/// </summary>
		public static void Insert(Entity.pbMember Entity)
		{
			if (AppSetting.CacheLevel>1)
			{
				if(Entity!=null)
				{
					// All three entries get the same lifetime: a CacheTimeOut of 600 gives
					// TimeSpan.FromSeconds(600), which is ten minutes.
					Cache<Entity.pbMember>.Insert(AppSetting.CacheName+"_pbMember_Entity_ID_"+Entity.ID,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
					Cache<Entity.pbMember>.Insert(AppSetting.CacheName+"_pbMember_Entity_LoginName_"+Entity.LoginName,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
					Cache<Entity.pbMember>.Insert(AppSetting.CacheName+"_pbMember_Entity_DisplayName_"+Entity.DisplayName,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
				}
			}
		}

		/// <summary>
		/// 修改缓存
		/// </summary>
		public static void Update(Entity.pbMember Entity)
		{
			if (AppSetting.CacheLevel>1)
			{
				// Only the ID key is written here, and the LoginName and DisplayName entries are
				// left as they are. Entity must be non-null, because Entity.ID is read without a
				// check.
				Cache<Entity.pbMember>.Update(AppSetting.CacheName+"_pbMember_Entity_ID_"+Entity.ID,Entity);
			}
		}

		/// <summary>
		/// 删除缓存
		/// </summary>
		public static void Delete(int MemberID)
		{
			// Removes only the ID key, and the LoginName and DisplayName entries are not removed
			// here.
			Cache<Entity.pbMember>.Delete(AppSetting.CacheName+"_pbMember_Entity_ID_"+MemberID);
		}
	}
}
