/*
 * Reads, lists, counts, adds, updates and deletes link categories through NHibernate, with two
 * caches over the database: a per-entity cache in Cache.pbLinkCategory and a cached list of all
 * category IDs in AddTime order. List and count calls use that ID list when IndexCacheLevel is
 * above 0. LoadDataSet fetches all missing entities with one query, then reads each one through
 * LoadData. Every write opens and closes DataSession around a flush and then drops the ID list
 * through CleanIndexCache, so the next read rebuilds it. Update and delete also touch the entity
 * cache, and delete removes the category's links as well.
 */
namespace Braletro.Public.BusinessRules
{
    using System;
    using System.Data;
    using System.Collections;

    using Caltenix.DataType;

    using NHibernate;
    using NHibernate.Criterion;

    using Braletro.Common;
    using Braletro.Common.DataAccess;
    using Braletro.Common.Exception;
    using Braletro.Common.Helper.Caching;

    using Braletro.Public.Entity;


    public class LinkCategory : Braletro.Public.BusinessRules.BaseClass
    {
        //╭────┄┄┄// 链接分类
        public Braletro.Public.Entity.pbLinkCategory LoadData(int LinkCategoryID)
        {
            Braletro.Public.Entity.pbLinkCategory objReturn01;
            // IDs below 1 are never looked up and give null.
            if (LinkCategoryID < 1) return null;
            objReturn01 = Braletro.Public.Cache.pbLinkCategory.Load(LinkCategoryID);
            // A cache hit returns without opening a session.
            if (objReturn01 != null) return objReturn01;
            DataSession.Open();
            // Any exception from the load is swallowed, which leaves the result null, so the
            // method returns null instead of throwing.
            try
            {
                object obj01 = DataSession.Load(typeof(Braletro.Public.Entity.pbLinkCategory), LinkCategoryID);
                objReturn01 = obj01 as Braletro.Public.Entity.pbLinkCategory;
            }
            catch
            {
            }
            DataSession.Close();
            // Only an entity that carries the requested ID is accepted and cached; anything else
            // gives null.
            if (objReturn01 == null || objReturn01.ID != LinkCategoryID) return null;
            // Hands the loaded entity to the entity cache, which the cache check above reads on
            // later calls for this ID.
            Braletro.Public.Cache.pbLinkCategory.Insert(objReturn01);
            return objReturn01;
        }

        public DataSet LoadDataSet()
        {
            // Passing -1 for both bounds means no offset and no limit, so every category is
            // returned.
            return this.LoadDataSet(-1, -1);
        }

        public int RecordCount()
        {
            // With the index cache on, the count is the length of the cached full ID list, and no
            // count query runs.
            if (AppSetting.IndexCacheLevel > 0)
            {
                IList Query01 = GetIDList(-1, -1);
                return Query01.Count;
            }
            else
            {
                DataSession.Open();
                try
                {
                    // No ordering and no paging turn this into a single-row COUNT query.
                    IQuery Query01 = this.QueryBuild("SELECT COUNT(*)", false, -1, -1);
                    IEnumerator Query02 = Query01.Enumerable().GetEnumerator();
                    Query02.MoveNext();
                    // The single result is read from the first enumerator position and unboxed as int.
                    int i01 = (int)Query02.Current;
                    return i01;
                }
                finally
                {
                    DataSession.Close();
                }
            }
        }

        public DataSet LoadDataSet(int FirstResult, int MaxResults)
        {
            IList List01;
            // Above CacheLevel 1 the page is assembled from IDs and the entity cache; otherwise
            // one paged query loads the entities directly.
            if (AppSetting.CacheLevel > 1)
            {
                DataSession.Open();
                try
                {
                // With the index cache on, this is the full ordered list; otherwise it already
                // holds only the requested page.
                IList idList = GetIDList(FirstResult, MaxResults);
                ArrayList List02 = new ArrayList();
                ArrayList List03 = new ArrayList();
                // Negative bounds become an offset of 0 and no limit.
                if (FirstResult < 0) FirstResult = 0;
                if (MaxResults < 0) MaxResults = int.MaxValue;
                // A cached list, or one longer than the page size, is treated as the full list and
                // indexed from FirstResult; for example, 50 IDs with FirstResult 20 and MaxResults
                // 10 read positions 20 to 29.
                if (idList.Count > MaxResults || AppSetting.IndexCacheLevel > 0)
                {
                    for (int j01 = FirstResult; j01 < idList.Count && j01 < FirstResult + MaxResults; j01++)
                    {
                        Braletro.Public.Entity.pbLinkCategory Entity = Braletro.Public.Cache.pbLinkCategory.Load((int)idList[j01]);
                        List02.Add(idList[j01]);
                        // List02 keeps every ID of the page in order, while List03 collects only
                        // the IDs the entity cache lacks.
                        if (Entity == null) List03.Add(idList[j01]);
                    }
                }
                else
                {
                    // Here the list is taken to be the page itself, so positions count from 0;
                    // with FirstResult 20 and a 10-ID page, j01 runs from 20 to 29 and reads
                    // idList[0] to idList[9].
                    for (int j01 = FirstResult; j01 < FirstResult + idList.Count && j01 < FirstResult + MaxResults; j01++)
                    {
                        Braletro.Public.Entity.pbLinkCategory Entity = Braletro.Public.Cache.pbLinkCategory.Load((int)idList[j01 - FirstResult]);
                        List02.Add(idList[j01 - FirstResult]);
                        if (Entity == null) List03.Add(idList[j01 - FirstResult]);
                    }
                }
                if (List03.Count > 0)
                {
                    // All missing IDs are fetched in one query of the form ID = a OR ID = b, and
                    // each result is put into the entity cache.
                    ICriteria Crit01 = DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbLinkCategory));
                    Disjunction Djun01 = new Disjunction();
                    for (int j01 = 0; j01 < List03.Count; j01++)
                    {
                        Djun01.Add(NHibernate.Criterion.Expression.Eq("ID", List03[j01]));
                    }
                    Crit01.Add(Djun01);
                    IList List04 = Crit01.List();
                    for (int j01 = 0; j01 < List04.Count; j01++)
                    {
                        Braletro.Public.Entity.pbLinkCategory Entity = (Braletro.Public.Entity.pbLinkCategory)List04[j01];
                        Braletro.Public.Cache.pbLinkCategory.Insert(Entity);
                    }
                }
                // Every entity then comes through LoadData in page order; an ID whose row no
                // longer exists adds a null entry to the list.
                List01 = new ArrayList();
                for (int j01 = 0; j01 < List02.Count; j01++)
                {
                    Braletro.Public.Entity.pbLinkCategory Entity = this.LoadData((int)List02[j01]);
                    List01.Add(Entity);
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
                    // LoadDataSet passes an empty Select and treats the results as entities, ordered
                    // by AddTime with paging applied by the database.
                    IQuery Query01 = this.QueryBuild(string.Empty, true, FirstResult, MaxResults);
                    List01 = Query01.List();
                }
                finally
                {
                    DataSession.Close();
                }
            }
            // Both paths end as entity lists, which NhibernateTools.ConvertDataSet turns into a
            // DataSet.
            return NhibernateTools.ConvertDataSet(List01, typeof(Braletro.Public.Entity.pbLinkCategory));
        }

        private IList GetIDList(int FirstResult, int MaxResults)
        {
            IList List01;
            // The cached list is always the full unpaged list, so callers must slice it; the
            // paging arguments are used only when the index cache is off.
            if (AppSetting.IndexCacheLevel > 0)
            {
                // This key is the same string CleanIndexCache removes, so any write empties it.
                string CacheName = AppSetting.CacheName + "_pbLinkCategory_IDList";
                if (Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheName) != null)
                {
                    List01 = Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheName);
                }
                else
                {
                    DataSession.Open();
                    try
                    {
                        // Bounds of -1 load every ID in AddTime order before the list is cached.
                        IQuery Query01 = QueryBuild("SELECT pbLinkCategory.ID", true, -1, -1);
                        List01 = Query01.List();
                    }
                    finally
                    {
                        DataSession.Close();
                    }
                    // The list expires after CacheTimeOut seconds even when no write clears it.
                    Braletro.Common.Helper.Caching.Cache<IList>.Insert(CacheName, List01, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            else
            {
                DataSession.Open();
                try
                {
                    IQuery Query01 = QueryBuild("SELECT pbLinkCategory.ID", true, FirstResult, MaxResults);
                    List01 = Query01.List();
                }
                finally
                {
                    DataSession.Close();
                }
            }
            return List01;
        }

        /// <summary>
        /// Builds an HQL query over all link categories, with the given select clause and optional
        /// ordering and paging.
        /// </summary>
        private IQuery QueryBuild(string Select, bool NeedOrder, int FirstResult, int MaxResults)
        {
            HQL HQL01 = new Braletro.Common.DataAccess.HQL();
            HQL01.Select = Select;
            HQL01.From = "FROM Braletro.Public.Entity.pbLinkCategory as pbLinkCategory";
            if (NeedOrder)
            {
                // Ordering by AddTime gives ID lists and paged queries the same order, so
                // positions in the cached list match positions in a paged query.
                HQL01.OrderExpressionSet("AddTime", false);
            }
            IQuery Query01 = DataSession.CreateQuery(HQL01.GetHQL());
            // -1, or any other negative value, leaves that bound unset.
            if (FirstResult > -1) Query01.SetFirstResult(FirstResult);
            if (MaxResults > -1) Query01.SetMaxResults(MaxResults);
            return Query01;
        }

        /// <summary>
        /// 可新增
        /// </summary>
        public int Add(
             string Name
            , bool ShowImages
            , bool ShowDescription
            , bool ShowRating
            , bool ShowUpdated
            , bool SortAsc
            , string SortOrder
            , string Icon
            , short ListLimit
            )
        {
            bool Reject;
            // When SafeFilter sets Reject, the value is rejected with a ParamsError that is given
            // the same bounds and rule string as the filter.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out Reject);
            if (Reject)
                throw new Braletro.Common.Exception.ParamsError("Name", "分类名称", 1, 60, "1111100");
            SortOrder = TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out Reject);
            if (Reject)
                throw new Braletro.Common.Exception.ParamsError("SortOrder", "排序规则", 0, 60, "1111110");
            Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out Reject);
            if (Reject)
                throw new Braletro.Common.Exception.ParamsError("Icon", "分类图标", 0, 60, "1111100");
            // The upper bound equals short.MaxValue, so only values below -1 are rejected here.
            if (ListLimit < -1 || ListLimit > 32767)
                throw new Braletro.Common.Exception.ParamsError("ListLimit", "最大显示数量", -1, 32767);
            Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity;
            try
            {
                LinkCategoryEntity = new Braletro.Public.Entity.pbLinkCategory();
                LinkCategoryEntity.Name = Name;
                LinkCategoryEntity.ShowImages = ShowImages;
                LinkCategoryEntity.ShowDescription = ShowDescription;
                LinkCategoryEntity.ShowRating = ShowRating;
                LinkCategoryEntity.ShowUpdated = ShowUpdated;
                LinkCategoryEntity.SortAsc = SortAsc;
                LinkCategoryEntity.SortOrder = SortOrder;
                LinkCategoryEntity.Icon = Icon;
                LinkCategoryEntity.ListLimit = ListLimit;
                // AddTime sets this category's place in the order used by every list and ID cache.
                LinkCategoryEntity.AddTime = DateTime.Now;
                LinkCategoryEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception Ex)
            {
                throw new Braletro.Common.Exception.CreateEntity(Ex);
            }
            // Returns the ID that the NHibernate save assigned to the new entity.
            return this.Add(LinkCategoryEntity).ID;
        }



        /// <summary>
        /// 可更新
        /// </summary>
        public void Update(
             int LinkCategoryID
            , string Name
            , bool ShowImages
            , bool ShowDescription
            , bool ShowRating
            , bool ShowUpdated
            , bool SortAsc
            , string SortOrder
            , string Icon
            , short ListLimit
            )
        {
            bool Reject;
            // Loading first, often from the entity cache, means a missing ID fails with DataIsNull
            // before any input is checked.
            Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity = this.LoadData(LinkCategoryID);
            if (LinkCategoryEntity == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("链接分类");
            }
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out Reject);
            if (Reject)
                throw new Braletro.Common.Exception.ParamsError("Name", "分类名称", 1, 60, "1111100");
            SortOrder = TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out Reject);
            if (Reject)
                throw new Braletro.Common.Exception.ParamsError("SortOrder", "排序规则", 0, 60, "1111110");
            Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out Reject);
            if (Reject)
                throw new Braletro.Common.Exception.ParamsError("Icon", "分类图标", 0, 60, "1111100");
            if (ListLimit < -1 || ListLimit > 32767)
                throw new Braletro.Common.Exception.ParamsError("ListLimit", "最大显示数量", -1, 32767);
            // The ID list is dropped before the fields change; the entity overload of Update drops
            // it again after saving.
            this.CleanIndexCache(LinkCategoryEntity);
            try
            {
                LinkCategoryEntity.Name = Name;
                LinkCategoryEntity.ShowImages = ShowImages;
                LinkCategoryEntity.ShowDescription = ShowDescription;
                LinkCategoryEntity.ShowRating = ShowRating;
                LinkCategoryEntity.ShowUpdated = ShowUpdated;
                LinkCategoryEntity.SortAsc = SortAsc;
                LinkCategoryEntity.SortOrder = SortOrder;
                LinkCategoryEntity.Icon = Icon;
                LinkCategoryEntity.ListLimit = ListLimit;
                // AddTime is left untouched, so an update never moves the category in the list
                // order.
                LinkCategoryEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception Ex)
            {
                throw new Braletro.Common.Exception.UpdateEntity(Ex);
            }
            this.Update(LinkCategoryEntity);
        }

        /// <summary> 
        /// 可删除
        /// </summary>
        public void Delete(int LinkCategoryID)
        {
            // A missing ID throws DataIsNull rather than silently deleting nothing.
            Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity = this.LoadData(LinkCategoryID);
            if (LinkCategoryEntity == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("链接分类");
            }
            this.Delete(LinkCategoryEntity);
        }

        //╰────┄┄┄// 链接分类   

        //───「Entity」───\\

        /// <summary>
        /// 链接分类新增
        /// </summary>
        public Braletro.Public.Entity.pbLinkCategory Add(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                // Flush writes the insert at once, so a failure surfaces here as InsertData, while
                // the finally block still closes the session.
                DataSession.Save(LinkCategoryEntity);
                DataSession.Flush();
            }
            catch (Exception Ex)
            {
                throw new Braletro.Common.Exception.InsertData(Ex);
            }
            finally
            {
                DataSession.Close();
            }
            // The entity cache is not filled here; the first LoadData call for the new ID stores
            // it.
            this.CleanIndexCache(LinkCategoryEntity);
            return LinkCategoryEntity;
        }

        public void Update(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                // The same open, flush and close pattern as Add, with failures wrapped as
                // UpdateData.
                DataSession.Update(LinkCategoryEntity);
                DataSession.Flush();
            }
            catch (Exception Ex)
            {
                throw new Braletro.Common.Exception.UpdateData(Ex);
            }
            finally
            {
                DataSession.Close();
            }
            this.CleanIndexCache(LinkCategoryEntity);
            // Hands the saved entity to the entity cache's Update so that later LoadData calls
            // read the new values.
            Braletro.Public.Cache.pbLinkCategory.Update(LinkCategoryEntity);
            // 清空所有链接缓存
            Braletro.Public.Entity.pbLink L01 = new Braletro.Public.Entity.pbLink();
            // A blank link that carries only this category's ID is the argument to
            // Link.CleanIndexCache, which is called through the type rather than an instance.
            L01.CategoryID = LinkCategoryEntity.ID;
            Link.CleanIndexCache(L01);
        }

        /// <summary>
        /// 链接分类删除
        /// </summary>
        public void Delete(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                DataSession.Delete(LinkCategoryEntity);
                DataSession.Flush();
                //级联删除站链接
                Link pbLinkBLL = new Link();
                // The category's links are deleted inside the same open session after the category
                // delete is flushed; a failure in either step becomes DeleteData.
                pbLinkBLL.DeleteByLinkCategoryID(LinkCategoryEntity.ID);
            }
            catch (Exception Ex)
            {
                throw new Braletro.Common.Exception.DeleteData(Ex);
            }
            finally
            {
                DataSession.Close();
            }
            // The caches are cleared only after a successful delete, because an exception skips
            // these lines.
            this.CleanIndexCache(LinkCategoryEntity);
            Braletro.Public.Cache.pbLinkCategory.Delete(LinkCategoryEntity.ID);
        }

        //***\ 清除索引缓存 /***\\

        public void CleanIndexCache(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            // The key concatenates to the same string GetIDList uses, so the two must change
            // together; only the ID list is removed, not any entity entry.
            Braletro.Common.Helper.Caching.Cache<IList>.Delete(AppSetting.CacheName + "_" + "pbLinkCategory" + "_IDList");
        }
    }
}
