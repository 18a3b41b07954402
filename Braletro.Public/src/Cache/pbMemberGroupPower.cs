/*
 * Keeps member group permission entities in the shared cache under two keys built from
 * AppSetting.CacheName: one by record ID and one by SysType plus MemberGroupID. Insert and Update
 * act only when CacheLevel is above 1, while Load and Delete always act, so at a lower level every
 * load misses.
 */
using System;
using Braletro.Common.Helper.Caching;
using Braletro.Common;

namespace Braletro.Public.Cache
{
    public class pbMemberGroupPower
    {
        public static Entity.pbMemberGroupPower Load(int MemberGroupPowerID)
        {
            return Cache<Entity.pbMemberGroupPower>.Get(AppSetting.CacheName + "_pbMemberGroupPower_Entity_ID_" + MemberGroupPowerID);
        }

        /// <summary>
        /// Reads the second key, so SysType must be cased as it was when the entity was inserted.
        /// </summary>
        public static Entity.pbMemberGroupPower Load(string SysType, int MemberGroupID)
        {
            return Cache<Entity.pbMemberGroupPower>.Get(AppSetting.CacheName + "_pbMemberGroupPower_Entity_SysType_" + SysType + "_MemberGroupID_" + MemberGroupID);
        }

        public static void Insert(Entity.pbMemberGroupPower Entity)
        {
            // Null entities are skipped; both keys point to the same entity and expire after
            // CacheTimeOut seconds.
            if (AppSetting.CacheLevel > 1 && Entity != null)
            {
                Cache<Entity.pbMemberGroupPower>.Insert(AppSetting.CacheName + "_pbMemberGroupPower_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
                Cache<Entity.pbMemberGroupPower>.Insert(AppSetting.CacheName + "_pbMemberGroupPower_Entity_SysType_" + Entity.SysType + "_MemberGroupID_" + Entity.MemberGroupID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
            }
        }

        public static void Update(Entity.pbMemberGroupPower Entity)
        {
            if (AppSetting.CacheLevel > 1)
            {
                // Only the by-ID key is refreshed.
                Cache<Entity.pbMemberGroupPower>.Update(AppSetting.CacheName + "_pbMemberGroupPower_Entity_ID_" + Entity.ID, Entity);
            }
        }

        public static void Delete(int MemberGroupPowerID)
        {
            // The SysType key is found through the entity cached under the by-ID key.
            Entity.pbMemberGroupPower entity = Load(MemberGroupPowerID);
            if (entity != null)
            {
                Cache<Entity.pbMemberGroupPower>.Delete(AppSetting.CacheName + "_pbMemberGroupPower_Entity_SysType_" + entity.SysType + "_MemberGroupID_" + entity.MemberGroupID);
            }
            Cache<Entity.pbMemberGroupPower>.Delete(AppSetting.CacheName + "_pbMemberGroupPower_Entity_ID_" + MemberGroupPowerID);
        }
    }
}
