/*
 * Caches single link entities by ID for the Link business class. Link checks Load before reading
 * the database, calls Insert after a database read, and calls Update or Delete after the matching
 * database write. All four methods build the same key: AppSetting.CacheName, then
 * "_bgLink_Entity_ID_", then the ID. A change to that key format must be made in all four methods
 * and nowhere else. Insert and Update do nothing when AppSetting.CacheLevel is 0 or less, while
 * Load and Delete always reach the cache.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Plugins.RenteVex.Common.Dictionary;

using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Plugins.RenteVex.Cache
{
    /// <summary>
    /// bgLink的缓存类
    /// </summary>
    public class bgLink
    {
        #region 获得 实体对象 的方法
        /// <summary>
        /// 获得 实体对象 的方法
        /// </summary>
        /// <param name="LinkID">LinkID</param>
        /// <returns>Entity.bgLink</returns>
        public static Entity.bgLink Load(int LinkID)
        {
            // Link.LoadData falls back to the database whenever this returns null.
            return Braletro.Common.Helper.Caching.Cache<Entity.bgLink>.Get(Braletro.Common.AppSetting.CacheName + "_bgLink_Entity_ID_" + LinkID);
        }
        #endregion

        #region 初始化数据缓存的方法
        /// <summary>
        /// 初始化数据缓存的方法
        /// </summary>
        /// <param name="Entity">Entity.bgLink</param>
        public static void Insert(Entity.bgLink Entity)
        {
            // Null entities are ignored. Stored entries get Normal priority and a lifetime of
            // AppSetting.CacheTimeOut seconds.
            if (Braletro.Common.AppSetting.CacheLevel <= 0 || Entity == null) return;
            Braletro.Common.Helper.Caching.Cache<Entity.bgLink>.Insert(
                Braletro.Common.AppSetting.CacheName + "_bgLink_Entity_ID_" + Entity.ID, Entity,
                TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut),
                CacheItemPriority.Normal);
        }
        #endregion

        #region 清除更新数据缓存的方法
        /// <summary>
        /// 更新数据缓存的方法
        /// </summary>
        /// <param name="Entity">Entity.bgLink</param>
        public static void Update(Entity.bgLink Entity)
        {
            if (Braletro.Common.AppSetting.CacheLevel <= 0) return;
            Braletro.Common.Helper.Caching.Cache<Entity.bgLink>.Update(Braletro.Common.AppSetting.CacheName + "_bgLink_Entity_ID_" + Entity.ID, Entity);
        }
        #endregion

        #region 清除数据缓存的方法
        /// <summary>
        /// 清除数据缓存的方法
        /// </summary>
        /// <param name="LinkID">LinkID</param>
        public static void Delete(int LinkID)
        {
			// Delete runs at any CacheLevel, so an entry stored earlier is still removed after
			// caching is turned down to 0.
			Braletro.Common.Helper.Caching.Cache<Entity.bgLink>.Delete(Braletro.Common.AppSetting.CacheName + "_bgLink_Entity_ID_" + LinkID);
        }
        #endregion
    }
}
