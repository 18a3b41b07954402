/*
 * Keeps pbCategory entities in the shared cache under two keys: one built from the ID and one from
 * the parent ID and name, both prefixed with AppSetting.CacheName. Insert writes both keys. Update
 * replaces the name key by first reading the old entity through the ID key, and Delete removes
 * both keys, so the ID key must still be present for a stale name key to be found.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using NHibernate;
using NHibernate.Expression;

namespace Braletro.Public.Cache
{
    public class pbCategory
    {
		/// <summary>
        /// 根据分类ID从缓存获取分类
		/// </summary>
		/// <param name="CategoryID">分类ID</param>
		/// <returns>分类</returns>
        public static Braletro.Public.Entity.pbCategory Load(int CategoryID)
        {
            // The key ends in _pbCategory_Entity_ID_ plus the ID, for example
            // _pbCategory_Entity_ID_5 for ID 5.
            return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Get(AppSetting.CacheName + "_pbCategory_Entity_ID_" + CategoryID.ToString());
        }

		/// <summary>
        /// 根据分类名称从缓存获取分类
		/// </summary>
		/// <param name="BlogID">上级ID</param>
		/// <param name="Name">分类名称</param>
		/// <returns>分类</returns>
        public static Braletro.Public.Entity.pbCategory Load(int BlogID, string Name)
        {
            // Insert fills this key's middle part from ParentID, so a lookup hits only when BlogID
            // equals the cached entity's ParentID and Name matches exactly.
            return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Get(AppSetting.CacheName + "_pbCategory_Entity_Name_" + BlogID + "_" + Name);
        }
		/// <summary>
		/// 将分类写入缓存
		/// </summary>
		/// <param name="Entity">分类</param>
        public static void Insert(Braletro.Public.Entity.pbCategory Entity)
        {
            // Nothing is cached at cache level 1 or below, or for a null entity.
            if (AppSetting.CacheLevel > 1 && Entity != null)
            {
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Insert(AppSetting.CacheName + "_pbCategory_Entity_ID_" + Entity.ID.ToString(), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.High);
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Insert(AppSetting.CacheName + "_pbCategory_Entity_Name_" + Entity.ParentID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.High);
            }
        }
		/// <summary>
		/// 更新缓存中的分类
		/// </summary>
		/// <param name="Entity">分类</param>
        public static void Update(Braletro.Public.Entity.pbCategory Entity)
        {
            // Entity must not be null here, since its ID is read with no check.
            if (AppSetting.CacheLevel > 1)
            {
                // The old entity is read before overwriting so that its name key, which differs if
                // the name or parent changed, can be removed. Without this step the old name would
                // still resolve to this category.
                Braletro.Public.Entity.pbCategory Old = Load(Entity.ID);
                if (Old != null)
                {
                    Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Delete(AppSetting.CacheName + "_pbCategory_Entity_Name_" + Old.ParentID + "_" + Old.Name);
                }
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Update(AppSetting.CacheName + "_pbCategory_Entity_ID_" + Entity.ID.ToString(), Entity);
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Insert(AppSetting.CacheName + "_pbCategory_Entity_Name_" + Entity.ParentID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.High);
            }
        }
		/// <summary>
		/// 删除缓存中的分类
		/// </summary>
		/// <param name="CategoryID">分类ID</param>
        public static void Delete(int CategoryID)
        {
            // Delete runs at any cache level. If the ID key has already expired, the old name key
            // cannot be found and stays until its own timeout.
            Braletro.Public.Entity.pbCategory Old = Load(CategoryID);
            if (Old != null)
            {
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Delete(AppSetting.CacheName + "_pbCategory_Entity_Name_" + Old.ParentID + "_" + Old.Name);
            }
            Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Delete(AppSetting.CacheName + "_pbCategory_Entity_ID_" + CategoryID.ToString());
        }

    }
}
