/*
 * Caches layout blocks in the shared typed cache under two keys, one by block ID and one by owner
 * plus page name, so a block can be looked up either way. Insert writes both keys with the
 * configured timeout, while Update and Delete touch only the ID key.
 */
using System;
using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.Cache
{
	/// <summary>
	/// 区块数据缓存操作类. 
	/// </summary>
	public class wpLayout
	{
		#region 缓存读取、插入、删除
		/// <summary>
		/// 根据区块数据编号读取区块数据缓存
		/// </summary>
		/// <param name="LayoutID">区块ID</param>
		/// <returns>需要的区块数据对象</returns>
		public static Braletro.Public.Entity.wpLayout Load(int LayoutID)
		{
			string CacheKey=AppSetting.CacheName+"_wpLayout_Entity_ID_"+LayoutID;
			return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Get(CacheKey);
		}

		/// <summary>
		/// 根据拥有者编号及页面名称读取区块数据缓存
		/// </summary>
		/// <param name="OwnerID">拥有者编号(小于等于0：共用区块;大于0:私有区块)</param>
		/// <param name="Page">HTML页面名称</param>
		/// <returns>需要的区块数据对象</returns>
		public static Braletro.Public.Entity.wpLayout Load(int OwnerID,string Page)
		{
			string CacheKey=AppSetting.CacheName+"_wpLayout_Entity_OwnerID_"+OwnerID+"_Page_"+Page;
			return Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Get(CacheKey);
		}

		/// <summary>
		/// 插入区块缓存
		/// </summary>
		/// <param name="Entity">区块数据对象引用</param>
		public static void Insert(Braletro.Public.Entity.wpLayout Entity)
		{
			// Nothing is cached when CacheLevel is 1 or lower or the entity is null, so both Load
			// methods then miss.
			if(AppSetting.CacheLevel<=1 || Entity==null)
			{
				return;
			}

			//编号索引缓存
			string CacheKey=AppSetting.CacheName+"_wpLayout_Entity_ID_"+Entity.ID;
			Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Insert(CacheKey,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Default);//数据缓存

			//OwnerID,Page索引缓存
			CacheKey=AppSetting.CacheName+"_wpLayout_Entity_OwnerID_"+Entity.OwnerID+"_Page_"+Entity.Page;
			// The same entity is stored again under the owner/page key with the same timeout.
			Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Insert(CacheKey,Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Default);//数据缓存
		}

		/// <summary>
		/// 更新区块缓存
		/// </summary>
		/// <param name="Entity">区块数据对象引用</param>
		public static void Update(Braletro.Public.Entity.wpLayout Entity)
		{
			// Only the ID entry is refreshed; the owner/page entry is not touched here.
			if(AppSetting.CacheLevel>1)
			{
				string CacheKey=AppSetting.CacheName+"_wpLayout_Entity_ID_"+Entity.ID;
				Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Update(CacheKey,Entity);//数据缓存
			}
		}

		/// <summary>
		/// 删除区块缓存
		/// </summary>
		/// <param name="LayoutID">区块ID</param>
		public static void Delete(int LayoutID)
		{
			// Only the ID-keyed entry is removed; the owner/page entry is left to its timeout.
			string CacheKey=AppSetting.CacheName+"_wpLayout_Entity_ID_"+LayoutID;
			Braletro.Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Delete(CacheKey);
		}
		#endregion
	}
}
