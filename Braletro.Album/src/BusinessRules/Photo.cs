/*
 * Photo business logic: loads single photos through a per-photo cache, lists and counts photos
 * through HQL queries, and keeps a second cache of ordered photo-ID lists keyed by album, blog,
 * channel, view status and recommend values. Listing and counting first ask GetIDList for IDs,
 * then fill entities from the per-photo cache, falling back to one batched database query for the
 * IDs it lacks. QueryBuild is the single place that turns filter arguments into HQL, so counts, ID
 * lists and full rows share the same WHERE rules. Every write path goes through Add, Update or
 * Delete on the entity, and each of these refreshes the per-photo cache or clears ID-list caches
 * so later listings see the change. The field-level edit methods call CleanIndexCache before
 * changing album, channel or recommend values, and the entity Update clears again afterwards, so
 * the cached lists for both the old and the new values are dropped.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;



namespace Braletro.Album.BusinessRules
{
    /// <summary>
    /// Business class that every photo operation in the album goes through; it derives from
    /// BaseClass, which is the only visible source of the shared DataSession these methods open and
    /// close around each database step.
    /// </summary>
    public class Photo : BaseClass
    {
        public enum EnumPhotoStatus : short
        {
            启用 = Braletro.Album.Common.Dictionary.PhotoViewStatus.DefaultValue
        }

        #region 加载信息

        /// <summary>
        /// 加载信息
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <returns>照片信息实体</returns>
        public Braletro.Album.Entity.Photo LoadData(int PhotoID)
        {
            // IDs below 1 are never stored, so they return null without touching the cache or
            // database.
            if (PhotoID < 1) return null;

            // The per-photo cache is checked first; a hit returns at once and no session is
            // opened.
            Braletro.Album.Entity.Photo PhotoData = Braletro.Album.Cache.Photo.Load(PhotoID);
            if (PhotoData != null) return PhotoData;

            DataSession.Open();
            try
            {
                // On a cache miss the entity comes from the NHibernate session; any exception
                // during the load makes the method return null rather than throw, so callers
                // handle a missing photo and a failed load the same way.
                object ObjPhotoData = DataSession.Load(typeof(Braletro.Album.Entity.Photo), PhotoID);
                PhotoData = ObjPhotoData as Braletro.Album.Entity.Photo;
            }
            catch { DataSession.Close(); return null; }
            DataSession.Close();

            // The loaded entity's ID must match the requested one before it is cached; only a
            // matching entity is inserted into the per-photo cache for later calls.
            if (PhotoData.ID != PhotoID) return null;
            Braletro.Album.Cache.Photo.Insert(PhotoData);
            return PhotoData;
        }

        #endregion
        #region 相片数量

        /// <summary>
        /// 相片数量
        /// </summary>
        /// <param name="AlbumID">所属相册ID</param>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="ChannelID">所属频道ID</param>
        /// <returns>相片数量</returns>
        public int RecordCount(int AlbumID, int BlogID, int ChannelID)
        {
            // Shortcut that counts all photos for the given album, blog and channel: -1 switches
            // off the view status and recommend filters, the empty strings switch off text
            // matching, and the default date bounds switch off the date ranges, so this call can
            // be answered from the ID-list cache.
            return RecordCount(AlbumID, BlogID, ChannelID, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime);
        }

        #endregion
        #region 相片列表

        /// <summary>
        /// 相片列表 
        /// </summary>
        /// <param name="AlbumID">所属相册ID：非负数</param>
        /// <param name="BlogID">所属博客ID：非负数</param>
        /// <param name="ChannelID">所属频道ID：非负数</param>
        /// <param name="FirstResult">首记录位置</param>
        /// <param name="MaxResults">最大记录数</param>
        /// <returns>相片列表结果集</returns>
        public DataSet LoadDataSet(int AlbumID, int BlogID, int ChannelID, int FirstResult, int MaxResults)
        {
            // Paged listing with the same "no extra filter" defaults as the short RecordCount, so
            // it qualifies for the ID-list cache path when caching is on.
            return LoadDataSet(AlbumID, BlogID, ChannelID, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, FirstResult, MaxResults);
        }

        #endregion
        #region 相片数量

        /// <summary>
        /// 相片数量
        /// </summary>
        /// <param name="AlbumID">所属相册ID：非负数</param>
        /// <param name="BlogID">所属博客ID：非负数</param>
        /// <param name="ChannelID">所属频道ID：非负数</param>
        /// <param name="ViewStatus">相片可见状态</param>
        /// <param name="ViewStatusIn">相片可见状态,True为小于等于本值,False为等于本值</param>
        /// <param name="Commend">是否推荐： 非负数</param>
        /// <param name="Title">相片名称</param>
        /// <param name="Description">相片说明</param>
        /// <param name="Tag">Tag标签</param>
        /// <param name="AddTimeMix">添加时间起始时间</param>
        /// <param name="AddTimeMax">添加时间结束时间</param>
        /// <param name="UpdateTimeMix">更新时间起始时间</param>
        /// <param name="UpdateTimeMax">更新时间结束时间</param>
        /// <returns>相片数量</returns>
        public int RecordCount(int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description, string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax)
        {
            //检查并处理其他参数 略
            bool StringLengthError = false;
            // Text filters are cleaned with the same limits Add uses (title up to 255, description
            // up to 2000, tag up to 255 characters); the length flag is ignored here, so an
            // overlong filter still yields a count instead of an error.
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", true, false, out StringLengthError);
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", true, false, out StringLengthError);
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", true, false, out StringLengthError);

            // True only when no title, description or tag text is given and both date ranges are
            // left at their default bounds; only such plain queries are answered from the ID-list
            // cache, because that cache's key holds no text or date values.
            bool IsIndexCache = false;
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Tag)
                && (AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime)
                && (UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime))
            {
                IsIndexCache = true;
            }


            // Counting from the cache calls GetIDList with -1 paging, so the count is the length
            // of the whole unpaged ID list.
            if (AppSetting.IndexCacheLevel > 1 && IsIndexCache)
            {
                IList Indexs = GetIDList(AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, -1, -1);
                return Indexs.Count;
            }

            // Otherwise a COUNT(*) query is built from the same filters; NeedOrder is false
            // because ordering does not change a count.
            DataSession.Open();
            IQuery SQLQuery = QueryBuild("SELECT COUNT(*)", false, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, -1, -1);
            IEnumerator IE = SQLQuery.Enumerable().GetEnumerator();
            IE.MoveNext();
            // The count query yields a single row, so the first enumerated value is the result.
            int RecordCount = (int)IE.Current;
            DataSession.Close();

            return RecordCount;
        }

        #endregion
        #region 相片列表

        /// <summary>
        /// 相片列表 
        /// </summary>
        /// <param name="AlbumID">所属相册ID：非负数</param>
        /// <param name="BlogID">所属博客ID：非负数</param>
        /// <param name="ChannelID">所属频道ID：非负数</param>
        /// <param name="ViewStatus">相片可见状态</param>
        /// <param name="ViewStatusIn">相片可见状态,True为小于等于本值,False为等于本值</param>
        /// <param name="Commend">是否推荐：非负数</param>
        /// <param name="Title">相片名称</param>
        /// <param name="Description">相片说明</param>
        /// <param name="Tag">Tag标签</param>
        /// <param name="AddTimeMix">添加时间起始时间</param>
        /// <param name="AddTimeMax">添加时间结束时间</param>
        /// <param name="UpdateTimeMix">更新时间起始时间</param>
        /// <param name="UpdateTimeMax">更新时间结束时间</param>
        /// <param name="FirstResult">首记录位置</param>
        /// <param name="MaxResults">最大记录数</param>
        /// <returns>相片列表结果集</returns>
        public DataSet LoadDataSet(int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description, string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, int FirstResult, int MaxResults)
        {
            //检查并处理其他参数 略
            bool StringLengthError = false;
            // Same text cleaning as RecordCount, so a listing and its count always see identical
            // filter values.
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", true, false, out StringLengthError);
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", true, false, out StringLengthError);
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", true, false, out StringLengthError);

            IList DataList;
            // With CacheLevel above 2 the rows are assembled from an ID list plus the per-photo
            // cache; otherwise a direct paged query returns full entities.
            if (AppSetting.CacheLevel > 2)
            {
                DataSession.Open();
                IList Indexs = GetIDList(AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, FirstResult, MaxResults);
                ArrayList IDList = new ArrayList();
                ArrayList CacheHaveNot = new ArrayList();
                // Paging values are normalised only after GetIDList has received the raw ones; a
                // negative MaxResults means no limit.
                if (FirstResult < 0) FirstResult = 0;
                if (MaxResults < 0) MaxResults = int.MaxValue;
                // A list from the ID-list cache, or one longer than one page, is the full unpaged
                // list, so paging is applied here; for example 50 cached IDs with FirstResult 20
                // and MaxResults 10 read positions 20 to 29.
                if (Indexs.Count > MaxResults
                    || (AppSetting.IndexCacheLevel > 1 && string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Tag)
                        && AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime
                        && UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime))
                {
                    for (int I = FirstResult; I < Indexs.Count && I - FirstResult < MaxResults; I++)
                    {
                        Braletro.Album.Entity.Photo PhotoData = Braletro.Album.Cache.Photo.Load((int)Indexs[I]);
                        IDList.Add(Indexs[I]);
                        if (PhotoData == null) { CacheHaveNot.Add(Indexs[I]); }
                    }
                }
                else
                {
                    for (int I = FirstResult; I < FirstResult + Indexs.Count && I - FirstResult < MaxResults; I++)
                    {
                        Braletro.Album.Entity.Photo PhotoData = Braletro.Album.Cache.Photo.Load((int)Indexs[I - FirstResult]);
                        IDList.Add(Indexs[I - FirstResult]);
                        if (PhotoData == null) { CacheHaveNot.Add(Indexs[I - FirstResult]); }
                    }
                }

                // IDs missing from the per-photo cache are fetched in one query instead of one
                // load per photo, then cached, so the assembly loop below finds them.
                if (CacheHaveNot.Count > 0)
                {
                    ICriteria Criteria = DataSession.CreateCriteria(typeof(Braletro.Album.Entity.Photo));
                    Disjunction Dis = new Disjunction();
                    for (int I = 0; I < CacheHaveNot.Count; I++)
                    {
                        // Each missing ID adds an "ID = value" term to one OR group; three missing
                        // IDs give one query with three alternatives.
                        Dis.Add(Expression.Eq("ID", CacheHaveNot[I]));
                    }
                    Criteria.Add(Dis);
                    IList LoadDB = Criteria.List();
                    for (int I = 0; I < LoadDB.Count; I++)
                    {
                        Braletro.Album.Entity.Photo PhotoData = (Braletro.Album.Entity.Photo)LoadDB[I];
                        Braletro.Album.Cache.Photo.Insert(PhotoData);
                    }
                }

                // Rows are rebuilt in IDList order through LoadData, so the result keeps the index
                // ordering rather than the order the batched query returned; an ID still not found
                // after the batch load is loaded on its own by LoadData.
                DataList = new ArrayList();
                for (int I = 0; I < IDList.Count; I++)
                {
                    Braletro.Album.Entity.Photo PhotoData = LoadData((int)IDList[I]);
                    DataList.Add(PhotoData);
                }
                DataSession.Close();
            }
            else
            {
                // An empty Select string makes the query return whole Photo entities with ordering
                // and paging applied in the database.
                DataSession.Open();
                IQuery SQLQuery = QueryBuild(string.Empty, true, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, FirstResult, MaxResults);
                DataList = SQLQuery.List();
                DataSession.Close();
            }

            // Either path ends with a list of Photo entities, which is turned into a DataSet
            // shaped by the Photo entity type.
            return NhibernateTools.ConvertDataSet(DataList, typeof(Braletro.Album.Entity.Photo));
        }

        #endregion
        #region 相片索引列表

        /// <summary>
        /// 相片索引列表 
        /// </summary>
        /// <param name="AlbumID">所属相册ID：非负数</param>
        /// <param name="BlogID">所属博客ID：非负数</param>
        /// <param name="ChannelID">所属频道ID：非负数</param>
        /// <param name="ViewStatus">相片可见状态</param>
        /// <param name="ViewStatusIn">相片可见状态,True为小于等于本值,False为等于本值</param>
        /// <param name="Commend">是否推荐：非负数</param>
        /// <param name="Title">相片名称</param>
        /// <param name="Description">相片说明</param>
        /// <param name="Tag">Tag标签</param>
        /// <param name="AddTimeMix">添加时间起始时间</param>
        /// <param name="AddTimeMax">添加时间结束时间</param>
        /// <param name="UpdateTimeMix">更新时间起始时间</param>
        /// <param name="UpdateTimeMax">更新时间结束时间</param>
        /// <param name="FirstResult">首记录位置</param>
        /// <param name="MaxResults">最大记录数</param>
        /// <returns>相片列表结果集</returns>
        private IList GetIDList(int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description, string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, int FirstResult, int MaxResults)
        {
            // Same "plain query" test as RecordCount; it must stay identical, otherwise a count
            // and a listing for the same arguments could come from different sources.
            bool IsIndexCache = false;
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Tag)
                && (AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime)
                && (UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime))
            {
                IsIndexCache = true;
            }

            IList Indexs;
            if (AppSetting.IndexCacheLevel > 1 && IsIndexCache)
            {
                // The key holds only the six scalar filters and no paging, which is why only plain
                // queries are cached here; CleanIndexCache rebuilds exactly this format, so a
                // change to one must be made in the other, for example the key ends
                // "_ViewStatus_-1_ViewStatusIn_False_Commend_-1" for unfiltered calls.
                String CacheKey = AppSetting.CacheName + "_Photo_IDList_AlbumID_" + AlbumID + "_BlogID_" + BlogID + "_ChannelID_" + ChannelID + "_ViewStatus_" + ViewStatus + "_ViewStatusIn_" + ViewStatusIn + "_Commend_" + Commend;
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    Indexs = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    DataSession.Open();
                    // A cache miss always loads the full ordered ID list with -1 paging, so the
                    // cached entry can serve any page; callers do the paging.
                    IQuery SQLQuery = QueryBuild("SELECT Photo.ID", true, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, -1, -1);
                    Indexs = SQLQuery.List();
                    DataSession.Close();

                    // The entry expires after AppSetting.CacheTimeOut seconds at low priority, and
                    // write methods remove it sooner through CleanIndexCache.
                    Cache<IList>.Insert(CacheKey, Indexs, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Low);
                }
            }
            else
            {
                DataSession.Open();
                // Queries that carry text or date filters bypass the cache and page in the
                // database, so they return only the requested slice.
                IQuery SQLQuery = QueryBuild("SELECT Photo.ID", true, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, FirstResult, MaxResults);
                Indexs = SQLQuery.List();
                DataSession.Close();
            }

            return Indexs;
        }

        #endregion
        #region 设置查询器

        /// <summary>
        /// 设置查询器
        /// </summary>
        /// <param name="Select">查询方式：详细数据,查询总数</param>
        /// <param name="NeedOrder">查询排序</param>
        /// <param name="AlbumID">所属相册ID：非负数</param>
        /// <param name="BlogID">所属博客ID：非负数</param>
        /// <param name="ChannelID">所属频道ID：非负数</param>
        /// <param name="ViewStatus">相片可见状态</param>
        /// <param name="ViewStatusIn">相片可见状态,True为小于等于本值,False为等于本值</param>
        /// <param name="Commend">是否推荐：非负数</param>
        /// <param name="Title">相片名称</param>
        /// <param name="Description">相片说明</param>
        /// <param name="Tag">Tag标签</param>
        /// <param name="AddTimeMix">添加时间起始时间</param>
        /// <param name="AddTimeMax">添加时间结束时间</param>
        /// <param name="UpdateTimeMix">更新时间起始时间</param>
        /// <param name="UpdateTimeMax">更新时间结束时间</param>
        /// <param name="FirstResult">首记录位置</param>
        /// <param name="MaxResults">最大记录数</param>
        /// <returns>查询器</returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description, string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, int FirstResult, int MaxResults)
        {
            // Builds one HQL query from the filters; the Select string chooses between COUNT(*),
            // the ID column only, or, when empty, whole entities.
            HQL HQL = new HQL();
            HQL.Select = Select;
            HQL.From = "FROM Braletro.Album.Entity.Photo as Photo";

            //设置OrderBy
            if (NeedOrder)
            {
                // Recommend order comes first only when Commend is greater than 1, then AddTime;
                // count queries skip ordering entirely.
                if (Commend > 1) HQL.OrderExpressionSet("CommendOrder", false);
                HQL.OrderExpressionSet("AddTime", false);
            }

            //设置Where
            if (AlbumID > -1) { HQL.WhereExpressionSet("AlbumID = :AlbumID", "AND"); }
            // A value of -1 or lower means "no filter" for the album, blog, channel and view
            // status arguments; each clause is joined with AND.
            if (BlogID > -1) { HQL.WhereExpressionSet("BlogID = :BlogID", "AND"); }
            if (ChannelID > -1) { HQL.WhereExpressionSet("ChannelID = :ChannelID", "AND"); }
            if (Commend > -1) { HQL.WhereExpressionSet("Commend = :Commend", "AND"); }
            // ViewStatusIn true selects every status up to the given one, false selects exactly
            // that status; for example ViewStatus 3 with ViewStatusIn true matches 1, 2 and 3.
            if (ViewStatus > -1)
            {
                if (ViewStatusIn) HQL.WhereExpressionSet("ViewStatus <= :ViewStatus", "AND");
                else HQL.WhereExpressionSet("ViewStatus = :ViewStatus", "AND");
            }
            // If either date bound moves from its default, both bounds are added, so one open end
            // still produces a full range using the default for the other end.
            if ((AddTimeMix > ConstValue.MixDateTime) || (AddTimeMax < ConstValue.MaxDateTime))
            {
                HQL.WhereExpressionSet("AddTime >= :AddTimeMix", "AND");
                HQL.WhereExpressionSet("AddTime <= :AddTimeMax", "AND");
            }
            if ((UpdateTimeMix > ConstValue.MixDateTime) || (UpdateTimeMax < ConstValue.MaxDateTime))
            {
                HQL.WhereExpressionSet("UpdateTime >= :UpdateTimeMix", "AND");
                HQL.WhereExpressionSet("UpdateTime <= :UpdateTimeMax", "AND");
            }
            // Text filters use LIKE; the values are wrapped in % when bound further down, so they
            // match anywhere in the field.
            if (Title != string.Empty) HQL.WhereExpressionSet("Title Like :Title", "AND");
            if (Description != string.Empty) HQL.WhereExpressionSet("Description Like :Description", "AND");
            if (Tag != string.Empty) HQL.WhereExpressionSet("Tag Like :Tag", "AND");


            // The parameter bindings below must follow exactly the same conditions as the clauses
            // above, because each named parameter in the HQL needs a value and no value may be set
            // for a name the HQL lacks.
            IQuery SQLQuery = DataSession.CreateQuery(HQL.GetHQL());

            if (AlbumID > -1) SQLQuery.SetInt32("AlbumID", AlbumID);
            if (BlogID > -1) SQLQuery.SetInt32("BlogID", BlogID);
            if (ChannelID > -1) SQLQuery.SetInt32("ChannelID", ChannelID);
            if (ViewStatus > -1) SQLQuery.SetInt16("ViewStatus", ViewStatus);
            if (Commend > -1) SQLQuery.SetInt16("Commend", Commend);
            if ((AddTimeMix > ConstValue.MixDateTime) || (AddTimeMax < ConstValue.MaxDateTime))
            {
                // Bounds beyond the default constants are clamped back to them before binding, so
                // the range never reaches outside those limits.
                if (AddTimeMix < ConstValue.MixDateTime) AddTimeMix = ConstValue.MixDateTime;
                if (AddTimeMax > ConstValue.MaxDateTime) AddTimeMax = ConstValue.MaxDateTime;
                SQLQuery.SetDateTime("AddTimeMix", AddTimeMix);
                SQLQuery.SetDateTime("AddTimeMax", AddTimeMax);
            }
            if ((UpdateTimeMix > ConstValue.MixDateTime) || (UpdateTimeMax < ConstValue.MaxDateTime))
            {
                if (UpdateTimeMix < ConstValue.MixDateTime) UpdateTimeMix = ConstValue.MixDateTime;
                if (UpdateTimeMax > ConstValue.MaxDateTime) UpdateTimeMax = ConstValue.MaxDateTime;
                SQLQuery.SetDateTime("UpdateTimeMix", UpdateTimeMix);
                SQLQuery.SetDateTime("UpdateTimeMax", UpdateTimeMax);
            }
            // A title filter "sun" becomes the pattern "%sun%", matching any title that contains
            // it.
            if (Title != string.Empty) SQLQuery.SetString("Title", "%" + Title + "%");
            if (Description != string.Empty) SQLQuery.SetString("Description", "%" + Description + "%");
            if (Tag != string.Empty) SQLQuery.SetString("Tag", "%" + Tag + "%");
            // Negative paging values leave the query unpaged, which is how the ID-list cache gets
            // full lists.
            if (FirstResult > -1) SQLQuery.SetFirstResult(FirstResult);
            if (MaxResults > -1) SQLQuery.SetMaxResults(MaxResults);

            return SQLQuery;
        }

        #endregion
        #region 添加

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="MemberID">发布用户ID</param>
        /// <param name="AlbumID">所属相册ID</param>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="ChannelID">所属频道ID</param>
        /// <param name="Title">相片名称</param>
        /// <param name="Description">相片说明</param>
        /// <param name="Tag">Tag标签</param>
        /// <param name="Password">访问密码</param>
        /// <param name="FileName">文件名</param>
        /// <param name="FilePath">文件存储路径</param>
        /// <param name="FileSize">文件大小</param>
        /// <param name="ViewStatus">相片可见状态</param>
        /// <returns>相片ID</returns>
        public int Add(int MemberID, int AlbumID, int BlogID, int ChannelID, string Title, string Description, string Tag, string Password, string FileName, string FilePath, int FileSize, short ViewStatus)
        {
            // Full-width commas are turned into ASCII commas first so the tag string splits
            // correctly further down.
            Tag = Tag.Replace("，", ",");
            //检查并处理其他参数 略
            bool StringLengthError = false;

            //所属相册ID
            if (AlbumID < 1 || AlbumID > int.MaxValue) throw new ParamsError("AlbumID", "所属相册ID", 1, int.MaxValue);
            //所属博客ID
            if (BlogID < 1 || BlogID > int.MaxValue) throw new ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
            //所属频道ID
            if (ChannelID < 1 || ChannelID > int.MaxValue) throw new ParamsError("ChannelID", "所属频道ID", 1, int.MaxValue);
            //相片名称
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", false, out StringLengthError);
            // Each field is cleaned and length-checked in turn, and the first one out of range
            // throws ParamsError naming that field and its limits.
            if (StringLengthError) throw new ParamsError("Title", "相片名称", 1, 255, "1111110");
            //相片说明
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Description", "相片说明", 0, 2000, "1111000");
            //Tag标签
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Tag", "Tag标签", 0, 255, "1111110");
            //访问密码
            Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Password", "访问密码", 0, 128, "1111110");
            //文件名
            FileName = TextCheck.SafeFilter(FileName, string.Empty, 1, 60, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("FileName", "文件名", 1, 60, "1111110");
            //文件存储路径
            FilePath = TextCheck.SafeFilter(FilePath, string.Empty, 1, 255, "1111100", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("FilePath", "文件存储路径", 1, 255, "1111100");
            //相片可见状态
            if (ViewStatus < Braletro.Album.Common.Dictionary.PhotoViewStatus.MixValue || ViewStatus > Braletro.Album.Common.Dictionary.PhotoViewStatus.MaxValue) throw new ParamsError("ViewStatus", "相片可见状态", Braletro.Album.Common.Dictionary.PhotoViewStatus.MixValue, Braletro.Album.Common.Dictionary.PhotoViewStatus.MaxValue);

            // A non-empty password is stored only as a hash made with the "PasswordEncode"
            // configuration value; an empty password stays empty.
            if (Password != string.Empty)
            {
                Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
            }

            // Each comma-separated tag goes through NewTagHandler; tags whose handler throws are
            // dropped silently and the rest are joined again, so "a,b,c" with "b" failing is
            // stored as "a,c".
            if (Tag != string.Empty)
            {
                Braletro.Public.BusinessRules.Tag TagClass = new Braletro.Public.BusinessRules.Tag();
                string[] Tag_Split = Tag.Split(',');
                Tag = string.Empty;
                foreach (string T_SplitString in Tag_Split)
                {
                    try
                    {
                        TagClass.NewTagHandler(T_SplitString, MemberID, -1, -1);
                        Tag += T_SplitString + ",";
                    }
                    catch { }
                }
                // Every kept tag is appended with a trailing comma, and this removes the last one.
                Tag = Tag.TrimEnd(',');
            }

            // Title and description get bad-word replacement after validation, so the length check
            // applies to the text before replacement.
            Title = Text.BadWordReplace(Title);
            Description = Text.BadWordReplace(Description);


            Braletro.Album.Entity.Photo PhotoData;
            try
            {
                PhotoData = new Braletro.Album.Entity.Photo();
                PhotoData.AlbumID = AlbumID;
                PhotoData.BlogID = BlogID;
                PhotoData.ChannelID = ChannelID;
                PhotoData.Title = Title;
                PhotoData.Description = Description;
                PhotoData.Tags = Tag;
                PhotoData.Password = Password;
                PhotoData.FileName = FileName;
                PhotoData.FilePath = FilePath;
                PhotoData.FileSize = FileSize;
                PhotoData.ViewStatus = ViewStatus;

                // New photos start not recommended with zero order, views and comments, and both
                // timestamps set to the same moment.
                PhotoData.Commend = 1;
                PhotoData.CommendOrder = 0;
                PhotoData.ViewCount = 0;
                PhotoData.CommentCount = 0;
                PhotoData.AddTime = DateTime.Now;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new CreateEntity(Error);
            }

            // The entity Add saves the photo and clears the ID-list caches, so the count below
            // already includes this photo.
            PhotoData = Add(PhotoData);

            // If the album now holds exactly one photo, the new photo is the first and becomes the
            // album cover.
            if (RecordCount(AlbumID, -1, -1) == 1)
            {
                SetCover(PhotoData.ID);
            }

            // The uploader's upload totals grow by FileSize; Delete calls the same method with
            // true to reverse it.
            Braletro.Public.BusinessRules.Member MemberClass = new Braletro.Public.BusinessRules.Member();
            MemberClass.UpdateUploadInfo(MemberID, FileSize, false);

            return PhotoData.ID;
        }

        #endregion
        #region 更新

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="PhotoID">相片ID</param>
        /// <param name="MemberID">发布会员ID</param>
        /// <param name="AlbumID">所属相册ID</param>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="ChannelID">所属频道ID</param>
        /// <param name="Title">相片名称</param>
        /// <param name="Description">相片说明</param>
        /// <param name="Tag">Tag标签</param>
        /// <param name="Password">访问密码</param>
        /// <param name="FileName">文件名</param>
        /// <param name="FilePath">文件存储路径</param>
        /// <param name="ViewStatus">相片可见状态</param>
        public void Update(int PhotoID, int MemberID, int AlbumID, int BlogID, int ChannelID, string Title, string Description, string Tag, string Password, string FileName, string FilePath, short ViewStatus)
        {
            // Editing requires an existing photo; a missing or unloadable photo throws DataIsNull.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("需要编辑的相片");

            short OldViewStatus = PhotoData.ViewStatus;

            //检查并处理其他参数 略
            bool StringLengthError = false;

            //所属相册ID
            if (AlbumID < 1 || AlbumID > int.MaxValue) throw new ParamsError("AlbumID", "所属相册ID", 1, int.MaxValue);
            //所属博客ID
            if (BlogID < 1 || BlogID > int.MaxValue) throw new ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
            //所属频道ID
            if (ChannelID < 1 || ChannelID > int.MaxValue) throw new ParamsError("ChannelID", "所属频道ID", 1, int.MaxValue);
            //相片名称
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Title", "相片名称", 1, 255, "1111110");
            //相片说明
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Description", "相片说明", 0, 2000, "1111000");
            //Tag标签
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Tag", "Tag标签", 0, 255, "1111110");
            //访问密码
            Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Password", "访问密码", 0, 128, "1111110");
            //文件名
            FileName = TextCheck.SafeFilter(FileName, string.Empty, 1, 60, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("FileName", "文件名", 1, 60, "1111110");
            //文件存储路径
            FilePath = TextCheck.SafeFilter(FilePath, string.Empty, 1, 255, "1111100", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("FilePath", "文件存储路径", 1, 255, "1111100");
            //相片可见状态
            if (ViewStatus < Braletro.Album.Common.Dictionary.PhotoViewStatus.MixValue || ViewStatus > Braletro.Album.Common.Dictionary.PhotoViewStatus.MaxValue) throw new ParamsError("ViewStatus", "相片可见状态", Braletro.Album.Common.Dictionary.PhotoViewStatus.MixValue, Braletro.Album.Common.Dictionary.PhotoViewStatus.MaxValue);

            // Bad-word replacement runs after the length checks, as in Add.
            Title = Text.BadWordReplace(Title);
            Description = Text.BadWordReplace(Description);
            // A password equal to the stored value is kept as is and not hashed again, so sending
            // back the stored hash leaves the password unchanged, while any other non-empty value
            // is hashed.
            if (Password != string.Empty && Password != PhotoData.Password)
            {
                Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
            }
            // Cleared before the fields change so cache keys for the old album, blog and channel
            // are removed; the entity Update below clears again for the new values.
            CleanIndexCache(PhotoData);

            try
            {
                PhotoData.AlbumID = AlbumID;
                PhotoData.BlogID = BlogID;
                PhotoData.ChannelID = ChannelID;
                PhotoData.Title = Title;
                PhotoData.Description = Description;
                PhotoData.Tags = Tag;
                PhotoData.Password = Password;
                PhotoData.FileName = FileName;
                PhotoData.FilePath = FilePath;
                PhotoData.ViewStatus = ViewStatus;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new UpdateEntity(Error);
            }

            // Writes the changed entity, refreshes its per-photo cache entry and clears ID-list
            // caches for the new values.
            Update(PhotoData);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="PhotoID">相片ID</param>
        /// <param name="Commend">是否推荐</param>
        /// <param name="CommendOrder">推荐排序</param>
        /// <param name="ViewCount">浏览数量</param>
        /// <param name="CommentCount">评论数量</param>
        public void Update(int PhotoID, short Commend, short CommendOrder, int ViewCount, int CommentCount)
        {
            // Sets the recommend and counter fields without touching text or files; the short
            // values must lie in 0 to 32767.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("需要编辑的相片");

            //检查并处理其他参数 略
            //是否推荐
            if (Commend < 0 || Commend > 32767) throw new ParamsError("Commend", "是否推荐", 0, 32767);
            //推荐排序
            if (CommendOrder < 0 || CommendOrder > 32767) throw new ParamsError("CommendOrder", "推荐排序", 0, 32767);
            //浏览数量
            if (ViewCount < 0 || ViewCount > int.MaxValue) throw new ParamsError("ViewCount", "浏览数量", 0, int.MaxValue);
            //评论数量
            if (CommentCount < 0 || CommentCount > int.MaxValue) throw new ParamsError("CommentCount", "评论数量", 0, int.MaxValue);

            // Clearing before the change drops cached lists keyed by the old Commend value; the
            // entity Update later clears the ones for the new value.
            CleanIndexCache(PhotoData);

            try
            {
                PhotoData.Commend = Commend;
                PhotoData.CommendOrder = CommendOrder;
                PhotoData.ViewCount = ViewCount;
                PhotoData.CommentCount = CommentCount;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new UpdateEntity(Error);
            }

            Update(PhotoData);
        }

        #endregion
        #region 删除

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="PhotoID">相片ID</param>
        public void Delete(int PhotoID)
        {
            // Deleting an unknown ID throws DataIsNull before any file or cover work.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("需要删除的相片");

            //删除文件
            string FilePath = PhotoData.FilePath;
            // The album cover is stored as the small-image path, so the small path of this photo
            // is what identifies it as the cover.
            string SmallFilePath = Braletro.Album.Common.Helper.ConvertSmallPhotoPath(FilePath);
            // Stored paths use forward slashes; they are turned into backslashes and appended to
            // AppSetting.UploadPath to reach the files on disk.
            string FilePath_Physical = AppSetting.UploadPath + FilePath.Replace("/", "\\");
            string SmallFilePath_Physical = AppSetting.UploadPath + SmallFilePath.Replace("/", "\\");

            Album AlbumClass = new Album();
            Braletro.Album.Entity.Album AlbumData = AlbumClass.LoadData(PhotoData.AlbumID);
            // When this photo is the album cover, a neighbouring photo takes over before the row
            // is deleted, while this photo is still in the ID list.
            if (AlbumData.CoverPhoto == SmallFilePath)
            {
                // Asks for the previous photo with wrap-around; only when the album holds just
                // this photo does the result equal its own ID.
                int PreNextID = GetPreNextID(PhotoData.AlbumID, PhotoData.ID, false, true);
                string NewCoverPhoto;
                // The album's only photo leaves the album with an empty cover.
                if (PreNextID == PhotoData.ID)
                {
                    NewCoverPhoto = string.Empty;
                }
                else
                {
                    string PreNextPhotoPath = LoadData(PreNextID).FilePath;
                    // The new cover path inserts "Small" before the last dot, for example
                    // "a/b/pic.jpg" becomes "a/b/picSmall.jpg".
                    NewCoverPhoto = PreNextPhotoPath.Substring(0, PreNextPhotoPath.LastIndexOf(".")) + "Small" + PreNextPhotoPath.Substring(PreNextPhotoPath.LastIndexOf("."));
                }
                // The cover is changed before the files are deleted, so the album never points at
                // a removed photo once deletion starts.
                AlbumClass.SetCover(PhotoData.AlbumID, NewCoverPhoto);
            }

            int PhotoIndex = IndexOf(PhotoData.AlbumID, PhotoData.ID);
            // Both the original and the small image are deleted from disk before the database row.
            File.Delete(FilePath_Physical);
            File.Delete(SmallFilePath_Physical);
            // Upload totals are booked to the member who owns the blog the photo belongs to, and
            // reduced by the photo's FileSize.
            int MemberID = new Braletro.Blog.BusinessRules.Blog().LoadData(PhotoData.BlogID).MemberID;
            new Braletro.Public.BusinessRules.Member().UpdateUploadInfo(MemberID, PhotoData.FileSize, true);

            // The entity Delete removes the photo's comments and row, then its cache entries.
            Delete(PhotoData);
        }

        #endregion
        #region 设为相册封面
        /// <summary>
        /// 设为相册封面
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <returns>操作结果</returns>
        public bool SetCover(int PhotoID)
        {
            // Makes a photo the cover by storing its small-image path on its album; the result is
            // always true.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            string SmallFilePath = Braletro.Album.Common.Helper.ConvertSmallPhotoPath(PhotoData.FilePath);

            Album AlbumClass = new Album();
            AlbumClass.SetCover(PhotoData.AlbumID, SmallFilePath);
            return true;
        }
        #endregion
        #region 添加照片Tag
        /// <summary>
        /// 添加照片Tag
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <param name="Tag">添加的标签</param>
        /// <returns>添加该标签后的整个标签字符串</returns>
        public string AddTag(int PhotoID, string Tag)
        {
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("编辑的相片");

            // Trailing commas are trimmed so the join never produces an empty item; stored "a,b,"
            // plus "c" becomes "a,b,c".
            string NewTag = PhotoData.Tags.TrimEnd(',');
            if (string.IsNullOrEmpty(NewTag))
            {
                NewTag = Tag;
            }
            else
            {
                // The new tag is appended as given; an existing copy of the same tag is not
                // checked for.
                NewTag = NewTag + "," + Tag;
            }
            PhotoData.Tags = NewTag;
            Update(PhotoData);
            return NewTag;
        }
        #endregion
        #region 删除照片Tag
        /// <summary>
        /// 删除照片Tag
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <param name="Tag">删除的标签</param>
        /// <returns>删除该标签的整个标签字符串</returns>
        public string DelTag(int PhotoID, string Tag)
        {
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("编辑的相片");

            // Wrapping the list in commas lets only whole items match: deleting "b" from "a,b,c"
            // gives ",a,b,c," then ",a,c," then "a,c", while "bb" is left alone; replacement does
            // not overlap, so in "a,b,b" only one "b" is removed.
            PhotoData.Tags = ("," + PhotoData.Tags.Trim(',') + ",").Replace("," + Tag + ",", ",").Trim(',');
            Update(PhotoData);
            return PhotoData.Tags;
        }
        #endregion
        #region 更新探索名称
        /// <summary>
        /// 更新探索名称
        /// </summary>
        /// <param name="PhotoID">相片ID</param>
        /// <param name="Title">相片名称</param>
        public void UpdateTitle(int PhotoID, string Title)
        {
            // Changes only the title, with the same length check and bad-word replacement as Add.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("编辑的相片");

            //检查并处理其他参数 略
            bool StringLengthError = false;
            //相片名称
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Title", "相片名称", 1, 255, "1111110");

            Title = Text.BadWordReplace(Title);
            // The index caches are cleared before and again inside the entity Update.
            CleanIndexCache(PhotoData);

            try
            {
                PhotoData.Title = Title;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new UpdateEntity(Error);
            }

            Update(PhotoData);
        }
        #endregion
        #region 更新照片说明
        /// <summary>
        /// 更新照片说明
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <param name="Description">相片说明</param>
        public void UpdateDescription(int PhotoID, string Description)
        {
            // Changes only the description, with a limit of 2000 characters.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("编辑的相片");

            //检查并处理其他参数 略
            bool StringLengthError = false;
            //相片说明
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Description", "相片说明", 0, 2000, "1111000");

            Description = Text.BadWordReplace(Description);
            // Cleared before the change and again after the save.
            CleanIndexCache(PhotoData);

            try
            {
                PhotoData.Description = Description;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new UpdateEntity(Error);
            }

            Update(PhotoData);
        }
        #endregion
        #region  更新探索可见性
        /// <summary>
        /// 更新探索可见性
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <param name="ViewStatus">相片可见状态</param>
        /// <param name="Password">访问密码</param>
        public void UpdateViewStatus(int PhotoID, short ViewStatus, string Password)
        {
            // Sets view status (1 to 5) and password together, because both decide who may see the
            // photo.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("编辑的相片");

            //检查并处理其他参数 略
            bool StringLengthError = false;
            //相片可见状态
            if (ViewStatus < Braletro.Album.Common.Dictionary.PhotoViewStatus.MixValue || ViewStatus > Braletro.Album.Common.Dictionary.PhotoViewStatus.MaxValue) throw new ParamsError("ViewStatus", "相片可见状态", Braletro.Album.Common.Dictionary.PhotoViewStatus.MixValue, Braletro.Album.Common.Dictionary.PhotoViewStatus.MaxValue);
            //访问密码
            Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out StringLengthError);
            if (StringLengthError) throw new ParamsError("Password", "访问密码", 0, 128, "1111110");

            // Same hashing rule as the full Update: a value equal to the stored hash is kept, an
            // empty value clears the password.
            if (Password != string.Empty && Password != PhotoData.Password)
            {
                Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
            }
            // The view status is part of the ID-list cache key, so every cached combination for
            // this photo's album, blog and channel is cleared.
            CleanIndexCache(PhotoData);

            try
            {
                PhotoData.ViewStatus = ViewStatus;
                PhotoData.Password = Password;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new UpdateEntity(Error);
            }

            Update(PhotoData);
        }
        #endregion
        #region 更新所属相册
        /// <summary>
        /// 更新所属相册
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <param name="AlbumID">相册ID</param>
        public void UpdateAlbumID(int PhotoID, int AlbumID)
        {
            // Moves the photo to another album; the album ID must be at least 1.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("编辑的相片");

            //检查并处理其他参数 略
            //所属相册ID
            if (AlbumID < 1 || AlbumID > int.MaxValue) throw new ParamsError("AlbumID", "所属相册ID", 1, int.MaxValue);
            // Clearing before reassigning drops cached lists for the old album; the entity Update
            // clears those for the new album.
            CleanIndexCache(PhotoData);

            try
            {
                PhotoData.AlbumID = AlbumID;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new UpdateEntity(Error);
            }

            Update(PhotoData);
        }
        #endregion
        #region 更新所属频道
        /// <summary>
        /// 更新所属频道
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <param name="ChannelID">频道ID</param>
        public void UpdateChannelID(int PhotoID, int ChannelID)
        {
            // Moves the photo to another channel; the channel ID must be at least 1.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) throw new DataIsNull("编辑的相片");

            //检查并处理其他参数 略
            //所属频道ID
            if (ChannelID < 1 || ChannelID > int.MaxValue) throw new ParamsError("ChannelID", "所属频道ID", 1, int.MaxValue);
            // Clearing before reassigning drops cached lists for the old channel.
            CleanIndexCache(PhotoData);

            try
            {
                PhotoData.ChannelID = ChannelID;
                PhotoData.UpdateTime = DateTime.Now;
            }
            catch (Exception Error)
            {
                throw new UpdateEntity(Error);
            }

            Update(PhotoData);
        }
        #endregion

        #region 获取排序第几的照片ID

        /// <summary>
        /// 获取排序第几的照片ID
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="PhotoID">照片排名</param>
        /// <returns>照片ID</returns>
        public int IndexOf(int AlbumID, int PhotoID)
        {
            // Uses the album's full, unfiltered ID list in query order, so the position matches
            // how the album lists its photos.
            IList IDList = GetIDList
                (
                     AlbumID
                    , -1
                    , -1
                    , -1
                    , false
                    , -1
                    , string.Empty
                    , string.Empty
                    , string.Empty
                    , ConstValue.MixDateTime
                    , ConstValue.MaxDateTime
                    , ConstValue.MixDateTime
                    , ConstValue.MaxDateTime
                    , -1
                    , -1
                );
            // Returns the zero-based position of the photo in that list, or -1 when it is not in
            // the album.
            return IDList.IndexOf(PhotoID);
        }

        #endregion
        #region 获取下一张或上一张照片ID
        /// <summary>
        /// 获取下一张或上一张照片ID
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="PhotoID">当前照片ID</param>
        /// <param name="IsNext">获取上一张(False) or 下一张(True)照片ID</param>
        /// <param name="Rotative">当到头时是否环回重计数（是：回到初始照片）</param>
        /// <returns>上一张或下一张照片ID</returns>
        public int GetPreNextID(int AlbumID, int PhotoID, bool IsNext, bool Rotative)
        {
            // Works on the album's full ID list in the query's order, so "next" and "previous"
            // follow the listing order.
            IList IDList = GetIDList(AlbumID, -1, -1, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, -1, -1);
            int Rank = IDList.IndexOf(PhotoID);
            int NewPhotoID;
            if (IsNext)
            {
                // Past the end, wrap-around returns the first ID; without it the current ID comes
                // back; for list [7,5,3] and photo 3, next gives 7 with Rotative and 3 without.
                if (Rank + 1 >= IDList.Count)
                {
                    if (Rotative) NewPhotoID = (int)IDList[0];
                    else NewPhotoID = (int)IDList[Rank];
                }
                else
                {
                    NewPhotoID = (int)IDList[Rank + 1];
                }
            }
            else
            {
                // At the start, wrap-around returns the last ID; with [7,5,3], previous of 7 gives
                // 3 with Rotative and 7 without.
                if (Rank == 0)
                {
                    if (Rotative) NewPhotoID = (int)IDList[IDList.Count - 1];
                    else NewPhotoID = (int)IDList[Rank];
                }
                else
                {
                    NewPhotoID = (int)IDList[Rank - 1];
                }
            }
            return NewPhotoID;
        }
        #endregion
        #region 获取相应ID的照片ID
        /// <summary>
        /// 获取相应ID的照片ID
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="Num">相册中照片的顺序</param>
        /// <returns>照片ID</returns>
        public int GetIDByNum(int AlbumID, int Num)
        {
            IList IDList = GetIDList
                (
                     AlbumID
                    , -1
                    , -1
                    , -1
                    , false
                    , -1
                    , string.Empty
                    , string.Empty
                    , string.Empty
                    , ConstValue.MixDateTime
                    , ConstValue.MaxDateTime
                    , ConstValue.MixDateTime
                    , ConstValue.MaxDateTime
                    , -1
                    , -1
                );
            // Num counts from 1, so Num 1 gives the first ID; zero, negative or too large numbers
            // and an empty album all return 0, for example Num 4 on a three-photo album.
            if (Num >= 1 && IDList.Count >= 1 && Num <= IDList.Count)
            {
                return (int)IDList[Num - 1];
            }
            else
            {
                return 0;
            }
        }
        #endregion
        #region 更新照片被浏览数量
        /// <summary>
        /// 更新照片被浏览数量
        /// </summary>
        /// <param name="PhotoID">照片ID</param>
        /// <param name="IPAddress">访问来源IP</param>
        public void UpdateViewCount(int PhotoID, string IPAddress)
        {
            // An unknown photo is ignored instead of raising an error, so a view request never
            // fails on a missing photo.
            Braletro.Album.Entity.Photo PhotoData = LoadData(PhotoID);
            if (PhotoData == null) { return; }

            Braletro.Public.BusinessRules.IPOnline IPOnlineClass = new Braletro.Public.BusinessRules.IPOnline();
            // The count rises only when IPOnline.Check returns false for this address and photo
            // ID.
            if (!IPOnlineClass.Check(IPAddress, "Braletro.Blog.Photo", PhotoID))
            {
                PhotoData.ViewCount = PhotoData.ViewCount + 1;
                // The count is written to the database only when it reaches a multiple of
                // AppSetting.CountSave; with CountSave 10 the step from 19 to 20 saves, steps in
                // between are not written.
                if (PhotoData.ViewCount % AppSetting.CountSave == 0)
                {
                    Update(PhotoData);
                }
            }
        }
        #endregion

        #region 添加

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="PhotoData">照片信息实体</param>
        /// <returns>照片信息实体</returns>
        public Braletro.Album.Entity.Photo Add(Braletro.Album.Entity.Photo PhotoData)
        {
            // Saves a new entity and flushes at once; any failure becomes InsertData, and the
            // session is closed on every path.
            try
            {
                DataSession.Open();
                DataSession.Save(PhotoData);
                DataSession.Flush();
            }
            catch (Exception Error)
            {
                throw new InsertData(Error);
            }
            finally
            {
                DataSession.Close();
            }

            //清除此对象不需要加载它上级的索引缓存
            CleanIndexCache(PhotoData);
            // The saved entity is returned so callers can read the ID it received.
            return PhotoData;
        }
        #endregion
        #region 更新
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="PhotoData">照片信息实体</param>
        public void Update(Braletro.Album.Entity.Photo PhotoData)
        {
            // Writes an existing entity; failures become UpdateData and the session is always
            // closed.
            try
            {
                DataSession.Open();
                DataSession.Update(PhotoData);
                DataSession.Flush();
            }
            catch (Exception Error)
            {
                throw new UpdateData(Error);
            }
            finally
            {
                DataSession.Close();
            }

            // The per-photo cache is refreshed only after a successful write, then the ID-list
            // caches for the entity's current values are cleared.
            Braletro.Album.Cache.Photo.Update(PhotoData);
            //清除此对象不需要加载它上级的索引缓存
            CleanIndexCache(PhotoData);
        }
        #endregion
        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="PhotoData">照片信息实体</param>
        public void Delete(Braletro.Album.Entity.Photo PhotoData)
        {
            // Removes the photo's comments inside the same open session before the photo row, and
            // wraps any failure as DeleteData.
            try
            {
                DataSession.Open();
                //删除照片评论
                new Braletro.Public.BusinessRules.Comment().Delete("Braletro.Album.Photo", PhotoData.BlogID, PhotoData.ID);
                //删除照片
                DataSession.Delete(PhotoData);
                DataSession.Flush();
            }
            catch (Exception Error)
            {
                throw new DeleteData(Error);
            }
            finally
            {
                DataSession.Close();
            }

            // After a successful delete the photo's cache entry is removed and the whole
            // ArrayList-typed cache is cleared.
            Braletro.Album.Cache.Photo.Delete(PhotoData.ID);
            Cache<ArrayList>.Clear();
        }

        #endregion
        #region 清除照片实体环境中的索引缓存
        /// <summary>
        /// 清除照片实体环境中的索引缓存
        /// </summary>
        /// <param name="PhotoData">照片信息实体</param>
        public void CleanIndexCache(Braletro.Album.Entity.Photo PhotoData)
        {
            // Every ID-list cache key that could contain this photo is rebuilt and deleted: each
            // position is either -1 for "no filter" or the photo's own value.
            string[] AlbumIDs = new string[] { "-1", PhotoData.AlbumID.ToString() };
            string[] BlogIDs = new string[] { "-1", PhotoData.BlogID.ToString() };
            string[] ChannelIDs = new string[] { "-1", PhotoData.ChannelID.ToString() };
            Dictionary<int, string> PhotoViewStatus = Braletro.Album.Common.Dictionary.PhotoViewStatus.Get();
            // View statuses come from the status dictionary, plus -1 for "no filter", so every
            // status a caller could have queried is covered.
            string[] ViewStatus = new string[PhotoViewStatus.Count + 1];
            ViewStatus[0] = "-1";
            int i = 1;
            foreach (KeyValuePair<int, string> KVP in PhotoViewStatus)
            {
                ViewStatus[i] = KVP.Key.ToString();
                i++;
            }
            // Both ViewStatusIn values are covered because either form could have cached a list
            // containing this photo.
            string[] ViewStatusIn = new string[] { true.ToString(), false.ToString() };
            string[] Commend = new string[] { "-1", PhotoData.Commend.ToString() };

            // The nested loops give 2 × 2 × 2 × (statuses + 1) × 2 × 2 keys; with five statuses
            // that is 32 × 6 = 192 deletions.
            for (int I_AlbumID = 0; I_AlbumID < AlbumIDs.Length; I_AlbumID++)
            {
                for (int I_BlogID = 0; I_BlogID < BlogIDs.Length; I_BlogID++)
                {
                    for (int I_ChannelID = 0; I_ChannelID < ChannelIDs.Length; I_ChannelID++)
                    {
                        for (int I_ViewStatus = 0; I_ViewStatus < ViewStatus.Length; I_ViewStatus++)
                        {
                            for (int I_ViewStatusIn = 0; I_ViewStatusIn < ViewStatusIn.Length; I_ViewStatusIn++)
                            {
                                for (int I_Commend = 0; I_Commend < Commend.Length; I_Commend++)
                                {
                                    // Must produce exactly the key format GetIDList builds,
                                    // otherwise stale lists would survive a change.
                                    string CacheKey = new StringBuilder()
                                        .Append(AppSetting.CacheName)
                                        .Append("_Photo_IDList_AlbumID_" + AlbumIDs[I_AlbumID])
                                        .Append("_BlogID_" + BlogIDs[I_BlogID])
                                        .Append("_ChannelID_" + ChannelIDs[I_ChannelID])
                                        .Append("_ViewStatus_" + ViewStatus[I_ViewStatus])
                                        .Append("_ViewStatusIn_" + ViewStatusIn[I_ViewStatusIn])
                                        .Append("_Commend_" + Commend[I_Commend])
                                        .ToString();
                                    // Deleting a key that is not cached is part of the normal
                                    // flow, since most combinations were never queried.
                                    Cache<IList>.Delete(CacheKey);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
