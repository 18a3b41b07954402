/*
 * Loads, counts, lists, adds, edits and deletes photo albums, using two caches on top of
 * NHibernate: an entity cache keyed by album ID and an "index" cache holding whole ordered ID
 * lists. LoadData reads the entity cache first and falls back to the database. The count and list
 * methods route their filters through QueryBuild, which writes the HQL conditions and binds only
 * the parameters whose values differ from their "no filter" defaults. When index caching is on and
 * no text or time filter is given, GetIDList stores the full ID list under a key built from blog,
 * channel, visibility and recommendation. CleanIndexCache deletes every such key an album could
 * appear under, and the add and update paths call it. SortOrder and SortAsc are instance state
 * that QueryBuild reads, so set them before calling a list method.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NHibernate;
using NHibernate.Expression;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.DataAccess;


namespace Braletro.Album.BusinessRules
{
    /// <summary>
    /// 相册类
    /// </summary>
    public class Album : BaseClass
    {
        #region 默认设自
        /// <summary>
        /// 排序方向 - 为false，则是按降序排列，如果为true则是按升序排列
        /// </summary>
        public bool SortAsc = false;

        /// <summary>
        /// 排序字段
        /// </summary>
        public string SortOrder;

        #endregion


        /// <summary>
        /// 根据ID获取一个实体
        /// </summary>
        /// <param name="AlbumID">实体的ID</param>
        /// <returns>实体对象</returns>
        public Braletro.Album.Entity.Album LoadData(int AlbumID)
        {
            // IDs below 1 return null at once, and neither the cache nor the database is touched.
            if (AlbumID < 1)	//参数错误
            {
                return null;
            }
            #region 缓存处理相关
            // The entity cache is checked first. On a hit the cached object is returned and no
            // database session is opened.
            Braletro.Album.Entity.Album albumData = Braletro.Album.Cache.Album.Load(AlbumID);
            if (albumData != null)
            {
                return albumData;
            }
            #endregion

            // On a cache miss a session is opened for a single Load. Any exception closes the
            // session and returns null instead of propagating.
            DataSession.Open();
            try
            {
                Object o = DataSession.Load(typeof(Braletro.Album.Entity.Album), AlbumID);
                albumData = o as Braletro.Album.Entity.Album;
            }
            catch
            {
                DataSession.Close();
                return null;
            }
            DataSession.Close();

            // If the loaded entity's ID differs from the requested ID, the entity counts as not
            // found and is not cached.
            if (albumData.ID != AlbumID)
            {
                return null;
            }
            #region 缓存处理相关
            // Only an entity that passes the checks above goes into the entity cache, so the next
            // LoadData for this ID is served from memory.
            Braletro.Album.Cache.Album.Insert(albumData);
            #endregion
            return albumData;
        }

        /// <summary>
        /// 获取相册统计数
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <returns>相册数</returns>
        public int RecordCount(int BlogID)
        {
            // Channel, recommendation and visibility are -1, the date ranges are the defaults and
            // the text is empty. This turns off every filter except the blog, so the method counts
            // all albums of the blog.
            return RecordCount(BlogID, -1, -1, -1, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "");
        }

        /// <summary>
        /// 获取相册列表
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="FirstResult">起始的记录数</param>
        /// <param name="MaxResults">获取的最大记录数</param>
        /// <returns>相册动态表</returns>
        public DataSet LoadDataSet(int BlogID, int FirstResult, int MaxResults)
        {
            // Uses the same defaults as the matching count overload and forwards only paging. The
            // order comes from SortOrder, or from the default order in QueryBuild when SortOrder
            // is empty.
            return LoadDataSet(BlogID, -1, -1, -1, false, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "", FirstResult, MaxResults);
        }

        #region 管理员专用：获取统计
        /// <summary>
        /// 获取符合条件的相册总数
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="ViewStatus">可见状态</param>
        /// <param name="ViewStatusIn">是否搜索小于某可见状态</param>
        /// <returns>相册总数</returns>
        public int RecordCount(int BlogID, short ViewStatus, bool ViewStatusIn)
        {
            // The visibility filter applies when ViewStatus is 0 or more. ViewStatusIn switches it
            // from an exact match to "less than or equal".
            return RecordCount(BlogID, -1, -1, ViewStatus, ViewStatusIn, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "");
        }
        #endregion

        #region 管理员专用：获取动态表
        /// <summary>
        /// 获取符合条件的相册列表动态表 - 按照添加时间降序排列
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="ViewStatus">可见状态</param>
        /// <param name="ViewStatusIn">是否搜索小于某可见状态</param>
        /// <param name="FirstResult">起始的记录数</param>
        /// <param name="MaxResults">获取的最大记录数</param>
        /// <returns>相册列表动态表</returns>
        public DataSet LoadDataSet(int BlogID, short ViewStatus, bool ViewStatusIn, int FirstResult, int MaxResults)
        {
            // Same filter set as the admin count, plus paging. The list path then chooses between
            // the entity-cache and direct-query branches.
            return LoadDataSet(BlogID, -1, -1, ViewStatus, ViewStatusIn, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, "", "", FirstResult, MaxResults);
        }
        #endregion

        #region 搜索：统计 或 动态表
        /// <summary>
        /// 搜索符合条件的相册列表的统计数
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="Commend">推荐状态</param>
        /// <param name="ViewStatus">可见状态</param>
        /// <param name="ViewStatusIn">是否搜索小于某可见状态</param>
        /// <param name="AddTimeMix">添加时间范围的最小值</param>
        /// <param name="AddTimeMax">添加时间范围的最大值</param>
        /// <param name="UpdateTimeMix">更新时间范围的最小值</param>
        /// <param name="UpdateTimeMax">更新时间范围的最大值</param>
        /// <param name="Title">相册名称</param>
        /// <param name="Description">相册说明</param>
        /// <returns>相册列表的统计数</returns>
        public int RecordCount(int BlogID, int ChannelID, short Commend, short ViewStatus, bool ViewStatusIn, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Title, string Description)
        {
            //过滤搜索文本
            bool blnError;
            // The search text is filtered before any use. The error flag from the filter is not
            // checked here, so only the returned text matters.
            Title = TextCheck.SafeFilter(Title, "", 1, 255, "1111110", true, false, out blnError);
            Description = TextCheck.SafeFilter(Description, "", 0, 2000, "1111000", true, false, out blnError);

            bool blnIndexCache = false;	//是否首页使用缓存
            // The index cache can answer only when no text and no time range narrow the search,
            // because its keys record just blog, channel, visibility, ViewStatusIn and
            // recommendation.
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime && UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime)
            {
                blnIndexCache = true;
            }

            if (AppSetting.IndexCacheLevel > 1 && blnIndexCache == true)
            {
                // With index caching above level 1, the count is the length of the full cached ID
                // list, requested with -1 paging so it is not cut to a page. No COUNT query runs.
                return GetIDList(BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, -1, -1).Count;
            }

            DataSession.Open();
            // Passes NeedOrder false because ordering does not change a COUNT(*) result. The query
            // returns a single row holding the count.
            IQuery q = QueryBuild("SELECT COUNT(*)", false, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, -1, -1);
            IEnumerator myEnumerator = q.Enumerable().GetEnumerator();
            myEnumerator.MoveNext();
            // The single row is read by advancing the enumerator once and casting its current
            // value to int.
            int count = (int)myEnumerator.Current;
            DataSession.Close();

            //返回记录数
            return count;
        }

        /// <summary>
        /// 搜索符合条件的相册列表的动态表
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="Commend">推荐状态</param>
        /// <param name="ViewStatus">可见状态</param>
        /// <param name="ViewStatusIn">是否搜索小于某可见状态</param>
        /// <param name="AddTimeMix">添加时间范围的最小值</param>
        /// <param name="AddTimeMax">添加时间范围的最大值</param>
        /// <param name="UpdateTimeMix">更新时间范围的最小值</param>
        /// <param name="UpdateTimeMax">更新时间范围的最大值</param>
        /// <param name="Title">相册名称</param>
        /// <param name="Description">相册说明</param>
        /// <param name="FirstResult">起始的记录数</param>
        /// <param name="MaxResults">获取的最大记录数</param>
        /// <returns>相册列表动态表</returns>
        public DataSet LoadDataSet(int BlogID, int ChannelID, short Commend, short ViewStatus, bool ViewStatusIn, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Title, string Description, int FirstResult, int MaxResults)
        {
            //过滤搜索文本
            bool blnError;
            // The text is filtered in the same way as in RecordCount, so the count and list paths
            // match against the same strings.
            Title = Caltenix.DataType.TextCheck.SafeFilter(Title, "", 1, 255, "1111110", true, false, out blnError);
            Description = Caltenix.DataType.TextCheck.SafeFilter(Description, "", 0, 2000, "1111000", true, false, out blnError);

            IList list;
            // Above cache level 2 the page is built from the entity cache. Wanted IDs are fetched
            // first, the IDs missing from the cache are loaded in one query, and each album is
            // then read through LoadData.
            if (AppSetting.CacheLevel > 2)
            {
                DataSession.Open();
                // GetIDList returns one of two shapes: the full cached list (index-cache path) or
                // an already paged list from the database. The two loops below index these shapes
                // differently.
                IList idList = GetIDList(BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, FirstResult, MaxResults);		//用于查询的编号集合
                Braletro.Album.Entity.Album data;
                ArrayList wantIDList = new ArrayList(){};		//想要获取的编号
                ArrayList noneIDList = new ArrayList(){};	//不存在缓存的编号
                // A negative FirstResult or MaxResults means no paging. The values become 0 and
                // Int32.MaxValue so the loop bounds below still apply.
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = Int32.MaxValue;
                }

                // This branch treats the list as complete: it has more IDs than a page, or it came
                // from the index cache. Positions FirstResult to FirstResult+MaxResults-1 are
                // taken from it. Example: FirstResult 20, MaxResults 10 and 35 IDs gives indexes
                // 20 to 29.
                if (idList.Count > MaxResults || (AppSetting.IndexCacheLevel > 1 && string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime && UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime))
                {
                    for (int r = FirstResult; r < idList.Count && r < (FirstResult + MaxResults); r++)
                    {
                        // Each wanted ID is checked in the entity cache only to collect the
                        // misses. Hits are read again later through LoadData.
                        data = Braletro.Album.Cache.Album.Load((int)idList[r]);
                        wantIDList.Add(idList[r]);
                        if (data == null)
                        {
                            noneIDList.Add(idList[r]);
                        }
                    }
                }
                else
                {
                    // Here the database has already applied paging, so r starts at FirstResult and
                    // is shifted back by FirstResult to index the short list. Example: FirstResult
                    // 20 with 7 returned IDs gives r 20 to 26 and indexes 0 to 6.
                    for (int r = FirstResult; r < (FirstResult + idList.Count) && r < (FirstResult + MaxResults); r++)
                    {
                        data = Braletro.Album.Cache.Album.Load((int)idList[r - FirstResult]);
                        wantIDList.Add(idList[r - FirstResult]);
                        if (data == null)
                        {
                            noneIDList.Add(idList[r - FirstResult]);
                        }
                    }
                }

                // All cache misses are fetched in one criteria query whose condition is an OR of
                // ID equalities. Each result is inserted into the entity cache so the LoadData
                // loop below finds it.
                if (noneIDList.Count > 0)
                {
                    ICriteria c = DataSession.CreateCriteria(typeof(Braletro.Album.Entity.Album));
                    Braletro.Album.Entity.Album findData;
                    Disjunction dj = new Disjunction();
                    int i;
                    for (i = 0; i < noneIDList.Count; i++)
                    {
                        dj.Add(Expression.Eq("ID", noneIDList[i]));
                    }
                    c.Add(dj);
                    IList resourceList = c.List();
                    for (i = 0; i < resourceList.Count; i++)
                    {
                        findData = (Braletro.Album.Entity.Album)resourceList[i];
                        Braletro.Album.Cache.Album.Insert(findData);
                    }
                }

                // Albums are added in wantIDList order, which keeps the order produced by the ID
                // query. Wherever LoadData returns null, a null entry is added at that position.
                list = new ArrayList(){};
                for (int i = 0; i < wantIDList.Count; i++)
                {
                    data = this.LoadData((int)wantIDList[i]);
                    list.Add(data);
                }
                DataSession.Close();
            }
            else
            {
                // Without the entity cache, the paged and ordered query returns whole album
                // entities directly.
                DataSession.Open();
                IQuery q = QueryBuild("", true, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, FirstResult, MaxResults);
                list = q.List();
                DataSession.Close();
            }
            // Both branches end by converting the entity list into a DataSet for the Album entity
            // type.
            return NhibernateTools.ConvertDataSet(list, typeof(Braletro.Album.Entity.Album));
        }
        #endregion

        /// <summary>
        /// 获取符合条件的相册的编号集合
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="Commend">推荐状态</param>
        /// <param name="ViewStatus">可见状态</param>
        /// <param name="ViewStatusIn">是否搜索小于某可见状态</param>
        /// <param name="AddTimeMix">添加时间范围的最小值</param>
        /// <param name="AddTimeMax">添加时间范围的最大值</param>
        /// <param name="UpdateTimeMix">更新时间范围的最小值</param>
        /// <param name="UpdateTimeMax">更新时间范围的最大值</param>
        /// <param name="Title">相册名称</param>
        /// <param name="Description">相册说明</param>
        /// <param name="FirstResult">起始的记录数</param>
        /// <param name="MaxResults">获取的最大记录数</param>
        /// <returns>相册编号集合</returns>
        private IList GetIDList(int BlogID, int ChannelID, short Commend, short ViewStatus, bool ViewStatusIn, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Title, string Description, int FirstResult, int MaxResults)
        {
            bool blnIndexCache = false;	//是否首页使用缓存
            // Uses the same "no text, no time range" test as RecordCount. Those filters are not
            // part of the cache key, so only such searches may share a cached list.
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime && UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime)
            {
                blnIndexCache = true;
            }

            IList list;
            if (AppSetting.IndexCacheLevel > 1 && blnIndexCache == true)
            {
                // The key joins the cache name, blog, channel, visibility, ViewStatusIn and
                // recommendation, for example
                // ..._Album_IDList_BlogID_5_ChannelID_-1_ViewStatus_-1_ViewStatusIn_False_Commend_-1.
                // CleanIndexCache rebuilds the same format, so change both places together.
                string IDListKey = AppSetting.CacheName + "_Album_IDList_BlogID_" + BlogID + "_ChannelID_" + ChannelID + "_ViewStatus_" + ViewStatus + "_ViewStatusIn_" + ViewStatusIn + "_Commend_" + Commend;
                if (Braletro.Common.Helper.Caching.Cache<IList>.Get(IDListKey) != null)
                {
                    list = Braletro.Common.Helper.Caching.Cache<IList>.Get(IDListKey);
                }
                else
                {
                    DataSession.Open();
                    // The cached entry is the complete ordered ID list, built with -1 paging. One
                    // entry therefore serves every page, and callers take their slice from it.
                    IQuery q = QueryBuild("SELECT Album.ID", true, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, -1, -1);
                    list = q.List();
                    DataSession.Close();
                    // The list is kept for AppSetting.CacheTimeOut seconds with NotRemovable
                    // priority. CleanIndexCache deletes it earlier whenever an album under that
                    // key changes.
                    Braletro.Common.Helper.Caching.Cache<IList>.Insert(IDListKey, list, System.TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.NotRemovable);
                }
            }
            else
            {
                DataSession.Open();
                // Without the index cache, paging is applied inside the query, so the returned
                // list holds only the requested page of IDs.
                IQuery q = QueryBuild("SELECT Album.ID", true, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, FirstResult, MaxResults);
                list = q.List();
                DataSession.Close();
            }

            return list;
        }

        /// <summary>
        /// HQL语句构造器.
        /// </summary>
        /// <param name="Select"></param>
        /// <param name="NeedOrder"></param>
        /// <param name="BlogID">博客ID</param>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="Commend">推荐状态</param>
        /// <param name="ViewStatus">可见状态</param>
        /// <param name="ViewStatusIn">是否搜索小于某可见状态</param>
        /// <param name="AddTimeMix">添加时间范围的最小值</param>
        /// <param name="AddTimeMax">添加时间范围的最大值</param>
        /// <param name="UpdateTimeMix">更新时间范围的最小值</param>
        /// <param name="UpdateTimeMax">更新时间范围的最大值</param>
        /// <param name="Title">相册名称</param>
        /// <param name="Description">相册说明</param>
        /// <param name="FirstResult">第一行的序号</param>
        /// <param name="MaxResults">获取的最大记录数</param>
        /// <returns></returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int BlogID, int ChannelID, short Commend, short ViewStatus, bool ViewStatusIn, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, string Title, string Description, int FirstResult, int MaxResults)
        {
            // Builds the query in three steps: ordering, WHERE conditions, then parameter binding.
            // Each condition and its binding use the same test, so every named parameter in the
            // HQL text is also bound.
            HQL hql = new HQL();

            // Callers pass an empty Select for whole entities, "SELECT COUNT(*)" for counts or
            // "SELECT Album.ID" for ID lists.
            hql.Select = Select;
            hql.From = "FROM Braletro.Album.Entity.Album as Album";

            #region 排序顺序
            if (NeedOrder)
            {
                // A SortOrder set on the instance replaces the default ordering completely, and
                // SortAsc gives its direction.
                if (!string.IsNullOrEmpty(this.SortOrder))
                {
                    hql.OrderExpressionSet(this.SortOrder, this.SortAsc);
                }
                else
                {
                    // Default order: when Commend is above 1, albums sort by CommendOrder
                    // descending; otherwise they sort by LockTop descending. In both cases AddTime
                    // descending is added after that.
                    if (Commend > 1)
                    {
                        hql.OrderExpressionSet("CommendOrder", false);
                    }
                    else
                    {
                        hql.OrderExpressionSet("LockTop", false);
                    }
                    hql.OrderExpressionSet("AddTime", false);
                }
            }
            #endregion

            #region 搜索条件
            // For the numeric filters any negative value, normally -1, means "no filter". A value
            // of 0 or more adds an AND condition.
            if (BlogID > -1)
            {
                hql.WhereExpressionSet("BlogID = :BlogID", "AND");
            }
            if (ChannelID > -1)
            {
                hql.WhereExpressionSet("ChannelID = :ChannelID", "AND");
            }
            if (Commend > -1)
            {
                hql.WhereExpressionSet("Commend = :Commend", "AND");
            }
            if (ViewStatus > -1)
            {
                // With ViewStatusIn, the filter becomes an upper bound. ViewStatus 3 then matches
                // every status up to 3, not only 3.
                if (ViewStatusIn)
                {
                    hql.WhereExpressionSet("ViewStatus <= :ViewStatus", "AND");
                }
                else
                {
                    hql.WhereExpressionSet("ViewStatus = :ViewStatus", "AND");
                }
            }
            // A time range is used when either end differs from its default bound. Both ends are
            // then bound, and the end that was not given stays at its default.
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
            // Title and Description use LIKE conditions. Their bound values get % on both sides,
            // so the text matches anywhere in the field.
            if (Title != "")
            {
                hql.WhereExpressionSet("Title Like :Title", "AND");
            }
            if (Description != "")
            {
                hql.WhereExpressionSet("Description Like :Description", "AND");
            }
            #endregion

            IQuery q = DataSession.CreateQuery(hql.GetHQL());

            #region 绑定参数
            if (BlogID > -1)
            {
                q.SetInt32("BlogID", BlogID);
            }
            if (ChannelID > -1)
            {
                q.SetInt32("ChannelID", ChannelID);
            }
            if (Commend > -1)
            {
                q.SetInt16("Commend", Commend);
            }
            if (ViewStatus > -1)
            {
                q.SetInt16("ViewStatus", ViewStatus);
            }
            if (AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
            {
                // Ends that lie outside the default bounds are clamped to them before binding. For
                // example, an AddTimeMax later than ConstValue.MaxDateTime is bound as
                // MaxDateTime.
                if (AddTimeMix < ConstValue.MixDateTime)
                {
                    AddTimeMix = ConstValue.MixDateTime;
                }
                if (AddTimeMax > ConstValue.MaxDateTime)
                {
                    AddTimeMax = ConstValue.MaxDateTime;
                }
                q.SetDateTime("AddTimeMix", AddTimeMix);
                q.SetDateTime("AddTimeMax", AddTimeMax);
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
                q.SetDateTime("UpdateTimeMix", UpdateTimeMix);
                q.SetDateTime("UpdateTimeMax", UpdateTimeMax);
            }
            if (Title != "")
            {
                q.SetString("Title", "%" + Title + "%");
            }
            if (Description != "")
            {
                q.SetString("Description", "%" + Description + "%");
            }
            #endregion

            // Paging is set only for values of 0 or more, so -1 returns all matching rows starting
            // from the first.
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


        #region 业务逻辑发布接口
        /// <summary>
        /// 添加相册
        /// </summary>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="ChannelID">所属频道ID</param>
        /// <param name="Title">相册名称</param>
        /// <param name="Description">相册说明</param>
        /// <param name="BgMusic">相册背景音乐</param>
        /// <param name="Password">访问密码</param>
        /// <param name="ViewStatus">相册可见状态</param>
        /// <returns>相册ID</returns>
        public int Add(int BlogID, int ChannelID, string Title, string Description, string BgMusic, string Password, short ViewStatus)
        {
            #region 有效性检查
            // BlogID and ChannelID must be at least 1. Otherwise a ParamsError reporting the range
            // 1 to Int32.MaxValue is thrown.
            if (BlogID < 1 || BlogID > Int32.MaxValue)
            {
                throw (new Braletro.Common.Exception.ParamsError("BlogID", "所属博客ID", 1, Int32.MaxValue));
            }
            if (ChannelID < 1 || ChannelID > Int32.MaxValue)
            {
                throw (new Braletro.Common.Exception.ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue));
            }

            #region 过滤相册名称
            bool blnError;
            // Each text field goes through SafeFilter with its own length bounds: title 1–255,
            // description 0–2000, music 0–255, password 0–128. If the error flag is set, a
            // ParamsError with the same bounds is thrown.
            Title = Caltenix.DataType.TextCheck.SafeFilter(Title, "", 1, 255, "1111110", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Title", "相册名称", 1, 255, "1111110"));
            }
            #endregion
            #region 过滤相册说明
            Description = Caltenix.DataType.TextCheck.SafeFilter(Description, "", 0, 2000, "1111000", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Description", "相册说明", 0, 2000, "1111000"));
            }
            #endregion
            #region 过滤相册背景音乐
            BgMusic = Caltenix.DataType.TextCheck.SafeFilter(BgMusic, "", 0, 255, "1000000", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("BgMusic", "相册背景音乐", 0, 255, "1000000"));
            }
            #endregion
            #region 过滤访问密码
            Password = Caltenix.DataType.TextCheck.SafeFilter(Password, "", 0, 128, "1111110", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Password", "访问密码", 0, 128, "1111110"));
            }
            // Visibility must be between 1 and 5 when saving, while the search methods accept -1
            // to mean any status.
            if (ViewStatus < 1 || ViewStatus > 5)
            {
                throw (new Braletro.Common.Exception.ParamsError("ViewStatus", "相册可见状态", 1, 5));
            }
            #endregion
            if (Password != "")
            {
                // A non-empty password is stored only as the output of HashEncrypt with the
                // PasswordEncode setting. An empty password stays empty.
                Password = Braletro.Common.Helper.Security.HashEncrypt(Password, Braletro.Common.Config.Get("PasswordEncode"));
            }
            #endregion

            #region 过滤词语
            // Bad-word replacement runs after validation, so the length limits apply to the text
            // before replacement.
            Title = Braletro.Common.Helper.Text.BadWordReplace(Title);
            Description = Braletro.Common.Helper.Text.BadWordReplace(Description);
            #endregion

            Braletro.Album.Entity.Album albumData;
            try
            {
                // A new album starts with no cover, zero views, not pinned, not recommended and
                // CommendOrder 0. Both its add time and update time are set to now.
                albumData = new Braletro.Album.Entity.Album();

                albumData.BlogID = BlogID;
                albumData.ChannelID = ChannelID;
                albumData.Title = Title;
                albumData.Description = Description;
                albumData.CoverPhoto = "";
                albumData.BgMusic = BgMusic;
                albumData.Password = Password;
                albumData.ViewStatus = ViewStatus;
                albumData.ViewCount = 0;
                albumData.LockTop = 0;
                albumData.Commend = 0;
                albumData.CommendOrder = 0;
                albumData.AddTime = DateTime.Now;
                albumData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                // Any exception thrown while filling the new entity is wrapped in CreateEntity.
                throw (new Braletro.Common.Exception.CreateEntity(e));
            }

            // The entity overload saves the album, flushes the session and clears the index cache.
            // The new ID is read from the returned entity.
            albumData = this.Add(albumData);		//保存新建的实体并获取为其分配的ID

            return albumData.ID;
        }

        /// <summary>
        /// 更新相册
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="ChannelID">所属频道ID</param>
        /// <param name="Title">相册名称</param>
        /// <param name="Description">相册说明</param>
        /// <param name="BgMusic">相册背景音乐</param>
        /// <param name="Password">访问密码</param>
        /// <param name="ViewStatus">相册可见状态</param>
        /// <param name="LockTop">相册置顶状态</param>
        /// <param name="Commend">是否是推荐相册</param>
        /// <param name="CommendOrder">推荐相册排序</param>
        public void Update(int AlbumID, int ChannelID, string Title, string Description, string BgMusic, string Password, short ViewStatus, short LockTop, short Commend, short CommendOrder)
        {
            #region 有效性检查
            // The album is loaded through LoadData, so an album missing from both cache and
            // database fails here with DataIsNull.
            Braletro.Album.Entity.Album albumData = this.LoadData(AlbumID);
            if (albumData == null)
            {
                throw (new Braletro.Common.Exception.DataIsNull("需要编辑的相册"));
            }

            if (ChannelID < 1 || ChannelID > Int32.MaxValue)
            {
                throw (new Braletro.Common.Exception.ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue));
            }

            #region 过滤相册名称
            bool blnError;
            Title = Caltenix.DataType.TextCheck.SafeFilter(Title, "", 1, 255, "1111110", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Title", "相侧名称", 1, 255, "1111110"));
            }
            #endregion
            #region 过滤相册说明
            Description = Caltenix.DataType.TextCheck.SafeFilter(Description, "", 0, 2000, "1111000", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Description", "相册说明", 0, 2000, "1111000"));
            }
            #endregion
            #region 过滤相册背景音乐
            BgMusic = Caltenix.DataType.TextCheck.SafeFilter(BgMusic, "", 0, 255, "1000000", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("BgMusic", "相册背景音乐", 0, 255, "1000000"));
            }
            #endregion
            #region 过滤访问密码
            Password = Caltenix.DataType.TextCheck.SafeFilter(Password, "", 0, 128, "1111110", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Password", "访问密码", 0, 128, "1111110"));
            }
            if (ViewStatus < 1 || ViewStatus > 5)
            {
                throw (new Braletro.Common.Exception.ParamsError("ViewStatus", "相册可见状态", 1, 5));
            }
            #endregion
            // LockTop is always required and must be between 0 and 32767.
            if (LockTop < 0 || LockTop > 32767)
            {
                throw (new Braletro.Common.Exception.ParamsError("LockTop", "相册置顶状态", 0, 32767));
            }
            // A value of -1 for Commend or CommendOrder leaves that field unchanged. Any other
            // value must be between 0 and 32767.
            if (Commend != -1)	//-1代表管理员没有编辑
            {
                if (Commend < 0 || Commend > 32767)
                {
                    throw (new Braletro.Common.Exception.ParamsError("Commend", "相册可见状态", 0, 32767));
                }
            }
            if (CommendOrder != -1)	//-1代表管理员没有编辑
            {
                if (CommendOrder < 0 || CommendOrder > 32767)
                {
                    throw (new Braletro.Common.Exception.ParamsError("CommendOrder", "相册可见状态", 0, 32767));
                }
            }
            #endregion

            #region 过滤词语
            Title = Braletro.Common.Helper.Text.BadWordReplace(Title);
            Description = Braletro.Common.Helper.Text.BadWordReplace(Description);
            #endregion

            //记录新密码的加密串
            if (Password != "" && Password != albumData.Password)
            {
                // A password equal to the stored value counts as unchanged and is kept, so
                // resubmitting the stored hash does not hash it again. Any other non-empty value
                // is hashed.
                Password = Braletro.Common.Helper.Security.HashEncrypt(Password, Braletro.Common.Config.Get("PasswordEncode"));
            }

            #region 缓存处理相关
            // Index keys are cleared here with the old blog, channel and recommendation before any
            // field changes. Update(albumData) clears them again with the new values, so lists
            // under both the old and new keys are dropped.
            CleanIndexCache(albumData);
            #endregion

            try
            {
                albumData.ChannelID = ChannelID;
                albumData.Title = Title;
                albumData.Description = Description;
                albumData.Password = Password;
                albumData.ViewStatus = ViewStatus;
                albumData.Title = Title;
                albumData.BgMusic = BgMusic;
                albumData.LockTop = LockTop;
                // Commend and CommendOrder are assigned only when not -1, matching the validation
                // above.
                if (Commend != -1)
                {
                    albumData.Commend = Commend;
                }
                if (CommendOrder != -1)
                {
                    albumData.CommendOrder = CommendOrder;
                }
                albumData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw (new Braletro.Common.Exception.UpdateEntity(e));
            }

            // Saves the changes and refreshes the entity cache copy through the entity overload.
            this.Update(albumData);
        }

        /// <summary>
        /// 删除相册
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        public void Delete(int AlbumID)
        {
            // A missing album raises DataIsNull before any photo, comment, file or row is touched.
            Braletro.Album.Entity.Album albumData = this.LoadData(AlbumID);

            #region 有效性检查
            if (albumData == null)
            {
                throw (new Braletro.Common.Exception.DataIsNull("需要删除的相册"));
            }
            #endregion

            this.Delete(albumData);
        }

        /// <summary>
        /// 修改相册名称
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="Title">相册名称</param>
        public void UpdateTitle(int AlbumID, string Title)
        {
            Braletro.Album.Entity.Album albumData = this.LoadData(AlbumID);

            #region 有效性检查
            if (albumData == null)
            {
                throw (new Braletro.Common.Exception.DataIsNull("编辑的相册"));
            }

            #region 过滤相册名称
            bool blnError;
            // Uses the same title rules as Add and Update, so a title rejected there is rejected
            // here too.
            Title = Caltenix.DataType.TextCheck.SafeFilter(Title, "", 1, 255, "1111110", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Title", "相册名称", 1, 255, "1111110"));
            }
            #endregion

            #endregion

            #region 过滤词语
            Title = Braletro.Common.Helper.Text.BadWordReplace(Title);
            #endregion

            #region 缓存处理相关
            // Clears the index keys before the title changes, like the full Update, and the save
            // below clears them again.
            CleanIndexCache(albumData);
            #endregion

            try
            {
                albumData.Title = Title;
                albumData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw (new Braletro.Common.Exception.UpdateEntity(e));
            }

            Update(albumData);
        }

        /// <summary>
        /// 修改相册描述
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="Description">相册描述</param>
        public void UpdateDescription(int AlbumID, string Description)
        {
            Braletro.Album.Entity.Album albumData = this.LoadData(AlbumID);

            #region 有效性检查
            if (albumData == null)
            {
                throw (new Braletro.Common.Exception.DataIsNull("编辑的相册"));
            }

            #region 过滤相册说明
            bool blnError;
            Description = Caltenix.DataType.TextCheck.SafeFilter(Description, "", 0, 2000, "1111000", false, out blnError);
            if (blnError)
            {
                throw (new Braletro.Common.Exception.ParamsError("Description", "相册说明", 0, 2000, "1111000"));
            }
            #endregion

            #endregion

            #region 过滤词语
            Description = Braletro.Common.Helper.Text.BadWordReplace(Description);
            #endregion

            #region 缓存处理相关
            // The description change does not affect any cache key, but the cached ID lists are
            // still cleared here and again in Update.
            CleanIndexCache(albumData);
            #endregion

            try
            {
                albumData.Description = Description;
                albumData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw (new Braletro.Common.Exception.UpdateEntity(e));
            }

            Update(albumData);
        }

        /// <summary>
        /// 设置相册的封面照
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="CoverPath">封面照路径</param>
        public void SetCover(int AlbumID, string CoverPath)
        {
            Braletro.Album.Entity.Album albumData = this.LoadData(AlbumID);

            #region 有效性检查
            if (albumData == null)
            {
                throw (new Braletro.Common.Exception.DataIsNull("编辑的相册"));
            }
            #endregion

            #region 缓存处理相关
            CleanIndexCache(albumData);
            #endregion

            try
            {
                // CoverPath is stored exactly as passed in, and the update time is refreshed.
                albumData.CoverPhoto = CoverPath;
                albumData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw (new Braletro.Common.Exception.UpdateEntity(e));
            }

            Update(albumData);
        }

        /// <summary>
        /// 累加相册的查看数（该实体已经自动获取）
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="IPAddress">来访者IP地址</param>
        public void UpdateViewCount(int AlbumID, string IPAddress)
        {
            Braletro.Album.Entity.Album albumData = this.LoadData(AlbumID);

            #region 非法数据
            if (albumData == null)
            {
                // An unknown album is ignored silently, with no exception, because this runs on
                // ordinary page views.
                return;
            }
            #endregion

            Braletro.Public.BusinessRules.IPOnline objIP = new Braletro.Public.BusinessRules.IPOnline();
            // The count increases only when IPOnline.Check returns false for this address, the
            // module name "Braletro.Album" and this album ID.
            if (!objIP.Check(IPAddress, "Braletro.Album", AlbumID))
            {
                albumData.ViewCount = albumData.ViewCount + 1;
                // The increment changes only the entity returned by LoadData. It is written to the
                // database when the new count is a multiple of AppSetting.CountSave, so with
                // CountSave 10 writes happen at 10, 20 and 30 views.
                if (albumData.ViewCount % AppSetting.CountSave == 0)		//更新数据库
                {
                    Update(albumData);
                }
            }
        }
        #endregion


        #region 数据层工具
        /// <summary>
        /// 保存一个新实体
        /// </summary>
        /// <param name="AlbumData">实体对象</param>
        /// <returns>已经被赋予ID的实体对象</returns>
        public Braletro.Album.Entity.Album Add(Braletro.Album.Entity.Album AlbumData)
        {
            try
            {
                // Save and Flush run in one open session, which is closed in finally even on
                // failure. Any exception is wrapped in InsertData.
                DataSession.Open();
                DataSession.Save(AlbumData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw (new Braletro.Common.Exception.InsertData(e));
            }
            finally
            {
                DataSession.Close();
            }
            #region 缓存处理相关
            // Index lists are cleared only after a successful save. The new entity is not put into
            // the entity cache here; LoadData caches it on its first read.
            CleanIndexCache(AlbumData);
            #endregion
            return AlbumData;
        }

        /// <summary>
        /// 更新一个实体
        /// </summary>
        /// <param name="AlbumData">实体对象</param>
        public void Update(Braletro.Album.Entity.Album AlbumData)
        {
            try
            {
                // Update and Flush run in one session, which is closed in finally. A failure is
                // wrapped in UpdateData, and the cache steps below are then skipped.
                DataSession.Open();
                DataSession.Update(AlbumData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw(new Braletro.Common.Exception.UpdateData(e));
            }
            finally
            {
                DataSession.Close();
            }

            #region 缓存处理相关
            // After a successful update, the entity cache copy is replaced and the index keys for
            // the album's current blog, channel and recommendation are deleted.
            Braletro.Album.Cache.Album.Update(AlbumData);
            CleanIndexCache(AlbumData);
            #endregion
        }

        /// <summary>
        /// 删除一个实体
        /// </summary>
        /// <param name="AlbumData">实体对象</param>
        public void Delete(Braletro.Album.Entity.Album AlbumData)
        {
            try
            {
                // One session covers the whole removal: the photo size total, comment deletion,
                // directory removal and finally the album row.
                DataSession.Open();

                //统计相册的总大小
                Braletro.Blog.Entity.bgBlog objBlog = new Braletro.Blog.BusinessRules.Blog().LoadData(AlbumData.BlogID);
                // The owning blog's MemberID selects whose upload total is updated and which
                // upload directory holds the album.
                int MemberID = objBlog.MemberID;
                int FileSizeTotal = 0;

                HQL hql = new HQL();
                // Sums the FileSize of every photo in this album through a separate HQL query that
                // has only the AlbumID condition.
                hql.Select = "SELECT SUM(Photo.FileSize)";
                hql.From = "FROM Braletro.Album.Entity.Photo as Photo";
                hql.WhereExpressionSet("Photo.AlbumID = :AlbumID", "AND");
                IQuery q = DataSession.CreateQuery(hql.GetHQL());
                q.SetInt32("AlbumID", AlbumData.ID);
                IList list = q.List();
                // The SUM query returns one row. Its value is converted to int and passed to
                // UpdateUploadInfo for the member, with true as the last argument.
                if (list.Count == 1)
                {
                    FileSizeTotal = Caltenix.DataType.Convert.ToInt32(list[0], 0, Int32.MaxValue, 0);
                    //更新成员表中的已使用的空间大小
                    Braletro.Public.BusinessRules.Member objMember = new Braletro.Public.BusinessRules.Member();
                    objMember.UpdateUploadInfo(MemberID, FileSizeTotal, true);
                }
                //删除相册的外键关系数据
                Braletro.Public.BusinessRules.Comment objComment = new Braletro.Public.BusinessRules.Comment();
                // The same HQL object is reused with a new select list. The AlbumID condition
                // stays, so this query returns the album's photo IDs, and each photo's comments
                // are deleted.
                hql.Select = "SELECT Photo.ID";
                q = DataSession.CreateQuery(hql.GetHQL());
                q.SetInt32("AlbumID", AlbumData.ID);
                foreach (int PhotoID in q.List())
                {
                    objComment.Delete("Braletro.Album.Photo", AlbumData.BlogID, PhotoID);
                }

                //删除相册的目录
                string AlbumDirName = AppSetting.UploadPath + @"\" + MemberID + @"\Album\" + AlbumData.ID;
                // The directory is UploadPath\MemberID\Album\AlbumID; for member 7 and album 42
                // that is UploadPath\7\Album\42. It is deleted recursively with its files before
                // the album row is removed.
                if (Directory.Exists(AlbumDirName))
                {
                    Directory.Delete(AlbumDirName, true);
                }

                // The album row is deleted last, inside the same try, so any earlier failure stops
                // the row deletion and is wrapped in DeleteData.
                DataSession.Delete(AlbumData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw(new Braletro.Common.Exception.DeleteData(e));
            }
            finally
            {
                DataSession.Close();
            }

            #region 缓存处理相关
            // After a successful delete, the album is removed from the entity cache and the whole
            // ArrayList cache is cleared.
            Braletro.Album.Cache.Album.Delete(AlbumData.ID);
            Braletro.Common.Helper.Caching.Cache<ArrayList>.Clear();
            #endregion
        }

        /// <summary>
        /// 清空首页缓存
        /// </summary>
        /// <param name="AlbumData">相册数据实体</param>
        public void CleanIndexCache(Braletro.Album.Entity.Album AlbumData)
        {
            // Rebuilds every key GetIDList could have used for a list containing this album. Blog
            // is -1 or the album's blog; channel is -1 or its channel; visibility is -1 or any
            // AlbumViewStatus key; ViewStatusIn is True or False; recommendation is -1 or the
            // album's value.
            string[] BlogIDMode = { "-1", AlbumData.BlogID.ToString() };
            string[] ChannelIDMode = { "-1", AlbumData.ChannelID.ToString() };

            Dictionary<int, string> allViewStatus = Braletro.Album.Common.Dictionary.AlbumViewStatus.Get();
            // Slot 0 holds -1 for "any status", and the dictionary keys fill slots 1 onward. The
            // array therefore has one more entry than the dictionary.
            string[] ViewStatusMode = new string[allViewStatus.Count + 1];
            ViewStatusMode[0] = "-1";
            int j=1;
            foreach (KeyValuePair<int, string> kvp in allViewStatus)
            {
                ViewStatusMode[j] = kvp.Key.ToString();
                j++;
            }

            // bool.ToString gives "True" and "False", the same text that string concatenation in
            // GetIDList puts into the key.
            string[] ViewStatusInMode = { true.ToString(), false.ToString() };
            string[] CommendMode = { "-1", AlbumData.Commend.ToString() };

            string IDListKey;
            // The nested loops delete 2 × 2 × (statuses + 1) × 2 × 2 keys. With five statuses that
            // is 2 × 2 × 6 × 2 × 2 = 96 deletions per call.
            for (int mi = 0; mi < BlogIDMode.Length; mi++)
            {
                for (int mj = 0; mj < ChannelIDMode.Length; mj++)
                {
                    for (int mk = 0; mk < ViewStatusMode.Length; mk++)
                    {
                        for (int ml = 0; ml < ViewStatusInMode.Length; ml++)
                        {
                            for (int mc = 0; mc < CommendMode.Length; mc++)
                            {
                                // The key text must match GetIDList exactly, including the order
                                // and spelling of every segment, or stale lists survive after
                                // album changes.
                                IDListKey = AppSetting.CacheName + "_Album_IDList_BlogID_" + BlogIDMode[mi] + "_ChannelID_" + ChannelIDMode[mj] + "_ViewStatus_" + ViewStatusMode[mk] + "_ViewStatusIn_" + ViewStatusInMode[ml] + "_Commend_" + CommendMode[mc];
                                Braletro.Common.Helper.Caching.Cache<IList>.Delete(IDListKey);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
