/*
 * Implements the business rules for member blogs: lookups by ID, name or member, filtered and
 * paged listings with counts, activation, edits, deletion and unique-visit counting. Single
 * lookups try the bgBlog entity cache first, fall back to an NHibernate query through DataSession,
 * and put any hit back into the cache. Listings build HQL in QueryBuild. When the filters are
 * exact, no member name is given and the date range is open, GetIDList keeps the full ordered ID
 * list in an index cache, under a key built from the filters plus the SortOrder and SortAsc
 * fields, so callers set those two fields before listing. Every write goes through Add, Update or Delete, which wrap one
 * flushed session call and then refresh the entity cache and run CleanIndexCache, which rebuilds
 * and deletes those same index keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using NHibernate;
using NHibernate.Criterion;
using System.Data;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.BusinessRules
{
	/// <summary>
	/// Blog
	/// </summary>
	public class Blog : BaseClass
	{
		/// <summary>
		/// 排序方向
		/// </summary>
		public bool SortAsc;

		/// <summary>
		/// 排序字段
		/// </summary>
		public string SortOrder;

		/// <summary>
		/// 添加博客委托
		/// </summary>
		/// <param name="BlogData">BlogData实体</param>
		public delegate void delegate_AddBlog(Braletro.Blog.Entity.bgBlog BlogData);

		/// <summary>
		/// 取得博客实体
		/// </summary>
		/// <param name="BlogID">博客ID</param>
		/// <returns>博客实体</returns>
		public Braletro.Blog.Entity.bgBlog LoadData(int BlogID)
		{
			// IDs below 1 are never looked up, so 0 or a negative ID returns null without touching
			// the cache or the database.
			if(BlogID<1)
			{
				return null;
			}
			else
			{
				// The entity cache is tried first; the database is read only on a miss.
				Braletro.Blog.Entity.bgBlog EntityData = Braletro.Blog.Cache.bgBlog.Load(BlogID);
				if(EntityData!=null)
				{
					return EntityData;
				}
				else
				{
					DataSession.Open();
					try
					{
						// A missing row from Load is caught below, which leaves EntityData null, so
						// this overload returns null; any other exception reaches the caller.
						object ob = DataSession.Load(typeof(Braletro.Blog.Entity.bgBlog),BlogID);
						EntityData = ob as Braletro.Blog.Entity.bgBlog;
					}
					catch(NHibernate.ObjectNotFoundException){}
					finally
					{
						// The session is closed on every outcome.
						DataSession.Close();
					}
					// Only an entity that was found and whose ID equals the requested one is
					// returned; both other cases return null and cache nothing.
					if(EntityData==null)
					{
						return null;
					}
					else if(EntityData.ID != BlogID)
					{
						// Reached when the loaded entity carries a different ID from the one
						// requested; such an entity is neither returned nor cached.
						return null;
					}
					else
					{
						// Caching here means the next call for this ID returns from the cache
						// branch above without opening a session.
						Braletro.Blog.Cache.bgBlog.Insert(EntityData);
						return EntityData;
					}
				}
			}
		}

		/// <summary>
		/// 取得博客实体
		/// </summary>
		/// <param name="Name">博客名称</param>
		/// <returns>博客实体</returns>
		public Braletro.Blog.Entity.bgBlog LoadData(string Name)
		{
			// A null or empty name returns null; any other name is matched exactly, first in the
			// cache by name and then in the database.
			if(string.IsNullOrEmpty(Name))
			{
				return null;
			}
			else
			{
				Braletro.Blog.Entity.bgBlog EntityData = Braletro.Blog.Cache.bgBlog.Load(Name);
				if(EntityData != null)
				{
					return EntityData;
				}
				else 
				{
					DataSession.Open();

					// Criteria query for an exact Name match, limited to one row because names are
					// kept unique by BlogNameUsedCheck and Activation.
					IList EntityList;
					try
					{
						ICriteria Criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgBlog));
						Criteria.Add(Expression.Eq("Name",Name));
						Criteria.SetMaxResults(1);
						EntityList = Criteria.List();
					}
					finally
					{
						DataSession.Close();
					}
					// On a miss EntityData is still the null from the cache lookup, so null is
					// returned; a hit is inserted into the entity cache before it is returned.
					if(EntityList.Count > 0)
					{
						EntityData = (Braletro.Blog.Entity.bgBlog)EntityList[0];
						Braletro.Blog.Cache.bgBlog.Insert(EntityData);
					}
					return EntityData;
				}
			}
		}

		/// <summary>
		/// 取得博客实体
		/// </summary>
		/// <param name="MemberID">会员ID</param>
		/// <returns>博客实体</returns>
		public Braletro.Blog.Entity.bgBlog LoadDataByMemberID(int MemberID)
		{
			// Same pattern as the name lookup, keyed on the owning member: IDs below 1 give null,
			// then cache, then a one-row criteria query on MemberID.
			if(MemberID < 1)
			{
				return null;
			}
			else
			{
				Braletro.Blog.Entity.bgBlog EntityData = Braletro.Blog.Cache.bgBlog.LoadDataByMemberID(MemberID);
				if(EntityData != null)
				{
					return EntityData;
				}
				else 
				{
					DataSession.Open();

					IList EntityList;
					try
					{
						ICriteria Criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgBlog));
						Criteria.Add(Expression.Eq("MemberID",MemberID));
						Criteria.SetMaxResults(1);
						EntityList = Criteria.List();
					}
					finally
					{
						DataSession.Close();
					}
					// At most one row is read, so the rule of one blog per member, which
					// Activation enforces, is what makes this lookup unambiguous.
					if(EntityList.Count > 0)
					{
						EntityData = (Braletro.Blog.Entity.bgBlog)EntityList[0];
						Braletro.Blog.Cache.bgBlog.Insert(EntityData);
					}
					return EntityData;
				}
			}
		}

		/// <summary>
		/// 返回数量
		/// </summary>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="AreaID">所属地区ID</param>
		/// <param name="BlogState">博客状态</param>
		/// <returns>数量</returns>
		public int RecordCount(int ChannelID,int AreaID,short BlogState)
		{
			// Passes an empty title with partial matching, so only channel, area and state
			// restrict the count unless filtering turns the empty title into text.
			return RecordCount(ChannelID,AreaID,BlogState,string.Empty,false);
		}

		/// <summary>
		/// 返回动态数据集
		/// </summary>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="AreaID">所属地区ID</param>
		/// <param name="BlogState">博客状态</param>
		/// <param name="FirstResult">从FirstResult条记录开始读取</param>
		/// <param name="MaxResults">最大记录数量</param>
		/// <returns>数据集</returns>
		public DataSet LoadDataSet(int ChannelID,int AreaID,short BlogState,int FirstResult,int MaxResults)
		{
			// Dataset counterpart of the short count overload: same empty-title defaults, with the
			// caller's paging passed through.
			return LoadDataSet(ChannelID,AreaID,BlogState,string.Empty,false,FirstResult,MaxResults);
		}

		/// <summary>
		/// 返回数量
		/// </summary>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="AreaID">所属地区ID</param>
		/// <param name="BlogState">博客状态</param>
		/// <param name="Title">博客标题</param>
		/// <param name="IsFullTitle">精确匹配博客标题</param>
		/// <returns>数量</returns>
		public int RecordCount(int ChannelID,int AreaID,short BlogState,string Title,bool IsFullTitle)
		{
			// Fills the remaining filters with neutral values: an empty partial-match Name, the
			// ConstValue date bounds (which QueryBuild treats as no date condition) and empty
			// member login and nick names.
			return RecordCount(ChannelID,AreaID,BlogState,string.Empty,false,Title,IsFullTitle,
				ConstValue.MixDateTime,ConstValue.MaxDateTime,string.Empty,false,string.Empty,false);
		}

		/// <summary>
		/// 返回动态数据集
		/// </summary>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="AreaID">所属地区ID</param>
		/// <param name="BlogState">博客状态</param>
		/// <param name="Title">博客标题</param>
		/// <param name="IsFullTitle">精确匹配博客标题</param>
		/// <param name="FirstResult">从FirstResult条记录开始读取</param>
		/// <param name="MaxResults">最大记录数量</param>
		/// <returns>数据集</returns>
		public DataSet LoadDataSet(int ChannelID,int AreaID,short BlogState,string Title,bool IsFullTitle,int FirstResult,int MaxResults)
		{
			// Same neutral defaults as the matching count overload, plus FirstResult and
			// MaxResults, so counts and pages use the same conditions.
			return LoadDataSet(ChannelID,AreaID,BlogState,string.Empty,false,Title,IsFullTitle,
				ConstValue.MixDateTime,ConstValue.MaxDateTime,string.Empty,false,string.Empty,false,FirstResult,MaxResults);
		}

		/// <summary>
		/// 返回数量
		/// </summary>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="AreaID">所属地区ID</param>
		/// <param name="BlogState">博客状态</param>
		/// <param name="Name">博客名称</param>
		/// <param name="IsFullName">精确匹配博客名称</param>
		/// <param name="Title">博客标题</param>
		/// <param name="IsFullTitle">精确匹配博客标题</param>
		/// <param name="AddTimeMix">最小日期余量</param>
		/// <param name="AddTimeMax">最大日期余量</param>
		/// <param name="MemberLoginName">会员登录名</param>
		/// <param name="IsFullMemberLoginName">精确匹配会员登录名</param>
		/// <param name="MemberNickName">会员昵称</param>
		/// <param name="IsFullMemberNickName">精确匹配会员昵称</param>
		/// <returns>数量</returns>
		public int RecordCount(int ChannelID,int AreaID,short BlogState,string Name,bool IsFullName,string Title,bool IsFullTitle,DateTime AddTimeMix,DateTime AddTimeMax,string MemberLoginName,bool IsFullMemberLoginName,string MemberNickName,bool IsFullMemberNickName)
		{
			// Only partial-match Name and Title are passed through SafeFilter with a 0–255 length
			// range; exact-match values are used as given. ErrorUBB is not checked, so a filtering
			// error does not stop the count.
			bool ErrorUBB;
			if(IsFullName == false)
			{
				Name = TextCheck.SafeFilter(Name,string.Empty,0,255,"1000000",true,false,out ErrorUBB);
			}
			if(IsFullTitle == false)
			{
				Title = TextCheck.SafeFilter(Title,string.Empty,0,255,"1000000",true,false,out ErrorUBB);
			}
            // The index cache only serves exact Name and Title with an unbounded date range and no
            // member names, because its key holds Name and Title but no dates, member names or
            // match mode. For example, IsFullTitle false with Title "abc" takes the COUNT(*) path
            // below.
            bool IsIndexCache = false;
            #region 判断缓存策略
            if (IsFullName
                && IsFullTitle
                && AddTimeMix <= ConstValue.MixDateTime
                && AddTimeMax >= ConstValue.MaxDateTime
                && string.IsNullOrEmpty(MemberLoginName)
                && string.IsNullOrEmpty(MemberNickName))
            {
                IsIndexCache = true;
            }
            #endregion
            // With index caching on (level above 1), the count is the length of the cached full ID
            // list, so the count and the cached pages come from the same list.
            if (AppSetting.IndexCacheLevel > 1 && IsIndexCache)
            {
                IList IDList = GetIDList(ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName, -1, -1);

                return IDList.Count;
            }
            else
            {
                // Otherwise a COUNT(*) query is built with no ORDER BY (NeedOrder false) and no
                // paging (-1, -1).
                DataSession.Open();
                IQuery Q = QueryBuild("SELECT COUNT(*)", false, ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName, -1, -1);

                IEnumerator<int> Enumerator = Q.Enumerable<int>().GetEnumerator();
                // MoveNext's result is not checked, and the single scalar row that the aggregate
                // returns is read as the total.
                Enumerator.MoveNext();
                int MyTotalRecords = Enumerator.Current;
                DataSession.Close();
                return MyTotalRecords;
            }
        }

		/// <summary>
		/// 返回动态数据集
		/// </summary>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="AreaID">所属地区ID</param>
		/// <param name="BlogState">博客状态</param>
		/// <param name="Name">博客名称</param>
		/// <param name="IsFullName">精确匹配博客名称</param>
		/// <param name="Title">博客标题</param>
		/// <param name="IsFullTitle">精确匹配博客标题</param>
		/// <param name="AddTimeMix">最小日期余量</param>
		/// <param name="AddTimeMax">最大日期余量</param>
		/// <param name="MemberLoginName">会员登录名</param>
		/// <param name="IsFullMemberLoginName">精确匹配会员登录名</param>
		/// <param name="MemberNickName">会员昵称</param>
		/// <param name="IsFullMemberNickName">精确匹配会员昵称</param>
		/// <param name="FirstResult">从FirstResult条记录开始读取</param>
		/// <param name="MaxResults">最大记录数量</param>
		/// <returns>数据集</returns>
		public DataSet LoadDataSet(int ChannelID,int AreaID,short BlogState,string Name,bool IsFullName,string Title,bool IsFullTitle,DateTime AddTimeMix,DateTime AddTimeMax,string MemberLoginName,bool IsFullMemberLoginName,string MemberNickName,bool IsFullMemberNickName,int FirstResult,int MaxResults)
		{
			// Same filtering as in the full RecordCount: partial Name and Title go through
			// SafeFilter, and ErrorUBB is ignored.
			bool ErrorUBB;
			if(IsFullName == false)
			{
				Name = TextCheck.SafeFilter(Name,string.Empty,0,255,"1000000",true,false,out ErrorUBB);
			}
			if(IsFullTitle == false)
			{
				Title = TextCheck.SafeFilter(Title,string.Empty,0,255,"1000000",true,false,out ErrorUBB);
			}
			IList ResultIDList;
			// With CacheLevel above 1, the page is assembled from an ID list plus the entity
			// cache, and only the IDs missing from the cache are queried. Otherwise one HQL query
			// returns the page of entities directly. This uses CacheLevel, a separate setting from
			// the IndexCacheLevel that GetIDList checks.
			if(AppSetting.CacheLevel > 1)
			{
				// This Open brackets the batch criteria query below; GetIDList and LoadData also
				// open and close DataSession themselves.
				DataSession.Open();

				#region 重新生成IDList
				// GetIDList receives the caller's original paging values. It returns the full
				// unpaged list when the index cache applies, and only the requested page when it
				// does not; the block below handles both shapes.
				IList IDList = GetIDList(ChannelID,AreaID,BlogState,Name,IsFullName,Title,IsFullTitle,AddTimeMix,AddTimeMax,
					MemberLoginName,IsFullMemberLoginName,MemberNickName,IsFullMemberNickName,FirstResult,MaxResults);
				#endregion

				Braletro.Blog.Entity.bgBlog EntityData;
				ArrayList SubIDList = new ArrayList();
				ArrayList EmptyIDList = new ArrayList();
				#region 确定页码
				// Negative paging means no limit: FirstResult becomes 0 and MaxResults becomes
				// int.MaxValue. This happens after GetIDList, which saw the raw values.
				if(FirstResult < 0)
				{
					FirstResult = 0;
				}
				if(MaxResults < 0)
				{
					MaxResults = int.MaxValue;
				}
				// A list from the index cache (GetIDList's own rule) is the unpaged list, so
				// positions FirstResult to FirstResult+MaxResults-1 are taken. For example, 95
				// cached IDs with FirstResult 20 and MaxResults 10 take indexes 20 to 29.
				if(AppSetting.IndexCacheLevel > 1 && IsFullName && IsFullTitle && AddTimeMix <= ConstValue.MixDateTime && AddTimeMax >= ConstValue.MaxDateTime && string.IsNullOrEmpty(MemberLoginName) && string.IsNullOrEmpty(MemberNickName))
				{		
					for(int i=FirstResult;(i<IDList.Count) && i < FirstResult + MaxResults ;i++)
					{
						// Each ID is probed in the entity cache, and misses are collected so that
						// all of them can be loaded in one query below.
						EntityData = Braletro.Blog.Cache.bgBlog.Load((int)IDList[i]);
						SubIDList.Add(IDList[i]);
						if(EntityData == null)
						{
							EmptyIDList.Add(IDList[i]);
						}
					}
				}
				else
				{
					// Otherwise the list is read as already paged: i runs from FirstResult, but
					// the list is indexed at i - FirstResult, so the whole list is used. For
					// example, 10 IDs with FirstResult 20 give i = 20..29 and read IDList[0..9].
					for(int i=FirstResult;i< FirstResult+IDList.Count && i < FirstResult + MaxResults;i++)
					{
						EntityData = Braletro.Blog.Cache.bgBlog.Load((int)IDList[i-FirstResult]);
						SubIDList.Add(IDList[i - FirstResult]);
						if(EntityData == null)
						{
							EmptyIDList.Add(IDList[i - FirstResult]);
						}
					}
				}
				#endregion
					
				#region 确定离散列表集
				// Cache misses are fetched together with an OR of ID equalities, and every
				// returned entity is inserted into the entity cache. An ID that no longer exists
				// simply returns no row.
				if(EmptyIDList.Count > 0)
				{
					ICriteria Criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgBlog));
					Disjunction Disjunction = new Disjunction();
					for(int i=0;i<EmptyIDList.Count;i++)
					{
						Disjunction.Add(Expression.Eq("ID",EmptyIDList[i]));
					}					
					Criteria.Add(Disjunction);
					IList EntityList = Criteria.List();
						
					for(int i=0;i<EntityList.Count;i++)
					{
						EntityData = (Braletro.Blog.Entity.bgBlog)EntityList[i];
						Braletro.Blog.Cache.bgBlog.Insert(EntityData);
					}
				}
				#endregion
					
				#region 生成结果列表
				// The result keeps the order of the ID list, which comes from the HQL ORDER BY.
				// Each entry goes through LoadData, which is normally a cache hit by now. An ID
				// that LoadData cannot resolve adds a null entry.
				ResultIDList = new System.Collections.ArrayList();
				for(int i=0;i<SubIDList.Count;i++)
				{
					EntityData = LoadData((int)SubIDList[i]);
					ResultIDList.Add(EntityData);
				}
				#endregion
					
				DataSession.Close();
			}
			else
			{
				// Without the entity cache, an empty Select yields whole bgBlog entities, already
				// ordered and paged by the query.
				DataSession.Open();
				IQuery Q = QueryBuild(string.Empty,true,ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName,FirstResult,MaxResults);
				ResultIDList = Q.List();
				DataSession.Close();
			}
			// Both branches produce a list of bgBlog entities, which NhibernateTools turns into a
			// DataSet shaped by the entity type.
			return NhibernateTools.ConvertDataSet(ResultIDList,typeof(Braletro.Blog.Entity.bgBlog));
		}

        /// <summary>
        /// 取得索引集合
        /// </summary>
        /// <param name="ChannelID">所属博客频道ID</param>
        /// <param name="AreaID">所属地区ID</param>
        /// <param name="BlogState">博客状态</param>
        /// <param name="Name">博客名称</param>
        /// <param name="IsFullName">精确匹配博客名称</param>
        /// <param name="Title">博客标题</param>
        /// <param name="IsFullTitle">精确匹配博客标题</param>
        /// <param name="AddTimeMix">最小日期余量</param>
        /// <param name="AddTimeMax">最大日期余量</param>
        /// <param name="MemberLoginName">会员登录名</param>
        /// <param name="IsFullMemberLoginName">精确匹配会员登录名</param>
        /// <param name="MemberNickName">会员昵称</param>
        /// <param name="IsFullMemberNickName">精确匹配会员昵称</param>
        /// <param name="FirstResult">从FirstResult条记录开始读取</param>
        /// <param name="MaxResults">最大记录数量</param>
        /// <returns>IList</returns>
        private IList GetIDList(int ChannelID,int AreaID,short BlogState,string Name,bool IsFullName,string Title,bool IsFullTitle,DateTime AddTimeMix,DateTime AddTimeMax,string MemberLoginName,bool IsFullMemberLoginName,string MemberNickName,bool IsFullMemberNickName,int FirstResult,int MaxResults)
        {
            #region 判断缓存策略
            // This is the same rule as in RecordCount, and the two must stay identical so that a
            // count and its pages read the same cached list.
            bool IsIndexCache = false;
            if (IsFullName
                && IsFullTitle
                && AddTimeMix <= ConstValue.MixDateTime
                && AddTimeMax >= ConstValue.MaxDateTime
                && string.IsNullOrEmpty(MemberLoginName)
                && string.IsNullOrEmpty(MemberNickName))
            {
                IsIndexCache = true;
            }
            #endregion

            IList IDList;
            // With index caching enabled and eligible filters, the ID list is served from the
            // shared cache when present.
            if (AppSetting.IndexCacheLevel > 1 && IsIndexCache)
            {
                // The key holds channel, area, state, exact name and title, and the current
                // SortOrder and SortAsc, but no dates or paging. For example, channel 3, area -1,
                // state 1, no name or title, unset SortOrder and SortAsc false give CacheName +
                // "_bgBlog_IDList_ChannelID_3_AreaID_-1_BlogState_1_Name__Title__SortOrder__SortAsc_False".
                // CleanIndexCache rebuilds this exact format.
                string CacheKey = AppSetting.CacheName + "_bgBlog_IDList_ChannelID_" + ChannelID + "_AreaID_" + AreaID + "_BlogState_" + BlogState + "_Name_" + Name + "_Title_" + Title + "_SortOrder_" + SortOrder + "_SortAsc_" + SortAsc.ToString();
                if (Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheKey) != null)
                {
                    IDList = Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheKey);
                }
                else
                {
                    DataSession.Open();
                    // The list is fetched ordered but unpaged (-1, -1), so one cached entry serves
                    // every page and, through its Count, RecordCount.
                    IQuery Q = QueryBuild("SELECT bgBlog.ID", true, ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName, -1, -1);

                    IDList = Q.List();
                    // The list is stored for AppSetting.CacheTimeOut seconds at NotRemovable
                    // priority; CleanIndexCache deletes it earlier when a blog is added, changed
                    // or removed.
                    DataSession.Close();
                    ////保存到索引缓存
                    Braletro.Common.Helper.Caching.Cache<IList>.Insert(CacheKey, IDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            else
            {
                DataSession.Open();
                // Without the index cache, only the requested page of IDs is read, with ORDER BY
                // and the caller's paging applied in the database.
                IQuery Q = QueryBuild("SELECT bgBlog.ID", true, ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName, FirstResult, MaxResults);

                IDList = Q.List();
                DataSession.Close();
            }
            return IDList;
        }

		/// <summary>
		/// 构建Query
		/// </summary>
		/// <param name="Select">Select</param>
		/// <param name="NeedOrder">是否需要排序</param>
		/// <param name="ChannelID">所属博客频道ID</param>
		/// <param name="AreaID">所属地区ID</param>
		/// <param name="BlogState">博客状态</param>
		/// <param name="Name">博客名称</param>
		/// <param name="IsFullName">精确匹配博客名称</param>
		/// <param name="Title">博客标题</param>
		/// <param name="IsFullTitle">精确匹配博客标题</param>
		/// <param name="AddTimeMix">最小日期余量</param>
		/// <param name="AddTimeMax">最大日期余量</param>
		/// <param name="MemberLoginName">会员登录名</param>
		/// <param name="IsFullMemberLoginName">精确匹配会员登录名</param>
		/// <param name="MemberNickName">会员昵称</param>
		/// <param name="IsFullMemberNickName">精确匹配会员昵称</param>
		/// <param name="FirstResult">从FirstResult条记录开始读取</param>
		/// <param name="MaxResults">最大记录数量</param>
		/// <returns>IQuery</returns>
		private IQuery QueryBuild(string Select,bool NeedOrder,int ChannelID,int AreaID,short BlogState,string Name,bool IsFullName,string Title,bool IsFullTitle,DateTime AddTimeMix,DateTime AddTimeMax,string MemberLoginName,bool IsFullMemberLoginName,string MemberNickName,bool IsFullMemberNickName,int FirstResult,int MaxResults)
		{
			
			#region 生成HQL
			// Select is placed before the FROM clause: an empty string yields whole entities,
			// "SELECT bgBlog.ID" yields IDs, and "SELECT COUNT(*)" yields a count.
			HQL MyHQL = new HQL();
			MyHQL.Select = Select;
			MyHQL.From = "FROM Braletro.Blog.Entity.bgBlog as bgBlog";
			
			// Ordering is added only when asked for. A set SortOrder comes first, and AddTime with
			// the ascending flag false is always added after it as a tie-breaker, or alone when
			// SortOrder is empty.
			if(NeedOrder)
			{
				if(!string.IsNullOrEmpty(SortOrder))
				{
					MyHQL.OrderExpressionSet(SortOrder,SortAsc);
				}
				MyHQL.OrderExpressionSet("AddTime",false);
			}

			// -1 means no filter for the numeric fields: any value above -1, including 0, adds an
			// equality condition.
			if(ChannelID > -1)
			{
				MyHQL.WhereExpressionSet("ChannelID = :ChannelID","AND");
			}
			if(AreaID > -1)
			{
				MyHQL.WhereExpressionSet("AreaID = :AreaID","AND");
			}
			if(BlogState > -1)
			{
				MyHQL.WhereExpressionSet("BlogState = :BlogState","AND");
			}
			// Name and Title add a condition only when non-empty. Exact mode uses =, and otherwise
			// LIKE, with the value wrapped in % when bound below; for example "abc" becomes
			// "%abc%".
			if(!string.IsNullOrEmpty(Name))
			{
				if(IsFullName)
				{
					MyHQL.WhereExpressionSet("Name = :Name","AND");
				}
				else
				{
					MyHQL.WhereExpressionSet("Name Like :Name","AND");
				}
			}
			if(!string.IsNullOrEmpty(Title))
			{
				if(IsFullTitle)
				{
					MyHQL.WhereExpressionSet("Title = :Title","AND");
				}
				else
				{
					MyHQL.WhereExpressionSet("Title Like :Title","AND");
				}
			}
			// The member's login and nick names match the same way, through the blog's MemberID.
			if(!string.IsNullOrEmpty(MemberLoginName))
			{
				MyHQL.WhereExpressionSet("bgBlog.MemberID IN (SELECT pbMember.ID FROM Braletro.Public.Entity.pbMember as pbMember WHERE pbMember.LoginName " + (IsFullMemberLoginName ? "=" : "Like") + " :MemberLoginName)","AND");
			}
			if(!string.IsNullOrEmpty(MemberNickName))
			{
				MyHQL.WhereExpressionSet("bgBlog.MemberID IN (SELECT pbMember.ID FROM Braletro.Public.Entity.pbMember as pbMember WHERE pbMember.DisplayName " + (IsFullMemberNickName ? "=" : "Like") + " :MemberNickName)","AND");
			}
			// A date condition is added only when a bound lies strictly inside the ConstValue
			// range, so passing the ConstValue bounds means no date filter.
			if(AddTimeMix> ConstValue.MixDateTime)
			{
				MyHQL.WhereExpressionSet("AddTime >= :AddTimeMix","AND");
			}
			if(AddTimeMax < ConstValue.MaxDateTime)
			{
				MyHQL.WhereExpressionSet("AddTime <= :AddTimeMax","AND");
			}

			// The binding below must test exactly the same conditions as the WHERE clauses above,
			// so that each named parameter in the HQL is bound once.
			IQuery Q = DataSession.CreateQuery(MyHQL.GetHQL());
			
			if(ChannelID > -1)
			{
				Q.SetInt32("ChannelID",ChannelID);
			}
			if(AreaID > -1)
			{
				Q.SetInt32("AreaID",AreaID);
			}
			if(BlogState > -1)
			{
				Q.SetInt16("BlogState",BlogState);
			}
			if(!string.IsNullOrEmpty(Name))
			{
				if(IsFullName)
				{
					Q.SetString("Name",Name);
				}
				else
				{
					Q.SetString("Name","%" + Name + "%");
				}
			}
			if(!string.IsNullOrEmpty(Title))
			{
				if(IsFullTitle)
				{
					Q.SetString("Title",Title);
				}
				else
				{
					Q.SetString("Title","%" + Title + "%");
				}
			}
			if(!string.IsNullOrEmpty(MemberLoginName))
			{
				Q.SetString("MemberLoginName",IsFullMemberLoginName ? MemberLoginName : "%" + MemberLoginName + "%");
			}
			if(!string.IsNullOrEmpty(MemberNickName))
			{
				Q.SetString("MemberNickName",IsFullMemberNickName ? MemberNickName : "%" + MemberNickName + "%");
			}
			if(AddTimeMix> ConstValue.MixDateTime)
			{
				Q.SetDateTime("AddTimeMix",AddTimeMix);
			}
			if(AddTimeMax < ConstValue.MaxDateTime)
			{
				Q.SetDateTime("AddTimeMax",AddTimeMax);
			}
			// -1 leaves paging off; 0 and above are handed to NHibernate as the first row and the
			// row limit.
			if(FirstResult >  -1)
			{
				Q.SetFirstResult(FirstResult);
			}
			if(MaxResults >  -1)
			{
				Q.SetMaxResults(MaxResults);
			}
			return Q;
			#endregion
		}

		/// <summary>
		/// 博客名称是否可用
		/// </summary>
		/// <param name="MemberID">会员ID</param>
		/// <param name="Name">博客名称</param>
		public void BlogNameUsedCheck(int MemberID,string Name)
		{
			// The checks run in order: name format, whether the member already has a blog, whether
			// the name is taken, and whether the name is reserved. The first failure throws, and a
			// clean pass returns normally.
			bool ErrorUBB;
			// Name must filter to 2–20 characters under the given rule set; SafeFilter reports a
			// violation through ErrorUBB.
			Name = TextCheck.SafeFilter(Name,string.Empty,2,20,"1111111",false,true,out ErrorUBB);
			if(ErrorUBB)
			{
				throw new ParamsError("Name","博客名称",2,20,"1111111");
			}

			// A member may own only one blog, so any blog found for MemberID ends the check.
			if(LoadDataByMemberID(MemberID) != null)
			{
				throw new Other("对不起,您已经激活过博客了,不允许重复激活!");
			}

			// The uniqueness test is an exact lookup on the filtered name, served from the entity
			// cache when possible.
			if(LoadData(Name) != null)
			{
				throw new Other("对不起,名称" + Name + "已经被其他会员使用,请更换后再试!");
			}
			

			// HoldDirectory config text lists reserved names, one per line. Each line is trimmed,
			// which also removes a trailing carriage return, and compared case-sensitively with
			// the filtered name.
			string[] HoldDirectorys = Config.Get("HoldDirectory").Split('\n');
            for (int i = 0; i < HoldDirectorys.Length; i++)
            {
				HoldDirectorys[i] = HoldDirectorys[i].Trim();
                if (HoldDirectorys[i] == Name)
                {
                    throw new Other("对不起,名称" + Name + "已经被系统禁止使用,请更换后再试!");
                }
            }
		}

        /// <summary>
        /// 激活博客
        /// </summary>
        /// <param name="MemberID">会员ID</param>
        /// <param name="ChannelID">所属博客频道ID</param>
        /// <param name="AreaID">所属地区ID</param>
        /// <param name="Name">博客名称</param>
        /// <param name="Title">博客标题</param>
        /// <param name="SubTitle">副标题</param>
        /// <param name="Email">电子信箱</param>
        /// <returns></returns>
        public int Activation(int MemberID,int ChannelID, int AreaID, string Name, string Title, string SubTitle, string Email)
        {
            // All input is checked before any lookup, so bad input throws ParamsError without
            // touching the database. Member and channel IDs must be at least 1, while AreaID may
            // be 0.
            if (MemberID < 1 || MemberID > int.MaxValue)
            {
                throw new ParamsError("MemberID", "创建会员ID", 1, int.MaxValue);
            }
            if (ChannelID < 1 || ChannelID > int.MaxValue)
            {
                throw new ParamsError("ChannelID", "所属博客频道ID", 1, int.MaxValue);
            }
            if (AreaID < 0 || AreaID > int.MaxValue)
            {
                throw new ParamsError("AreaID", "所属地区ID", 1, int.MaxValue);
            }

            bool ErrorUBB;

            // Name gets the same 2–20 limits as in BlogNameUsedCheck. Title needs at least 2
            // characters, and SubTitle may be empty.
            Name = TextCheck.SafeFilter(Name, string.Empty, 2, 20, "1111111", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("Name", "博客名称", 2, 20, "1111111");
            }
            Title = TextCheck.SafeFilter(Title, string.Empty, 2, 255, "1111100", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("Title", "主标题", 2, 255, "1111100");
            }
            SubTitle = TextCheck.SafeFilter(SubTitle, string.Empty, 0, 255, "1111100", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("SubTitle", "副标题", 0, 255, "1111100");
            }
            if (!TextCheck.IsEmail(Email))
            {
                throw new ParamsError("您输入的电子信箱[Email]不是一个有效的Email地址,请检查后再试!");
            }

            // The member must exist in the public member rules before a blog can be created for
            // it.
            Braletro.Public.BusinessRules.Member bkMember = new Braletro.Public.BusinessRules.Member();
            Braletro.Public.Entity.pbMember MemberData = bkMember.LoadData(MemberID);

            if (MemberData == null)
            {
                throw new Other("会员数据无效!");
            }
			// One blog per member, a name no other blog uses and no reserved (HoldDirectory) name.
			BlogNameUsedCheck(MemberID, Name);
			
			Braletro.Blog.Entity.bgBlog BlogData;
            #region 赋值
            // New blogs get fixed defaults, with the skin and custom-domain permission read from
            // config and all counters at zero. Any exception while filling the entity is rethrown
            // as CreateEntity.
            try
            {
                BlogData = new Braletro.Blog.Entity.bgBlog();
                BlogData.MemberID = MemberID;
                BlogData.ChannelID = ChannelID;
                BlogData.AreaID = AreaID;
                BlogData.Name = Name;
                BlogData.Title = Title;
                BlogData.SubTitle = SubTitle;
                BlogData.Email = Email;
                BlogData.Lang = Braletro.Blog.Common.Dictionary.Lang.DefaultValue;
                BlogData.DateFormat = Braletro.Blog.Common.Dictionary.DateFormat.DefaultValue;
                BlogData.TimeFormat = Braletro.Blog.Common.Dictionary.TimeFormat.DefaultValue;
                BlogData.SkinPath = Config.Get("DefaultSkin");
                BlogData.SecondaryCss = string.Empty;
                BlogData.News = string.Empty;
                BlogData.Editor = Braletro.Blog.Common.Dictionary.Editor.DefaultValue;
                BlogData.TimeOffset = 0;
                BlogData.StartOfWeek = 1;
                BlogData.DefaultCategory = 0;
                BlogData.PostPerPage = 10;
                BlogData.PostPerRss = 10;
                BlogData.CommentPerPage = 10;
                BlogData.CommentMaxWord = 8000;
                BlogData.CommentTimeSpan = 5;
                BlogData.CommentState = 1;
                // Activation starts every blog in BlogState 1; the admin Update accepts states 1
                // to 4.
                BlogData.BlogState = Braletro.Blog.Common.Dictionary.BloggerState.DefaultValue;
                BlogData.IsAggregated = true;
                BlogData.AutoFix = false;
                BlogData.RssUseExcerpt = true;
                BlogData.AutoPingback = false;
                BlogData.AllowPingback = true;
                BlogData.CommentReg = false;
                BlogData.CommentNotify = false;
                BlogData.ModerationNotify = true;
                BlogData.CommentModeration = false;
                BlogData.RequireNameEmail = false;
                BlogData.AllowOnceComment = false;
                BlogData.CommentMaxLinks = 2;
                // Nine flag characters in the order UpdateSetting writes them: link, base, font
                // size, smilies, image, code, flash, media, plugins.
                BlogData.CommentUBB = "010100000";
                BlogData.ModerationKeys = string.Empty;
                BlogData.BlacklistKeys = string.Empty;
                BlogData.ProxyCheck = true;
                BlogData.ViewCount = 0;
                BlogData.PostCount = 0;
                BlogData.CommentCount = 0;
                BlogData.TrackbackCount = 0;
                BlogData.Point = 0;
				BlogData.AllowMyDomainName = Caltenix.DataType.Convert.ToBoolean(Config.Get("DefaultAllowMyDomainName"),false);
                BlogData.AddTime = DateTime.Now;
                BlogData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception) { throw new Braletro.Common.Exception.CreateEntity(); }
            #endregion

			///新增数据
			BlogData = this.Add(BlogData);

            // NHibernate's Save inside Add assigns the identifier, so BlogData.ID now holds the
            // new blog's ID.
            return BlogData.ID;
        }

        /// <summary>
        /// 编辑设置
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="ChannelID">所属博客频道ID</param>
        /// <param name="AreaID">所属地区ID</param>
        /// <param name="Title">博客标题</param>
        /// <param name="SubTitle">副标题</param>
	    /// <param name="Lang">语言</param>
	    /// <param name="DateFormat">日期格式</param>
	    /// <param name="TimeFormat">时间格式</param>
	    /// <param name="Editor">默认编辑器</param>
	    /// <param name="TimeOffset">时差</param>
	    /// <param name="StartOfWeek">日历中每星期开始于哪一天</param>
	    /// <param name="DefaultCategory">默认日志分类</param>
	    /// <param name="PostPerPage">每页日志显示数量</param>
	    /// <param name="PostPerRss">每页RSS输出数量</param>
	    /// <param name="CommentPerPage">每页评论显示数量</param>
	    /// <param name="CommentMaxWord">评论最多字符数</param>
	    /// <param name="CommentTimeSpan">发表评论的时间限制</param>
	    /// <param name="CommentState">评论状态</param>
	    /// <param name="AutoFix">自动识别日志中超链接</param>
	    /// <param name="RssUseExcerpt">RSS输出使用摘要</param>
	    /// <param name="AutoPingback">自动发送Pingback</param>
	    /// <param name="AllowPingback">允许Pingback</param>
	    /// <param name="CommentReg">评论必须要注册用户</param>
        /// <param name="CommentNotify">收到评论邮件通知</param>
        /// <param name="ModerationNotify">需要审核评论时邮件通知</param>
	    /// <param name="CommentModeration">评论需要审核</param>
	    /// <param name="RequireNameEmail">评论包括姓名和EMAIL</param>
	    /// <param name="AllowOnceComment">每篇日志仅允许评价一次</param>
	    /// <param name="CommentMaxLinks">评论最大超链接出现数</param>
	    /// <param name="UBB_Link">是否开启支持UBB编码:[超连接]</param>
	    /// <param name="UBB_Base">是否开启支持UBB编码:[基本]</param>
	    /// <param name="UBB_FontSize">是否开启支持UBB编码:[调整字体]</param>
	    /// <param name="UBB_Smilies">是否开启支持UBB编码:[表情]</param>
	    /// <param name="UBB_Image">是否开启支持UBB编码:[图片]</param>
	    /// <param name="UBB_Code">是否开启支持UBB编码:[代码块]</param>
	    /// <param name="UBB_Flash">是否开启支持UBB编码:[Flash动画]</param>
	    /// <param name="UBB_Media">是否开启支持UBB编码:[媒体文件]</param>
	    /// <param name="UBB_Plugins">是否开启支持UBB编码:[插件]</param>
	    /// <param name="ModerationKeys">审核关键字</param>
	    /// <param name="BlacklistKeys">屏蔽关键字</param>
	    /// <param name="ProxyCheck">使用内置代理检测</param>
        public void UpdateSetting(int BlogID, int ChannelID, int AreaID, string Title, string SubTitle, string Lang, string DateFormat, string TimeFormat, string Editor, short TimeOffset, short StartOfWeek, int DefaultCategory, short PostPerPage, short PostPerRss, short CommentPerPage, short CommentMaxWord, short CommentTimeSpan, short CommentState, bool AutoFix, bool RssUseExcerpt, bool AutoPingback, bool AllowPingback, bool CommentReg, bool CommentNotify, bool ModerationNotify, bool CommentModeration, bool RequireNameEmail, bool AllowOnceComment, short CommentMaxLinks, bool UBB_Link, bool UBB_Base, bool UBB_FontSize, bool UBB_Smilies, bool UBB_Image, bool UBB_Code, bool UBB_Flash, bool UBB_Media, bool UBB_Plugins, string ModerationKeys, string BlacklistKeys, bool ProxyCheck)
        {
            // Every text field is filtered and every number range-checked before the blog is
            // loaded, so the first failing value throws ParamsError and nothing is changed.
            if (BlogID < 1 || BlogID > int.MaxValue)
            {
				throw new ParamsError("BlogID","博客ID",1,int.MaxValue);
            }
            if (ChannelID < 1 || ChannelID > int.MaxValue)
            {
                throw new ParamsError("ChannelID", "所属博客频道ID", 1, int.MaxValue);
            }
            if (AreaID < 0 || AreaID > int.MaxValue)
            {
                throw new ParamsError("AreaID", "所属地区ID", 1, int.MaxValue);
            }

            bool ErrorUBB;

            Title = TextCheck.SafeFilter(Title, string.Empty, 2, 255, "1111100", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("Title", "主标题", 2, 255, "1111100");
            }
            SubTitle = TextCheck.SafeFilter(SubTitle, string.Empty, 0, 255, "1111100", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("SubTitle", "副标题", 0, 255, "1111100");
            }
            Lang = TextCheck.SafeFilter(Lang, string.Empty, 1, 10, "1111110", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("Lang", "语言", 1, 10, "1111110");
            }
            DateFormat = TextCheck.SafeFilter(DateFormat, string.Empty, 1, 20, "1111110", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("DateFormat", "日期格式", 1, 20, "1111110");
            }
            TimeFormat = TextCheck.SafeFilter(TimeFormat, string.Empty, 1, 20, "1111110", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("TimeFormat", "时间格式", 1, 20, "1111110");
            }
            Editor = TextCheck.SafeFilter(Editor, string.Empty, 1, 20, "1111110", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("Editor", "默认编辑器", 1, 20, "1111110");
            }
			// TimeOffset must lie in -12..12, StartOfWeek in 1..7 and CommentState is 1 or 2;
			// CommentMaxWord is capped at 8000, the same value Activation sets as the default.
			if(TimeOffset < -12 || TimeOffset > 12)
			{
				throw new ParamsError("TimeOffset","时差",-12,12);
			}
			if(StartOfWeek < 1 || StartOfWeek > 7)
			{
				throw new ParamsError("StartOfWeek","日历中每星期开始于哪一天",1,7);
			}
            // DefaultCategory is an int but shares the 0–32767 range of the short fields.
            if (DefaultCategory < 0 || DefaultCategory > 32767)
            {
				throw new ParamsError("DefaultCategory","默认日志分类",0,32767);
            }
            if (PostPerPage < 0 || PostPerPage > 32767)
            {
				throw new ParamsError("PostPerPage","每页日志显示数量",0,32767);
            }
            if (PostPerRss < 0 || PostPerRss > 32767)
            {
				throw new ParamsError("PostPerRss","每页RSS输出数量",0,32767);
            }
            if (CommentPerPage < 0 || CommentPerPage > 32767)
            {
				throw new ParamsError("CommentPerPage","每页评论显示数量",0,32767);
            }
            if (CommentMaxWord < 0 || CommentMaxWord > 8000)
            {
				throw new ParamsError("CommentMaxWord","评论最多字符数",0,8000);
            }
            if (CommentTimeSpan < 0 || CommentTimeSpan > 32767)
            {
				throw new ParamsError("CommentTimeSpan","发表评论的时间限制",0,32767);
            }
            if (CommentState < 1 || CommentState > 2)
            {
				throw new ParamsError("CommentState","评论状态",1,2);
            }
            if (CommentMaxLinks < 0 || CommentMaxLinks > 32767)
            {
				throw new ParamsError("CommentMaxLinks","评论最大超链接出现数",0,32767);
            }
            // Both keyword lists may be empty and are limited to 2000 characters.
            ModerationKeys = TextCheck.SafeFilter(ModerationKeys, string.Empty, 0, 2000, "1111110", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("ModerationKeys", "审核关键字", 0, 2000, "1111110");
            }
            BlacklistKeys = TextCheck.SafeFilter(BlacklistKeys, string.Empty, 0, 2000, "1111110", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("BlacklistKeys", "屏蔽关键字", 0, 2000, "1111110");
            }

            // The nine UBB switches are packed into a string of '0' and '1' characters, one
            // position per switch in parameter order. For example, only UBB_Link and UBB_Image
            // true gives "100010000".
            char[] CommentUBB = new char[] { '0', '0', '0', '0', '0', '0', '0', '0', '0' };
            if (UBB_Link)
            {
                CommentUBB[0] = '1';
            }
            if (UBB_Base)
            {
                CommentUBB[1] = '1';
            }
            if (UBB_FontSize)
            {
                CommentUBB[2] = '1';
            }
            if (UBB_Smilies)
            {
                CommentUBB[3] = '1';
            }
            if (UBB_Image)
            {
                CommentUBB[4] = '1';
            }
            if (UBB_Code)
            {
                CommentUBB[5] = '1';
            }
            if (UBB_Flash)
            {
                CommentUBB[6] = '1';
            }
            if (UBB_Media)
            {
                CommentUBB[7] = '1';
            }
            if (UBB_Plugins)
            {
                CommentUBB[8] = '1';
            }
            string StrCommentUBB = new string(CommentUBB);

			// The blog is loaded only after validation passes; DataIsNull is thrown when LoadData
			// finds nothing.
			Braletro.Blog.Entity.bgBlog BlogData = this.LoadData(BlogID);
			#region 赋值
			if(BlogData == null)
			{
				throw new DataIsNull("会员博客");
			}
			

			// 清除索引缓存
			CleanIndexCache(BlogData);
			
			// Index keys were just cleared with the blog's old channel, area, state, name and
			// title, before those values are overwritten. Update clears them again with the new
			// values, so listings under both the old and the new filters are rebuilt.
			try
			{
				BlogData.ChannelID = ChannelID;
				BlogData.AreaID = AreaID;
                BlogData.Title = Title;
                BlogData.SubTitle = SubTitle;
				BlogData.Lang = Lang;
				BlogData.DateFormat = DateFormat;
				BlogData.TimeFormat = TimeFormat;
				BlogData.Editor = Editor;
				BlogData.TimeOffset = TimeOffset;
				BlogData.StartOfWeek = StartOfWeek;
				BlogData.DefaultCategory = DefaultCategory;
				BlogData.PostPerPage = PostPerPage;
				BlogData.PostPerRss = PostPerRss;
				BlogData.CommentPerPage = CommentPerPage;
				BlogData.CommentMaxWord = CommentMaxWord;
				BlogData.CommentTimeSpan = CommentTimeSpan;
				BlogData.CommentState = CommentState;
				BlogData.AutoFix = AutoFix;
				BlogData.RssUseExcerpt = RssUseExcerpt;
				BlogData.AutoPingback = AutoPingback;
				BlogData.AllowPingback = AllowPingback;
				BlogData.CommentReg = CommentReg;
				BlogData.CommentNotify = CommentNotify;
				BlogData.ModerationNotify = ModerationNotify;
				BlogData.CommentModeration = CommentModeration;
				BlogData.RequireNameEmail = RequireNameEmail;
				BlogData.AllowOnceComment = AllowOnceComment;
				BlogData.CommentMaxLinks = CommentMaxLinks;
				BlogData.CommentUBB = StrCommentUBB;
				BlogData.ModerationKeys = ModerationKeys;
				BlogData.BlacklistKeys = BlacklistKeys;
				BlogData.ProxyCheck = ProxyCheck;
				// UpdateTime is refreshed on every settings save.
				BlogData.UpdateTime = DateTime.Now;
			}
			catch (System.Exception) { throw new UpdateEntity(); }
			#endregion

			///修改数据库
			this.Update(BlogData);
        }

		/// <summary>
		/// 修改博客公告
		/// </summary>
		/// <param name="BlogID">博客ID</param>
		/// <param name="News">博客公告</param>
		public void UpdateNews(int BlogID,string News)
        {
			// Only News and UpdateTime change here. Update still refreshes the entity cache and
			// clears the index keys for the blog's current values.
			if(BlogID < 1 || BlogID > int.MaxValue)
			{
				throw new ParamsError("BlogID","博客ID",1,int.MaxValue);
			}

			bool ErrorUBB;

			// The notice may be empty and is limited to 8000 characters under its own rule set.
			News = TextCheck.SafeFilter(News,string.Empty,0,8000,"1111000",false,out ErrorUBB);
			if(ErrorUBB)
			{
				throw new ParamsError("News","博客公告",0,8000,"1111000");
			}

			Braletro.Blog.Entity.bgBlog BlogData = this.LoadData(BlogID);
			#region 赋值
			if(BlogData==null)
			{
				throw new DataIsNull("会员博客");
			}
			try
			{
				BlogData.News = News;
				BlogData.UpdateTime = DateTime.Now;
			}
			catch (System.Exception) { throw new UpdateEntity(); }
			#endregion

			///修改数据库
			this.Update(BlogData);
        }

        /// <summary>
        /// 修改博客主题
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="SkinPath">皮肤路径</param>
        /// <param name="SecondaryCss">自定义CSS</param>
        public void UpdateSkin(int BlogID, string SkinPath, string SecondaryCss)
        {
            // Only the skin fields and UpdateTime change here. SkinPath must be 1–255 characters,
            // and SecondaryCss may be empty up to 8000.
            if (BlogID < 1 || BlogID > int.MaxValue)
            {
                throw new ParamsError("BlogID", "博客ID", 1, int.MaxValue);
            }

            bool ErrorUBB;

            SkinPath = TextCheck.SafeFilter(SkinPath, string.Empty, 1, 255, "1111110", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("SkinPath", "皮肤路径", 1, 255, "1111110");
            }
            SecondaryCss = TextCheck.SafeFilter(SecondaryCss, string.Empty, 0, 8000, "1111100", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("SecondaryCss", "自定义CSS", 0, 8000, "1111100");
            }

            Braletro.Blog.Entity.bgBlog BlogData = this.LoadData(BlogID);
            #region 赋值
            if (BlogData == null)
            {
                throw new DataIsNull("会员博客");
            }
            try
            {
                BlogData.SkinPath = SkinPath;
                BlogData.SecondaryCss = SecondaryCss;
                BlogData.UpdateTime = DateTime.Now;
            }
            catch (System.Exception) { throw new UpdateEntity(); }
            #endregion

            ///修改数据库
            this.Update(BlogData);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="MemberID">会员ID</param>
        /// <param name="Name">博客名称</param>
        /// <param name="Email">电子信箱</param>
        /// <param name="BlogState">博客状态</param>
        /// <param name="IsAggregated">被聚合显示</param>
        /// <param name="AllowMyDomainName">允许通过独立域名访问</param>
        /// <param name="ViewCount">浏览数量</param>
        /// <param name="PostCount">日志数量</param>
        /// <param name="CommentCount">评论数量</param>
        /// <param name="TrackbackCount">Trackback数量</param>
        public void Update(int BlogID, int MemberID, string Name, string Email, short BlogState, bool IsAggregated, bool AllowMyDomainName, int ViewCount, int PostCount, int CommentCount, int TrackbackCount)
        {
            // Used for changes to ownership, name, state and counters. BlogState must be 1..4, and
            // every counter must be non-negative.
            if (BlogID < 1 || BlogID > int.MaxValue)
            {
				throw new ParamsError("BlogID","博客ID",1,int.MaxValue);
            }
            if (MemberID < 1 || MemberID > int.MaxValue)
            {
                throw new ParamsError("MemberID", "创建会员ID", 1, int.MaxValue);
            }

            bool ErrorUBB;

            // The new name is filtered to 2–20 characters, the same limits used at activation.
            Name = TextCheck.SafeFilter(Name, string.Empty, 2, 20, "1111111", false, out ErrorUBB);
            if (ErrorUBB)
            {
                throw new ParamsError("Name", "博客名称", 2, 20, "1111111");
            }
            if (!TextCheck.IsEmail(Email))
            {
                throw new ParamsError("您输入的电子信箱[Email]不是一个有效的Email地址,请检查后再试!");
            }
            if (BlogState < Braletro.Blog.Common.Dictionary.BloggerState.MixValue || BlogState > Braletro.Blog.Common.Dictionary.BloggerState.MaxValue)
            {
				throw new ParamsError("BlogState","博客状态",Braletro.Blog.Common.Dictionary.BloggerState.MixValue,Braletro.Blog.Common.Dictionary.BloggerState.MaxValue);
            }
            if (ViewCount < 0 || ViewCount > int.MaxValue)
            {
				throw new ParamsError("ViewCount","浏览数量",0,int.MaxValue);
            }
            if (PostCount < 0 || PostCount > int.MaxValue)
            {
				throw new ParamsError("PostCount","日志数量",0,int.MaxValue);
            }
            if (CommentCount < 0 || CommentCount > int.MaxValue)
            {
				throw new ParamsError("CommentCount","评论数量",0,int.MaxValue);
            }
            if (TrackbackCount < 0 || TrackbackCount > int.MaxValue)
            {
				throw new ParamsError("TrackbackCount","Trackback数量",0,int.MaxValue);
            }
			Braletro.Blog.Entity.bgBlog SameNameData = this.LoadData(Name);
			if(SameNameData != null && SameNameData.ID != BlogID)
			{
				throw new Other("对不起,名称" + Name + "已经被其他会员使用,请更换后再试!");
			}

			Braletro.Blog.Entity.bgBlog BlogData = this.LoadData(BlogID);
			#region 赋值
			if(BlogData == null)
			{
				throw new DataIsNull("会员博客");
			}
			

			// 清除索引缓存
			CleanIndexCache(BlogData);
			
			// MemberID, Name and BlogState may change here, and Name and BlogState are index-key
			// fields, so clearing with the old values above keeps listings under the previous name
			// or state from going stale.
			try
			{
				BlogData.MemberID = MemberID;
				BlogData.Name = Name;
				BlogData.Email = Email;
				BlogData.BlogState = BlogState;
				BlogData.IsAggregated = IsAggregated;
				BlogData.ViewCount = ViewCount;
				BlogData.PostCount = PostCount;
				BlogData.CommentCount = CommentCount;
				BlogData.TrackbackCount = TrackbackCount;
				BlogData.AllowMyDomainName = AllowMyDomainName;
				BlogData.UpdateTime = DateTime.Now;
			}
			catch (System.Exception) { throw new UpdateEntity(); }
			#endregion

			///修改数据库
			this.Update(BlogData);
        }

		/// <summary>
		/// 删除数据
		/// </summary>
		/// <param name="BlogID">博客ID</param>
		public void Delete(int BlogID)
        {
			// The blog is loaded first, so an unknown ID throws DataIsNull before any session work
			// is done.
			if(BlogID <1 || BlogID > int.MaxValue)
			{
				throw new ParamsError("BlogID","博客ID",1,int.MaxValue);
			}
			Braletro.Blog.Entity.bgBlog BlogData = this.LoadData(BlogID);

            // For an existing blog, Delete(bgBlog) removes the row, evicts the entity and clears
            // its index keys, and then every entry in the Cache<ArrayList> store is cleared as
            // well.
            if (BlogData == null)
            {
                throw new DataIsNull("会员博客");
            }

			///删除
			this.Delete(BlogData);

            //清空所有缓存
            Braletro.Common.Helper.Caching.Cache<ArrayList>.Clear();
        }

        /// <summary>
        /// 更新blog浏览量
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="IPAddress">ip地址</param>
        public void UpdateViewCount(int BlogID, string IPAddress)
        {
            // Unknown IDs, including any below 1, return without counting.
            Braletro.Blog.Entity.bgBlog BlogData = this.LoadData(BlogID);

            if (BlogData == null)
            {
                return;
            }

            // IPOnline.Check is asked about this IP for the "Braletro.Blog" key and this blog's ID,
            // and the view is counted only when it returns false.
            Braletro.Public.BusinessRules.IPOnline IPOnline = new Braletro.Public.BusinessRules.IPOnline();
            //如果记录不存在
            if (!IPOnline.Check(IPAddress, "Braletro.Blog", BlogID))
            {
                // The increment is applied to the object LoadData returned and is written to the
                // database only when the new count is a multiple of AppSetting.CountSave. For
                // example, with CountSave 10, visits 1 to 9 only change that object and the tenth
                // saves 10. CountSave must be non-zero because it is used as a modulus.
                BlogData.ViewCount = BlogData.ViewCount + 1;
                if (BlogData.ViewCount % AppSetting.CountSave == 0)
                {
                    this.Update(BlogData);
                }
            }
        }

        /// <summary>
        /// 添加代理
        /// </summary>
        /// <param name="BlogData">BlogData实体</param>
        public Braletro.Blog.Entity.bgBlog Add(Braletro.Blog.Entity.bgBlog BlogData)
        {
            // Save and Flush run inside one open session. Any failure is wrapped in InsertData,
            // and the finally block closes the session on both paths.
            try
            {
                DataSession.Open();
                DataSession.Save(BlogData);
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

            ///清除索引缓存
            CleanIndexCache(BlogData);
            // Index keys are cleared only after a successful save, so listings pick up the new
            // blog. The entity cache is not filled here; the first LoadData by ID loads it.
            return BlogData;
        }

        /// <summary>
        /// 修改BlogData
        /// </summary>
        /// <param name="BlogData">BlogData实体</param>
        public void Update(Braletro.Blog.Entity.bgBlog BlogData)
        {
            // Update and Flush write the change, any failure is wrapped in UpdateData, and the
            // session is always closed.
            try
            {
                DataSession.Open();
                DataSession.Update(BlogData);
                DataSession.Flush();
            }
            catch (Exception Ex)
            {
                throw new UpdateData(Ex);
            }
            finally
            {
                // The code after the finally block runs only on success, so the cached entity and
                // index keys change only when the database did.
                DataSession.Close();
            }

            //更新实体缓存
            Braletro.Blog.Cache.bgBlog.Update(BlogData);
            ///清除索引缓存
            CleanIndexCache(BlogData);
        }

        /// <summary>
        /// 删除BlogData
        /// </summary>
        /// <param name="BlogData">BlogData实体</param>
        public void Delete(Braletro.Blog.Entity.bgBlog BlogData)
        {
            // Delete and Flush remove the row, any failure is wrapped in DeleteData, and the
            // session is always closed.
            try
            {
                DataSession.Open();
                DataSession.Delete(BlogData);
                DataSession.Flush();
            }
            catch (Exception Ex)
            {
                throw new DeleteData(Ex);
            }
            finally
            {
                // On success the entity cache entry is removed by ID and the blog's index keys are
                // cleared.
                DataSession.Close();
            }

            ///删除实体缓存
            Braletro.Blog.Cache.bgBlog.Delete(BlogData.ID);
            ///清除索引缓存
            CleanIndexCache(BlogData);
        }

        /// <summary>
        /// 清除索引缓存
        /// </summary>
        /// <param name="BlogData">BlogData实体</param>
        public void CleanIndexCache(Braletro.Blog.Entity.bgBlog BlogData)
        {
            // Deletes every index-cache key that could contain this blog. Channel, area and state
            // are each taken both as the blog's value and as -1, name and title both as the value
            // and as empty, SortOrder as every mapped property or empty, and both SortAsc strings.
            // That is 64 × (P + 1) keys for P mapped properties, for example 2624 deletions when
            // there are 40 properties.
            string[] Old_ChannelID = new string[] { "-1", BlogData.ChannelID.ToString() };
            string[] Old_AreaID = new string[] { "-1", BlogData.AreaID.ToString() };
            string[] Old_BlogState = new string[] { "-1", BlogData.BlogState.ToString() };
            // The empty entries stand for "no name or title filter", matching the empty Name and
            // Title parts of keys built in GetIDList. Non-empty keys hold exact values, because
            // only exact matches use the index cache.
            string[] Old_Title = new string[] { "", BlogData.Title.ToString() };
            string[] Old_Name = new string[] { "", BlogData.Name.ToString() };

            // The SortOrder slots come from the NHibernate mapping's property names, so only keys
            // whose SortOrder was spelled exactly as a mapped property are cleared; "" covers an
            // unset SortOrder.
            NHibernate.Mapping.Property[] Properties = Nht.GetPropertyCollection(typeof(Braletro.Blog.Entity.bgBlog));
            string[] Old_SortOrder = new string[Properties.Length + 1];
            Old_SortOrder[0] = "";
            for (int i = 0; i < Properties.Length; i++)
            {
                Old_SortOrder[i + 1] = Properties[i].Name;
            }
            // These match bool.ToString(), which GetIDList uses for SortAsc in its key.
            string[] Old_SortAsc = new string[] { "True", "False" };

            string Key;
            for (int i = 0; i < Old_ChannelID.Length; i++)
            {
                for (int j = 0; j < Old_AreaID.Length; j++)
                {
                    for (int l = 0; l < Old_BlogState.Length; l++)
                    {
                        for (int n = 0; n < Old_Name.Length; n++)
                        {
                            for (int k = 0; k < Old_Title.Length; k++)
                            {

                                for (int o = 0; o < Old_SortOrder.Length; o++)
                                {
                                    for (int p = 0; p < Old_SortAsc.Length; p++)
                                    {
                                        // Built exactly like the key in GetIDList, so any change
                                        // to either format must be made in both places.
                                        Key = new System.Text.StringBuilder().Append(AppSetting.CacheName).Append("_bgBlog_IDList_ChannelID_").Append(Old_ChannelID[i]).Append("_AreaID_").Append(Old_AreaID[j]).Append("_BlogState_").Append(Old_BlogState[l]).Append("_Name_").Append(Old_Name[n]).Append("_Title_").Append(Old_Title[k]).Append("_SortOrder_").Append(Old_SortOrder[o]).Append("_SortAsc_").Append(Old_SortAsc[p]).ToString();
                                        ///清最索引缓存
                                        Braletro.Common.Helper.Caching.Cache<IList>.Delete(Key);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
