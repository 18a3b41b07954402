/*
 * Keeps comment entities in the shared typed cache under one key built from the configured cache
 * name, "_pbComment_Entity_ID_" and the comment ID, so Load, Insert, Update and Delete all address
 * the same entry. Insert and Update act only when the cache level is above 3, while Load and
 * Delete always run.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	public class pbComment
	{
		public static Braletro.Public.Entity.pbComment Load(int CommentID)
		{
			return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbComment>.Get(
				AppSetting.CacheName + "_pbComment_Entity_ID_" + CommentID);
		}

		public static void Insert(Braletro.Public.Entity.pbComment Entity)
		{
			// A null entity is skipped because its ID is needed to build the key.
			if (AppSetting.CacheLevel > 3 && Entity != null)
			{
				Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbComment>.Insert(
					AppSetting.CacheName + "_pbComment_Entity_ID_" + Entity.ID,
					Entity,
					System.TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
					Braletro.Common.Helper.Caching.CacheItemPriority.Default);
			}
		}

		public static void Update(Braletro.Public.Entity.pbComment Entity)
		{
			if (AppSetting.CacheLevel > 3)
			{
				Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbComment>.Update(
					AppSetting.CacheName + "_pbComment_Entity_ID_" + Entity.ID,
					Entity);
			}
		}

		public static void Delete(int CommentID)
		{
			Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.pbComment>.Delete(
				AppSetting.CacheName + "_pbComment_Entity_ID_" + CommentID);
		}
	}
}
