/*
 * Caches article entities under two keys at once, one from the post ID and one from the blog ID
 * plus Name; Insert and Update write both, while Update and Delete first read the ID entry to
 * learn the old Name key.
 */
using System;

using Braletro.Common;
using Braletro.Common.Helper.Caching;

using Braletro.Blog.Entity;
using Braletro.Blog.Article.Entity;

namespace Braletro.Blog.Article.Cache
{
	public class Article
	{
		public static bgArticle Load(int PostID) {
			return Cache<bgArticle>.Get(AppSetting.CacheName + "_Article_Entity_ID_" + PostID);
		}
		
		public static bgArticle Load(int BlogID, string Name) {
			// Post 5 of blog 3 named "hi" is found here as "..._Name_3_hi"; a null Name adds
			// nothing to the key.
			return Cache<bgArticle>.Get(AppSetting.CacheName + "_Article_Entity_Name_" + BlogID + "_" + Name);
		}
		
		public static void Insert(bgArticle Entity) {
			
			// Nothing is cached unless CacheLevel exceeds 2; both entries expire after
			// CacheTimeOut seconds.
			if (AppSetting.CacheLevel > 2 && Entity != null) {
				Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut));
				Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_Name_" + Entity.BlogID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut));
			}
		}
		
		public static void Update(bgArticle Entity) {
			if (AppSetting.CacheLevel > 2) {
				// Entity must be non-null here; the old Name key is dropped so that a renamed
				// article leaves no stale entry.
				bgArticle Old = Load(Entity.ID);
				if (Old != null)
					Cache<bgArticle>.Delete(AppSetting.CacheName + "_Article_Entity_Name_" + Old.BlogID + "_" + Old.Name);
				Cache<bgArticle>.Update(AppSetting.CacheName + "_Article_Entity_ID_" + Entity.ID, Entity);
				Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_Name_" + Entity.BlogID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut));
			}
		}
		
		public static void Delete(int PostID) {
			// Read before the ID key is deleted, since only the cached entity tells which Name key
			// to remove.
			bgArticle Old = Load(PostID);
			if (Old != null)
				Cache<bgArticle>.Delete(AppSetting.CacheName + "_Article_Entity_Name_" + Old.BlogID + "_" + Old.Name);
			Cache<bgArticle>.Delete(AppSetting.CacheName + "_Article_Entity_ID_" + PostID);
		}
	}
}
