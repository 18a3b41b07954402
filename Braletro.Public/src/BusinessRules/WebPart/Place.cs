/*
 * Serves home-page block records (wpPlace), optionally filtered by Page, either straight from
 * NHibernate queries or through a two-level cache. GetIDList produces the list of IDs, cached per
 * Page when the index cache is on. LoadDataSet walks the requested page of those IDs, fetches
 * every ID missing from the entity cache in one OR query, caches the results and rebuilds the rows
 * in ID-list order through LoadData. RecordCount either counts the cached ID list or runs a COUNT
 * query, and every query is built by QueryBuild. Each method opens and closes DataSession around
 * its own database work.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.DataAccess;
using Braletro.Public.Entity;

namespace Braletro.Public.BusinessRules.WebPart
{
    /// <summary>
    /// 在首页上定义的小块业务逻辑类
    /// </summary>
    public class Place : BaseClass
    {
        #region 实体操作方法
        /// <summary>
        /// 通过指定的数据标识加载指定数据实体对象
        /// 优先访问缓存
        /// </summary>
        /// <param name="PlaceID">数据标识</param>
        /// <returns>数据实体</returns>
        public wpPlace LoadData(int PlaceID)
        {
            wpPlace tmpEntity;

            // IDs below 1 return null straight away, with no cache lookup or database call.
            if (PlaceID < 1)
            {
                return null;
            }

            tmpEntity = Cache.wpPlace.Load(PlaceID);

            if (tmpEntity != null)
            {
                return tmpEntity;
            }

            // A session is opened only on a cache miss, and the loaded entity is cached below so
            // the next call for the same ID is served from the cache.
            DataSession.Open();
            object dataObj = DataSession.Load(typeof(wpPlace), PlaceID);
            tmpEntity = dataObj as wpPlace;
            DataSession.Close();

            // A loaded entity whose ID differs from the one asked for gives null and is not
            // cached.
            if (tmpEntity.ID != PlaceID)
            {
                return null;
            }

            //保存数据至缓存
            Cache.wpPlace.Insert(tmpEntity);

            return tmpEntity;
        }
        #endregion

        #region 反射与调用方法


        /// <summary>
        /// 加载数据集
        /// </summary>
        /// <returns>数据集</returns>
        public DataSet LoadDataSet(string Page)
        {
            // Passing -1 for both paging values means no offset and no limit: QueryBuild skips
            // them and the cached path widens them to 0 and Int32.MaxValue.
            return LoadDataSet(Page, -1, -1);
        }
        /// <summary>
        /// 获得记录数
        /// </summary>
        /// <returns>记录数</returns>
        public int RecordCount(string Page)
        {
            // With the index cache on, the count is the length of the full cached ID list for this
            // Page, so it reflects that list as cached, for up to CacheTimeOut seconds.
            if (AppSetting.IndexCacheLevel > 0)
            {
                IList wpPlaceIDList = GetIDList(Page, -1, -1);
                return wpPlaceIDList.Count;
            }
            DataSession.Open();
            // Without the index cache, a COUNT(*) query with no paging is run, and its single
            // value is read through the enumerator and cast to int.
            IQuery dataQuery = QueryBuild("SELECT COUNT(*)", false, Page, -1, -1);
            IEnumerator dataEnumerator = dataQuery.Enumerable().GetEnumerator();
            dataEnumerator.MoveNext();
            int dataCount = (int)dataEnumerator.Current;
            DataSession.Close();

            return dataCount;
        }

        /// <summary>
        /// 加载数据集
        /// </summary>
        /// <param name="FirstResult">其实位置</param>
        /// <param name="MaxResults">读取数据项数量</param>
        /// <returns>数据集</returns>
        public DataSet LoadDataSet(string Page, int FirstResult, int MaxResults)
        {
            IList hqlList;

            // Cached path: get the IDs, note which are missing from the entity cache, fetch only
            // those, then assemble the entities in ID order.
            if (AppSetting.CacheLevel > 0)
            {
                DataSession.Open();
                IList wpPlaceIDList = GetIDList(Page, FirstResult, MaxResults);

                wpPlace tmpCache;
                ArrayList wpPlaceIDList2 = new ArrayList();
                ArrayList wpPlaceIDList3 = new ArrayList();

                // Negative paging values mean no offset and no limit here, so they become 0 and
                // Int32.MaxValue before the loops use them.
                if (FirstResult < 0) { FirstResult = 0; }
                if (MaxResults < 0) { MaxResults = Int32.MaxValue; }

                // A list from the index cache, or one longer than the page, is taken as a full list
                // and indexed from FirstResult, so 30 IDs with FirstResult 10 and MaxResults 10 give positions 10
                // to 19. Otherwise the list is read as already starting at the page, so i -
                // FirstResult maps i = 10..19 to positions 0..9.
                if (AppSetting.IndexCacheLevel > 0 || wpPlaceIDList.Count > MaxResults)
                {
                    for (int i = FirstResult; i < wpPlaceIDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        tmpCache = Cache.wpPlace.Load((int)wpPlaceIDList[i]);
                        wpPlaceIDList2.Add(wpPlaceIDList[i]);
                        if (tmpCache == null)
                        {
                            wpPlaceIDList3.Add(wpPlaceIDList[i]);
                        }
                    }
                }
                else
                {
                    for (int i = FirstResult; i < FirstResult + wpPlaceIDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        tmpCache = Cache.wpPlace.Load((int)wpPlaceIDList[i - FirstResult]);
                        wpPlaceIDList2.Add(wpPlaceIDList[i - FirstResult]);
                        if (tmpCache == null)
                        {
                            wpPlaceIDList3.Add(wpPlaceIDList[i - FirstResult]);
                        }
                    }
                }

                if (wpPlaceIDList3.Count > 0)
                {
                    // All IDs missing from the entity cache are fetched with one criteria query
                    // that ORs an ID equality for each, and every result is put in the cache.
                    ICriteria wpPlaceList = DataSession.CreateCriteria(typeof(wpPlace));

                    Disjunction wpPlaceOr = new Disjunction();
                    for (int i = 0; i < wpPlaceIDList3.Count; i++)
                    {
                        wpPlaceOr.Add(Expression.Eq("ID", wpPlaceIDList3[i]));
                    }

                    wpPlaceList.Add(wpPlaceOr);
                    ICollection WPs = wpPlaceList.List();

                    IList nWPs = (IList)WPs;
                    for (int i = 0; i < nWPs.Count; i++)
                    {
                        tmpCache = (wpPlace)nWPs[i];
                        Cache.wpPlace.Insert(tmpCache);
                    }

                }

                // Rows are rebuilt through LoadData in ID-list order, so the result keeps the ID
                // query's order; after the batch above these calls are served from the cache.
                hqlList = new ArrayList();
                for (int i = 0; i < wpPlaceIDList2.Count; i++)
                {
                    tmpCache = LoadData((int)wpPlaceIDList2[i]);
                    hqlList.Add(tmpCache);
                }

                DataSession.Close();
            }
            else
            {
                DataSession.Open();
                // Without the entity cache, one paged query returns whole entities, because the
                // empty select leaves only the FROM clause.
                IQuery dataQuery = QueryBuild(String.Empty, true, Page, FirstResult, MaxResults);
                hqlList = dataQuery.List();
                DataSession.Close();
            }
            return NhibernateTools.ConvertDataSet(hqlList, typeof(wpPlace));
        }

        /// <summary>
        /// 根据指定标识获得数据标识列表
        /// </summary>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">检索结果数量</param>
        /// <returns>数据标识列表</returns>
        private IList GetIDList(string Page, int FirstResult, int MaxResults)
        {
            IList hqlList;

            // With the index cache on, the full ID list for the Page is cached under a key ending
            // in the Page value, and the paging arguments are ignored, so the caller pages the
            // list itself.
            if (AppSetting.IndexCacheLevel > 0)
            {
                string cacheName = AppSetting.CacheName + "_wpPlace_IDList_" + "Page_" + Page;
                if (Cache<IList>.Get(cacheName) != null)
                {
                    hqlList = Cache<IList>.Get(cacheName);
                }
                else
                {
                    DataSession.Open();
                    IQuery dataQuery = QueryBuild("SELECT wpPlace.ID", true, Page, -1, -1);
                    hqlList = dataQuery.List();
                    DataSession.Close();

                    // The list expires CacheTimeOut seconds after insertion; nothing in this class
                    // removes it earlier.
                    Cache<IList>.Insert(cacheName, hqlList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            else
            {
                DataSession.Open();
                // Without the index cache, paging goes into the query, so the returned list holds
                // only the requested page.
                IQuery dataQuery = QueryBuild("SELECT wpPlace.ID", true, Page, FirstResult, MaxResults);
                hqlList = dataQuery.List();
                DataSession.Close();
            }
            return hqlList;
        }

        private IQuery QueryBuild(String Select, bool NeedOrder, string Page, int FirstResult, int MaxResults)
        {
            HQL hql = new HQL();
            hql.Select = Select;
            hql.From = "FROM Braletro.Public.Entity.wpPlace as wpPlace";

            // A null or empty Page adds no condition, so all blocks are selected. The parameter is
            // bound only when the condition was added, which keeps the two checks in step.
            if (!string.IsNullOrEmpty(Page))
            {
                hql.WhereExpressionSet("Page = :Page", "AND");
            }

            IQuery dataQuery = DataSession.CreateQuery(hql.GetHQL());
            if (!string.IsNullOrEmpty(Page))
            {
                dataQuery.SetString("Page", Page);
            }
            // A value of -1 or lower leaves the offset or the limit unset.
            if (FirstResult > -1)
            {
                dataQuery.SetFirstResult(FirstResult);
            }

            if (MaxResults > -1)
            {
                dataQuery.SetMaxResults(MaxResults);
            }

            return dataQuery;
        }
        #endregion
    }
}
