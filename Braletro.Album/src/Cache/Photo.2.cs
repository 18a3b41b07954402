using System;

namespace Braletro.Album.Cache
{
	public class Photo
	{
		public static Braletro.Album.Entity.Photo Load(int PhotoID)
		{
			return Braletro.Common.Helper.Caching.Cache<Braletro.Album.Entity.Photo>.Get(Braletro.Common.AppSetting.CacheName + "_Album_Photo_Entity_ID_" + PhotoID);
		}
		
		public static void Insert(Braletro.Album.Entity.Photo Entity)
		{
			
			if(Braletro.Common.AppSetting.CacheLevel > 1 && Entity != null)
			{
				Braletro.Common.Helper.Caching.Cache<Braletro.Album.Entity.Photo>.Insert(Braletro.Common.AppSetting.CacheName + "_Album_Photo_Entity_ID_" + Entity.ID , Entity, System.TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.BelowNormal);
			}
		}

		public static void Update(Braletro.Album.Entity.Photo Entity)
		{
			if(Braletro.Common.AppSetting.CacheLevel > 1)
			{
				Braletro.Common.Helper.Caching.Cache<Braletro.Album.Entity.Photo>.Update(Braletro.Common.AppSetting.CacheName + "_Album_Photo_Entity_ID_" + Entity.ID , Entity);
			}
		}
		
		public static void Delete(int BlogID)
		{
			Braletro.Common.Helper.Caching.Cache<Braletro.Album.Entity.Photo>.Delete(Braletro.Common.AppSetting.CacheName + "_Album_Photo_Entity_ID_" + BlogID);
		}
	}
} 
