/*
 * Reads and writes link categories through a shared DataSession, backed by two caches: BaseCache
 * holds single entities by ID, and a named IList cache holds each blog's ordered category ID list.
 * Reads try the caches first and fall back to HQL or criteria queries built by QueryBuild, where a
 * negative value means a filter or paging limit is unset. Listing combines the cached ID list with
 * one batch query for cache misses, then converts the entities to a DataSet. Every write clears
 * the affected ID lists so the next read rebuilds them. Updates also refresh the entity cache, and
 * deletes also remove the category's links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Helper=Braletro.Common.Helper;
using BaseCache=Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory;

namespace Braletro.Blog.Plugins.RenteVex.BusinessRules
{
    public class LinkCategory : BaseClass
    {
        /// <summary>
        /// 按实体主键获取实体
        /// </summary>
        /// <param name="LinkCategoryID">LinkCategoryID</param>
        public bgLinkCategory LoadData(int LinkCategoryID)
        {
            // IDs below 1 are rejected before the cache or the database is touched.
            if (LinkCategoryID < 1) return null;
            // A cache hit returns without opening a session. A miss is loaded from the database
            // and then inserted into the cache below.
            bgLinkCategory aEntity = BaseCache.Load(LinkCategoryID);
            if (aEntity != null) return aEntity;

            DataSession.Open();
            object aObj=DataSession.Get(typeof(bgLinkCategory), LinkCategoryID);
            aEntity = aObj as bgLinkCategory;
            DataSession.Close();
            
            // The loaded entity's ID is compared with the requested one, and only a match is
            // cached and returned.
            if (aEntity == null || aEntity.ID != LinkCategoryID) return null;
            BaseCache.Insert(aEntity);
            return aEntity;
        }
        /// <summary>
        /// 按查询条件获取DataSet
        /// </summary>
        public DataSet LoadDataSet(int BlogID)
        {
            // Passing -1 for both paging values returns every category of the blog.
            return LoadDataSet(BlogID, -1, -1);
        }
        /// <summary>
        /// 按查询条件获取数据数量
        /// </summary>
        public int RecordCount(int BlogID)
        {
            // Above index cache level 1, the count is the length of the blog's ID list, which
            // GetIDList caches unpaged at these levels, so no COUNT query runs.
            if (AppSetting.IndexCacheLevel > 1)
            {
                IList aIDList = GetIDList(BlogID, -1, -1);
                return aIDList.Count;
            }

            DataSession.Open();
            // The count query has no ordering and no paging. The first value of its single row is
            // read as the total.
            IQuery aQuery = QueryBuild("SELECT COUNT(*)", false, BlogID, -1, -1);
            System.Collections.IEnumerator aEnumerator = aQuery.Enumerable().GetEnumerator();
            aEnumerator.MoveNext();
            int aCount = (int)aEnumerator.Current;
            DataSession.Close();
            return aCount;
        }
        /// <summary>
        /// 按查询条件及其他限制条件,获取DataSet
        /// </summary>
        public DataSet LoadDataSet(int BlogID, int FirstResult, int MaxResults)
        {
            IList aList;
            
            // Above cache level 1, pages are assembled from cached entities. Otherwise one paged
            // HQL query returns the entities directly.
            if (AppSetting.CacheLevel > 1)
            {
                DataSession.Open();

                IList aIDList = GetIDList(BlogID, FirstResult, MaxResults);
                System.Collections.ArrayList aArrIDs = new System.Collections.ArrayList();
                System.Collections.ArrayList aNeedQueryIDs = new System.Collections.ArrayList();
                // Negative paging values mean unset, so they become start 0 and an unbounded page
                // size for the loops below.
                if(FirstResult<0) FirstResult=0;
                if (MaxResults < 0) MaxResults = int.MaxValue;

                //从缓存中循环获取数据
                if (AppSetting.IndexCacheLevel > 0)
                {
                    for (int i = FirstResult; i < aIDList.Count && i < FirstResult+MaxResults; i++)
                    {
                        bgLinkCategory aTmpEntity = BaseCache.Load((int)aIDList[i]);
                        // aArrIDs keeps every ID of the page in list order, while aNeedQueryIDs
                        // collects only the IDs missing from the entity cache.
                        aArrIDs.Add(aIDList[i]);
                        if (aTmpEntity == null) aNeedQueryIDs.Add(aIDList[i]);
                    }
                }
                else
                {
                    for (int i = FirstResult; i < FirstResult + aIDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        bgLinkCategory aTmpEntity = BaseCache.Load((int)aIDList[i - FirstResult]);
                        aArrIDs.Add(aIDList[i - FirstResult]);
                        if (aTmpEntity == null) aNeedQueryIDs.Add(aIDList[i - FirstResult]);
                        
                    }
                }

                //查询没被缓存的数据
                if (aNeedQueryIDs.Count > 0)
                {
                    ICriteria aCriteria = DataSession.CreateCriteria(typeof(bgLinkCategory));
                    // The missing IDs are OR-ed into one criteria query, so all cache misses are
                    // fetched and cached in a single round trip.
                    Disjunction aDisjunction = new Disjunction();
                    for (int i = 0; i < aNeedQueryIDs.Count; i++)
                    {
                        aDisjunction.Add(Expression.Eq("ID", aNeedQueryIDs[i]));
                    }
                    aCriteria.Add(aDisjunction);
                    IList aResult = aCriteria.List();
                    for (int i = 0; i < aResult.Count; i++)
                    {
                        bgLinkCategory aEntity = (bgLinkCategory)aResult[i];
                        BaseCache.Insert(aEntity);
                    }
                }
                //排序返回DataSet
                
                aList = new ArrayList();
                // Entities are read back in aArrIDs order through LoadData, which can now serve
                // them from the entity cache. The result keeps the ID list's AddTime order rather
                // than the criteria result order.
                for (int i = 0; i < aArrIDs.Count; i++)
                {
                    bgLinkCategory aTmpEntity = LoadData((int)aArrIDs[i]);
                    aList.Add(aTmpEntity);
                }
                DataSession.Close();

            }
            else
            {
                DataSession.Open();
                IQuery aQuery = QueryBuild(string.Empty, true, BlogID, FirstResult, MaxResults);
                aList = aQuery.List();
                DataSession.Close();
            }

            // Both branches end in the same conversion, so callers always get a DataSet of
            // bgLinkCategory rows.
            return NhibernateTools.ConvertDataSet(aList, typeof(bgLinkCategory));
        }
        private System.Collections.IList GetIDList(int BlogID, int FirstResult, int MaxResults)
        {
            IList aList;
            // Above index cache level 0, the whole ordered ID list for the blog is cached under a
            // per-blog key, and paging is left to the caller. Otherwise the database pages the
            // IDs.
            if (AppSetting.IndexCacheLevel > 0)
            {
                // The key embeds BlogID, so BlogID -1 (no blog filter) gets its own key, which
                // CleanIndexCache also clears.
                string CacheName = AppSetting.CacheName + "_bgLinkCategory_IDList_BlogID_" + BlogID;
                if (Helper.Caching.Cache<IList>.Get(CacheName) != null) aList = Helper.Caching.Cache<IList>.Get(CacheName);
                else
                {
                    DataSession.Open();
                    IQuery aQuery = QueryBuild("SELECT bgLinkCategory.ID", true, BlogID, -1, -1);
                    aList = aQuery.List();
                    DataSession.Close();
                    // The list is stored with NotRemovable priority. It expires after
                    // AppSetting.CacheTimeOut seconds, or earlier when CleanIndexCache deletes it.
                    Helper.Caching.Cache<IList>.Insert(CacheName, aList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Helper.Caching.CacheItemPriority.NotRemovable);
                }
            }
            else
            {
                DataSession.Open();
                IQuery aQuery = QueryBuild("SELECT bgLinkCategory.ID", true, BlogID, FirstResult, MaxResults);
                aList = aQuery.List();
                DataSession.Close();
            }
            return aList;
        }
        /// <summary>
        /// Select is placed before the FROM clause, so an empty string yields whole entities.
        /// NeedOrder adds the AddTime ordering that lists use, and any negative argument skips its
        /// filter or paging limit, while BlogID 0 still filters.
        /// </summary>
        private IQuery QueryBuild(string Select, bool NeedOrder, int BlogID, int FirstResult, int MaxResults)
        {
            
            HQL aHQLParams = new HQL();
            aHQLParams.Select = Select;
            aHQLParams.From = "FROM Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory as bgLinkCategory";
            if (NeedOrder)
            {
                aHQLParams.OrderExpressionSet("AddTime",false);
            }
            if (BlogID > -1)
            {
                // The placeholder is bound after the query is created, under the same BlogID > -1
                // test, so the two checks must stay in step.
                aHQLParams.WhereExpressionSet("BlogID = :BlogID", "AND");
            }
            IQuery aQuery = DataSession.CreateQuery(aHQLParams.GetHQL());
            if (BlogID > -1)
            {
                aQuery.SetInt32("BlogID", BlogID);
            }
            if (FirstResult > -1)
            {
                aQuery.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                aQuery.SetMaxResults(MaxResults);
            }
            return aQuery;
        }
        /// <summary>
        /// 添加数据，并返回主键
        /// </summary>
        public int Add(
            int BlogID,
            string Name,
            bool ShowImages,
            bool ShowDescription,
            bool ShowRating,
            bool ShowUpdated,
            bool SortAsc,
            string SortOrder,
            string Icon,
            short ListLimit
        )
        {

            // One flag is shared by all three text filters. Each check throws as soon as the flag
            // is set, so it is still false when the next filter runs.
            bool HasDangerChar = false;

            // The error reports the allowed range of 1 to int.MaxValue together with the field's
            // display name.
            if (BlogID < 1 || BlogID > 2147483647) throw new ParamsError("BlogID", "所属博客ID", 1, 2147483647);

            // SafeFilter's result replaces the input, and the flag is set through out. Name must
            // be 1 to 60 characters, while SortOrder and Icon may be empty.
            Name = Caltenix.DataType.TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out HasDangerChar);
            if (HasDangerChar) throw new ParamsError("Name", "分类名称", 1, 60, "1111100");


            SortOrder = Caltenix.DataType.TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out HasDangerChar);
            if (HasDangerChar) throw new ParamsError("SortOrder", "排序规则", 0, 60, "1111110");


            Icon = Caltenix.DataType.TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out HasDangerChar);
            if (HasDangerChar) throw new ParamsError("Icon", "分类图标", 0, 60, "1111100");

            // ListLimit accepts -1 up to the largest short, so only values below -1 are rejected.
            if (ListLimit < -1 || ListLimit > 32767) throw new ParamsError("ListLimit", "最大显示数量", -1, 32767);

            bgLinkCategory TmpEntity;
            try
            {
                TmpEntity = new bgLinkCategory();
                TmpEntity.BlogID = BlogID;
                TmpEntity.Name = Name;
                TmpEntity.ShowImages = ShowImages;
                TmpEntity.ShowDescription = ShowDescription;
                TmpEntity.ShowRating = ShowRating;
                TmpEntity.ShowUpdated = ShowUpdated;
                TmpEntity.SortAsc = SortAsc;
                TmpEntity.SortOrder = SortOrder;
                TmpEntity.Icon = Icon;
                TmpEntity.ListLimit = ListLimit;
                // AddTime is the key that QueryBuild sorts category lists by.
                TmpEntity.AddTime = DateTime.Now;
                TmpEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                throw new CreateEntity(ex);
            }
            // The returned ID is read from the entity after the overload saves and flushes it.
            return Add(TmpEntity).ID;
        }

        /// <summary>
        /// 按实体主键修改数据
        /// </summary>
        public void Update(
            int LinkCategoryID,
            string Name,
            bool ShowImages,
            bool ShowDescription,
            bool ShowRating,
            bool ShowUpdated,
            bool SortAsc,
            string SortOrder,
            string Icon,
            short ListLimit
        )
        {

            bool HasDangerChar = false;


            // Loading first turns an unknown or invalid ID into DataIsNull before any input is
            // checked.
            bgLinkCategory TmpEntity = LoadData(LinkCategoryID);
            if (TmpEntity == null) throw new DataIsNull("链接分类");

            Name = Caltenix.DataType.TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out HasDangerChar);
            if (HasDangerChar) throw new ParamsError("Name", "分类名称", 1, 60, "1111100");


            SortOrder = Caltenix.DataType.TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out HasDangerChar);
            if (HasDangerChar) throw new ParamsError("SortOrder", "排序规则", 0, 60, "1111110");


            Icon = Caltenix.DataType.TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out HasDangerChar);
            if (HasDangerChar) throw new ParamsError("Icon", "分类图标", 0, 60, "1111100");

            if (ListLimit < -1 || ListLimit > 32767) throw new ParamsError("ListLimit", "最大显示数量", -1, 32767);

            // The blog's ID lists are cleared before the changes, and Update(bgLinkCategory) clears
            // them again after saving.
            CleanIndexCache(TmpEntity);
            try
            {
                TmpEntity.Name = Name;
                TmpEntity.ShowImages = ShowImages;
                TmpEntity.ShowDescription = ShowDescription;
                TmpEntity.ShowRating = ShowRating;
                TmpEntity.ShowUpdated = ShowUpdated;
                TmpEntity.SortAsc = SortAsc;
                TmpEntity.SortOrder = SortOrder;
                TmpEntity.Icon = Icon;
                TmpEntity.ListLimit = ListLimit;
                TmpEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                throw new UpdateEntity(ex);
            }
            // Saving, the entity cache refresh and the link index cleanup all happen in this
            // overload.
            Update(TmpEntity);
        }
        /// <summary>
        /// 按主键删除数据
        /// </summary>
        /// <param name="LinkCategoryID">LinkCategoryID</param>
        public void Delete(int LinkCategoryID)
        {
            // An unknown ID raises DataIsNull and never reaches the delete.
            bgLinkCategory TmpEntity = LoadData(LinkCategoryID);
            if (TmpEntity == null) throw new DataIsNull("链接分类");
            Delete(TmpEntity);

        }

        #region private

        /// <summary>
        /// Save and Flush run in one session, any failure is rethrown as InsertData, and the
        /// session is closed either way. Caches are cleared only after success, because the
        /// exception skips the lines after finally.
        /// </summary>
        public bgLinkCategory Add(bgLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                DataSession.Save(LinkCategoryEntity);
                DataSession.Flush();
            }
            catch (Exception ex)
            {
                throw new InsertData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            // Only the ID lists are cleared. The new entity enters the entity cache the first time
            // LoadData misses it.
            CleanIndexCache(LinkCategoryEntity);
            return LinkCategoryEntity;
        }

        public void Update(bgLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                DataSession.Update(LinkCategoryEntity);
                DataSession.Flush();
            }

            catch (Exception ex)
            {
                throw new UpdateData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            // After a successful update, the ID lists are dropped, the cached entity is replaced,
            // and link index caches are cleared through a bgLink carrying only this CategoryID.
            CleanIndexCache(LinkCategoryEntity);
            BaseCache.Update(LinkCategoryEntity);
            Link.CleanIndexCache(new Braletro.Blog.Plugins.RenteVex.Entity.bgLink() { CategoryID = LinkCategoryEntity.ID });
        }

        public void Delete(bgLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                DataSession.Delete(LinkCategoryEntity);
                DataSession.Flush();

                // The category's links are deleted after the category row is flushed. A failure in
                // either step surfaces as DeleteData and skips the cache cleanup below.
                new Link().DeleteByLinkCategoryID(LinkCategoryEntity.ID);
            }
            catch (Exception ex)
            {
                throw new DeleteData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            CleanIndexCache(LinkCategoryEntity);
            BaseCache.Delete(LinkCategoryEntity.ID);

        }


        /// <summary>
        /// Both the all-blogs list and the entity's own blog list are removed, since either may
        /// contain the category's ID.
        /// </summary>
        private void CleanIndexCache(bgLinkCategory LinkCategoryEntity)
        {
            Helper.Caching.Cache<IList>.Delete(AppSetting.CacheName + "_bgLinkCategory_IDList_BlogID_-1");
            Helper.Caching.Cache<IList>.Delete(AppSetting.CacheName + "_bgLinkCategory_IDList_BlogID_" + LinkCategoryEntity.BlogID);
        }

        #endregion private
    }
}
