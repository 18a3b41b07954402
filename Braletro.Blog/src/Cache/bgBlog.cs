/*
 * Keeps blog entities in the shared cache under three keys each: by ID, by Name and by MemberID,
 * all prefixed with AppSetting.CacheName. Insert writes all three keys, while Update and Delete
 * touch only the ID key, so the Name and MemberID entries keep the object stored last until they
 * expire. The Load methods only read the cache and never touch the database.
 */
using System;
using Braletro.Blog.Entity;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Cache
{
    public class bgBlog
    {
        public static Braletro.Blog.Entity.bgBlog Load(int BlogID)
        {
            return Cache<Braletro.Blog.Entity.bgBlog>.Get(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + BlogID);
        }

        public static Braletro.Blog.Entity.bgBlog Load(string Name)
        {
            return Cache<Braletro.Blog.Entity.bgBlog>.Get(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_Name_" + Name);
        }

        public static Braletro.Blog.Entity.bgBlog LoadDataByMemberID(int MemberID)
        {
            return Cache<Braletro.Blog.Entity.bgBlog>.Get(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_MemberID_" + MemberID);
        }

        /// <summary>
        /// Skipped when CacheLevel is 2 or less or the entity is null; each of the three keys
        /// expires after CacheTimeOut seconds.
        /// </summary>
        public static void Insert(Braletro.Blog.Entity.bgBlog Entity)
        {
            if (Braletro.Common.AppSetting.CacheLevel > 1 && Entity != null)
            {
                Cache<Braletro.Blog.Entity.bgBlog>.Insert(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                Cache<Braletro.Blog.Entity.bgBlog>.Insert(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_Name_" + Entity.Name, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                Cache<Braletro.Blog.Entity.bgBlog>.Insert(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_MemberID_" + Entity.MemberID, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
            }
        }

        /// <summary>
        /// Unlike Insert, there is no null check here, so Entity must not be null when CacheLevel
        /// exceeds 1.
        /// </summary>
        public static void Update(Braletro.Blog.Entity.bgBlog Entity)
        {
            if (Braletro.Common.AppSetting.CacheLevel > 1)
            {
                Cache<Braletro.Blog.Entity.bgBlog>.Update(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + Entity.ID, Entity);
            }
        }


        public static void Delete(int BlogID)
        {
            Cache<Braletro.Blog.Entity.bgBlog>.Delete(Braletro.Common.AppSetting.CacheName + "_bgBlog_Entity_ID_" + BlogID);
        }
    }
}
