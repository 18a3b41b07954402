/*
 * Keeps Area entities in the cache under two keys at once: one built from the ID and one from the
 * ParentID and Name pair, so either Load overload finds the same object. Insert writes both keys.
 * Update moves the name key when ParentID or Name changes, and Delete removes both keys. Update
 * and Delete first read the cached entry by ID to rebuild the old name key, so that entry must
 * still be present when they start. Insert and Update do nothing unless AppSetting.CacheLevel is
 * above 0, and entries live for AppSetting.CacheTimeOut seconds.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
    /// <summary>
    /// 数据缓存业务类[Area]
    /// </summary>
    public class pbArea
    {
        #region 读取{AreaID}缓存对象
        /// <summary>
        /// 通过【唯一ID】读取{Area}缓存对象
        /// </summary>
        /// <param name="AreaID">{AreaID}</param>
        public static Entity.pbArea Load(Int32 AreaID)
        {
            // The key joins CacheName, a fixed tag and the ID; with CacheName "web" and AreaID 12
            // it is "web_pbArea_Entity_ID_12".
            return Cache<Entity.pbArea>.Get(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ID_", AreaID));
        }

        /// <summary>
        /// 通过【父地区ID和名称】读取{Area}缓存对象
        /// </summary>
        /// <param name="ParentID">父地区ID</param>
        /// <param name="Name">地区名称</param>
        public static Entity.pbArea Load(Int32 ParentID, String Name)
        {
            // Reads the second key that Insert writes; String.Concat turns a null Name into an
            // empty string, so ParentID 3 with a null Name ends in "_ParentID_3_Name_".
            return Cache<Entity.pbArea>.Get(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ParentID_", ParentID, "_Name_", Name));
        }
        #endregion

        #region 写入缓存对象
        /// <summary>
        /// 写入或替换缓存中对应ID的缓存对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Insert(Entity.pbArea Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 0 && Entity != null)
            {
                // Both keys point to the same entity and share one timeout, so either Load
                // overload returns it until it expires.
                Cache<Entity.pbArea>.Insert(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ID_", Entity.ID), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                Cache<Entity.pbArea>.Insert(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ParentID_", Entity.ParentID, "_Name_", Entity.Name), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
            }
        }
        #endregion

        #region 更新缓存对象
        /// <summary>
        /// 更新缓存中已经存在的对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Update(Entity.pbArea Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 0)
            {
                // Entity must not be null, because Entity.ID is read with no check. The old copy
                // is fetched before the ID entry is overwritten, because only that copy still
                // holds the previous ParentID and Name.
                Entity.pbArea Old = Load(Entity.ID);
                if (Old != null)
                {
                    // Dropping the old name key stops a renamed or moved area from still being
                    // found under its former ParentID and Name, for example after Name changes
                    // from "A" to "B".
                    Cache<Entity.pbArea>.Delete(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ParentID_", Old.ParentID, "_Name_", Old.Name));
                }
                Cache<Entity.pbArea>.Update(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ID_", Entity.ID), Entity);
                if (Old != null)
                {
                    // The name key was deleted above, so it is written fresh with Insert and a new
                    // timeout.
                    Cache<Entity.pbArea>.Insert(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ParentID_", Entity.ParentID, "_Name_", Entity.Name), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
                else
                {
                    // With no cached old copy there was nothing to delete, and the name key goes
                    // through Update instead.
                    Cache<Entity.pbArea>.Update(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ParentID_", Entity.ParentID, "_Name_", Entity.Name), Entity);
                }
            }
        }
        #endregion

        #region 删除缓存对象
        /// <summary>
        /// 删除指定的对象缓存(根据主键)
        /// </summary>
        /// <param name="AreaID">对象ID参数</param>
        public static void Delete(Int32 AreaID)
        {
            // Runs at any cache level. The cached copy is read first because the ParentID and Name
            // key can only be rebuilt from it; removing the ID entry first would leave the name
            // entry behind.
            Entity.pbArea Old = Load(AreaID);
            if (Old != null)
            {
                Cache<Entity.pbArea>.Delete(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ParentID_", Old.ParentID, "_Name_", Old.Name));
            }
            Cache<Entity.pbArea>.Delete(String.Concat(AppSetting.CacheName, "_pbArea_Entity_ID_", AreaID));
        }
        #endregion
    }
}
