/*
 * Reads web-part layout records through NHibernate with an entity cache and an ID-list cache,
 * filtered by owner and page. LoadData fetches one layout by ID, trying the cache first. All the
 * public list methods go through myLoadDataList. It gets the ordered IDs from GetIDList, fetches
 * in one batch only the entities missing from the entity cache, and rebuilds the result in ID
 * order. The DataSet overloads convert that list, and the List overloads cast each item to
 * wpLayout. QueryBuild is the one place where the owner and page filters, the ordering and the
 * paging bounds are applied.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Common.Entity;
using Braletro.Common.Helper.Caching;
using Braletro.Common.DataAccess;
using Braletro.Public.Entity;
namespace Braletro.Public.BusinessRules.WebPart
{
    public class Layout : BaseClass
    {
        /// <summary>
        /// Web部件-布局设置
        /// </summary>
        /// <param name="LayoutID"></param>
        public Braletro.Public.Entity.wpLayout LoadData(int LayoutID)
        {
            // IDs below 1 return null without any lookup.
            if (LayoutID < 1)
                return null;


            Braletro.Public.Entity.wpLayout BaseEntity = null;
            BaseEntity = Braletro.Public.Cache.wpLayout.Load(LayoutID);
            if (BaseEntity != null)
                return BaseEntity;

            this.DataSession.Open();
            object l_Entity = this.DataSession.Load(typeof(Braletro.Public.Entity.wpLayout), LayoutID);
            BaseEntity = l_Entity as Braletro.Public.Entity.wpLayout;
            this.DataSession.Close();
            // A loaded entity whose ID differs from the requested one is discarded: null is
            // returned and nothing is cached.
            if (BaseEntity.ID != LayoutID)
                return null;
            Braletro.Public.Cache.wpLayout.Insert(BaseEntity);
            return BaseEntity;
        }

        /// <summary>
        /// Web部件-布局设置
        /// </summary>
        /// <param name="OwnerID"></param>
        /// <param name="Page"></param>
        public DataSet LoadDataSet(int OwnerID, string Page)
        {
            // -1 for both bounds means no offset and no limit, giving every matching layout.
            return LoadDataSet(OwnerID, Page, -1, -1);
        }

        public List<wpLayout> LoadDataList(int OwnerID, string Page)
        {
            return LoadDataList(OwnerID, Page, -1, -1);
        }

        /// <summary>
        /// Web部件-布局设置
        /// </summary>
        /// <param name="OwnerID"></param>
        /// <param name="Page"></param>
        /// <param name="FirstResult"></param>
        /// <param name="MaxResults"></param>
        public DataSet LoadDataSet(int OwnerID, string Page, int FirstResult, int MaxResults)
        {
            return Braletro.Common.NhibernateTools.ConvertDataSet(myLoadDataList(OwnerID, Page, FirstResult, MaxResults), typeof(Braletro.Public.Entity.wpLayout));
        }

        public List<wpLayout> LoadDataList(int OwnerID, string Page, int FirstResult, int MaxResults)
        {
            List<wpLayout> li = new List<wpLayout>();
            IList iClist = myLoadDataList(OwnerID, Page, FirstResult, MaxResults);
            foreach (object o in iClist)
            {
                // The as cast turns any element that is not a wpLayout, such as a null from
                // LoadData, into a null entry instead of throwing.
                li.Add(o as wpLayout);
            }
            return li;
        }

        private IList myLoadDataList(int OwnerID, string Page, int FirstResult, int MaxResults)
        {
            IList iList;
            // With CacheLevel 0 or less the entity cache is skipped, and one filtered, paged query
            // supplies the list.
            if (Braletro.Common.AppSetting.CacheLevel > 0)
            {
                Braletro.Public.Entity.wpLayout BaseEntity;

                this.DataSession.Open();

                iList = GetIDList(OwnerID, Page, FirstResult, MaxResults);
                System.Collections.ArrayList iCacheList = new System.Collections.ArrayList();
                System.Collections.ArrayList iNoCacheList = new System.Collections.ArrayList();
                // Negative bounds become start 0 and no limit before slicing.
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = Int32.MaxValue;
                }
                // A full cached ID list is read from position FirstResult, but
                // a list already paged by GetIDList is read from its start. For example, with
                // FirstResult 5 and MaxResults 5, a cached list of 12 IDs yields entries 5 to 9. A
                // paged list of 5 IDs yields entries i-5 for i from 5 to 9, which is 0 to 4.
                if (Braletro.Common.AppSetting.IndexCacheLevel > 0)
                {
                    for (int i = FirstResult; i < iList.Count && i - FirstResult < MaxResults; i++)
                    {
                        BaseEntity = Braletro.Public.Cache.wpLayout.Load((int)iList[i]);
                        // Every ID keeps its place in the output; only IDs missing from the entity
                        // cache are also queued for the database.
                        iCacheList.Add(iList[i]);
                        if (BaseEntity == null)
                        {
                            iNoCacheList.Add(iList[i]);
                        }
                    }
                }
                else
                {
                    for (int i = FirstResult; i - FirstResult < iList.Count && i - FirstResult < MaxResults; i++)
                    {
                        BaseEntity = Braletro.Public.Cache.wpLayout.Load((int)iList[i - FirstResult]);
                        iCacheList.Add(iList[i - FirstResult]);
                        if (BaseEntity == null)
                        {
                            iNoCacheList.Add(iList[i - FirstResult]);
                        }
                    }
                }
                // All missing layouts are fetched by one criteria query whose ID equalities are
                // joined by OR, and each one is placed in the entity cache.
                if (iNoCacheList.Count > 0)
                {
                    NHibernate.ICriteria ct = this.DataSession.CreateCriteria(typeof(Braletro.Public.Entity.wpLayout));
                    Disjunction odto = new Disjunction();
                    for (int i = 0; i < iNoCacheList.Count; i++)
                    {
                        odto.Add(NHibernate.Criterion.Expression.Eq("ID", iNoCacheList[i]));
                    }
                    ct.Add(odto);
                    IList iListNoCache = ct.List();
                    for (int i = 0; i < iListNoCache.Count; i++)
                    {
                        BaseEntity = (Braletro.Public.Entity.wpLayout)iListNoCache[i];
                        Braletro.Public.Cache.wpLayout.Insert(BaseEntity);
                    }
                }

                // Rebuilding through LoadData keeps the order of the ID list, since the batch
                // query sets no order, and loads singly any ID the batch missed.
                iList = new System.Collections.ArrayList();
                for (int i = 0; i < iCacheList.Count; i++)
                {
                    BaseEntity = LoadData((int)iCacheList[i]);
                    iList.Add(BaseEntity);
                }
                this.DataSession.Close();
            }
            else
            {
                this.DataSession.Open();
                NHibernate.IQuery query = QueryBuild(string.Empty, true, OwnerID, Page, FirstResult, MaxResults);
                iList = query.List();
                this.DataSession.Close();
            }
            return iList;
        }

        private IList GetIDList(int OwnerID, string Page, int FirstResult, int MaxResults)
        {
            IList iList;
            if (Braletro.Common.AppSetting.IndexCacheLevel > 0)
            {
                // Each pair of owner and page gets its own ID list. For OwnerID 0 and Page
                // /index.aspx the key ends in _wpLayout_IDList_OwnerID_0_Page_/index.aspx, and a
                // null or an empty Page both give a key ending in _Page_.
                string cacheKey = Braletro.Common.AppSetting.CacheName + "_wpLayout_IDList_" + "OwnerID_" + OwnerID + "_Page_" + Page;
                if (Braletro.Common.Helper.Caching.Cache<IList>.Get(cacheKey) != null)
                    iList = Braletro.Common.Helper.Caching.Cache<IList>.Get(cacheKey);
                else
                {
                    this.DataSession.Open();
                    // The full filtered ID list is cached without paging, so the caller's bounds
                    // apply only when the list is sliced.
                    NHibernate.IQuery query = QueryBuild("SELECT wpLayout.ID", true, OwnerID, Page, -1, -1);
                    iList = query.List();
                    this.DataSession.Close();
                    Braletro.Common.Helper.Caching.Cache<IList>.Insert(cacheKey, iList, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.Default);
                }
            }
            else
            {
                this.DataSession.Open();
                // Without the index cache the query itself applies the paging bounds.
                NHibernate.IQuery query = QueryBuild("SELECT wpLayout.ID", true, OwnerID, Page, FirstResult, MaxResults);
                iList = query.List();
                this.DataSession.Close();
            }
            return iList;
        }

        private NHibernate.IQuery QueryBuild(string Select, bool NeedOrder, int OwnerID, string Page, int FirstResult, int MaxResults)
        {
            Braletro.Common.DataAccess.HQL hql = new Braletro.Common.DataAccess.HQL();
            hql.Select = Select;
            hql.From = "FROM Braletro.Public.Entity.wpLayout as wpLayout";
            // AddTime ordering is added only when NeedOrder is true; every caller in this class
            // passes true.
            if (NeedOrder)
            {
                hql.OrderExpressionSet("AddTime", false);
            }
            // An OwnerID of 0 or more filters on that owner, so 0 selects the layouts of owner 0;
            // an OwnerID of -1 or less drops the owner filter.
            if (OwnerID > -1)
            {
                hql.WhereExpressionSet(string.Format("{0} = :{0}", Braletro.Public.Entity.wpLayout.__OwnerID), "AND");
            }
            // A null or empty Page drops the page filter.
            if (!string.IsNullOrEmpty(Page))
            {
                hql.WhereExpressionSet(string.Format("{0} = :{0}", Braletro.Public.Entity.wpLayout.__Page), "AND");
            }
            NHibernate.IQuery query = this.DataSession.CreateQuery(hql.GetHQL());
            // Parameters are bound under the same conditions that added their where clauses, so
            // each named parameter in the HQL receives a value.
            if (OwnerID > -1)
            {
                query.SetInt32(Braletro.Public.Entity.wpLayout.__OwnerID, OwnerID);
            }
            if (!string.IsNullOrEmpty(Page))
            {
                query.SetString(Braletro.Public.Entity.wpLayout.__Page, Page);
            }
            if (FirstResult > -1)
            {
                query.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                query.SetMaxResults(MaxResults);
            }
            return query;
        }
    }
}
