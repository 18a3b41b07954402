/*
 * Wraps the shared cache for skin entities under one key per skin path: CacheName, then
 * "_Blog_Skin_Entity_SkinPath_", then the path. Load, Insert, Update and Delete therefore all
 * address the same entry. AppSetting.CacheLevel gates only the writes; reads and deletes always
 * reach the cache.
 */
using System;

namespace Braletro.Blog.Cache
{
    /// <summary>
    /// Table:Skin 数据存储主体Parameter管理
    /// </summary>
    public class Skin
    {

        /// <summary>
        /// 装载Skin 实体
        /// </summary>
        public static Braletro.Blog.Entity.Skin Load(string SkinPath)
        {
            // Load is not gated by CacheLevel, so the cache is queried even at level 0.
            return Braletro.Common.Helper.Caching.Cache<Braletro.Blog.Entity.Skin >.Get(Braletro.Common.AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + SkinPath);

        }

        /// <summary>
        /// 插入Skin 实体
        /// </summary>
        public static void Insert(Braletro.Blog.Entity.Skin Entity)
        {
            // Stores the entity for AppSetting.CacheTimeOut seconds. A null entity is skipped
            // because its SkinPath is needed to build the key.
            if (Braletro.Common.AppSetting.CacheLevel > 0 && Entity != null)
                Braletro.Common.Helper.Caching.Cache<Braletro.Blog.Entity.Skin>.Insert(Braletro.Common.AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + Entity.SkinPath, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.Normal);
        }

        /// <summary>
        /// 更新Skin 实体
        /// </summary>
        public static void Update(Braletro.Blog.Entity.Skin Entity)
        {
            // Unlike Insert, this has no null check, so Entity must be non-null whenever
            // CacheLevel is above 0.
            if (Braletro.Common.AppSetting.CacheLevel > 0) Braletro.Common.Helper.Caching.Cache<Braletro.Blog.Entity.Skin>.Update(Braletro.Common.AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + Entity.SkinPath, Entity);


        }

        /// <summary>
        /// 删除Skin 实体
        /// </summary>
        public static void Delete(string SkinPath)
        {
            Braletro.Common.Helper.Caching.Cache<Braletro.Blog.Entity.Skin >.Delete(Braletro.Common.AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + SkinPath);

        }


    }
}
