/*
 * Keeps skin entities in a shared cache keyed by the configured cache name, a fixed prefix and the
 * skin path, so every method here must build that exact key to reach the same entry. Insert and
 * Update write only when the cache level is above zero, while Load and Delete run at any cache
 * level.
 */
using System;
using System.Web;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Blog.Entity;

namespace Braletro.Blog.Cache
{
	/// <summary>
	/// Skin 的摘要说明
	/// </summary>
	public class Skin
	{
        /// <summary>
        /// 读取数据 - 皮肤
        /// </summary>
        /// <param name="SkinPath">皮肤物理路径</param>
        public static Braletro.Blog.Entity.Skin Load(string SkinPath)
        {
            return Cache<Braletro.Blog.Entity.Skin>.Get(AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + SkinPath);
        }

        /// <summary>
		/// 插入数据 - 皮肤
		/// </summary>
		public static void Insert(Braletro.Blog.Entity.Skin Entity)
		{
            if (AppSetting.CacheLevel > 0 && Entity != null)
            {
                // The key uses the entity's own SkinPath, so a later Load or Delete must pass that
                // same path to find this entry.
                Cache<Braletro.Blog.Entity.Skin>.Insert(AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + Entity.SkinPath, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
            }
		}

		/// <summary>
		/// 更新数据 - 皮肤
		/// </summary>
		public static void Update(Braletro.Blog.Entity.Skin Entity)
		{
            if (AppSetting.CacheLevel > 0)
            {
                Cache<Braletro.Blog.Entity.Skin>.Update(AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + Entity.SkinPath, Entity);
            }
		}

		/// <summary>
		/// 删除数据 - 皮肤
		/// </summary>
		public static void Delete(string SkinPath)
		{
            Cache<Braletro.Blog.Entity.Skin>.Delete(AppSetting.CacheName + "_Blog_Skin_Entity_SkinPath_" + SkinPath);
		}
	}
}
