/*
 * Loads layout entities one at a time by ID, or as a list filtered by owner and page, ordered by
 * AddTime and optionally paged, returned as a generic list or a DataSet. The single load looks in
 * the layout cache first, then the data session, and caches what it finds. When caching is on, a
 * list is built from an ID list: uncached IDs are fetched in one batch query and cached, then each
 * ID is resolved through LoadData. When caching is off, one HQL query returns the entities
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Expression;

namespace Braletro.Public.BusinessRules.WebPart
{
	
	public class Layout : BaseClass
	{
	
		public wpLayout LoadData( int LayoutID)
		{
			// IDs below 1 return null without touching the cache or the database.
			if(LayoutID<1) return null;
			
			wpLayout myEntity = Braletro.Public.Cache.wpLayout.Load(LayoutID);
			if(myEntity!=null) return myEntity;
			
			DataSession.Open();
			try
			{
				object myobj = DataSession.Load(typeof (wpLayout), LayoutID );
				myEntity = myobj as wpLayout;
			}
			finally
			{
				DataSession.Close();
			}
			
			// A loaded entity whose ID differs from the requested one yields null and is not
			// cached.
			if(myEntity.ID != LayoutID) return null;
			
			
			Braletro.Public.Cache.wpLayout.Insert(myEntity);
			return myEntity;
		}


		/// <summary>
		/// 获得指定区域的模块列表集数据集
		/// </summary>
		public DataSet LoadDataSet(int OwnerID, string Page)
		{
			// Passing -1 for both paging values means no paging: QueryBuild sets no first or max
			// result.
			return LoadDataSet( OwnerID,  Page, -1,-1);
		}
		
		/// <summary>
		/// 获得指定区域的模块列表集
		/// </summary>
		public List <wpLayout> LoadDataList(int OwnerID, string Page)
		{
			return LoadDataList( OwnerID,  Page, -1, -1);
		}
		
		
		/// <summary>
		/// 获得指定区域的模块列表集数据集 - 分页模式
		/// </summary>
		public DataSet LoadDataSet(int OwnerID, string Page, int FirstResult, int MaxResults)
		{
			return NhibernateTools.ConvertDataSet(myLoadDataList( OwnerID,  Page,  FirstResult,  MaxResults), typeof(wpLayout));
		}
		
		/// <summary>
		/// 获得指定区域的模块列表集 - 分页模式
		/// </summary>
		public List <wpLayout> LoadDataList(int OwnerID, string Page, int FirstResult, int MaxResults)
		{
			List <wpLayout> myEntityList = new List <wpLayout>();
			IList myIList = myLoadDataList( OwnerID,  Page,  FirstResult,  MaxResults);
			foreach(object myobj in myIList)
			{
				myEntityList.Add(myobj as wpLayout);
			}
			
			return myEntityList;
		}
		
		
		private IList myLoadDataList(int OwnerID, string Page, int FirstResult, int MaxResults)
		{
			IList myEntityList;
			
			if(AppSetting.CacheLevel>0)
			{
				DataSession.Open();
				try
				{
				// With IndexCacheLevel above 0 this holds every matching ID and the page is cut
				// out below by index. Otherwise the database has already applied the paging.
				IList myIDList = GetIDList( OwnerID,  Page,  FirstResult,  MaxResults);
				wpLayout myEntity;
				ArrayList isCachedIDList = new ArrayList();
				ArrayList unCachedIDList = new ArrayList();
				// These defaults make the loops below take every ID when no paging was requested.
				if(FirstResult<0) FirstResult = 0;
				if(MaxResults<0) MaxResults = int.MaxValue;
					
				if(AppSetting.IndexCacheLevel>0)
				{
					// Example: FirstResult 10, MaxResults 5 and 12 cached IDs visit indices 10 and
					// 11 only.
					for(int i=FirstResult;  i < myIDList.Count && i < FirstResult + MaxResults ; i++)
					{
						myEntity = Braletro.Public.Cache.wpLayout.Load((int)myIDList[i]);
						// Every ID of the page is kept in order whether it hit the cache or not;
						// misses are also queued for the batch query.
						isCachedIDList.Add(myIDList[i]);
						if(myEntity == null) unCachedIDList.Add(myIDList[i]);
					}
				}
				else
				{
					// The ID list already starts at FirstResult, so reads shift back by it.
					// Example: FirstResult 10 with 3 IDs gives i from 10 to 12, reading positions
					// 0 to 2.
					for(int i=FirstResult;  i < FirstResult + myIDList.Count && i < FirstResult + MaxResults; i++)
					{
						myEntity = Braletro.Public.Cache.wpLayout.Load((int)myIDList[i - FirstResult]);
						isCachedIDList.Add(myIDList[i- FirstResult]);
						if(myEntity == null) unCachedIDList.Add(myIDList[i- FirstResult]);
					}
				}
				
				
				//读取数据库
				if(unCachedIDList.Count>0)
				{
					ICriteria myICriteria = DataSession.CreateCriteria(typeof (wpLayout));
					// The disjunction ORs an ID match for each miss, so all misses load in a
					// single query.
					Disjunction myDisjunction = new Disjunction();
					for(int i=0; i < unCachedIDList.Count; i++)
					{
						myDisjunction.Add(Expression.Eq("ID", unCachedIDList[i]));
					}
					myICriteria.Add(myDisjunction);
					IList myIList = myICriteria.List();
					for(int i=0; i < myIList.Count; i++)
					{
						myEntity= (wpLayout)myIList[i];
						Braletro.Public.Cache.wpLayout.Insert(myEntity);
					}	
				}
				
					
				myEntityList = new ArrayList();
				
				for(int i=0; i < isCachedIDList.Count; i++)
				{
					// Most entries are now cached; LoadData still falls back to the session for
					// any ID still missing, and the result keeps the ID list's order.
					myEntity = LoadData((int)isCachedIDList[i]);
					myEntityList.Add(myEntity);
				}
					
				}
				finally
				{
					DataSession.Close();
				}
			}
			else
			{
				DataSession.Open();
				try
				{
					// An empty select returns whole entities rather than IDs.
					IQuery myIQuery = QueryBuild(string.Empty, true, OwnerID,  Page,  FirstResult,  MaxResults);
					myEntityList = myIQuery.List();
				}
				finally
				{
					DataSession.Close();
				}
			}
					
			return myEntityList;
		}
		
		
		private IList GetIDList(int OwnerID, string Page, int FirstResult, int MaxResults)
		{
			IList myIDList;
			
			//如果只是读取索引
			//且已经存储在高速缓存内，则从高速缓存读取
			if(AppSetting.IndexCacheLevel>0)
			{
				
				// The key covers owner and page but not paging, because the full ID list is cached
				// and paged by index.
				string strCacheKey = AppSetting.CacheName + "_wpLayout_IDList_OwnerID_"+OwnerID+"_Page_"+Page;
				if(Cache<IList>.Get(strCacheKey)!=null)
				{
					myIDList = Cache<IList>.Get(strCacheKey);
				}
				else
				{
					//不在缓存内需要从数据库读取全部索引
					DataSession.Open();
					// -1 paging fetches every matching ID for the cache.
					IQuery myIQuery = QueryBuild("SELECT wpLayout.ID", true, OwnerID,  Page,  -1,  -1);
					myIDList = myIQuery.List();
					DataSession.Close();	
					// The cached ID list expires after AppSetting.CacheTimeOut seconds.
					Cache<IList>.Insert(strCacheKey, myIDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Default);
				}
				
			}
			else
			{
				DataSession.Open();
				IQuery myIQuery = QueryBuild("SELECT wpLayout.ID", true, OwnerID,  Page,  FirstResult,  MaxResults);
				myIDList = myIQuery.List();
				DataSession.Close();	
			}
			return myIDList;
		}
		
		
		
		private IQuery QueryBuild(string Select, bool NeedOrder, int OwnerID, string Page, int FirstResult, int MaxResults)
		{
			//构造HQL
			HQL myHQL = new HQL();
			myHQL.Select = Select;
			myHQL.From = "FROM Braletro.Public.Entity.wpLayout as wpLayout";
			
			if(NeedOrder)
			{
				// A fixed order keeps cached ID positions consistent between page requests.
				myHQL.OrderExpressionSet("AddTime", false);
			}
			
			// An OwnerID below 0 or an empty Page drops that filter.
			if(OwnerID > -1)
			{
				myHQL.WhereExpressionSet("OwnerID = :OwnerID", "AND");
			}
			
			if(!  string.IsNullOrEmpty(Page))
			{
				myHQL.WhereExpressionSet("Page = :Page", "AND");
			}
			
			IQuery myIQuery = DataSession.CreateQuery(myHQL.GetHQL());
			// Parameters are bound only when their where clause was added, keeping the HQL and its
			// parameters in step.
			if(OwnerID > -1) myIQuery.SetInt32("OwnerID", OwnerID);
			if(! string.IsNullOrEmpty(Page)) myIQuery.SetString("Page", Page);
			if(FirstResult >- 1) myIQuery.SetFirstResult(FirstResult);
			if(MaxResults >- 1) myIQuery.SetMaxResults(MaxResults);
			
			return myIQuery;
		}
	}
}
