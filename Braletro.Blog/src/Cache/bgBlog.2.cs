/*
 * Caches blog entities so one blog can be found by ID, by Name or by MemberID. Each lookup key is
 * AppSetting.CacheName plus a fixed tag and the value. Insert writes the same entity under all
 * three keys, but only when CacheLevel is above 1. Update and Delete touch only the ID key and
 * leave the Name and MemberID entries as they are. Each Load returns whatever the cache holds for
 * its key.
 */
using System;

using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Cache
{
    /// <summary>
    /// 此类是Ruiao.Blog.Entity.bgBlog类的Cache类。
    /// </summary>
    public class bgBlog
    {
        /// <summary>
        /// 加载实体数据。
        /// </summary>
        /// <returns>Braletro.Blog.Entity.bgBlog</returns>
        public static Braletro.Blog.Entity.bgBlog Load(System.Int32 BlogID)
        {
            // With CacheName "X" and BlogID 5, the key is "X_bgBlog_Entity_ID_5", the same key
            // Insert builds from Entity.ID.
            return Cache<Braletro.Blog.Entity.bgBlog>.Get(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + BlogID);
        }

        /// <summary>
        /// 加载实体数据。
        /// </summary>
        /// <returns>Braletro.Blog.Entity.bgBlog</returns>
        public static Braletro.Blog.Entity.bgBlog Load(System.String Name)
        {
            // This key matches the Name entry written by Insert, so a name lookup finds an entity
            // only if it was inserted through Insert.
            return Cache<Braletro.Blog.Entity.bgBlog>.Get(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_Name_" + Name);
        }

        /// <summary>
        /// 根据会员ID加载数据。
        /// </summary>
        public static Braletro.Blog.Entity.bgBlog LoadDataByMemberID(System.Int32 MemberID)
        {
            return Cache<Braletro.Blog.Entity.bgBlog>.Get(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_MemberID_" + MemberID);
        }


        /// <summary>
        /// 插入实体数据。
        /// </summary>
        public static void Insert(Braletro.Blog.Entity.bgBlog Entity)
        {
            // At CacheLevel 0 or 1 nothing is stored, so every Load misses; a null entity is
            // skipped because the keys read its fields.
            if (Braletro.Common.AppSetting.CacheLevel > 1 && Entity != null)
            {
                Cache<Braletro.Blog.Entity.bgBlog>.Insert(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + Entity.ID,
                    Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.Default);
                // The second and third keys point at the same entity as the ID key, so one Insert
                // serves all three Load overloads.
                Cache<Braletro.Blog.Entity.bgBlog>.Insert(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_Name_" + Entity.Name,
                    Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.Default);
                Cache<Braletro.Blog.Entity.bgBlog>.Insert(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_MemberID_" + Entity.MemberID,
                    Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.Default);

            }
        }

        /// <summary>
        /// 修改实体数据。
        /// </summary>
        public static void Update(Braletro.Blog.Entity.bgBlog Entity)
        {
            if (Braletro.Common.AppSetting.CacheLevel > 1)
            {
                // Only the ID key is refreshed; the Name and MemberID keys are not changed by this
                // call.
                Cache<Braletro.Blog.Entity.bgBlog>.Update(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + Entity.ID, Entity);
            }
        }

        /// <summary>
        /// 删除实体数据。
        /// </summary>
        public static void Delete(System.Int32 BlogID)
        {
            // Unlike Insert and Update, Delete runs at any CacheLevel and removes only the ID key.
            Cache<Braletro.Blog.Entity.bgBlog>.Delete(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + BlogID);
        }
    }
}
