/*
 * Reads and writes bgArticle objects in the shared cache under two keys that both start with
 * AppSetting.CacheName. One key is built from the article ID and the other from the blog ID plus
 * the article Name. Insert and Update write only when AppSetting.CacheLevel is above 2, while the
 * Load methods and Delete run at any level.
 */
using System;
using Caching = Braletro.Common.Helper.Caching;
using Braletro.Common;
using Braletro.Article.Entity;

namespace Braletro.Article.Cache
{
	/// <summary>
	/// Article
	/// </summary>
	public class Article
	{
		#region "获取记录"
		/// <summary>
		/// 获取实体对象
		/// </summary>
		public static bgArticle Load(int PostID)
		{
			return Caching.Cache<bgArticle>.Get(AppSetting.CacheName + "_Article_Entity_ID_" + PostID);
		}
		/// <summary>
		/// 获取实体对象
		/// </summary>
		public static bgArticle Load(int BlogID, string Name)
		{
			// The key joins BlogID and Name with an underscore, so BlogID 7 with Name "intro"
			// gives CacheName + "_Article_Entity_Name_7_intro".
			return Caching.Cache<bgArticle>.Get(AppSetting.CacheName + "_Article_Entity_Name_" + BlogID + "_" + Name);
		}
		#endregion

		#region "缓存更新"
		/// <summary>
		/// 插入缓存
		/// </summary>
		public static void Insert(bgArticle Entity)
		{
			if (AppSetting.CacheLevel > 2 && Entity != null)
			{
				Caching.Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Caching.CacheItemPriority.AboveNormal);

				Caching.Cache<bgArticle>.Insert(AppSetting.CacheName + "_Article_Entity_Name_" + Entity.BlogID + "_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Caching.CacheItemPriority.AboveNormal);
			}
		}
		/// <summary>
		/// 更新缓存
		/// </summary>
		public static void Update(bgArticle Entity)
		{
			if (AppSetting.CacheLevel > 2)
			{
				// Only the ID key is refreshed here; the name-keyed entry is left as it was.
				Caching.Cache<bgArticle>.Update(AppSetting.CacheName + "_Article_Entity_ID_" + Entity.ID, Entity);
			}
		}
		/// <summary>
		/// 删除缓存
		/// </summary>
		public static void Delete(int PostID)
		{
			// Only the ID key is removed.
			Caching.Cache<bgArticle>.Delete(AppSetting.CacheName + "_Article_Entity_ID_" + PostID);
		}
		#endregion
	}
}
