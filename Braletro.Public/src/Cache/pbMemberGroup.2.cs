/*
 * Caches member-group entities under two keys, one by ID and one by Name, so a group can be looked
 * up either way. Insert and Update act only when AppSetting.CacheLevel is above 0. Insert writes
 * both keys with the same timeout, while Update and Delete address only the ID key.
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
	/// 用户组高速缓存类
	/// </summary>
	public class pbMemberGroup
	{
	    /// <summary>
	    /// 通过ID获得对象
	    /// </summary>
	    public static Braletro.Public.Entity.pbMemberGroup Load(int GroupID)
		{
			return Cache<Braletro.Public.Entity.pbMemberGroup>.Get(AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + GroupID);
		}
		
	    /// <summary>
	    /// 通过Name获得对象
	    /// </summary>
	    public static Braletro.Public.Entity.pbMemberGroup Load(string Name)
		{
			// Name is appended unchanged, so a lookup finds an entry only if its Name text matches
			// the stored one exactly.
			return Cache<Braletro.Public.Entity.pbMemberGroup>.Get(AppSetting.CacheName + "_pbMemberGroup_Entity_Name_" + Name);
		}
		
		
		/// <summary>
		/// 用户组对象存储到高速缓存
		/// </summary>
		public static void Insert(Braletro.Public.Entity.pbMemberGroup Entity)
		{
			if(AppSetting.CacheLevel>0 && Entity!=null)
			{
			Cache<Braletro.Public.Entity.pbMemberGroup>.Insert(AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + Entity.ID, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Default);
			// The same object is stored a second time under the Name key, and each entry expires
			// after AppSetting.CacheTimeOut seconds.
			Cache<Braletro.Public.Entity.pbMemberGroup>.Insert(AppSetting.CacheName + "_pbMemberGroup_Entity_Name_" + Entity.Name, Entity, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
			}
		}
		
		
		/// <summary>
		/// 更新pbMemberGroup对象高速缓存
		/// </summary>
		public static void Update(Braletro.Public.Entity.pbMemberGroup Entity)
		{
			if(AppSetting.CacheLevel>0)
			{
			    Cache<Braletro.Public.Entity.pbMemberGroup>.Update(AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + Entity.ID, Entity);
			}
		}
		
		
				
		/// <summary>
		/// 删除pbMemberGroup对象高速缓存
		/// </summary>
		public static void Delete(int GroupID)
		{
			// Removes only the ID-keyed entry, since the method receives no Name to build the
			// other key.
			Cache<Braletro.Public.Entity.pbMemberGroup>.Delete(AppSetting.CacheName + "_pbMemberGroup_Entity_ID_" + GroupID);
		}
	}
}
