/*
 * Caches single link category entities by ID in the same way as the link cache. The key is
 * AppSetting.CacheName, then "_bgLinkCategory_Entity_ID_", then the ID, and all four methods must
 * build it identically. Insert skips null entities and stores nothing when AppSetting.CacheLevel
 * is 0 or less, and Update is skipped at that level too. Load and Delete always reach the cache.
 * Entries get Normal priority and a lifetime of AppSetting.CacheTimeOut seconds.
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
    /// bgLinkCategory的缓存类
    /// </summary>
    public class bgLinkCategory
    {
        #region 获得 实体对象 的方法
        /// <summary>
        /// 获得 实体对象 的方法
        /// </summary>
        /// <param name="LinkCategoryID">LinkCategoryID</param>
        /// <returns>Entity.bgLinkCategory</returns>
        public static Entity.bgLinkCategory Load(int LinkCategoryID)
        {
            // A null result means the category is not cached and has to be read from its store.
            return Braletro.Common.Helper.Caching.Cache<Entity.bgLinkCategory>.Get(Braletro.Common.AppSetting.CacheName + "_bgLinkCategory_Entity_ID_" + LinkCategoryID);
        }
        #endregion

        #region 初始化数据缓存的方法
        /// <summary>
        /// 初始化数据缓存的方法
        /// </summary>
        /// <param name="Entity">Entity.bgLinkCategory</param>
        public static void Insert(Entity.bgLinkCategory Entity)
        {
            // Storing is gated both on the cache level and on the entity being present.
            if (Braletro.Common.AppSetting.CacheLevel <= 0 || Entity == null) return;
            Braletro.Common.Helper.Caching.Cache<Entity.bgLinkCategory>.Insert(
                Braletro.Common.AppSetting.CacheName + "_bgLinkCategory_Entity_ID_" + Entity.ID, Entity,
                TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut),
                CacheItemPriority.Normal);
        }
        #endregion

        #region 清除更新数据缓存的方法
        /// <summary>
        /// 更新数据缓存的方法
        /// </summary>
        /// <param name="Entity">Entity.bgLinkCategory</param>
        public static void Update(Entity.bgLinkCategory Entity)
        {
            // Only the entry keyed by the entity's own ID is replaced.
            if (Braletro.Common.AppSetting.CacheLevel <= 0) return;
            Braletro.Common.Helper.Caching.Cache<Entity.bgLinkCategory>.Update(Braletro.Common.AppSetting.CacheName + "_bgLinkCategory_Entity_ID_" + Entity.ID, Entity);
        }
        #endregion

        #region 清除数据缓存的方法
        /// <summary>
        /// 清除数据缓存的方法
        /// </summary>
        /// <param name="LinkCategoryID">LinkCategoryID</param>
        public static void Delete(int LinkCategoryID)
        {
			// Delete is not gated on CacheLevel, so an entry stored earlier is removed even after
			// caching has been turned off.
			Braletro.Common.Helper.Caching.Cache<Entity.bgLinkCategory>.Delete(Braletro.Common.AppSetting.CacheName + "_bgLinkCategory_Entity_ID_" + LinkCategoryID);
        }
        #endregion
    }
}
