/*
 * Caches link category entities by ID, with the key CacheName + "_bgLinkCategory_Entity_ID_" + ID
 * built identically in all four methods, so reads, writes and removals meet on one entry. Insert
 * skips null entities and, like Update, does nothing unless AppSetting.CacheLevel is above 0.
 * Delete ignores the level.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
    /// <summary>
    /// 数据缓存业务类[bgLinkCategory]
    /// </summary>
    public class pbLinkCategory
    {
        #region 读取{LinkCategoryID}缓存对象
        /// <summary>
        /// 通过唯一{LinkCategoryID}加载一个{bgLinkCategory}对象数据
        /// </summary>
        /// <param name="LinkCategoryID">唯一{LinkCategoryID}</param>
        /// <returns>返回一个{Entity}</returns>
        public static Entity.pbLinkCategory Load(Int32 LinkCategoryID)
        {
            // With CacheName "web" and LinkCategoryID 4 this reads
            // "web_bgLinkCategory_Entity_ID_4".
            return Cache<Entity.pbLinkCategory>.Get(String.Concat(AppSetting.CacheName, "_bgLinkCategory_Entity_ID_", LinkCategoryID));
        }
        #endregion

        #region 写入缓存对象
        /// <summary>
        /// 写入或替换缓存中对应ID的缓存对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Insert(Entity.pbLinkCategory Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 0 && Entity != null)
            {
                // The timeout is AppSetting.CacheTimeOut read as seconds.
                Cache<Entity.pbLinkCategory>.Insert(String.Concat(AppSetting.CacheName, "_bgLinkCategory_Entity_ID_", Entity.ID), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
            }
        }
        #endregion

        #region 更新缓存对象
        /// <summary>
        /// 更新缓存中已经存在的对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Update(Entity.pbLinkCategory Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 0)
            {
                // Entity.ID is read with no null check, so callers must pass an entity.
                Cache<Entity.pbLinkCategory>.Update(String.Concat(AppSetting.CacheName, "_bgLinkCategory_Entity_ID_", Entity.ID), Entity);
            }
        }
        #endregion

        #region 删除缓存对象
        /// <summary>
        /// 删除指定的对象缓存(根据主键)
        /// </summary>
        /// <param name="LinkCategoryID">对象ID参数</param>
        public static void Delete(Int32 LinkCategoryID)
        {
            // Runs at every cache level and removes only the ID entry, since this type has no
            // second key.
            Cache<Entity.pbLinkCategory>.Delete(String.Concat(AppSetting.CacheName, "_bgLinkCategory_Entity_ID_", LinkCategoryID));
        }
        #endregion
    }
}
