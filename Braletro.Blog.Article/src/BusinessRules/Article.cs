/*
 * Business rules for blog articles. They look up single articles by ID or by blog plus short name,
 * return filtered counts and paged lists, and add, update, delete and count views while keeping
 * the stored row, the per-article cache, the list caches and the owning blog's counters in step.
 * The short count and list overloads all forward to the longest RecordCount and LoadDataSet, which
 * share GetIDList and QueryBuild. When the cache settings allow, a list is first resolved as an
 * ordered ID index and then filled article by article from the per-article cache. The public
 * fields SortOrder and SortAsc are instance state that QueryBuild reads and that goes into the
 * ID-list cache key, so they must be set before a query runs. Writes end in the entity-level Add,
 * Update and Delete, which open and close the data session themselves and then refresh or drop
 * cached entries.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using NHibernate;
using NHibernate.Criterion;
using Caltenix;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Helper.Trackback;
using Braletro.Blog;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Article.Entity;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using ArticleCache = Braletro.Blog.Article.Cache.Article;

namespace Braletro.Blog.Article.BusinessRules
{
	/// <summary>
	/// [功能]日志业务规则层
	/// </summary>
	public class Article : BaseClass
	{

        /// <summary>
        /// Read by QueryBuild only when SortOrder is non-empty, where it picks ascending (true) or
        /// descending order on that column. Its text form is part of the ID-list cache key, so
        /// lists sorted both ways are cached separately.
        /// </summary>
        public bool SortAsc;
        /// <summary>
        /// Column to order by. When null or empty, QueryBuild falls back to the built-in order:
        /// commend order or lock-top first, then add time, both descending. The value is part of
        /// the ID-list cache key, so changing it on the same instance gives a separately cached
        /// index, not a reordered one.
        /// </summary>
        public string SortOrder;

        #region 基础方法

        /// <summary>
        /// [功能]返回数据对象
        /// </summary>
        /// <param name="PostID">编号</param>
        /// <returns>bgArticle</returns>
        public bgArticle LoadData(int PostID)
        {
            // IDs start at 1, so zero or a negative value returns null without touching the cache
            // or the database.
            if (PostID < 1)
            {
                return null;
            }
            // The per-article cache is consulted first; only a miss opens a data session.
            bgArticle ArticleData = ArticleCache.Load(PostID);
            if (ArticleData != null)
            {
                return ArticleData;
            }
            else
            {
                // The session is closed right after the load, so the returned entity is used
                // detached from it. Later writes go back through Update, which opens its own
                // session.
                DataSession.Open();
                object PostItem = DataSession.Load(typeof(bgArticle), PostID);
                ArticleData = PostItem as bgArticle;
                DataSession.Close();
                // A loaded object whose ID differs from the requested one is treated as not found
                // and is not cached; only a matching entity goes into the per-article cache.
                if (ArticleData.ID != PostID)
                {
                    return null;
                }
                else
                {
                    ArticleCache.Insert(ArticleData);
                    return ArticleData;
                }
            }
        }

        /// <summary>
        /// [功能]返回数据对象
        /// </summary>
        /// <param name="BlogID">博客编号</param>
        /// <param name="Name">缩略名</param>
        /// <returns>bgArticle</returns>
        public bgArticle LoadData(int BlogID, string Name)
        {
            // An empty short name is never looked up and yields null. Add and Update rely on this
            // overload for their duplicate check, so articles without a short name never conflict.
            if (Name == string.Empty)
            {
                return null;
            }
            // The cache is keyed by the blog ID and short name pair; a hit skips the query
            // entirely.
            bgArticle ArticleData = ArticleCache.Load(BlogID, Name);
            if (ArticleData != null)
            {
                return ArticleData;
            }
            else
            {
                DataSession.Open();
                // Both conditions must hold (a conjunction), and at most one row is fetched,
                // because only the first match is used.
                ICriteria IC = DataSession.CreateCriteria(typeof(bgArticle));
                Conjunction Andor = new Conjunction();
                Andor.Add(Expression.Eq("BlogID", BlogID));
                Andor.Add(Expression.Eq("Name", Name));
                IC.Add(Andor);
                IC.SetMaxResults(1);
                IList PostList = IC.List();
                DataSession.Close();
                // With no match, ArticleData is still the null from the cache miss, so null is
                // returned and nothing is cached.
                if (PostList.Count > 0)
                {
                    ArticleData = (bgArticle)PostList[0];
                    ArticleCache.Insert(ArticleData);
                }
                return ArticleData;
            }
        }

        /// <summary>
        /// [功能]返回数据总量
        /// </summary>
        /// <returns></returns>
        public int RecordCount()
        {
            // Counts everything. In QueryBuild, -1 and "" switch a filter off, and a MixDateTime
            // to MaxDateTime span leaves a date range open, so no WHERE clause is emitted.
            // PostStateIn is true but has no effect while PostState is -1.
            return RecordCount(-1, -1, -1, -1, "", -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "");
        }

        /// <summary>
        /// [功能]返回数据集
        /// </summary>
        /// <param name="FirstResult">起始行数(基于0)</param>
        /// <param name="MaxResults">最大行数</param>
        /// <returns>DataSet</returns>
        public DataSet LoadDataSet(int FirstResult, int MaxResults)
        {
            // Uses the same no-filter defaults as RecordCount() and passes only the paging window
            // through; FirstResult is zero-based.
            return LoadDataSet(-1, -1, -1, -1, "", -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "", FirstResult, MaxResults);
        }

        /// <summary>
        /// [功能]返回数据总量
        /// </summary>
        /// <param name="ChannelID">（默认-1取全部）</param>
        /// <param name="BlogID">（默认-1取全部）</param>
        /// <param name="CategoryID">（默认-1取全部）</param>
        /// <returns></returns>
        public int RecordCount(int ChannelID, int BlogID, int CategoryID)
        {
            // Narrows by channel, blog and category only; any of them left at -1 is not filtered.
            return RecordCount(ChannelID, BlogID, CategoryID, -1, "", -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "");
        }

        /// <summary>
        /// [功能]返回数据集
        /// </summary>
        /// <param name="ChannelID">（默认-1取全部）</param>
        /// <param name="BlogID">（默认-1取全部）</param>
        /// <param name="CategoryID">（默认-1取全部）</param>
        /// <param name="FirstResult">起始行数(基于0)</param>
        /// <param name="MaxResults">最大行数</param>
        /// <returns>DataSet</returns>
        public DataSet LoadDataSet(int ChannelID, int BlogID, int CategoryID, int FirstResult, int MaxResults)
        {
            return LoadDataSet(ChannelID, BlogID, CategoryID, -1, "", -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "", FirstResult, MaxResults);
        }

        /// <summary>
        /// [功能]返回数据总量
        /// </summary>
        /// <param name="ChannelID">（默认-1取全部）</param>
        /// <param name="BlogID">（默认-1取全部）</param>
        /// <param name="CategoryID">（默认-1取全部）</param>
        /// <param name="PostType">（默认空字符串取全部）</param>
        /// <param name="PostState">（默认-1取全部）</param>
        /// <param name="PostStateIn">查询输入的状态和比输入状态的状态（true||false默认true）</param>
        /// <param name="PostDateMix">搜索日志发布时间范围（不含时间段最小DateTime默认DataType.MixDateTimeValue）</param>
        /// <param name="PostDateMax">搜索日志发布时间范围（不含时间段最大DateTime默认DataType.MaxDateTimeValue）</param>
        /// <param name="Tag">搜索博客TAG</param>
        /// <param name="Keyword">搜索博客关键字</param>
        /// <returns></returns>
        public int RecordCount(int ChannelID, int BlogID, int CategoryID, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, string Tag, string Keyword)
        {
            // Commend is fixed at -1 (no filter) and the add and update time ranges stay open, so
            // only PostTime, tag and keyword narrow the search beyond the three IDs.
            return RecordCount(ChannelID, BlogID, CategoryID, -1, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, Tag, Keyword);
        }

        /// <summary>
        /// [功能]返回数据集
        /// </summary>
        /// <param name="ChannelID">（默认-1取全部）</param>
        /// <param name="BlogID">（默认-1取全部）</param>
        /// <param name="CategoryID">（默认-1取全部）</param>
        /// <param name="PostType">（默认空字符串取全部）</param>
        /// <param name="PostState">（默认-1取全部）</param>
        /// <param name="PostStateIn">查询输入的状态和比输入状态的状态（true||false默认true）</param>
        /// <param name="PostDateMix">搜索日志发布时间范围（不含时间段最小DateTime默认DataType.MixDateTimeValue）</param>
        /// <param name="PostDateMax">搜索日志发布时间范围（不含时间段最大DateTime默认DataType.MaxDateTimeValue）</param>
        /// <param name="Tag">搜索博客TAG</param>
        /// <param name="Keyword">搜索博客关键字</param>
        /// <param name="FirstResult">起始行数(基于0)</param>
        /// <param name="MaxResults">最大行数</param>
        /// <returns>DataSet</returns>
        public DataSet LoadDataSet(int ChannelID, int BlogID, int CategoryID, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            // Mirrors the RecordCount overload above, so a count and the page it describes are
            // taken with identical filters.
            return LoadDataSet(ChannelID, BlogID, CategoryID, -1, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, Tag, Keyword, FirstResult, MaxResults);
        }

        /// <summary>
        /// [功能]返回数据总量
        /// </summary>
        /// <param name="ChannelID">（默认-1取全部）</param>
        /// <param name="BlogID">（默认-1取全部）</param>
        /// <param name="CategoryID">（默认-1取全部）</param>
        /// <param name="Commend">（默认-1取全部）</param>
        /// <param name="PostType">（默认空字符串取全部）</param>
        /// <param name="PostState">（默认-1取全部）</param>
        /// <param name="PostStateIn">查询输入的状态和比输入状态的状态（true||false默认true）</param>
        /// <param name="PostDateMix">搜索日志发布时间范围（不含时间段最小DateTime默认DataType.MixDateTimeValue）</param>
        /// <param name="PostDateMax">搜索日志发布时间范围（不含时间段最大DateTime默认DataType.MaxDateTimeValue）</param>
        /// <param name="Tag">搜索博客TAG</param>
        /// <param name="Keyword">搜索博客关键字</param>
        /// <returns></returns>
        public int RecordCount(int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword)
        {
            // IndexKey marks queries that may be answered from the cached ID index: no tag, no
            // keyword and a default PostTime range. The add and update time ranges are not tested
            // here, but GetIDList tests them again before it uses its cache.
            bool IndexKey = false;
            if (string.IsNullOrEmpty(Tag) && string.IsNullOrEmpty(Keyword) && PostDateMix == ConstValue.MixDateTime && PostDateMax == ConstValue.MaxDateTime)
            {
                IndexKey = true;
            }
            // With index caching on, the count is the length of the ID list. Paging is passed as
            // -1, -1 so GetIDList returns the whole list, either from its cache or from an unpaged
            // query when its stricter test fails.
            if (AppSetting.IndexCacheLevel > 1 && IndexKey == true)
            {
                IList IDList = GetIDList(ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, -1, -1);
                return IDList.Count;
            }
            int ResultCount;
            DataSession.Open();
            try
            {
                // NeedOrder is false because ordering does not matter for COUNT(*), and paging is
                // off so every matching row is counted.
                IQuery HQL = this.QueryBuild("SELECT COUNT(*)", false, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, -1, -1);
                // The count query yields a single row; its first value is read and cast to int.
                IEnumerator IE = HQL.Enumerable().GetEnumerator();
                IE.MoveNext();
                ResultCount = (int)IE.Current;
            }
            finally
            {
                // The session is closed in the finally block even when the query or the cast
                // throws; the exception then reaches the caller.
                DataSession.Close();
            }
            return ResultCount;
        }

        /// <summary>
        /// [功能]返回数据集
        /// </summary>
        /// <param name="ChannelID">（默认-1取全部）</param>
        /// <param name="BlogID">（默认-1取全部）</param>
        /// <param name="CategoryID">（默认-1取全部）</param>
        /// <param name="Commend">（默认-1取全部）</param>
        /// <param name="PostType">（默认空字符串取全部）</param>
        /// <param name="PostState">（默认-1取全部）</param>
        /// <param name="PostStateIn">查询输入的状态和比输入状态的状态（true||false默认true）</param>
        /// <param name="PostDateMix">搜索日志发布时间范围（不含时间段最小DateTime默认DataType.MixDateTimeValue）</param>
        /// <param name="PostDateMax">搜索日志发布时间范围（不含时间段最大DateTime默认DataType.MaxDateTimeValue）</param>
        /// <param name="Tag">搜索博客TAG</param>
        /// <param name="Keyword">搜索博客关键字</param>
        /// <param name="FirstResult">起始行数(基于0)</param>
        /// <param name="MaxResults">最大行数</param>
        /// <returns>DataSet</returns>
        public DataSet LoadDataSet(int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            IList ResultList;
            // Above cache level 2, the list is built from an ID index plus cached entities;
            // otherwise a single paged entity query runs.
            if (AppSetting.CacheLevel > 2)
            {
                DataSession.Open();
                // Paging values go in as given. Whether GetIDList honours them depends on its own
                // cache test, which the FullIDList flag below reproduces.
                IList IDList = GetIDList(ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, FirstResult, MaxResults);
                bgArticle ArticleData;
                ArrayList IDArrayList = new ArrayList();
                ArrayList MissingArray = new ArrayList();
                // Negative paging means no limit: start at row 0 and allow up to Int32.MaxValue
                // rows.
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = Int32.MaxValue;
                }
                // Same conditions under which GetIDList ignores paging and returns the full cached
                // list. When true, IDList holds every matching ID rather than one page.
                bool FullIDList = AppSetting.IndexCacheLevel > 1 && string.IsNullOrEmpty(Tag) && string.IsNullOrEmpty(Keyword) && PostDateMix <= ConstValue.MixDateTime && PostDateMax >= ConstValue.MaxDateTime && AddTimeMix <= ConstValue.MixDateTime && AddTimeMax >= ConstValue.MaxDateTime && UpdateTimeMix <= ConstValue.MixDateTime && UpdateTimeMax >= ConstValue.MaxDateTime;
                // A full list, or any list longer than the page size, is indexed absolutely from
                // FirstResult. Example: FirstResult 20 and MaxResults 10 on a 100-entry full list
                // take IDList[20] through IDList[29].
                if (FullIDList || IDList.Count > MaxResults)
                {
                    // IDs are recorded in list order in IDArrayList. Those with no per-article
                    // cache entry are also collected in MissingArray so they can be fetched in one
                    // query.
                    for (int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        ArticleData = ArticleCache.Load((int)IDList[i]);
                        IDArrayList.Add(IDList[i]);
                        if (ArticleData == null)
                        {
                            MissingArray.Add(IDList[i]);
                        }
                    }
                }
                else
                {
                    // Here the database already applied the window, so IDList is the page itself
                    // and i - FirstResult maps back into it. Example: FirstResult 20 with a
                    // 10-entry page runs i from 20 to 29 and reads IDList[0] through IDList[9].
                    for (int i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        ArticleData = ArticleCache.Load((int)IDList[i - FirstResult]);
                        IDArrayList.Add(IDList[i - FirstResult]);
                        if (ArticleData == null)
                        {
                            MissingArray.Add(IDList[i - FirstResult]);
                        }
                    }
                }
                // All cache misses are loaded with one query whose WHERE clause ORs one ID
                // equality per missing entry, instead of one round trip per article.
                if (MissingArray.Count > 0)
                {
                    ICriteria IC = DataSession.CreateCriteria(typeof(bgArticle));
                    Disjunction IDMixOr = new Disjunction();
                    int i;
                    for (i = 0; i < MissingArray.Count; i++)
                    {
                        IDMixOr.Add(Expression.Eq("ID", MissingArray[i]));
                    }
                    IC.Add(IDMixOr);
                    IList PostList = IC.List();
                    // Rows come back in database order, so they are only used to fill the
                    // per-article cache; the ordered result is built afterwards.
                    for (i = 0; i < PostList.Count; i++)
                    {
                        ArticleData = (bgArticle)PostList[i];
                        ArticleCache.Insert(ArticleData);
                    }
                }
                // Each ID is resolved through LoadData in IDArrayList order, which keeps the
                // index's sort order; entries filled just above are now cache hits.
                ResultList = new ArrayList();
                for (int i = 0; i < IDArrayList.Count; i++)
                {
                    ArticleData = LoadData((int)IDArrayList[i]);
                    ResultList.Add(ArticleData);
                }
                DataSession.Close();
            }
            else
            {
                DataSession.Open();
                // Without the ID cache, full entities are queried with ordering and the paging
                // window applied directly in the query.
                IQuery HQL = this.QueryBuild("", true, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, FirstResult, MaxResults);
                ResultList = HQL.List();
                DataSession.Close();
            }
            // Both branches pass an IList of bgArticle to the converter, which turns it into the
            // DataSet returned to callers.
            return NhibernateTools.ConvertDataSet(ResultList, typeof(bgArticle));
        }

        /// <summary>
        /// Returns the ordered IDs that match the filters. When index caching is on and no tag,
        /// keyword or time range narrows the search, it returns the complete cached list for the
        /// filter set, filling the cache on a miss, and ignores FirstResult and MaxResults; callers
        /// must then slice the list, as LoadDataSet does. Otherwise it runs a fresh paged ID query
        /// and caches nothing.
        /// </summary>
        private IList GetIDList(int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            bool IndexKey = false;
            // Uses <= and >= rather than equality, so bounds at or beyond the sentinels also count
            // as unconstrained.
            if (string.IsNullOrEmpty(Tag) && string.IsNullOrEmpty(Keyword) && PostDateMix <= ConstValue.MixDateTime && PostDateMax >= ConstValue.MaxDateTime && AddTimeMix <= ConstValue.MixDateTime && AddTimeMax >= ConstValue.MaxDateTime && UpdateTimeMix <= ConstValue.MixDateTime && UpdateTimeMax >= ConstValue.MaxDateTime)
            {
                IndexKey = true;
            }
            IList IDList;
            if (AppSetting.IndexCacheLevel > 1 && IndexKey == true)
            {
                // The key holds the cache name, every filter that can still vary in this branch,
                // and the current SortOrder and SortAsc. Date bounds, tag and keyword are left out
                // because they are always at their defaults here, and paging is left out because
                // the whole list is cached.
                string CacheKey = AppSetting.CacheName + "_Article_IDList_ChannelID_" + ChannelID + "_BlogID_" + BlogID + "_CategoryID_" + CategoryID + "_Commend_" + Commend + "_PostType_" + PostType + "_PostState_" + PostState + "_PostStateIn_" + PostStateIn + "_SortOrder_" + SortOrder + "_SortAsc_" + SortAsc.ToString();

                // A null from the cache counts as a miss and triggers the query below.
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    IDList = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    // The query on a miss is unpaged (-1, -1), so the whole ordered list is cached
                    // and any page can later be cut from it.
                    DataSession.Open();
                    IQuery HQL = this.QueryBuild("SELECT Article.ID", true, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, -1, -1);
                    IDList = HQL.List();
                    DataSession.Close();
                    // The entry's lifetime is AppSetting.CacheTimeOut seconds, at AboveNormal
                    // priority.
                    Cache<IList>.Insert(CacheKey, IDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.AboveNormal);
                }
            }
            else
            {
                DataSession.Open();
                // On the uncached path, filters and paging go straight into the query, so IDList
                // is only the requested page.
                IQuery HQL = this.QueryBuild("SELECT Article.ID", true, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, FirstResult, MaxResults);
                IDList = HQL.List();
                DataSession.Close();
            }

            return IDList;
        }

        /// <summary>
        /// Builds one HQL query against bgArticle for all three uses in this class: entity lists
        /// (empty Select), ID lists ("SELECT Article.ID") and counts ("SELECT COUNT(*)"). Each
        /// filter is added only when its argument differs from its "all" value. The second half
        /// binds parameters under exactly the same tests, so a WHERE fragment and its named
        /// parameter are always added together.
        /// </summary>
        private IQuery QueryBuild(string Select, bool NeedOrder, int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            HQL hql = new HQL();
            hql.Select = Select;
            // The alias Article is the name the ID select uses in Article.ID.
            hql.From = "FROM Braletro.Blog.Article.Entity.bgArticle as Article";
            if (NeedOrder == true)
            {
                // A caller-set SortOrder replaces the default ordering completely, including the
                // AddTime tiebreaker.
                if (!string.IsNullOrEmpty(SortOrder))
                {
                    hql.OrderExpressionSet(SortOrder, SortAsc);
                }
                else
                {
                    // Default order: when the Commend argument is above 1, articles are ranked by
                    // CommendOrder descending; otherwise by LockTop descending. In both cases
                    // newest AddTime first breaks ties.
                    if(Commend > 1)
                    {
                        hql.OrderExpressionSet("CommendOrder", false);
                    }
                    else {
                        hql.OrderExpressionSet("LockTop", false);
                    }
                    hql.OrderExpressionSet("AddTime", false);
                }
            }
            // -1 is the "all" value for the ID filters; 0 and above filter, so a CategoryID of 0
            // matches articles in category 0.
            if (ChannelID > -1)
            {
                hql.WhereExpressionSet("ChannelID = :ChannelID", "AND");
            }
            if (BlogID > -1)
            {
                hql.WhereExpressionSet("BlogID = :BlogID", "AND");
            }
			// Commend uses the same -1 sentinel; any value from 0 up restricts the result.
			if (Commend > -1)
			{
				hql.WhereExpressionSet("Commend = :Commend", "AND");
			}
            if (CategoryID > -1)
            {
                hql.WhereExpressionSet("CategoryID = :CategoryID", "AND");
            }
            // Only an empty string switches the post type filter off.
            if (PostType != string.Empty)
            {
                hql.WhereExpressionSet("PostType = :PostType", "AND");
            }
            // With PostStateIn true the test is <=, so PostState 3 matches states 1, 2 and 3; with
            // false only state 3 matches.
            if (PostState > -1)
            {
                if (PostStateIn == true)
                {
                    hql.WhereExpressionSet("PostState <= :PostState", "AND");
                }
                else
                {
                    hql.WhereExpressionSet("PostState = :PostState", "AND");
                }
            }
            // A range applies when either bound is narrower than the sentinels, and then both
            // bounds are emitted; the open side is bound to its sentinel further down.
            if (PostDateMix > ConstValue.MixDateTime || PostDateMax < ConstValue.MaxDateTime)
            {
                hql.WhereExpressionSet("PostTime >= :PostDateMix", "AND");
                hql.WhereExpressionSet("PostTime <= :PostDateMax", "AND");
            }
            if (AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
            {
                hql.WhereExpressionSet("AddTime >= :AddTimeMix", "AND");
                hql.WhereExpressionSet("AddTime <= :AddTimeMax", "AND");
            }
            if (UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
            {
                hql.WhereExpressionSet("UpdateTime >= :UpdateTimeMix", "AND");
                hql.WhereExpressionSet("UpdateTime <= :UpdateTimeMax", "AND");
            }
            if (Tag != string.Empty)
            {
                // Both text searches use LIKE, with wildcards added at binding time, so they match
                // anywhere in the Tag or Body column.
                hql.WhereExpressionSet("Tag Like :Tag", "AND");
            }
            if (Keyword != string.Empty)
            {
                hql.WhereExpressionSet("Body Like :Keyword", "AND");
            }
            // The HQL text is parsed by the current data session, so the caller must already have
            // opened it.
            IQuery Query = DataSession.CreateQuery(hql.GetHQL());
            if (ChannelID > -1)
            {
                Query.SetInt32("ChannelID", ChannelID);
            }
            if (BlogID > -1)
            {
                Query.SetInt32("BlogID", BlogID);
            }
			if (Commend > -1)
			{
				Query.SetInt16("Commend", Commend);
			}
            if (CategoryID > -1)
            {
                Query.SetInt32("CategoryID", CategoryID);
            }
            if (PostType != string.Empty)
            {
                Query.SetString("PostType", PostType);
            }
            if (PostState > -1)
            {
                Query.SetInt16("PostState", PostState);
            }
            // Bounds outside the sentinel range are clamped before binding. Example: if
            // PostDateMax is narrowed while PostDateMix lies below MixDateTime, MixDateTime is
            // bound as the lower bound and only the upper bound constrains the query.
            if (PostDateMix > ConstValue.MixDateTime || PostDateMax < ConstValue.MaxDateTime)
            {
                if (PostDateMix < ConstValue.MixDateTime)
                {
                    PostDateMix = ConstValue.MixDateTime;
                }
                if (PostDateMax > ConstValue.MaxDateTime)
                {
                    PostDateMax = ConstValue.MaxDateTime;
                }
                Query.SetDateTime("PostDateMix", PostDateMix);
                Query.SetDateTime("PostDateMax", PostDateMax);
            }
            if (AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
            {
                if (AddTimeMix < ConstValue.MixDateTime)
                {
                    AddTimeMix = ConstValue.MixDateTime;
                }
                if (AddTimeMax > ConstValue.MaxDateTime)
                {
                    AddTimeMax = ConstValue.MaxDateTime;
                }
                Query.SetDateTime("AddTimeMix", AddTimeMix);
                Query.SetDateTime("AddTimeMax", AddTimeMax);
            }
            if (UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
            {
                if (UpdateTimeMix < ConstValue.MixDateTime)
                {
                    UpdateTimeMix = ConstValue.MixDateTime;
                }
                if (UpdateTimeMax > ConstValue.MaxDateTime)
                {
                    UpdateTimeMax = ConstValue.MaxDateTime;
                }
                Query.SetDateTime("UpdateTimeMix", UpdateTimeMix);
                Query.SetDateTime("UpdateTimeMax", UpdateTimeMax);
            }
            if (Tag != string.Empty)
            {
                // Wrapping in % makes the tag a substring match: Tag "net" also matches an article
                // tagged "dotnet".
                Query.SetString("Tag", "%" + Tag + "%");
            }
            if (Keyword != string.Empty)
            {
                Query.SetString("Keyword", "%" + Keyword + "%");
            }
            // Negative paging values leave the query unpaged, which is how GetIDList and
            // RecordCount ask for every row.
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

        #region 业务方法

        /// <summary>
        /// [功能]添加日志
        /// </summary>
        /// <param name="ChannelID">频道编号(不能为空)</param>
        /// <param name="BlogID">博客编号(不能为空)</param>
        /// <param name="CategoryID">分类编号(不能为空)</param>
        /// <param name="Member">新增人员</param>
        /// <param name="LockTop">置顶选项(不能为空默认为0 范围 0-32767)</param>
        /// <param name="PostState">日志状态(不能为空默认为1 范围 1-6)</param>
        /// <param name="CommentStatus">评论状态(不能为空默认为1 范围 1-2)</param>
        /// <param name="PingStatus">是否允许Ping(不能为空默认为1 范围 1-2)</param>
        /// <param name="AutoPing">是否自动从内容中分析Ping目标</param>
        /// <param name="Name">日志名称(字段容许为空值,不含特殊字符,长度小于等于60字符)</param>
        /// <param name="Title">日志标题(不能为空,长度小于等于255字符)</param>
        /// <param name="Tag">TAG标签(长度小于等于255字符)</param>
        /// <param name="PostType">文章类型(不能为空,长度小于等于20字符)</param>
        /// <param name="Password">访问密码(长度小于等于128字符)</param>
        /// <param name="PingTarget">Ping目标地址(长度小于等于2000字符)</param>
        /// <param name="SourceName">文章来源(长度小于等于60字符)</param>
        /// <param name="SourceUrl">来源地址(长度小于等于255字符)</param>
        /// <param name="Body">日志内容(长度小于等于60000字符)</param>
        /// <param name="Excerpt">日志摘要(长度小于等于4000字符)</param>
        /// <param name="ShowExcerpt">是否显示摘要</param>
        /// <param name="IsOriginal">是否原创日志</param>
        /// <param name="PostTime">发表时间(不能为空默认为DateTimeNow 范围DataType.MixDateTimeValue ~ DataType.MaxDateTimeValue)</param>
        /// <param name="MyBlogName">当前博客名称(需要发送Trackback时才需要此项输入可为空 长度小于等于255字符)</param>
        /// <param name="MyBloggerUrl">当前博客地址(需要发送Trackback时才需要此项输入可为空 长度小于等于255字符)</param>
        /// <returns>返回自增编号</returns>
        public int Add(int ChannelID, int BlogID, int CategoryID, pbMember Member, short LockTop, short PostState, short CommentStatus, short PingStatus, bool AutoPing, string Name, string Title, string Tag, string PostType, string Password, string PingTarget, string SourceName, string SourceUrl, string Body, string Excerpt, bool ShowExcerpt, bool IsOriginal, DateTime PostTime, string MyBlogName, string MyBloggerUrl)
        {
            #region 约束验证
            // --支持不完善的TAG处理
            Tag = Tag.Replace("，", ",");
            // --ChannelID--约束验证--
            if (ChannelID < 1 || ChannelID > Int32.MaxValue)
                throw new ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue);
            // --BlogID--约束验证--
            if (BlogID < 1 || BlogID > Int32.MaxValue)
                throw new ParamsError("BlogID", "所属博客ID", 1, Int32.MaxValue);
            // --CategoryID--约束验证--
            if (CategoryID < 0 || CategoryID > Int32.MaxValue)
                throw new ParamsError("CategoryID", "所属分类ID", 0, Int32.MaxValue);
            // --LockTop--约束验证--
            if (LockTop < 0 || LockTop > 32767)
                throw new ParamsError("LockTop", "置顶选项", 0, 32767);
            // --PostState--约束验证--
            if (PostState < 1 || PostState > 6)
                throw new ParamsError("PostState", "日志状态", 1, 6);
            // --CommentStatus--约束验证--
            if (CommentStatus < 1 || CommentStatus > 2)
                throw new ParamsError("CommentStatus", "评论状态", 1, 2);
            // --PingStatus--约束验证--
            if (PingStatus < 1 || PingStatus > 2)
                throw new ParamsError("PingStatus", "是否允许Ping", 1, 2);
            // --Name--约束验证--
            bool HasChange = false;
            // Every SafeFilter call that reports HasChange leads to a ParamsError. A value the
            // filter would alter, given its length limits and rule string, is rejected rather than
            // stored in altered form.
            Name = TextCheck.SafeFilter(Name, string.Empty, 0, 60, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Name", "日志名称", 0, 60, "1111100");
            // --Title--约束验证--
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111000", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Title", "日志标题", 1, 255, "1111000");
            // --Tag--约束验证--
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111100", false, out HasChange);
            // Full-width commas in Tag were turned into ASCII commas at the start of the method,
            // so the Split in the tag section sees a single separator form.
            if (HasChange == true)
                throw new ParamsError("Tag", "Tag标签", 0, 255, "1111100");
            // --PostType--约束验证--
            PostType = TextCheck.SafeFilter(PostType, string.Empty, 1, 20, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("PostType", "文章类型", 1, 20, "1111100");
            // --Password--约束验证--
            Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Password", "访问密码", 0, 128, "1111100");
            // --PingTarget--约束验证--
            PingTarget = TextCheck.SafeFilter(PingTarget, string.Empty, 0, 2000, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("PingTarget", "Ping目标地址", 0, 2000, "1111100");
            // --SourceName--约束验证--
            SourceName = TextCheck.SafeFilter(SourceName, string.Empty, 0, 60, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("SourceName", "文章来源", 0, 60, "1111100");
            // --SourceUrl--约束验证--
            SourceUrl = TextCheck.SafeFilter(SourceUrl, string.Empty, 0, 255, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("SourceUrl", "来源地址", 1, 255, "1111100");
            // --Body--约束验证--
            Body = TextCheck.SafeFilter(Body, string.Empty, 0, 60000, "1000000", false, out HasChange);
            // Body allows up to 60000 characters and uses a different rule string from the other
            // text fields.
            if (HasChange == true)
                throw new ParamsError("Body", "日志内容", 0, 60000, "1000000");
            // --Excerpt--约束验证--
            Excerpt = TextCheck.SafeFilter(Excerpt, string.Empty, 0, 4000, "1111000", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Excerpt", "日志摘要", 0, 4000, "1111000");
            // --PostTime--约束验证--
            PostTime = Caltenix.DataType.Convert.ToDateTime(PostTime, bgArticle.PostTime_MixValue, bgArticle.PostTime_MaxValue, ConstValue.MixDateTime, out HasChange);
            // PostTime must lie between bgArticle.PostTime_MixValue and PostTime_MaxValue; a value
            // the conversion would have changed to fit raises ParamsError.
            if (HasChange == true)
                throw new ParamsError("PostTime", "发表时间", bgArticle.PostTime_MixValue, bgArticle.PostTime_MaxValue);
            // --MyBlogName--约束验证--
            MyBlogName = TextCheck.SafeFilter(MyBlogName, string.Empty, 0, 255, "1111100", false, false, out HasChange);
            // These two values are only used for pinging, as the blog name and the base of the
            // post URL. They are checked with a SafeFilter overload that takes one more flag.
            if (HasChange == true)
                throw new ParamsError("MyBlogName", "当前博客名称", 0, 255, "1111100");
            // --MyBloggerUrl--约束验证--
            MyBloggerUrl = TextCheck.SafeFilter(MyBloggerUrl, string.Empty, 0, 255, "1111100", false, false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("MyBloggerUrl", "当前博客地址", 0, 255, "1111100");
            // Runs before any write: a non-empty short name already used in the same blog aborts
            // the add. Empty names pass because LoadData returns null for them.
            if (LoadData(BlogID, Name) != null)
            {
                throw new Braletro.Common.Exception.Other("缩略名重复,请更换后再试!");
            }
            // Only a non-empty password is hashed, with the algorithm named by the
            // Blog/PasswordEncode setting; an empty password stays empty.
            if (Password != string.Empty)
            {
                Password = Security.HashEncrypt(Password, Config.Get("Blog", "PasswordEncode"));
            }
            #endregion
            #region 标签相关
            // Each tag is offered to the tag business rules under the member's ID. A tag that
            // makes NewTagHandler throw is dropped, and the rest are rejoined. Example: "net，web"
            // becomes "net,web"; if "web" throws, the stored Tag is "net".
            if (Tag != string.Empty)
            {
                Braletro.Public.BusinessRules.Tag TagBR = new Braletro.Public.BusinessRules.Tag();
                string[] TagList = Tag.Split(',');
                Tag = string.Empty;
                foreach (string _Tag in TagList)
                {
                    try
                    {
                        TagBR.NewTagHandler(_Tag,Member.ID, -1, -1);
                        Tag += _Tag + ",";
                    }
                    catch
                    {
                        continue;
                    }
                }
                // Removes the comma left after the last kept tag; if every tag was dropped, Tag
                // ends up empty.
                Tag = Tag.TrimEnd(',');
            }

            #endregion
            #region 自定义语句块
            // Replacement runs after the length checks, so what is stored is the replaced text.
            Title = Text.BadWordReplace(Title);
            Body = Text.BadWordReplace(Body);
            Excerpt = Text.BadWordReplace(Excerpt);
            #endregion
            bgArticle PostData = null;
            try
            {
                PostData = new bgArticle();
                PostData.CategoryID = CategoryID;
                PostData.BlogID = BlogID;
                PostData.ChannelID = ChannelID;
                // New articles start with Commend 1, CommendOrder 0 and all counters at 0; these
                // can later be set through the short Update overload.
                PostData.Commend = 1;
                PostData.CommendOrder = 0;
                PostData.LockTop = LockTop;
                PostData.PostState = PostState;
                PostData.CommentStatus = CommentStatus;
                PostData.PingStatus = PingStatus;
                PostData.ViewCount = 0;
                PostData.CommentCount = 0;
                PostData.TrackbackCount = 0;
                // The author name is the member's display name at posting time; neither Update
                // overload changes it.
                PostData.AuthorName = Member.DisplayName;
                PostData.Name = Name;
                PostData.Title = Title;
                PostData.Tag = Tag;
                PostData.PostType = PostType;
                PostData.Password = Password;
                PostData.SourceName = SourceName;
                PostData.SourceUrl = SourceUrl;
                PostData.Body = Body;
                PostData.Excerpt = Excerpt;
                PostData.ShowExcerpt = ShowExcerpt;
                PostData.IsOriginal = IsOriginal;
                PostData.PostTime = PostTime;
                // AddTime is what the default list order sorts on; both timestamps come from the
                // local clock.
                PostData.AddTime = System.DateTime.Now;
                PostData.UpdateTime = System.DateTime.Now;
            }
            catch (Exception MsgError)
            {
                // Any failure while filling the entity is wrapped in CreateEntity.
                throw new CreateEntity(MsgError);
            }
            // The entity-level Add saves the row, bumps the blog's post count and clears the list
            // caches. The returned entity carries the ID assigned on save, which the ping URL
            // below uses.
            PostData = Add(PostData);

            #region Ping相关
            List<string> PingTargetList = new List<string>();
            // With AutoPing, hyperlinks found in the body become ping targets, followed by the
            // space-separated entries of PingTarget.
            if (AutoPing == true)
            {
                PingTargetList = Text.GetHyperlinkList(Body);
            }
            foreach (string _PingTarget in PingTarget.Split(' '))
            {
                PingTargetList.Add(_PingTarget);
            }
            // The post URL has the form MyBloggerUrl/PostType/yyyy/MM/dd/ID.aspx, with the date
            // parts taken from PostTime. For example, ID 42 of type "post" ends in
            // "/post/<year>/<month>/<day>/42.aspx".
            string PostUrl = MyBloggerUrl.ToString() + "/" + PostType.ToString() + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + PostData.ID.ToString() + ".aspx";
            string PostExcerpt = Excerpt;
            // Without an excerpt, one is cut from the body. A body over 255 characters gives its
            // first 250 plus "..."; otherwise the first half is used. Example: 300 characters give
            // 250, 100 give 50, and an empty body gives just "...".
            if (string.IsNullOrEmpty(PostExcerpt))
            {
                if (Body.Length > 255)
                {
                    PostExcerpt = Body.Substring(0, 250) + "...";
                }
                else
                {
                    PostExcerpt = Body.Substring(0, Body.Length / 2) + "...";
                }
            }
            // One ping is sent per list entry, in list order, after the article is saved; a target
            // listed twice is sent twice.
            Ping PingApi = new Ping();
            foreach (string _PingTarget in PingTargetList)
            {
                PingApi.Send(_PingTarget, Title, PostUrl, MyBlogName, PostExcerpt);
            }
            #endregion

            // Returns the ID of the newly saved row.
            return PostData.ID;
        }


        /// <summary>
        /// [功能]更新日志
        /// </summary>
        /// <param name="ArticleID">日志编号(不能为空)</param>
        /// <param name="CategoryID">分类编号(不能为空)</param>
        /// <param name="ChannelID">频道编号(不能为空)</param>
        /// <param name="Member">更新人员对象</param>
        /// <param name="LockTop">置顶选项(不能为空默认为0 范围 0-32767)</param>
        /// <param name="PostState">日志状态(不能为空默认为1 范围 1-6)</param>
        /// <param name="CommentStatus">评论状态(不能为空默认为1 范围 1-2)</param>
        /// <param name="PingStatus">是否允许Ping(不能为空默认为1 范围 1-2)</param>
        /// <param name="AutoPing">是否自动从内容中分析Ping目标</param>
        /// <param name="Name">日志名称(字段容许为空值,不含特殊字符,长度小于等于60字符)</param>
        /// <param name="Title">日志标题(不能为空,长度小于等于255字符)</param>
        /// <param name="Tag">TAG标签(长度小于等于255字符)</param>
        /// <param name="PostType">文章类型(不能为空,长度小于等于20字符)</param>
        /// <param name="Password">访问密码(长度小于等于128字符)</param>
        /// <param name="PingTarget">Ping目标地址(长度小于等于2000字符)</param>
        /// <param name="SourceName">文章来源(长度小于等于60字符)</param>
        /// <param name="SourceUrl">来源地址(长度小于等于255字符)</param>
        /// <param name="Body">日志内容(长度小于等于60000字符)</param>
        /// <param name="Excerpt">日志摘要(长度小于等于4000字符)</param>
        /// <param name="ShowExcerpt">是否显示摘要</param>
        /// <param name="IsOriginal">是否原创日志</param>
        /// <param name="PostTime">发表时间(不能为空默认为DateTimeNow 范围DataType.MixDateTimeValue ~ DataType.MaxDateTimeValue)</param>
        /// <param name="MyBlogName">当前博客名称(需要发送Trackback时才需要此项输入可为空 长度小于等于255字符)</param>
        /// <param name="MyBloggerUrl">当前博客地址(需要发送Trackback时才需要此项输入可为空 长度小于等于255字符)</param>
        public void Update(int ArticleID, int CategoryID, int ChannelID, pbMember Member, short LockTop, short PostState, short CommentStatus, short PingStatus, bool AutoPing, string Name, string Title, string Tag, string PostType, string Password, string PingTarget, string SourceName, string SourceUrl, string Body, string Excerpt, bool ShowExcerpt, bool IsOriginal, DateTime PostTime, string MyBlogName, string MyBloggerUrl)
        {
            #region 初步验证
            // --支持不完善的TAG处理
            Tag = Tag.Replace("，", ",");
            // HasChange is reused by every filter call below, and each call overwrites it.
            bool HasChange = false;
            // The article must exist before anything else is checked. The loaded entity is changed
            // in place and saved further down.
            bgArticle ArticleData = LoadData(ArticleID);
            if (ArticleData == null)
            {
                throw new DataIsNull("需要编辑的日志");
            }
            // BlogID is not a parameter here: the article stays in its blog, which the short name
            // check below also uses.
            if (ChannelID < 1 || ChannelID > Int32.MaxValue)
                throw new ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue);
            // --CategoryID--约束验证--
            if (CategoryID < 0 || CategoryID > Int32.MaxValue)
                throw new ParamsError("CategoryID", "所属分类ID", 0, Int32.MaxValue);
            // --LockTop--约束验证--
            if (LockTop < 0 || LockTop > 32767)
                throw new ParamsError("LockTop", "置顶选项", 0, 32767);
            // --PostState--约束验证--
            if (PostState < 1 || PostState > 6)
                throw new ParamsError("PostState", "日志状态", 1, 6);
            // --CommentStatus--约束验证--
            if (CommentStatus < 1 || CommentStatus > 2)
                throw new ParamsError("CommentStatus", "评论状态", 1, 2);
            // --PingStatus--约束验证--
            if (PingStatus < 1 || PingStatus > 2)
                throw new ParamsError("PingStatus", "是否允许Ping", 1, 2);
            // --Name--约束验证--
            Name = TextCheck.SafeFilter(Name, string.Empty, 0, 60, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Name", "日志名称", 0, 60, "1111100");
            // --Title--约束验证--
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111000", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Title", "日志标题", 1, 255, "1111000");
            // --Tag--约束验证--
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Tag", "Tag标签", 0, 255, "1111100");
            // --PostType--约束验证--
            PostType = TextCheck.SafeFilter(PostType, string.Empty, 1, 20, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("PostType", "文章类型", 1, 20, "1111100");
            // --Password--约束验证--
            Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Password", "访问密码", 0, 128, "1111100");
            // --PingTarget--约束验证--
            PingTarget = TextCheck.SafeFilter(PingTarget, string.Empty, 0, 2000, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("PingTarget", "Ping目标地址", 0, 2000, "1111100");
            // --SourceName--约束验证--
            SourceName = TextCheck.SafeFilter(SourceName, string.Empty, 0, 60, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("SourceName", "文章来源", 0, 60, "1111100");
            // --SourceUrl--约束验证--
            SourceUrl = TextCheck.SafeFilter(SourceUrl, string.Empty, 0, 255, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("SourceUrl", "来源地址", 1, 255, "1111100");
            // --Body--约束验证--
            Body = TextCheck.SafeFilter(Body, string.Empty, 0, 60000, "1000000", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Body", "日志内容", 0, 60000, "1000000");
            // --Excerpt--约束验证--
            Excerpt = TextCheck.SafeFilter(Excerpt, string.Empty, 0, 4000, "1111000", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("Excerpt", "日志摘要", 0, 4000, "1111000");
            // --PostTime--约束验证--
            PostTime = Caltenix.DataType.Convert.ToDateTime(PostTime, bgArticle.PostTime_MixValue, bgArticle.PostTime_MaxValue, ConstValue.MixDateTime, out HasChange);
            if (HasChange == true)
                throw new ParamsError("PostTime", "发表时间", bgArticle.PostTime_MixValue, bgArticle.PostTime_MaxValue);
            // --MyBlogName--约束验证--
            MyBlogName = TextCheck.SafeFilter(MyBlogName, string.Empty, 0, 255, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("MyBlogName", "当前博客名称", 0, 255, "1111100");
            // --MyBloggerUrl--约束验证--
            MyBloggerUrl = TextCheck.SafeFilter(MyBloggerUrl, string.Empty, 0, 255, "1111100", false, out HasChange);
            if (HasChange == true)
                throw new ParamsError("MyBloggerUrl", "当前博客地址", 0, 255, "1111100");
            #endregion
            #region 自定义语句块
            // Same replacement as in Add, again applied after validation.
            Title = Text.BadWordReplace(Title);
            Body = Text.BadWordReplace(Body);
            Excerpt = Text.BadWordReplace(Excerpt);
            #endregion
            // The short name may stay the same: a match is a conflict only when it belongs to
            // another article.
            bgArticle ArticleData2 = LoadData(ArticleData.BlogID, Name);
            if (ArticleData2 != null && ArticleData2.ID != ArticleData.ID)
            {
                throw new Braletro.Common.Exception.Other("缩略名重复,请更换后再试!");
            }
            // The stored password is already hashed, so a value equal to it is kept as is, and any
            // other non-empty value is hashed. An empty value clears the password.
            if (Password != string.Empty && Password != ArticleData.Password)
            {
                Password = Security.HashEncrypt(Password, Config.Get("Blog", "PasswordEncode"));
            }
            #region 标签相关
            // Tags are reprocessed only when the new list is non-empty and differs from the stored
            // one. An empty value clears the stored tags, and an unchanged value is kept.
            if (Tag != string.Empty && Tag != ArticleData.Tag)
            {
                Braletro.Public.BusinessRules.Tag TagBR = new Braletro.Public.BusinessRules.Tag();
                // Tags already on the article are kept without calling NewTagHandler again; only
                // new ones are registered, and a new one is dropped if that call throws. Example:
                // old "a,b" and new "b,c" call the handler for "c" only.
                string[] OldTagList = ArticleData.Tag.Split(',');
                List<string> ExistsTagList = new List<string>();
                foreach (string _Tag in OldTagList)
                {
                    ExistsTagList.Add(_Tag);
                }
                string[] NewTagList = Tag.Split(',');
                Tag = string.Empty;
                foreach (string _Tag in NewTagList)
                {
                    if (ExistsTagList.IndexOf(_Tag) < 0)
                    {
                        try
                        {
                            TagBR.NewTagHandler(_Tag, Member.ID, -1, -1);
                            Tag += _Tag + ",";
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    else
                    {
                        Tag += _Tag + ",";
                    }
                }
                Tag = Tag.TrimEnd(',');
            }

            #endregion
            #region Ping相关
            // The old body's links must be captured before the entity is overwritten below. They
            // are used at the end to skip targets already present in the previous version.
            List<string> OldPostPingTargetList = new List<string>();
            if (AutoPing == true)
            {
                OldPostPingTargetList = Text.GetHyperlinkList(ArticleData.Body);
            }
            #endregion

            // List caches are cleared here before the change, and again by the entity-level Update
            // after the save.
            CleanIndexCache(ArticleData);
            try
            {
                ArticleData.CategoryID = CategoryID;
                ArticleData.ChannelID = ChannelID;
                ArticleData.LockTop = LockTop;
                ArticleData.PostState = PostState;
                ArticleData.CommentStatus = CommentStatus;
                ArticleData.PingStatus = PingStatus;
                ArticleData.Name = Name;
                ArticleData.Title = Title;
                ArticleData.Tag = Tag;
                ArticleData.PostType = PostType;
                ArticleData.Password = Password;
                ArticleData.SourceName = SourceName;
                ArticleData.SourceUrl = SourceUrl;
                ArticleData.Body = Body;
                ArticleData.Excerpt = Excerpt;
                ArticleData.ShowExcerpt = ShowExcerpt;
                ArticleData.IsOriginal = IsOriginal;
                ArticleData.PostTime = PostTime;
                ArticleData.UpdateTime = System.DateTime.Now;
            }
            catch (Exception MsgError)
            {
                throw new UpdateEntity(MsgError);
            }
            // Persists through the entity-level Update, which also refreshes the per-article
            // cache.
            Update(ArticleData);

            #region Ping相关
            // Same target list and URL scheme as in Add, built from the new body, PostType and
            // PostTime.
            List<string> PingTargetList = new List<string>();
            if (AutoPing == true)
            {
                PingTargetList = Text.GetHyperlinkList(Body);
            }
            foreach (string _PingTarget in PingTarget.Split(' '))
            {
                PingTargetList.Add(_PingTarget);
            }
            string PostUrl = MyBloggerUrl.ToString() + "/" + PostType.ToString() + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + ArticleData.ID.ToString() + ".aspx";
            string PostExcerpt = Excerpt;
            if (string.IsNullOrEmpty(PostExcerpt))
            {
                if (Body.Length > 255)
                {
                    PostExcerpt = Body.Substring(0, 250) + "...";
                }
                else
                {
                    PostExcerpt = Body.Substring(0, Body.Length / 2) + "...";
                }
            }
            Ping PingApi = new Ping();
            foreach (string _PingTarget in PingTargetList)
            {
                // Only targets absent from the old body's links are pinged. With AutoPing false
                // the old list is empty, so every target is pinged again.
                if (OldPostPingTargetList.IndexOf(_PingTarget) < 0)
                {
                    PingApi.Send(_PingTarget, Title, PostUrl, MyBlogName, PostExcerpt);
                }
            }
            #endregion
        }

        /// <summary>
        /// [功能]更新日志
        /// </summary>
        /// <param name="ArticleID">日志编号(不能为空)</param>
        /// <param name="Commend">是否推荐(不能为空 范围 0-32767)</param>
        /// <param name="CommendOrder">推荐排序(不能为空 范围 0-32767)</param>
        /// <param name="LockTop">置顶选项(不能为空 范围 0-32767)</param>
        /// <param name="PostState">日志状态(不能为空 范围 1-6)</param>
        /// <param name="ViewCount">浏览数量(不能为空 范围大于等于0)</param>
        /// <param name="CommentCount">评论数量(不能为空 范围大于等于0)</param>
        /// <param name="TrackbackCount">Trackback数量(不能为空 范围大于等于0)</param>
        public void Update(int ArticleID, short Commend, short CommendOrder, short LockTop, short PostState, int ViewCount, int CommentCount, int TrackbackCount)
        {
            // Updates only the ranking, state and counter fields; the article must exist.
            bgArticle ArticleData = LoadData(ArticleID);
            if (ArticleData == null)
            {
                throw new DataIsNull("需要编辑的日志");
            }
            // --Commend--约束验证--
            if (Commend < 0 || Commend > 32767)
                throw new ParamsError("Commend", "是否推荐", 0, 32767);
            // --CommendOrder--约束验证--
            if (CommendOrder < 0 || CommendOrder > 32767)
                throw new ParamsError("CommendOrder", "推荐排序", 0, 32767);
            // --LockTop--约束验证--
            if (LockTop < 0 || LockTop > 32767)
                throw new ParamsError("LockTop", "置顶选项", 0, 32767);
            // --PostState--约束验证--
            if (PostState < 1 || PostState > 6)
                throw new ParamsError("PostState", "日志状态", 1, 6);
            // --ViewCount--约束验证--
            if (ViewCount < 0 || ViewCount > Int32.MaxValue)
                throw new ParamsError("ViewCount", "浏览数量", 0, Int32.MaxValue);
            // --CommentCount--约束验证--
            if (CommentCount < 0 || CommentCount > Int32.MaxValue)
                throw new ParamsError("CommentCount", "评论数量", 0, Int32.MaxValue);
            // --TrackbackCount--约束验证--
            if (TrackbackCount < 0 || TrackbackCount > Int32.MaxValue)
                throw new ParamsError("TrackbackCount", "Trackback数量", 0, Int32.MaxValue);
            // Caches are cleared first; the entity-level Update clears them again after writing
            // and refreshes the per-article entry.
            CleanIndexCache(ArticleData);
            try
            {
                // Values replace the stored ones outright; the counters are set, not incremented.
                ArticleData.Commend = Commend;
                ArticleData.CommendOrder = CommendOrder;
                ArticleData.LockTop = LockTop;
                ArticleData.PostState = PostState;
                ArticleData.ViewCount = ViewCount;
                ArticleData.CommentCount = CommentCount;
                ArticleData.TrackbackCount = TrackbackCount;
                ArticleData.UpdateTime = System.DateTime.Now;
            }
            catch (Exception MsgError)
            {
                throw new UpdateEntity(MsgError);
            }
            // Persists through the entity-level Update, as the full overload does.
            Update(ArticleData);
        }


        /// <summary>
        /// [功能]删除日志(评论将一并删除)
        /// </summary>
        /// <param name="ArticleID">日志编号(不能为空)</param>
        public void Delete(int ArticleID)
        {
            // Resolving the ID first makes a missing article raise DataIsNull before the
            // entity-level Delete is reached.
            bgArticle ArticleData = LoadData(ArticleID);
            if (ArticleData == null)
            {
                throw new DataIsNull("需要删除的日志");
            }
            Delete(ArticleData);
        }

        /// <summary>
        /// [功能]增加日志浏览数(同一IP不重复计数)
        /// </summary>
        /// <param name="ArticleID">日志编号(不能为空)</param>
        /// <param name="IPAddress">操作者IP地址(不能为空)</param>
        public void UpdateViewCount(int ArticleID, string IPAddress)
        {
            // A missing article is ignored without error.
            bgArticle ArticleData = LoadData(ArticleID);
            if (ArticleData == null)
            {
                return;
            }
            IPOnline IpApi = new IPOnline();
            // A view is counted only when IPOnline.Check returns false for this address, this
            // article ID and the "Braletro.Blog.Post" key.
            if (!IpApi.Check(IPAddress, "Braletro.Blog.Post", ArticleID))
            {
                ArticleData.ViewCount++;
                // The increment is written to the database only when the count reaches a multiple
                // of AppSetting.CountSave. Example: with CountSave 10, going from 9 to 10 saves,
                // while 11 through 19 live only on the loaded object until 20.
                if (ArticleData.ViewCount % AppSetting.CountSave == 0)
                {
                    this.Update(ArticleData);
                }
            }
        }

        #endregion

        #region 原始方法

        /// <summary>
        /// [功能]新增一个日志
        /// </summary>
        /// <param name="ArticleData">参数实体</param>    
        /// <returns>保存后的实体</returns>
        public bgArticle Add(bgArticle ArticleData)
        {
            try
            {
                // Save and Flush run in one session, so the insert is written and the new ID is
                // set on the entity before the blog is touched.
                DataSession.Open();
                DataSession.Save(ArticleData);
                DataSession.Flush();
                // The owning blog's PostCount is incremented and saved through the blog business
                // rules, after its index cache is cleared.
                Braletro.Blog.BusinessRules.Blog BlogBR = new Braletro.Blog.BusinessRules.Blog();
                bgBlog BlogData = BlogBR.LoadData(ArticleData.BlogID);
                BlogBR.CleanIndexCache(BlogData);
                if (BlogData != null)
                {
                    BlogData.PostCount++;
                    BlogBR.Update(BlogData);
                }
            }
            catch (Exception MsgError)
            {
                // Any failure, including one from the blog update, surfaces as InsertData; the
                // session is closed either way.
                throw new InsertData(MsgError);
            }
            finally
            {
                DataSession.Close();
            }
            // Runs only after a successful insert. The article is not put into the per-article
            // cache here, so the first LoadData fills it.
            CleanIndexCache(ArticleData);
            return ArticleData;
        }

        /// <summary>
        /// [功能]执行日志的修改
        /// </summary>
        /// <param name="ArticleData">参数实体</param>
        public void Update(bgArticle ArticleData)
        {
            try
            {
                DataSession.Open();
                // Reattaches an entity loaded earlier in another session and flushes its current
                // state; callers change the loaded object first and then call this.
                DataSession.Update(ArticleData);
                DataSession.Flush();
            }
            catch (Exception MsgError)
            {
                throw new UpdateData(MsgError);
            }
            finally
            {
                DataSession.Close();
            }
            // Caches are refreshed only after the write succeeds. On failure UpdateData is thrown
            // and both caches keep their old entries.
            ArticleCache.Update(ArticleData);
            CleanIndexCache(ArticleData);
        }

        /// <summary>
        /// [功能]删除日志
        /// </summary>
        /// <param name="ArticleData">参数实体</param> 
        public void Delete(bgArticle ArticleData)
        {
            try
            {
                DataSession.Open();

                // Counts the article's comments, with the arguments shown, so the blog's
                // CommentCount can be reduced by the same amount.
                Braletro.Public.BusinessRules.Comment CommentBR = new Comment();
                int CommentCount = CommentBR.RecordCount("Braletro.Blog.Article", ArticleData.BlogID, ArticleData.ID, 2, "");
                Braletro.Blog.BusinessRules.Blog BlogBR = new Braletro.Blog.BusinessRules.Blog();
                bgBlog BlogData = BlogBR.LoadData(ArticleData.BlogID);
                // The blog counters are adjusted and saved before the comments and the article are
                // removed.
                BlogData.PostCount--;
                BlogData.CommentCount -= CommentCount;
                BlogBR.Update(BlogData);
                // Table and column names are read from the pbComment mapping, so the raw SQL
                // follows the mapping instead of hard-coded names.
                string TableName = Nht.GetTableName(typeof(Braletro.Public.Entity.pbComment));
                string ParentID = Nht.GetColumnName(typeof(Braletro.Public.Entity.pbComment), "ParentID");
                // A single SQL DELETE removes every comment whose ParentID equals this article's
                // ID; UniqueResult is the call that executes it.
                IQuery Delete = DataSession.CreateSQLQuery("DELETE FROM " + TableName + " WHERE " + ParentID + " = :PostID", "bgComment", typeof(bgBlog));
                Delete.SetInt32("PostID", ArticleData.ID);
                Delete.UniqueResult();
                // The article row is deleted after its comments, and both deletes are flushed
                // together.
                DataSession.Delete(ArticleData);

                DataSession.Flush();
            }
            catch (Exception MsgError)
            {
                throw new DeleteData(MsgError);
            }
            finally
            {
                DataSession.Close();
            }
            // The article's cache entry and all list caches are dropped only after the delete
            // succeeds.
            ArticleCache.Delete(ArticleData.ID);
            Cache<ArrayList>.Clear();
        }

        /// <summary>
        /// [功能]清除索引级缓存
        /// </summary>
        /// <param name="ArticleData">参数实体</param>
        public void CleanIndexCache(bgArticle ArticleData)
        {
            // Clears every Cache<ArrayList> entry whatever article is passed, so any change
            // invalidates all cached list indexes, not only those of that article's blog.
            Cache<ArrayList>.Clear();
        }

        #endregion
    }
}
