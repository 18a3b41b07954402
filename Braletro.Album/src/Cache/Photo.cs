/*
 * Stores and fetches Photo entities in the shared cache, keyed by CacheName plus the photo ID. The
 * same key is built for reading, writing and removal, so all four operations address one entry per
 * photo.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Album.Cache
{
    /// <summary>
    /// Cache logic of Photo
    /// </summary>
    public class Photo
    {
        /// <summary>
        /// Load entity from cache
        /// </summary>
        public static Braletro.Album.Entity.Photo Load(int PhotoID)
        {
            // Reads without checking CacheLevel, so lookups still happen when caching is switched
            // off.
            return Cache<Braletro.Album.Entity.Photo>.Get(AppSetting.CacheName + "_Album_Photo_Entity_ID_" + PhotoID);
        }

        /// <summary>
        /// Insert entity into cache
        /// </summary>
        public static void Insert(Braletro.Album.Entity.Photo Entity)
        {
            // Writes only at CacheLevel 2 or higher and ignores a null entity. At lower levels,
            // Load finds nothing put there by this method.
            if (AppSetting.CacheLevel <= 1 || Entity == null)
                return;

            Cache<Braletro.Album.Entity.Photo>.Insert(AppSetting.CacheName + "_Album_Photo_Entity_ID_" + Entity.ID, Entity,
                TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
        }

        /// <summary>
        /// Update entity in cache
        /// </summary>
        public static void Update(Braletro.Album.Entity.Photo Entity)
        {
            // Uses the same level check as Insert but has no null check, so a null entity throws
            // when Entity.ID is read.
            if (AppSetting.CacheLevel > 1)
                Cache<Braletro.Album.Entity.Photo>.Update(AppSetting.CacheName + "_Album_Photo_Entity_ID_" + Entity.ID, Entity);
        }

        /// <summary>
        /// Delete entity in cache
        /// </summary>
        public static void Delete(int PhotoID)
        {
            // Removal runs at every cache level.
            Cache<Braletro.Album.Entity.Photo>.Delete(AppSetting.CacheName + "_Album_Photo_Entity_ID_" + PhotoID);
        }
    }
}
