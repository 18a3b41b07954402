/*
 * Reads wpModule records for the web part layer, checking the wpModule entity cache before going
 * to the database through an NHibernate DataSession. Single records are loaded by ID or by name.
 * The shared helpers GetIDList and QueryBuild feed RecordCount and the paged LoadDataSet.
 * AppSetting.CacheLevel decides whether LoadDataSet pages over an ID list and fetches only
 * uncached entities in one batch, or runs a plain paged HQL query. AppSetting.IndexCacheLevel
 * decides whether that ID list comes whole from the cache or as one page from the database.
 * QueryBuild creates its query on DataSession, so callers open the session before calling it and
 * close it afterwards.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using NHibernate;
using NHibernate.Expression;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Helper.Security;
using Braletro.Public;
using Braletro.Public.Entity;


#region  业务规则-Application

namespace Braletro.Public.BusinessRules.WebPart
{
    /// <summary>
    /// 模块 数据逻辑层
    /// </summary>
    public class Module : BaseClass
    {
        #region 读取数据

        #region 获取指定wpModule实体类

        /// <summary>
        /// 获取指定wpModule实体类
        /// </summary>
        /// <param name="ModuleID">数据标识</param>
        /// <returns></returns>
        public wpModule LoadData(int ModuleID)
        {
            // IDs below 1 return null at once, without touching the cache or the database.
            if (ModuleID < 1) return null;

            // A cache hit returns the stored instance and never opens a data session.
            wpModule entity = Cache.wpModule.Load(ModuleID);
            if (entity != null)
            {
                return entity;
            }
            DataSession.Open();
            // DataSession.Load is used by primary key; the result is cast with "as", so entity is
            // null if the object is not a wpModule.
            object obj = DataSession.Load(typeof(wpModule), ModuleID);
            entity = obj as wpModule;
            DataSession.Close();
            // A loaded record whose ID differs from the requested one is rejected and not cached;
            // only a matching entity reaches Cache.wpModule.Insert.
            if (entity.ID != ModuleID)
            {
                return null;
            }
            Cache.wpModule.Insert(entity);
            return entity;
        }

        /// <summary>
        /// 获取指定wpModule实体类
        /// </summary>
        /// <param name="Name">模块不可变名称</param>
        /// <returns></returns>
        public wpModule LoadData(string Name)
        {
            // A null or empty name returns null without a lookup.
            if (string.IsNullOrEmpty(Name)) return null;

            wpModule Entity = Cache.wpModule.Load(Name);
            if (Entity != null)
            {
                return Entity;
            }
            //SQL方式
            DataSession.Open();
            // Queries by the __Name property constant, newest AddTime first (the false flag makes
            // the order descending), and keeps one row. If several records share the name, the
            // most recently added one is returned and cached.
            ICriteria cri = DataSession.CreateCriteria(typeof(wpModule));
            cri.Add(Expression.Eq(wpModule.__Name, Name));
            cri.AddOrder(new Order("AddTime", false));
            cri.SetMaxResults(1);
            IList List = cri.List();
            DataSession.Close();
            if (List.Count > 0)
            {
                Entity = (wpModule)List[0];
                Cache.wpModule.Insert(Entity);
            }
            // Entity is still null here when the cache missed and no row matched, so an unknown
            // name yields null.
            return Entity;
        }

        #endregion

        #region 绑定DataSet

        /// <summary>
        /// 获得DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet LoadDataSet()
        {
            // -1 for both arguments means no offset and no limit: QueryBuild skips negative
            // values, and the cache path turns them into 0 and int.MaxValue.
            return LoadDataSet(-1, -1);
        }

        /// <summary>
        /// 获得模块 记录总数
        /// </summary>
        public int RecordCount()
        {
            IList List;
            // With the index cache on, the count is the length of the full cached ID list, so it
            // can lag behind the table until that list expires.
            if (AppSetting.IndexCacheLevel > 0)
            {
                List = GetIDList(-1, -1);
                return List.Count;
            }
            //SQL方式
            DataSession.Open();
            // Without the index cache, a COUNT(*) query runs and its single scalar result is read
            // through the enumerator's first element.
            IQuery q = QueryBuild("SELECT COUNT(*)", false, -1, -1);
            System.Collections.IEnumerator e = q.Enumerable().GetEnumerator();
            e.MoveNext();
            int result = (int)e.Current;
            DataSession.Close();
            return result;
        }

        /// <summary>
        /// 获得DataSet(分页)
        /// <param name="FirstResult">开始索引</param>
        /// <param name="MaxResults">数量</param>
        /// </summary>
        public DataSet LoadDataSet(int FirstResult, int MaxResults)
        {
            IList List;
            // With caching on, the page is assembled from cached entities, and only the missing
            // ones are queried. Otherwise one paged HQL query returns whole entities.
            if (AppSetting.CacheLevel > 0)
            {
                DataSession.Open();
                // GetIDList returns the whole ID list when the index cache is on, or only the
                // requested page when it is off. The two loops below handle these two shapes.
                IList AllIDs = GetIDList(FirstResult, MaxResults);
                wpModule entity;
                ArrayList SectionIDs = new ArrayList();
                ArrayList NoCacheIDs = new ArrayList();
                if (FirstResult < 0) FirstResult = 0;
                if (MaxResults < 0) MaxResults = int.MaxValue;
                // A list longer than MaxResults is taken as the whole list and indexed from
                // FirstResult. Otherwise it is taken as an already-paged slice and indexed from 0.
                // Example with FirstResult 20 and MaxResults 10: a full list of 100 IDs gives
                // indices 20..29, while a 10-ID page gives i = 20..29 reading AllIDs[0..9].
                if (AllIDs.Count > MaxResults)
                {
                    for (int i = FirstResult; i < AllIDs.Count && i < FirstResult + MaxResults; i++)
                    {
                        entity = Cache.wpModule.Load((int)AllIDs[i]);
                        SectionIDs.Add(AllIDs[i]);
                        if (entity == null)
                        {
                            NoCacheIDs.Add(AllIDs[i]);
                        }
                    }
                }
                else
                {
                    for (int i = FirstResult; i < FirstResult + AllIDs.Count && i < FirstResult + MaxResults; i++)
                    {
                        entity = Cache.wpModule.Load((int)AllIDs[i - FirstResult]);
                        SectionIDs.Add(AllIDs[i - FirstResult]);
                        if (entity == null)
                        {
                            NoCacheIDs.Add(AllIDs[i - FirstResult]);
                        }
                    }
                }
                // All uncached IDs are fetched in one query built as an OR of ID equalities, and
                // each result is put into the cache before the list is assembled.
                if (NoCacheIDs.Count > 0)
                {
                    ICriteria Cri = DataSession.CreateCriteria(typeof(wpModule));
                    Disjunction DisCri = new Disjunction();
                    int i;
                    for (i = 0; i < NoCacheIDs.Count; i++)
                    {
                        DisCri.Add(Expression.Eq("ID", NoCacheIDs[i]));
                    }
                    Cri.Add(DisCri);
                    IList NoCacheList = Cri.List();
                    for (int k = 0; k < NoCacheList.Count; k++)
                    {
                        entity = (wpModule)NoCacheList[k];
                        Cache.wpModule.Insert(entity);
                    }
                }
                // Entities are gathered in SectionIDs order through LoadData. That call now finds
                // most of them in the cache, and for any the cache did not keep it falls back to a
                // per-ID database load.
                List = new ArrayList();
                for (int j = 0; j < SectionIDs.Count; j++)
                {
                    entity = LoadData((int)SectionIDs[j]);
                    List.Add(entity);
                }
                DataSession.Close();
            }
            else
            {
                //SQL方式
                DataSession.Open();
                // An empty Select makes the HQL return whole wpModule entities rather than IDs,
                // paged in the query itself.
                IQuery q = QueryBuild(string.Empty, true, FirstResult, MaxResults);
                List = q.List();
                DataSession.Close();
            }
            // Whichever path ran, the entity list is turned into a DataSet shaped by the wpModule
            // type.
            return NhibernateTools.ConvertDataSet(List, typeof(wpModule));
        }

        #endregion

        #endregion

        #region 私有函数

        /// <summary>
        /// 获取ID Array
        /// </summary>
        /// <returns></returns>
        private IList GetIDList(int FirstResult, int MaxResults)
        {
            IList result;
            // With the index cache on, the complete ID list is cached under one key with the
            // configured timeout, and FirstResult and MaxResults are ignored in this branch.
            if (AppSetting.IndexCacheLevel > 0)
            {
                string CacheKey = AppSetting.CacheName + "_wpModule_IDList";
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    result = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    //SQL方式
                    DataSession.Open();
                    // On a cache miss, all IDs are queried with no offset or limit so the cached
                    // list stays complete.
                    IQuery q = QueryBuild("SELECT wpModule.ID", true, -1, -1);
                    result = q.List();
                    DataSession.Close();
                    Cache<IList>.Insert(CacheKey, result, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
                }
            }
            else
            {
                //SQL方式
                DataSession.Open();
                // Without the index cache, paging is pushed into the query, so only the requested
                // slice of IDs comes back.
                IQuery q = QueryBuild("SELECT wpModule.ID", true, FirstResult, MaxResults);
                result = q.List();
                DataSession.Close();
            }
            return result;
        }

        /// <summary>
        /// HQL Queue组合
        /// </summary>
        /// <param name="Select">Select条件</param>
        /// <param name="NeedOrder">是否需要排序</param>
        /// <param name="FirstResult">开始索引</param>
        /// <param name="MaxResults">最大数量</param>
        private IQuery QueryBuild(string Select, bool NeedOrder, int FirstResult, int MaxResults)
        {
            // The HQL text is built from a select clause and a fixed FROM with the alias wpModule,
            // which the select strings above refer to.
            HQL H = new HQL();
            H.Select = Select;
            H.From = "FROM Braletro.Public.Entity.wpModule as wpModule";

            // Needs an open DataSession; every caller opens one before calling this.
            IQuery q = DataSession.CreateQuery(H.GetHQL());
            // Negative values leave the offset or limit unset. A MaxResults of 0 is passed through
            // as a limit of 0.
            if (FirstResult > -1)
            {
                q.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                q.SetMaxResults(MaxResults);
            }
            return q;
        }
        #endregion
    }
}

#endregion
