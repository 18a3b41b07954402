/*
 * Caches referer entities under two keys: the referer ID and a compound of BlogID, referring URL
 * and local URL. The compound key lets a caller find an existing referer row from one visit's URLs
 * without knowing its ID. Insert writes both keys, but only when CacheLevel is above 3. Update and
 * Delete use only the ID key.
 */
using System;

using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Cache
{
    /// <summary>
    /// 此类是Ruiao.Blog.Entity.bgReferers类的Cache类。
    /// </summary>
    public class bgReferers
    {
        /// <summary>
        /// 加载实体数据。
        /// </summary>
        /// <returns>Braletro.Blog.Entity.bgReferers</returns>
        public static Braletro.Blog.Entity.bgReferers Load(System.Int32 ReferersID)
        {
            return Cache<Braletro.Blog.Entity.bgReferers>.Get(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + ReferersID);
        }

        /// <summary>
        /// 加载实体数据。
        /// </summary>
        /// <returns>Braletro.Blog.Entity.bgReferers</returns>
        public static Braletro.Blog.Entity.bgReferers Load(System.Int32 BlogID, string ReferingUrl, string LocalUrl)
        {
            // With BlogID 3, ReferingUrl "a" and LocalUrl "b", the key ends
            // "_bgReferers_Entity_BlogID_3_rUrl_a_lUrl_b"; both URLs go into the key as they are.
            return Cache<Braletro.Blog.Entity.bgReferers>.Get(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_BlogID_" + BlogID + "_rUrl_" + ReferingUrl + "_lUrl_" + LocalUrl);
        }


        /// <summary>
        /// 插入实体数据。
        /// </summary>
        public static void Insert(Braletro.Blog.Entity.bgReferers Entity)
        {
            // The threshold here is 3, higher than the blog cache's 1, so referers are cached only
            // at CacheLevel 4 and above.
            if (Braletro.Common.AppSetting.CacheLevel > 3 && Entity != null)
            {
                Cache<Braletro.Blog.Entity.bgReferers>.Insert(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + Entity.ID,
                    Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.Default);
                // This key must be built in the same order as in the three-argument Load, or the
                // lookup will not find the entry.
                Cache<Braletro.Blog.Entity.bgReferers>.Insert(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_BlogID_" + Entity.BlogID + "_rUrl_" + Entity.ReferingUrl + "_lUrl_" + Entity.LocalUrl,
                    Entity, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.Default);

            }
        }

        /// <summary>
        /// 修改实体数据。
        /// </summary>
        public static void Update(Braletro.Blog.Entity.bgReferers Entity)
        {
            if (Braletro.Common.AppSetting.CacheLevel > 3)
            {
                // Only the ID key is refreshed; the compound URL key is not changed by this call.
                Cache<Braletro.Blog.Entity.bgReferers>.Update(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + Entity.ID, Entity);
            }
        }

        /// <summary>
        /// 删除实体数据。
        /// </summary>
        public static void Delete(System.Int32 ReferersID)
        {
            // Delete runs at any CacheLevel and removes only the ID key.
            Cache<Braletro.Blog.Entity.bgReferers>.Delete(Braletro.Common.AppSetting.CacheName + "_bgReferers_Entity_ID_" + ReferersID);
        }
    }
}
