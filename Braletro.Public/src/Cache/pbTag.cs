/*
 * Caches tag records under two keys each, one by ID and one by Name, both prefixed with
 * AppSetting.CacheName. Insert writes both keys, Update and Delete act on the ID key alone, and
 * each Load returns null on a miss.
 */
using System;
using Braletro.Common.Helper.Caching;
using Braletro.Common;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	/// <summary>
	/// 标签缓存管理类。
	/// </summary>
	public class pbTag
	{
		#region "加载缓存"
		/// <summary>
		/// 根据主键ID从缓存中读取数据实体。如果不存在将返回null。
		/// </summary>
		public static Braletro.Public.Entity.pbTag Load(int TagID)
		{
			return Cache<Braletro.Public.Entity.pbTag>.Get(AppSetting.CacheName + "_pbTag_Entity_ID_" + TagID);
		}
		/// <summary>
		/// 根据唯一性字段从缓存中读取数据实体。如果不存在将返回null。
		/// </summary>
		public static Braletro.Public.Entity.pbTag Load(string Name)
		{
			return Cache<Braletro.Public.Entity.pbTag>.Get(AppSetting.CacheName + "_pbTag_Entity_Name_" + Name);

		}
		#endregion
		#region "插入缓存"
		/// <summary>
		/// 插入实体对象及索引对象到缓存。
		/// </summary>
		public static void Insert(Braletro.Public.Entity.pbTag Entity)
		{
			// Nothing is cached at cache level 1 or below, or for a null tag.
			if (AppSetting.CacheLevel <= 1 || Entity == null)
				return;
			//插入实体缓存（键名为主索引）
			Cache<Braletro.Public.Entity.pbTag>.Insert(AppSetting.CacheName + "_pbTag_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
			// Both entries expire after AppSetting.CacheTimeOut seconds. For a tag with ID 7 named
			// "news", the keys end in "_pbTag_Entity_ID_7" and "_pbTag_Entity_Name_news".
			Cache<Braletro.Public.Entity.pbTag>.Insert(AppSetting.CacheName + "_pbTag_Entity_Name_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
		}
		#endregion
		#region "更新缓存"
		/// <summary>
		/// 更新缓存中的实例对象引用。
		/// </summary>
		public static void Update(Braletro.Public.Entity.pbTag Entity)
		{
			//如果缓存级别大于等于2，则缓存实体类。
			if (AppSetting.CacheLevel > 1)
			{
				Cache<Braletro.Public.Entity.pbTag>.Update(AppSetting.CacheName + "_pbTag_Entity_ID_" + Entity.ID, Entity);
			}
		}
		#endregion
		#region "清空单个缓存"
		/// <summary>
		/// 根据主键ID删除缓存。
		/// </summary>
		public static void Delete(int TagID)
		{
			// Only the ID-keyed entry is removed here.
			Cache<Braletro.Public.Entity.pbTag>.Delete(AppSetting.CacheName + "_pbTag_Entity_ID_" + TagID);
		}
		#endregion
	}
}
