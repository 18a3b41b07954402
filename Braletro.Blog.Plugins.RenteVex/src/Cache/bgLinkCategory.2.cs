/*
 * Caches link-category entities by ID with the same scheme as the link cache: a key of cache name,
 * a fixed tag and the ID. Writes are gated on CacheLevel above zero, while reads and deletes are
 * not.
 */
using System;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Caltenix.DataType;
namespace Braletro.Blog.Plugins.RenteVex.Cache
{
	/// <summary>
	/// 友情链接分类缓存管理
	/// </summary>
	public class bgLinkCategory
	{
		/// <summary>
		/// 链接分类加载
		/// </summary>
		public static Entity.bgLinkCategory Load(int LinkCategoryID)
		{
			return Cache<Entity.bgLinkCategory>.Get(AppSetting.CacheName+"_bgLinkCategory_Entity_ID_" + LinkCategoryID);
		}
		/// <summary>
		/// 链接分类缓存置入
		/// </summary>
		public static void Insert(Entity.bgLinkCategory Entity)
		{
			if(AppSetting.CacheLevel > 0 && Entity != null)
			{
				// Entries expire after CacheTimeOut seconds, so a setting of 300 gives a
				// five-minute lifetime, and they are stored with NotRemovable priority.
				Cache<Entity.bgLinkCategory>.Insert(AppSetting.CacheName+"_bgLinkCategory_Entity_ID_" + Entity.ID, Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
			}
		}
		/// <summary>
		/// 链接分类缓存更新
		/// </summary>
		public static void Update(Entity.bgLinkCategory Entity)
		{
			if(AppSetting.CacheLevel > 0)
			{
				// Entity must be non-null, because its ID builds the key.
				Cache<Entity.bgLinkCategory>.Update(AppSetting.CacheName+"_bgLinkCategory_Entity_ID_" + Entity.ID, Entity);
			}
		}
		/// <summary>
		/// 链接分类缓存清除
		/// </summary>
		public static void Delete(int LinkCategoryID)
		{
			// There is no CacheLevel check, so a key can be cleared even while caching is off.
			Cache<Entity.bgLinkCategory>.Delete(AppSetting.CacheName+"_bgLinkCategory_Entity_ID_" + LinkCategoryID);
		}
	}

}
