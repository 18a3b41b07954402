/*
 * Keeps comment entities in the shared cache under the key CacheName + "_pbComment_Entity_ID_" +
 * ID, so all four methods address the same entry for a given ID. Insert and Update act only when
 * AppSetting.CacheLevel is above 3, while Load and Delete act at any level.
 */
using System;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;
using Caltenix.DataType;


namespace Braletro.Public.Cache
{
	/// <summary>
	/// 评论高速缓存类
	/// </summary>
	public class pbComment
	{
	    /// <summary>
	    /// 通过ID获得对象
	    /// </summary>
	    public static Braletro.Public.Entity.pbComment Load(int CommentID)
		{
			return Cache<Braletro.Public.Entity.pbComment>.Get(AppSetting.CacheName + "_pbComment_Entity_ID_" + CommentID);
		}
		
		
		/// <summary>
		/// 评论对象存储到高速缓存
		/// </summary>
		public static void Insert(Braletro.Public.Entity.pbComment Entity)
		{
			// A null entity is skipped because building the key needs Entity.ID.
			if(AppSetting.CacheLevel>3 && Entity!=null)
			{
			    Cache<Braletro.Public.Entity.pbComment>.Insert(AppSetting.CacheName + "_pbComment_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Default);
}
		}
		
		
		/// <summary>
		/// 更新pbComment对象高速缓存
		/// </summary>
		public static void Update(Braletro.Public.Entity.pbComment Entity)
		{
			if(AppSetting.CacheLevel>3)
			{
			    Cache<Braletro.Public.Entity.pbComment>.Update(AppSetting.CacheName + "_pbComment_Entity_ID_" + Entity.ID, Entity);
			}
		}
		
		
				
		/// <summary>
		/// 删除pbComment对象高速缓存
		/// </summary>
		public static void Delete(int CommentID)
		{
			Cache<Braletro.Public.Entity.pbComment>.Delete(AppSetting.CacheName + "_pbComment_Entity_ID_" + CommentID);
			}
	}
}
