/*
 * Reads, counts, pages and writes plugin records, with an entity cache and a cache of ID lists on
 * top of NHibernate queries. The three filters are tri-state shorts: -1 means no filter, 1 means
 * true and 0 means false. QueryBuild turns those filters into HQL clauses and bound booleans, and
 * RecordCount, GetIDList and LoadDataSet all build their queries through it. When
 * AppSetting.IndexCacheLevel is above zero, ID lists are cached under keys made from the three
 * filter values. Add, Update and Delete call CleanIndexCache, so the affected lists are rebuilt on
 * the next read.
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

namespace Braletro.Public.BusinessRules
{
	
	/// <summary>
	/// 业务逻辑类
	/// </summary>
	public class Plugins : BaseClass
	{
	
		/// <summary>
		/// Returns the plugin with the given ID, trying the entity cache first; on a miss it loads
		/// the plugin from the database and caches it. IDs below 1 return null without any lookup.
		/// </summary>
		public pbPlugins LoadData( int PluginsID)
		{
			if(PluginsID<1) return null;
			
			pbPlugins myEntity = Braletro.Public.Cache.pbPlugins.Load(PluginsID);
			if(myEntity!=null) return myEntity;
			
			DataSession.Open();
			object myobj = DataSession.Load(typeof (pbPlugins), PluginsID );
			myEntity = myobj as pbPlugins;
			DataSession.Close();
			
			// A loaded entity whose ID differs from the one requested is returned as null and is
			// not cached.
			if(myEntity.ID != PluginsID) return null;
			
			
			Braletro.Public.Cache.pbPlugins.Insert(myEntity);
			return myEntity;
		}


		/// <summary>
		/// 获得记录条数
		/// </summary>
		public int RecordCount(short Enable, short UseMenuLink, short UseAdminLink)
		{
			IList myIDList;
			//按照是否缓存索引分别处理
			if(AppSetting.IndexCacheLevel>0)
			{
				// With the index cache on, the count is the length of the full cached ID list;
				// passing -1, -1 disables paging so that every matching ID is counted.
				myIDList = GetIDList( Enable,  UseMenuLink,  UseAdminLink, -1,-1);
				return myIDList.Count;
			}
			else
			{
				DataSession.Open();
				// NeedOrder is false because a COUNT needs no ordering; the single scalar row is
				// read through the enumerator.
				IQuery myIQuery = QueryBuild("SELECT COUNT(*)", false, Enable,  UseMenuLink,  UseAdminLink, -1,-1);
				IEnumerable obj= myIQuery.Enumerable();
				IEnumerator ie = obj.GetEnumerator();
				ie.MoveNext();
				int Returnint = (int)ie.Current;
				DataSession.Close();
				return Returnint;
			}
		}
		

		/// <summary>
		/// 获得插件列表集数据集 - 分页模式
		/// </summary>
		public DataSet LoadDataSet(short Enable, short UseMenuLink, short UseAdminLink, int FirstResult, int MaxResults)
		{
			IList myEntityList;
			
			// Above cache level 1 the page is built from IDs so that entities can come from the
			// entity cache; otherwise whole entities are queried with the paging done in HQL.
			if(AppSetting.CacheLevel>1)
			{
				
				DataSession.Open();
				IList myIDList = GetIDList( Enable,  UseMenuLink,  UseAdminLink,  FirstResult,  MaxResults);
				pbPlugins myEntity;
				ArrayList isCachedIDList = new ArrayList();
				ArrayList unCachedIDList = new ArrayList();
				// Negative paging arguments mean no paging: start at 0 and take everything.
				if(FirstResult<0) FirstResult = 0;
				if(MaxResults<0) MaxResults = int.MaxValue;
					
				// A list longer than one page is treated as the full list and indexed from
				// FirstResult; a shorter one is treated as the page itself and read from 0. For
				// example, with FirstResult 20 and MaxResults 10, a 35-ID list yields indexes
				// 20..29, and a 10-ID page yields myIDList[0..9].
				if(myIDList.Count > MaxResults)
				{
					for(int i=FirstResult;  i < myIDList.Count && i < FirstResult + MaxResults ; i++)
					{
						myEntity = Braletro.Public.Cache.pbPlugins.Load((int)myIDList[i]);
						// Every ID in the page goes into isCachedIDList, in order; only cache
						// misses are also added to unCachedIDList.
						isCachedIDList.Add(myIDList[i]);
						if(myEntity == null) unCachedIDList.Add(myIDList[i]);
					}
				}
				else
				{
					for(int i=FirstResult;  i < FirstResult + myIDList.Count && i < FirstResult + MaxResults; i++)
					{
						myEntity = Braletro.Public.Cache.pbPlugins.Load((int)myIDList[i - FirstResult]);
						isCachedIDList.Add(myIDList[i- FirstResult]);
						if(myEntity == null) unCachedIDList.Add(myIDList[i- FirstResult]);
					}
				}
				
				
				//读取数据库
				if(unCachedIDList.Count>0)
				{
					// All cache misses are fetched in one query as an OR of ID equalities, and
					// each result is put into the entity cache ahead of the LoadData pass.
					ICriteria myICriteria = DataSession.CreateCriteria(typeof (pbPlugins));
					Disjunction myDisjunction = new Disjunction();
					for(int i=0; i < unCachedIDList.Count; i++)
					{
						myDisjunction.Add(Expression.Eq("ID", unCachedIDList[i]));
					}
					myICriteria.Add(myDisjunction);
					IList myIList = myICriteria.List();
					for(int i=0; i < myIList.Count; i++)
					{
						myEntity= (pbPlugins)myIList[i];
						Braletro.Public.Cache.pbPlugins.Insert(myEntity);
					}	
				}
				
					
				myEntityList = new ArrayList();
				
				// Builds the page in ID-list order through LoadData, which checks the entity cache
				// before going to the database.
				for(int i=0; i < isCachedIDList.Count; i++)
				{
					myEntity = LoadData((int)isCachedIDList[i]);
					myEntityList.Add(myEntity);
				}
					
				DataSession.Close();
				}
			else
			{
				DataSession.Open();
				// An empty Select returns whole entities, with ordering and paging applied in the
				// query.
				IQuery myIQuery = QueryBuild(string.Empty, true, Enable,  UseMenuLink,  UseAdminLink,  FirstResult,  MaxResults);
				myEntityList = myIQuery.List();
				DataSession.Close();
			}
			
			return NhibernateTools.ConvertDataSet(myEntityList, typeof(pbPlugins));
		}
		
		
		/// <summary>
		/// Returns matching plugin IDs ordered by Order, then by AddTime.
		/// </summary>
		private IList GetIDList(short Enable, short UseMenuLink, short UseAdminLink, int FirstResult, int MaxResults)
		{
			IList myIDList;
			
			//如果只是读取索引
			//且已经存储在高速缓存内，则从高速缓存读取
			if(AppSetting.IndexCacheLevel>0)
			{
				
				// For example, with CacheName "X" and filters 1, -1, 0, the key is
				// X_pbPlugins_IDList_Enable_1_UseMenuLink_-1_UseAdminLink_0; CleanIndexCache must
				// build keys in this same format.
				string strCacheKey = AppSetting.CacheName + "_pbPlugins_IDList_Enable_"+Enable+"_UseMenuLink_"+UseMenuLink+"_UseAdminLink_"+UseAdminLink;
				// The paging arguments are ignored on this path: the whole list is cached, so one
				// entry serves every page.
				if(Cache<IList>.Get(strCacheKey)!=null)
				{
					myIDList = Cache<IList>.Get(strCacheKey);
				}
				else
				{
					//不在缓存内需要从数据库读取全部索引
					DataSession.Open();
					IQuery myIQuery = QueryBuild("SELECT pbPlugins.ID", true, Enable,  UseMenuLink,  UseAdminLink,  -1,-1);
					myIDList = myIQuery.List();
					DataSession.Close();	
					// The list expires after AppSetting.CacheTimeOut seconds or when
					// CleanIndexCache deletes its key.
					Cache<IList>.Insert(strCacheKey, myIDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
				}
				
			}
			else
			{
				DataSession.Open();
				// Without the index cache, paging goes into the query, so the returned list holds
				// only the requested page.
				IQuery myIQuery = QueryBuild("SELECT pbPlugins.ID", true, Enable,  UseMenuLink,  UseAdminLink,  FirstResult,  MaxResults);
				myIDList = myIQuery.List();
				DataSession.Close();	
			}
			return myIDList;
		}
		
		
		
		/// <summary>
		/// Select is placed in front of the FROM clause, and each filter above -1 adds an AND
		/// equality on a named parameter of the same name.
		/// </summary>
		private IQuery QueryBuild(string Select, bool NeedOrder, short Enable, short UseMenuLink, short UseAdminLink, int FirstResult, int MaxResults)
		{
			//构造HQL
			HQL myHQL = new HQL();
			myHQL.Select = Select;
			myHQL.From = "FROM Braletro.Public.Entity.pbPlugins as pbPlugins";
			
			if(NeedOrder)
			{
				myHQL.OrderExpressionSet("pbPlugins.Order", true);
				myHQL.OrderExpressionSet("pbPlugins.AddTime", false);
			}
			
			if(Enable >- 1)
			{
				myHQL.WhereExpressionSet("Enable = :Enable", "AND");
			}
			
			if(UseMenuLink >- 1)
			{
				myHQL.WhereExpressionSet("UseMenuLink = :UseMenuLink", "AND");
			}
			
			if(UseAdminLink >- 1)
			{
				myHQL.WhereExpressionSet("UseAdminLink = :UseAdminLink", "AND");
			}
			
			IQuery myIQuery = DataSession.CreateQuery(myHQL.GetHQL());
			// Binds each short flag as a boolean: 1 binds true and 0 binds false.
			if(Enable == 1) myIQuery.SetBoolean("Enable", true);
			if(Enable == 0) myIQuery.SetBoolean("Enable", false);
			if(UseMenuLink == 1) myIQuery.SetBoolean("UseMenuLink", true);
			if(UseMenuLink == 0) myIQuery.SetBoolean("UseMenuLink", false);
			if(UseAdminLink == 1) myIQuery.SetBoolean("UseAdminLink", true);
			if(UseAdminLink == 0) myIQuery.SetBoolean("UseAdminLink", false);
			// A value of -1 leaves that paging limit off.
			if(FirstResult >- 1) myIQuery.SetFirstResult(FirstResult);
			if(MaxResults >- 1) myIQuery.SetMaxResults(MaxResults);
			
			return myIQuery;
		}
        /// <summary>
        /// Validates the text fields, gives the new plugin an Order one above the current highest,
        /// saves it and returns its ID.
        /// </summary>
        public int Add(string Name, string Path, string Description, bool Enable, bool UseMenuLink, bool UseAdminLink)
		{
			bool isChanged;
			//--------------------------------字段检查---------------------
			//Name
			Name=TextCheck.SafeFilter(Name,string.Empty, 1,60,"1111110",false,out isChanged);
			// A true isChanged from SafeFilter raises ParamsError with the field's length limits
			// and safe-level string.
			if(isChanged  ) throw new ParamsError("Name","插件名称",1,60,"1111110");
			
			//Path
			Path=TextCheck.SafeFilter(Path,string.Empty, 1,255,"1111110",false,out isChanged);
			if(isChanged  ) throw new ParamsError("Path","插件路径",1,255,"1111110");
			
			//Description
			Description=TextCheck.SafeFilter(Description,string.Empty, 0,255,"1111000",false,out isChanged);
			if(isChanged  ) throw new ParamsError("Description","描述",0,255,"1111000");
			
			pbPlugins myEntity;
			int tmpOrder=0;
			//-------------------------------计算序号------------------------
			DataSession.Open();
			ICriteria myICriteria=DataSession.CreateCriteria(typeof(pbPlugins));
			// Sorting by Order descending and taking one row gives the current maximum. For
			// example, if the highest Order is 7, the new plugin gets 8; if there are no rows,
			// tmpOrder stays 0 and the new plugin gets 1.
			myICriteria.AddOrder(new Order("Order", false));
			myICriteria.SetMaxResults(1);
			IList myIList=myICriteria.List();
			if(myIList.Count>0) tmpOrder = ((pbPlugins)myIList[0]).Order;
			
			
			//--------------------------------构造实体--------------------
			try
			{
				myEntity = new pbPlugins();
				myEntity.Name = Name; 
				myEntity.Path = Path; 
				myEntity.Enable = Enable; 
				myEntity.UseMenuLink = UseMenuLink; 
				myEntity.UseAdminLink = UseAdminLink; 
				myEntity.Order = tmpOrder + 1; 
				myEntity.AddTime = DateTime.Now; 
				myEntity.UpdateTime = DateTime.Now; 
			}
			catch (System.Exception ex)
			{
				throw new CreateEntity(ex);
			}
			// Returns the ID carried by the entity after it has been saved.
			return this.Add(myEntity).ID;
		}
		
		
		/// <summary>
		/// 增加插件入库
		/// </summary>
		public pbPlugins Add(pbPlugins PluginsData)
		{
			//调用数据库适配器，增加插件
			try
			{
				DataSession.Open();
				DataSession.Save(PluginsData);
				// Flush sends the insert to the database before the session is closed.
				DataSession.Flush();
			}
			catch (System.Exception ex)
			{
				// Any failure during the save is wrapped in InsertData, and finally closes the
				// session either way.
				throw new InsertData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			
			//清除索引高速缓存
			CleanIndexCache(PluginsData);
			return PluginsData;
		}
		
		
		/// <summary>
		/// 更新插件
		/// </summary>
		public void Update(pbPlugins PluginsData)
		{
			//调用数据库适配器，更新插件
			try
			{
				DataSession.Open();
				DataSession.Update(PluginsData);
				DataSession.Flush();
			}
			catch (System.Exception ex)
			{
				throw new UpdateData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			
			//清除对象高速缓存
			Cache.pbPlugins.Update(PluginsData);
			
			//清除索引高速缓存
			CleanIndexCache(PluginsData);
		}
		
		
		/// <summary>
		/// 删除插件
		/// </summary>
		public void Delete(pbPlugins PluginsData)
		{
			//调用数据库适配器，删除插件
			try
			{
				DataSession.Open();
				// The delete is flushed before the object cache and index cache entries for this
				// ID are removed.
				DataSession.Delete(PluginsData);
				DataSession.Flush();
			}
			catch (System.Exception ex)
			{
				throw new DeleteData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			
			//清除对象高速缓存
			Cache.pbPlugins.Delete(PluginsData.ID);
			
			//清除索引高速缓存
			CleanIndexCache(PluginsData);
		}
		
		
		/// <summary>
		/// 清除索引高速缓存
		/// </summary>
		public void CleanIndexCache(pbPlugins PluginsData)
		{
			// In a cached key, each filter is either -1 or the plugin's own value, so 2×2×2 = 8
			// keys cover every cached list this plugin can appear in. For example, Enable true,
			// UseMenuLink false and UseAdminLink true give Enable -1/1, UseMenuLink -1/0 and
			// UseAdminLink -1/1.
			string [] Enable = new string[]{"-1",PluginsData.Enable ? "1" : "0"};
			string [] UseMenuLink = new string[]{"-1",PluginsData.UseMenuLink ? "1" : "0"};
			string [] UseAdminLink = new string[]{"-1",PluginsData.UseAdminLink ? "1" : "0"};
			for(int i=0; i<Enable.Length;i++)
			{
				for(int j=0; j<UseMenuLink.Length;j++)
				{
					for(int k=0; k<UseAdminLink.Length;k++)
					{
				        
				// Builds the same key format as GetIDList.
				string strCacheKey = new System.Text.StringBuilder().Append(AppSetting.CacheName).Append("_pbPlugins_IDList").Append(
					"_Enable_").Append(Enable[i]).Append("_UseMenuLink_").Append(UseMenuLink[j]).Append("_UseAdminLink_").Append(UseAdminLink[k]
					).ToString();
					    Cache<IList>.Delete(strCacheKey);
					}
				}
			}
		}
	}
}
