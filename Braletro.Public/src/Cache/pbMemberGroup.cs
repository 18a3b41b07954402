/*
 * Static helpers that keep member-group entities in the shared cache, under keys built from
 * CacheName plus either the group ID or the group name; they never touch the database.
 */
using System;
using Braletro.Common.Entity;
using Braletro.Common.Helper.Caching;
namespace Braletro.Public.Cache
{
	/// <summary>
	/// 缓存：公共模块-会员组
	/// </summary>
	public class pbMemberGroup
	{
        /// <summary>
		/// 公共模块-会员组
		/// </summary>
		/// <param name="GroupID"></param>
		public static Braletro.Public.Entity.pbMemberGroup Load(Int32 GroupID)
		{
			// The read runs whatever the CacheLevel, and the as cast yields null for any stored
			// value that is not a pbMemberGroup.
			return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbMemberGroup>.Get(Braletro.Common.AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + GroupID) as Braletro.Public.Entity.pbMemberGroup;
		}
		
		/// <summary>
		/// 公共模块-会员组
		/// </summary>
		/// <param name="Name"></param>
		public static Braletro.Public.Entity.pbMemberGroup Load(string Name)
		{
			return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbMemberGroup>.Get(Braletro.Common.AppSetting.CacheName + "_pbMemberGroup_Entity_Name_" + Name) as Braletro.Public.Entity.pbMemberGroup;
		}
		/// <summary>
		/// 载入缓存中的模块信息
		/// </summary>
		/// <param name="Entity">pbMemberGroup Entity</param>
		public static void Insert(Braletro.Public.Entity.pbMemberGroup Entity)
		{
            // Nothing is stored when caching is off or Entity is null; otherwise the same entity
            // goes under both its ID key and its Name key, each expiring after CacheTimeOut
            // seconds.
            if (Braletro.Common.AppSetting.CacheLevel > 0 && Entity != null)
			{
				Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbMemberGroup>.Insert(Braletro.Common.AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.Default);
				Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbMemberGroup>.Insert(Braletro.Common.AppSetting.CacheName + "_pbMemberGroup_Entity_Name_" + Entity.Name, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.Default);
				}
		}
		/// <summary>
		/// 刷新缓存中的模块信息
		/// </summary>
		/// <param name="Entity">pbMemberGroup Entity</param>
		public static void Update(Braletro.Public.Entity.pbMemberGroup Entity)
		{
            if (Braletro.Common.AppSetting.CacheLevel > 0)
			{
				// Only the entry under the ID key is refreshed, and Entity must not be null
				// because its ID is read to build the key.
				Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbMemberGroup>.Update(Braletro.Common.AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + Entity.ID, Entity);
				}
		}
		/// <summary>
		/// 从缓存删除模块信息
		/// </summary>
		/// <param name="GroupID">pbMemberGroup</param>
		public static void Delete(Int32 GroupID)
		{
			// Removal targets the entry under the ID key, and the Name key of the cached entity if present, regardless of CacheLevel.
			Braletro.Public.Entity.pbMemberGroup Entity = Load(GroupID);
			if (Entity != null)
				Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbMemberGroup>.Delete(Braletro.Common.AppSetting.CacheName + "_pbMemberGroup_Entity_Name_" + Entity.Name);
			Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbMemberGroup>.Delete(Braletro.Common.AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + GroupID);
		}
	}
}
