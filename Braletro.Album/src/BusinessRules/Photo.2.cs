/*
 * Reads, searches and changes photo records on top of a shared NHibernate session (DataSession), a
 * per-photo cache (CachePhoto) and a cache of photo-ID lists (Cache<IList>) keyed by filter
 * values. Single reads go through LoadData, which tries the per-photo cache before the database.
 * Searches turn their filters into HQL through QueryBuild, and GetIDList can serve unfiltered
 * lists from the ID-list cache. Each write ends in the entity-level Add, Update or Delete, which
 * persist the row and then refresh or clear the caches. CleanIndexCache rebuilds the same key
 * format GetIDList uses, so the two must change together.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Expression;

using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using EntityPhoto = Braletro.Album.Entity.Photo;
using CachePhoto = Braletro.Album.Cache.Photo;
using Member = Braletro.Public.BusinessRules.Member;
using IPOnline = Braletro.Public.BusinessRules.IPOnline;
using Album = Braletro.Album.BusinessRules.Album;
using Comment = Braletro.Public.BusinessRules.Comment;
using Tag = Braletro.Public.BusinessRules.Tag;
using ViewStatusDictionary = Braletro.Album.Common.Dictionary.PhotoViewStatus;
using Helper = Braletro.Album.Common.Helper;

namespace Braletro.Album.BusinessRules
{
    /// <summary>
	/// 类名：Photo
	/// 描述：相片类
	/// </summary>
	public class Photo: BaseClass 
	{

		#region 获取相片数据

		/// <summary>
		/// 获取一条相片数据
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <returns>相片数据对象</returns>
        public EntityPhoto LoadData(int PhotoID)
        {
            // IDs below 1 return null without touching the cache or the database.
            if (PhotoID < 1) { return null; }

            // A per-photo cache hit returns at once and no session is opened.
            EntityPhoto PhotoData = CachePhoto.Load(PhotoID);
            if (PhotoData != null) { return PhotoData; }

            #region NH

            // Any exception from the load is caught, and the session is closed before null is
            // returned, so a failed lookup never leaves the session open.
            DataSession.Open();
            try
            {
                Object o = DataSession.Load(typeof(EntityPhoto), PhotoID);
                PhotoData = o as EntityPhoto;
            }
            catch
            {
                DataSession.Close();
                return null;
            }
            DataSession.Close();

            #endregion

            // Only a record whose ID matches the requested one is cached and returned.
            if (PhotoData.ID != PhotoID) { return null; }

            // Filling the cache here lets later LoadData calls, including the ones LoadDataSet
            // makes, skip the database for this ID.
            CachePhoto.Insert(PhotoData);

            return PhotoData;
        }

		#endregion

		#region 获取相关数据集

		/// <summary>
		/// 获取符合搜索条件相片的数目
		/// </summary>
		/// <returns>数量</returns>
		public int RecordCount(int AlbumID, int BlogID, int ChannelID)
		{
			// -1 means no filter for ViewStatus and Commend, and empty strings mean no text
			// filter. The MixDateTime/MaxDateTime pair means no date range, so QueryBuild adds no
			// WHERE clause for any of them.
			return RecordCount(AlbumID, BlogID, ChannelID, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime);
		}

		/// <summary>
		/// 获取相片列表数据集
		/// </summary>
		/// <returns>相片数据集合</returns>
		public DataSet LoadDataSet(int AlbumID, int BlogID, int ChannelID, int FirstResult, int MaxResults)
		{
			// Same defaults as the count overload, with paging passed through.
			return LoadDataSet(AlbumID, BlogID, ChannelID, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, FirstResult, MaxResults);
		}

		/// <summary>
		/// 获取符合搜索条件相片的数目
		/// </summary>
		/// <param name="Title">Title</param>
		/// <param name="Description">Description</param>
		/// <param name="Tag">Tag</param>
		/// <param name="ViewStatus">ViewStatus</param>
		/// <param name="ViewStatusIn">ViewStatusIn</param>
		/// <param name="AddTimeMix">AddTimeMix</param>
		/// <param name="AddTimeMax">AddTimeMax</param>
		/// <param name="UpdateTimeMix">UpdateTimeMix</param>
		/// <param name="UpdateTimeMax">UpdateTimeMax</param>
		/// <returns>数量</returns>
		public int RecordCount(int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description,string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax)
		{
			// The Flag result is never checked here, so search text only goes through the filter
			// and is never rejected, unlike in Add and Update.
			bool Flag;
			Title=TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", true, false, out Flag);
			Description=TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", true, false, out Flag);
			Tag=TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", true, false, out Flag);

			// IsIndex is true only when there is no text or date filter. The result then depends
			// only on the ID, status and Commend values, which are exactly the parts of the
			// ID-list cache key.
			bool IsIndex = false;
			if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Tag) && AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime && UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime) 
			{
				IsIndex = true;
			}
			// 使用索引缓存
			if (AppSetting.IndexCacheLevel > 1 && IsIndex) 
			{
                // The count is the length of the full cached ID list for this key. Paging is
                // passed as -1, -1 so the list is not cut.
                IList alIndex = GetIDList(AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, -1, -1);
				return alIndex.Count;
			}
			// Otherwise the database counts the rows. NeedOrder is false because ordering cannot
			// change a count.
			DataSession.Open();

			IQuery Query;
			Query = QueryBuild("SELECT COUNT(*)", false, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, -1, -1);
			// The COUNT query yields one row, so only the first element is read and cast to int.
			IEnumerator IE = Query.Enumerable().GetEnumerator();
			IE.MoveNext();
			int ResultCount = (int)IE.Current;

			DataSession.Close();

			return ResultCount;
		}

		/// <summary>
		/// 获取符合搜索条件的相片数据集合
		/// </summary>
		/// <returns>相片数据集合</returns>
		public DataSet LoadDataSet(int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description, string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, int FirstResult, int MaxResults)
		{
            // Same non-rejecting filtering as in RecordCount.
            bool Flag;
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", true, false, out Flag);
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", true, false, out Flag);
            Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", true, false, out Flag);

            IList DataList;
            // Above cache level 2, IDs are fetched first, entities come from the per-photo cache,
            // and any misses are loaded in one batch. Otherwise full entities are queried directly
            // with paging done in the database.
            if (AppSetting.CacheLevel > 2)
            {
                DataSession.Open();
                // GetIDList gets the raw paging values before they are normalised below.
                IList AlIndex = GetIDList(AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, FirstResult, MaxResults);
                EntityPhoto Photo_Data;

                ArrayList alDataList = new ArrayList();
                ArrayList alToBind = new ArrayList();

                // A negative FirstResult is treated as 0 and a negative MaxResults as no limit.
                if (FirstResult < 0) { FirstResult = 0; }
                if (MaxResults < 0) { MaxResults = Int32.MaxValue; }
                // GetIDList returns either the full cached list, when the filter is plain and
                // IndexCacheLevel > 1, or a list already paged by the database. The full list is
                // indexed from FirstResult. Example: FirstResult 20, MaxResults 10 and 45 cached
                // IDs read AlIndex[20..29].
                if (AlIndex.Count > MaxResults || (AppSetting.IndexCacheLevel > 1 && string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Tag) && AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime && UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime))
                {
                    for (int i = FirstResult; i < AlIndex.Count && i < FirstResult + MaxResults; i++)
                    {
                        Photo_Data = CachePhoto.Load((int)AlIndex[i]);
                        alDataList.Add(AlIndex[i]);
                        // IDs missing from the per-photo cache are collected so that one query can
                        // load them all.
                        if (Photo_Data == null) { alToBind.Add(AlIndex[i]); }
                    }
                }
                else
                {
                    // Here the list already holds only the page, so i keeps the page's absolute
                    // range but reads from index 0. Example: FirstResult 20 and 10 IDs give i =
                    // 20..29, which reads AlIndex[0..9].
                    for (int i = FirstResult; i < FirstResult + AlIndex.Count && i < FirstResult + MaxResults; i++)
                    {
                        Photo_Data = CachePhoto.Load((int)AlIndex[i - FirstResult]);
                        alDataList.Add(AlIndex[i - FirstResult]);
                        if (Photo_Data == null) { alToBind.Add(AlIndex[i - FirstResult]); }
                    }
                }
                // One criteria query ORs an ID equality per missing photo. Each result is put in
                // the per-photo cache so the LoadData loop below finds it there.
                if (alToBind.Count > 0)
                {
                    ICriteria criteria = DataSession.CreateCriteria(typeof(EntityPhoto));

                    Disjunction dj = new Disjunction();
                    for (int i = 0; i < alToBind.Count; i++)
                    {
                        dj.Add(Expression.Eq("ID", alToBind[i]));
                    }
                    criteria.Add(dj);

                    IList Cache_List = criteria.List();
                    for (int i = 0; i < Cache_List.Count; i++)
                    {
                        Photo_Data = (EntityPhoto)Cache_List[i];
                        CachePhoto.Insert(Photo_Data);
                    }
                }
                // Results are built in ID-list order, which keeps the query ordering instead of
                // the order the batch query returned.
                DataList = new ArrayList();
                for (int i = 0; i < alDataList.Count; i++)
                {
                    Photo_Data = LoadData((int)alDataList[i]);
                    DataList.Add(Photo_Data);
                }
                DataSession.Close();
            }
            else
            {
                DataSession.Open();

                // An empty Select returns whole entities, with ordering and paging applied by the
                // query.
                IQuery Query = QueryBuild(string.Empty, true, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, FirstResult, MaxResults);
                DataList = Query.List();

                DataSession.Close();
            }
            // The entity list is turned into a DataSet by the shared NHibernate helper.
            return NhibernateTools.ConvertDataSet(DataList, typeof(EntityPhoto));
		}

		/// <summary>
		/// 查找符合条件的相片ID聚集
		/// </summary>
		/// <returns>list</returns>
		private IList GetIDList(int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description, string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, int FirstResult, int MaxResults) 
		{
			// Same plain-filter test as in RecordCount. Only when it holds do the cache-key parts
			// fully describe the query.
			bool IsIndex = false;
			if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Tag) && AddTimeMix == ConstValue.MixDateTime && AddTimeMax == ConstValue.MaxDateTime && UpdateTimeMix == ConstValue.MixDateTime && UpdateTimeMax == ConstValue.MaxDateTime) 
			{
				IsIndex = true;
			}

			IList List;

			// 使用访问频率更高的索引缓存
			if (AppSetting.IndexCacheLevel > 1 && IsIndex != false) 
			{
				// 查找索引缓存
				string CacheKey = AppSetting.CacheName + "_Photo_IDList_AlbumID_" + AlbumID + "_BlogID_" + BlogID + "_ChannelID_" + ChannelID + "_ViewStatus_" + ViewStatus + "_ViewStatusIn_" + ViewStatusIn + "_Commend_" + Commend;

				// A non-null entry is used as is, without a database call.
				if (Cache<IList>.Get(CacheKey) != null) 
				{
					List = (IList)Cache<IList>.Get(CacheKey);
				} 
				else 
				{
					DataSession.Open();
					IQuery Query = QueryBuild("SELECT Photo.ID", true, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, -1, -1);
					List = Query.List();
					DataSession.Close();

					// Entries expire after CacheTimeOut seconds, and CleanIndexCache removes the
					// affected keys sooner whenever a photo is written.
					Cache<IList>.Insert(CacheKey, List, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
				}
			} 
			else 
			{
				// Without the ID-list cache, paging runs in the database, so the list holds only
				// the requested page.
				DataSession.Open();

				IQuery Query = QueryBuild("SELECT Photo.ID", true, AlbumID, BlogID, ChannelID, ViewStatus, ViewStatusIn, Commend, Title, Description, Tag, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, FirstResult, MaxResults);
				List = Query.List();

				DataSession.Close();
			}

			return List;
		}

		/// <summary>
		/// 构建相片数据检索对象
		/// </summary>
		/// <returns>query对象</returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int AlbumID, int BlogID, int ChannelID, short ViewStatus, bool ViewStatusIn, short Commend, string Title, string Description, string Tag, DateTime AddTimeMix, DateTime AddTimeMax, DateTime UpdateTimeMix, DateTime UpdateTimeMax, int FirstResult, int MaxResults)
        {
            // Each WHERE clause added below is guarded by a condition that is repeated when its
            // parameter is bound further down. The two must stay in step so that every :name in
            // the HQL gets exactly one value.
            HQL hql = new HQL();

            hql.Select = Select;
            hql.From = "FROM Braletro.Album.Entity.Photo as Photo";

            if (NeedOrder)
            {
                // Commend is used only for ordering here and never appears in the WHERE clause.
                // Values above 1 sort by CommendOrder before AddTime.
                if (Commend > 1)
                {
                    hql.OrderExpressionSet("CommendOrder", false);
                }
                hql.OrderExpressionSet("AddTime", false);
            }

            // Any value above -1, including 0, adds an equality filter.
            if (AlbumID > -1)
            {
                hql.WhereExpressionSet("AlbumID = :AlbumID", "AND");
            }
            if (BlogID > -1)
            {
                hql.WhereExpressionSet("BlogID = :BlogID", "AND");
            }
            if (ChannelID > -1)
            {
                hql.WhereExpressionSet("ChannelID = :ChannelID", "AND");
            }

            if (ViewStatus > -1)
            {
                // With ViewStatusIn the filter takes every status up to the given one, for example
                // ViewStatus 3 matches 1, 2 and 3. Otherwise it takes only that exact status.
                if (ViewStatusIn)
                {
                    hql.WhereExpressionSet("ViewStatus <= :ViewStatus", "AND");
                }
                else
                {
                    hql.WhereExpressionSet("ViewStatus = :ViewStatus", "AND");
                }
            }

            // A changed bound on either side adds both comparisons, so a one-sided range uses the
            // sentinel for the other bound.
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

            // Comparing against string.Empty works because the callers pass filtered strings, with
            // empty meaning no filter.
            if (Title != string.Empty)
            {
                hql.WhereExpressionSet("Title Like :Title", "AND");
            }
            if (Description != string.Empty)
            {
                hql.WhereExpressionSet("Description Like :Description", "AND");
            }
            if (Tag != string.Empty)
            {
                hql.WhereExpressionSet("Tag Like :Tag", "AND");
            }

            IQuery Query = DataSession.CreateQuery(hql.GetHQL());

            if (AlbumID > -1)
            {
                Query.SetInt32("AlbumID", AlbumID);
            }
            if (BlogID > -1)
            {
                Query.SetInt32("BlogID", BlogID);
            }
            if (ChannelID > -1)
            {
                Query.SetInt32("ChannelID", ChannelID);
            }
            if (ViewStatus > -1)
            {
                Query.SetInt16("ViewStatus", ViewStatus);
            }

            if (AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
            {
                // Out-of-range bounds are clamped to the sentinel values before binding.
                if (AddTimeMix < ConstValue.MixDateTime) { AddTimeMix = ConstValue.MixDateTime; }
                if (AddTimeMax > ConstValue.MaxDateTime) { AddTimeMax = ConstValue.MaxDateTime; }
                Query.SetDateTime("AddTimeMix", AddTimeMix);
                Query.SetDateTime("AddTimeMax", AddTimeMax);
            }
            if (UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
            {
                if (UpdateTimeMix < ConstValue.MixDateTime) { UpdateTimeMix = ConstValue.MixDateTime; }
                if (UpdateTimeMax > ConstValue.MaxDateTime) { UpdateTimeMax = ConstValue.MaxDateTime; }
                Query.SetDateTime("UpdateTimeMix", UpdateTimeMix);
                Query.SetDateTime("UpdateTimeMax", UpdateTimeMax);
            }

            if (Title != string.Empty)
            {
                // The % wrapping makes LIKE a substring match, for example "sea" becomes "%sea%".
                Query.SetString("Title", "%" + Title + "%");
            }
            if (Description != string.Empty)
            {
                Query.SetString("Description", "%" + Description + "%");
            }
            if (Tag != string.Empty)
            {
                Query.SetString("Tag", "%" + Tag + "%");
            }

            // Paging is set only for non-negative values, so -1 leaves the query unbounded.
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

		#region 更新相关数据

		/// <summary>
		/// 添加一条相片数据
		/// </summary>
		/// <param name="MemberID">用户ID</param>
		/// <param name="AlbumID">相册ID</param>
		/// <param name="BlogID">博客ID</param>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="Title">Title</param>
		/// <param name="Description">Description</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Password">Password</param>
		/// <param name="FileName">FileName</param>
		/// <param name="FilePath">FilePath</param>
		/// <param name="FileSize">FileSize</param>
		/// <param name="ViewStatus">ViewStatus</param>
		/// <returns>相片ID</returns>
		public int Add(int MemberID, int AlbumID, int BlogID, int ChannelID, string Title, string Description, string Tag, string Password, string FileName, string FilePath, int FileSize, short ViewStatus) 
		{
			// Full-width commas are changed to ASCII commas so the split below sees every tag.
			Tag = Tag.Replace("，", ",");

			// Owner IDs must be at least 1.
			if (AlbumID < 1 || AlbumID > Int32.MaxValue) { throw new ParamsError("AlbumID", "所属相册ID", 1, Int32.MaxValue); }
			if (BlogID < 1 || BlogID > Int32.MaxValue) { throw new ParamsError("BlogID", "所属博客ID", 1, Int32.MaxValue); }
			if (ChannelID < 1 || ChannelID > Int32.MaxValue) { throw new ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue); }

			bool Flag;
			// Unlike the search methods, any input that SafeFilter flags throws ParamsError with
			// the same limits used for filtering.
			Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Title", "相片名称", 1, 255, "1111110"); }
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", false, out Flag);
			if (Flag) { throw new ParamsError("Description", "相片说明", 0, 2000, "1111000"); }
			Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Tag", "Tag标签", 0, 255, "1111110"); }
			Password=TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Password", "访问密码", 0, 128, "1111110"); }
			FileName=TextCheck.SafeFilter(FileName, string.Empty, 1, 60, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("FileName", "文件名", 1, 60, "1111110"); }
			FilePath=TextCheck.SafeFilter(FilePath, string.Empty, 1, 255, "1111100", false, out Flag);
			if (Flag) { throw new ParamsError("FilePath", "文件存储路径", 1, 255, "1111100"); }
			if (ViewStatus < 1 || ViewStatus > 5) { throw new ParamsError("ViewStatus", "相片可见状态", 1, 5); }

			// A non-empty password is stored as a hash keyed by the "PasswordEncode" setting. An
			// empty password means none.
			if (Password != string.Empty) 
			{
				Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
			}

			// Each tag goes to NewTagHandler, and a tag whose handler throws is dropped from the
			// stored list. Example: "a,b,c" where b fails is stored as "a,c".
			if (Tag != string.Empty) 
			{
                Tag TemTag = new Tag();
                string[] TagList = Tag.Split(',');
                Tag = string.Empty;
                foreach (string Temp in TagList)
                {
                    try
                    {
                        TemTag.NewTagHandler(Temp, MemberID, -1, -1);
                        Tag += Temp + ",";
                    }
                    catch { }
                }
                Tag = Tag.TrimEnd(',');
			}

			// Bad-word replacement runs after validation on the title and description only.
			Title = Text.BadWordReplace(Title);
			Description = Text.BadWordReplace(Description);

			EntityPhoto PhotoData;
			try 
			{
				// New photos start with Commend 1, CommendOrder 0 and zero view and comment
				// counts.
				PhotoData = new EntityPhoto();
				PhotoData.AlbumID=AlbumID;
				PhotoData.BlogID=BlogID;
				PhotoData.ChannelID=ChannelID;
				PhotoData.Title=Title;
				PhotoData.Description=Description;
				PhotoData.Tags=Tag;
				PhotoData.Password=Password;
				PhotoData.FileName=FileName;
				PhotoData.FilePath=FilePath;
				PhotoData.FileSize=FileSize;
				PhotoData.ViewStatus=ViewStatus;
				PhotoData.Commend=1;
				PhotoData.CommendOrder=0;
				PhotoData.ViewCount=0;
				PhotoData.CommentCount=0;
				PhotoData.AddTime=DateTime.Now;
				PhotoData.UpdateTime=DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new CreateEntity(ex);
			}

			// The entity Add persists the row, which gives it its ID, and clears the ID-list keys
			// for the new values.
			PhotoData = Add(PhotoData);

			// The count is taken after the insert, so 1 means this is the album's first photo and
			// it becomes the cover.
			int TemCount = RecordCount(AlbumID, -1, -1);
			if (TemCount == 1) { SetCover(PhotoData.ID); }

			// The uploader's stats grow by FileSize. Delete passes true to reverse this.
			Member TemMember = new Member();
			TemMember.UpdateUploadInfo(MemberID, FileSize, false);

			return PhotoData.ID;
		}

		/// <summary>
		/// 更新一条相片数据
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="MemberID">用户ID</param>
		/// <param name="BlogID">博客ID</param>
		/// <param name="AlbumID">相册ID</param>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="Title">Title</param>
		/// <param name="Description">Description</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Password">Password</param>
		/// <param name="FileName">FileName</param>
		/// <param name="FilePath">FilePath</param>
		/// <param name="ViewStatus">可见状态</param>
		public void Update(int PhotoID, int MemberID, int AlbumID, int BlogID, int ChannelID, string Title, string Description, string Tag, string Password, string FileName, string FilePath, short ViewStatus) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("需要编辑的相片"); }

			if (AlbumID < 1 || AlbumID > Int32.MaxValue) { throw new ParamsError("AlbumID", "所属相册ID", 1, Int32.MaxValue); }
			if (BlogID < 1 || BlogID > Int32.MaxValue) { throw new ParamsError("BlogID", "所属博客ID", 1, Int32.MaxValue); }
			if (ChannelID < 1 || ChannelID > Int32.MaxValue) { throw new ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue); }

			bool Flag;
			Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Title", "相片名称", 1, 255, "1111110"); }
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", false, out Flag);
			if (Flag) { throw new ParamsError("Description", "相片说明", 0, 2000, "1111000"); }
			Tag = TextCheck.SafeFilter(Tag, string.Empty, 0, 255, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Tag", "Tag标签", 0, 255, "1111110"); }
			Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Password", "访问密码", 0, 128, "1111110"); }
			FileName = TextCheck.SafeFilter(FileName, string.Empty, 1, 60, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("FileName", "文件名", 1, 60, "1111110"); }
			FilePath = TextCheck.SafeFilter(FilePath, string.Empty, 1, 255, "1111100", false, out Flag);
			if (Flag) { throw new ParamsError("FilePath", "文件存储路径", 1, 255, "1111100"); }
			if (ViewStatus < 1 || ViewStatus > 5) { throw new ParamsError("ViewStatus", "相片可见状态", 1, 5); }

			#region 其他操作

			Title = Text.BadWordReplace(Title);
			Description = Text.BadWordReplace(Description);

			// A password equal to the stored value is kept as is, so a resubmitted hash is not
			// hashed again. An empty password clears it.
			if (Password != string.Empty && Password != PhotoData.Password) 
			{
				Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
			}

			#endregion

			// Clearing before the fields change removes keys built from the old AlbumID, BlogID,
			// ChannelID and Commend. The later Update(PhotoData) clears the keys for the new
			// values.
			CleanIndexCache(PhotoData);

			// 修改PhotoData
			try 
			{
				PhotoData.AlbumID=AlbumID;
				PhotoData.BlogID=BlogID;
				PhotoData.ChannelID=ChannelID;
				PhotoData.Title=Title;
				PhotoData.Description=Description;
				PhotoData.Tags=Tag;
				PhotoData.Password=Password;
				PhotoData.FileName=FileName;
				PhotoData.FilePath=FilePath;
				PhotoData.ViewStatus=ViewStatus;
				PhotoData.UpdateTime=DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new UpdateEntity(ex);
			}

			// FileSize and the counters are left unchanged by this overload.
			Update(PhotoData);
		}

		/// <summary>
		/// 更新一条相片数据
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="Commend">是否推荐</param>
		/// <param name="CommendOrder">推荐排序</param>
		/// <param name="ViewCount">浏览数量</param>
		/// <param name="CommentCount">评论数量</param>
		public void Update(int PhotoID, short Commend, short CommendOrder, int ViewCount, int CommentCount) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("需要编辑的相片"); }

			// Counters and ordering values must be zero or above.
			if (Commend < 0 || Commend > Int16.MaxValue) { throw new ParamsError("Commend", "是否推荐", 0, Int16.MaxValue); }
			if (CommendOrder < 0 || CommendOrder > Int16.MaxValue) { throw new ParamsError("CommendOrder", "推荐排序", 0, Int16.MaxValue); }
			if (ViewCount < 0 || ViewCount > Int32.MaxValue) { throw new ParamsError("ViewCount", "浏览数量", 0, Int32.MaxValue); }
			if (CommentCount < 0 || CommentCount > Int32.MaxValue) { throw new ParamsError("CommentCount", "评论数量", 0, Int32.MaxValue); }

			#region 其他操作！
            // Cleared before assignment so keys under the old Commend value are also removed.
            CleanIndexCache(PhotoData);
			#endregion

			// 修改PhotoData
			try 
			{
				PhotoData.Commend=Commend;
				PhotoData.CommendOrder=CommendOrder;
				PhotoData.ViewCount=ViewCount;
				PhotoData.CommentCount=CommentCount;
				PhotoData.UpdateTime=DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new UpdateEntity(ex);
			}

			Update(PhotoData);
		}

		/// <summary>
		/// 删除一条相片数据
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		public void Delete(int PhotoID) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("需要删除的相片"); }

			// The stored paths are relative and use forward slashes. Full file paths prefix
			// UploadPath and switch to backslashes.
			string PhotoPath = PhotoData.FilePath;
			string SmallPhotoPath = Helper.ConvertSmallPhotoPath(PhotoPath);
			string PhotoFullPath = AppSetting.UploadPath + PhotoPath.Replace("/", "\\");
			string SmallPhotoFullPath = AppSetting.UploadPath + SmallPhotoPath.Replace("/", "\\");

			Album TemAlbum = new Album();
			Entity.Album AlbumData = TemAlbum.LoadData(PhotoData.AlbumID);
			// 如果当前相册的封面是要删除的相片
			if (AlbumData.CoverPhoto == SmallPhotoPath) 
			{
				int TemID = GetPreNextID(PhotoData.AlbumID, PhotoData.ID, false, true);
				string TemPath;
				// 如果没有前一张相片
				if (TemID == PhotoData.ID) 
				{
					TemPath = string.Empty;
				} 
				else 
				{
					TemPath = LoadData(TemID).FilePath;
					// The thumbnail name is built by inserting "Small" before the last extension,
					// for example "x/a.jpg" becomes "x/aSmall.jpg".
					TemPath = TemPath.Substring(0, TemPath.LastIndexOf(".")) + "Small" + TemPath.Substring(TemPath.LastIndexOf("."));
				}

				TemAlbum.SetCover(PhotoData.AlbumID, TemPath);
			}

			IndexOf(PhotoData.AlbumID, PhotoData.ID);

			// 删除实际文件！
			System.IO.File.Delete(PhotoFullPath);
			// File.Delete does not throw when the file is already missing, but it does throw for a
			// missing directory, and that would stop the delete before the row is removed.
			System.IO.File.Delete(SmallPhotoFullPath);

			// The uploader's member ID comes from the blog that owns the photo.
			Braletro.Blog.BusinessRules.Blog TemBlog = new Braletro.Blog.BusinessRules.Blog();
			int MemberID = TemBlog.LoadData(PhotoData.BlogID).MemberID;
			Member TemMember = new Member();
			// 更新用户上传文件数量-1，更新用户上传文件大小-本文件大小
            TemMember.UpdateUploadInfo(MemberID, PhotoData.FileSize, true);

			// The entity Delete removes the photo's comments and row, then clears the caches.
			Delete(PhotoData);
		}

		/// <summary>
		/// 设置相片为相册封面
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		public bool SetCover(int PhotoID) 
		{
			// The cover is set to the thumbnail path of the photo's file.
			EntityPhoto PhotoData = LoadData(PhotoID);
			string SmallPhotoPath = Helper.ConvertSmallPhotoPath(PhotoData.FilePath);

			Album TemAlbum = new Album();
			TemAlbum.SetCover(PhotoData.AlbumID, SmallPhotoPath);

			return true;
		}

		/// <summary>
		/// The tag is appended as given, after trailing commas are trimmed. Example: "a,b," plus
		/// "c" gives "a,b,c". Update then persists it and refreshes the caches.
		/// </summary>
		public string AddTag(int PhotoID, string Tag) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("编辑的相片"); }

			string TemTags = PhotoData.Tags.TrimEnd(',');
			if (string.IsNullOrEmpty(TemTags)) 
			{
				TemTags = Tag;
			} 
			else 
			{
				TemTags = TemTags + "," + Tag;
			}
			PhotoData.Tags = TemTags;

            Update(PhotoData);

			return TemTags;
		}

		public string DelTag(int PhotoID, string Tag) 
		{
			#region 更新 Tags 信息

			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("编辑的相片"); }
			// Wrapping the list in commas makes Replace match whole entries only. Example:
			// removing "b" from "a,ab,b" gives ",a,ab,b,", then ",a,ab,", then "a,ab".
			PhotoData.Tags = (("," + PhotoData.Tags.Trim(',') + ",").Replace("," + Tag + ",", ",")).Trim(',');

			#endregion

			Update(PhotoData);

			return PhotoData.Tags;
		}

		/// <summary>
		/// 设置AlbumID
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="AlbumID">相册ID</param>
		public void UpdateAlbumID(int PhotoID, int AlbumID) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("编辑的相片"); }

			if (AlbumID < 1 || AlbumID > Int32.MaxValue) { throw new ParamsError("AlbumID", "所属相册ID", 1, Int32.MaxValue); }

            // The old AlbumID's keys are cleared before the change, and Update clears the new
            // ones.
            CleanIndexCache(PhotoData);

			// 修改PhotoData
			try 
			{
				PhotoData.AlbumID=AlbumID;
				PhotoData.UpdateTime=DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new UpdateEntity(ex);
			}

			Update(PhotoData);
		}

		/// <summary>
		/// 设置ChannelID
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="ChannelID">频道ID</param>
		public void UpdateChannelID(int PhotoID, int ChannelID) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("编辑的相片"); }

			if (ChannelID < 1 || ChannelID > Int32.MaxValue) { throw new ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue); }

            // The old ChannelID's keys are cleared before the change.
            CleanIndexCache(PhotoData);

			// 修改PhotoData
			try 
			{
				PhotoData.ChannelID = ChannelID;
				PhotoData.UpdateTime = DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new UpdateEntity(ex);
			}

			Update(PhotoData);
		}

		/// <summary>
		/// 更改相片标题
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="Title">相片标题</param>
		public void UpdateTitle(int PhotoID, string Title) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("编辑的相片"); }

			bool Flag;
			Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Title", "相片名称", 1, 255, "1111110"); }

			Title = Text.BadWordReplace(Title);

            // Cleared before the change, following the same pattern as the other single-field
            // setters.
            CleanIndexCache(PhotoData);

			// 修改PhotoData
			try 
			{
				PhotoData.Title = Title;
				PhotoData.UpdateTime = DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new UpdateEntity(ex);
			}

			Update(PhotoData);
		}

		/// <summary>
		/// 更改相片说明
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="Description">相片说明</param>
		public void UpdateDescription(int PhotoID, string Description) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("编辑的相片"); }

			bool Flag;
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 2000, "1111000", false, out Flag);
			if (Flag) { throw new ParamsError("Description", "相片说明", 0, 2000, "1111000"); }

			Description = Text.BadWordReplace(Description);

            // Cleared before the change, following the same pattern as the other single-field
            // setters.
            CleanIndexCache(PhotoData);

			// 修改PhotoData
			try 
			{
				PhotoData.Description = Description;
				PhotoData.UpdateTime = DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new UpdateEntity(ex);
			}

			Update(PhotoData);
		}

		/// <summary>
		/// 设置相片可见状态
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="ViewStatus">相片可见状态</param>
		/// <param name="Password">密码</param>
		public void UpdateViewStatus(int PhotoID, short ViewStatus, string Password) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { throw new DataIsNull("编辑的相片"); }

			if (ViewStatus < 1 || ViewStatus > 5) { throw new ParamsError("ViewStatus", "相片可见状态", 1, 5); }

			bool Flag;
			Password = TextCheck.SafeFilter(Password, string.Empty, 0, 128, "1111110", false, out Flag);
			if (Flag) { throw new ParamsError("Password", "访问密码", 0, 128, "1111110"); }

			// As in Update, a value equal to the stored hash is kept and a new one is hashed.
			if (Password != string.Empty && Password != PhotoData.Password) 
			{
				Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
			}

            CleanIndexCache(PhotoData);

			// 修改PhotoData
			try 
			{
				PhotoData.ViewStatus = ViewStatus;
				PhotoData.Password = Password;
				PhotoData.UpdateTime = DateTime.Now;
			} 
			catch (Exception ex) 
			{
				throw new UpdateEntity(ex);
			}

			Update(PhotoData);
		}

		#endregion

		#region 其他相关操作

		/// <summary>
		/// 获取相片在相册中的序号
		/// </summary>
		/// <param name="AlbumID">相册ID</param>
		/// <param name="PhotoID">相片ID</param>
		/// <returns>序号</returns>
		public int IndexOf(int AlbumID, int PhotoID) 
		{
			// The album-only filter qualifies for the ID-list cache. IList.IndexOf gives a
			// zero-based position in query order, or -1 when the photo is absent.
			IList AlIndex = GetIDList(AlbumID, -1, -1, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, -1, -1);

			int Result = AlIndex.IndexOf(PhotoID);

			return Result;
		}

		/// <summary>
		/// 获取某个相片的下一张或前一张
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="IsNext">IsNext</param>
		/// <param name="Rotative">Rotative</param>
		/// <returns>相片ID</returns>
		public int GetPreNextID(int AlbumID, int PhotoID, bool IsNext, bool Rotative) 
		{
			int PreNext;

			IList AlIndex = GetIDList(AlbumID, -1, -1, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, -1, -1);

			// Example with IDs [9,7,4]: next of 7 is 4 and previous of 7 is 9. Next of 4 is 9 if
			// Rotative, else 4 itself. Previous of 9 is 4 if Rotative, else 9.
			int PhotoIndex = AlIndex.IndexOf(PhotoID);

			if (IsNext) {
				if (PhotoIndex + 1 >= AlIndex.Count) {
					if (Rotative) {
						PreNext = (int)AlIndex[0];
					} else {
						PreNext = (int)AlIndex[PhotoIndex];
					}
				} else {
					PreNext = (int)AlIndex[PhotoIndex + 1];
				}
			} else {
				if (PhotoIndex == 0) {
					if (Rotative) {
						PreNext = (int)AlIndex[AlIndex.Count - 1];
					} else {
						PreNext = (int)AlIndex[PhotoIndex];
					}
				} else {
					PreNext = (int)AlIndex[PhotoIndex - 1];
				}
			}

			return PreNext;
		}

		/// <summary>
		/// 获取某相册中第num张相片的ID
		/// </summary>
		/// <param name="AlbumID">相册ID</param>
		/// <param name="Num">序号</param>
		/// <returns>相片ID</returns>
		public int GetIDByNum(int AlbumID, int Num) 
		{
			IList AlIndex = GetIDList(AlbumID, -1, -1, -1, false, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, -1, -1);

			// Num is one-based, and any out-of-range value or an empty album returns 0.
			if (Num < 1 || AlIndex.Count < 1 || Num > AlIndex.Count) {
				return 0;
			} else {
				return (int)AlIndex[Num - 1];
			}
		}

		/// <summary>
		/// 更新相片浏览次数
		/// </summary>
		/// <param name="PhotoID">相片ID</param>
		/// <param name="IPAddress">IPAddress</param>
		public void UpdateViewCount(int PhotoID, string IPAddress) 
		{
			EntityPhoto PhotoData = LoadData(PhotoID);
			if (PhotoData == null) { return; }

			IPOnline IpOn = new IPOnline();
			// A view counts only when IPOnline.Check returns false for this address, key and
			// photo.
			if (IpOn.Check(IPAddress, "Braletro.Blog.Photo", PhotoID) == false) {
				PhotoData.ViewCount = PhotoData.ViewCount + 1;

				// The increment is made on the object LoadData returned and is written only when
				// the count is a multiple of CountSave. For example, with 10 the counts 10 and 20
				// are saved.
				if (PhotoData.ViewCount % AppSetting.CountSave == 0) {
					Update(PhotoData);
				}
			}
		}

		#endregion

		#region Entity

		/// <summary>
		/// 添加一条相片数据，供Entity调用
		/// </summary>
		/// <param name="PhotoData">相片数据对象</param>
		/// <returns>相片数据对象</returns>
		public EntityPhoto Add(EntityPhoto PhotoData) 
		{
			#region NH

			// Flush runs the insert while the session is open, so the generated ID is set before
			// returning. Failures are wrapped as InsertData, and finally always closes the
			// session.
			try 
			{
				DataSession.Open();

				DataSession.Save(PhotoData);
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

			#endregion

            // Only ID-list keys are cleared. The per-photo cache fills on the next LoadData.
            CleanIndexCache(PhotoData);

			return PhotoData;
		}

		/// <summary>
		/// 更新一条相片数据，供Entity调用
		/// </summary>
		/// <param name="PhotoData">相片数据对象</param>
		public void Update(EntityPhoto PhotoData) 
		{
			#region NH

			try 
			{
				DataSession.Open();

				DataSession.Update(PhotoData);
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

			#endregion

			// The caches are touched only after the persist succeeds. If it throws, UpdateData
			// propagates and the caches stay as they were.
			CachePhoto.Update(PhotoData);

            CleanIndexCache(PhotoData);
		}

		/// <summary>
		/// 删除一条相片数据，供Entity调用
		/// </summary>
		/// <param name="PhotoData">相片数据对象</param>
		public void Delete(EntityPhoto PhotoData) 
		{
			#region NH

			try 
			{
				DataSession.Open();

				// The comments and the row are deleted in the same try, so a failure in either is
				// reported as DeleteData.
				Comment TemComment = new Comment();
				TemComment.Delete("Braletro.Album.Photo", PhotoData.BlogID, PhotoData.ID);

				DataSession.Delete(PhotoData);
				DataSession.Flush();
			} 
			catch (Exception ex) 
			{
				throw new DeleteData(ex);
			} 
			finally 
			{
				DataSession.Close();
			}

			#endregion

			// 清理Cache
			CachePhoto.Delete(PhotoData.ID);
			// The per-photo entry is removed by ID and the ArrayList cache is cleared.
			Cache<ArrayList>.Clear();
		}

        /// <summary>
        /// Deletes every ID-list key that could contain this photo. Each dimension is either -1 (no
        /// filter) or the photo's own value. All ViewStatus keys are included because a &lt;=
        /// filter can hold the photo under many values. Both ViewStatusIn strings are covered, and
        /// bool.ToString matches the "True"/"False" produced in GetIDList. With 5 statuses, that is
        /// 2·2·2·6·2·2 = 192 deletions.
        /// </summary>
        public void CleanIndexCache(EntityPhoto PhotoData)
        {
            string[] AlbumID = { "-1", PhotoData.AlbumID.ToString() };
            string[] BlogID = { "-1", PhotoData.BlogID.ToString() };
            string[] ChannelID = { "-1", PhotoData.ChannelID.ToString() };
            Dictionary<int, string> VsDict = ViewStatusDictionary.Get();
            string[] ViewStatus = new string[VsDict.Count + 1];
            ViewStatus[0] = "-1";
            int Stmp = 1;
            foreach (KeyValuePair<int, string> KV in VsDict)
            {
                ViewStatus[Stmp] = KV.Key.ToString();
                Stmp++;
            }
            string[] ViewStatusIn = { true.ToString(), false.ToString() };
            string[] Commend = { "-1", PhotoData.Commend.ToString() };
            for (int i = 0; i < AlbumID.Length; i++)
            {
                for (int t1 = 0; t1 < BlogID.Length; t1++)
                {
                    for (int t2 = 0; t2 < ChannelID.Length; t2++)
                    {
                        for (int t3 = 0; t3 < ViewStatus.Length; t3++)
                        {
                            for (int t4 = 0; t4 < ViewStatusIn.Length; t4++)
                            {
                                for (int t5 = 0; t5 < Commend.Length; t5++)
                                {
                                    string CacheKey = AppSetting.CacheName + "_Photo_IDList_AlbumID_" + AlbumID[i] + "_BlogID_" + BlogID[t1] + "_ChannelID_" + ChannelID[t2] + "_ViewStatus_" + ViewStatus[t3] + "_ViewStatusIn_" + ViewStatusIn[t4] + "_Commend_" + Commend[t5];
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
