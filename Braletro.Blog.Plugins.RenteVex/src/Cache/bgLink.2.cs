/*
 * Keeps link entities in the shared generic cache under keys built from the configured cache name,
 * a fixed tag and the link ID. Load reads by ID. Insert and Update write only when CacheLevel is
 * above zero. Delete removes the key whatever the level.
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
	/// 友情链接缓存管理
	/// </summary>
	public class bgLink
	{
		/// <summary>
		/// 链接加载
		/// </summary>
		public static Entity.bgLink Load(int LinkID)
		{
			// With CacheName "Blog" and LinkID 5 the key is "Blog_bgLink_Entity_ID_5"; the result
			// is whatever the cache holds under it.
			return Cache<Entity.bgLink>.Get(AppSetting.CacheName+"_bgLink_Entity_ID_" + LinkID);
		}
		/// <summary>
		/// 链接缓存置入
		/// </summary>
		public static void Insert(Entity.bgLink Entity)
		{
			if(AppSetting.CacheLevel > 0 && Entity != null)
			{
				Cache<Entity.bgLink>.Insert(AppSetting.CacheName+"_bgLink_Entity_ID_" + Entity.ID, Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
			}
		}
		/// <summary>
		/// 链接缓存更新
		/// </summary>
		public static void Update(Entity.bgLink Entity)
		{
			if(AppSetting.CacheLevel > 0)
			{
				// No null check here, unlike Insert: Entity.ID is read to build the key, so Entity
				// must be non-null.
				Cache<Entity.bgLink>.Update(AppSetting.CacheName+"_bgLink_Entity_ID_" + Entity.ID, Entity);
			}
		}
		/// <summary>
		/// 链接缓存清除
		/// </summary>
		public static void Delete(int LinkID)
		{
			Cache<Entity.bgLink>.Delete(AppSetting.CacheName+"_bgLink_Entity_ID_" + LinkID);
		}
	}
}
