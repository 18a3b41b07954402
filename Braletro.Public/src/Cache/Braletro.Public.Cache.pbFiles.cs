/*
 * Caches file entities under one key per ID, and Load, Insert, Update and Delete all build the
 * same key, so they address the same entry. Writes happen only when AppSetting.CacheLevel is above
 * 2, a higher bar than the Area, Link and LinkCategory caches use, so at levels 1 and 2 file
 * entries are not stored while those are. Delete runs at any level.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
    /// <summary>
    /// 数据缓存业务类[pbFiles]
    /// </summary>
    public class pbFiles
    {
        #region 读取{FilesID}缓存对象
        /// <summary>
        /// 通过唯一{FilesID}加载一个{pbFiles}对象数据
        /// </summary>
        /// <param name="FilesID">唯一{FilesID}</param>
        /// <returns>返回一个{Entity}</returns>
        public static Entity.pbFiles Load(Int32 FilesID)
        {
            return Cache<Entity.pbFiles>.Get(String.Concat(AppSetting.CacheName, "_pbFiles_Entity_ID_", FilesID));
        }
        #endregion

        #region 写入缓存对象
        /// <summary>
        /// 写入或替换缓存中对应ID的缓存对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Insert(Entity.pbFiles Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 2 && Entity != null)
            {
                // Entries expire AppSetting.CacheTimeOut seconds after insertion; a null entity is
                // skipped by the check above.
                Cache<Entity.pbFiles>.Insert(String.Concat(AppSetting.CacheName, "_pbFiles_Entity_ID_", Entity.ID), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
            }
        }
        #endregion

        #region 更新缓存对象
        /// <summary>
        /// 更新缓存中已经存在的对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Update(Entity.pbFiles Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 2)
            {
                // Entity must not be null, as Entity.ID is read without a check.
                Cache<Entity.pbFiles>.Update(String.Concat(AppSetting.CacheName, "_pbFiles_Entity_ID_", Entity.ID), Entity);
            }
        }
        #endregion

        #region 删除缓存对象
        /// <summary>
        /// 删除指定的对象缓存(根据主键)
        /// </summary>
        /// <param name="FilesID">对象ID参数</param>
        public static void Delete(Int32 FilesID)
        {
            // Not gated by CacheLevel, so it removes the ID entry whatever the current level.
            Cache<Entity.pbFiles>.Delete(String.Concat(AppSetting.CacheName, "_pbFiles_Entity_ID_", FilesID));
        }
        #endregion
    }
}
