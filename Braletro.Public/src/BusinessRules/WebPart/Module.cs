/*
 * Reads web-part module records through NHibernate, with a cache in front, in four ways: single
 * records by ID or by name, paged DataSets, and a record count. Single loads try the entity cache
 * first and store what they fetch from the database. Paged loads first get the ordered IDs for the
 * page. They then fetch in one batch only the entities missing from the entity cache, and rebuild
 * the page in ID order through LoadData. QueryBuild supplies every HQL query and applies
 * FirstResult and MaxResults only when they are zero or more.
 */
using System;
using System.Data;
using System.Collections;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Common.Entity;
using Braletro.Common.DataAccess;
using Braletro.Public.Entity;
using Braletro.Public.Cache;
namespace Braletro.Public.BusinessRules.WebPart
{
	public class Module : BaseClass
	{
		/// <summary>
		/// 模块
		/// </summary>
		/// <param name="ModuleID"></param>
		public Braletro.Public.Entity.wpModule LoadData(int ModuleID)
		{
			// IDs below 1 return null without touching the cache or the database.
			if(ModuleID < 1)
				return null;
			
			Braletro.Public.Entity.wpModule BaseEntity = null;
			BaseEntity = Braletro.Public.Cache.wpModule.Load(ModuleID);
			if(BaseEntity!=null)
				return BaseEntity;

			this.DataSession.Open();
			object l_Entity = this.DataSession.Load(typeof(Braletro.Public.Entity.wpModule), ModuleID);
			BaseEntity = l_Entity as Braletro.Public.Entity.wpModule;
			this.DataSession.Close();
			// The loaded entity is returned and cached only when its ID matches the requested one;
			// otherwise null is returned.
			if(BaseEntity.ID !=ModuleID)
				return null;
			Braletro.Public.Cache.wpModule.Insert(BaseEntity);
			return BaseEntity;
		}
		/// <summary>
		/// 模块
		/// </summary>
		/// <param name="Name"></param>
		public Braletro.Public.Entity.wpModule LoadData(string Name)
		{
			if(String.IsNullOrEmpty(Name))
				return null;
			
			Braletro.Public.Entity.wpModule BaseEntity = null;
			BaseEntity = Braletro.Public.Cache.wpModule.Load(Name);
			if(BaseEntity!=null)
				return BaseEntity;

			this.DataSession.Open();
			// When several modules share a name, ordering by AddTime with ascending set to false
			// and taking one row returns the most recently added one.
			NHibernate.ICriteria ct = this.DataSession.CreateCriteria(typeof(Braletro.Public.Entity.wpModule));
			ct.Add ( NHibernate.Criterion.Expression.Eq("Name", Name));
			ct.AddOrder(new Order("AddTime",false));
			ct.SetMaxResults(1);
			IList ds = ct.List();
			this.DataSession.Close();
			// An unmatched name leaves BaseEntity null, so null is returned and nothing is cached.
			if(ds.Count>0)
			{
				BaseEntity = (Braletro.Public.Entity.wpModule)ds[0] ;
				Braletro.Public.Cache.wpModule.Insert(BaseEntity);
			}
			return BaseEntity;
		}
		
		/// <summary>
		/// 模块
		/// </summary>
		public DataSet LoadDataSet()
		{
			// -1 for both bounds means no offset and no limit, so every module is returned.
			return LoadDataSet(-1,-1);
		}
        public int RecordCount()
        {
			// With the ID index cached, the count is the length of the full cached ID list, and no
			// COUNT query is run.
			if(Braletro.Common.AppSetting.IndexCacheLevel>0)
			{
				System.Collections.IList iList = GetIDList(-1,-1);
				return iList.Count;
			}
			else
			{
				this.DataSession.Open();
				NHibernate.IQuery query = QueryBuild("SELECT COUNT(*)",false,-1,-1);
				System.Collections.IEnumerator e = query.Enumerable().GetEnumerator();
				e.MoveNext();
				int x = (int)e.Current;
				this.DataSession.Close();
				return x;
			}
        }
		/// <summary>
		/// 模块
		/// </summary>
		/// <param name="FirstResult"></param>
		/// <param name="MaxResults"></param>
		public DataSet LoadDataSet(int FirstResult, int MaxResults)
		{
			IList iList;
			// CacheLevel above zero selects the path that assembles the page from the cache;
			// otherwise one paged entity query fills the list directly.
			if(Braletro.Common.AppSetting.CacheLevel>0)
			{
				Braletro.Public.Entity.wpModule BaseEntity;

			    this.DataSession.Open();

				iList = GetIDList(FirstResult,MaxResults);
				System.Collections.ArrayList iCacheList = new System.Collections.ArrayList();
				System.Collections.ArrayList iNoCacheList = new System.Collections.ArrayList();
				// Negative bounds become start 0 and no limit before the ID list is sliced.
				if(FirstResult<0)
				{
					FirstResult=0;
				}
				if(MaxResults<0)
				{
					MaxResults = Int32.MaxValue - FirstResult;
				}
				// A full cached ID list is read from position FirstResult: with
				// 50 IDs, FirstResult 20 and MaxResults 10, entries 20 to 29 are read. A list
				// already paged by the query is read from its start instead: 10 IDs with the same
				// bounds give i from 20 to 29 and entries i-20, which is 0 to 9.
				if(Braletro.Common.AppSetting.IndexCacheLevel>0)
				{
					for(int i=FirstResult;i < iList.Count && i < FirstResult + MaxResults ;i++)
					{
						BaseEntity = Braletro.Public.Cache.wpModule.Load((int)iList[i]);
						// Every ID in the slice is kept so the output keeps its order; only IDs
						// missing from the entity cache are also queued for the database.
						iCacheList.Add(iList[i]);
						if(BaseEntity==null)
						{
							iNoCacheList.Add(iList[i]);
						}
					}
				}
				else
				{
					for(int i=FirstResult;i < FirstResult + iList.Count && i < FirstResult + MaxResults ;i++)
					{
						BaseEntity = Braletro.Public.Cache.wpModule.Load((int)iList[i-FirstResult]);
						iCacheList.Add(iList[i-FirstResult]);
						if(BaseEntity==null)
						{
							iNoCacheList.Add(iList[i-FirstResult]);
						}
					}
				}
				// Missing entities are fetched together by one criteria query whose ID equalities
				// are joined by OR, and each result is placed in the entity cache.
				if(iNoCacheList.Count>0)
				{
					NHibernate.ICriteria ct = this.DataSession.CreateCriteria(typeof(Braletro.Public.Entity.wpModule));
					Disjunction odto=new Disjunction();
					for(int i=0;i < iNoCacheList.Count;i++)
					{
						odto.Add(NHibernate.Criterion.Expression.Eq("ID", iNoCacheList[i]));
					}
					ct.Add(odto);
					IList iListNoCache = ct.List();
					for(int i=0;i<iListNoCache.Count;i++)
					{
						BaseEntity = (Braletro.Public.Entity.wpModule)iListNoCache[i];
						Braletro.Public.Cache.wpModule.Insert(BaseEntity);
					}
				}

				// The result is rebuilt in ID-list order through LoadData, which now mostly hits
				// the cache and loads singly any ID the batch did not return.
				iList = new System.Collections.ArrayList();
				for(int i=0;i<iCacheList.Count;i++)
				{
					BaseEntity = LoadData((int)iCacheList[i]);
					iList.Add(BaseEntity);
				}
				this.DataSession.Close();
			}
			else
			{
				this.DataSession.Open();
				NHibernate.IQuery query = QueryBuild(string.Empty,true,FirstResult,MaxResults);
				iList = query.List();
				this.DataSession.Close();
			}
			// Both paths end with an IList of wpModule, which is converted to a DataSet.
			return Braletro.Common.NhibernateTools.ConvertDataSet(iList,typeof(Braletro.Public.Entity.wpModule));
		}
		private IList GetIDList(int FirstResult, int MaxResults)
		{
			IList iList;
			// With the index cache on, the full ordered ID list is cached under one key and the
			// paging bounds are ignored here, so callers slice the list themselves.
			if(Braletro.Common.AppSetting.IndexCacheLevel>0)
			{
			    string cacheKey = Braletro.Common.AppSetting.CacheName + "_wpModule_IDList";
                if(Braletro.Common.Helper.Caching.Cache<IList>.Get(cacheKey)!=null)
			         iList = Braletro.Common.Helper.Caching.Cache<IList>.Get(cacheKey);
                else
                {
					this.DataSession.Open();
					NHibernate.IQuery query = QueryBuild("SELECT wpModule.ID",true,-1,-1);
					iList = query.List();
					this.DataSession.Close();
					Braletro.Common.Helper.Caching.Cache<IList>.Insert(cacheKey,iList,TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut),Braletro.Common.Helper.Caching.CacheItemPriority.Default);
                }
			}
			else
			{
			    this.DataSession.Open();
				// Without the index cache the database does the paging, and only the IDs for the
				// page come back.
				NHibernate.IQuery query = QueryBuild("SELECT wpModule.ID",true,FirstResult,MaxResults);
				iList = query.List();
				this.DataSession.Close();
			}
			return iList;
		}
		private NHibernate.IQuery QueryBuild(string Select, bool NeedOrder, int FirstResult, int MaxResults)
		{
			Braletro.Common.DataAccess.HQL hql = new Braletro.Common.DataAccess.HQL();
			hql.Select = Select;
			hql.From = "FROM Braletro.Public.Entity.wpModule as wpModule";
			if(NeedOrder)
			{
				hql.OrderExpressionSet("wpModule.ID", true);
			}
			NHibernate.IQuery query = this.DataSession.CreateQuery(hql.GetHQL());
			// A value of -1 leaves the query unbounded on that side.
			if(FirstResult>-1)
			{
				query.SetFirstResult(FirstResult);
			}
			if(MaxResults>-1)
			{
				query.SetMaxResults(MaxResults);
			}
			return query;
		}

	}
}
