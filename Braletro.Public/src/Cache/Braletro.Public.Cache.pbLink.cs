/*
 * Caches link entities under one key per ID: CacheName, then "_bgLink_Entity_ID_", then the ID.
 * Load, Insert, Update and Delete all build this same key, so changing the prefix in one of them
 * would make it miss entries the others wrote. Insert and Update act only when
 * AppSetting.CacheLevel is above 0, while Delete always runs.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
    /// <summary>
    /// 数据缓存业务类[Link]
    /// </summary>
    public class pbLink
    {
        #region 读取{LinkID}缓存对象
        /// <summary>
        /// 通过唯一{LinkID}加载一个{bgLink}对象数据
        /// </summary>
        /// <param name="LinkID">唯一{LinkID}</param>
        /// <returns>返回一个{Entity}</returns>
        public static Entity.pbLink Load(Int32 LinkID)
        {
            // For CacheName "web" and LinkID 7 the key is "web_bgLink_Entity_ID_7".
            return Cache<Entity.pbLink>.Get(String.Concat(AppSetting.CacheName, "_bgLink_Entity_ID_", LinkID));
        }
        #endregion

        #region 写入缓存对象
        /// <summary>
        /// 写入或替换缓存中对应ID的缓存对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Insert(Entity.pbLink Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 0 && Entity != null)
            {
                // Null entities are skipped; the entry lives AppSetting.CacheTimeOut seconds.
                Cache<Entity.pbLink>.Insert(String.Concat(AppSetting.CacheName, "_bgLink_Entity_ID_", Entity.ID), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
            }
        }
        #endregion

        #region 更新缓存对象
        /// <summary>
        /// 更新缓存中已经存在的对象(根据主键)
        /// </summary>
        /// <param name="Entity">数据赋值的实体对象</param>
        public static void Update(Entity.pbLink Entity)
        {
            //判断缓存等级
            if (AppSetting.CacheLevel > 0)
            {
                // There is no null check, so Entity must be set before its ID is read.
                Cache<Entity.pbLink>.Update(String.Concat(AppSetting.CacheName, "_bgLink_Entity_ID_", Entity.ID), Entity);
            }
        }
        #endregion

        #region 删除缓存对象
        /// <summary>
        /// 删除指定的对象缓存(根据主键)
        /// </summary>
        /// <param name="LinkID">对象ID参数</param>
        public static void Delete(Int32 LinkID)
        {
            Cache<Entity.pbLink>.Delete(String.Concat(AppSetting.CacheName, "_bgLink_Entity_ID_", LinkID));
        }
        #endregion
    }
}
