/*
 * Provides the album business rules on top of a shared NHibernate DataSession and two caches: a
 * per-album entity cache and an index cache of album ID lists keyed by blog, channel and
 * visibility filters. Reads go through LoadData, which tries the entity cache before the database.
 * List and count calls build a parameterised HQL query in QueryBuild. When the cache levels allow
 * and no text or time filter is given, they reuse a cached, ordered ID list from GetIDList
 * instead. Every write path loads the entity, filters and validates the input, changes fields and
 * then calls the entity-level Add, Update or Delete. Those open and close the session around the
 * database work, then refresh the entity cache and drop matching index keys through
 * CleanIndexCache.
 */
namespace Braletro.Album.BusinessRules
{
	using System;
	using System.IO;	
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	using NHibernate;
    using NHibernate.Criterion;
	
	using Caltenix.DataType;	
	using Braletro.Common;
	using Braletro.Common.Exception;
	using Braletro.Common.Helper;	
	using Braletro.Common.Helper.Caching;
	using Braletro.Common.DataAccess;
	using Braletro.Album.Entity;
    using AlbumDataCache = Braletro.Album.Cache.Album;

    using Braletro.Public.BusinessRules;
    
	/// <summary>
	/// Sort state lives on the instance in SortOrder and SortAsc, so one instance's settings apply
	/// to every list query it builds afterwards. An instance with SortOrder left empty uses the
	/// default order built in QueryBuild.
	/// </summary>
	public class Album : BaseClass {

        /// <summary>
        /// 相册排序方式，true为升序，false为降序
        /// </summary>
        public bool SortAsc;

        /// <summary>
        /// 相册的排序表达式
        /// </summary>
        public string SortOrder;

        #region 相册查询

        /// <summary>
        /// 读取指定ID相册的数据实体
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <returns>返回相册的数据实体</returns>
        public Braletro.Album.Entity.Album LoadData (int AlbumID) {
            // IDs below 1 are treated as absent and return null without touching the cache or the
            // database.
            if (AlbumID < 1) {
                return null;
            }
            // The entity cache is checked first, and a hit returns without opening a session.
            Braletro.Album.Entity.Album AlbumData = AlbumDataCache.Load (AlbumID);
            if (AlbumData != null) return AlbumData;
            DataSession.Open ();
            try {
                // Any exception raised by the load makes the method return null instead of
                // propagating to the caller.
                object DataRow = DataSession.Load (typeof (Braletro.Album.Entity.Album), AlbumID);
                AlbumData = DataRow as Braletro.Album.Entity.Album;
            } catch {
                DataSession.Close ();
                return null;
            }
            DataSession.Close ();
            // A loaded entity whose ID differs from the requested one is reported as not found, so
            // only matching entities reach the cache.
            if (AlbumData.ID != AlbumID) {
                return null;
            }
            // Caching here lets later LoadData calls for the same ID skip the database while the
            // entry remains; Update and Delete keep this entry in step.
            AlbumDataCache.Insert(AlbumData);
            return AlbumData;
        }

        #region 记录数重载
		
		/// <summary>
		/// 获取相册的记录数
		/// </summary>
		/// <param name="BlogID">所属博客ID</param>
		/// <returns>返回相册信息的记录数</returns>
		public int RecordCount(int BlogID){
			// Passing -1 for channel, commend and view status, the full MixDateTime to MaxDateTime
			// ranges and empty strings switches those filters off in QueryBuild, leaving only the
			// blog filter. With no text or time filter set, this count may come from the index
			// cache.
			return this.RecordCount(BlogID,-1,-1,-1,false,ConstValue.MixDateTime,ConstValue.MaxDateTime,ConstValue.MixDateTime,ConstValue.MaxDateTime,String.Empty,String.Empty);
		}

        /// <summary>
        /// 获取相册列表记录集
        /// </summary>
        /// <param name="BlogID">相册归属博客 ID</param>
        /// <param name="FirstResult">开始检索位置</param>
        /// <param name="MaxResults">返回记录最大数量</param>
        /// <returns>相册列表记录集</returns>
		public DataSet LoadDataSet(int BlogID,int FirstResult,int MaxResults){
			// Uses the same filter defaults as RecordCount(BlogID), so a page list and its total
			// count are computed under identical conditions.
			return this.LoadDataSet(BlogID,-1,-1,-1,false,ConstValue.MixDateTime,ConstValue.MaxDateTime,ConstValue.MixDateTime,ConstValue.MaxDateTime,String.Empty,String.Empty,FirstResult,MaxResults);
		}	
		
		/// <summary>
		/// 获取相册的记录数
		/// </summary>
		/// <param name="BlogID">所属博客ID</param>
		/// <param name="ViewStatus">相册可见状态</param>
		/// <param name="ViewStatusIn">可见状态是否向下兼容</param>
		/// <returns>返回相册信息的记录数</returns>
		public int RecordCount(int BlogID,short ViewStatus,bool ViewStatusIn){
			// With ViewStatusIn true, QueryBuild matches statuses less than or equal to
			// ViewStatus. For example, 3 counts albums with status 1, 2 or 3, while false counts
			// only status 3.
			return this.RecordCount(BlogID,-1,-1,ViewStatus,ViewStatusIn,ConstValue.MixDateTime,ConstValue.MaxDateTime,ConstValue.MixDateTime,ConstValue.MaxDateTime,String.Empty,String.Empty);
		}

        /// <summary>
        /// 获取相册列表记录集
        /// </summary>
        /// <param name="BlogID">相册归属博客 ID</param>
        /// <param name="ViewStatus">相册可见状态</param>
        /// <param name="ViewStatusIn">可见状态是否向下兼容</param>
        /// <param name="FirstResult">开始检索位置</param>
        /// <param name="MaxResults">返回记录最大数量</param>
        /// <returns>相册列表记录集</returns>
		public DataSet LoadDataSet(int BlogID,short ViewStatus,bool ViewStatusIn,int FirstResult,int MaxResults){
			return this.LoadDataSet(BlogID,-1,-1,ViewStatus,ViewStatusIn,ConstValue.MixDateTime,ConstValue.MaxDateTime,ConstValue.MixDateTime,ConstValue.MaxDateTime,String.Empty,String.Empty,FirstResult,MaxResults);
		}	
		
        #endregion
		
		#region 记录数无筛选重载
		
		/// <summary>
		/// 获取相册的记录数
		/// </summary>
		/// <param name="BlogID">所属博客ID</param>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="Commend">相册设定推荐值</param>
		/// <param name="ViewStatus">相册可见状态</param>
		/// <param name="ViewStatusIn">可见状态是否向下兼容</param>
		/// <param name="AddTimeMix">增加时间范围下限</param>
		/// <param name="AddTimeMax">增加时间范围上限</param>
		/// <param name="UpdateTimeMix">增加时间范围下限</param>
		/// <param name="UpdateTimeMax">增加时间范围上限</param>
		/// <param name="Title">相册名称</param>
		/// <param name="Description">相册说明</param>
		/// <returns>返回相册信息的记录数</returns>
		public int RecordCount(int BlogID,int ChannelID,short Commend,short ViewStatus,bool ViewStatusIn,DateTime AddTimeMix,DateTime AddTimeMax,DateTime UpdateTimeMix,DateTime UpdateTimeMax,string Title,string Description){
			// The filtered strings replace the inputs, but Reject is never checked here, so
			// unlike Add a rejected filter never throws during a count.
			bool Reject = false;
			Title=TextCheck.SafeFilter(Title,String.Empty,1,255,"1111110",true,false,out Reject);
			Description=TextCheck.SafeFilter(Description,String.Empty,0,2000,"1111000",true,false,out Reject);

			// 检索时指定了相册标题、说明或时间条件时，就忽略索引检索方式
			bool GotIndexed = false;
			// Only a search with no title, description or time bounds can use the ID index,
			// because those filters are not part of the key built in GetIDList.
			if (String.IsNullOrEmpty(Title) && String.IsNullOrEmpty(Description) && AddTimeMix==ConstValue.MixDateTime && AddTimeMax==ConstValue.MaxDateTime && UpdateTimeMix==ConstValue.MixDateTime && UpdateTimeMax==ConstValue.MaxDateTime){
				GotIndexed = true;
			}

            // 当缓存设置为特定级别时，调用索引检索返回相册记录数
            if (AppSetting.IndexCacheLevel > 1 && GotIndexed) {
                // Paging is passed as -1 so the whole matching ID list comes back, and its length
                // is the record count.
                IList ResultID = GetIDList(BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, -1, -1);
                return ResultID.Count;
            }

            // 通过HQL预编译方式返回记录数
            DataSession.Open ();
            // NeedOrder is false because ORDER BY adds nothing to a COUNT query.
            IQuery IQ = QueryBuild("SELECT COUNT(*)", false, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, -1, -1);
            // The COUNT query yields a single value, which is read from the first item and cast to
            // int.
            IEnumerator E = IQ.Enumerable().GetEnumerator();
            E.MoveNext();
            int Result = (int)E.Current;
            DataSession.Close();
            return Result;
		}
		
		#endregion
		
		#region 记录集有筛选重载
		
		/// <summary>
		/// 获取指定相册记录集
		/// </summary>
		/// <param name="BlogID">所属博客ID</param>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="Commend">相册设定推荐值</param>
		/// <param name="ViewStatus">相册可见状态</param>
		/// <param name="ViewStatusIn">可见状态是否向下兼容</param>
		/// <param name="AddTimeMix">增加时间范围下限</param>
		/// <param name="AddTimeMax">增加时间范围上限</param>
		/// <param name="UpdateTimeMix">增加时间范围下限</param>
		/// <param name="UpdateTimeMax">增加时间范围上限</param>
		/// <param name="Title">相册名称</param>
		/// <param name="Description">相册说明</param>
		/// <param name="FirstResult">第一条返回记录的记录索引</param>
		/// <param name="MaxResults">返回记录的最大数目</param>
		/// <returns>返回指定相册记录的记录集</returns>
		public DataSet LoadDataSet(int BlogID,int ChannelID,short Commend,short ViewStatus,bool ViewStatusIn,DateTime AddTimeMix,DateTime AddTimeMax,DateTime UpdateTimeMix,DateTime UpdateTimeMax,string Title,string Description,int FirstResult,int MaxResults){
			// 参数安全性处理
			bool Reject = false;
			// The same filtering as the count path, with the flag again ignored, so text filters
			// never raise an error while listing.
			Title=TextCheck.SafeFilter(Title,String.Empty,1,255,"1111110",true,false,out Reject);
			Description=TextCheck.SafeFilter(Description,String.Empty,0,2000,"1111000",true,false,out Reject);
			
			// 检索满足条件的数据集对象
			IList D;
			// At cache level above 2, the page is assembled from album IDs plus the entity cache,
			// and only uncached albums are fetched from the database. Otherwise the whole page
			// comes from one ordered, paged HQL query.
			if(AppSetting.CacheLevel>2){
				DataSession.Open ();
				// GetIDList returns either the full cached ID list, ignoring paging, or a list the
				// database already limited to the page. The two loops below handle these two
				// shapes.
				IList ResultID=GetIDList(BlogID,ChannelID,Commend,ViewStatus,ViewStatusIn,AddTimeMix,AddTimeMax,UpdateTimeMix,UpdateTimeMax,Title,Description,FirstResult,MaxResults);
				ArrayList NeedID = new ArrayList();
				ArrayList NeedLoad = new ArrayList();
				// Negative paging values mean no limit: start at the first ID and take up to
				// Int32.MaxValue entries.
				if(FirstResult<0) {FirstResult=0;}
				if(MaxResults<0) {MaxResults=Int32.MaxValue;}
				// When GetIDList did not use the index cache, the list is an already-paged result, so
				// position i maps to index i - FirstResult. With FirstResult 20, MaxResults 10 and
				// a 10-item list, indexes 0 to 9 are read.
				if(!(AppSetting.IndexCacheLevel>1 && Commend<0 && String.IsNullOrEmpty(SortOrder) && String.IsNullOrEmpty(Title) && String.IsNullOrEmpty(Description) && AddTimeMix==ConstValue.MixDateTime && AddTimeMax==ConstValue.MaxDateTime && UpdateTimeMix==ConstValue.MixDateTime && UpdateTimeMax==ConstValue.MaxDateTime)){
					for(int i=FirstResult;(i<FirstResult+ResultID.Count)&&(i<FirstResult+MaxResults);++i){
						Braletro.Album.Entity.Album TmpAlbum = AlbumDataCache.Load((int)ResultID[i-FirstResult]);
						NeedID.Add(ResultID[i-FirstResult]);
						if(TmpAlbum==null){
							NeedLoad.Add(ResultID[i-FirstResult]);
						}
					}
				}else{
					// Otherwise the list is the full cached index, so the page is cut from it directly.
					// With FirstResult 20, MaxResults 10 and 57 IDs, indexes 20 to 29 are read.
					for(int i=FirstResult;(i<ResultID.Count)&&(i<FirstResult+MaxResults);++i){
						Braletro.Album.Entity.Album TmpAlbum = AlbumDataCache.Load((int)ResultID[i]);
						NeedID.Add(ResultID[i]);
						if(TmpAlbum==null){
							NeedLoad.Add(ResultID[i]);
						}
					}
				}
				// All uncached albums are fetched with one criteria query, using an OR of ID
				// equalities. Each result is put into the entity cache so the LoadData calls below
				// are served from it.
				if(NeedLoad.Count>0){
					ICriteria Cr = DataSession.CreateCriteria(typeof(Braletro.Album.Entity.Album)); 
					Disjunction IDLimit = new Disjunction(); 
					for(int i=0;i<NeedLoad.Count;++i){
						IDLimit.Add(Expression.Eq("ID",NeedLoad[i]));
					}
					Cr.Add(IDLimit);
					IList DataList = Cr.List(); 
					for(int i=0;i<DataList.Count;++i){
						Braletro.Album.Entity.Album TmpAlbum = (Braletro.Album.Entity.Album)DataList[i];
						AlbumDataCache.Insert(TmpAlbum);
					}
				}
				// The result keeps the order of NeedID, which follows the ordered ID list.
				// LoadData returns null for an ID it cannot load, and that null is added as an
				// entry.
				D = new ArrayList();
				for(int i=0;i<NeedID.Count;++i){
					Braletro.Album.Entity.Album TmpAlbum = this.LoadData((int)NeedID[i]);
					D.Add(TmpAlbum);
				}
				DataSession.Close();
			}else{
				DataSession.Open ();
                // An empty Select gives a full-entity query, which the database orders and pages.
                IQuery IQ = QueryBuild(String.Empty, true, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, FirstResult, MaxResults);
				D = IQ.List();
				DataSession.Close();
			}
			// The entity list is turned into a DataSet whose columns come from the Album entity
			// type.
			return NhibernateTools.ConvertDataSet(D,typeof(Braletro.Album.Entity.Album));
		}
		
		/// <summary>
		/// 调用匹配索引缓存检索信息
		/// </summary>
		/// <param name="BlogID">所属博客ID</param>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="Commend">相册设定推荐值</param>
		/// <param name="ViewStatus">相册可见状态</param>
		/// <param name="ViewStatusIn">可见状态是否向下兼容</param>
		/// <param name="AddTimeMix">增加时间范围下限</param>
		/// <param name="AddTimeMax">增加时间范围上限</param>
		/// <param name="UpdateTimeMix">增加时间范围下限</param>
		/// <param name="UpdateTimeMax">增加时间范围上限</param>
		/// <param name="Title">相册名称</param>
		/// <param name="Description">相册说明</param>
		/// <param name="FirstResult">第一条返回记录的记录索引</param>
		/// <param name="MaxResults">返回记录的最大数目</param>
		/// <returns>返回满足条件的ID列表</returns>
		private IList GetIDList(int BlogID,int ChannelID,short Commend,short ViewStatus,bool ViewStatusIn,DateTime AddTimeMix,DateTime AddTimeMax,DateTime UpdateTimeMix,DateTime UpdateTimeMax,string Title,string Description,int FirstResult,int MaxResults){

			// 只有当未指定相册标题、说明和时间条件时，才调用索引缓存处理
			bool GotIndexed = false;
			// This gate extends the one in RecordCount with Commend and sort order, which the key
			// does not hold, so those filters skip the index cache.
			if (Commend<0 && String.IsNullOrEmpty(SortOrder) && String.IsNullOrEmpty(Title) && String.IsNullOrEmpty(Description) && AddTimeMix==ConstValue.MixDateTime && AddTimeMax==ConstValue.MaxDateTime && UpdateTimeMix==ConstValue.MixDateTime && UpdateTimeMax==ConstValue.MaxDateTime){
				GotIndexed = true;
			}
			
			// 当缓存设置为特定级别时，检索缓存返回满足条件的相册 ID 列表
			IList D;
			if(AppSetting.IndexCacheLevel>1 && GotIndexed){
				// The key holds only the blog, channel, view status and ViewStatusIn values. For
				// example, the cache name followed by
				// _Album_IDList_BlogID_5_ChannelID_-1_ViewStatus_3_ViewStatusIn_True.
				// CleanIndexCache rebuilds exactly this format, so the two must change together.
				string IndexKey = AppSetting.CacheName+"_Album_IDList_BlogID_"+BlogID+"_ChannelID_"+ChannelID+"_ViewStatus_"+ViewStatus+"_ViewStatusIn_"+ViewStatusIn;
				// On a miss, the full ordered ID list is queried without paging and cached at high
				// priority for CacheTimeOut seconds. Callers slice their pages from that list.
				if (Cache<IList>.Get(IndexKey)!=null){
					D = Cache<IList>.Get(IndexKey);
				}else{
					DataSession.Open ();
					IQuery IQ = QueryBuild("SELECT Album.ID", true, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, -1, -1);
					D=IQ.List();
					DataSession.Close();
					Cache<IList>.Insert(IndexKey,D,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.High);
				}
			}else{
				DataSession.Open ();
                // Without the index cache, the database applies FirstResult and MaxResults, so the
                // returned list is only the requested page.
                IQuery IQ = QueryBuild("SELECT Album.ID", true, BlogID, ChannelID, Commend, ViewStatus, ViewStatusIn, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Title, Description, FirstResult, MaxResults);
				D=IQ.List();
				DataSession.Close();
			}
			return D;
		}
		
		/// <summary>
		/// 构建 HQL 预编译查询
		/// </summary>
		/// <param name="Select">HQL 查询 Select 语句</param>
		/// <param name="NeedOrder">是否需要排序</param>
		/// <param name="BlogID">所属博客ID</param>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="Commend">相册设定推荐值</param>
		/// <param name="ViewStatus">相册可见状态</param>
		/// <param name="ViewStatusIn">可见状态是否向下兼容</param>
		/// <param name="AddTimeMix">增加时间范围下限</param>
		/// <param name="AddTimeMax">增加时间范围上限</param>
		/// <param name="UpdateTimeMix">增加时间范围下限</param>
		/// <param name="UpdateTimeMax">增加时间范围上限</param>
		/// <param name="Title">相册名称</param>
		/// <param name="Description">相册说明</param>
		/// <param name="FirstResult">第一条返回记录的记录索引</param>
		/// <param name="MaxResults">返回记录的最大数目</param>
		/// <returns>返回构建好的 IQuery 接口</returns>
		private IQuery QueryBuild(string Select, bool NeedOrder, int BlogID,int ChannelID,short Commend,short ViewStatus,bool ViewStatusIn,DateTime AddTimeMix,DateTime AddTimeMax,DateTime UpdateTimeMix,DateTime UpdateTimeMax,string Title,string Description,int FirstResult,int MaxResults){
			// 创建 HQL 语句预编译对象
			HQL Query = new HQL();
			// Select may be empty for full entities, a COUNT or a projection of Album.ID. The
			// Album alias in From is what those selects refer to.
			Query.Select = Select;
			Query.From = "FROM Braletro.Album.Entity.Album as Album";
			
			// 生成查询条件
			if(NeedOrder == true){
				// A caller-set SortOrder replaces the default order. Otherwise albums sort by
				// CommendOrder descending when Commend is above 1, else by LockTop descending. In
				// both cases AddTime descending follows, so newer albums come first within equal
				// values.
				if(!String.IsNullOrEmpty(SortOrder)){
					Query.OrderExpressionSet(SortOrder,SortAsc);
				}else{
					if(Commend > 1){
						Query.OrderExpressionSet("CommendOrder",false);
					}else{
						Query.OrderExpressionSet("LockTop",false);
					}
					Query.OrderExpressionSet("AddTime",false);
				}
			}
			// A negative value means the filter is not set. A where clause is added only for set
			// filters, and its parameter is bound below under the same condition, so each named
			// parameter in the HQL always has a value.
			if(BlogID > -1){
				Query.WhereExpressionSet("BlogID = :BlogID","AND");
			}
			if(ChannelID > -1){
				Query.WhereExpressionSet("ChannelID = :ChannelID","AND");
			}
			if(Commend > -1){
				Query.WhereExpressionSet("Commend = :Commend","AND");
			}
			if(ViewStatus > -1){
				if(ViewStatusIn == false){
					Query.WhereExpressionSet("ViewStatus = :ViewStatus","AND");
				}else{
					Query.WhereExpressionSet("ViewStatus <= :ViewStatus","AND");
				}
			}
			// A time range is filtered when either bound is narrower than the MixDateTime or
			// MaxDateTime default. Both bounds are then added, with the untouched one left at its
			// default.
			if ((AddTimeMix>ConstValue.MixDateTime)||(AddTimeMax<ConstValue.MaxDateTime)){
				Query.WhereExpressionSet("AddTime >= :AddTimeMix","AND");
				Query.WhereExpressionSet("AddTime <= :AddTimeMax","AND");
			}
			if ((UpdateTimeMix>ConstValue.MixDateTime)||(UpdateTimeMax<ConstValue.MaxDateTime)){
				Query.WhereExpressionSet("UpdateTime >= :UpdateTimeMix","AND");
				Query.WhereExpressionSet("UpdateTime <= :UpdateTimeMax","AND");
			}
			// Title and Description become substring matches, because the bound value is wrapped
			// in % below.
			if(Title!=String.Empty){
				Query.WhereExpressionSet("Title Like :Title","AND");
			}
			if(Description!=String.Empty){
				Query.WhereExpressionSet("Description Like :Description","AND");
			}
			
			// 获取查询绑定参数
			IQuery NHIQuery = DataSession.CreateQuery(Query.GetHQL());
			
			// 进行参数绑定
			if(BlogID > -1){
				NHIQuery.SetInt32("BlogID",BlogID);
			}
			if(ChannelID > -1){
				NHIQuery.SetInt32("ChannelID",ChannelID);
			}
			if(Commend > -1){
				NHIQuery.SetInt16("Commend",Commend);
			}
			if(ViewStatus > -1){
				NHIQuery.SetInt16("ViewStatus",ViewStatus);
			}
			if((AddTimeMix>ConstValue.MixDateTime)||(AddTimeMax<ConstValue.MaxDateTime)){
				// Bounds outside the MixDateTime to MaxDateTime range are clamped into it before
				// binding, so only values inside that range are sent as parameters.
				if(AddTimeMix<ConstValue.MixDateTime){AddTimeMix=ConstValue.MixDateTime;}
				if(AddTimeMax>ConstValue.MaxDateTime){AddTimeMax=ConstValue.MaxDateTime;}
				NHIQuery.SetDateTime("AddTimeMix",AddTimeMix);
				NHIQuery.SetDateTime("AddTimeMax",AddTimeMax);
			}
			if((UpdateTimeMix>ConstValue.MixDateTime)||(UpdateTimeMax<ConstValue.MaxDateTime)){
				if(UpdateTimeMix<ConstValue.MixDateTime){UpdateTimeMix=ConstValue.MixDateTime;}
				if(UpdateTimeMax>ConstValue.MaxDateTime){UpdateTimeMax=ConstValue.MaxDateTime;}
				NHIQuery.SetDateTime("UpdateTimeMix",UpdateTimeMix);
				NHIQuery.SetDateTime("UpdateTimeMax",UpdateTimeMax);
			}
			if(Title!=String.Empty){
				// A title of trip is bound as %trip%, matching any title that contains it.
				NHIQuery.SetString("Title","%"+Title+"%");
			}
			if(Description!=String.Empty){
				NHIQuery.SetString("Description","%"+Description+"%");
			}
			// Paging is applied only for non-negative values. Passing -1 returns every row, which
			// the count and ID-index paths depend on.
			if(FirstResult > -1){
			    NHIQuery.SetFirstResult(FirstResult);
			}
			if(MaxResults > -1){
			    NHIQuery.SetMaxResults(MaxResults);
			}
			
			// 返回预编译对象
			return NHIQuery;
		}
		
		#endregion
		
		#endregion
		
		#region 相册 CURD 操作

        /// <summary>
        /// 添加相册
        /// </summary>
        /// <param name="BlogID">相册归属博客ID</param>
        /// <param name="ChannelID">相册归属博客频道ID</param>
        /// <param name="Title">相册标题</param>
        /// <param name="Description">相册说明</param>
        /// <param name="BgMusic">相册背景音乐</param>
        /// <param name="Password">浏览相册的口令</param>
        /// <param name="ViewStatus">相册可见状态</param>
        /// <returns>添加成功的相册 ID</returns>
        public int Add(
            int BlogID,
            int ChannelID,
            string Title,
            string Description,
            string BgMusic,
            string Password,
            short ViewStatus) {

            // 对参数进行安全性处理
            #region 参数处理
            if (BlogID < 1 || BlogID > Int32.MaxValue) {
                // Adding needs an actual blog and channel, so -1, which means any in the query
                // methods, is rejected here.
                throw new ParamsError("BlogID", "所属博客ID", 1, Int32.MaxValue);
            }
            if (ChannelID < 1 || ChannelID > Int32.MaxValue) {
                throw new ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue);
            }
            bool Reject = false;
            // Each text field is filtered, and a failed filter, reported through Reject,
            // aborts the add with ParamsError carrying the allowed length range and rule string.
            Title = TextCheck.SafeFilter(Title, String.Empty, 1, 255, "1111110", false, out Reject);
            if (Reject){
				throw new ParamsError("Title","相册名称",1,255,"1111110");
			}
            Description = TextCheck.SafeFilter(Description, String.Empty, 0, 2000, "1111000", false, out Reject);
            if (Reject) {
                throw new ParamsError("Description", "相册说明", 0, 2000, "1111000");
            }
            BgMusic = TextCheck.SafeFilter(BgMusic, String.Empty, 0, 255, "1000000", false, out Reject);
            if (Reject) {
                throw new ParamsError("BgMusic", "相册背景音乐", 0, 255, "1000000");
            }
            Password = TextCheck.SafeFilter(Password, String.Empty, 0, 128, "1111110", false, out Reject);
            if (Reject) {
                throw new ParamsError("Password", "访问密码", 0, 128, "1111110");
            }
            // ViewStatus must be 1 to 5 for a stored album, while queries also accept -1 as any.
            if (ViewStatus < Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue || ViewStatus > Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue) {
                throw new ParamsError("ViewStatus", "相册可见状态", Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue);
            }
            if(Password != String.Empty) {
                // Only a non-empty password is hashed, using the PasswordEncode setting. An empty
                // password is stored as empty.
                Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
            }
            // Bad-word replacement runs on the text already filtered and length-checked above.
            Title = Text.BadWordReplace(Title);
            Description = Text.BadWordReplace(Description);
            #endregion

            // 生成实体类
            #region 实体类生成
            Braletro.Album.Entity.Album AlbumData;
            try{
                // New albums start with no cover, zero views, not pinned and not recommended, with
                // AddTime and UpdateTime set to the current time.
                AlbumData = new Braletro.Album.Entity.Album();
                AlbumData.BlogID = BlogID;
                AlbumData.ChannelID = ChannelID;
                AlbumData.Title = Title;
                AlbumData.Description = Description;
                AlbumData.CoverPhoto = String.Empty;
                AlbumData.BgMusic = BgMusic;
                AlbumData.Password = Password;
                AlbumData.ViewStatus = ViewStatus;
                AlbumData.ViewCount = 0;
                AlbumData.LockTop = 0;
                AlbumData.Commend = 0;
                AlbumData.CommendOrder = 0;
                AlbumData.AddTime = DateTime.Now;
                AlbumData.UpdateTime = DateTime.Now;
            }catch(Exception e){
				throw new CreateEntity(e);
            }
            #endregion

            // 插入数据库
            AlbumData = Add(AlbumData);
            // The ID is read after Add because saving assigns it, and Add returns the same entity
            // once the index keys are cleared.
            return AlbumData.ID;
        }

        /// <summary>
        /// 更新相册
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="ChannelID">相册归属博客频道ID</param>
        /// <param name="Title">相册标题</param>
        /// <param name="Description">相册说明</param>
        /// <param name="BgMusic">相册背景音乐</param>
        /// <param name="Password">浏览相册的口令</param>
        /// <param name="ViewStatus">相册可见状态</param>
        /// <param name="LockTop">相册置顶状态</param>
        /// <param name="Commend">相册推荐状态</param>
        /// <param name="CommendOrder">相册推荐排序</param>
        public void Update(
            int AlbumID,
            int ChannelID,
            string Title,
            string Description,
            string BgMusic,
            string Password,
            short ViewStatus,
            short LockTop,
            short Commend,
            short CommendOrder) {

            // 判断数据是否存在
            #region 操作权限判断
            Braletro.Album.Entity.Album AlbumData = this.LoadData(AlbumID);
            // Editing a missing album throws DataIsNull rather than creating one.
            if (AlbumData == null) {
                throw new DataIsNull("需要编辑的相册");
            }
            short OldViewStatus=AlbumData.ViewStatus; //保存修改前相册的可见状态
            #endregion

            // 对参数进行安全性处理
            #region 参数处理
            if (ChannelID < 1 || ChannelID > Int32.MaxValue) {
                throw new ParamsError("ChannelID", "所属频道ID", 1, Int32.MaxValue);
            }
            bool Reject = false;
            Title = TextCheck.SafeFilter(Title, String.Empty, 1, 255, "1111110", false, out Reject);
            if (Reject){
				throw new ParamsError("Title","相侧名称",1,255,"1111110");
			}
            Description = TextCheck.SafeFilter(Description, String.Empty, 0, 2000, "1111000", false, out Reject);
            if (Reject) {
                throw new ParamsError("Description", "相册说明", 0, 2000, "1111000");
            }
            BgMusic = TextCheck.SafeFilter(BgMusic, String.Empty, 0, 255, "1000000", false, out Reject);
            if (Reject) {
                throw new ParamsError("BgMusic", "相册背景音乐", 0, 255, "1000000");
            }
            Password = TextCheck.SafeFilter(Password, String.Empty, 0, 128, "1111110", false, out Reject);
            if (Reject) {
                throw new ParamsError("Password", "访问密码", 0, 128, "1111110");
            }
            if (ViewStatus < Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue || ViewStatus > Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue) {
                throw new ParamsError("ViewStatus", "相册可见状态", Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue);
            }
            // LockTop must be zero or positive, and it is always overwritten by this method.
            if (LockTop < 0 || LockTop > Int16.MaxValue) {
                throw new ParamsError("LockTop", "相册置顶状态", 0, Int16.MaxValue);
            }
            if (Commend != -1 && Commend < 0 || Commend > Int16.MaxValue) {
                throw new ParamsError("Commend", "相册可见状态", 0, Int16.MaxValue);
            }
            if (CommendOrder != -1 && CommendOrder < 0 || CommendOrder > Int16.MaxValue) {
                throw new ParamsError("CommendOrder", "相册可见状态", 0, Int16.MaxValue);
            }
            Title = Text.BadWordReplace(Title);
            Description = Text.BadWordReplace(Description);
            // The password is hashed only when it is non-empty and differs from the stored value.
            // Passing back the stored hash keeps it unchanged, new plain text is hashed, and an
            // empty string clears it.
            if(Password != String.Empty && Password != AlbumData.Password) {
                Password = Security.HashEncrypt(Password, Config.Get("PasswordEncode"));
            }

            // 清理索引缓存
            CleanIndexCache(AlbumData);

            #endregion

            // 保持实体更新
            #region 实体更新
            try {
                // Index keys for the old channel were cleared above, before ChannelID changes. The
                // Update call below clears them again for the new channel, so cached lists for
                // both channels are dropped.
                AlbumData.ChannelID = ChannelID;
                AlbumData.Title = Title;
                AlbumData.Description = Description;
                AlbumData.Password = Password;
                AlbumData.ViewStatus = ViewStatus;
                AlbumData.Title = Title;
                AlbumData.BgMusic = BgMusic;
                AlbumData.LockTop = LockTop;
                // A value of -1 for Commend or CommendOrder leaves the stored value unchanged.
                if (Commend != -1) {
                    AlbumData.Commend = Commend;
                }
                if (CommendOrder != -1) {
                    AlbumData.CommendOrder = CommendOrder;
                }
                AlbumData.UpdateTime = DateTime.Now;
            } catch (Exception e) {
                throw new UpdateEntity(e);
            }
            #endregion

            // 更新数据库
            Update(AlbumData);
        }

        /// <summary>
        /// 删除相册
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        public void Delete(int AlbumID) {

            // 判断是否存在
            Braletro.Album.Entity.Album AlbumData = this.LoadData(AlbumID);
            // Deleting by ID requires the album to load, because the entity overload uses its
            // BlogID and ID for storage, comment, file and cache cleanup.
            if (AlbumData == null) {
                throw new DataIsNull("需要删除的相册");
            }

            // 操作数据库
            Delete(AlbumData);
        }

        #region 更新相册数据

        /// <summary>
        /// 更新相册标题
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="Title">相册标题</param>
        public void UpdateTitle(int AlbumID, string Title) {

            // 判断数据是否存在
            #region 操作权限判断
            Braletro.Album.Entity.Album AlbumData = LoadData(AlbumID);
            // A missing album throws before any filtering or cache clearing happens.
            if (AlbumData == null) {
                throw new DataIsNull("编辑的相册");
            }
            #endregion

            // 对参数进行安全性处理
            #region 参数处理
			bool Reject = false;
            // The title follows the same rules as in Add: 1 to 255 characters after filtering,
            // then bad words are replaced.
            Title = TextCheck.SafeFilter(Title, String.Empty, 1, 255, "1111110",false, out Reject);
            if (Reject){
				throw new ParamsError("Title","相册名称",1,255,"1111110");
			}
            Title = Text.BadWordReplace(Title);
            #endregion

            // 清理索引缓存
            CleanIndexCache(AlbumData);

            // 保持实体更新
            #region 实体更新
            try {
                // Only Title and UpdateTime change. Update then writes the entity, refreshes the
                // entity cache and clears the index keys again.
                AlbumData.Title = Title;
                AlbumData.UpdateTime = DateTime.Now;
            } catch (Exception e) {
                throw new UpdateEntity(e);
            }
            #endregion

            // 更新数据库
            Update(AlbumData);
        }

        /// <summary>
        /// 更新相册说明
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="Description">相册说明内容</param>
        public void UpdateDescription(int AlbumID, string Description) {

            // 判断数据是否存在
            #region 操作权限判断
            Braletro.Album.Entity.Album AlbumData = LoadData(AlbumID);
            if (AlbumData == null) {
                throw new DataIsNull("编辑的相册");
            }
            #endregion

            // 对参数进行安全性处理
            #region 参数处理
			bool Reject = false;
            // An empty description is allowed, because the minimum length is 0.
            Description = TextCheck.SafeFilter(Description, String.Empty, 0, 2000, "1111000",false, out Reject);
            if (Reject){
				throw new ParamsError("Description","相册说明",0,2000,"1111000");
			}
            Description = Text.BadWordReplace(Description);
            #endregion

            // 清理索引缓存
            CleanIndexCache(AlbumData);

            // 保持实体更新
            #region 实体更新
            try {
                // Only Description and UpdateTime change, and the rest of the entity is written
                // back as loaded.
                AlbumData.Description = Description;
                AlbumData.UpdateTime = DateTime.Now;
            } catch (Exception e) {
                throw new UpdateEntity(e);
            }
            #endregion

            // 更新数据库
            Update(AlbumData);
        }

        /// <summary>
        /// 设定相册封面
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="CoverPath">封面图片路径</param>
        public void SetCover (int AlbumID, string CoverPath) {

            // 判断数据是否存在
            #region 操作权限判断
            Braletro.Album.Entity.Album AlbumData = LoadData(AlbumID);
            if (AlbumData == null) {
                throw new DataIsNull("编辑的相册");
            }
            #endregion

            // 清理索引缓存
            CleanIndexCache(AlbumData);

            // 保持实体更新
            #region 实体更新
            try {
                // CoverPath is stored as given, without filtering. An empty string leaves the
                // album with no cover, as after Add.
                AlbumData.CoverPhoto = CoverPath;
                AlbumData.UpdateTime = DateTime.Now;
            } catch (Exception e) {
                throw new UpdateEntity(e);
            }
            #endregion

            // 更新数据库
            Update(AlbumData);
        }

        #endregion
        
        #region 更新数量统计

        /// <summary>
        /// 更新浏览数量
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <param name="IPAddress">浏览者的IP地址</param>
        public void UpdateViewCount(int AlbumID, string IPAddress) {

            // 读取相册数据
            Braletro.Album.Entity.Album AlbumData = LoadData(AlbumID);
            // A missing album is ignored silently, so view counting never throws for an unknown
            // ID.
            if (AlbumData == null) {
                return;
            }

            // 判断访问者是否已经浏览过相册
            IPOnline BIPOnline = new IPOnline();
            // IPOnline.Check receives the address, the Braletro.Album key and the album ID. The
            // view is counted only when Check returns false.
            if (!BIPOnline.Check(IPAddress, "Braletro.Album", AlbumID)) {
                // The count is raised on the loaded entity, and written to the database only when
                // the new count is a multiple of CountSave. With CountSave 10, writes happen at
                // 10, 20 and 30. CountSave is the divisor, so it must not be zero.
                AlbumData.ViewCount = AlbumData.ViewCount + 1;
                // 只有浏览数是节省保存次数的整数倍的时候才保存数据
                if (AlbumData.ViewCount%AppSetting.CountSave == 0){
                    // 更新数据库
                    Update(AlbumData);
                }
            }
        }

        #endregion

        #region CURD 基础方法

        /// <summary>
        /// 添加相册
        /// </summary>
        /// <param name="AlbumData">相册实体类</param>
        /// <returns> 返回添加相册的实体类</returns>
		public Braletro.Album.Entity.Album Add(Braletro.Album.Entity.Album AlbumData){
			// Save assigns the ID and Flush writes the insert. Any failure is rethrown as
			// InsertData, and the session is closed in every case.
			try{
				DataSession.Open ();
				DataSession.Save(AlbumData);
				DataSession.Flush();
			}catch(Exception e){
				throw new InsertData(e);
			}finally{
				DataSession.Close();
			}
            // Index keys are cleared only after a successful save, so cached ID lists that could
            // include the new album are rebuilt on the next query.
            CleanIndexCache(AlbumData);
			return AlbumData;
		}

        /// <summary>
        /// 更新相册
        /// </summary>
        /// <param name="AlbumData">相册实体类</param>
		public void Update(Braletro.Album.Entity.Album AlbumData){
			// Update and Flush write the changed entity. Failures are rethrown as UpdateData after
			// the session closes.
			try{
				DataSession.Open ();
				DataSession.Update(AlbumData);
				DataSession.Flush();
			}catch(Exception e){
				throw new UpdateData(e);
			}finally{
				DataSession.Close();
			}
            
            // 缓存该相册数据，删除相册检索缓存

            AlbumDataCache.Update(AlbumData);
            // The entity cache is refreshed first, then the ID lists are dropped, because a
            // changed channel, status or sort field can change which lists include the album and
            // in what order.
            CleanIndexCache(AlbumData);
		}

        /// <summary>
        /// 删除指定的相册
        /// </summary>
        /// <param name="AlbumData">相册实体类</param>
		public void Delete(Braletro.Album.Entity.Album AlbumData){
			try{
				DataSession.Open();

                // 读取当前博客的博主ID
                Braletro.Blog.Entity.bgBlog BlogData = new Braletro.Blog.BusinessRules.Blog().LoadData(AlbumData.BlogID);
                // The blog owner's member ID is needed both to adjust that member's storage figure
                // and to build the upload folder path.
                int MemberID = BlogData.MemberID;
                int THSpace = 0;

                // 更新会员已用空间数（THSpace）
                // HQL Sql计算已经用掉的大小
                HQL Query = new HQL();
                // The used size is the SUM of FileSize over this album's photos. It is computed
                // before the album record is deleted.
                Query.Select = "SELECT SUM(Photo.FileSize)";
                Query.From = "FROM Braletro.Album.Entity.Photo as Photo";
                Query.WhereExpressionSet("Photo.AlbumID = :AlbumID", "AND");
                IQuery SumQuery = DataSession.CreateQuery(Query.GetHQL());
                SumQuery.SetInt32("AlbumID", AlbumData.ID);
                // 将计算出来的文件大小更新到博客数据中
                IList SumResult = SumQuery.List();
                // Only a single-row sum result updates the member. The value is converted with the
                // bounds 0 and Int32.MaxValue and passed with true to UpdateUploadInfo.
                if (SumResult.Count == 1) {
                    THSpace = Caltenix.DataType.Convert.ToInt32(SumResult[0], 0, Int32.MaxValue, 0);
                    new Braletro.Public.BusinessRules.Member().UpdateUploadInfo(MemberID, THSpace, true);
                }

                // 删除对应的所有评论
                Braletro.Public.BusinessRules.Comment CommentBR = new Braletro.Public.BusinessRules.Comment();
                // The comments of each of this album's photos are removed.
                Query.Select = "SELECT Photo.ID";
                IQuery PhotoIDQuery = DataSession.CreateQuery(Query.GetHQL());
                PhotoIDQuery.SetInt32("AlbumID", AlbumData.ID);
                foreach (int PhotoID in PhotoIDQuery.List()) {
                    CommentBR.Delete("Braletro.Album.Photo", AlbumData.BlogID, PhotoID);
                }

                // 删除文件目录
                string PhotoPath = AppSetting.UploadPath + "\\" + MemberID + "\\Album\\" + AlbumData.ID;
                // Photos sit under the upload path in MemberID\Album\AlbumID, so member 7 and
                // album 42 give UploadPath\7\Album\42. The folder and everything in it are deleted
                // only if it exists.
                if(Directory.Exists(PhotoPath)){
                    Directory.Delete(PhotoPath, true);
                }

                // 删除数据库记录
				DataSession.Delete(AlbumData);
				// The record delete and flush run last, after storage, comments and files have
				// been handled. Any exception in the block is rethrown as DeleteData.
				DataSession.Flush();
			}catch(Exception e){
				throw new DeleteData(e);
			}finally{
				DataSession.Close();
			}
            
            // 删除该相册缓存，清理相册索引缓存
            AlbumDataCache.Delete (AlbumData.ID);
			// After the session closes, the album leaves the entity cache and the whole
			// ArrayList-typed cache is cleared. Add and Update use the targeted key cleanup
			// instead.
			Cache<ArrayList>.Clear();
		}
		
		#endregion
		
		#region 缓存处理方法

        /// <summary>
        /// 清理索引缓存
        /// </summary>
        /// <param name="AlbumData">相册实体类</param>
		public void CleanIndexCache(Braletro.Album.Entity.Album AlbumData){
			// 清理相册索引缓存
			string[] BlogIDS = {"-1",AlbumData.BlogID.ToString()};
			// Keys are cleared for every combination the query side can build for this album:
			// BlogID -1 or its own, ChannelID -1 or its own, ViewStatus -1 or any key of the
			// AlbumViewStatus dictionary, and ViewStatusIn True or False.
			string[] ChannelIDS = {"-1",AlbumData.ChannelID.ToString()};
			IDictionary<int,string> DictionaryCache = Braletro.Album.Common.Dictionary.AlbumViewStatus.Get();
			// The extra slot holds -1, the no-filter status, ahead of the dictionary keys.
			string[] ViewStatusS = new string[DictionaryCache.Count+1];
			ViewStatusS[0] = "-1";
            int TmpCount = 1;
            foreach (KeyValuePair<int,string> KVP in DictionaryCache) {
                ViewStatusS[TmpCount]=KVP.Key.ToString();
                ++TmpCount;
            }
			// bool.ToString gives True and False, the same text GetIDList produces when it appends
			// the bool to its key.
			string[] ViewStatusINS = {(true).ToString(),(false).ToString()};
			for(int BI=0;BI<BlogIDS.Length;++BI){
				for(int CI=0;CI<ChannelIDS.Length;++CI){
					for(int VSI=0;VSI<ViewStatusS.Length;++VSI){
						for(int VSINI=0;VSINI<ViewStatusINS.Length;++VSINI){
                            // The number of keys is 2 × 2 × (statuses + 1) × 2, so five statuses
                            // give 48 deletions. The format must match GetIDList exactly, or stale
                            // ID lists would remain cached.
                            string IndexKey = AppSetting.CacheName+"_Album_IDList_BlogID_" + BlogIDS[BI] + "_ChannelID_" + ChannelIDS[CI] + "_ViewStatus_" + ViewStatusS[VSI] + "_ViewStatusIn_" + ViewStatusINS[VSINI];
							Cache<IList>.Delete(IndexKey);
						}
					}
				}
			}
		}
		
		#endregion

		#endregion
	}
}
