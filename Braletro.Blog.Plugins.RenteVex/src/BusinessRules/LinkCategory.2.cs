/*
 * Business rules for link categories: reading them one at a time or as paged DataSets, counting
 * them, and adding, updating and deleting them through NHibernate sessions. Reads go through two
 * caches: an entity cache keyed by category ID, and an index cache that holds each blog's ordered
 * ID list under a key built from CacheName and BlogID. AppSetting.CacheLevel and IndexCacheLevel
 * decide how lists are built: from cached entities, by paging a cached ID list in memory, or by a
 * direct query from QueryBuild. Every write opens and closes DataSession around the change and
 * then clears the affected index cache keys, so later reads rebuild the ID lists. Update and
 * Delete also refresh or evict the entity cache entry.
 */
using System;
using System.Data;
using System.Collections;
using NHibernate;
using NHibernate.Expression;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Exception;
using Caltenix.DataType;
using Caltenix.DateTimeExtend;
using Braletro.Blog.Plugins.RenteVex.Entity;

namespace Braletro.Blog.Plugins.RenteVex.BusinessRules
{
    /// <summary>
    /// LinkCategory:链接分类业务规则
    /// </summary>
    public class LinkCategory : BaseClass
    {

        #region 读取
        /// <summary>
        /// 读取链接分类
        /// </summary>
        /// <param name="LinkCategoryID">分类ID</param>
        /// <returns>bgLinkCategory实体</returns>
        public bgLinkCategory LoadData(int LinkCategoryID)
        {

            #region 检查链接分类ID是否有效
            // IDs below 1 are never looked up, so 0 and negative IDs return null rather than
            // reaching the session.
            if (LinkCategoryID < 1)
                return null;
            #endregion

            #region 读取数据
            // The entity cache is checked first, and on a hit no session is opened.
            bgLinkCategory LinkCategoryEntity = Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory.Load(LinkCategoryID);
            if (LinkCategoryEntity != null)
                return LinkCategoryEntity;
            // On a miss the entity is loaded in its own session and then cached, so later calls
            // are served from the cache, including the per-ID calls made by LoadDataSet.
            DataSession.Open();
            object objLoad = DataSession.Load(typeof(bgLinkCategory), LinkCategoryID);
            LinkCategoryEntity = objLoad as bgLinkCategory;
            DataSession.Close();
            // If the loaded entity's ID differs from the one requested, null is returned and
            // nothing is cached.
            if (LinkCategoryEntity.ID != LinkCategoryID)
                return null;
            Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory.Insert(LinkCategoryEntity);
            return LinkCategoryEntity;
            #endregion

        }

        /// <summary>
        /// 返回DataSet
        /// </summary>
        /// <param name="BlogID">站点ID</param>
        /// <returns></returns>
        public DataSet LoadDataSet(int BlogID)
        {
            // Passing -1 for both paging arguments means no offset and no limit, both in
            // QueryBuild and in the in-memory paging of the cached path.
            return LoadDataSet(BlogID, -1, -1);
        }
        /// <summary>
        /// RecordCount
        /// </summary>
        /// <returns></returns>
        public int RecordCount(int BlogID)
        {
            IList LinkCategoryEntityList;
            // With IndexCacheLevel above 1, the count is the length of the blog's full ID list,
            // which GetIDList takes from the index cache or stores there, so no COUNT query runs.
            if (AppSetting.IndexCacheLevel > 1)
            {
                LinkCategoryEntityList = this.GetIDList(BlogID, -1, -1);
                return LinkCategoryEntityList.Count;
            }
            else
            {
                // Otherwise an unordered COUNT(*) query runs and its single scalar is read from
                // the first enumerated row.
                DataSession.Open();
                IQuery q = QueryBuild("SELECT COUNT(*)", false, BlogID, -1, -1);
                IEnumerator CountEnumerator = q.Enumerable().GetEnumerator();
                CountEnumerator.MoveNext();
                int Total = (int)CountEnumerator.Current;
                DataSession.Close();
                return Total;
            }
        }


        /// <summary>
        /// 返回DataSet
        /// </summary>
        /// <param name="BlogID">站点ID</param>
        /// <param name="FirstResult">初始行</param>
        /// <param name="MaxResults">结果数</param>
        /// <returns></returns>
        public DataSet LoadDataSet(int BlogID, int FirstResult, int MaxResults)
        {
            #region 根据不同的缓存级别，得到DataSet
            IList LinkCategoryEntityList;
            //二级缓存
            if (AppSetting.CacheLevel > 1)
            {
                // With CacheLevel above 1 the page is built from the entity cache in three steps:
                // get the ID list, fetch the uncached IDs in one batch, then call LoadData per ID
                // so the output keeps the list's order. The finally block closes the session even
                // if a query throws.
                DataSession.Open();
                try
                {
                // GetIDList receives the caller's raw paging values. It ignores them when the
                // index cache is on and passes them to the query otherwise.
                IList IDList = GetIDList(BlogID, FirstResult, MaxResults);
                bgLinkCategory LinkCategoryEntity;
                //处理数据源
                ArrayList idArrayList = new ArrayList();
                ArrayList unbuildCacheIDArrayList = new ArrayList();
                // Negative paging values are normalised so the loops can use plain arithmetic:
                // FirstResult -1 becomes 0 and MaxResults -1 becomes int.MaxValue.
                if (FirstResult < 0) FirstResult = 0;
                if (MaxResults < 0) MaxResults = int.MaxValue;
                // With the index cache on, IDList holds every ID of the blog, so paging happens
                // here by indexing from FirstResult. For example, FirstResult 10 and MaxResults 5
                // over 12 IDs visits only indexes 10 and 11.
                if (AppSetting.IndexCacheLevel > 0)
                {
                    for (int i = FirstResult; i < IDList.Count && (i - FirstResult) < MaxResults; i++)
                    {
                        LinkCategoryEntity = Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory.Load((int)IDList[i]);
                        idArrayList.Add(IDList[i]);
                        if (LinkCategoryEntity == null)
                        {
                            unbuildCacheIDArrayList.Add(IDList[i]);
                        }
                    }
                }
                else
                {
                    // Otherwise IDList is already the database page, so i - FirstResult indexes it
                    // from 0. With FirstResult 10 and MaxResults 5, the loop reads IDList[0]
                    // through IDList[4], or fewer if the page is shorter.
                    for (int i = FirstResult; (i - FirstResult) < IDList.Count && (i - FirstResult) < MaxResults; i++)
                    {
                        LinkCategoryEntity = Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory.Load((int)IDList[i - FirstResult]);
                        idArrayList.Add(IDList[i - FirstResult]);
                        if (LinkCategoryEntity == null)
                        {
                            unbuildCacheIDArrayList.Add(IDList[i - FirstResult]);
                        }
                    }
                }
                //批量生成缓存
                if (unbuildCacheIDArrayList.Count > 0)
                {
                    // All uncached IDs are fetched in one criteria query whose Disjunction ORs one
                    // ID equality per entry, and each result is inserted into the entity cache.
                    ICriteria criteria = DataSession.CreateCriteria(typeof(bgLinkCategory));
                    Disjunction cond = new Disjunction();
                    for (int i = 0; i < unbuildCacheIDArrayList.Count; i++)
                    {
                        cond.Add(Expression.Eq("ID", unbuildCacheIDArrayList[i]));
                    }
                    criteria.Add(cond);
                    IList UnBuildCacheList = criteria.List();
                    for (int i = 0; i < UnBuildCacheList.Count; i++)
                    {
                        LinkCategoryEntity = (bgLinkCategory)UnBuildCacheList[i];
                        Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory.Insert(LinkCategoryEntity);
                    }
                }
                // Entities are read back through LoadData in idArrayList order, so an ID the batch
                // query did not return is tried once more on its own.
                LinkCategoryEntityList = new ArrayList();
                for (int i = 0; i < idArrayList.Count; i++)
                {
                    LinkCategoryEntity = LoadData((int)idArrayList[i]);
                    LinkCategoryEntityList.Add(LinkCategoryEntity);
                }
                }
                finally
                {
                DataSession.Close();
                }
            }
            //无缓存
            else
            {
                // Without the entity cache, full rows are queried directly, ordered on AddTime and
                // paged by QueryBuild.
                DataSession.Open();
                IQuery q = QueryBuild(string.Empty, true, BlogID, FirstResult, MaxResults);
                LinkCategoryEntityList = q.List();
                DataSession.Close();
            }
            // Both paths end with an IList of bgLinkCategory, which is converted into a DataSet of
            // that type.
            return NhibernateTools.ConvertDataSet(LinkCategoryEntityList, typeof(bgLinkCategory));
            #endregion

        }





        /// <summary>
        /// 返回主键ID结果集合
        /// </summary>
        /// <returns></returns>
        private IList GetIDList(int BlogID, int FirstResult, int MaxResults)
        {
            #region 根据索引缓存级别以及缓存情况判断返回结果
            IList LinkCategoryEntityList;
            // With IndexCacheLevel above 0, the whole ordered ID list of the blog is cached
            // regardless of FirstResult and MaxResults, which is why LoadDataSet pages it in
            // memory. The key ends with the BlogID, so BlogID -1 yields the all-blogs list that
            // CleanIndexCache also clears.
            if (AppSetting.IndexCacheLevel > 0)
            {
                string CacheKey = AppSetting.CacheName + "_bgLinkCategory_IDList_BlogID_" + BlogID;
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    LinkCategoryEntityList = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    DataSession.Open();
                    IQuery q = QueryBuild("SELECT bgLinkCategory.ID", true, BlogID, -1, -1);
                    LinkCategoryEntityList = q.List();
                    DataSession.Close();
                    // The cached list expires after AppSetting.CacheTimeOut seconds and is stored
                    // at High priority.
                    Cache<IList>.Insert(CacheKey, LinkCategoryEntityList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
                }
            }
            else
            {
                // Without the index cache, the requested page of IDs is queried from the database
                // on every call.
                DataSession.Open();
                IQuery q = QueryBuild("SELECT bgLinkCategory.ID", true, BlogID, FirstResult, MaxResults);
                LinkCategoryEntityList = q.List();
                DataSession.Close();
            }
            return LinkCategoryEntityList;
            #endregion
        }
        /// <summary>
        /// IQuery生成器
        /// </summary>
        /// <param name="Select">查询的字段</param>
        /// <param name="NeedOrder">是否需要排序</param>
        /// <param name="BlogID">站点ID</param>
        /// <param name="FirstResult">初始行</param>
        /// <param name="MaxResults">结果数</param>
        /// <returns></returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int BlogID, int FirstResult, int MaxResults)
        {
            #region 根据条件构建HQL，用于未缓存或缓存已经到期的数据库获取
            // LoadDataSet passes an empty Select and treats the results as bgLinkCategory
            // entities, while RecordCount and GetIDList pass COUNT(*) or the ID column.
            HQL hql = new HQL();
            hql.Select = Select;
            hql.From = "FROM Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory as bgLinkCategory";
            if (NeedOrder)
            {
                // Only the COUNT query from RecordCount skips the AddTime ordering.
                hql.OrderExpressionSet("AddTime", false);
            }
            // BlogID -1 means every blog: no WHERE clause is added and no parameter is bound. Any
            // value from 0 upwards filters on that BlogID, and the same test below makes sure the
            // named parameter is bound only when the HQL contains it.
            if (BlogID > -1)
            {
                hql.WhereExpressionSet("BlogID = :BlogID", "AND");
            }
            IQuery q = DataSession.CreateQuery(hql.GetHQL());
            if (BlogID > -1)
            {
                q.SetInt32("BlogID", BlogID);
            }
            // Paging is applied only for values of 0 or more, so -1 leaves that bound off the
            // query.
            if (FirstResult > -1)
            {
                q.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                q.SetMaxResults(MaxResults);
            }
            return q;
            #endregion
        }
        #endregion


        #region 增、删、改

        /// <summary>
        /// 新增数据并返回新增的ID
        /// </summary>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="Name">标题</param>
        /// <returns></returns>
        public int Add(int BlogID, string Name, bool ShowImages, bool ShowDescription, bool ShowRating, bool ShowUpdated, bool SortAsc, string SortOrder, string Icon, short ListLimit)
        {
            #region 参数检查
            // BlogID must be at least 1.
            if (BlogID < 1 || BlogID > int.MaxValue)
            {
                throw new ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
            }
            bool Cut;
            // Each text field goes through TextCheck.SafeFilter with its own length range: Name 1
            // to 60, SortOrder and Icon 0 to 60. When the filter reports Cut, the input is
            // rejected with ParamsError rather than stored shortened.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out Cut);
            if (Cut)
            {
                throw new ParamsError("Name", "分类名称", 1, 60, "1111100");
            }
            SortOrder = TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out Cut);
            if (Cut)
            {
                throw new ParamsError("SortOrder", "排序规则", 0, 60, "1111110");
            }
            Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out Cut);
            if (Cut)
            {
                throw new ParamsError("Icon", "分类图标", 0, 60, "1111100");
            }
            // ListLimit must be at least -1, and as a short it cannot exceed 32767.
            if (ListLimit < -1 || ListLimit > 32767)
            {
                throw new ParamsError("ListLimit", "最大显示数量", -1, 32767);
            }
            #endregion

            #region 实体构造

            bgLinkCategory LinkCategoryEntity;
            try
            {
                // Any failure while filling the entity is wrapped in CreateEntity. AddTime and
                // UpdateTime are both set from the current local time.
                LinkCategoryEntity = new bgLinkCategory();
                LinkCategoryEntity.BlogID = BlogID;
                LinkCategoryEntity.Name = Name;
                LinkCategoryEntity.ShowImages = ShowImages;
                LinkCategoryEntity.ShowDescription = ShowDescription;
                LinkCategoryEntity.ShowRating = ShowRating;
                LinkCategoryEntity.ShowUpdated = ShowUpdated;
                LinkCategoryEntity.SortAsc = SortAsc;
                LinkCategoryEntity.SortOrder = SortOrder;
                LinkCategoryEntity.Icon = Icon;
                LinkCategoryEntity.ListLimit = ListLimit;
                LinkCategoryEntity.AddTime = DateTime.Now;
                LinkCategoryEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                throw new CreateEntity(ex);
            }

            #endregion

            // Saving through Add(bgLinkCategory) lets NHibernate assign the entity's identifier,
            // and that ID is returned.
            return this.Add(LinkCategoryEntity).ID;
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="LinkCategoryID">链接分类ID</param>
        /// <param name="Name">标题</param>
        public void Update(int LinkCategoryID, string Name, bool ShowImages, bool ShowDescription, bool ShowRating, bool ShowUpdated, bool SortAsc, string SortOrder, string Icon, short ListLimit)
        {
            #region 检查链接分类是否可用
            bool Cut;
            // The existing category is loaded, possibly from the entity cache. A missing one
            // raises DataIsNull before any argument is validated.
            bgLinkCategory LinkCategoryEntity = this.LoadData(LinkCategoryID);
            if (LinkCategoryEntity == null)
            {
                throw new DataIsNull("链接分类");
            }
            #endregion

            #region 参数检查
            // Validation repeats the rules of Add. BlogID and AddTime are never changed by an
            // update.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out Cut);
            if (Cut)
            {
                throw new ParamsError("Name", "分类名称", 1, 60, "1111100");
            }
            SortOrder = TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out Cut);
            if (Cut)
            {
                throw new ParamsError("SortOrder", "排序规则", 0, 60, "1111110");
            }
            Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out Cut);
            if (Cut)
            {
                throw new ParamsError("Icon", "分类图标", 0, 60, "1111100");
            }
            if (ListLimit < -1 || ListLimit > 32767)
            {
                throw new ParamsError("ListLimit", "最大显示数量", -1, 32767);
            }
            #endregion

            // The index cache keys for the category's blog are dropped before the fields change,
            // and Update(bgLinkCategory) drops them again after saving.
            CleanIndexCache(LinkCategoryEntity);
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
                LinkCategoryEntity.UpdateTime = DateTime.Now;

            }
            catch (Exception ex)
            {
                throw new UpdateEntity(ex);
            }
            this.Update(LinkCategoryEntity);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="LinkCategoryID">链接分类ID</param>
        public void Delete(int LinkCategoryID)
        {
            #region 检查链接分类是否可用
            // A missing or invalid ID raises DataIsNull instead of reaching the session.
            bgLinkCategory LinkCategoryEntity = this.LoadData(LinkCategoryID);
            if (LinkCategoryEntity == null)
            {
                throw new DataIsNull("链接分类");
            }
            #endregion
            this.Delete(LinkCategoryEntity);
        }

        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="LinkCategoryEntity">链接分类实体</param>
        /// <returns>LinkCategory实体</returns>
        public bgLinkCategory Add(bgLinkCategory LinkCategoryEntity)
        {
            try
            {
                // Flush pushes the insert within the open session. Any failure is rethrown as
                // InsertData, and the session is closed either way.
                DataSession.Open();
                DataSession.Save(LinkCategoryEntity);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new InsertData(e);
            }
            finally
            {
                DataSession.Close();
            }
            // Only the index cache is cleared here; the new entity enters the entity cache on its
            // first LoadData.
            CleanIndexCache(LinkCategoryEntity);
            return LinkCategoryEntity;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="LinkCategoryEntity">LinkCategory实体</param>
        public void Update(bgLinkCategory LinkCategoryEntity)
        {
            try
            {
                // Any failure in the update or flush is rethrown as UpdateData, and the session is
                // closed either way, before any cache is touched.
                DataSession.Open();
                DataSession.Update(LinkCategoryEntity);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new UpdateData(e);
            }
            finally
            {

                DataSession.Close();
            }
            // After the write, the index keys are cleared and the entity cache entry is replaced.
            // A bgLink whose only set field is CategoryID is then passed to Link.CleanIndexCache,
            // so that method works from this category's ID.
            CleanIndexCache(LinkCategoryEntity);
            Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory.Update(LinkCategoryEntity);
            bgLink link = new bgLink();
            link.CategoryID = LinkCategoryEntity.ID;
            Link.CleanIndexCache(link);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="LinkCategoryEntity">LinkCategory实体</param>
        public void Delete(bgLinkCategory LinkCategoryEntity)
        {
            try
            {
                // The category row is deleted and flushed first, then Link.DeleteByLinkCategoryID
                // removes its links. A failure in either step is rethrown as DeleteData.
                DataSession.Open();
                DataSession.Delete(LinkCategoryEntity);
                DataSession.Flush();

                /*同时删除所有链接*/
                new Link().DeleteByLinkCategoryID(LinkCategoryEntity.ID);

            }
            catch (Exception e)
            {
                throw new DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }

            /*清除缓存*/
            CleanIndexCache(LinkCategoryEntity);
            // The entity cache entry is removed by ID along with the index cache keys. Neither
            // cache step runs if the delete threw.
            Braletro.Blog.Plugins.RenteVex.Cache.bgLinkCategory.Delete(LinkCategoryEntity.ID);
        }

        /// <summary>
        /// 清除索引缓存
        /// </summary>
        private void CleanIndexCache(bgLinkCategory LinkCategoryEntity)
        {
            // Both the all-blogs list (key suffix -1) and the category's own blog list are
            // removed, since GetIDList may have cached either one and both contain this category.
            Cache<IList>.Delete(AppSetting.CacheName + "_bgLinkCategory_IDList_BlogID_-1");
            Cache<IList>.Delete(AppSetting.CacheName + "_bgLinkCategory_IDList_BlogID_" + LinkCategoryEntity.BlogID);
        }
        #endregion
    }
}
