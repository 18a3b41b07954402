/*
 * Handles blog articles: loading one article by ID or by blog and short name, counting and paging
 * filtered lists, and creating, editing, deleting and view-counting articles. Single articles are
 * read through Cache.Article before the NHibernate DataSession is opened. The count, ID-list and
 * uncached page queries are all built by QueryBuild. When AppSetting.IndexCacheLevel is above 1
 * and no text or date filter applies, GetIDList keeps the full ordered ID list in Cache<IList>,
 * and counts and pages are taken from it. The public SortOrder and SortAsc fields steer both the
 * HQL ordering and that cache key, so they must be set before a list call. Writes go through the
 * DB region's Add, Update and Delete, which persist the entity, refresh or drop the cached article
 * and clear the index cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using NHibernate;
using NHibernate.Criterion;

using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Helper.Trackback;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Exception = Braletro.Common.Exception;

namespace Braletro.Article.BusinessRules
{
    /// <summary>
    /// Business rules for the bgArticle entity. The BaseClass members used here are DataSession,
    /// Cache and Nht. An instance carries sort state between calls, so one instance should not be
    /// shared by callers that want different orderings.
    /// </summary>
    public class Article : BaseClass
    {
        /// <summary>
        /// Ascending flag for the column in SortOrder. It is read only when SortOrder is non-empty,
        /// but it is always part of the ID-list cache key, so each value keeps its own cached list.
        /// </summary>
        public bool SortAsc = false;
        /// <summary>
        /// Optional sort column passed straight to the HQL order clause. When null or empty,
        /// QueryBuild falls back to its built-in CommendOrder/LockTop plus AddTime ordering. A null
        /// value adds nothing to the cache key string, and neither does an empty one, so both share
        /// one cache entry.
        /// </summary>
        public string SortOrder;

        /// <summary>
        /// 读取数据(ID)
        /// </summary>
        /// <param name="PostID">文章帖子ID</param>
        /// <returns>文章Article实体</returns>
        public Entity.bgArticle LoadData(int PostID)
        {
            // IDs below 1 are refused before any cache or database access, so 0 and negative IDs
            // always yield null.
            if (PostID < 1) { return null; }

            // Cache hit returns at once, so the database is read only on a miss.
            Entity.bgArticle ArticleData = Cache.Article.Load(PostID);

            if (ArticleData != null) { return ArticleData; }

            // The session is opened only for the single Get and closed straight after it, so the
            // entity returned is detached from any session.
            DataSession.Open();

            // Get returns null when no row has this key; the as-cast also turns an object of
            // another type into null.
            object TempObj = DataSession.Get(typeof(Entity.bgArticle), PostID);
            ArticleData = (TempObj as Entity.bgArticle);

            DataSession.Close();

            // Both a missing row and an entity whose ID differs from the one asked for are treated
            // as not found and are never cached.
            if (ArticleData == null || ArticleData.ID != PostID)
            {
                return null;
            }

            // Only a confirmed match is put into the cache; later calls for the same ID are then
            // served from there.
            Cache.Article.Insert(ArticleData);

            return ArticleData;
        }

        /// <summary>
        /// 读取数据(缩略名)
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="Name">缩略名</param>
        /// <returns>文章Article实体</returns>
        public Entity.bgArticle LoadData(int BlogID, string Name)
        {
            // An empty short name returns null without a lookup. Add relies on this, so articles
            // with an empty Name never count as duplicates of each other.
            if (Name == string.Empty) { return null; }

            // Cache.Article is keyed here by blog and short name as well as by ID, so this lookup
            // can skip the query.
            Entity.bgArticle ArticleData = Cache.Article.Load(BlogID, Name);

            if (ArticleData != null) { return ArticleData; }

            DataSession.Open();

            ICriteria Criteria = DataSession.CreateCriteria(typeof(Entity.bgArticle));

            // A conjunction ANDs both conditions, so the name must match within this blog only;
            // the same name in another blog is not found.
            Conjunction Where = new Conjunction();

            Where.Add(Expression.Eq("BlogID", BlogID));
            Where.Add(Expression.Eq("Name", Name));

            Criteria.Add(Where);

            // At most one row is fetched, because the first match is all the caller uses.
            Criteria.SetMaxResults(1);

            IList Result = Criteria.List();

            DataSession.Close();

            // With no row, ArticleData is still the null from the cache miss, so null is returned.
            // Misses are not cached, so each lookup of an absent name reaches the database.
            if (Result.Count > 0)
            {
                ArticleData = (Entity.bgArticle)Result[0];
                Cache.Article.Insert(ArticleData);
            }

            return ArticleData;
        }

        /// <summary>
        /// 获取所有文章的数量
        /// </summary>
        /// <returns></returns>
        public int RecordCount()
        {
            // Every filter is switched off: -1 disables the ID, Commend and PostState filters in
            // QueryBuild, empty strings disable PostType, Tag and Keyword, and each Mix/Max date
            // pair leaves its range unbounded. PostStateIn has no effect while PostState is -1.
            return RecordCount(-1, -1, -1, -1, string.Empty, -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, string.Empty);
        }
        /// <summary>
        /// 获取每页所需的数据
        /// </summary>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">每页大小</param>
        /// <returns></returns>
        public DataSet LoadDataSet(int FirstResult, int MaxResults)
        {
            // Same all-off filter set as the plain RecordCount, with only the paging passed
            // through, so the page lines up with that count.
            return LoadDataSet(-1, -1, -1, -1, string.Empty, -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, string.Empty, FirstResult, MaxResults);
        }


        /// <summary>
        /// 获取满足给定条件的文章数量
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <returns></returns>
        public int RecordCount(int ChannelID, int BlogID, int CategoryID)
        {
            // Only the channel, blog and category filters apply; pass -1 for any of them to leave
            // it out.
            return RecordCount(ChannelID, BlogID, CategoryID, -1, string.Empty, -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, string.Empty);
        }
        /// <summary>
        /// 获取每页所需的数据
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">每页大小</param>
        /// <returns></returns>
        public DataSet LoadDataSet(int ChannelID, int BlogID, int CategoryID, int FirstResult, int MaxResults)
        {
            // Paged counterpart of the three-ID count; it uses the same defaults, so page and
            // total agree.
            return LoadDataSet(ChannelID, BlogID, CategoryID, -1, string.Empty, -1, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, string.Empty, string.Empty, FirstResult, MaxResults);
        }


        /// <summary>
        /// 获取满足给定条件的文章数量
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="PostStateIn">PostState条件为小于等于</param>
        /// <param name="PostDateMix">发表时间下限</param>
        /// <param name="PostDateMax">发表时间上限</param>
        /// <param name="Tag">Tag(包含式查询)</param>
        /// <param name="Keyword">关键字(包含式查询)</param>
        /// <returns></returns>
        public int RecordCount(int ChannelID, int BlogID, int CategoryID, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, string Tag, string Keyword)
        {
            // Commend is fixed at -1 (no filter) and the add and update time ranges are left
            // unbounded.
            return RecordCount(ChannelID, BlogID, CategoryID, -1, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, Tag, Keyword);
        }
        /// <summary>
        /// 获取每页所需的数据
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="PostStateIn">PostState条件为小于等于</param>
        /// <param name="PostDateMix">发表时间下限</param>
        /// <param name="PostDateMax">发表时间上限</param>
        /// <param name="Tag">Tag(包含式查询)</param>
        /// <param name="Keyword">关键字(包含式查询)</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">每页大小</param>
        /// <returns></returns>
        public DataSet LoadDataSet(int ChannelID, int BlogID, int CategoryID, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            // Paged counterpart of the overload above, with the same fixed Commend and time-range
            // defaults.
            return LoadDataSet(ChannelID, BlogID, CategoryID, -1, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, Tag, Keyword, FirstResult, MaxResults);
        }


        /// <summary>
        /// 获取满足给定条件的文章数量
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="Commend">推荐选项</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="PostStateIn">PostState条件为小于等于</param>
        /// <param name="PostDateMix">发表时间下限</param>
        /// <param name="PostDateMax">发表时间上限</param>
        /// <param name="AddTimeMix">添加时间下限</param>
        /// <param name="AddTimeMax">添加时间上限</param>
        /// <param name="UpdateTimeMix">更新时间下限</param>
        /// <param name="UpdateTimeMax">更新时间上限</param>
        /// <param name="Tag">Tag(包含式查询)</param>
        /// <param name="Keyword">关键字(包含式查询)</param>
        /// <returns></returns>
        public int RecordCount(int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword)
        {
            // Reject is not checked in the listing methods: Tag and Keyword are used in whatever
            // form SafeFilter returns, with no exception raised.
            bool Reject = false;
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1000000", true, false, out Reject);
            Keyword = TextCheck.SafeFilter(Keyword, string.Empty, 0, 255, "1000000", true, false, out Reject);

            #region Exception
            bool SkipIndexCache = false;
            // This test looks only at Tag, Keyword and the post-time range. If just the add or
            // update range is narrowed, GetIDList is still called; it detects that itself, runs an
            // unpaged ID query without caching, and the list length is still the right count.
            if (!string.IsNullOrEmpty(Tag) || !string.IsNullOrEmpty(Keyword) || PostDateMix != ConstValue.MixDateTime || PostDateMax != ConstValue.MaxDateTime)
            {
                SkipIndexCache = true;
            }

            if (AppSetting.IndexCacheLevel > 1 && !SkipIndexCache)
            {
                // Paging is turned off with -1, -1 so the whole matching ID list comes back and
                // its length is the total.
                IList IDList = GetIDList(ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, -1, -1);
                return IDList.Count;
            }
            #endregion
            else
            {
                DataSession.Open();

                // NeedOrder is false because ordering has no effect on a count, and -1, -1 means
                // no paging on the single-row result.
                NHibernate.IQuery Query = QueryBuild("SELECT COUNT(*)", false, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, -1, -1);
                // The aggregate comes back as one row, so the first item of the enumeration is the
                // count and MoveNext is called once to reach it.
                IEnumerator EnumItem = Query.Enumerable().GetEnumerator();
                EnumItem.MoveNext();
                int execOutput = (int)EnumItem.Current;

                // The session stays open until the value has been read from the enumerator.
                DataSession.Close();

                return execOutput;
            }
        }
        /// <summary>
        /// 获取每页所需的数据
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="Commend">推荐选项</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="PostStateIn">PostState条件为小于等于</param>
        /// <param name="PostDateMix">发表时间下限</param>
        /// <param name="PostDateMax">发表时间上限</param>
        /// <param name="AddTimeMix">添加时间下限</param>
        /// <param name="AddTimeMax">添加时间上限</param>
        /// <param name="UpdateTimeMix">更新时间下限</param>
        /// <param name="UpdateTimeMax">更新时间上限</param>
        /// <param name="Tag">Tag(包含式查询)</param>
        /// <param name="Keyword">关键字(包含式查询)</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">每页大小</param>
        /// <returns></returns>
        public DataSet LoadDataSet(int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            // The same filtering as in RecordCount is applied, so a page and its count see
            // identical Tag and Keyword values.
            bool Reject = false;
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1000000", true, false, out Reject);
            Keyword = TextCheck.SafeFilter(Keyword, string.Empty, 0, 255, "1000000", true, false, out Reject);

            IList PostIdList, ExecOutput;
            Entity.bgArticle bgArticle;
            ArrayList IdListSpan, MissingIdList;

            #region 一级缓存
            // With CacheLevel above 2, pages are built from IDs and then filled from
            // Cache.Article, so only uncached articles are read in full from the database. At
            // lower levels one entity query returns the page directly.
            if (AppSetting.CacheLevel > 2)
            {
                #region 获取符合条件的文章ID
                DataSession.Open();

                // Depending on the index-cache test in GetIDList, this list is either the full
                // ordered ID list, ignoring the paging, or only the IDs of the requested page.
                PostIdList = GetIDList(ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, FirstResult, MaxResults);

                IdListSpan = new ArrayList();
                MissingIdList = new ArrayList();

                // The -1 conventions are normalised only after GetIDList has used them, so they
                // can serve as plain bounds for the loops below.
                if (FirstResult < 0) { FirstResult = 0; }
                if (MaxResults < 0) { MaxResults = int.MaxValue; }
                #endregion

                #region 一次性处理每页大小的ID列表到数据
                // This repeats GetIDList's cache condition. When it holds, PostIdList is the full
                // ordered list and the page must be cut from it.
                bool IsFullList = AppSetting.IndexCacheLevel > 1 && string.IsNullOrEmpty(Tag) && string.IsNullOrEmpty(Keyword) && PostDateMix <= ConstValue.MixDateTime && PostDateMax >= ConstValue.MaxDateTime && AddTimeMix <= ConstValue.MixDateTime && AddTimeMax >= ConstValue.MaxDateTime && UpdateTimeMix <= ConstValue.MixDateTime && UpdateTimeMax >= ConstValue.MaxDateTime;
                // Example with FirstResult 20 and MaxResults 10: from a full list of 45 IDs the
                // first loop reads indexes 20 to 29. From an already paged list of 10 IDs the
                // second loop runs j from 20 to 29 and reads indexes 0 to 9. A list holding more
                // IDs than a page is also treated as full.
                if (IsFullList || PostIdList.Count > MaxResults)
                {
                    // The loop stops at whichever comes first, the end of the list or the end of
                    // the page, so a final partial page is simply shorter.
                    for (int j = FirstResult; (j < PostIdList.Count && j < (FirstResult + MaxResults)); j++)
                    {
                        // The cache lookup only decides which IDs must be fetched; the page itself
                        // is assembled later from IdListSpan.
                        bgArticle = Cache.Article.Load((int)PostIdList[j]);

                        IdListSpan.Add(PostIdList[j]);

                        if (bgArticle == null)
                        {
                            MissingIdList.Add(PostIdList[j]);
                        }
                    }
                }
                else
                {
                    // Here j still counts absolute positions but the list holds only this page, so
                    // FirstResult is subtracted when indexing. For a 4-ID final page starting at
                    // 20, j runs from 20 to 23 and reads indexes 0 to 3.
                    for (int j = FirstResult; (j < FirstResult + PostIdList.Count && j < (FirstResult + MaxResults)); j++)
                    {
                        bgArticle = Cache.Article.Load((int)PostIdList[j - FirstResult]);

                        IdListSpan.Add(PostIdList[j - FirstResult]);

                        if (bgArticle == null)
                        {
                            MissingIdList.Add(PostIdList[j - FirstResult]);
                        }
                    }
                }


                // All cache misses on the page are fetched in one query instead of one Get per
                // article.
                if (MissingIdList.Count > 0)
                {
                    ICriteria Criteria = DataSession.CreateCriteria(typeof(Entity.bgArticle));
                    // A disjunction ORs one ID equality per missing article, giving a single WHERE
                    // clause of ID = x OR ID = y and so on.
                    Disjunction Where = new Disjunction();
                    for (int idIndex = 0; idIndex < MissingIdList.Count; idIndex++)
                    {
                        Where.Add(Expression.Eq("ID", MissingIdList[idIndex]));
                    }
                    Criteria.Add(Where);
                    // The order of this result does not matter: it is only used to fill the cache,
                    // and the page order comes from IdListSpan.
                    ExecOutput = Criteria.List();

                    // After this loop, the LoadData calls below find these articles in the cache.
                    for (int idIndex = 0; idIndex < ExecOutput.Count; idIndex++)
                    {
                        bgArticle = (Entity.bgArticle)ExecOutput[idIndex];
                        Cache.Article.Insert(bgArticle);
                    }
                }
                #endregion

                #region 按ID列表获取数据
                // The page is assembled in IdListSpan order, which keeps the ordering of the ID
                // query.
                ExecOutput = new ArrayList();

                for (int i = 0; i < IdListSpan.Count; i++)
                {
                    // LoadData returns the cached entity, or falls back to a single Get. If an ID
                    // from a cached list no longer exists, null is added in its place.
                    bgArticle = LoadData((int)IdListSpan[i]);
                    ExecOutput.Add(bgArticle);
                }
                // The session opened for the ID phase is closed only after every article of the
                // page has been loaded.
                DataSession.Close();
                #endregion
            }
            #endregion
            #region 无缓存处理
            else
            {
                DataSession.Open();
                #region 构建查询

                #region 执行查询
                // Empty Select with ordering and paging selects whole bgArticle entities for
                // exactly the requested page.
                NHibernate.IQuery Query = QueryBuild(string.Empty, true, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, FirstResult, MaxResults);
                ExecOutput = Query.List();

                DataSession.Close();
                #endregion
                #endregion
            }
            #endregion

            // Both branches end with an IList of bgArticle entities, which is turned into a
            // DataSet shaped after the entity type.
            return NhibernateTools.ConvertDataSet(ExecOutput, typeof(Entity.bgArticle));
        }


        /// <summary>
        /// 获取满足给定条件的文章ID列表
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="Commend">推荐选项</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="PostStateIn">PostState条件为小于等于</param>
        /// <param name="PostDateMix">发表时间下限</param>
        /// <param name="PostDateMax">发表时间上限</param>
        /// <param name="AddTimeMix">添加时间下限</param>
        /// <param name="AddTimeMax">添加时间上限</param>
        /// <param name="UpdateTimeMix">更新时间下限</param>
        /// <param name="UpdateTimeMax">更新时间上限</param>
        /// <param name="Tag">Tag(包含式查询)</param>
        /// <param name="Keyword">关键字(包含式查询)</param>
        /// <param name="FirstResult">起始位置（可以传递-1</param>
        /// <param name="MaxResults">每页大小（可以传递-1</param>
        /// <returns></returns>
        private IList GetIDList(int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            // Any Tag, Keyword or narrowed date range skips the index cache, because those values
            // are not part of the cache key. A cached list from another Tag or date range would
            // otherwise be returned.
            bool SkipIndexCache = false;
            if (!string.IsNullOrEmpty(Tag) || !string.IsNullOrEmpty(Keyword) || PostDateMix > ConstValue.MixDateTime || PostDateMax < ConstValue.MaxDateTime || AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime || UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
            {
                SkipIndexCache = true;
            }

            #region 执行查询-一级缓存
            if (AppSetting.IndexCacheLevel > 1 && !SkipIndexCache)
            {
                // The key holds every filter that can still vary, plus the sort state. Example
                // with ChannelID 3, PostState 2, the other IDs -1, empty PostType, PostStateIn
                // true, null SortOrder and SortAsc false: CacheName +
                // "_Article_IDList_ChannelID_3_BlogID_-1_CategoryID_-1_Commend_-1_PostType__PostState_2_PostStateIn_True_SortOrder__SortAsc_False".
                string CacheKey = AppSetting.CacheName + "_Article_IDList_ChannelID_" + ChannelID + "_BlogID_" + BlogID + "_CategoryID_" + CategoryID + "_Commend_" + Commend + "_PostType_" + PostType + "_PostState_" + PostState + "_PostStateIn_" + PostStateIn + "_SortOrder_" + SortOrder + "_SortAsc_" + SortAsc;

                IList IDList;

                // A cached list is returned whole, so callers get every matching ID regardless of
                // the paging they asked for.
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    IDList = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    DataSession.Open();
                    // The list is built without paging (-1, -1) so that one cached list can serve
                    // every page and the total count.
                    NHibernate.IQuery Query = QueryBuild("SELECT Article.ID", true, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, -1, -1);
                    IDList = Query.List();
                    DataSession.Close();

                    // The entry lives for AppSetting.CacheTimeOut seconds with NotRemovable
                    // priority. It is therefore dropped by timeout or by an explicit clear, and
                    // writes in this class call CleanIndexCache for that purpose.
                    Cache<IList>.Insert(CacheKey, IDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
                return IDList;
            }
            #endregion
            #region 执行查询-无缓存
            else
            {
                DataSession.Open();
                // Without the index cache, paging is pushed into the query, so only the page's IDs
                // are returned.
                NHibernate.IQuery Query = QueryBuild("SELECT Article.ID", true, ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, FirstResult, MaxResults);
                IList ExecOutput = Query.List();
                DataSession.Close();

                return ExecOutput;
            }
            #endregion
        }

        /// <summary>
        /// 构建一个具体的HQL
        /// </summary>
        /// <param name="Select">Select子句</param>
        /// <param name="NeedOrder">是否需要排序</param>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="Commend">推荐选项</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="PostStateIn">PostState条件为小于等于</param>
        /// <param name="PostDateMix">发表时间下限</param>
        /// <param name="PostDateMax">发表时间上限</param>
        /// <param name="AddTimeMix">添加时间下限</param>
        /// <param name="AddTimeMax">添加时间上限</param>
        /// <param name="UpdateTimeMix">更新时间下限</param>
        /// <param name="UpdateTimeMax">更新时间上限</param>
        /// <param name="Tag">Tag(包含式查询)</param>
        /// <param name="Keyword">关键字(包含式查询)</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">每页大小</param>
        /// <returns></returns>
        private NHibernate.IQuery QueryBuild(string Select, bool NeedOrder, int ChannelID, int BlogID, int CategoryID, short Commend, string PostType, short PostState, bool PostStateIn, DateTime PostDateMix, DateTime PostDateMax, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Tag, string Keyword, int FirstResult, int MaxResults)
        {
            // The HQL helper collects the select, from, where and order parts, and GetHQL joins
            // them into the final statement.
            Braletro.Common.DataAccess.HQL hql = new Braletro.Common.DataAccess.HQL();

            // An empty Select yields a plain FROM query returning whole entities; "SELECT
            // COUNT(*)" and "SELECT Article.ID" reuse the same filters for counts and ID lists.
            hql.Select = Select;
            hql.From = "FROM Braletro.Article.Entity.bgArticle as Article";

            #region 检查是否需要排序

            // Ordering is added only on request, so count queries carry no ORDER BY.
            if (NeedOrder)
            {
                // A caller-supplied SortOrder replaces the whole default ordering and uses SortAsc
                // as its direction.
                if (!string.IsNullOrEmpty(SortOrder))
                {
                    hql.OrderExpressionSet(SortOrder, SortAsc);
                }
                else
                {
                    // When filtering for a Commend value above 1, articles are ordered by
                    // CommendOrder; otherwise by LockTop. Either key is used with the ascending
                    // flag off.
                    if (Commend > 1)
                    {
                        hql.OrderExpressionSet("CommendOrder", false);
                    }
                    else
                    {
                        hql.OrderExpressionSet("LockTop", false);
                    }
                    // AddTime, ascending flag off, is the secondary key under the default
                    // ordering.
                    hql.OrderExpressionSet("AddTime", false);
                }
            }
            #endregion

            #region 检查ChannelID是否合法
            // Each integer filter is active from 0 upward, so 0 is a real value to match and only
            // -1 or below means any.
            if (ChannelID > -1)
            {
                hql.WhereExpressionSet("ChannelID = :ChannelID", "AND");
            }
            #endregion

            #region 检查BlogID是否合法
            if (BlogID > -1)
            {
                hql.WhereExpressionSet("BlogID = :BlogID", "AND");
            }
            #endregion

            #region 检查Commend是否合法
            // Commend uses the same -1 convention; Add stores new articles with Commend 1.
            if (Commend > -1)
            {
                hql.WhereExpressionSet("Commend = :Commend", "AND");
            }
            #endregion

            #region 检查CategoryID是否合法
            if (CategoryID > -1)
            {
                hql.WhereExpressionSet("CategoryID = :CategoryID", "AND");
            }
            #endregion

            #region 检查PostType是否合法
            // An empty PostType disables the type filter.
            if (PostType != string.Empty)
            {
                hql.WhereExpressionSet("PostType = :PostType", "AND");
            }
            #endregion

            #region 检查PostState是否合法
            // PostStateIn switches between an upper bound and exact matching. For example,
            // PostState 3 with PostStateIn true matches states 1 to 3, while false matches only 3.
            if (PostState > -1)
            {
                if (PostStateIn)
                {
                    hql.WhereExpressionSet("PostState <= :PostState", "AND");
                }
                else
                {
                    hql.WhereExpressionSet("PostState = :PostState", "AND");
                }
            }
            #endregion


            #region 检查PostTime是否合法
            // If either bound is narrowed, both bounds go into the query; the one left at its
            // default is then bound as the ConstValue limit.
            if (PostDateMix > ConstValue.MixDateTime || PostDateMax < ConstValue.MaxDateTime)
            {
                hql.WhereExpressionSet("PostTime >= :PostDateMix", "AND");
                hql.WhereExpressionSet("PostTime <= :PostDateMax", "AND");
            }
            #endregion

            #region 检查AddTime是否合法
            if (AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
            {
                hql.WhereExpressionSet("AddTime >= :AddTimeMix", "AND");
                hql.WhereExpressionSet("AddTime <= :AddTimeMax", "AND");
            }
            #endregion

            #region 检查UpdateTime是否合法
            if (UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
            {
                hql.WhereExpressionSet("UpdateTime >= :UpdateTimeMix", "AND");
                hql.WhereExpressionSet("UpdateTime <= :UpdateTimeMax", "AND");
            }
            #endregion

            #region 检查Tag是否合法
            // Tag and Keyword are matched with LIKE, and their values are wrapped in % further
            // down, so they match anywhere in the field.
            if (Tag != string.Empty)
            {
                hql.WhereExpressionSet("Tag Like :Tag", "AND");
            }
            #endregion

            #region 检查Keyword是否合法
            if (Keyword != string.Empty)
            {
                // The keyword is searched in the Body column only; the title is not searched.
                hql.WhereExpressionSet("Body Like :Keyword", "AND");
            }
            #endregion

            // Each condition tested above must be tested identically below, so that every named
            // parameter in the HQL gets a value and no value is bound to a parameter that is
            // absent.
            IQuery Query = DataSession.CreateQuery(hql.GetHQL());


            #region 赋值ChannelID
            // Binding repeats the conditions of the where section in the same form, so any new
            // filter needs a matching change in both places.
            if (ChannelID > -1)
            {
                Query.SetInt32("ChannelID", ChannelID);
            }
            #endregion

            #region 赋值BlogID
            if (BlogID > -1)
            {
                Query.SetInt32("BlogID", BlogID);
            }
            #endregion

            #region 赋值Commend
            if (Commend > -1)
            {
                Query.SetInt16("Commend", Commend);
            }
            #endregion

            #region 赋值CategoryID
            if (CategoryID > -1)
            {
                Query.SetInt32("CategoryID", CategoryID);
            }
            #endregion

            #region 赋值PostType
            if (PostType != string.Empty)
            {
                Query.SetString("PostType", PostType);
            }
            #endregion

            #region 赋值PostState
            if (PostState > -1)
            {
                Query.SetInt16("PostState", PostState);
            }
            #endregion

            #region 赋值PostTime
            if (PostDateMix > ConstValue.MixDateTime || PostDateMax < ConstValue.MaxDateTime)
            {
                // Bounds lying outside the ConstValue range are pulled back to its limits before
                // binding.
                if (PostDateMix < ConstValue.MixDateTime) { PostDateMix = ConstValue.MixDateTime; }
                if (PostDateMax > ConstValue.MaxDateTime) { PostDateMax = ConstValue.MaxDateTime; }

                Query.SetDateTime("PostDateMix", PostDateMix);
                Query.SetDateTime("PostDateMax", PostDateMax);
            }
            #endregion

            #region 赋值AddTime
            if (AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
            {
                if (AddTimeMix < ConstValue.MixDateTime) { AddTimeMix = ConstValue.MixDateTime; }
                if (AddTimeMax > ConstValue.MaxDateTime) { AddTimeMax = ConstValue.MaxDateTime; }

                Query.SetDateTime("AddTimeMix", AddTimeMix);
                Query.SetDateTime("AddTimeMax", AddTimeMax);
            }
            #endregion

            #region 赋值UpdateTime
            if (UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
            {
                if (UpdateTimeMix < ConstValue.MixDateTime) { UpdateTimeMix = ConstValue.MixDateTime; }
                if (UpdateTimeMax > ConstValue.MaxDateTime) { UpdateTimeMax = ConstValue.MaxDateTime; }

                Query.SetDateTime("UpdateTimeMix", UpdateTimeMix);
                Query.SetDateTime("UpdateTimeMax", UpdateTimeMax);
            }
            #endregion

            #region 赋值Tag
            if (Tag != string.Empty)
            {
                // Wrapping in % makes this a substring match: Tag "net" matches a stored
                // "asp.net,c#". Any % or _ already in the value keeps its LIKE meaning.
                Query.SetString("Tag", "%" + Tag + "%");
            }
            #endregion

            #region 赋值Keyword
            if (Keyword != string.Empty)
            {
                Query.SetString("Keyword", "%" + Keyword + "%");
            }
            #endregion


            #region 赋值FirstResult
            // Paging is applied only for values of 0 or more, so -1 leaves the result unpaged.
            if (FirstResult > -1)
            {
                Query.SetFirstResult(FirstResult);
            }
            #endregion

            #region 赋值MaxResults
            // MaxResults of 0 is passed on as 0; only negative values mean no limit.
            if (MaxResults > -1)
            {
                Query.SetMaxResults(MaxResults);
            }
            #endregion

            return Query;
        }

        /// <summary>
        /// 创建一篇日志,成功后返回新日志的ID
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="Member">发表人(ID,DisplayName,IP可用)</param>
        /// <param name="LockTop">置顶选项</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="CommentStatus">评论状态</param>
        /// <param name="PingStatus">Ping状态</param>
        /// <param name="AutoPing">是否自动Ping自信文中超链接</param>
        /// <param name="Name">文章缩略名</param>
        /// <param name="Title">文章标题</param>
        /// <param name="Tag">Tag(用逗号分隔)</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="Password">获取密码</param>
        /// <param name="PingTarget">Ping目标地址(用空格分隔)</param>
        /// <param name="SourceName">文章来源</param>
        /// <param name="SourceUrl">来源地址</param>
        /// <param name="Body">文章正文</param>
        /// <param name="Excerpt">文章摘要</param>
        /// <param name="ShowExcerpt">是否使用摘要</param>
        /// <param name="IsOriginal">是否原创</param>
        /// <param name="PostTime">发表时间</param>
        /// <param name="MyBlogName">当前博客名称</param>
        /// <param name="MyBloggerUrl">当前博客地址</param>
        /// <returns>发表的日志ID</returns>
        public int Add(int ChannelID, int BlogID, int CategoryID, pbMember Member, short LockTop, short PostState, short CommentStatus, short PingStatus, bool AutoPing, string Name, string Title, string Tag, string PostType, string Password, string PingTarget, string SourceName, string SourceUrl, string Body, string Excerpt, bool ShowExcerpt, bool IsOriginal, DateTime PostTime, string MyBlogName, string MyBloggerUrl)
        {
            bool Reject = false;
            // Full-width commas are turned into ASCII commas, so tag lists typed either way split
            // the same.
            Tag = Tag.Replace("，", ",");

            #region 验证参数
            // Channel and blog IDs must be at least 1, while CategoryID may be 0. The int.MaxValue
            // upper checks can never be exceeded by an int.
            if (ChannelID < 1 || ChannelID > int.MaxValue)
            {
                throw new Exception.ParamsError("ChannelID", "所属频道ID", 1, int.MaxValue);
            }

            if (BlogID < 1 || BlogID > int.MaxValue)
            {
                throw new Exception.ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
            }

            if (CategoryID < 0 || CategoryID > int.MaxValue)
            {
                throw new Exception.ParamsError("CategoryID", "所属分类ID", 0, int.MaxValue);
            }

            if (LockTop < 0 || LockTop > short.MaxValue)
            {
                throw new Exception.ParamsError("LockTop", "置顶选项", 0, short.MaxValue);
            }

            // PostState must lie in 1 to 6, and CommentStatus and PingStatus in 1 to 2; anything
            // else throws ParamsError naming the field and its range.
            if (PostState < 1 || PostState > 6)
            {
                throw new Exception.ParamsError("PostState", "日志状态", 1, 6);
            }

            if (CommentStatus < 1 || CommentStatus > 2)
            {
                throw new Exception.ParamsError("CommentStatus", "评论状态", 1, 2);
            }

            if (PingStatus < 1 || PingStatus > 2)
            {
                throw new Exception.ParamsError("PingStatus", "是否允许Ping", 1, 2);
            }

            // Each text field goes through SafeFilter with a minimum and maximum length and a mode
            // string. Its result replaces the input, and a rejected value throws ParamsError with
            // the same limits.
            Name = TextCheck.SafeFilter(Name, string.Empty, 0, 60, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Name", "日志名称", 0, 60, "1111110");
            }

            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Title", "日志标题", 1, 255, "1111000");
            }

            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Tag", "Tag标签", 0, 255, "1111110");
            }

            PostType = TextCheck.SafeFilter(PostType, string.Empty, 1, 20, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("PostType", "文章类型", 1, 20, "1111110");
            }

            Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Password", "访问密码", 0, 128, "1111110");
            }

            PingTarget = TextCheck.SafeFilter(PingTarget, string.Empty, 0, 2000, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("PingTarget", "Ping目标地址", 0, 2000, "1111110");
            }

            SourceName = TextCheck.SafeFilter(SourceName, string.Empty, 0, 60, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("SourceName", "文章来源", 0, 60, "1111110");
            }

            SourceUrl = TextCheck.SafeFilter(SourceUrl, string.Empty, 0, 255, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("SourceUrl", "来源地址", 1, 255, "1111110");
            }

            // Body allows up to 60000 characters and Excerpt up to 4000, both with the same mode
            // string as Title.
            Body = TextCheck.SafeFilter(Body, string.Empty, 0, 60000, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Body", "日志内容", 0, 60000, "1111000");
            }

            Excerpt = TextCheck.SafeFilter(Excerpt, string.Empty, 0, 4000, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Excerpt", "日志摘要", 0, 4000, "1111000");
            }

            // PostTime must lie within the entity's PostTime_MixValue and PostTime_MaxValue;
            // outside that range Reject is set and ParamsError is thrown.
            PostTime = Caltenix.DataType.Convert.ToDateTime(PostTime, Entity.bgArticle.PostTime_MixValue, Entity.bgArticle.PostTime_MaxValue, ConstValue.MixDateTime, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("PostTime", "发表时间", Entity.bgArticle.PostTime_MixValue, Entity.bgArticle.PostTime_MaxValue);
            }

            // MyBlogName and MyBloggerUrl only feed the ping message and URL; they are not stored
            // on the article.
            MyBlogName = TextCheck.SafeFilter(MyBlogName, string.Empty, 0, 255, "1111110", false, false, out Reject); ;
            if (Reject)
            {
                throw new Exception.ParamsError("MyBlogName", "当前博客名称", 0, 255, "1111110");
            }

            MyBloggerUrl = TextCheck.SafeFilter(MyBloggerUrl, string.Empty, 0, 255, "1111110", false, false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("MyBloggerUrl", "当前博客地址", 0, 255, "1111110");
            }
            #endregion


            // The short name must be unique within the blog. Because LoadData returns null for an
            // empty name, articles with no short name are never reported as duplicates.
            if (LoadData(BlogID, Name) != null)
            {
                throw new Exception.Other("缩略名重复,请更换后再试!");
            }

            // An empty password stays empty; any other value is stored only as its hash under the
            // "PasswordEncode" config setting.
            if (Password != string.Empty)
            {
                Password = Security.HashEncrypt(Password, Braletro.Common.Config.Get("PasswordEncode"));
            }

            #region 处理Tag
            if (Tag != string.Empty)
            {
                Tag Btag = new Tag();

                // Each comma-separated tag is passed to NewTagHandler and re-appended only if that
                // call does not throw. For example, "a,b,c" where b throws becomes "a,c".
                string[] TagListMy = Tag.Split(',');
                Tag = string.Empty;

                foreach (string TagItem in TagListMy)
                {
                    // Exceptions from the tag handler are swallowed, so a rejected tag drops out
                    // of the list and does not stop the article from being created.
                    try
                    {
                        Btag.NewTagHandler(TagItem, Member.ID, -1, -1);
                        Tag += TagItem + ",";
                    }
                    catch
                    {
                    }
                }

                // This removes the trailing comma left by the append loop.
                Tag = Tag.TrimEnd(',');
            }
            #endregion

            // Bad-word replacement runs after length validation, so a stored value may differ in
            // length from the one that was checked.
            Title = Text.BadWordReplace(Title);
            Body = Text.BadWordReplace(Body);
            Excerpt = Text.BadWordReplace(Excerpt);

            #region 创建新的实体数据
            Entity.bgArticle PostData;

            // Setting the properties is wrapped so that any setter exception comes back as
            // CreateEntity.
            try
            {
                PostData = new Entity.bgArticle();
                PostData.CategoryID = CategoryID;
                PostData.BlogID = BlogID;
                PostData.ChannelID = ChannelID;
                // New articles start with Commend 1, CommendOrder 0 and all counters at 0; the
                // three-field Update changes these later.
                PostData.Commend = 1;
                PostData.CommendOrder = 0;
                PostData.LockTop = LockTop;
                PostData.PostState = PostState;
                PostData.CommentStatus = CommentStatus;
                PostData.PingStatus = PingStatus;
                PostData.ViewCount = 0;
                PostData.CommentCount = 0;
                PostData.TrackbackCount = 0;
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
                // AddTime and UpdateTime both take the server clock at creation; the caller's
                // PostTime is stored separately.
                PostData.AddTime = DateTime.Now;
                PostData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new Exception.CreateEntity(e);
            }
            #endregion
            // The entity overload saves the article, raises the blog's post count and clears the
            // index cache; the returned entity carries the new ID used below.
            PostData = Add(PostData);

            List<string> Targets = new List<string>();

            // With AutoPing, every hyperlink found in the body becomes a ping target.
            if (AutoPing)
            {
                Targets = Text.GetHyperlinkList(Body);
            }

            // Manually listed targets are space-separated and appended after the body links.
            string[] PingTargetList = PingTarget.Split(' ');
            foreach (string item in PingTargetList)
            {
                Targets.Add(item);
            }

            // The ping URL is built as MyBloggerUrl/PostType/yyyy/MM/dd/ID.aspx from the post time
            // and the new ID, for example {MyBloggerUrl}/{PostType}/yyyy/MM/dd/42.aspx for article
            // 42.
            string WebUrl = MyBloggerUrl + "/" + PostType + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + PostData.ID + ".aspx";

            // A missing excerpt is synthesised only for the ping message; the article has already
            // been saved, so the stored Excerpt stays empty.
            if (string.IsNullOrEmpty(Excerpt))
            {
                if (Body.Length > 255)
                {
                    Excerpt = Body.Substring(0, 250) + "...";
                }
                else
                {
                    // A body over 255 characters gives its first 250 plus "..." (253 characters).
                    // A 100-character body gives its first 50 plus "...", and an empty body gives
                    // just "...".
                    Excerpt = Body.Substring(0, Body.Length / 2) + "...";
                }
            }

            Ping PingBlog = new Ping();
            // Each target is pinged in turn, in list order; a target listed twice is pinged twice.
            foreach (string item in Targets)
            {
                PingBlog.Send(item, Title, WebUrl, MyBlogName, Excerpt);
            }

            // The ID is assigned by the save inside the entity Add.
            return PostData.ID;
        }


        /// <summary>
        /// 编辑某篇日志,成功后修改本类实体属性(日志ID和其他属性不可修改)
        /// </summary>
        /// <param name="ArticleID">要编辑的日志ID</param>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="CategoryID">分类ID</param>
        /// <param name="Member">发表人(ID,DisplayName,IP可用)</param>
        /// <param name="LockTop">置顶选项</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="CommentStatus">评论状态</param>
        /// <param name="PingStatus">Ping状态</param>
        /// <param name="AutoPing">是否自动Ping自信文中超链接</param>
        /// <param name="Name">文章缩略名</param>
        /// <param name="Title">文章标题</param>
        /// <param name="Tag">Tag(用逗号分隔)</param>
        /// <param name="PostType">文章类型</param>
        /// <param name="Password">获取密码</param>
        /// <param name="PingTarget">Ping目标地址(用空格分隔)</param>
        /// <param name="SourceName">文章来源</param>
        /// <param name="SourceUrl">来源地址</param>
        /// <param name="Body">文章正文</param>
        /// <param name="Excerpt">文章摘要</param>
        /// <param name="ShowExcerpt">是否使用摘要</param>
        /// <param name="IsOriginal">是否原创</param>
        /// <param name="PostTime">发表时间</param>
        /// <param name="MyBlogName">当前博客名称</param>
        /// <param name="MyBloggerUrl">当前博客地址</param>
        public void Update(int ArticleID, int CategoryID, int ChannelID, pbMember Member, short LockTop, short PostState, short CommentStatus, short PingStatus, bool AutoPing, string Name, string Title, string Tag, string PostType, string Password, string PingTarget, string SourceName, string SourceUrl, string Body, string Excerpt, bool ShowExcerpt, bool IsOriginal, DateTime PostTime, string MyBlogName, string MyBloggerUrl)
        {
            bool Reject = false;
            // The parameter order here is ArticleID, CategoryID, ChannelID, which differs from
            // Add, and BlogID cannot be changed. Full-width commas are normalised as in Add.
            Tag = Tag.Replace("，", ",");

            short PostStateOriginal;

            #region 载入数据
            // The article must exist before anything is validated; a missing ID throws DataIsNull.
            Entity.bgArticle PostData = LoadData(ArticleID);
            if (PostData == null)
            {
                throw new Exception.DataIsNull("需要编辑的日志");
            }
            else
            {
                PostStateOriginal = PostData.PostState;
            }
            #endregion

            #region 验证参数
            // Validation matches Add except that no BlogID is taken, since an article stays in its
            // blog.
            if (ChannelID < 1 || ChannelID > int.MaxValue)
            {
                throw new Exception.ParamsError("ChannelID", "所属频道ID", 1, int.MaxValue);
            }

            if (CategoryID < 0 || CategoryID > int.MaxValue)
            {
                throw new Exception.ParamsError("CategoryID", "所属分类ID", 0, int.MaxValue);
            }

            if (LockTop < 0 || LockTop > short.MaxValue)
            {
                throw new Exception.ParamsError("LockTop", "置顶选项", 0, short.MaxValue);
            }

            if (PostState < 1 || PostState > 6)
            {
                throw new Exception.ParamsError("PostState", "日志状态", 1, 6);
            }

            if (CommentStatus < 1 || CommentStatus > 2)
            {
                throw new Exception.ParamsError("CommentStatus", "评论状态", 1, 2);
            }

            if (PingStatus < 1 || PingStatus > 2)
            {
                throw new Exception.ParamsError("PingStatus", "是否允许Ping", 1, 2);
            }

            // The same SafeFilter limits and mode strings as in Add apply to every text field.
            Name = TextCheck.SafeFilter(Name, string.Empty, 0, 60, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Name", "日志名称", 0, 60, "1111110");
            }

            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Title", "日志标题", 1, 255, "1111000");
            }

            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Tag", "Tag标签", 0, 255, "1111110");
            }

            PostType = TextCheck.SafeFilter(PostType, string.Empty, 1, 20, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("PostType", "文章类型", 1, 20, "1111110");
            }

            Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Password", "访问密码", 0, 128, "1111110");
            }

            PingTarget = TextCheck.SafeFilter(PingTarget, string.Empty, 0, 2000, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("PingTarget", "Ping目标地址", 0, 2000, "1111110");
            }

            SourceName = TextCheck.SafeFilter(SourceName, string.Empty, 0, 60, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("SourceName", "文章来源", 0, 60, "1111110");
            }

            SourceUrl = TextCheck.SafeFilter(SourceUrl, string.Empty, 0, 255, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("SourceUrl", "来源地址", 1, 255, "1111110");
            }

            Body = TextCheck.SafeFilter(Body, string.Empty, 0, 60000, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Body", "日志内容", 0, 60000, "1111000");
            }

            Excerpt = TextCheck.SafeFilter(Excerpt, string.Empty, 0, 4000, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("Excerpt", "日志摘要", 0, 4000, "1111000");
            }

            PostTime = Caltenix.DataType.Convert.ToDateTime(PostTime, Entity.bgArticle.PostTime_MixValue, Entity.bgArticle.PostTime_MaxValue, ConstValue.MixDateTime, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("PostTime", "发表时间", Entity.bgArticle.PostTime_MixValue, Entity.bgArticle.PostTime_MaxValue);
            }

            MyBlogName = TextCheck.SafeFilter(MyBlogName, string.Empty, 0, 255, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("MyBlogName", "当前博客名称", 0, 255, "1111110");
            }

            MyBloggerUrl = TextCheck.SafeFilter(MyBloggerUrl, string.Empty, 0, 255, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Exception.ParamsError("MyBloggerUrl", "当前博客地址", 0, 255, "1111110");
            }
            #endregion

            // Bad words are replaced before the ping excerpt is derived, so pings carry the
            // replaced text.
            Title = Text.BadWordReplace(Title);
            Body = Text.BadWordReplace(Body);
            Excerpt = Text.BadWordReplace(Excerpt);

            // The duplicate test is run in the article's own blog; finding this same article under
            // the name is allowed, so keeping the name unchanged passes.
            Entity.bgArticle PostDataPreLoad = LoadData(PostData.BlogID, Name);

            if (PostDataPreLoad != null)
            {
                if (PostDataPreLoad.ID != PostData.ID)
                {
                    throw new Exception.Other("缩略名重复,请更换后再试!");
                }
            }

            #region 设置密码
            // The password is re-hashed only when it differs from the stored value. Passing back
            // the stored hash keeps it unchanged, while an empty value clears it.
            if (Password != string.Empty && Password != PostData.Password)
            {
                Password = Security.HashEncrypt(Password, Braletro.Common.Config.Get("PasswordEncode"));
            }
            #endregion

            #region 处理Tag
            // Tags are reprocessed only when the list changed; an unchanged or empty list is
            // stored as given.
            if (Tag != string.Empty && Tag != PostData.Tag)
            {
                Tag BTag = new Tag();

                // The stored tags are collected so that tags already on the article are kept
                // without calling the handler again.
                string[] TagList = PostData.Tag.Split(',');
                List<string> TagListLoaded = new List<string>();

                foreach (string TagItem in TagList)
                {
                    TagListLoaded.Add(TagItem);
                }

                string[] TagListMy = Tag.Split(',');
                Tag = string.Empty;

                foreach (string TagItem in TagListMy)
                {
                    // Only tags new to this article go through NewTagHandler, and a new tag whose
                    // handler throws is dropped. For example, stored "a,b" and new "b,c" keep b
                    // directly and pass c to the handler.
                    if (TagListLoaded.IndexOf(TagItem) < 0)
                    {
                        try
                        {
                            BTag.NewTagHandler(TagItem, Member.ID, -1, -1);
                            Tag += TagItem + ",";
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // An existing tag is kept as is, in the position it has in the new list.
                        Tag += TagItem + ",";
                    }
                }

                Tag = Tag.TrimEnd(',');
            }
            #endregion



            //开启自动Ping时获取编辑前文中的链接
            List<string> TargetsOriginal = new List<string>();
            // The links of the old body are captured before it is overwritten, so that only links
            // added by this edit are pinged.
            if (AutoPing)
            {
                TargetsOriginal = Text.GetHyperlinkList(PostData.Body);
            }

            // The index cache is cleared before the fields change; Update(PostData) below clears
            // it again after the write.
            CleanIndexCache(PostData);


            #region 编辑实体数据
            // Property changes are wrapped so that setter failures come back as UpdateEntity;
            // AddTime and the counters are left untouched.
            try
            {
                PostData.CategoryID = CategoryID;
                PostData.ChannelID = ChannelID;
                PostData.LockTop = LockTop;
                PostData.PostState = PostState;
                PostData.CommentStatus = CommentStatus;
                PostData.PingStatus = PingStatus;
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
                // UpdateTime takes the server clock on every edit, while PostTime keeps the
                // caller's value.
                PostData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new Exception.UpdateEntity(e);
            }
            #endregion
            // The entity overload writes the changes, refreshes Cache.Article and clears the index
            // cache.
            Update(PostData);


            List<string> Targets = new List<string>();

            if (AutoPing)
            {
                Targets = Text.GetHyperlinkList(Body);
            }

            // Manual targets are appended after the body links. They are pinged unless they also
            // appear among the old body's links, which stay empty when AutoPing is off.
            string[] PingTargetList = PingTarget.Split(' ');
            foreach (string item in PingTargetList)
            {
                Targets.Add(item);
            }

            // The URL format matches Add, so an edit that changes PostType or PostTime pings a
            // different URL.
            string WebUrl = MyBloggerUrl + "/" + PostType + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + PostData.ID + ".aspx";

            // As in Add, the synthesised excerpt is used only in the ping and is not saved.
            if (string.IsNullOrEmpty(Excerpt))
            {
                if (Body.Length > 255)
                {
                    Excerpt = Body.Substring(0, 250) + "...";
                }
                else
                {
                    Excerpt = Body.Substring(0, Body.Length / 2) + "...";
                }
            }


            Ping PingBlog = new Ping();
            foreach (string item in Targets)
            {
                // Targets that were already linked from the old body are skipped; only new links
                // and manual targets that were not among them are pinged.
                if (TargetsOriginal.IndexOf(item) < 0)
                {
                    PingBlog.Send(item, Title, WebUrl, MyBlogName, Excerpt);
                }
            }

        }


        /// <summary>
        /// 编辑某篇日志的统计字段(仅供评论和Ping调用)
        /// </summary>
        /// <param name="ArticleID">日志ID</param>
        /// <param name="Commend">推荐选项</param>
        /// <param name="CommendOrder">推荐排序</param>
        /// <param name="LockTop">置顶选项</param>
        /// <param name="PostState">日志状态</param>
        /// <param name="ViewCount">浏览数量</param>
        /// <param name="CommentCount">评论数量</param>
        /// <param name="TrackbackCount">TB数量</param>
        public void Update(int ArticleID, short Commend, short CommendOrder, short LockTop, short PostState, int ViewCount, int CommentCount, int TrackbackCount)
        {
            #region 验证参数
            // The article is loaded first, so a missing ID throws DataIsNull before any range
            // check.
            Entity.bgArticle PostData = LoadData(ArticleID);
            if (PostData == null)
            {
                throw new Exception.DataIsNull("需要编辑的日志");
            }

            // Commend, CommendOrder and LockTop accept any non-negative short; the int.MaxValue
            // and short.MaxValue upper checks can never be exceeded by their types.
            if (Commend < 0 || Commend > short.MaxValue)
            {
                throw new Exception.ParamsError("Commend", "是否推荐", 0, short.MaxValue);
            }

            if (CommendOrder < 0 || CommendOrder > short.MaxValue)
            {
                throw new Exception.ParamsError("CommendOrder", "推荐排序", 0, short.MaxValue);
            }

            if (LockTop < 0 || LockTop > short.MaxValue)
            {
                throw new Exception.ParamsError("LockTop", "置顶选项", 0, short.MaxValue);
            }

            if (PostState < 1 || PostState > 6)
            {
                throw new Exception.ParamsError("PostState", "日志状态", 1, 6);
            }

            if (ViewCount < 0 || ViewCount > int.MaxValue)
            {
                throw new Exception.ParamsError("ViewCount", "浏览数量", 0, int.MaxValue);
            }

            if (CommentCount < 0 || CommentCount > int.MaxValue)
            {
                throw new Exception.ParamsError("CommentCount", "评论数量", 0, int.MaxValue);
            }

            if (TrackbackCount < 0 || TrackbackCount > int.MaxValue)
            {
                throw new Exception.ParamsError("TrackbackCount", "Trackback数量", 0, int.MaxValue);
            }
            #endregion

            // The index cache is cleared up front because Commend, CommendOrder, LockTop and
            // PostState all affect filtering or ordering of the cached ID lists.
            CleanIndexCache(PostData);

            #region 编辑实体数据
            try
            {
                PostData.Commend = Commend;
                PostData.CommendOrder = CommendOrder;
                PostData.LockTop = LockTop;
                PostData.PostState = PostState;
                PostData.ViewCount = ViewCount;
                PostData.CommentCount = CommentCount;
                PostData.TrackbackCount = TrackbackCount;
                // Every counter passed in overwrites the stored one; callers pass the full new
                // values, not increments.
                PostData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new Exception.UpdateEntity(e);
            }
            #endregion
            // The entity overload persists the change and refreshes the cached article.
            Update(PostData);
        }

        /// <summary>
        /// 删除某篇日志
        /// </summary>
        /// <param name="ArticleID">要删除的日志ID</param>
        public void Delete(int ArticleID)
        {
            // A missing article throws DataIsNull instead of silently doing nothing, unlike
            // UpdateViewCount.
            Entity.bgArticle PostData = LoadData(ArticleID);
            if (PostData == null)
            {
                throw new Exception.DataIsNull("需要删除的日志");
            }
            // The entity overload also removes the article's comments and adjusts the blog's
            // counts.
            Delete(PostData);
        }

        /// <summary>
        /// 浏览一篇日志,成功后修改该篇日志的阅读量.不存在时静默处理.成功后修改PV为最新值.
        /// </summary>
        /// <param name="ArticleID">要浏览的日志ID</param>
        /// <param name="IPAddress">浏览者IP地址</param>
        public void UpdateViewCount(int ArticleID, string IPAddress)
        {
            // Unlike the edit methods, a missing article is ignored without an error.
            Entity.bgArticle PostData = LoadData(ArticleID);
            if (PostData == null)
            {
                return;
            }

            //检查该IP地址是否已经浏览本篇日志
            IPOnline BIPOnline = new IPOnline();
            // A true result from IPOnline for this address and article ID returns early, so the
            // view is not counted.
            if (BIPOnline.Check(IPAddress, "Braletro.Blog.Post", ArticleID))
            {
                return;
            }

            // The count is raised on the loaded entity, but written to the database only on the
            // check below.
            PostData.ViewCount = PostData.ViewCount + 1;
            // The count is saved only at multiples of AppSetting.CountSave; with a setting of 10,
            // views 1 to 9 are not written and view 10 is. The setting must be non-zero, as the
            // modulo would otherwise throw.
            if (PostData.ViewCount % AppSetting.CountSave == 0)
            {
                Update(PostData);
            }
        }


        #region DB

        /// <summary>
        /// 文章添加
        /// </summary>
        /// <param name="ArticleData">文章数据</param>
        /// <returns>带ID信息实体</returns>
        public Entity.bgArticle Add(Entity.bgArticle ArticleData)
        {
            // Saving, flushing and the blog counter update share one open session, and any failure
            // among them is rethrown as InsertData.
            try
            {
                DataSession.Open();

                DataSession.Save(ArticleData);
                // The flush writes the insert straight away, so the new row and its ID exist
                // before the blog counter is changed.
                DataSession.Flush();


                // The owning blog's index cache is cleared before its post count is changed.
                Blog.BusinessRules.Blog BBlog = new Blog.BusinessRules.Blog();
                bgBlog BlogData = BBlog.LoadData(ArticleData.BlogID);
                BBlog.CleanIndexCache(BlogData);

                //添加文章时，将博客文章数+1

                if (BlogData != null)
                {
                    // The blog's post count goes up by one per added article, and only when the
                    // blog record exists.
                    BlogData.PostCount = BlogData.PostCount + 1;
                    BBlog.Update(BlogData);
                }
            }
            catch (System.Exception e)
            {
                // The original exception is wrapped, so callers see InsertData for any failure in
                // this block.
                throw new Exception.InsertData(e);
            }
            finally
            {
                // The session is closed in finally, so it is released on success and on failure.
                DataSession.Close();
            }
            // Index cache clearing runs only after a successful save, since a failure has already
            // been rethrown.
            CleanIndexCache(ArticleData);

            return ArticleData;
        }
        /// <summary>
        /// 更新文章
        /// </summary>
        /// <param name="ArticleData">文章数据</param>
        public void Update(Entity.bgArticle ArticleData)
        {
            try
            {
                // The detached entity is attached for update and flushed at once, so the row is
                // written before the cache is touched.
                DataSession.Open();
                DataSession.Update(ArticleData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                // Write failures surface as UpdateData, and the cache steps below are then
                // skipped.
                throw new Exception.UpdateData(e);
            }
            finally
            {
                DataSession.Close();
            }
            // The cached article is refreshed only after the database write has succeeded.
            Cache.Article.Update(ArticleData);
            CleanIndexCache(ArticleData);
        }
        /// <summary>
        /// 删除文章
        /// </summary>
        /// <param name="ArticleData">删除文章</param>
        public void Delete(Entity.bgArticle ArticleData)
        {
            try
            {
                DataSession.Open();

                //连同评论一块删除

                Comment BComment = new Comment();
                // The comments are counted before they are deleted, because that number is
                // subtracted from the blog's comment total.
                int CommentCount = BComment.RecordCount("Braletro.Article", ArticleData.BlogID, ArticleData.ID, 2, string.Empty);

                Blog.BusinessRules.Blog BBlog = new Blog.BusinessRules.Blog();
                bgBlog BlogData = BBlog.LoadData(ArticleData.BlogID);

                //删除时，博客文章数-1，评论数-文章评论数
                if (BlogData != null)
                {
                    // The blog loses one post and this article's comment count; this is skipped
                    // when the blog record is missing.
                    BlogData.PostCount = BlogData.PostCount - 1;
                    BlogData.CommentCount = BlogData.CommentCount - CommentCount;
                    BBlog.Update(BlogData);
                }


                // Table and column names come from the pbComment mapping, so the raw SQL follows
                // the mapping instead of hard-coded names.
                string TableName = Nht.GetTableName(typeof(pbComment));
                string ColumnName = Nht.GetColumnName(typeof(pbComment), "ParentID");
                string ModuleTypeColumnName = Nht.GetColumnName(typeof(pbComment), "ModuleType");

                // A native DELETE removes in one statement every comment whose parent is this
                // article and whose module type is the article module.
                NHibernate.IQuery Query = DataSession.CreateSQLQuery("DELETE FROM " + TableName + " WHERE " + ColumnName + " = :PostID AND " + ModuleTypeColumnName + " = :ModuleType", "bgComment", typeof(bgBlog));
                Query.SetInt32("PostID", ArticleData.ID);
                Query.SetInt32("ModuleType", Braletro.Common.ModuleType.Get("Braletro.Article").TypeID);
                // UniqueResult is what executes the delete statement; its return value is not
                // used.
                Query.UniqueResult();



                // The article row is deleted after its comments and flushed inside the same
                // session.
                DataSession.Delete(ArticleData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw new Exception.DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }
            // After a successful delete the article leaves Cache.Article and the index cache is
            // cleared.
            Cache.Article.Delete(ArticleData.ID);
            Cache<ArrayList>.Clear();
        }

        #endregion

        /// <summary>
        /// 清除某篇文章的首页缓存
        /// </summary>
        /// <param name="ArticleData"></param>
        public void CleanIndexCache(Entity.bgArticle ArticleData)
        {
            // The argument is not used: every Cache<ArrayList> entry is dropped, not only those
            // involving this article.
            Cache<ArrayList>.Clear();
        }
    }
}
