/*
 * Keeps page layout entities in the shared cache under keys prefixed by AppSetting.CacheName. Each
 * entity is stored under two keys: one built from its ID and one built from its OwnerID and Page.
 * The two Load overloads read those keys. Insert writes both keys, while Update and Delete act
 * only on the ID key.
 */
using System;
using Braletro.Public.Entity;
using Braletro.Common;

namespace Braletro.Public.Cache
{
	/// <summary>
	/// wpLayout 的摘要说明。
	/// </summary>
	public class wpLayout
	{
    #region 获取单个对象
  	/// <summary>
  	/// 获得页面布局信息
  	/// </summary>
  	/// <param name="LayoutID">页面布局 ID</param>
  	/// <returns>返回页面布局的实例</returns>
    public static Braletro.Public.Entity.wpLayout Load(int LayoutID)
    {
      // For LayoutID 7, the key ends in "_wpLayout_Entity_ID_7". A miss returns whatever the
      // cache's Get gives for an absent key.
      return Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Get(AppSetting.CacheName+"_wpLayout_Entity_ID_"+LayoutID);
    }
    /// <summary>
    /// 读取页面布局
    /// </summary>
    /// <param name="OwnerID"></param>
    /// <param name="Page"></param>
    /// <returns></returns>
    public static Braletro.Public.Entity.wpLayout Load(int OwnerID,string Page)
    {
      // The Page text is appended as given, so Page values that differ only in case produce
      // different keys.
      return Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Get(AppSetting.CacheName+"_wpLayout_Entity_OwnerID_"+OwnerID+"_Page_"+Page);
    }
		#endregion

		#region 存储对象缓存

    #region 插入
    /// <summary>
    /// 插入页面布局信息
    /// </summary>
    /// <param name="Entity">页面布局</param>
    public static void Insert(Braletro.Public.Entity.wpLayout Entity)
    {
			// Nothing is cached unless CacheLevel is above 1, and a null entity is ignored.
			if (AppSetting.CacheLevel > 1 && Entity != null)
			{
        Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Insert(AppSetting.CacheName+"_wpLayout_Entity_ID_"+Entity.ID,Entity,
          TimeSpan.FromSeconds(AppSetting.CacheTimeOut),Common.Helper.Caching.CacheItemPriority.Low);
        // This second key lets a layout be found by owner and page without knowing its ID.
        Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Insert(AppSetting.CacheName+"_wpLayout_Entity_OwnerID_"+Entity.OwnerID+"_Page_"+Entity.Page,Entity,
          TimeSpan.FromSeconds(AppSetting.CacheTimeOut),Common.Helper.Caching.CacheItemPriority.Low);
			}
    }
		#endregion

    #region 修改
    /// <summary>
    /// 修改页面布局信息
    /// </summary>
    /// <param name="Entity">页面布局</param>
    public static void Update(Braletro.Public.Entity.wpLayout Entity)
    {
      if (AppSetting.CacheLevel > 1)
      {
        // Only the ID key is updated. The OwnerID/Page entry stays as it was inserted.
        Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Update(AppSetting.CacheName+"_wpLayout_Entity_ID_"+Entity.ID,Entity);
      }
    }
		#endregion

    #region 删除指定的页面布局
		/// <summary>
		/// 删除指定的页面布局对象
		/// </summary>
		/// <param name="LayoutID">待删除页面布局ID</param>
    public static void Delete(int LayoutID)
    {
      // Removal does not depend on CacheLevel and clears only the ID key.
      Common.Helper.Caching.Cache<Braletro.Public.Entity.wpLayout>.Delete(AppSetting.CacheName+"_wpLayout_Entity_ID_"+LayoutID);
    }
    #endregion
		#endregion
	}
}
