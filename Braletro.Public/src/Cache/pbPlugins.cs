/*
 * Static helpers keep pbPlugins entities in the shared cache under the key AppSetting.CacheName +
 * "_pbPlugins_Entity_ID_" + ID, and every method must build that key the same way. Insert and
 * Update store data only when AppSetting.CacheLevel is above 0. Load and Delete do not check the
 * level.
 */
using System;

using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;


namespace Braletro.Public.Cache
{
    /// <summary>
    /// 插件 缓存类(实体类详细成员属性请参考相关实体类)
    /// </summary>
    public class pbPlugins
    {
        #region 读取数据

        #region Load

        /// <summary>
        /// 读取缓存中的数据
        /// </summary>
        /// <param name="PluginsID">数据标识</param>
        /// <returns></returns>
        public static Braletro.Public.Entity.pbPlugins Load(int PluginsID)
        {
            // For ID 7 the key ends in "_pbPlugins_Entity_ID_7" after the CacheName prefix.
            string CacheKey = AppSetting.CacheName + "_pbPlugins_Entity_ID_" + PluginsID;

            return Cache<Braletro.Public.Entity.pbPlugins>.Get(CacheKey);
        }

        #endregion

        #endregion

        #region 写入数据

        #region Insert

        /// <summary>
        /// 将数据写入到缓存中
        /// </summary>
        /// <param name="Entity">缓存数据</param>
        public static void Insert(Braletro.Public.Entity.pbPlugins Entity)
        {
            // Any positive cache level enables storing, and a null entity is skipped.
            if (AppSetting.CacheLevel > 0 && Entity != null)
            {
                string CacheKey = AppSetting.CacheName + "_pbPlugins_Entity_ID_" + Entity.ID;

                Cache<Braletro.Public.Entity.pbPlugins>.Insert(CacheKey, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
            }
        }

        #endregion

        #endregion

        #region 更新数据

        #region Update

        /// <summary>
        /// 更新缓存中的数据
        /// </summary>
        /// <param name="Entity">缓存数据</param>
        public static void Update(Braletro.Public.Entity.pbPlugins Entity)
        {
            // There is no null check here; Entity must be non-null whenever caching is on, since
            // its ID forms the key.
            if (AppSetting.CacheLevel > 0)
            {
                string CacheKey = AppSetting.CacheName + "_pbPlugins_Entity_ID_" + Entity.ID;

                Cache<Braletro.Public.Entity.pbPlugins>.Update(CacheKey, Entity);
            }
        }
        #endregion

        #endregion

        #region 删除数据

        #region Delete
        /// <summary>
        /// 删除缓存中的数据
        /// </summary>
        /// <param name="PluginsID">数据标识</param>
        public static void Delete(int PluginsID)
        {
            // Runs regardless of CacheLevel, so entries stored under an earlier setting can still
            // be cleared.
            string CacheKey = AppSetting.CacheName + "_pbPlugins_Entity_ID_" + PluginsID;

            Cache<Braletro.Public.Entity.pbPlugins>.Delete(CacheKey);
        }

        #endregion

        #endregion
    }
}
