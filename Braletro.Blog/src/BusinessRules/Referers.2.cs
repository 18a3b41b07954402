/*
 * Stores and reads referer records: one row per blog, referring URL and local URL, with a hit
 * count and timestamps, kept in the database through NHibernate sessions and mirrored in a
 * per-entity cache and an optional per-blog cache of ordered ID lists. Reads try the entity cache
 * first, fall back to the database and insert what they load. Single-record writes go to the
 * database first, then refresh or drop the entity cache entry and call CleanIndexCache so cached
 * ID lists are rebuilt on the next read. Paged listing either lets the database page full rows,
 * or, at a higher cache level, takes an ordered ID list, fetches only the IDs missing from the
 * cache in one query, and builds rows from the cache. Deal handles one visit: it normalizes both
 * URLs, creates the record on first sight, or else bumps the hit count and writes it back only
 * every CountSave hits.
 */
using System;
using System.Collections;
using System.Data;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Expression;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Braletro.Blog.Entity;

namespace Braletro.Blog.BusinessRules
{
    /// <summary>
    /// Referers 的摘要说明
    /// </summary> 
    public class Referers : BaseClass
    {
        /// <summary>
        /// 载入数据 - 来路
        /// </summary>
        public bgReferers LoadData(int ReferersID)
        {
            // Zero and negative IDs return null before the cache or a session is touched.
            if (ReferersID < 1)
            {
                return null;
            }

            // A cache hit returns at once and opens no session.
            Braletro.Blog.Entity.bgReferers ReferersData = Braletro.Blog.Cache.bgReferers.Load(ReferersID);

            if (ReferersData != null)
            {
                return ReferersData;
            }
            DataSession.Open();
            object entity = DataSession.Load(typeof(Braletro.Blog.Entity.bgReferers), ReferersID);
            ReferersData = entity as Braletro.Blog.Entity.bgReferers;
            DataSession.Close();

            // Only an entity whose ID matches the requested one goes into the cache below; any
            // other result makes the caller get null.
            if (ReferersData.ID != ReferersID)
            {
                // 防止创建新的数据
                return null;
            }
            Braletro.Blog.Cache.bgReferers.Insert(ReferersData);

            return ReferersData;
        }

        /// <summary>
        /// 载入数据 - 来路
        /// </summary>
        public bgReferers LoadData(int BlogID, string ReferingUrl, string LocalUrl)
        {
            // BlogID must be at least 1 and LocalUrl non-empty; ReferingUrl may be empty, and it
            // is still part of the match.
            if (BlogID < 1 || string.IsNullOrEmpty(LocalUrl) )
            {
                return null;
            }

            // The cache lookup is keyed by all three values, the same triple the database query
            // matches on.
            bgReferers ReferersData = Braletro.Blog.Cache.bgReferers.Load(BlogID, ReferingUrl, LocalUrl);

            if (ReferersData != null)
            {
                return ReferersData;
            }
            DataSession.Open();
            ICriteria criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgReferers));
            // The three equality tests are ANDed, so the match is exact on blog, referring URL and
            // local URL; SetMaxResults(1) means only the first row is used if duplicates exist.
            Conjunction and = new Conjunction();
            and.Add(Expression.Eq("BlogID", BlogID));
            and.Add(Expression.Eq("ReferingUrl", ReferingUrl));
            and.Add(Expression.Eq("LocalUrl", LocalUrl));
            criteria.Add(and);
            criteria.SetMaxResults(1);
            IList list = criteria.List();
            DataSession.Close();

            // A miss in both cache and database returns null, which Deal takes as the cue to
            // create the record.
            if (list.Count > 0)
            {
                ReferersData = (Braletro.Blog.Entity.bgReferers)list[0];
                Braletro.Blog.Cache.bgReferers.Insert(ReferersData);
            }
            else
            {
                return null;
            }

            return ReferersData;
        }

        /// <summary>
        /// 记录数 - 来路
        /// </summary>
        public int RecordCount(int BlogID)
        {
            // With the index cache on, the count is the length of the blog's full ID list (-1, -1
            // means unpaged), so a cached list answers without a COUNT query.
            if (AppSetting.IndexCacheLevel > 1)
            {
                IList IDList = this.GetIDList(BlogID, -1, -1); 
                return IDList.Count;
            }
            DataSession.Open();
            // Ordering is switched off for the count; the single scalar is read as the first item
            // of the enumerable and cast to int.
            IQuery query = this.QueryBuild("SELECT COUNT(*)" , false, BlogID, -1, -1);
            IEnumerator sql_RecordCount = query.Enumerable().GetEnumerator();
            sql_RecordCount.MoveNext();
            int RecordCount = (int)sql_RecordCount.Current;
            DataSession.Close();

            return RecordCount;
        }

        /// <summary>
        /// 载入数据集 - 来路
        /// </summary>
        public DataSet LoadDataSet(int BlogID, int FirstResult, int MaxResults)
        {
            IList listReferers;
            // Levels above 3 build the page from cached entities instead of loading full rows from
            // the database.
            if (AppSetting.CacheLevel > 3)
            {
                DataSession.Open();
                //载入页面索引
                IList Indexs = GetIDList(BlogID, FirstResult, MaxResults);

                Braletro.Blog.Entity.bgReferers ReferersData;
                ArrayList IndexData = new ArrayList();
                ArrayList OnlyID = new ArrayList();

                // Negative paging values reach GetIDList unchanged, so -1 there still means
                // unpaged; only after that call are they turned into offset 0 and an unlimited
                // page size.
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = int.MaxValue;
                }
                
                //检查页面索引中那些数据不在Cache中 抽关联为空的数据
                if (AppSetting.IndexCacheLevel > 1 || Indexs.Count > MaxResults)
                {
                    for (int i = FirstResult; i < Indexs.Count && i < (FirstResult + MaxResults) ; i++)
                    {
                        //检查是否在Cache中 
                        ReferersData = Braletro.Blog.Cache.bgReferers.Load((int)Indexs[i]);
                        IndexData.Add(Indexs[i]);
                        if (ReferersData == null)
                        {
                            //抽出不存在的数据
                            OnlyID.Add(Indexs[i]);
                        }
                    }
                }
                else
                {
                    for (int i = FirstResult; i < (FirstResult + Indexs.Count) && i < (FirstResult + MaxResults); i++)
                    {
                        //检查是否在Cache中 
                        ReferersData = Braletro.Blog.Cache.bgReferers.Load((int)Indexs[i-FirstResult]);
                        IndexData.Add(Indexs[i-FirstResult]);
                        if (ReferersData == null)
                        {
                            //抽出不存在的数据
                            OnlyID.Add(Indexs[i-FirstResult]);
                        }
                    }
                }

                //如果ID不为空就载入，不为空不载入
                if (OnlyID.Count > 0)
                {
                    //创建查询条件
                    ICriteria criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgReferers));
                    // All missing IDs are fetched in one query, ORing one ID equality test per ID,
                    // and each returned row is put into the cache.
                    Disjunction or = new Disjunction();
                    for (int i = 0; i < OnlyID.Count; i++)
                    {
                        or.Add(Expression.Eq("ID", OnlyID[i]));
                    }
                    criteria.Add(or);

                    //读取数据库
                    IList OnlyIDReferersList = criteria.List();

                    //加载抽出数据 抽出空的就加载 保证包内都有数据
                    for (int i = 0; i < OnlyIDReferersList.Count; i++)
                    {
                        ReferersData = (Braletro.Blog.Entity.bgReferers)OnlyIDReferersList[i];
                        Braletro.Blog.Cache.bgReferers.Insert(ReferersData);
                    }
                }

                //包装数据
                listReferers = new ArrayList();
                // Rows are built in the order of the ID list, so the result keeps the query's
                // AddTime ordering; LoadData falls back to the database for any ID still not
                // cached.
                for (int i = 0; i < IndexData.Count; i++)
                {
                    ReferersData = this.LoadData((int)IndexData[i]);
                    listReferers.Add(ReferersData);
                }
                DataSession.Close();
            }
            else
            {
                DataSession.Open();
                // An empty select loads whole entities, ordered and paged by the database.
                IQuery query =  this.QueryBuild(string.Empty, true, BlogID, FirstResult, MaxResults);
                listReferers = query.List();
                DataSession.Close();
            }
            // Both paths end in a DataSet built from the list of entities.
            return NhibernateTools.ConvertDataSet(listReferers,typeof(Braletro.Blog.Entity.bgReferers));
            
        }

        /// <summary>
        /// 取得查询ID打包结果缓存
        /// </summary>
        private IList GetIDList(int BlogID, int FirstResult, int MaxResults)
        {
            IList IDList;
             // Level > 1 启用IndexCache
            if (AppSetting.IndexCacheLevel > 1)
            {
                // The key carries the BlogID, so each blog has its own list; CleanIndexCache also
                // drops the key ending in -1.
                string IDListName = AppSetting.CacheName + "_bgReferers_IDList_BlogID_" + BlogID;
                if (Cache<IList>.Get(IDListName) != null)
                {
                    IDList = Cache<IList>.Get(IDListName);
                }
                else
                {
                    DataSession.Open();
                    // The cached list is the full, unpaged, ordered ID list, kept for CacheTimeOut
                    // seconds at High priority; the paging arguments are ignored here and callers
                    // slice the list themselves.
                    IQuery query =  this.QueryBuild("SELECT bgReferers.ID", true, BlogID, -1, -1);
                    IDList = query.List();
                    DataSession.Close();
                    Cache<IList>.Insert(IDListName, IDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
                }
            }
            else
            {
                DataSession.Open();
                // Without the index cache the database pages the ID list directly.
                IQuery query =  this.QueryBuild("SELECT bgReferers.ID", true, BlogID, FirstResult, MaxResults);
                IDList = query.List();
                DataSession.Close();
            }
            return IDList;
        }

        /// <summary>
        /// 组合查询
        /// </summary>
        /// <param name="BlogID">所属博客</param>
        /// <returns>IQuery</returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int BlogID, int FirstResult, int MaxResults)
        {
            HQL HQLBuild = new HQL();
            HQLBuild.Select = Select;
            HQLBuild.From = "FROM Braletro.Blog.Entity.bgReferers as bgReferers";
            // Ordering on AddTime is added only on request, which lets the count query skip it.
            if (NeedOrder) { HQLBuild.OrderExpressionSet("AddTime", false); } //排序方式
            // A BlogID of -1 or below drops the filter so the query spans every blog; the
            // parameter is bound only when the clause exists, and -1 for either paging value means
            // no limit.
            if (BlogID > -1) { HQLBuild.WhereExpressionSet("BlogID = :BlogID", "AND"); }

            IQuery query = DataSession.CreateQuery(HQLBuild.GetHQL());
            if (BlogID > -1) { query.SetInt32("BlogID", BlogID); }
            if (FirstResult > -1) { query.SetFirstResult(FirstResult); } //分页查询 从第几条数据开始
            if (MaxResults > -1) { query.SetMaxResults(MaxResults); }//分页查询 一次查询的数据条数
            return query;
        }

        #region 独立动作

        /// <summary>
        /// 添加数据 - 来路
        /// </summary>
        public int Add(int BlogID, string ReferingUrl, string LocalUrl)
        {
            // BlogID must be at least 1, or ParamsError names the allowed range.
            if (BlogID < 1 || BlogID > int.MaxValue)
            {
                throw new ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
            }
            bool AnyError;
            // SafeFilter checks length and content; ReferingUrl may be empty (minimum 0) while
            // LocalUrl needs at least 1 character, both capped at 255, and any error flag becomes
            // a ParamsError.
            ReferingUrl = TextCheck.SafeFilter(ReferingUrl, string.Empty, 0, 255, "1000000", false, out AnyError);
            if (AnyError)
            {
                throw new ParamsError("ReferingUrl", "来源地址", 0, 255, "1000000");
            }
            LocalUrl = TextCheck.SafeFilter(LocalUrl, string.Empty, 1, 255, "1000000", false, out AnyError);
            if (AnyError)
            {
                throw new ParamsError("LocalUrl", "本站地址", 1, 255, "1000000");
            }

            Braletro.Blog.Entity.bgReferers ReferersData;
            try
            {
                // A new record starts with Hits 0 and both timestamps set to now; the returned ID
                // is the one assigned when Add(entity) saves it.
                ReferersData = new Braletro.Blog.Entity.bgReferers();
                ReferersData.BlogID = BlogID;
                ReferersData.Hits = 0;
                ReferersData.ReferingUrl = ReferingUrl;
                ReferersData.LocalUrl = LocalUrl;
                ReferersData.AddTime = System.DateTime.Now;
                ReferersData.UpdateTime = System.DateTime.Now;
            }
            catch (Exception Ex)
            {
                throw new CreateEntity(Ex);
            }

            return this.Add(ReferersData).ID;
        }

        /// <summary>
        /// 对反链数据进行处理
        /// </summary>
        public void Deal(int BlogID, string ReferingUrl, string LocalUrl)
        {
            ReferingUrl = ReferingUrl.TrimEnd(' ');
            ReferingUrl = ReferingUrl.TrimEnd('/');
            ReferingUrl = ReferingUrl.TrimEnd('\\');
            LocalUrl = LocalUrl.TrimEnd(' ');
            LocalUrl = LocalUrl.TrimEnd('/');
            LocalUrl = LocalUrl.TrimEnd('\\');
            //来源页和入口页地址必须存在 并且 不允许自站响应
            if (BlogID < 1 || string.IsNullOrEmpty(LocalUrl) || ReferingUrl == LocalUrl )
            {
                return;
            }
            Braletro.Blog.Entity.bgReferers ReferersData;
            // An existing record is looked up by the normalized triple; when none exists, the
            // visit creates it and is not counted.
            ReferersData = this.LoadData(BlogID, ReferingUrl, LocalUrl);
            if (ReferersData == null)
            {
                this.Add(BlogID, ReferingUrl, LocalUrl);
                return;
            }
            // Cached ID lists for this blog and for all blogs are dropped before the count
            // changes.
            CleanIndexCache(ReferersData);

            // The count is raised on the loaded object but written back only when Hits is a
            // multiple of CountSave: with CountSave 10, hit 10 calls Update and hits 1 to 9 are
            // not written to the database.
            ReferersData.Hits += 1;
            ReferersData.UpdateTime = DateTime.Now;
            if (ReferersData.Hits % AppSetting.CountSave == 0)
            {
                this.Update(ReferersData);
            }
        }
        #endregion

        #region 操作记录集

        /// <summary>
        /// 删除全部 - 来路
        /// </summary> 
        public void DeleteAll(int BlogID)
        {
            try
            {
                DataSession.Open();

                // Table and column names come from the mapping, because the delete runs as SQL
                // rather than HQL.
                string TableName = Nht.GetTableName(typeof(Braletro.Blog.Entity.bgReferers));
                string ColumnBlogID = Nht.GetColumnName(typeof(Braletro.Blog.Entity.bgReferers), "BlogID");

                HQL HQLBuild = new HQL();
                HQLBuild.Select = "DELETE";
                HQLBuild.From = "FROM " + TableName;
                HQLBuild.WhereExpressionSet(ColumnBlogID + " = " + BlogID, "AND");
                IQuery query = DataSession.CreateSQLQuery(HQLBuild.GetHQL(), "bgReferers", typeof(Braletro.Blog.Entity.bgReferers));
                // UniqueResult executes the DELETE statement; Cache<ArrayList>.Clear() runs only
                // if it succeeds.
                query.UniqueResult();

                Cache<ArrayList>.Clear();
            }
            catch (Exception Ex)
            {
                // Any failure, including in the cache clear, is rethrown wrapped with the original
                // as inner exception.
                throw new Exception("数据持久化失败！", Ex);
            }
            finally
            {
                DataSession.Close();
            }
        }

        /// <summary>
        /// 删除数据 - 来路
        /// </summary> 
        public void Delete(params int[] ReferersIDArray)
        {
            try
            {
                DataSession.Open();

                // Each ID is loaded and deleted through Delete(entity), which also cleans the
                // caches; the first ID not found throws DataIsNull, wrapped as DeleteData, and the
                // IDs before it stay deleted.
                for (int i = 0; i < ReferersIDArray.Length; i++)
                {
                    Braletro.Blog.Entity.bgReferers ReferersData = this.LoadData(ReferersIDArray[i]);
                    if (ReferersData == null)
                    {
                        throw new DataIsNull("准备删除的Referers数据");
                    }
                    this.Delete(ReferersData);
                }
            }
            catch (Exception Ex)
            {
                throw new DeleteData(Ex);
            }
            finally
            {
                DataSession.Close();
            }
        }

        #endregion

        #region 操作单条数据

        /// <summary>
        /// 添加数据 - 来路
        /// </summary>
        public Braletro.Blog.Entity.bgReferers Add(Braletro.Blog.Entity.bgReferers ReferersData)
        {
            try
            {
                DataSession.Open();
                // Flush writes the row before the session closes; the index cache is cleared only
                // after a successful save, and the new entity is not put into the entity cache.
                DataSession.Save(ReferersData);
                DataSession.Flush();
            }
            catch (Exception Ex)
            {
                throw new InsertData(Ex);
            }
            finally
            {
                DataSession.Close();
            }
            
            CleanIndexCache(ReferersData);

            return ReferersData;
        }

        /// <summary>
        /// 更新数据 - 来路
        /// </summary>
        public void Update(Braletro.Blog.Entity.bgReferers ReferersData)
        {
            try
            {
                DataSession.Open();
                DataSession.Update(ReferersData);
                DataSession.Flush();
            }
            catch (Exception Ex)
            {
                throw new UpdateData(Ex);
            }
            finally
            {
                DataSession.Close();
            }
            // The cached entity is refreshed only after the database write succeeds; a failed
            // update leaves the cache as it was.
            Braletro.Blog.Cache.bgReferers.Update(ReferersData);
            CleanIndexCache(ReferersData);
        }

        /// <summary>
        /// 删除数据 - 来路
        /// </summary>
        public void Delete(Braletro.Blog.Entity.bgReferers ReferersData)
        {
            try
            {
                DataSession.Open();
                DataSession.Delete(ReferersData);
                DataSession.Flush();
            }
            catch (Exception Ex)
            {
                throw new DeleteData(Ex);
            }
            finally
            {
                DataSession.Close();
            }
            // The entity cache entry is removed by ID only after the database delete succeeds.
            Braletro.Blog.Cache.bgReferers.Delete(ReferersData.ID);
            CleanIndexCache(ReferersData);

        }

        public void CleanIndexCache(Braletro.Blog.Entity.bgReferers ReferersData)
        {
            // Two ID lists are dropped: the one for all blogs, keyed with -1, and the one for the
            // record's own blog.
            Cache<IList>.Delete(AppSetting.CacheName + "_bgReferers_IDList_BlogID_-1");
            Cache<IList>.Delete(AppSetting.CacheName + "_bgReferers_IDList_BlogID_" + ReferersData.BlogID);
        }

        #endregion
    }
}
