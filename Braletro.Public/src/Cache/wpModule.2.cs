/*
 * Keeps wpModule entities in a typed cache under two keys, one built from the ID and one from the
 * Name, each prefixed with the configured cache name. Insert writes both keys, but only when
 * caching is enabled. Update and Delete use only the ID key, so the Name entry is left as it was.
 */
using System;
using System.Web;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common;

namespace Braletro.Public.Cache
{
    public class wpModule
    {
        public static Braletro.Public.Entity.wpModule Load(int ModuleID)
        {
            return Cache<Braletro.Public.Entity.wpModule>.Get("" + AppSetting.CacheName + "_wpModule_Entity_ID_" + ModuleID + "");
        }

        public static Braletro.Public.Entity.wpModule Load(string Name)
        {
            return Cache<Braletro.Public.Entity.wpModule>.Get("" + AppSetting.CacheName + "_wpModule_Entity_Name_" + Name + "");
        }

        public static void Insert(Braletro.Public.Entity.wpModule Entity)
		{
			// A CacheLevel of zero or less turns off writes, while the loads still read from the
			// cache.
			if (AppSetting.CacheLevel > 0)
			{
                if (Entity != null)
                {
                    // Both entries expire after CacheTimeOut seconds, so a value of 300 keeps them
                    // for five minutes.
                    Cache<Braletro.Public.Entity.wpModule>.Insert(AppSetting.CacheName + "_wpModule_Entity_ID_" + Entity.ID + "", Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
                    Cache<Braletro.Public.Entity.wpModule>.Insert(AppSetting.CacheName + "_wpModule_Entity_Name_" + Entity.Name + "", Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
                }
            }
        }

        public static void Update(Braletro.Public.Entity.wpModule Entity)
        {
			if (AppSetting.CacheLevel > 0)
			{
                Cache<Braletro.Public.Entity.wpModule>.Update("" + AppSetting.CacheName + "_wpModule_Entity_ID_" + Entity.ID + "", Entity);
			}
        }

		public static void Delete(int ModuleID)
		{
            // Removal runs whatever the CacheLevel is.
            Cache<Braletro.Public.Entity.wpModule>.Delete("" + AppSetting.CacheName + "_wpModule_Entity_ID_" + ModuleID + "");
		}
    }
}
