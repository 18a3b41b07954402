/*
 * Keeps bgBlogStar rating entities in the shared Cache<T> store under two keys built from
 * AppSetting.CacheName, one by the entity's own ID and one by its BlogID. Insert writes both keys,
 * only when CacheLevel is above zero, each with a CacheTimeOut-second expiry and NotRemovable
 * priority. Load and LoadByBlogID each read one of those keys. Update and Delete act on the ID key
 * alone.
 */
using System;

using Braletro.Common;
using Braletro.Common.Helper.Caching;


namespace Braletro.Blog.Cache
{
	/// <summary>
	/// Blog系统，此为博客的星星评价实体类的缓存类。
	/// </summary>
	public class bgBlogStar
	{
		/// <summary>
		/// 载入缓存
		/// </summary>
		/// <param name="BlogStarID">博客评价编号 (主键ID)</param>
		/// <returns>数据实体</returns>
		public static Braletro.Blog.Entity.bgBlogStar Load(int BlogStarID)
		{
			// For BlogStarID 7 the key is CacheName + "_bgBlogStar_Entity_ID_7", matching the
			// first key Insert writes.
			return Cache<Braletro.Blog.Entity.bgBlogStar>.Get(AppSetting.CacheName + "_bgBlogStar_Entity_ID_" + BlogStarID);
		}
        /// <summary>
		/// 载入缓存
		/// </summary>
		/// <param name="BlogID">博客编号</param>
		/// <returns>数据实体</returns>
		public static Braletro.Blog.Entity.bgBlogStar LoadByBlogID(int BlogID)
		{
			return Cache<Braletro.Blog.Entity.bgBlogStar>.Get(AppSetting.CacheName + "_bgBlogStar_Entity_BlogID_" + BlogID);
		}

		/// <summary>
		/// 插入缓存
		/// </summary>
		/// <param name="Entity">博客评价实体</param>
		public static void Insert(Braletro.Blog.Entity.bgBlogStar Entity)
		{
            // Nothing is stored when the entity is null or CacheLevel is 0 or below.
            if (AppSetting.CacheLevel > 0 && Entity != null)
            {
			    Cache<Braletro.Blog.Entity.bgBlogStar>.Insert(AppSetting.CacheName + "_bgBlogStar_Entity_ID_" + Entity.ID,
                                                                Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
                                                                CacheItemPriority.NotRemovable);
			    // The same object is stored a second time so that LoadByBlogID can find it by
			    // blog.
			    Cache<Braletro.Blog.Entity.bgBlogStar>.Insert(AppSetting.CacheName + "_bgBlogStar_Entity_BlogID_" + Entity.BlogID,
                                                                Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
                                                                CacheItemPriority.NotRemovable);
            }
		}


		/// <summary>
		/// 更新缓存
		/// </summary>
		/// <param name="Entity">博客评价实体</param>
		public static void Update(Braletro.Blog.Entity.bgBlogStar Entity)
		{
			// Only the ID-keyed entry is refreshed; the BlogID entry stays as Insert stored it.
			if (AppSetting.CacheLevel > 0)
				Cache<Braletro.Blog.Entity.bgBlogStar>.Update(AppSetting.CacheName + "_bgBlogStar_Entity_ID_" + Entity.ID,
														Entity);
		}


		/// <summary>
		/// 移除缓存
		/// </summary>
		/// <param name="BlogStarID">博客评价编号 (主键ID)</param>
		public static void Delete(int BlogStarID)
		{
			// Runs whatever CacheLevel is and clears only the ID key.
			Cache<Braletro.Blog.Entity.bgBlogStar>.Delete(AppSetting.CacheName + "_bgBlogStar_Entity_ID_" + BlogStarID);
		}
	}
}
