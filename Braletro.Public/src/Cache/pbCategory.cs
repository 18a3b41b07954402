/*
 * Keeps category entities in the shared cache under two keys, one by ID and one by a number paired
 * with the name. Load reads either key without checking CacheLevel and returns null on a miss.
 * Insert writes both keys only when CacheLevel is above 1, Update refreshes only the ID entry, and
 * Delete removes only the ID entry.
 */
namespace Braletro.Public.Cache
{
    using System;

    using Braletro.Common;
    using Braletro.Common.Helper;
    using Braletro.Common.Helper.Caching;

    using Braletro.Public.BusinessRules;

    using Braletro.Public.Entity;

    public class pbCategory
    {
        public static Braletro.Public.Entity.pbCategory Load(int CategoryID)
        {
            // Key example: with a cache name of S and ID 7 this reads S_pbCategory_Entity_ID_7.
            return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Get(AppSetting.CacheName + "_pbCategory_Entity_ID_" + CategoryID);
        }

        public static Braletro.Public.Entity.pbCategory Load(int BlogID, string Name)
        {
            return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Get(AppSetting.CacheName + "_pbCategory_Entity_Name_" + BlogID + "_" + Name);
        }

        public static void Insert(Braletro.Public.Entity.pbCategory Entity)
        {
            // A null entity is ignored.
            if (AppSetting.CacheLevel > 1 && Entity != null)
            {
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Insert(AppSetting.CacheName + "_pbCategory_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                // The name key uses the entity's ParentID as its number, so Load(int, string)
                // matches it when given that ParentID.
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Insert(AppSetting.CacheName + "_pbCategory_Entity_Name_" + Entity.ParentID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
            }
        }

        public static void Update(Braletro.Public.Entity.pbCategory Entity)
        {
            if (AppSetting.CacheLevel > 1)
            {
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Update(AppSetting.CacheName + "_pbCategory_Entity_ID_" + Entity.ID, Entity);
            }
        }

        public static void Delete(int CategoryID)
        {
            Braletro.Public.Entity.pbCategory Entity = Load(CategoryID);
            if (Entity != null)
            {
                Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Delete(AppSetting.CacheName + "_pbCategory_Entity_Name_" + Entity.ParentID + "_" + Entity.Name);
            }
            Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbCategory>.Delete(AppSetting.CacheName + "_pbCategory_Entity_ID_" + CategoryID);
        }
    }
}
