/*
 * Keeps channel entities in the shared cache under two keys, one built from the ID and one from
 * the name, both prefixed with AppSetting.CacheName. Insert writes both keys with the same
 * timeout. Update replaces the ID entry and moves the name entry from the old name to the new one.
 * Delete drops both keys. The two Load overloads only read, and filling the cache after a database
 * read is left to the caller.
 */
using System;

using NHibernate;
using NHibernate.Cfg;
using NHibernate.Mapping;
using NHibernate.Metadata;
using NHibernate.Criterion;

using Braletro.Common.DataAccess;
using Braletro.Common.Exception;

using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Entity;
using Braletro.Public.Entity;

namespace Braletro.Public.Cache
{
	#region pbChannel：缓存
	/// <summary>
	/// pbChannel：缓存
	/// </summary>
	public class pbChannel
	{
		#region 读取对象
		/// <summary>
		/// 读取一条记录
		/// </summary>
		/// <param name="ChannelID">栏目ID</param>
		/// <returns></returns>
		static public Braletro.Public.Entity.pbChannel Load( int ChannelID )
		{
			// Key example: CacheName "Site" and ChannelID 12 give "Site_pbChannel_Entity_ID_12",
			// and Insert, Update and Delete build the same string.
			return Cache<Braletro.Public.Entity.pbChannel>.Get( AppSetting.CacheName + "_pbChannel_Entity_ID_" + ChannelID );
		}
		
		/// <summary>
		/// 读取一条记录
		/// </summary>
		/// <param name="Name">栏目名</param>
		/// <returns></returns>
		static public Braletro.Public.Entity.pbChannel Load( string Name )
		{
			return Cache<Braletro.Public.Entity.pbChannel>.Get( AppSetting.CacheName + "_pbChannel_Entity_Name_" + Name);
		}
		#endregion
		
		#region 写入/更新/删除对象
		/// <summary>
		/// 写入缓存对象
		/// </summary>
		/// <param name="Entity">pbChannel实体</param>
		static public void Insert( Braletro.Public.Entity.pbChannel Entity )
		{
			// A CacheLevel of zero or below turns caching off, so nothing is written; a null
			// entity is skipped as well.
			if( AppSetting.CacheLevel <= 0 || Entity == null ) return;
			// Both entries expire CacheTimeOut seconds after they are written.
			Cache<Braletro.Public.Entity.pbChannel>.Insert( AppSetting.CacheName + "_pbChannel_Entity_ID_" + Entity.ID, Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Normal);
			Cache<Braletro.Public.Entity.pbChannel>.Insert( AppSetting.CacheName + "_pbChannel_Entity_Name_" + Entity.Name, Entity,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Normal);
		}
		
		/// <summary>
		/// 更新缓存对象
		/// </summary>
		/// <param name="OldChannelName">栏目原始名称</param>
		/// <param name="Entity">pbChannel实体</param>
		static public void Update( string OldChannelName, Braletro.Public.Entity.pbChannel Entity )
		{
			if( AppSetting.CacheLevel <= 0 ) return;
			Cache<Braletro.Public.Entity.pbChannel>.Update( AppSetting.CacheName + "_pbChannel_Entity_ID_" + Entity.ID, Entity);
			// The name key is built from the name, so after a rename the old key has to go, or
			// loading by the old name would still return this channel.
			Cache<Braletro.Public.Entity.pbChannel>.Delete( AppSetting.CacheName + "_pbChannel_Entity_Name_" + OldChannelName);
			Cache<Braletro.Public.Entity.pbChannel>.Insert( AppSetting.CacheName + "_pbChannel_Entity_Name_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
		}
		
		/// <summary>
		/// 删除缓存对象
		/// </summary>
		/// <param name="OldChannelName">栏目原始名称</param>
		/// <param name="ChannelID">栏目ID</param>
		static public void Delete( string OldChannelName, int ChannelID )
		{
			// Runs whatever the CacheLevel, so entries written earlier are removed even if caching
			// has since been turned off.
			Cache<Braletro.Public.Entity.pbChannel>.Delete( AppSetting.CacheName + "_pbChannel_Entity_ID_" + ChannelID);
			Cache<Braletro.Public.Entity.pbChannel>.Delete( AppSetting.CacheName + "_pbChannel_Entity_Name_" + OldChannelName);
		}
		#endregion
	}
	#endregion
}
