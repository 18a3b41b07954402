/*
 * Keeps article records in the shared cache under two keys, one built from the ID and one from
 * BlogID plus Name, and reads them back by either key. The Load methods only look in the cache and
 * never fetch a record from anywhere else. Insert, Update and Delete touch both keys.
 */
using System;
using Braletro.Common;
using Braletro.Common.SchemaProvider;
using Braletro.Common.Helper.Caching;
using Braletro.Article.Entity;

namespace Braletro.Article.Cache
{
	public class Article
	{
        public static bgArticle Load(int PostID) {
            #region "声明变量1"
            bgArticle Entity;
            string CacheKey;
            #endregion

            #region "关键字"
            // Example: with a CacheName of S and PostID 42 the key is S_Article_Entity_ID_42, the
            // same text Insert builds from Entity.ID.
            CacheKey = AppSetting.CacheName + "_Article_Entity_ID_" + PostID;
            #endregion

            #region "从缓存中获取..."
            Entity = Braletro.Common.Helper.Caching.Cache<bgArticle>.Get(CacheKey);
            #endregion

            #region "返回数据"
            return Entity;
            #endregion
        }

        public static bgArticle Load(int BlogID, string Name) {
            #region "声明变量1"
            bgArticle Entity;
            string CacheKey;
            #endregion

            #region "关键字"
            // Example: BlogID 7 with Name hello gives the key ending _Name_7_hello; a null Name
            // gives the key ending _Name_7_.
            CacheKey = AppSetting.CacheName + "_Article_Entity_Name_" + BlogID + "_" + Name;
            #endregion

            #region "从缓存中获取..."
            Entity = Braletro.Common.Helper.Caching.Cache<bgArticle>.Get(CacheKey);
            #endregion

            #region "返回数据"
            return Entity;
            #endregion
        }
        public static void Insert(bgArticle Entity) {
            #region "版本检查"
            // Nothing is stored when caching is at EntityCaching or below, or when the entity is
            // null; the Load methods read without checking this level.
            if (AppSetting.CacheLevel <= CacheCommonLevel.EntityCaching || Entity == null)
                return;
            #endregion

            #region "添加至缓存"
            // Both keys get the same object, a span of CacheTimeOut seconds and BelowNormal
            // priority.
            Braletro.Common.Helper.Caching.Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.BelowNormal);
            Braletro.Common.Helper.Caching.Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_Name_" + Entity.BlogID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.BelowNormal);
            #endregion
        }

        public static void Update(bgArticle Entity) {
            #region "版本检查"
            // Unlike Insert there is no null check here, so a null entity throws
            // NullReferenceException when Entity.ID is read.
            if (AppSetting.CacheLevel <= CacheCommonLevel.EntityCaching)
                return;
            #endregion

            #region "更新缓存"
            bgArticle Old = Load(Entity.ID);
            if (Old != null)
                Braletro.Common.Helper.Caching.Cache<bgArticle>.Delete(AppSetting.CacheName + "_Article_Entity_Name_" + Old.BlogID + "_" + Old.Name);
            Braletro.Common.Helper.Caching.Cache<bgArticle>.Update(AppSetting.CacheName + "_Article_Entity_ID_" + Entity.ID , Entity);
            Braletro.Common.Helper.Caching.Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_Name_" + Entity.BlogID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.BelowNormal);
            #endregion
        }

        public static void Delete(int PostID) {

            #region "从缓存删除"
            // The cache level is not checked here; the entry under the blog-and-name key goes too.
            bgArticle Old = Load(PostID);
            if (Old != null)
                Braletro.Common.Helper.Caching.Cache<bgArticle>.Delete(AppSetting.CacheName + "_Article_Entity_Name_" + Old.BlogID + "_" + Old.Name);
            Braletro.Common.Helper.Caching.Cache<bgArticle>.Delete(AppSetting.CacheName + "_Article_Entity_ID_" + PostID);
            #endregion
        }
	}
}
