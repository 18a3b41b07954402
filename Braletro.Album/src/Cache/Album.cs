/*
 * Reads, stores, replaces and removes album entities in a typed cache. Each entry is keyed by the
 * configured cache name plus "_Album_Entity_ID_" and the album ID, so all four methods reach the
 * same entry for a given ID.
 */
using System;

using Braletro.Common;

namespace Braletro.Album.Cache
{
	public class Album
	{
        public static Entity.Album Load(int AlbumID)
        {
            return Braletro.Common.Helper.Caching.Cache<Entity.Album>.Get(AppSetting.CacheName + "_Album_Entity_ID_" + AlbumID.ToString());
        }
        
        public static void Insert(Entity.Album Entity)
        {
            // Entries are only written when CacheLevel is above 1 and the entity is non-null,
            // while Load and Delete run at any level.
            if (AppSetting.CacheLevel > 1 && Entity != null)
            {
                Braletro.Common.Helper.Caching.Cache<Entity.Album>.Insert(AppSetting.CacheName + "_Album_Entity_ID_" + Entity.ID.ToString(), Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.NotRemovable);
            }
        }
        
        public static void Update(Entity.Album Entity)
        {
            if (AppSetting.CacheLevel > 1)
            {
                // Unlike Insert, this call passes no timeout or priority.
                Braletro.Common.Helper.Caching.Cache<Entity.Album>.Update(AppSetting.CacheName + "_Album_Entity_ID_" + Entity.ID.ToString(), Entity);
            }
        }
        
        public static void Delete(int AlbumID)
        {
            Braletro.Common.Helper.Caching.Cache<Entity.Album>.Delete(AppSetting.CacheName + "_Album_Entity_ID_" + AlbumID.ToString());
        }
	}
}
