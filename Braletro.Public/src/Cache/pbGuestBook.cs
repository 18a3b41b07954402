/*
 * Static helpers keep pbGuestBook entities in the shared cache under the key AppSetting.CacheName
 * + "_pbGuestBook_Entity_ID_" + ID, so all four methods must build that key identically. Insert
 * and Update act only when AppSetting.CacheLevel is above 3. Load and Delete run at any level.
 */
using System;

using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;


namespace Braletro.Public.Cache
{
    /// <summary>
    /// 留言本 缓存类(实体类详细成员属性请参考相关实体类)
    /// </summary>
    public class pbGuestBook
    {
        #region 读取数据

        #region Load

        /// <summary>
        /// 读取缓存中的数据
        /// </summary>
        /// <param name="GuestBookID">数据标识</param>
        /// <returns></returns>
        public static Braletro.Public.Entity.pbGuestBook Load(int GuestBookID)
        {
            // For ID 5 the key is CacheName followed by "_pbGuestBook_Entity_ID_5"; the result is
            // whatever Cache.Get returns for that key.
            string CacheKey = AppSetting.CacheName + "_pbGuestBook_Entity_ID_" + GuestBookID;

            return Cache<Braletro.Public.Entity.pbGuestBook>.Get(CacheKey);
        }

        #endregion

        #endregion

        #region 写入数据

        #region Insert

        /// <summary>
        /// 将数据写入到缓存中
        /// </summary>
        /// <param name="Entity">缓存数据</param>
        public static void Insert(Braletro.Public.Entity.pbGuestBook Entity)
        {
            // Needs a cache level above 3, a higher threshold than the plugin cache uses, and
            // silently ignores a null entity.
            if (AppSetting.CacheLevel > 3 && Entity != null)
            {
                string CacheKey = AppSetting.CacheName + "_pbGuestBook_Entity_ID_" + Entity.ID;

                Cache<Braletro.Public.Entity.pbGuestBook>.Insert(CacheKey, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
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
        public static void Update(Braletro.Public.Entity.pbGuestBook Entity)
        {
            // Unlike Insert there is no null check, so Entity must not be null when the level is
            // above 3, because Entity.ID is read to build the key.
            if (AppSetting.CacheLevel > 3)
            {
                string CacheKey = AppSetting.CacheName + "_pbGuestBook_Entity_ID_" + Entity.ID;

                Cache<Braletro.Public.Entity.pbGuestBook>.Update(CacheKey, Entity);
            }
        }
        #endregion

        #endregion

        #region 删除数据

        #region Delete
        /// <summary>
        /// 删除缓存中的数据
        /// </summary>
        /// <param name="GuestBookID">数据标识</param>
        public static void Delete(int GuestBookID)
        {
            // Not gated by CacheLevel, so an entry stored earlier can still be removed after the
            // level is lowered.
            string CacheKey = AppSetting.CacheName + "_pbGuestBook_Entity_ID_" + GuestBookID;

            Cache<Braletro.Public.Entity.pbGuestBook>.Delete(CacheKey);
        }

        #endregion

        #endregion
    }
}
