/*
 * Caches member records under three keys each: by ID, by LoginName and by DisplayName, all
 * prefixed with AppSetting.CacheName. Insert writes all three keys, Update and Delete act on all
 * three keys of a cached member, and each Load returns null on a miss.
 */
using System;
using Braletro.Common.Helper.Caching;
using Braletro.Common;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	/// <summary>
	/// 用户资料缓存管理类。
	/// </summary>
	public class pbMember
	{
		#region "加载缓存"
		/// <summary>
		/// 根据主键ID从缓存中读取数据实体。如果不存在将返回null。
		/// </summary>
		public static Braletro.Public.Entity.pbMember Load(int MemberID)
		{
			// Reads the cache whatever AppSetting.CacheLevel is; below level 2 Insert stores
			// nothing, so this returns null.
			return Cache<Braletro.Public.Entity.pbMember>.Get(AppSetting.CacheName + "_pbMember_Entity_ID_" + MemberID);
		}
		/// <summary>
		/// 根据登陆名称从缓存中读取数据实体。如果不存在将返回null。
		/// </summary>
		public static Braletro.Public.Entity.pbMember Load(string LoginName)
		{
			// For a LoginName "demo" the key ends in "_pbMember_Entity_LoginName_demo", the same
			// key Insert writes.
			return Cache<Braletro.Public.Entity.pbMember>.Get(AppSetting.CacheName + "_pbMember_Entity_LoginName_" + LoginName);

		}
		/// <summary>
		/// 根据显示名称从缓存中读取数据实体。如果不存在将返回null。
		/// </summary>
		public static Braletro.Public.Entity.pbMember LoadDataByDisplayName(string DisplayName)
		{
			return Cache<Braletro.Public.Entity.pbMember>.Get(AppSetting.CacheName + "_pbMember_Entity_DisplayName_" + DisplayName);
		}
		#endregion
		#region "插入缓存"
		/// <summary>
		/// 插入实体对象及索引对象到缓存。
		/// </summary>
		public static void Insert(Braletro.Public.Entity.pbMember Entity)
		{
			// Skipped at cache level 1 or below and for a null member, so nothing is cached then.
			if (AppSetting.CacheLevel <= 1 || Entity == null)
				return;

			//插入实体缓存（键名为主索引）
			Cache<Braletro.Public.Entity.pbMember>.Insert(AppSetting.CacheName + "_pbMember_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
			//插入实体索引缓存（键名为各字段）
			Cache<Braletro.Public.Entity.pbMember>.Insert(AppSetting.CacheName + "_pbMember_Entity_LoginName_" + Entity.LoginName, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
			//插入实体索引缓存（键名为各字段）
			Cache<Braletro.Public.Entity.pbMember>.Insert(AppSetting.CacheName + "_pbMember_Entity_DisplayName_" + Entity.DisplayName, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
		}
		#endregion
		#region "更新缓存"
		/// <summary>
		/// 更新缓存中的实例对象引用。
		/// </summary>
		public static void Update(Braletro.Public.Entity.pbMember Entity)
		{
			//如果缓存级别大于等于2，则缓存实体类。
			if (AppSetting.CacheLevel > 1)
			{
				// The ID-keyed entry is replaced and the name-keyed entries are rewritten.
				Braletro.Public.Entity.pbMember old = Load(Entity.ID);
				Cache<Braletro.Public.Entity.pbMember>.Update(AppSetting.CacheName + "_pbMember_Entity_ID_" + Entity.ID, Entity);
				if (old != null)
				{
					Cache<Braletro.Public.Entity.pbMember>.Delete(AppSetting.CacheName + "_pbMember_Entity_LoginName_" + old.LoginName);
					Cache<Braletro.Public.Entity.pbMember>.Delete(AppSetting.CacheName + "_pbMember_Entity_DisplayName_" + old.DisplayName);
					Cache<Braletro.Public.Entity.pbMember>.Insert(AppSetting.CacheName + "_pbMember_Entity_LoginName_" + Entity.LoginName, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
					Cache<Braletro.Public.Entity.pbMember>.Insert(AppSetting.CacheName + "_pbMember_Entity_DisplayName_" + Entity.DisplayName, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
				}
			}
		}
		#endregion
		#region "清空单个缓存"
		/// <summary>
		/// 根据主键ID删除缓存。
		/// </summary>
		public static void Delete(int MemberID)
		{
			// The ID-keyed entry and the name-keyed entries of the cached member are removed.
			Braletro.Public.Entity.pbMember old = Load(MemberID);
			if (old != null)
			{
				Cache<Braletro.Public.Entity.pbMember>.Delete(AppSetting.CacheName + "_pbMember_Entity_LoginName_" + old.LoginName);
				Cache<Braletro.Public.Entity.pbMember>.Delete(AppSetting.CacheName + "_pbMember_Entity_DisplayName_" + old.DisplayName);
			}
			Cache<Braletro.Public.Entity.pbMember>.Delete(AppSetting.CacheName + "_pbMember_Entity_ID_" + MemberID);
		}
		#endregion
	}
}
