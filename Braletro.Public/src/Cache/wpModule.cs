/*
 * Caches module entities by ID and by name, with each key prefixed by AppSetting.CacheName. Insert
 * writes both keys with the same timeout, while Update and Delete touch only the ID key, so a name
 * entry stays as it was inserted until it expires.
 */
using System;

using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Entity;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	#region wpModule：缓存
	/// <summary>
	/// wpModule：缓存
	/// </summary>
	public class wpModule
	{
		#region 读取对象
		/// <summary>
		/// 读取一条记录
		/// </summary>
		/// <param name="ModuleID">模块ID</param>
		/// <returns></returns>
		static public Braletro.Public.Entity.wpModule Load( int ModuleID )
		{
			// Key example: CacheName "Site" and ModuleID 4 give "Site_wpModule_Entity_ID_4".
			return Cache<Braletro.Public.Entity.wpModule>.Get( AppSetting.CacheName + "_wpModule_Entity_ID_" + ModuleID );
		}
		/// <summary>
		/// 读取一条记录
		/// </summary>
		/// <param name="Name">模块名称</param>
		/// <returns></returns>
		static public Braletro.Public.Entity.wpModule Load( string Name )
		{
			return Cache<Braletro.Public.Entity.wpModule>.Get( AppSetting.CacheName + "_wpModule_Entity_Name_" + Name);
		}
		#endregion
		
		#region 写入/更新/删除对象
		/// <summary>
		/// 写入缓存对象
		/// </summary>
		/// <param name="Entity">wpModule实体</param>
		static public void Insert( Braletro.Public.Entity.wpModule Entity )
		{
			// Caching is off at a CacheLevel of zero or below, and null entities are ignored.
			if( AppSetting.CacheLevel <= 0 || Entity == null ) return;
			// Both entries expire CacheTimeOut seconds after they are written.
			Cache<Braletro.Public.Entity.wpModule>.Insert( AppSetting.CacheName + "_wpModule_Entity_ID_" + Entity.ID, Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Normal);
			Cache<Braletro.Public.Entity.wpModule>.Insert( AppSetting.CacheName + "_wpModule_Entity_Name_" + Entity.Name, Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Normal);
		}
		/// <summary>
		/// 更新缓存对象
		/// </summary>
		/// <param name="Entity">wpModule实体</param>
		static public void Update( Braletro.Public.Entity.wpModule Entity )
		{
			// Update does nothing when caching is off.
			if( AppSetting.CacheLevel <= 0 ) return;
			Cache<Braletro.Public.Entity.wpModule>.Update( AppSetting.CacheName + "_wpModule_Entity_ID_" + Entity.ID, Entity);
		}
		/// <summary>
		/// 删除缓存对象
		/// </summary>
		/// <param name="ModuleID">模块id</param>
		static public void Delete( int ModuleID )
		{
			// Runs even when caching is off, clearing any entry written earlier.
			Cache<Braletro.Public.Entity.wpModule>.Delete( AppSetting.CacheName + "_wpModule_Entity_ID_" + ModuleID);
		}
		#endregion
	}
	#endregion
}
