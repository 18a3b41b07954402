/*
 * Serves link categories to callers by reading through an entity cache and an optional cached list
 * of IDs before going to the database through NHibernate. LoadData handles one entity: it tries
 * the cache, then a session Load, then writes the result to the cache. LoadDataSet and RecordCount
 * rely on GetIDList, which returns either the full ID list ordered by AddTime from the index cache
 * or a paged ID query, and both build their HQL through QueryBuild. The write methods validate
 * input, persist through DataSession, drop the ID-list cache with CleanIndexCache and adjust the
 * entity cache, so changes must pass through them for cached reads to stay current.
 */
using System;
using System.Collections;
using System.Data;
using Braletro.Common;
using Braletro.Common.BusinessRules;
using Braletro.Common.DataAccess;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Expression;

namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// 链接分类业务执行层
    /// </summary>
    public class LinkCategory : BaseClass
    {

        #region " 链接分类LoadData "
        /// <summary>
        /// 获取指定链接分类
        /// </summary>
        /// <param name="LinkCategoryID">链接分类ID</param>
        /// <returns>链接分类</returns>
        public Braletro.Public.Entity.pbLinkCategory LoadData(int LinkCategoryID)
        {
            // IDs below 1 return null at once, with no cache lookup or query.
            if (LinkCategoryID < 1)
            {
                return null;
            }
            //尝试从缓存读取
            Braletro.Public.Entity.pbLinkCategory Entity = Braletro.Public.Cache.pbLinkCategory.Load(LinkCategoryID);
            if (Entity != null)
            {
                return Entity;
            }

            DataSession.Open();
            try
            {
                // If Load throws, the empty catch leaves Entity null, so the check below returns
                // null.
                object obj = DataSession.Load(typeof(Braletro.Public.Entity.pbLinkCategory), LinkCategoryID);
                Entity = obj as Braletro.Public.Entity.pbLinkCategory;
            }
            catch { }
            DataSession.Close();

            //ID为0或数据库中本不存在
            if (Entity == null || Entity.ID != LinkCategoryID)
            {
                return null;
            }
            //写入缓存
            Braletro.Public.Cache.pbLinkCategory.Insert(Entity);
            return Entity;
        }

		#endregion


		#region " 链接分类LoadDataSet "
        /// <summary>
        /// 获取所有链接分类
        /// </summary>
        /// <returns>链接分类</returns>
		public DataSet LoadDataSet()
        {
            // Negative bounds on both sides mean no paging, so this returns every category in the
            // order that LoadDataSet(int, int) produces.
            return LoadDataSet(-1, -1);
        }
		/// <summary>
        /// 获取链接分类记录总数
		/// </summary>
        /// <returns>链接分类记录总数</returns>
		public int RecordCount()
        {
            // With the index cache on, the count is the length of the cached full ID list, which
            // GetIDList fills from the database on a miss, so no COUNT query runs.
            if (AppSetting.IndexCacheLevel > 0)
            {
                IList IDList = GetIDList(-1, -1);
                return IDList.Count;
            }

			DataSession.Open();
            try
            {
                // No ORDER BY is added, and -1 for both bounds leaves the query unpaged, because
                // the count covers all rows.
                IQuery Query = QueryBuild("SELECT COUNT(*)", false, -1, -1);
                IEnumerator en = Query.Enumerable().GetEnumerator();
                // COUNT(*) yields one row, so the first MoveNext lands on it and Current holds the
                // count.
                en.MoveNext();
                int Count = (int)en.Current;
                return Count;
            }
            finally
            {
                DataSession.Close();
            }
		}
        /// <summary>
        /// 获取指定范围链接分类
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet LoadDataSet(int FirstResult, int MaxResults)
        {
            IList CurrPageDataSource;
            // Above cache level 1 the page is built from IDs plus the entity cache. Otherwise one
            // paged HQL query returns the entities directly.
            if (AppSetting.CacheLevel > 1)
            {
                // The session opened here stays open across the batch criteria query below and is
                // closed after the final LoadData loop.
                DataSession.Open();
                //提前读取出需要的ID列表
                IList ids = GetIDList(FirstResult, MaxResults);
                //用于返回DataSource的列表
                ArrayList ReturnEntityList = new ArrayList();
                Braletro.Public.Entity.pbLinkCategory CurrEntity;


                //如果没有缓存中尚未写入的ID则作为新的批量读取的对象加入列表
                ArrayList NeedReadIDList = new ArrayList();

                //如果传入了负数则重置为从头读
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = int.MaxValue;
                }

                // GetIDList returns the full ID list when the index cache is on, so this loop
                // indexes it from FirstResult. With the index cache off, it returns only the
                // requested page, so the else branch shifts each index back by FirstResult.
                // Example: FirstResult 20, MaxResults 10 and 35 IDs reads ids[20] to ids[29] here,
                // while a 10-ID page is read as ids[0] to ids[9] below.
                if (AppSetting.IndexCacheLevel > 0 || ids.Count > MaxResults)
                {
                    for (int i = FirstResult; i < ids.Count && i < FirstResult + MaxResults; i++)
                    {
                        //在for循环内，不要从DataSession读取标记为立即持久化和预立即持久化的数据实体
                        CurrEntity = Braletro.Public.Cache.pbLinkCategory.Load((int)ids[i]);
                        // Every ID in range is kept, cached or not, so the output follows the
                        // index order of the ID list.
                        ReturnEntityList.Add((int)ids[i]);

                        //记录下没有缓存中应该读取的项目
                        if (CurrEntity == null)
                        {
                            NeedReadIDList.Add(ids[i]);
                        }
                    }
                }
                else
                {
                    for (int i = FirstResult; i < FirstResult + ids.Count && i < FirstResult + MaxResults; i++)
                    {
                        //在for循环内，不要从DataSession读取标记为立即持久化和预立即持久化的数据实体
                        CurrEntity = Braletro.Public.Cache.pbLinkCategory.Load((int)ids[i - FirstResult]);
                        ReturnEntityList.Add((int)ids[i - FirstResult]);
                        if (CurrEntity == null)
                        {
                            NeedReadIDList.Add(ids[i - FirstResult]);
                        }
                    }
                }

                //批量读取还未加入缓存的项目
                if (NeedReadIDList.Count > 0)
                {
                    // All uncached IDs are fetched in one criteria query whose ID equality
                    // conditions are joined by OR. No order is requested, which does not matter
                    // because the rows only fill the cache.
                    ICriteria Query = DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbLinkCategory));
                    Disjunction dj = new Disjunction();
                    int j;
                    for (j = 0; j < NeedReadIDList.Count; j++)
                    {
                        dj.Add(Expression.Eq("ID", NeedReadIDList[j]));
                    }
                    Query.Add(dj);

                    IList EntityList = Query.List();
                    for (int i = 0; i < EntityList.Count; i++)
                    {
                        CurrEntity = EntityList[i] as Braletro.Public.Entity.pbLinkCategory;
                        //批量读取一定要写入缓存
                        Braletro.Public.Cache.pbLinkCategory.Insert(CurrEntity);
                    }
                }

                //返回DataSource
                CurrPageDataSource = new ArrayList();
                // Each ID is resolved through LoadData, which now finds the batch-loaded entities
                // in the cache, and the list keeps the order of ReturnEntityList.
                for (int i = 0; i < ReturnEntityList.Count; i++)
                {
                    //必须用Load，利用NHibernate的一级缓存
                    CurrEntity = LoadData((int)ReturnEntityList[i]);
                    CurrPageDataSource.Add(CurrEntity);
                }

                //返回DataSource
                DataSession.Close();
            }
            else
            {
                DataSession.Open();

                try
                {
                    // An empty Select makes the HQL return whole entities, ordered by AddTime and
                    // paged by the given bounds.
                    IQuery Query = QueryBuild(string.Empty, true, FirstResult, MaxResults);

                    CurrPageDataSource = Query.List();
                }
                finally
                {
                    DataSession.Close();
                }
            }
            // Both branches pass a list of pbLinkCategory entities to ConvertDataSet, which builds
            // the returned DataSet.
            return Braletro.Common.NhibernateTools.ConvertDataSet(CurrPageDataSource, typeof(Braletro.Public.Entity.pbLinkCategory));
        }
        #endregion


        #region " 链接分类GetIDList "
        /// <summary>
        /// 获取缓存中的索引列表
        /// </summary>
        /// <param name="FirstResult"></param>
        /// <param name="MaxResults"></param>
        /// <returns></returns>
        private IList GetIDList(int FirstResult, int MaxResults)
        {
            IList IDList;
            // With the index cache on, FirstResult and MaxResults are ignored and the whole
            // ordered ID list is returned, so callers must apply the range themselves, as the
            // first loop in LoadDataSet does.
            if (AppSetting.IndexCacheLevel > 0)
            {
                //尝试从缓存读取索引
                string CacheName = AppSetting.CacheName + "_pbLinkCategory_IDList";
                if (Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheName) != null)
                {
                    //读取缓存的索引
                    IDList = Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheName);
                }
                else
                {
                    DataSession.Open();

                    try
                    {
                        IQuery Query = QueryBuild("SELECT pbLinkCategory.ID", true, -1, -1);
                        IDList = Query.List();
                    }
                    finally
                    {
                        DataSession.Close();
                    }

                    //建立索引的缓存
                    Braletro.Common.Helper.Caching.Cache<IList>.Insert(CacheName, IDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.High);
                }
            }
            else
            {
                DataSession.Open();

                try
                {
                    // Without the index cache the database does the paging, so the result holds at
                    // most MaxResults IDs starting at FirstResult.
                    IQuery Query = QueryBuild("SELECT pbLinkCategory.ID", true, FirstResult, MaxResults);

                    IDList = Query.List();
                }
                finally
                {
                    DataSession.Close();
                }
            }
            return IDList;
        }
        #endregion


        #region " 链接分类QueryBuild "
        /// <summary>
        /// 根据限制条件创建查询对象
        /// </summary>
        /// <param name="Select">要查询的字段(不含Select关键字)</param>
        /// <param name="NeedOrder">是否包含排序语句</param>
        /// <returns>链接分类Query</returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int FirstResult, int MaxResults)
        {
            // Select is prefixed to a fixed FROM clause that aliases the entity as pbLinkCategory,
            // which the ID queries refer to in their select text.
            HQL sql = new HQL();
            sql.Select = Select;
            sql.From = "FROM Braletro.Public.Entity.pbLinkCategory as pbLinkCategory";
            if (NeedOrder)
            {
                // ID lists and entity pages both sort on AddTime, so an index taken from one
                // matches the position in the other.
                sql.OrderExpressionSet("AddTime", false);
            }
            IQuery Query = DataSession.CreateQuery(sql.GetHQL());
            // A negative value, -1 in particular, leaves that bound unset. Values of 0 and above
            // are applied.
            if (FirstResult > -1)
            {
                Query.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                Query.SetMaxResults(MaxResults);
            }
            return Query;
        }
        #endregion


        #region " 链接分类CRUD "

        #region " 链接分类Add "

        /// <summary>
        /// 添加链接分类
        /// </summary>
        /// <param name="Name">分类</param>
        /// <param name="ShowImages">显示图片</param>
        /// <param name="ShowDescription">显示描述</param>
        /// <param name="ShowRating">显示评分</param>
        /// <param name="ShowUpdated">显示修改日期</param>
        /// <param name="SortAsc">按升序</param>
        /// <param name="SortOrder">链接排序规则</param>
        /// <param name="Icon">自定义图标</param>
        /// <param name="ListLimit">最大链接数量</param>
        /// <returns>链接分类ID</returns>
        public int Add(string Name, bool ShowImages, bool ShowDescription, bool ShowRating, bool ShowUpdated, bool SortAsc, string SortOrder, string Icon, short ListLimit)
        {
            bool Invalidity;
            // SafeFilter returns the filtered text and sets Invalidity when the value fails its
            // checks. The bounds passed are 1 and 60 for Name, and 0 and 60 for SortOrder and Icon
            // below.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out Invalidity);
            if (Invalidity)
            {
                throw new Braletro.Common.Exception.ParamsError("Name", "分类名称", 1, 60, "1111100");
            }
            SortOrder = TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out Invalidity);
            if (Invalidity)
            {
                throw new Braletro.Common.Exception.ParamsError("SortOrder", "排序规则", 0, 60, "1111110");
            }
            Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out Invalidity);
            if (Invalidity)
            {
                throw new Braletro.Common.Exception.ParamsError("Icon", "分类图标", 0, 60, "1111100");
            }
            // ListLimit accepts -1 and any non-negative short.
            if (ListLimit < -1 || ListLimit > short.MaxValue)
            {
                throw new Braletro.Common.Exception.ParamsError("ListLimit", "最大显示数量", -1, short.MaxValue);
            }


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
                // AddTime drives the list order used by QueryBuild, so a new category sorts by the
                // moment it was created.
                LinkCategoryEntity.AddTime = DateTime.Now;
                LinkCategoryEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.CreateEntity(e);
            }
            // Add(entity) saves, flushes and clears the ID-list cache, and the ID returned is the
            // one the entity carries after the save.
            return this.Add(LinkCategoryEntity).ID;
        }

        #endregion

        #region " 链接分类Update "

        /// <summary>
        /// 编辑链接分类
        /// </summary>
        /// <param name="LinkCategoryID">链接分类ID</param>
        /// <param name="Name">分类</param>
        /// <param name="ShowImages">显示图片</param>
        /// <param name="ShowDescription">显示描述</param>
        /// <param name="ShowRating">显示评分</param>
        /// <param name="ShowUpdated">显示修改日期</param>
        /// <param name="SortAsc">按升序</param>
        /// <param name="SortOrder">链接排序规则</param>
        /// <param name="Icon">自定义图标</param>
        /// <param name="ListLimit">最大链接数量</param>
        public void Update(int LinkCategoryID, string Name, bool ShowImages, bool ShowDescription, bool ShowRating, bool ShowUpdated, bool SortAsc, string SortOrder, string Icon, short ListLimit)
        {
            // LoadData checks the entity cache before the database. A missing or non-positive ID
            // surfaces here as DataIsNull, before any input is validated.
            Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity = this.LoadData(LinkCategoryID);
            if (LinkCategoryEntity == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("链接分类");
            }
            bool Invalidity;
            // The same checks as in Add apply.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111100", false, out Invalidity);
            if (Invalidity)
            {
                throw new Braletro.Common.Exception.ParamsError("Name", "分类名称", 1, 60, "1111100");
            }
            SortOrder = TextCheck.SafeFilter(SortOrder, string.Empty, 0, 60, "1111110", false, out Invalidity);
            if (Invalidity)
            {
                throw new Braletro.Common.Exception.ParamsError("SortOrder", "排序规则", 0, 60, "1111110");
            }
            Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out Invalidity);
            if (Invalidity)
            {
                throw new Braletro.Common.Exception.ParamsError("Icon", "分类图标", 0, 60, "1111100");
            }
            if (ListLimit < -1 || ListLimit > short.MaxValue)
            {
                throw new Braletro.Common.Exception.ParamsError("ListLimit", "最大显示数量", -1, short.MaxValue);
            }

            // The ID-list cache is dropped here before the entity changes, and Update(entity)
            // drops it again after the database write.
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
                // AddTime is left unchanged, so editing does not move the category in the list
                // order.
                LinkCategoryEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.UpdateEntity(e);
            }

            this.Update(LinkCategoryEntity);
        }

        #endregion

        #region " 链接分类Delete "

        /// <summary>
        /// 删除指定链接分类
        /// </summary>
        /// <param name="LinkCategoryID">链接分类ID</param>
        public void Delete(int LinkCategoryID)
        {

            // Deletion needs the loaded entity, so an unknown or non-positive ID fails with
            // DataIsNull before anything is removed.
            Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity = this.LoadData(LinkCategoryID);

            if (LinkCategoryEntity == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("链接分类");
            }
            this.Delete(LinkCategoryEntity);
        }
        #endregion


        #region " 链接分类NhibernateCRD "
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="LinkCategoryEntity"></param>
        /// <returns></returns>
        public Braletro.Public.Entity.pbLinkCategory Add(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                // Flush pushes the insert to the database before Close. An exception from any of
                // these steps is rethrown as InsertData, and the session is still closed.
                DataSession.Save(LinkCategoryEntity);
                DataSession.Flush();
            }
            catch (Exception ex)
            {
                throw new Braletro.Common.Exception.InsertData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            // This runs only after a successful save, because a failure throws before reaching
            // here.
            this.CleanIndexCache(LinkCategoryEntity);
            return LinkCategoryEntity;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="LinkCategoryEntity"></param>
        public void Update(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                DataSession.Update(LinkCategoryEntity);
                DataSession.Flush();
            }
            catch (Exception ex)
            {
                throw new Braletro.Common.Exception.UpdateData(ex);
            }
            finally
            {
                DataSession.Close();
            }

            // After the write, the ID list is dropped and the cached entity is replaced. A
            // throwaway pbLink whose only set value is this category's ID is then passed to
            // Link.CleanIndexCache.
            this.CleanIndexCache(LinkCategoryEntity);
            Braletro.Public.Cache.pbLinkCategory.Update(LinkCategoryEntity);
            Braletro.Public.Entity.pbLink LinkEntityTemp = new Braletro.Public.Entity.pbLink();
            LinkEntityTemp.CategoryID = LinkCategoryEntity.ID;
            BusinessRules.Link.CleanIndexCache(LinkEntityTemp);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="LinkCategoryEntity"></param>
        public void Delete(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            try
            {
                DataSession.Open();
                // The category row is flushed before Link.DeleteByLinkCategoryID removes links by
                // this category's ID. A failure in either is rethrown as DeleteData, and the cache
                // clean-up below then does not run.
                DataSession.Delete(LinkCategoryEntity);
                DataSession.Flush();
                //删除关联的链接项目
                BusinessRules.Link a = new Link();
                a.DeleteByLinkCategoryID(LinkCategoryEntity.ID);
            }
            catch (Exception ex)
            {
                throw new Braletro.Common.Exception.DeleteData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            //链接分类索引
            this.CleanIndexCache(LinkCategoryEntity);
            // The entity cache entry is removed only after the database delete succeeds, so later
            // LoadData calls for this ID go to the database.
            Cache.pbLinkCategory.Delete(LinkCategoryEntity.ID);
        }
        #endregion


        #region " 链接分类CleanCache "
        /// <summary>
        /// 清理缓存
        /// </summary>
        /// <param name="LinkCategoryEntity"></param>
        public void CleanIndexCache(Braletro.Public.Entity.pbLinkCategory LinkCategoryEntity)
        {
            //索引
            Braletro.Common.Helper.Caching.Cache<IList>.Delete(AppSetting.CacheName + "_pbLinkCategory_IDList");
        }
        #endregion

        #endregion
    }
}
