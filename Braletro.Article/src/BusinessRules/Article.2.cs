/*
 * Reads, counts, lists, creates, edits and deletes blog articles through an NHibernate session,
 * with a per-article cache and a cache of ID lists in front of the database. Single lookups try
 * the cache first, then the database, and put what they load into the cache. Each short count or
 * list overload fills in "any" defaults (-1 for IDs and flags, empty strings, the
 * MixDateTime..MaxDateTime span for date pairs) and calls a full overload; the full overloads
 * build their queries through GetIDList and QueryBuild. The SortOrder and SortAsc fields set the
 * ordering and are part of the ID-list cache key, so set them before listing. Every write ends in
 * Add, Update or Delete on the entity, which persist the change, refresh the article cache and
 * clear the index cache; Add and Delete also adjust the owning blog's counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using NHibernate;
using NHibernate.Expression;
using Braletro;
using Braletro.Common;
using Braletro.Common.Data;
using Braletro.Common.DataAccess;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Helper.Trackback;
using Caltenix.DataType;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Article.Cache;
namespace Braletro.Article.BusinessRules
{
	/// <summary>
	/// 日志业务逻辑类
	/// </summary>
	public class Article : BaseClass
	{
		/// <summary>
		/// 排序依据
		/// </summary>
		public bool SortAsc = false;
		/// <summary>
		/// 排序方式
		/// </summary>
		public string SortOrder;
		/// <summary>
		/// 加载数据
		/// </summary>
		/// <param name="PostID">PostID</param>
		/// <returns></returns>
		public Entity.bgArticle LoadData(int PostID)
		{
			// IDs below 1 are treated as absent: null is returned without touching the cache or
			// the database.
			if (PostID < 1)
			{
				return null;
			}
			// Cache first; on a hit the session is never opened.
			Entity.bgArticle Article = Cache.Article.Load(PostID);
			if (Article != null)
			{
				return Article;
			}
			// On a miss the entity is read through the session, and the finally block closes the
			// session even when the load throws.
			DataSession.Open();
			try
			{
				object Obj = DataSession.Load(typeof(Entity.bgArticle), PostID);
				Article = Obj as Entity.bgArticle;
			}
			finally
			{
				DataSession.Close();
			}
			// The loaded entity must carry the requested ID; otherwise null is returned and
			// nothing is cached.
			if (Article.ID != PostID)
			{
				return null;
			}
			// Only a matching entity is cached, so the next call for this ID returns at the cache
			// check above.
			Cache.Article.Insert(Article);
			return Article;
		}

		/// <summary>
		/// 加载数据
		/// </summary>
		/// <param name="BlogID">目标博客ID</param>
		/// <param name="Name">Name</param>
		/// <returns></returns>
		public Entity.bgArticle LoadData(int BlogID, string Name)
		{
			// An empty name returns null at once. The name is the per-blog short name that Add and
			// Update also check for duplicates.
			if (Name == string.Empty)
			{
				return null;
			}
			// This cache lookup is keyed by blog and name, separately from the lookup by ID.
			Entity.bgArticle Article = Cache.Article.Load(BlogID, Name);
			if (Article != null)
			{
				return Article;
			}
			DataSession.Open();
			ICriteria Criteria = DataSession.CreateCriteria(typeof(Entity.bgArticle));
			// Both equalities are ANDed, so a name matches only inside the given blog; the same
			// name in another blog is not found.
			Conjunction Where = new Conjunction();
			Where.Add(Expression.Eq("BlogID",BlogID));
			Where.Add(Expression.Eq("Name",Name));
			Criteria.Add(Where);
			// At most one row is fetched, and the first row decides the result.
			Criteria.SetMaxResults(1);
			IList DataList = Criteria.List();
			DataSession.Close();
			// With no row, Article keeps the null from the cache miss and null is returned; a
			// found row is cached before it is returned.
			if (DataList.Count > 0)
			{
				Article = (Entity.bgArticle)DataList[0];
				Cache.Article.Insert(Article);
			}
			return Article;
		}
		/// <summary>
		/// 获取记录数量
		/// </summary>
		/// <returns></returns>
		public int RecordCount()
		{
			// Every filter takes its "any" value: -1 for channel, blog, category, Commend and
			// PostState, empty PostType, Tag and Keyword, and the full default span for each date
			// pair. The result is the count of all articles.
			return RecordCount(-1,-1,-1
				,-1,string.Empty,-1,true
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,string.Empty,string.Empty);
		}
		/// <summary>
		/// 获取数据集
		/// </summary>
		/// <param name="FirstResult">FirstResult</param>
		/// <param name="MaxResults">MaxResults</param>
		/// <returns></returns>
		public DataSet LoadDataSet(int FirstResult,int MaxResults)
		{
			// Uses the same "no filter" defaults as the parameterless count; only the paging
			// values come from the caller.
			return LoadDataSet(-1,-1,-1
				,-1,string.Empty,-1,true
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,string.Empty,string.Empty,FirstResult,MaxResults);
		}
		/// <summary>
		/// 获取记录数量
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">BlogID(-1则表示任意Blog)</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <returns></returns>
		public int RecordCount(int ChannelID,int BlogID,int CategoryID)
		{
			// Channel, blog and category come from the caller; every other filter keeps its "any"
			// value.
			return RecordCount(ChannelID,BlogID,CategoryID
				,-1,string.Empty,-1,true
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,string.Empty,string.Empty);
		}
		/// <summary>
		/// 获取数据集
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">BlogID(-1则表示任意Blog)</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <param name="FirstResult">FirstResult</param>
		/// <param name="MaxResults">MaxResults</param>
		/// <returns></returns>
		public DataSet LoadDataSet(int ChannelID,int BlogID,int CategoryID,int FirstResult,int MaxResults)
		{
			// Uses the same defaults as the three-ID count and adds the caller's paging.
			return LoadDataSet(ChannelID,BlogID,CategoryID
				,-1,string.Empty,-1,true
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,string.Empty,string.Empty,FirstResult,MaxResults);
		}
		/// <summary>
		/// 获取记录数量
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">BlogID(-1则表示任意Blog)</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <param name="PostType">发表类型</param>
		/// <param name="PostState">发表状态</param>
		/// <param name="PostStateIn">判断状态是否属于某一组,默认false</param>
		/// <param name="PostDateMix">PostDateMix</param>
		/// <param name="PostDateMax">PostDateMax</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Keyword">Keyword</param>
		/// <returns></returns>
		public int RecordCount(int ChannelID,int BlogID,int CategoryID,string PostType,short PostState,bool PostStateIn,DateTime PostDateMix,DateTime PostDateMax,string Tag,string Keyword)
		{
			// Commend is fixed at -1 (any), and the AddTime and UpdateTime ranges at the full
			// default span. The caller's PostDate range and text filters are passed through.
			return RecordCount(ChannelID,BlogID,CategoryID
				,-1,PostType,PostState,PostStateIn
				,PostDateMix,PostDateMax
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,Tag,Keyword);
		}
		/// <summary>
		/// 获取数据集
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">BlogID(-1则表示任意Blog)</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <param name="PostType">发表类型</param>
		/// <param name="PostState">发表状态</param>
		/// <param name="PostStateIn">判断状态是否属于某一组,默认false</param>
		/// <param name="PostDateMix">PostDateMix</param>
		/// <param name="PostDateMax">PostDateMax</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Keyword">Keyword</param>
		/// <param name="FirstResult">FirstResult</param>
		/// <param name="MaxResults">MaxResults</param>
		/// <returns></returns>
		public DataSet LoadDataSet(int ChannelID,int BlogID,int CategoryID,string PostType,short PostState,bool PostStateIn,DateTime PostDateMix,DateTime PostDateMax,string Tag,string Keyword,int FirstResult,int MaxResults)
		{
			// Mirrors the ten-argument count and adds paging.
			return LoadDataSet(ChannelID,BlogID,CategoryID
				,-1,PostType,PostState,PostStateIn
				,PostDateMix,PostDateMax
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,ConstValue.MixDateTime,ConstValue.MaxDateTime
				,Tag,Keyword,FirstResult,MaxResults);
		}
		/// <summary>
		/// 获取记录数量
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">BlogID(-1则表示任意Blog)</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <param name="Commend">是否推荐</param>
		/// <param name="PostType">发表类型</param>
		/// <param name="PostState">发表状态</param>
		/// <param name="PostStateIn">判断状态是否属于某一组,默认false</param>
		/// <param name="PostDateMix">PostDateMix</param>
		/// <param name="PostDateMax">PostDateMax</param>
		/// <param name="AddTimeMix">AddTimeMix</param>
		/// <param name="AddTimeMax">AddTimeMax</param>
		/// <param name="UpdateTimeMix">UpdateTimeMix</param>
		/// <param name="UpdateTimeMax">UpdateTimeMax</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Keyword">Keyword</param>
		/// <returns></returns>
		public int RecordCount(int ChannelID,
			int BlogID,
			int CategoryID,
			short Commend,
			string PostType,
			short PostState,
			bool PostStateIn,
			DateTime PostDateMix,
			DateTime PostDateMax,
			DateTime AddTimeMix,
			DateTime AddTimeMax,
			DateTime UpdateTimeMix,
			DateTime UpdateTimeMax,
			string Tag,
			string Keyword
			)
		{
			bool Blank;
			// Tag and Keyword are filtered and capped at 255 characters before use. Blank is never
			// read, so filtering cannot throw here.
			Tag = TextCheck.SafeFilter(Tag,string.Empty,0,255,"1000000",true,false,out Blank);
			Keyword = TextCheck.SafeFilter(Keyword,string.Empty,0,255,"1000000",true,false,out Blank);
			// This check looks only at Tag, Keyword and the PostDate range. GetIDList repeats it
			// and also checks the AddTime and UpdateTime ranges.
			bool CanUseIndexCache = false;
			if 
				(string.IsNullOrEmpty(Tag)
				&&	string.IsNullOrEmpty(Keyword)
				&&	(PostDateMix == ConstValue.MixDateTime)
				&&	(PostDateMax == ConstValue.MaxDateTime)
				) 
				CanUseIndexCache = true;
			// With index caching on, the count is the length of the ID list. Paging is passed as
			// -1/-1, so the list is never cut to one page. If GetIDList cannot use its cache, it
			// runs an unpaged ID query, so the length is still the full count.
			if (AppSetting.IndexCacheLevel > 1 && CanUseIndexCache==true)
			{
				IList DataList = GetIDList(ChannelID,BlogID,CategoryID
					,Commend,PostType,PostState,PostStateIn
					,PostDateMix,PostDateMax
					,AddTimeMix,AddTimeMax
					,UpdateTimeMix,UpdateTimeMax
					,Tag,Keyword,-1,-1);
				return DataList.Count;
			}
			//以下是无缓存的情况
			this.DataSession.Open();
			// Without the cache, a COUNT(*) query is built with NeedOrder false, since ordering
			// adds nothing to a count. Paging is -1, so none is applied.
			IQuery Query = QueryBuild("SELECT COUNT(*)",false,ChannelID,BlogID,CategoryID
				,Commend,PostType,PostState,PostStateIn
				,PostDateMix,PostDateMax
				,AddTimeMix,AddTimeMax
				,UpdateTimeMix,UpdateTimeMax
				,Tag,Keyword,-1,-1
				);
			// The count query yields a single row; its first element is read and cast to int.
			IEnumerator RecordCount = Query.Enumerable().GetEnumerator();
			RecordCount.MoveNext();
			int RecordCountVar = (int)RecordCount.Current;
			DataSession.Close();
			return RecordCountVar;
		}
		/// <summary>
		/// 获取数据集
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">BlogID(-1则表示任意Blog)</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <param name="Commend">是否推荐</param>
		/// <param name="PostType">发表类型</param>
		/// <param name="PostState">发表状态</param>
		/// <param name="PostStateIn">判断状态是否属于某一组,默认false</param>
		/// <param name="PostDateMix">PostDateMix</param>
		/// <param name="PostDateMax">PostDateMax</param>
		/// <param name="AddTimeMix">AddTimeMix</param>
		/// <param name="AddTimeMax">AddTimeMax</param>
		/// <param name="UpdateTimeMix">UpdateTimeMix</param>
		/// <param name="UpdateTimeMax">UpdateTimeMax</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Keyword">Keyword</param>
		/// <param name="FirstResult">FirstResult</param>
		/// <param name="MaxResults">MaxResults</param>
		/// <returns></returns>
		public DataSet LoadDataSet(int ChannelID,
			int BlogID,
			int CategoryID,
			short Commend,
			string PostType,
			short PostState,
			bool PostStateIn,
			DateTime PostDateMix,
			DateTime PostDateMax,
			DateTime AddTimeMix,
			DateTime AddTimeMax,
			DateTime UpdateTimeMix,
			DateTime UpdateTimeMax,
			string Tag,
			string Keyword,
			int FirstResult,
			int MaxResults
			)
		{
			bool Blank;
			// Same filtering as in the full count: Tag and Keyword are capped at 255 characters
			// and Blank is ignored.
			Tag = TextCheck.SafeFilter(Tag,string.Empty,0,255,"1000000",true,false,out Blank);
			Keyword = TextCheck.SafeFilter(Keyword,string.Empty,0,255,"1000000",true,false,out Blank);
			IList DataList;
			// Above cache level 2 the page is built from IDs plus per-article cache entries
			// instead of one entity query.
			if (AppSetting.CacheLevel > 2)
			{
				//当要生成第N页时,应该提取Top N的数据
				this.DataSession.Open();
				// The raw FirstResult and MaxResults go in here, before they are normalised below,
				// so -1 still means "no paging" to GetIDList.
				IList IDList = GetIDList(ChannelID,BlogID,CategoryID
					,Commend,PostType,PostState,PostStateIn
					,PostDateMix,PostDateMax
					,AddTimeMix,AddTimeMax
					,UpdateTimeMix,UpdateTimeMax
					,Tag,Keyword,FirstResult,MaxResults);
				Entity.bgArticle Article;
				ArrayList NewIDList = new ArrayList();
				ArrayList EmptyCache = new ArrayList();
				// Once the IDs are fetched, -1 paging values become a start of 0 and an unbounded
				// page size for the slicing loops.
				if(FirstResult<0)
					FirstResult=0;
				if(MaxResults<0)
					MaxResults=0x7fffffff;
				// FullIDList repeats GetIDList's cache condition. When it holds, GetIDList
				// returned the whole cached, unpaged list, and the page must be cut out of it
				// here.
				bool FullIDList = AppSetting.IndexCacheLevel > 1
					&& string.IsNullOrEmpty(Tag) && string.IsNullOrEmpty(Keyword)
					&& PostDateMix <= ConstValue.MixDateTime && PostDateMax >= ConstValue.MaxDateTime
					&& AddTimeMix <= ConstValue.MixDateTime && AddTimeMax >= ConstValue.MaxDateTime
					&& UpdateTimeMix <= ConstValue.MixDateTime && UpdateTimeMax >= ConstValue.MaxDateTime;
				// A list longer than the page size is also treated as unpaged. Example with
				// FirstResult 20 and MaxResults 10: a full list of 57 IDs gives i = 20..29,
				// reading positions 20..29.
				if (FullIDList || IDList.Count > MaxResults)
				{
					for(int i=FirstResult;i < IDList.Count && i < FirstResult+MaxResults;i++)
					{
						// Every ID in the page is kept in order in NewIDList; IDs missing from the
						// article cache are also collected in EmptyCache.
						Article = Cache.Article.Load((int)IDList[i]);
						NewIDList.Add(IDList[i]);
						if (Article == null)
						{
							EmptyCache.Add(IDList[i]);
						}
					}
				}
				else
				{
					// Otherwise GetIDList has already applied paging, so position 0 of the list is
					// row FirstResult. With FirstResult 20 and a 10-ID list, i runs 20..29 and
					// reads positions 0..9.
					for(int i=FirstResult;i < FirstResult+IDList.Count && i < FirstResult+MaxResults;i++)
					{
						Article = Cache.Article.Load((int)IDList[i-FirstResult]);
						NewIDList.Add(IDList[i-FirstResult]);
						if (Article == null)
						{
							EmptyCache.Add(IDList[i-FirstResult]);
						}
					}
				}
				// All cache misses are fetched in one query instead of one load per ID.
				if (EmptyCache.Count > 0)
				{
					ICriteria Criteria = DataSession.CreateCriteria(typeof(Entity.bgArticle));
					// The Disjunction ORs one ID equality per missing ID; misses 4 and 9, for
					// example, give "ID = 4 OR ID = 9".
					Disjunction Where = new Disjunction();
					for(int i=0;i<EmptyCache.Count;i++)
					{
						Where.Add(Expression.Eq("ID",EmptyCache[i]));
					}
					Criteria.Add(Where);
					IList EmptyDataList = Criteria.List();
					// The fetched rows are put into the article cache, so the LoadData loop below
					// finds them there.
					for(int i=0;i<EmptyDataList.Count;i++)
					{
						Article = (Entity.bgArticle)EmptyDataList[i];
						Cache.Article.Insert(Article);
					}
				}
				// The result is built from NewIDList, not from the miss query, so rows keep the
				// order of the ID list.
				DataList = new ArrayList();
				//在缓存中获取所有的数据
				for(int i=0;i<NewIDList.Count;i++)
				{
					// LoadData reads from the cache first and falls back to the database for any
					// ID that is still missing.
					Article = LoadData((int)NewIDList[i]);
					DataList.Add(Article);
				}
				DataSession.Close();
			}
			else
			{
				//以下是无缓存的情况
				this.DataSession.Open();
				// Without the cache, one entity query carries ordering and paging itself; the
				// empty Select makes it return whole entities.
				IQuery Query = QueryBuild(string.Empty,true,ChannelID,BlogID,CategoryID
					,Commend,PostType,PostState,PostStateIn
					,PostDateMix,PostDateMax,AddTimeMix,AddTimeMax,UpdateTimeMix,UpdateTimeMax
					,Tag,Keyword,FirstResult,MaxResults
					);
				DataList = Query.List();
				DataSession.Close();
			}
			// The list from either branch is converted into a DataSet shaped by the bgArticle
			// type.
			return NhibernateTools.ConvertDataSet(DataList,typeof(Entity.bgArticle));
		}
		/// <summary>
		/// 获取ID的集合,适用于缓存,也可以直接调用
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">目标博客ID,-1则获取所有ID</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <param name="Commend">是否推荐</param>
		/// <param name="PostType">发表类型</param>
		/// <param name="PostState">发表状态</param>
		/// <param name="PostStateIn">判断状态是否属于某一组,默认false</param>
		/// <param name="PostDateMix">PostDateMix</param>
		/// <param name="PostDateMax">PostDateMax</param>
		/// <param name="AddTimeMix">AddTimeMix</param>
		/// <param name="AddTimeMax">AddTimeMax</param>
		/// <param name="UpdateTimeMix">UpdateTimeMix</param>
		/// <param name="UpdateTimeMax">UpdateTimeMax</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Keyword">Keyword</param>
		/// <param name="FirstResult">第一个数据索引,-1则获取所有ID</param>
		/// <param name="MaxResults">最大的返回结果数量,-1则获取所有ID</param>
		/// <returns></returns>
		private IList GetIDList(int ChannelID,int BlogID,int CategoryID
			,short Commend,string PostType,short PostState,bool PostStateIn
			,DateTime PostDateMix,DateTime PostDateMax
			,DateTime AddTimeMix,DateTime AddTimeMax
			,DateTime UpdateTimeMix,DateTime UpdateTimeMax
			,string Tag,string Keyword,int FirstResult,int MaxResults)
		{
			// The index cache is used only when no Tag or Keyword is set and each of the three
			// date ranges covers at least the full default span.
			bool CanUseIndexCache = false;
			if 
				(string.IsNullOrEmpty(Tag)
				&&	string.IsNullOrEmpty(Keyword)
				&&	(PostDateMix <= ConstValue.MixDateTime)
				&&	(PostDateMax >= ConstValue.MaxDateTime)
				&&	(AddTimeMix <= ConstValue.MixDateTime)
				&&	(AddTimeMax >= ConstValue.MaxDateTime)
				&&	(UpdateTimeMix <= ConstValue.MixDateTime)
				&&	(UpdateTimeMax >= ConstValue.MaxDateTime)
				)
				CanUseIndexCache = true;
			IList DataList;
			if (AppSetting.IndexCacheLevel > 1 && CanUseIndexCache==true)
			{
				// The key holds every filter value plus the current SortOrder and SortAsc, but not
				// FirstResult or MaxResults. One cached list therefore serves every page of the
				// same query, and a different sort selects a different key.
				string CacheKey = AppSetting.CacheName + "_Article_IDList_ChannelID_" + ChannelID
					+ "_BlogID_" + BlogID
					+ "_CategoryID_" + CategoryID
					+ "_Commend_" + Commend
					+ "_PostType_" + PostType
					+ "_PostState_" + PostState
					+ "_PostStateIn_" + PostStateIn
					+ "_SortOrder_" + SortOrder
					+ "_SortAsc_" + SortAsc.ToString()
					;
				// A cached list is returned as it is: the whole ordered list, never a single page.
				if (Cache<IList>.Get(CacheKey) != null)
				{
					DataList = (IList)Cache<IList>.Get(CacheKey);
				}
				else
				{
					this.DataSession.Open();
					// On a miss the ID query runs with ordering and -1 paging, so the stored list
					// holds every matching ID in display order.
					IQuery Query = QueryBuild("SELECT Article.ID",true,ChannelID,BlogID,CategoryID
						,Commend,PostType,PostState,PostStateIn
						,PostDateMix,PostDateMax,AddTimeMix,AddTimeMax,UpdateTimeMix,UpdateTimeMax
						,Tag,Keyword,-1,-1
						);
					DataList = Query.List();
					DataSession.Close();
					// The list is kept for AppSetting.CacheTimeOut seconds with NotRemovable
					// priority.
					Cache<IList>.Insert(CacheKey,DataList,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.NotRemovable);
				}
			}
			else
			{
				// When the filters rule out the cache, the ID query runs with the caller's paging,
				// so the result may be a single page.
				this.DataSession.Open();
				IQuery Query = QueryBuild("SELECT Article.ID",true,ChannelID,BlogID,CategoryID
					,Commend,PostType,PostState,PostStateIn
					,PostDateMix,PostDateMax,AddTimeMix,AddTimeMax,UpdateTimeMix,UpdateTimeMax
					,Tag,Keyword,FirstResult,MaxResults
					);
				DataList = Query.List();
				DataSession.Close();
			}
			return DataList;
		}
		/// <summary>
		/// 用于构建Query
		/// </summary>
		/// <param name="Select">HQL中的Select</param>
		/// <param name="NeedOrder">是否需要Order By</param>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">BlogID(-1则表示任意Blog)</param>
		/// <param name="CategoryID">CategoryID(-1则表示任意分类)</param>
		/// <param name="Commend">是否推荐</param>
		/// <param name="PostType">发表类型</param>
		/// <param name="PostState">发表状态</param>
		/// <param name="PostStateIn">判断状态是否属于某一组,默认false</param>
		/// <param name="PostDateMix">PostDateMix</param>
		/// <param name="PostDateMax">PostDateMax</param>
		/// <param name="AddTimeMix">AddTimeMix</param>
		/// <param name="AddTimeMax">AddTimeMax</param>
		/// <param name="UpdateTimeMix">UpdateTimeMix</param>
		/// <param name="UpdateTimeMax">UpdateTimeMax</param>
		/// <param name="Tag">Tag</param>
		/// <param name="Keyword">Keyword</param>
		/// <param name="FirstResult">第一个数据索引,-1则获取所有数据</param>
		/// <param name="MaxResults">最大的返回结果数量,-1则获取所有数据</param>
		/// <returns></returns>
		private IQuery QueryBuild(string Select,bool NeedOrder,int ChannelID
			,int BlogID,int CategoryID
			,short Commend,string PostType,short PostState,bool PostStateIn
			,DateTime PostDateMix,DateTime PostDateMax
			,DateTime AddTimeMix,DateTime AddTimeMax
			,DateTime UpdateTimeMix,DateTime UpdateTimeMax
			,string Tag,string Keyword,int FirstResult,int MaxResults)
		{
			// The HQL helper collects the select, from, order and where parts; GetHQL below joins
			// them into the query text.
			HQL BuildClass = new HQL();
			BuildClass.Select = Select;
			BuildClass.From = "FROM Braletro.Article.Entity.bgArticle as Article";
			if (NeedOrder)
			{
				// A non-empty SortOrder overrides the defaults. Otherwise articles are ordered by
				// CommendOrder descending when Commend is above 1, else by LockTop descending, and
				// AddTime descending breaks ties in both cases.
				if (!string.IsNullOrEmpty(SortOrder))
				{
					BuildClass.OrderExpressionSet(SortOrder,SortAsc);
				}
				else
				{
					if(Commend>1)
						BuildClass.OrderExpressionSet("CommendOrder",false);
					else
						BuildClass.OrderExpressionSet("LockTop",false);
					BuildClass.OrderExpressionSet("AddTime",false);
				}
			}
			// A filter is added only when its value differs from its "any" value: -1 for numbers,
			// an empty string for PostType, Tag and Keyword. All filters are joined with AND.
			if (ChannelID > -1)
			{
				BuildClass.WhereExpressionSet("ChannelID = :ChannelID","AND");
			}
			if (BlogID > -1)
			{
				BuildClass.WhereExpressionSet("BlogID = :BlogID","AND");
			}
			if (Commend > -1)
			{
				BuildClass.WhereExpressionSet("Commend = :Commend","AND");
			}
			if (CategoryID > -1)
			{
				BuildClass.WhereExpressionSet("CategoryID = :CategoryID","AND");
			}
			if (PostType != string.Empty)
			{
				BuildClass.WhereExpressionSet("PostType = :PostType","AND");
			}
			if (PostState > -1)
			{
				// With PostStateIn the state is an upper bound, matching every state up to and
				// including the given one; otherwise only that exact state matches.
				if(PostStateIn)
					BuildClass.WhereExpressionSet("PostState <= :PostState","AND");
				else
					BuildClass.WhereExpressionSet("PostState = :PostState","AND");
			}
			// A date range is filtered only when at least one bound is narrower than the default
			// span. Both bounds are then written, with the open side clamped to the span further
			// down.
			if 
				(PostDateMix > ConstValue.MixDateTime || PostDateMax < ConstValue.MaxDateTime)
			{
				BuildClass.WhereExpressionSet("PostTime >= :PostDateMix","AND");
				BuildClass.WhereExpressionSet("PostTime <= :PostDateMax","AND");
			}
			if 
				(AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
			{
				BuildClass.WhereExpressionSet("AddTime >= :AddTimeMix","AND");
				BuildClass.WhereExpressionSet("AddTime <= :AddTimeMax","AND");
			}
			if 
				(UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
			{
				BuildClass.WhereExpressionSet("UpdateTime >= :UpdateTimeMix","AND");
				BuildClass.WhereExpressionSet("UpdateTime <= :UpdateTimeMax","AND");
			}
			if (Tag != string.Empty)
			{
				BuildClass.WhereExpressionSet("Tag Like :Tag","AND");
			}
			if (Keyword != string.Empty)
			{
				BuildClass.WhereExpressionSet("Body Like :Keyword","AND");
			}
			// Parameters are bound under exactly the conditions that added their placeholders
			// above. The two blocks must change together, so that every named parameter in the HQL
			// gets a value and no unused one is set.
			IQuery Query = DataSession.CreateQuery(BuildClass.GetHQL());
			if (ChannelID > -1)
			{
				Query.SetInt32("ChannelID",ChannelID);
			}
			if (BlogID > -1)
			{
				Query.SetInt32("BlogID",BlogID);
			}
			if (Commend > -1)
			{
				Query.SetInt16("Commend",Commend);
			}
			if (CategoryID > -1)
			{
				Query.SetInt32("CategoryID",CategoryID);
			}
			if (PostType != string.Empty)
			{
				Query.SetString("PostType",PostType);
			}
			if (PostState > -1)
			{
				Query.SetInt16("PostState",PostState);
			}
			// Bounds outside the default span are pulled back to it before binding; for example, a
			// lower bound before MixDateTime is bound as MixDateTime.
			if (PostDateMix > ConstValue.MixDateTime || PostDateMax < ConstValue.MaxDateTime)
			{
				if (PostDateMix < ConstValue.MixDateTime)
					PostDateMix = ConstValue.MixDateTime;
				if (PostDateMax > ConstValue.MaxDateTime)
					PostDateMax = ConstValue.MaxDateTime;
				Query.SetDateTime("PostDateMix",PostDateMix);
				Query.SetDateTime("PostDateMax",PostDateMax);
			}
			if (AddTimeMix > ConstValue.MixDateTime || AddTimeMax < ConstValue.MaxDateTime)
			{
				if (AddTimeMix < ConstValue.MixDateTime)
					AddTimeMix = ConstValue.MixDateTime;
				if (AddTimeMax > ConstValue.MaxDateTime)
					AddTimeMax = ConstValue.MaxDateTime;
				Query.SetDateTime("AddTimeMix",AddTimeMix);
				Query.SetDateTime("AddTimeMax",AddTimeMax);
			}
			if (UpdateTimeMix > ConstValue.MixDateTime || UpdateTimeMax < ConstValue.MaxDateTime)
			{
				if (UpdateTimeMix < ConstValue.MixDateTime)
					UpdateTimeMix = ConstValue.MixDateTime;
				if (UpdateTimeMax > ConstValue.MaxDateTime)
					UpdateTimeMax = ConstValue.MaxDateTime;
				Query.SetDateTime("UpdateTimeMix",UpdateTimeMix);
				Query.SetDateTime("UpdateTimeMax",UpdateTimeMax);
			}
			// Tag and Keyword are wrapped in % so that LIKE matches them anywhere in the Tag or
			// Body column.
			if (Tag != string.Empty)
			{
				Query.SetString("Tag","%" + Tag + "%");
			}
			if (Keyword != string.Empty)
			{
				Query.SetString("Keyword","%" + Keyword + "%");
			}
			// A value of -1 leaves that paging setting unset, so all rows are returned.
			if(FirstResult>-1)
				Query.SetFirstResult(FirstResult);
			if(MaxResults>-1)
				Query.SetMaxResults(MaxResults);
			return Query;
		}
		/// <summary>
		/// 发表日志,Ping时将会获取日志里的有效站点信息
		/// </summary>
		/// <param name="ChannelID">频道ID</param>
		/// <param name="BlogID">博客ID</param>
		/// <param name="CategoryID">目标分类ID</param>
		/// <param name="Member">发表人</param>
		/// <param name="LockTop">LockTop</param>
		/// <param name="PostState">日志状态</param>
		/// <param name="CommentStatus">评论状态</param>
		/// <param name="PingStatus">是否允许Ping</param>
		/// <param name="AutoPing">是否自动发送引用</param>
		/// <param name="Name">日志名称</param>
		/// <param name="Title">日志标题</param>
		/// <param name="Tag">Tag标签</param>
		/// <param name="PostType">文章类型</param>
		/// <param name="Password">访问密码</param>
		/// <param name="PingTarget">Ping目标地址</param>
		/// <param name="SourceName">文章来源</param>
		/// <param name="SourceUrl">来源地址</param>
		/// <param name="Body">日志内容</param>
		/// <param name="Excerpt">日志摘要</param>
		/// <param name="ShowExcerpt">是否显示摘要</param>
		/// <param name="IsOriginal">是否为原创</param>
		/// <param name="PostTime">发表时间</param>
		/// <param name="MyBlogName">当前博客名称</param>
		/// <param name="MyBloggerUrl">当前博客地址</param>
		/// <returns></returns>
		public int Add
			(
			int ChannelID,
			int BlogID,
			int CategoryID,
			pbMember Member,
			short LockTop,
			short PostState,
			short CommentStatus,
			short PingStatus,
			bool AutoPing,
			string Name,
			string Title,
			string Tag,
			string PostType,
			string Password,
			string PingTarget,
			string SourceName,
			string SourceUrl,
			string Body,
			string Excerpt,
			bool ShowExcerpt,
			bool IsOriginal,
			DateTime PostTime,
			string MyBlogName,
			string MyBloggerUrl
			)
		{
			//处理不正确的标签格式
			Tag = Tag.Replace("，",",");
			// The channel and blog IDs must be at least 1; the category may be 0.
			if (ChannelID < 1 || ChannelID > Int32.MaxValue)
			{
				throw new ParamsError("ChannelID","所属频道ID",1,Int32.MaxValue);
			}
			if (BlogID < 1 || BlogID > Int32.MaxValue)
			{
				throw new ParamsError("BlogID","所属博客ID",1,Int32.MaxValue);
			}
			if (CategoryID < 0 || CategoryID > Int32.MaxValue)
			{
				throw new ParamsError("CategoryID","所属分类ID",0,Int32.MaxValue);
			}
			
			if (LockTop < 0 || LockTop > Int16.MaxValue)
			{
				throw new ParamsError("LockTop","置顶选项",0,Int16.MaxValue);
			}
			// PostState must be 1..6; CommentStatus and PingStatus must each be 1 or 2.
			if (PostState < 1 || PostState  > 6)
			{
				throw new ParamsError("PostState","日志状态",1,6);
			}
			if (CommentStatus < 1 || CommentStatus  > 2)
			{
				throw new ParamsError("CommentStatus","评论状态",1,2);
			}
			if (PingStatus < 1 || PingStatus  > 2)
			{
				throw new ParamsError("PingStatus","是否允许Ping",1,2);
			}
			
			bool Blank;
			// Each text field passes through SafeFilter with its own length range. When Blank
			// comes back true, a ParamsError naming the field and its limits is thrown, so the
			// first failing field stops the method before anything is written.
			Name = TextCheck.SafeFilter(Name,string.Empty,0,60,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Name","日志名称",0,60,"1111110");
			}
			Title = TextCheck.SafeFilter(Title,string.Empty,1,255,"1111000",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Title","日志标题",1,255,"1111000");
			}
			Tag = TextCheck.SafeFilter(Tag,string.Empty,0,255,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Tag","Tag标签",0,255,"1111110");
			}
			PostType = TextCheck.SafeFilter(PostType,string.Empty,1,20,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("PostType","文章类型",1,20,"1111110");
			}
			Password = TextCheck.SafeFilter(Password,string.Empty,0,128,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Password","访问密码",0,128,"1111110");
			}
			PingTarget = TextCheck.SafeFilter(PingTarget,string.Empty,0,2000,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("PingTarget","Ping目标地址",0,2000,"1111110");
			}
			SourceName = TextCheck.SafeFilter(SourceName,string.Empty,0,60,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("SourceName","文章来源",0,60,"1111110");
			}
			SourceUrl = TextCheck.SafeFilter(SourceUrl,string.Empty,0,255,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("SourceUrl","来源地址",1,255,"1111110");
			}
			Body = TextCheck.SafeFilter(Body,string.Empty,0,60000,"1111000",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Body","日志内容",0,60000,"1111000");
			}
			Excerpt = TextCheck.SafeFilter(Excerpt,string.Empty,0,4000,"1111000",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Excerpt","日志摘要",0,4000,"1111000");
			}
			// PostTime must lie between the entity's PostTime_MixValue and PostTime_MaxValue; a
			// set Blank means it does not.
			PostTime = Caltenix.DataType.Convert.ToDateTime(PostTime,Entity.bgArticle.PostTime_MixValue,Entity.bgArticle.PostTime_MaxValue,ConstValue.MixDateTime,out Blank);
			if (Blank)
			{
				throw new ParamsError("PostTime","发表时间",Entity.bgArticle.PostTime_MixValue,Entity.bgArticle.PostTime_MaxValue);
			}
			MyBlogName = TextCheck.SafeFilter(MyBlogName,string.Empty,0,255,"1111110",false,false,out Blank);
			if(Blank)
			{
				throw new ParamsError("MyBlogName","当前博客名称",0,255,"1111110");
			}
			MyBloggerUrl = TextCheck.SafeFilter(MyBloggerUrl,string.Empty,0,255,"1111110",false,false,out Blank);
			if(Blank)
			{
				throw new ParamsError("MyBloggerUrl","当前博客地址",0,255,"1111110");
			}

			//检查是否有重复缩略名
			if(LoadData(BlogID,Name)!=null)
			{
				// The short name must be unique within the blog; any article that LoadData(BlogID,
				// Name) finds makes Add fail here.
				throw new Other("缩略名重复,请更换后再试!");
			}

			//密码加密
			if (Password != string.Empty)
			{
				// A non-empty password is stored hashed, keyed by the PasswordEncode setting; an
				// empty one stays empty.
				Password = Security.HashEncrypt(Password,Config.Get("PasswordEncode"));
			}
			//建立新标签
			if (Tag != string.Empty)
			{
				Tag BusinessTagClass = new Tag();
				// Tags are split on commas and registered one at a time. A tag whose NewTagHandler
				// throws is left out of the stored string: "a,b,c" with b failing stores "a,c".
				string[] TagName = Tag.Split(',');
				Tag = string.Empty;
				foreach(string itemTag in TagName)
				{
					try
					{
						BusinessTagClass.NewTagHandler(itemTag,Member.ID,-1,-1);
						Tag += itemTag + ",";
					}
					catch
					{
					}
				}
				// Each kept tag was appended with a trailing comma, so the last comma is trimmed
				// off.
				Tag = Tag.TrimEnd(',');
			}
			//关键词过滤
			Title = Text.BadWordReplace(Title);
			Body = Text.BadWordReplace(Body);
			Excerpt = Text.BadWordReplace(Excerpt);
			Entity.bgArticle Article;
			try
			{
				// A new article starts with Commend 1, CommendOrder 0 and zero view, comment and
				// trackback counts, and AddTime and UpdateTime are both set to now. Any exception
				// while filling the entity is wrapped in CreateEntity.
				Article = new Entity.bgArticle();
				Article.CategoryID = CategoryID;
				Article.BlogID = BlogID;
				Article.ChannelID = ChannelID;
				Article.Commend = 1;
				Article.CommendOrder = 0;
				Article.LockTop = LockTop;
				Article.PostState = PostState;
				Article.CommentStatus = CommentStatus;
				Article.PingStatus = PingStatus;
				Article.ViewCount = 0;
				Article.CommentCount = 0;
				Article.TrackbackCount = 0;
				Article.AuthorName = Member.DisplayName;
				Article.Name = Name;
				Article.Title = Title;
				Article.Tag = Tag;
				Article.PostType = PostType;
				Article.Password = Password;
				Article.SourceName = SourceName;
				Article.SourceUrl = SourceUrl;
				Article.Body = Body;
				Article.Excerpt = Excerpt;
				Article.ShowExcerpt = ShowExcerpt;
				Article.IsOriginal = IsOriginal;
				Article.PostTime = PostTime;
				Article.AddTime = DateTime.Now;
				Article.UpdateTime = DateTime.Now;
			}
			catch(Exception ex)
			{
				throw new CreateEntity(ex);
			}
			// Add(entity) saves the article, raises the blog's PostCount and clears the index
			// cache. The returned entity supplies the ID used in the ping URL.
			Article = Add(Article);

			//准备发送Ping
			//自动Ping
			List<string> PingUrlList = new List<string>();
			// With AutoPing, the hyperlinks in the filtered Body are collected. The entries of
			// PingTarget, split on spaces, are then appended.
			if(AutoPing)
				PingUrlList = Braletro.Common.Helper.Text.GetHyperlinkList(Body);
			//手动Ping
			string[] PingTargetArray = PingTarget.Split(' ');
			foreach(string itemHyperlink in PingTargetArray)
				PingUrlList.Add(itemHyperlink);
			//发送Ping
			string ResourceUrl = MyBloggerUrl + "/" + PostType + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + Article.ID + ".aspx";
			string ResourceExcerpt = Excerpt;
			// Without an excerpt, a body longer than 255 characters gives its first 250 characters
			// plus "...", and a shorter one its first half plus "..."; a 100-character body gives
			// 50 characters plus "...".
			if(string.IsNullOrEmpty(ResourceExcerpt))
			{
				if(Body.Length > 255)
				{
					ResourceExcerpt = Body.Substring(0,250) + "...";
				}
				else
				{
					ResourceExcerpt = Body.Substring(0,Body.Length/2) + "...";
				}
			}
			Ping BusinessPing = new Ping();
			// Every collected URL gets one ping with the title, article URL, blog name and
			// excerpt. The article was already saved and its session closed before any ping is
			// sent.
			foreach(string itemHyperlink in PingUrlList)
				BusinessPing.Send(itemHyperlink,Title,ResourceUrl,MyBlogName,ResourceExcerpt);
			return Article.ID;
		}
		/// <summary>
		/// 编辑日志
		/// </summary>
		/// <param name="ArticleID">ArticleID</param>
		/// <param name="ChannelID">频道ID(不应导致日志状态的变化)</param>
		/// <param name="CategoryID">目标分类ID</param>
		/// <param name="Member">发表人</param>
		/// <param name="LockTop">LockTop</param>
		/// <param name="PostState">日志状态</param>
		/// <param name="CommentStatus">评论状态</param>
		/// <param name="PingStatus">是否允许Ping</param>
		/// <param name="AutoPing">是否自动发送引用</param>
		/// <param name="Name">日志名称</param>
		/// <param name="Title">日志标题</param>
		/// <param name="Tag">Tag标签</param>
		/// <param name="PostType">文章类型</param>
		/// <param name="Password">访问密码</param>
		/// <param name="PingTarget">Ping目标地址</param>
		/// <param name="SourceName">文章来源</param>
		/// <param name="SourceUrl">来源地址</param>
		/// <param name="Body">日志内容</param>
		/// <param name="Excerpt">日志摘要</param>
		/// <param name="ShowExcerpt">是否显示摘要</param>
		/// <param name="IsOriginal">是否为原创</param>
		/// <param name="PostTime">发表时间</param>
		/// <param name="MyBlogName">当前博客名称</param>
		/// <param name="MyBloggerUrl">当前博客地址</param>
		public void Update
			(
			int ArticleID,
			int CategoryID,
			int ChannelID,
			pbMember Member,
			short LockTop,
			short PostState,
			short CommentStatus,
			short PingStatus,
			bool AutoPing,
			string Name,
			string Title,
			string Tag,
			string PostType,
			string Password,
			string PingTarget,
			string SourceName,
			string SourceUrl,
			string Body,
			string Excerpt,
			bool ShowExcerpt,
			bool IsOriginal,
			DateTime PostTime,
			string MyBlogName,
			string MyBloggerUrl
			)
		{
			//处理不正确的标签格式
			Tag = Tag.Replace("，",",");
			//获取被编辑日志信息
			Entity.bgArticle Article = LoadData(ArticleID);
			// The article must exist, and its stored BlogID, not a parameter, scopes the
			// duplicate-name check below.
			if (Article == null)
			{
				throw new DataIsNull("需要编辑的日志");
			}
			// The same range checks as in Add, except that the blog cannot change, so there is no
			// BlogID check.
			if (ChannelID < 1 || ChannelID > Int32.MaxValue)
			{
				throw new ParamsError("ChannelID","所属频道ID",1,Int32.MaxValue);
			}
			if (CategoryID < 0 || CategoryID > Int32.MaxValue)
			{
				throw new ParamsError("CategoryID","所属分类ID",0,Int32.MaxValue);
			}
			
			if (LockTop < 0 || LockTop > Int16.MaxValue)
			{
				throw new ParamsError("LockTop","置顶选项",0,Int16.MaxValue);
			}
			if (PostState < 1 || PostState  > 6)
			{
				throw new ParamsError("PostState","日志状态",1,6);
			}
			if (CommentStatus < 1 || CommentStatus  > 2)
			{
				throw new ParamsError("CommentStatus","评论状态",1,2);
			}
			if (PingStatus < 1 || PingStatus  > 2)
			{
				throw new ParamsError("PingStatus","是否允许Ping",1,2);
			}
			
			bool Blank;
			// Text fields are filtered and limited exactly as in Add; the first failing field
			// throws before anything changes.
			Name = TextCheck.SafeFilter(Name,string.Empty,0,60,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Name","日志名称",0,60,"1111110");
			}
			Title = TextCheck.SafeFilter(Title,string.Empty,1,255,"1111000",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Title","日志标题",1,255,"1111000");
			}
			Tag = TextCheck.SafeFilter(Tag,string.Empty,0,255,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Tag","Tag标签",0,255,"1111110");
			}
			PostType = TextCheck.SafeFilter(PostType,string.Empty,1,20,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("PostType","文章类型",1,20,"1111110");
			}
			Password = TextCheck.SafeFilter(Password,string.Empty,0,128,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Password","访问密码",0,128,"1111110");
			}
			PingTarget = TextCheck.SafeFilter(PingTarget,string.Empty,0,2000,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("PingTarget","Ping目标地址",0,2000,"1111110");
			}
			SourceName = TextCheck.SafeFilter(SourceName,string.Empty,0,60,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("SourceName","文章来源",0,60,"1111110");
			}
			SourceUrl = TextCheck.SafeFilter(SourceUrl,string.Empty,0,255,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("SourceUrl","来源地址",1,255,"1111110");
			}
			Body = TextCheck.SafeFilter(Body,string.Empty,0,60000,"1111000",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Body","日志内容",0,60000,"1111000");
			}
			Excerpt = TextCheck.SafeFilter(Excerpt,string.Empty,0,4000,"1111000",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("Excerpt","日志摘要",0,4000,"1111000");
			}
			PostTime = Caltenix.DataType.Convert.ToDateTime(PostTime,Entity.bgArticle.PostTime_MixValue,Entity.bgArticle.PostTime_MaxValue,ConstValue.MixDateTime,out Blank);
			if (Blank)
			{
				throw new ParamsError("PostTime","发表时间",Entity.bgArticle.PostTime_MixValue,Entity.bgArticle.PostTime_MaxValue);
			}
			MyBlogName = TextCheck.SafeFilter(MyBlogName,string.Empty,0,255,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("MyBlogName","当前博客名称",0,255,"1111110");
			}
			MyBloggerUrl = TextCheck.SafeFilter(MyBloggerUrl,string.Empty,0,255,"1111110",false,out Blank);
			if(Blank)
			{
				throw new ParamsError("MyBloggerUrl","当前博客地址",0,255,"1111110");
			}
			//关键词过滤
			Title = Text.BadWordReplace(Title);
			Body = Text.BadWordReplace(Body);
			Excerpt = Text.BadWordReplace(Excerpt);

			//检查是否有重复缩略名
			Entity.bgArticle CheckSameName = LoadData(Article.BlogID,Name);
			// The name is a clash only when another article in the same blog holds it; the article
			// keeping its own name is allowed.
			if(CheckSameName!=null && CheckSameName.ID != Article.ID)
			{
				throw new Other("缩略名重复,请更换后再试!");
			}

			//密码加密
			if (Password != string.Empty && Password != Article.Password)
			{
				Password = Security.HashEncrypt(Password,Config.Get("PasswordEncode"));
			}
			//建立新标签
			if (Tag != string.Empty && Tag != Article.Tag)
			{
				// Tags are handled only when the tag string has changed. Tags already on the
				// article are kept without being registered again; new ones go through
				// NewTagHandler and are dropped if it throws.
				Tag BusinessTagClass = new Tag();
				string[] OldTag = Article.Tag.Split(',');
				List<string> OldTagList = new List<string>();
				foreach(string itemTag in OldTag)
				{
					OldTagList.Add(itemTag);
				}
				string[] TagName = Tag.Split(',');
				Tag = string.Empty;
				foreach(string itemTag in TagName)
				{
					if(OldTagList.IndexOf(itemTag)<0)
					{
						try
						{
							BusinessTagClass.NewTagHandler(itemTag,Member.ID,-1,-1);
							Tag += itemTag + ",";
						}
						catch
						{
						}
					}
					else
					{
						Tag += itemTag + ",";
					}
				}
				Tag = Tag.TrimEnd(',');
			}
			//准备发送Ping
			//自动Ping
			List<string> OldPingUrlList = new List<string>();
			// Links in the old body are read before Body is overwritten below, so the pings can
			// skip links that were already there.
			if(AutoPing)
				OldPingUrlList = Braletro.Common.Helper.Text.GetHyperlinkList(Article.Body);
			// The index cache is cleared before the fields change, and Update(entity) clears it
			// again after saving.
			CleanIndexCache(Article);
			try
			{
				// BlogID, AddTime, Commend and the counters are left as they were. Any exception
				// while assigning fields is wrapped in UpdateEntity.
				Article.CategoryID = CategoryID;
				Article.ChannelID = ChannelID;
				Article.LockTop = LockTop;
				Article.PostState = PostState;
				Article.CommentStatus = CommentStatus;
				Article.PingStatus = PingStatus;
				Article.Name = Name;
				Article.Title = Title;
				Article.Tag = Tag;
				Article.PostType = PostType;
				Article.Password = Password;
				Article.SourceName = SourceName;
				Article.SourceUrl = SourceUrl;
				Article.Body = Body;
				Article.Excerpt = Excerpt;
				Article.ShowExcerpt = ShowExcerpt;
				Article.IsOriginal = IsOriginal;
				Article.PostTime = PostTime;
				Article.UpdateTime = DateTime.Now;
			}
			catch(Exception ex)
			{
				throw new UpdateEntity(ex);
			}
			// Persists the entity, refreshes its article cache entry and clears the index cache.
			Update(Article);

			//准备发送Ping
			//自动Ping
			List<string> PingUrlList = new List<string>();
			if(AutoPing)
				PingUrlList = Braletro.Common.Helper.Text.GetHyperlinkList(Body);
			//手动Ping
			string[] PingTargetArray = PingTarget.Split(' ');
			foreach(string itemHyperlink in PingTargetArray)
				PingUrlList.Add(itemHyperlink);
			//发送Ping
			string ResourceUrl = MyBloggerUrl + "/" + PostType + "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + Article.ID + ".aspx";
			string ResourceExcerpt = Excerpt;
			if(string.IsNullOrEmpty(ResourceExcerpt))
			{
				if(Body.Length > 255)
				{
					ResourceExcerpt = Body.Substring(0,250) + "...";
				}
				else
				{
					ResourceExcerpt = Body.Substring(0,Body.Length/2) + "...";
				}
			}
			Ping BusinessPing = new Ping();
			// A link, whether found in the body or given in PingTarget, is pinged only if it was
			// not in the old body's links. With AutoPing off the old list is empty, so every
			// manual target is pinged.
			foreach(string itemHyperlink in PingUrlList)
			{
				if(OldPingUrlList.IndexOf(itemHyperlink)<0)//新Ping只发送未发送过的引用地址
					BusinessPing.Send(itemHyperlink,Title,ResourceUrl,MyBlogName,ResourceExcerpt);
			}
		}
		/// <summary>
		/// 编辑日志状态
		/// </summary>
		/// <param name="ArticleID">ArticleID</param>
		/// <param name="Commend">是否推荐</param>
		/// <param name="CommendOrder">推荐排序,数字越大越靠前</param>
		/// <param name="LockTop">LockTop</param>
		/// <param name="PostState">发表状态</param>
		/// <param name="ViewCount">浏览数量</param>
		/// <param name="CommentCount">评论数量</param>
		/// <param name="TrackbackCount">Trackback数量</param>
		public void Update(int ArticleID,
			short Commend,
			short CommendOrder,
			short LockTop,
			short PostState,
			int ViewCount,
			int CommentCount,
			int TrackbackCount)
		{
			// The article must exist; a missing one throws DataIsNull before any value is checked.
			Entity.bgArticle Article = LoadData(ArticleID);
			if (Article == null)
			{
				throw new DataIsNull("需要编辑的日志");
			}
			// Commend, CommendOrder and LockTop must be non-negative, PostState must be 1..6, and
			// all three counters must be non-negative.
			if (Commend < 0 || Commend > Int16.MaxValue)
			{
				throw new ParamsError("Commend","是否推荐",0,Int16.MaxValue);
			}
			if (CommendOrder < 0 || CommendOrder > Int16.MaxValue)
			{
				throw new ParamsError("CommendOrder","推荐排序",0,Int16.MaxValue);
			}
			if (LockTop < 0 || LockTop > Int16.MaxValue)
			{
				throw new ParamsError("LockTop","置顶选项",0,Int16.MaxValue);
			}
			if (PostState < 1 || PostState  > 6)
			{
				throw new ParamsError("PostState","日志状态",1,6);
			}
			if (ViewCount < 0 || ViewCount > Int32.MaxValue)
			{
				throw new ParamsError("ViewCount","浏览数量",0,Int32.MaxValue);
			}
			if (CommentCount < 0 || CommentCount > Int32.MaxValue)
			{
				throw new ParamsError("CommentCount","评论数量",0,Int32.MaxValue);
			}
			if (TrackbackCount < 0 || TrackbackCount > Int32.MaxValue)
			{
				throw new ParamsError("TrackbackCount","Trackback数量",0,Int32.MaxValue);
			}
			
			// The index cache is cleared first, since Commend, LockTop and PostState all affect
			// list filtering and order.
			CleanIndexCache(Article);
			try
			{
				Article.Commend = Commend;
				Article.CommendOrder = CommendOrder;
				Article.LockTop = LockTop;
				Article.PostState = PostState;
				Article.ViewCount = ViewCount;
				Article.CommentCount = CommentCount;
				Article.TrackbackCount = TrackbackCount;
				Article.UpdateTime = DateTime.Now;
			}
			catch(Exception ex)
			{
				throw new UpdateEntity(ex);
			}
			// The fields, including a fresh UpdateTime, are saved, and the article cache entry is
			// refreshed.
			Update(Article);
		}
		/// <summary>
		/// 删除日志
		/// </summary>
		/// <param name="ArticleID">ArticleID</param>
		public void Delete(int ArticleID)
		{
			// Deleting a missing article throws DataIsNull; it does not quietly do nothing.
			Entity.bgArticle Article = LoadData(ArticleID);
			if (Article == null)
			{
				throw new DataIsNull("需要删除的日志");
			}
			Delete(Article);
		}
		/// <summary>
		/// 自增浏览数
		/// </summary>
		/// <param name="ArticleID">ArticleID</param>
		/// <param name="IPAddress">IP地址</param>
		public void UpdateViewCount(int ArticleID,string IPAddress)
		{
			// A view on a missing article is ignored rather than treated as an error.
			Entity.bgArticle Article = LoadData(ArticleID);
			if (Article == null)
			{
				return;
			}
			IPOnline IPOnlineClass = new IPOnline();
			// The view counts only when IPOnline.Check returns false for this address, the
			// "Braletro.Blog.Post" key and the article ID.
			if (IPOnlineClass.Check(IPAddress,"Braletro.Blog.Post",ArticleID) == false)
			{
				Article.ViewCount += 1;
				// Only every CountSave-th view is written to the database. With CountSave 10,
				// views 1 to 9 only raise ViewCount on the object LoadData returned, and the 10th
				// saves the total.
				if (Article.ViewCount % AppSetting.CountSave == 0)
				{
					Update(Article);
				}
			}
		}
		/// <summary>
		/// 添加
		/// </summary>
		/// <param name="ArticleData">ArticleData</param>
		/// <returns></returns>
		public Entity.bgArticle Add(Entity.bgArticle ArticleData)
		{
			try
			{
				// Save and Flush send the insert before the blog counter is touched.
				DataSession.Open();
				DataSession.Save(ArticleData);
				DataSession.Flush();
				// The owning blog's index cache is cleared before the null check. A missing blog
				// only skips the PostCount increment.
				Blog.BusinessRules.Blog BusinessBlogClass = new Braletro.Blog.BusinessRules.Blog();
				bgBlog Blog = BusinessBlogClass.LoadData(ArticleData.BlogID);
				BusinessBlogClass.CleanIndexCache(Blog);
				if(Blog != null)
				{
					Blog.PostCount += 1;
					BusinessBlogClass.Update(Blog);
				}
			}
			catch (Exception ex)
			{
				// Any failure in the save or the blog update surfaces as InsertData, and the
				// finally block closes the session in every case.
				throw new InsertData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			// The index cache is cleared only after a successful save, so new lists include the
			// article.
			CleanIndexCache(ArticleData);
			return ArticleData;
		}
		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="ArticleData">ArticleData</param>
		public void Update(Entity.bgArticle ArticleData)
		{
			try
			{
				DataSession.Open();
				// Update followed by Flush writes the change immediately; failures are wrapped as
				// UpdateData.
				DataSession.Update(ArticleData);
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
			// After the write, the cached copy is updated and the ID lists are cleared, so both
			// lookups and lists see the change.
			Cache.Article.Update(ArticleData);
			CleanIndexCache(ArticleData);
		}
		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="ArticleData">ArticleData</param>
		public void Delete(Entity.bgArticle ArticleData)
		{
			try
			{
				DataSession.Open();
				IQuery Query;
				//自动删除此日志下的所有评论
				Public.BusinessRules.Comment BusinessCommentClass = new Public.BusinessRules.Comment();
				// The article's comments are counted (module "Braletro.Article", blog, article ID,
				// 2) before they are deleted, so the blog's CommentCount can drop by that amount.
				int CommentCount = BusinessCommentClass.RecordCount("Braletro.Article",ArticleData.BlogID,ArticleData.ID,2,string.Empty);
				//博客日志-1,评论数-..
				Blog.BusinessRules.Blog BusinessBlogClass = new Braletro.Blog.BusinessRules.Blog();
				bgBlog Blog = BusinessBlogClass.LoadData(ArticleData.BlogID);
				// The blog's PostCount drops by one and its CommentCount by the counted comments;
				// both are saved before any rows are deleted.
				Blog.PostCount -= 1;
				Blog.CommentCount -= CommentCount;
				BusinessBlogClass.Update(Blog);
				// Table and column names are read from the pbComment mapping, so the raw SQL
				// follows whatever the mapping declares.
				string TableName = Nht.GetTableName(typeof(Public.Entity.pbComment));
				string FieldName = Nht.GetColumnName(typeof(Public.Entity.pbComment),"ParentID");
				string ModuleTypeFieldName = Nht.GetColumnName(typeof(Public.Entity.pbComment),"ModuleType");
				// One SQL DELETE removes every comment whose parent is this article and whose
				// module type is the TypeID of the "Braletro.Article" module.
				Query = DataSession.CreateSQLQuery("DELETE FROM " + TableName + " WHERE " + FieldName + " = :PostID AND " + ModuleTypeFieldName + " = :ModuleType","bgComment",typeof(bgBlog));
				Query.SetInt32("PostID",ArticleData.ID);
				Query.SetInt32("ModuleType",Braletro.Common.ModuleType.Get("Braletro.Article").TypeID);
				Query.UniqueResult();
				// The article is deleted after its comments, and Flush sends the pending delete.
				DataSession.Delete(ArticleData);
				DataSession.Flush();
			}
			catch (Exception ex)
			{
				// Any failure in the count, the blog update or either delete surfaces as
				// DeleteData, and the session is closed in every case.
				throw new DeleteData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			// After success, the article's cache entry is removed and all Cache<ArrayList> entries
			// are cleared.
			Cache.Article.Delete(ArticleData.ID);
			Cache<ArrayList>.Clear();
		}
		/// <summary>
		/// 清除索引缓存
		/// </summary>
		/// <param name="ArticleData">ArticleData</param>
		public void CleanIndexCache(Entity.bgArticle ArticleData)
		{
			// The argument is not used: the whole Cache<ArrayList> store is cleared, so every
			// cached list goes, not only those that held this article.
			Cache<ArrayList>.Clear();
		}
	}
}
