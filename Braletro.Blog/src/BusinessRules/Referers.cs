/*
 * Records which outside pages link to a blog; each row holds a blog ID, a referring URL, a local
 * URL and a hit count. Deal is the per-visit path: it finds the row for that triple through
 * LoadData, then either adds a new row or bumps the hits and saves only periodically. Entities are
 * cached by ID and by triple through Cache.bgReferers. GetIDList caches each blog's ordered ID
 * list under a key ending in the blog ID, with -1 for the list of all blogs. Every write ends in
 * CleanIndexCache so those lists are rebuilt, and each database method opens and closes
 * DataSession itself.
 */
using System;
using System.Data;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Blog.Common;

namespace Braletro.Blog.BusinessRules
{
    /// <summary>
    /// 网站推荐入口模块 Blog Referers
    /// </summary>
    public class Referers : BaseClass
    {
        #region LoadData 装载数据

        /// <summary>
        /// 按指定条件装载Referers记录
        /// </summary>
        /// <param name="条件">ReferersID</param>
        /// <returns >Referers Entity</returns>
        public Braletro.Blog.Entity.bgReferers LoadData(int ReferersID)
        {
            //合法性检查
            if (ReferersID < 1) return null;
            //缓存
            Braletro.Blog.Entity.bgReferers Entity = Braletro.Blog.Cache.bgReferers.Load(ReferersID);
            if (Entity != null) return Entity;
            //装载
            DataSession.Open();
            // The row is fetched by primary key. The result is cast with "as", which gives null
            // rather than an exception for another type.
            object rst = DataSession.Load(typeof(Braletro.Blog.Entity.bgReferers), ReferersID);
            Entity = rst as Braletro.Blog.Entity.bgReferers;
            DataSession.Close();
            //返回结果
            if (Entity.ID != ReferersID) return null;
            //插入缓存
            Braletro.Blog.Cache.bgReferers.Insert(Entity);
            //返回实体
            return Entity;


        }

        /// <summary>
        /// 按指定条件装载Referers记录
        /// </summary>
        /// <param name="Entity">条件</param>
        /// <returns >Referers Entity</returns>
        public Braletro.Blog.Entity.bgReferers LoadData(int BlogID, string ReferingUrl, string LocalUrl)
        {
            //合法性检查
            if (BlogID < 1 || string.IsNullOrEmpty(LocalUrl)) return null;
            //缓存
            Braletro.Blog.Entity.bgReferers Entity = Braletro.Blog.Cache.bgReferers.Load(BlogID, ReferingUrl, LocalUrl);
            // The cache is keyed by all three values, so a hit needs an exact match on both URLs.
            // When called from Deal, the URLs have already been trimmed.
            if (Entity != null) return Entity;
            //装载
            DataSession.Open();
            NHibernate.ICriteria where = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgReferers));
            // The three equalities are combined in one Conjunction, so a row matches only when the
            // blog, the referring URL and the local URL all agree.
            NHibernate.Criterion.Conjunction and = new NHibernate.Criterion.Conjunction();
            and.Add(NHibernate.Criterion.Expression.Eq("BlogID", BlogID));
            and.Add(NHibernate.Criterion.Expression.Eq("ReferingUrl", ReferingUrl));
            and.Add(NHibernate.Criterion.Expression.Eq("LocalUrl", LocalUrl));
            where.Add(and);
            //使用分页来处理线程安全的问题
            where.SetMaxResults(1);
            // At most one row comes back. If several rows share the triple, the first one returned
            // is used and the rest are ignored.
            System.Collections.IList rst = where.List();

            // The session closes before the result is read. With no row, Entity is still the null
            // left by the cache miss, so null is returned.
            DataSession.Close();
            //返回结果
            if (rst.Count > 0) {
                //选择结果
                Entity = (Braletro.Blog.Entity.bgReferers)rst[0];
                //插入缓存
                Braletro.Blog.Cache.bgReferers.Insert(Entity);
            }
            //返回实体
            return Entity;


        }

        #endregion LoadData 装载数据

        #region LoadList 加载列表

        public int RecordCount(int BlogID)
        {
            // When index caching is on, the count is the length of the full cached ID list, so it
            // reflects the list as last cached rather than a fresh query.
            if (AppSetting.IndexCacheLevel > 1)
            {
                System.Collections.IList list = GetIDList(BlogID, -1, -1);
                return list.Count;
            }
            DataSession.Open();
            // No ordering is requested, since ordering cannot change a count. Passing -1 for both
            // paging values leaves the query unlimited.
            NHibernate.IQuery q = QueryBuild("SELECT COUNT(*)", false, BlogID, -1, -1);

            System.Collections.IEnumerator enumerator = q.Enumerable().GetEnumerator();
            enumerator.MoveNext();
            // COUNT(*) yields a single row, so the first value from the enumerator is the total.
            int count = (int)enumerator.Current;
            DataSession.Close();
            return count;
        }

        /// <summary>
        /// 根据指定条件加载Referers实体Collections
        /// </summary>
        /// <param name="对象条件">条件</param>
        /// <returns > Referers实体集合Data</returns>
        public DataSet LoadDataSet(int BlogID, int FirstResult, int MaxResults)
        {
            //缓存缺陷，不能确认异动
            System.Collections.IList rst;
            //当缓存级别大于3时，所有实体由ID访问缓存,索引以IDList方式Cache
            if (AppSetting.CacheLevel > 3)
            {
                // At this cache level, pages are assembled from cached entities. GetIDList
                // supplies the page's IDs, IDs missing from the entity cache are fetched together
                // in one query, and then each entity is read back through LoadData.
                DataSession.Open();
                System.Collections.IList IDList = GetIDList(BlogID, FirstResult, MaxResults);
                Braletro.Blog.Entity.bgReferers Entity;
                System.Collections.ArrayList listID = new System.Collections.ArrayList();
                System.Collections.ArrayList listNullID = new System.Collections.ArrayList();
                // Negative paging values mean "no limit". They are normalised here, FirstResult to
                // 0 and MaxResults to int.MaxValue, before the slicing below.
                if (FirstResult < 0) FirstResult = 0;
                if (MaxResults < 0) MaxResults = int.MaxValue;
                //Check index list
                if (AppSetting.IndexCacheLevel > 1 || IDList.Count > MaxResults)
                {
                    // A list from the index cache, or one longer than one page, is treated as the
                    // full list, so the page is sliced starting at FirstResult. For example, FirstResult 20, MaxResults
                    // 10 and 45 IDs read indexes 20 to 29.
                    for (int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        Entity = Braletro.Blog.Cache.bgReferers.Load((int)IDList[i]);
                        listID.Add(IDList[i]);
                        if (Entity == null) listNullID.Add(IDList[i]);
                    }
                }
                else
                {
                    // Otherwise the list is treated as already paged by the query, so each index
                    // is shifted back by FirstResult. For example, FirstResult 20, MaxResults 10
                    // and a returned list of 10 IDs read indexes 0 to 9.
                    for (int i = FirstResult; ((i < FirstResult + IDList.Count) && (i < FirstResult + MaxResults)); i++)
                    {
                        Entity = Braletro.Blog.Cache.bgReferers.Load((int)IDList[i - FirstResult]);
                        listID.Add(IDList[i - FirstResult]);
                        if (Entity == null) listNullID.Add(IDList[i - FirstResult]);
                    }
                }

                if (listNullID.Count > 0)
                {
                    NHibernate.ICriteria where = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgReferers));
                    // One Disjunction of ID equalities loads every uncached entity in a single
                    // query instead of one query per ID.
                    NHibernate.Criterion.Disjunction or = new NHibernate.Criterion.Disjunction();
                    for (int i = 0; i < listNullID.Count; i++)
                    {
                        or.Add(NHibernate.Criterion.Expression.Eq("ID", listNullID[i]));
                    }
                    where.Add(or);
                    System.Collections.IList list = where.List();

                    for (int i = 0; i < list.Count; i++)
                    {
                        Entity = (Braletro.Blog.Entity.bgReferers)list[i];
                        // Each loaded entity is cached so the LoadData calls below find it without
                        // another query.
                        Braletro.Blog.Cache.bgReferers.Insert(Entity);
                    }
                }
                rst = new System.Collections.ArrayList();
                for (int i = 0; i < listID.Count; i++)
                {
                    // Entities are added in listID order, so the DataSet keeps the order of the ID
                    // list.
                    Entity = LoadData((int)listID[i]);
                    rst.Add(Entity);
                }

                DataSession.Close();
            }
            //当缓存级别不为最高状态时使用SQL分页
            else
            {
                DataSession.Open();
                // An empty Select makes the HQL return whole entities, ordered by AddTime and
                // paged by the database.
                NHibernate.IQuery q = QueryBuild(string.Empty, true, BlogID, FirstResult, MaxResults);
                rst = q.List();
                DataSession.Close();
            }

            return Braletro.Common.NhibernateTools.ConvertDataSet(rst, typeof(Braletro.Blog.Entity.bgReferers));


        }

        private System.Collections.IList GetIDList(int BlogID, int FirstResult, int MaxResults)
        {
            System.Collections.IList rst;
            //当缓存为索引缓存时只缓存ID List
            if (AppSetting.IndexCacheLevel > 1)
            {
                // One unpaged list is cached per blog ID. BlogID -1 produces the list for all
                // blogs, which CleanIndexCache also clears.
                string key = AppSetting.CacheName + "_bgReferers_IDList_BlogID_" + BlogID;
                if (Braletro.Common.Helper.Caching.Cache<System.Collections.IList>.Get(key) != null)
                {
                    rst = Braletro.Common.Helper.Caching.Cache<System.Collections.IList>.Get(key);
                }
                else
                {
                    DataSession.Open();
                    // Paging is disabled here so that one cached list can serve every page as well
                    // as RecordCount.
                    NHibernate.IQuery q = QueryBuild("SELECT bgReferers.ID", true, BlogID, -1, -1);
                    rst = q.List();
                    DataSession.Close();
                    // The list stays cached until CacheTimeOut seconds pass or a write calls
                    // CleanIndexCache for its blog.
                    Braletro.Common.Helper.Caching.Cache<System.Collections.IList>.Insert(key, rst, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.Normal);
                }

            }
            else
            {
                DataSession.Open();
                // Without index caching, the database pages the IDs directly and nothing is
                // cached.
                NHibernate.IQuery q = QueryBuild("SELECT bgReferers.ID", true, BlogID, FirstResult, MaxResults);
                rst = q.List();
                DataSession.Close();
            }
            return rst; ;
        }

        private NHibernate.IQuery QueryBuild(string Select, bool NeedOrder, int BlogID, int FirstResult, int MaxResults)
        {
            Braletro.Common.DataAccess.HQL hql = new Braletro.Common.DataAccess.HQL();
            hql.Select = Select;
            hql.From = "FROM Braletro.Blog.Entity.bgReferers as bgReferers";

            if (NeedOrder)
            {
                // Ordering by AddTime gives each ID a fixed position, which paging by FirstResult
                // relies on.
                hql.OrderExpressionSet("AddTime", false);
            }
            // A BlogID of -1 or below adds no filter, so the query spans all blogs. The parameter
            // is bound only under the same test, so the HQL and its parameters stay in step.
            if (BlogID > -1) hql.WhereExpressionSet("BlogID = :BlogID", "AND");


            NHibernate.IQuery q = DataSession.CreateQuery(hql.GetHQL());
            if (BlogID > -1) q.SetInt32("BlogID", BlogID);

            // A value of -1 leaves that bound unset, which is how callers ask for everything.
            if (FirstResult > -1) q.SetFirstResult(FirstResult);
            if (MaxResults > -1) q.SetMaxResults(MaxResults);

            return q;
        }
        #endregion LoadList 加载列表

        #region 添加更新删除

        ///
        /// <summary>
        /// 往Referers表中插入一条记录
        /// </summary>
        /// <param name="系统基本信息">一条系统基本信息数据</param>
        /// <returns >该记录的ID值</returns>
        public int Add(int BlogID, string ReferingUrl, string LocalUrl)
        {
            // BlogID must be at least 1; anything lower throws ParamsError.
            if (BlogID < 1 || BlogID > int.MaxValue) throw new Braletro.Common.Exception.ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
            bool cancel = false;
            // When SafeFilter sets cancel, it is turned into a ParamsError. ReferingUrl may be 0
            // to 255 characters, so it may be empty.
            ReferingUrl = TextCheck.SafeFilter(ReferingUrl, string.Empty, 0, 255, "1000000", false, out cancel);
            if (cancel) throw new Braletro.Common.Exception.ParamsError("ReferingUrl", "来源地址", 0, 255, "1000000");
            // LocalUrl must be 1 to 255 characters. The cancel flag is not reset between the two
            // calls, but the throw above guarantees it is false at this point.
            LocalUrl = TextCheck.SafeFilter(LocalUrl, string.Empty, 1, 255, "1000000", false, out cancel);
            if (cancel) throw new Braletro.Common.Exception.ParamsError("LocalUrl", "本站地址", 1, 255, "1000000");

            //构造Referers数据包
            Braletro.Blog.Entity.bgReferers Entity;
            try
            {
                Entity = new Braletro.Blog.Entity.bgReferers();
                Entity.BlogID = BlogID;
                // New rows start at zero hits, with both timestamps set to the current local time.
                Entity.Hits = 0;
                Entity.ReferingUrl = ReferingUrl;
                Entity.LocalUrl = LocalUrl;
                Entity.AddTime = DateTime.Now;
                Entity.UpdateTime = DateTime.Now;

            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.CreateEntity(e);
            }

            //调用有效的并且参数为对象的方法
            return this.Add(Entity).ID;
        }


        public void Deal(int BlogID, string ReferingUrl, string LocalUrl)
        {
            // Trailing spaces, then slashes, then backslashes are trimmed, in that order. So
            // "/post/ " becomes "/post", but "/post/ /" becomes "/post/ ", because the space is
            // not yet at the end when spaces are trimmed.
            ReferingUrl = ReferingUrl.TrimEnd(' ').TrimEnd('/').TrimEnd('\\');
            LocalUrl = LocalUrl.TrimEnd(' ').TrimEnd('/').TrimEnd('\\');
            // Nothing is recorded for a blog ID below 1, an empty local URL, or a page that refers
            // to itself after trimming.
            if (BlogID < 1 || string.IsNullOrEmpty(LocalUrl) || ReferingUrl == LocalUrl) return;

            // The lookup uses the trimmed URLs, so variants that differ only in trailing slashes
            // or spaces share one row.
            Braletro.Blog.Entity.bgReferers Entity = LoadData(BlogID, ReferingUrl, LocalUrl);
            if (Entity == null)
            {
                this.Add(BlogID, ReferingUrl, LocalUrl);
            }
            else
            {
                CleanIndexCache(Entity);
                Entity.Hits = Entity.Hits + 1;
                Entity.UpdateTime = DateTime.Now;
                // Hits are written to the database only at multiples of AppSetting.CountSave. For
                // example, with CountSave 10, reaching 20 calls Update, while 21 to 29 change only
                // the loaded object.
                if (Entity.Hits % AppSetting.CountSave == 0) this.Update(Entity);
            }
        }

        public void DeleteAll(int BlogID)
        {
            try
            {
                DataSession.Open();

                // A native SQL delete needs the mapped table and column names rather than the
                // entity and property names, so both are read from the mapping through Nht.
                string TableName = Nht.GetTableName(typeof(Braletro.Blog.Entity.bgReferers));
                string BlogIDColumn = Nht.GetColumnName(typeof(Braletro.Blog.Entity.bgReferers), "BlogID");

                Braletro.Common.DataAccess.HQL hql = new Braletro.Common.DataAccess.HQL();
                hql.Select = "DELETE";
                hql.From = "FROM " + TableName;
                hql.WhereExpressionSet(BlogIDColumn + " = " + BlogID, "AND");

                NHibernate.IQuery q = DataSession.CreateSQLQuery(hql.GetHQL(), "bgReferers", typeof(Braletro.Blog.Entity.bgReferers));
                q.UniqueResult();

                // The whole ArrayList cache is cleared rather than single entries, since the IDs
                // of the deleted rows are not known here.
                Braletro.Common.Helper.Caching.Cache<System.Collections.ArrayList>.Clear();
            }
            catch (Exception e)
            {
                // Any failure, including one from clearing the cache, is rethrown as a plain
                // Exception with the original as its inner exception.
                throw new Exception("数据持久化失败！", e);
            }
            finally
            {
                DataSession.Close();
            }
        }

        public void Delete(params int[] ReferersIDArray)
        {
            try
            {
                DataSession.Open();
                Braletro.Blog.Entity.bgReferers Entity;
                for (int i = 0; i < ReferersIDArray.Length; i++)
                {
                    // IDs are deleted one at a time. An unknown ID throws DataIsNull, which the
                    // catch rewraps as DeleteData; by then any earlier IDs in the array have
                    // already been deleted.
                    Entity = LoadData(ReferersIDArray[i]);
                    if (Entity == null) throw new Braletro.Common.Exception.DataIsNull("准备删除的Referers数据");
                    this.Delete(Entity);
                }
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }
        }
        /// <summary>
        /// 往Referers表中插入一条记录
        /// </summary>
        /// <param name="系统基本信息">一条系统基本信息数据</param>
        /// <returns >该记录的ID值</returns>
        public Braletro.Blog.Entity.bgReferers Add(Braletro.Blog.Entity.bgReferers ReferersData)
        {

            try
            {
                DataSession.Open();
                // Save assigns the ID and Flush writes the row before the session closes, so the
                // returned entity carries its new ID.
                DataSession.Save(ReferersData);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.InsertData(e);
            }
            finally
            {
                DataSession.Close();
            }

            //缓存操作
            CleanIndexCache(ReferersData);

            // Only the index lists are cleared; the new entity is not put into the entity cache.
            return ReferersData;




        }


        public void Update(Braletro.Blog.Entity.bgReferers ReferersData)
        {
            try
            {
                DataSession.Open();
                // The caches are changed only after Update and Flush succeed. A failure throws
                // UpdateData and leaves the caches as they were.
                DataSession.Update(ReferersData);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.UpdateData(e);
            }
            finally
            {
                DataSession.Close();
            }

            //缓存操作
            Braletro.Blog.Cache.bgReferers.Update(ReferersData);
            CleanIndexCache(ReferersData);
        }

        public void Delete(Braletro.Blog.Entity.bgReferers ReferersData)
        {
            try
            {
                DataSession.Open();
                // Once the row is gone, both the entity cache entry for its ID and the blog's ID
                // lists are removed.
                DataSession.Delete(ReferersData);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }

            //缓存操作
            Braletro.Blog.Cache.bgReferers.Delete(ReferersData.ID);
            CleanIndexCache(ReferersData);
        }

        #endregion 添加更新删除

        #region CleanIndexCache 清索引缓存

        /// <summary>
        /// Removes the all-blog ID list under BlogID -1 and the list for the entity's own blog.
        /// These are the two lists whose contents any single change can affect.
        /// </summary>
        public void CleanIndexCache(Braletro.Blog.Entity.bgReferers ReferersData)
        {
            //Clean index cache
            Braletro.Common.Helper.Caching.Cache<System.Collections.IList>.Delete(AppSetting.CacheName + "_bgReferers_IDList_BlogID_-1");
            Braletro.Common.Helper.Caching.Cache<System.Collections.IList>.Delete(AppSetting.CacheName + "_bgReferers_IDList_BlogID_" + ReferersData.BlogID);
        }

        #endregion CleanIndexCache 清索引缓存
    }
}
