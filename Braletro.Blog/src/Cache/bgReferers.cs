/*
 * Caches referrer entities under two keys each: by ID, and by the combination of BlogID, referring
 * URL and local URL, both prefixed with AppSetting.CacheName. Entries are stored or updated only
 * at CacheLevel 4 or higher, a stricter threshold than the blog cache uses. Update and Delete
 * touch both the ID key and the composite key.
 */
using System;
using Braletro.Blog.Entity;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Cache
{
    public class bgReferers
    {
        public static Braletro.Blog.Entity.bgReferers Load(int ReferersID)
        {
            return Cache<Braletro.Blog.Entity.bgReferers>.Get(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + ReferersID);
        }

        /// <summary>
        /// The key concatenates the three values, so BlogID 7, ReferingUrl "a" and LocalUrl "b"
        /// give CacheName + "_bgReferers_Entity_BlogID_7_rUrl_a_lUrl_b". Insert must build the key
        /// the same way for lookups to hit.
        /// </summary>
        public static Braletro.Blog.Entity.bgReferers Load(int BlogID, string ReferingUrl, string LocalUrl)
        {
            return Cache<Braletro.Blog.Entity.bgReferers>.Get(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_BlogID_" + BlogID + "_rUrl_" + ReferingUrl + "_lUrl_" + LocalUrl);
        }

        public static void Insert(Braletro.Blog.Entity.bgReferers Entity)
        {
            if (Braletro.Common.AppSetting.CacheLevel > 3 && Entity != null)
            {
                Cache<Braletro.Blog.Entity.bgReferers>.Insert(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                Cache<Braletro.Blog.Entity.bgReferers>.Insert(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_BlogID_" + Entity.BlogID + "_rUrl_" + Entity.ReferingUrl + "_lUrl_" + Entity.LocalUrl, Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
            }
        }

        public static void Update(Braletro.Blog.Entity.bgReferers Entity)
        {
            if (Braletro.Common.AppSetting.CacheLevel > 3)
            {
                Braletro.Blog.Entity.bgReferers Old = Load(Entity.ID);
                if (Old != null && (Old.BlogID != Entity.BlogID || Old.ReferingUrl != Entity.ReferingUrl || Old.LocalUrl != Entity.LocalUrl))
                    Cache<Braletro.Blog.Entity.bgReferers>.Delete(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_BlogID_" + Old.BlogID + "_rUrl_" + Old.ReferingUrl + "_lUrl_" + Old.LocalUrl);
                Cache<Braletro.Blog.Entity.bgReferers>.Update(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + Entity.ID, Entity);
                Cache<Braletro.Blog.Entity.bgReferers>.Update(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_BlogID_" + Entity.BlogID + "_rUrl_" + Entity.ReferingUrl + "_lUrl_" + Entity.LocalUrl, Entity);
            }
        }


        public static void Delete(int ReferersID)
        {
            Braletro.Blog.Entity.bgReferers Entity = Load(ReferersID);
            if (Entity != null)
                Cache<Braletro.Blog.Entity.bgReferers>.Delete(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_BlogID_" + Entity.BlogID + "_rUrl_" + Entity.ReferingUrl + "_lUrl_" + Entity.LocalUrl);
            Cache<Braletro.Blog.Entity.bgReferers>.Delete(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + ReferersID);
        }
    }
}
