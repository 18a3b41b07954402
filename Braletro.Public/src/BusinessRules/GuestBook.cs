/*
 * Reads, pages, counts, adds, edits and deletes guestbook comments through an NHibernate session.
 * Two caches sit over the database: a per-entity cache in Braletro.Public.Cache.pbGuestBook and,
 * when AppSetting.IndexCacheLevel is above 1, cached lists of matching IDs keyed by the filter
 * values. Every query goes through QueryBuild, where -1 or an empty author name means no filter,
 * and GetIDList reuses it to fetch ID lists. Each write opens and closes DataSession around a
 * save, update or delete with an immediate flush. It then refreshes the entity cache and calls
 * CleanIndexCache so every cached ID list the comment could belong to is dropped.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Reflection;
using NHibernate;
using NHibernate.Type;
using NHibernate.Criterion;
using Caltenix;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// 留言簿数据管理类
	/// </summary>
	public class GuestBook:BaseClass
	{
		/// <summary>
		/// 根据提供的数据编号读取留言簿数据
		/// </summary>
		/// <param name="GuestBookID">留言ID</param>
		/// <returns>实体</returns>
		public Braletro.Public.Entity.pbGuestBook LoadData(int GuestBookID)
		{
			// IDs below 1 are treated as absent without touching the cache or the database.
			if(GuestBookID<1)
			{
				return null;
			}
			//从缓存中获取
			Braletro.Public.Entity.pbGuestBook Data=Braletro.Public.Cache.pbGuestBook.Load(GuestBookID);
			if(Data!=null)
			{
				return Data;
			}

			//缓存未命中
			DataSession.Open();
			// On a cache miss the entity is fetched by primary key inside its own session
			// open/close pair.
			object objEntity=DataSession.Load(typeof(Braletro.Public.Entity.pbGuestBook),GuestBookID);//根据键值加载实体
			Data=objEntity as Braletro.Public.Entity.pbGuestBook;
			DataSession.Close();

			//数据验证
			if(Data.ID!=GuestBookID)
			{
				// A loaded object whose ID differs from the requested one is discarded and never
				// reaches the entity cache.
				return null;
			}

			//缓存处理
			Braletro.Public.Cache.pbGuestBook.Insert(Data);
			return Data;
		}

		/// <summary>
		/// 获得符合条件的记录数量
		/// </summary>
		/// <param name="ModuleTypeName">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <returns>符合条件的记录总数</returns>
		public int RecordCount(string ModuleTypeName,int ModuleID)
		{
			// Passing -1, -1 and an empty string leaves ParentID, State and AuthorName unfiltered,
			// following QueryBuild's conventions.
			return RecordCount(ModuleTypeName,ModuleID,-1,-1,String.Empty);
		}

		/// <summary>
		/// 返回数据信息集
		/// </summary>
		/// <param name="ModuleTypeName">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="FirstResult">起始序数</param>
		/// <param name="MaxResults">返回数量</param>
		/// <returns>实体列表</returns>
		public DataSet LoadDataSet(string ModuleTypeName,int ModuleID,int FirstResult,int MaxResults)
		{
			return LoadDataSet(ModuleTypeName,ModuleID,-1,-1,String.Empty,FirstResult,MaxResults);
		}

		/// <summary>
		/// 获得符合条件的记录数量
		/// </summary>
		/// <param name="ModuleTypeName">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="ParentID">所属上层留言ID(-1表示不限之意)</param>
		/// <returns>符合条件的记录总数</returns>
		public int RecordCount(string ModuleTypeName,int ModuleID,int ParentID)
		{
			return RecordCount(ModuleTypeName,ModuleID,ParentID,-1,String.Empty);
		}

		/// <summary>
		/// 返回数据信息集
		/// </summary>
		/// <param name="ModuleTypeName">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="ParentID">所属上层留言ID(-1表示不限之意)</param>
		/// <param name="FirstResult">起始序数</param>
		/// <param name="MaxResults">返回数量</param>
		/// <returns>实体列表</returns>
		public DataSet LoadDataSet(string ModuleTypeName,int ModuleID,int ParentID,int FirstResult,int MaxResults)
		{
			return LoadDataSet(ModuleTypeName,ModuleID,ParentID,-1,String.Empty,FirstResult,MaxResults);
		}

		/// <summary>
		/// 获得符合条件的记录数量
		/// </summary>
		/// <param name="ModuleTypeName">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="ParentID">所属上层留言ID(-1表示不限之意)</param>
		/// <param name="State">状态(-1表示不限之意)</param>
		/// <param name="AuthorName">留言作者名称(空白表示不限之意)</param>
		/// <returns>符合条件的记录总数</returns>
		public int RecordCount(string ModuleTypeName,int ModuleID,int ParentID,short State,string AuthorName)
		{			
			// The module type name is resolved to its numeric TypeID, the value stored in each
			// comment's ModuleType column.
			int ModuleTypeID = Braletro.Common.ModuleType.Get(ModuleTypeName).TypeID;
			// With the index cache on, the count is the length of the cached full ID list for
			// these filters, so repeated counts need no query once that list is cached.
			if(AppSetting.IndexCacheLevel>1)
			{
				IList List=this.GetIDList(ModuleTypeID,ModuleID,ParentID,State,AuthorName,-1,-1);
				return List.Count;
			}
			else
			{
				DataSession.Open();
				// Ordering is switched off because it has no effect on a COUNT(*).
				IQuery Query=QueryBuild("SELECT COUNT(*)",false,ModuleTypeID,ModuleID,ParentID,State,AuthorName,-1,-1);
				IEnumerator ie=Query.Enumerable().GetEnumerator();
				// The count query yields a single row whose value is the total.
				ie.MoveNext();
				int count =(int)ie.Current;
				DataSession.Close();
				return count;
			}
		}

		/// <summary>
		/// 返回数据信息集
		/// </summary>
		/// <param name="ModuleTypeName">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="ParentID">所属上层留言ID(-1表示不限之意)</param>
		/// <param name="State">状态(-1表示不限之意)</param>
		/// <param name="AuthorName">留言作者名称(空白表示不限之意)</param>
		/// <param name="FirstResult">起始序数</param>
		/// <param name="MaxResults">返回数量</param>
		/// <returns>实体列表</returns>
		public DataSet LoadDataSet(string ModuleTypeName,int ModuleID,int ParentID,short State,string AuthorName,int FirstResult,int MaxResults)
		{
			int ModuleTypeID = Braletro.Common.ModuleType.Get(ModuleTypeName).TypeID;
			IList ObjectList;
			// Entity cache path: get the page's IDs, use what the entity cache holds, fetch all
			// misses in one query, then assemble entities in ID-list order.
			if(AppSetting.CacheLevel>1)
			{
				DataSession.Open();
				// GetIDList returns the full unpaged list when the index cache is on, and only the
				// requested page otherwise.
				IList IDList=this.GetIDList(ModuleTypeID,ModuleID,ParentID,State,AuthorName,FirstResult,MaxResults);
				ArrayList IDArray=new ArrayList();
				ArrayList TempArray=new ArrayList();
				// Negative paging arguments are turned into from-the-start and no-limit values for
				// the loops below.
				if(FirstResult<0)
				{
					FirstResult=0;
				}
				if(MaxResults<0)
				{
					MaxResults=Int32.MaxValue;
				}
				//确定需要加载的当前数据(从缓存中加载)
				if(AppSetting.IndexCacheLevel>1)
				{
					// When the index cache supplies the full list it is indexed directly from
					// FirstResult; e.g. 5 IDs with FirstResult 0 and MaxResults -1 (now
					// Int32.MaxValue) read IDList[0] to IDList[4].
					for(int i=FirstResult;i<IDList.Count && i<(FirstResult+MaxResults);i++)
					{
						Braletro.Public.Entity.pbGuestBook Data=Braletro.Public.Cache.pbGuestBook.Load((int)IDList[i]);
						IDArray.Add(IDList[i]);
						if(Data==null)
						{
							// Cache misses are collected for one database fetch, while IDArray
							// keeps every ID so the page order is preserved.
							TempArray.Add(IDList[i]);
						}
					}
				}
				else
				{
					// Otherwise positions are shifted by FirstResult; e.g. a 20-ID page, FirstResult 10
					// and MaxResults 20 run i from 10 to 29 and read IDList[0] to IDList[19].
					for(int i=FirstResult;i<(FirstResult+IDList.Count) && i<(FirstResult+MaxResults);i++)
					{
						Braletro.Public.Entity.pbGuestBook Data=Braletro.Public.Cache.pbGuestBook.Load((int)IDList[i-FirstResult]);
						IDArray.Add(IDList[i-FirstResult]);
						if(Data==null)
						{
							TempArray.Add(IDList[i-FirstResult]);
						}
					}
				}
				//从数据库中加载缓存未命中的数据(一次过)
				if(TempArray.Count>0)
				{
					// All misses are loaded by one criteria query that ORs an ID equality per
					// missing ID, and each result is put into the entity cache.
					ICriteria Criteria=DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbGuestBook));
					Disjunction D1=new Disjunction();
					for(int i=0;i<TempArray.Count;i++)
					{
						D1.Add(Expression.Eq("ID", TempArray[i]));
					}
					Criteria.Add(D1);
					IList CacheList=Criteria.List();
					for(int i=0;i<CacheList.Count;i++)
					{
						Braletro.Public.Entity.pbGuestBook full_data=(Braletro.Public.Entity.pbGuestBook)CacheList[i];
						Braletro.Public.Cache.pbGuestBook.Insert(full_data);
					}
				}

				ObjectList=new ArrayList();
				for(int i=0;i<IDArray.Count;i++)
				{
					// Entities come through LoadData, which now finds those fetched above in the
					// entity cache, so the list follows IDArray order.
					Entity.pbGuestBook E=LoadData((int)IDArray[i]);
					ObjectList.Add(E);
				}				
				DataSession.Close();
			}
			else
			{
				DataSession.Open();
				// Without entity caching the page is read directly as entities, ordered by AddTime
				// and paged inside the query.
				IQuery Query=QueryBuild(String.Empty,true,ModuleTypeID,ModuleID,ParentID,State,AuthorName,FirstResult,MaxResults);
				ObjectList=Query.List();
				DataSession.Close();
			}
			return NhibernateTools.ConvertDataSet(ObjectList,typeof(Braletro.Public.Entity.pbGuestBook));
		}

		/// <summary>
		/// 获取实体ID序列
		/// </summary>
		/// <param name="ModuleType">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="ParentID">所属上层留言ID(-1表示不限之意)</param>
		/// <param name="State">状态(-1表示不限之意)</param>
		/// <param name="AuthorName">留言作者名称(空白表示不限之意)</param>
		/// <param name="FirstResult">起始序数</param>
		/// <param name="MaxResults">返回数量</param>
		/// <returns>ID序列</returns>
		private IList GetIDList(int ModuleType,int ModuleID,int ParentID,short State,string AuthorName,int FirstResult,int MaxResults)
		{
			IList Results;
			// With the index cache, the whole ID list for a filter combination is cached and
			// paging arguments are ignored, so all pages of the same filters share one entry.
			if(AppSetting.IndexCacheLevel>1)
			{
				// This key format must stay identical to the one CleanIndexCache rebuilds; e.g.
				// ModuleType 2, ModuleID 15, ParentID -1, State -1 and no author give a key ending
				// in _ModuleType_2_ModuleID_15_ParentID_-1_State_-1_AuthorName_ with nothing after
				// it.
				String CacheKey=AppSetting.CacheName+"_pbGuestBook_IDList_ModuleType_"+ModuleType+"_ModuleID_"+ModuleID+"_ParentID_"+ParentID+"_State_"+State+"_AuthorName_"+AuthorName;
				if(Cache<IList>.Get(CacheKey)!=null)
				{
					Results=Cache<IList>.Get(CacheKey);
				}
				else
				{
					DataSession.Open();
					IQuery IDQuery=QueryBuild("SELECT pbGuestBook.ID",true,ModuleType,ModuleID,ParentID,State,AuthorName,-1,-1);
					Results=IDQuery.List();
					DataSession.Close();
					// The list stays cached for AppSetting.CacheTimeOut seconds or until a write
					// to a matching comment removes it.
					Cache<IList>.Insert(CacheKey,Results,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.Default);
				}
			}
			else
			{
				DataSession.Open();
				// Without the index cache, paging is applied in the query itself.
				IQuery IDQuery=QueryBuild("SELECT pbGuestBook.ID",true,ModuleType,ModuleID,ParentID,State,AuthorName,FirstResult,MaxResults);
				Results=IDQuery.List();
				DataSession.Close();
			}
			return Results;
		}

		/// <summary>
		/// 构造HQL数据库查询语句
		/// </summary>
		/// <param name="Select">用于构造范围表达式</param>
		/// <param name="NeedOrder">是否需要排序</param>
		/// <param name="ModuleType">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="ParentID">所属上层留言ID(-1表示不限之意)</param>
		/// <param name="State">状态(-1表示不限之意)</param>
		/// <param name="AuthorName">留言作者名称(空白表示不限之意)</param>
		/// <param name="FirstResult">起始序数</param>
		/// <param name="MaxResults">返回数量</param>
		/// <returns>HQL查询语句</returns>
		private IQuery QueryBuild(string Select,bool NeedOrder,int ModuleType,int ModuleID,int ParentID,short State,string AuthorName,int FirstResult, int MaxResults)
		{
			// Each filter adds its clause only when set, meaning a number above -1 or a non-empty
			// author name, and clauses are joined with AND. Select precedes FROM, so an empty
			// Select returns whole entities, "SELECT COUNT(*)" a count and "SELECT pbGuestBook.ID"
			// bare IDs.
			HQL HqlWrapper=new HQL();
			HqlWrapper.Select=Select;
			HqlWrapper.From="FROM Braletro.Public.Entity.pbGuestBook as pbGuestBook";
			if(NeedOrder==true)
			{
				HqlWrapper.OrderExpressionSet("AddTime",false);
			}
			// Zero counts as a set filter; only negative values are skipped.
			if(ModuleType > -1)
			{
				HqlWrapper.WhereExpressionSet("ModuleType = :ModuleType","AND");
			}
			if(ModuleID > -1)
			{
				HqlWrapper.WhereExpressionSet("ModuleID = :ModuleID","AND");
			}
			if(ParentID > -1)
			{
				HqlWrapper.WhereExpressionSet("ParentID = :ParentID","AND");
			}
			if(State > -1)
			{
				HqlWrapper.WhereExpressionSet("State = :State","AND");
			}
			if(!String.IsNullOrEmpty(AuthorName))
			{
				HqlWrapper.WhereExpressionSet("AuthorName = :AuthorName","AND");
			}

			IQuery Query=DataSession.CreateQuery(HqlWrapper.GetHQL());
			// Parameters are bound under exactly the same conditions their clauses were added, so
			// every named parameter in the HQL gets a value and none is bound that the HQL lacks.
			if(ModuleID>-1)
			{
				Query.SetInt32("ModuleID",ModuleID);
			}
			if(ModuleType>-1)
			{
				Query.SetInt32("ModuleType",ModuleType);
			}
			if(ParentID>-1)
			{
				Query.SetInt32("ParentID",ParentID);
			}
			if(State>-1)
			{
				Query.SetInt16("State",State);
			}
			if(!String.IsNullOrEmpty(AuthorName))
			{
				Query.SetString("AuthorName",AuthorName);
			}
			// -1 for FirstResult or MaxResults leaves that side of the paging unset.
			if(FirstResult>-1)
			{
				Query.SetFirstResult(FirstResult);
			}
			if(MaxResults>-1)
			{
				Query.SetMaxResults(MaxResults);
			}
			return Query;
		}
		
		/// <summary>
		/// 根据数据编号载入数据实体数据集
		/// </summary>
		/// <param name="GuestBookID">实体编号</param>
		/// <returns>实体列表</returns>
		public DataSet LoadDataSet(params int[] GuestBookID)
		{
			IList ObjectList;
			// Above CacheLevel 2 the entity cache is used, with one OR query for the misses;
			// otherwise all IDs are fetched in a single query.
			if(AppSetting.CacheLevel>2)
			{				
				DataSession.Open();
				ObjectList=new ArrayList();
				ArrayList UnCacheList=new ArrayList();
				//确定缓存状况
				for(int i=0;i<GuestBookID.Length;i++)
				{
					Braletro.Public.Entity.pbGuestBook Data=Braletro.Public.Cache.pbGuestBook.Load(GuestBookID[i]);
					if(Data!=null)
					{
						// When every ID is cached, the result keeps the order of the given IDs.
						ObjectList.Add(Data);
					}
					else
					{
						UnCacheList.Add(GuestBookID[i]);
					}
				}
				//如果有数据未缓存
				if(UnCacheList.Count>0)
				{
					//从数据库中加载缓存未命中的数据(一次过)
					ICriteria Criteria=DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbGuestBook));
					Disjunction D1=new Disjunction();
					for(int i=0;i<UnCacheList.Count;i++)
					{
						D1.Add(Expression.Eq("ID", UnCacheList[i]));
					}
					Criteria.Add(D1);
					IList CacheList=Criteria.List();
					for(int i=0;i<CacheList.Count;i++)
					{
						Braletro.Public.Entity.pbGuestBook Data=(Braletro.Public.Entity.pbGuestBook)CacheList[i];
						Braletro.Public.Cache.pbGuestBook.Insert(Data);
					}
					//重新加载数据对象
					ObjectList.Clear();
					// After the misses are cached, the list is rebuilt from the cache in the given
					// ID order; an ID found neither in the cache nor in the database adds a null
					// entry.
					for(int i=0;i<GuestBookID.Length;i++)
					{
						Braletro.Public.Entity.pbGuestBook Data=Braletro.Public.Cache.pbGuestBook.Load(GuestBookID[i]);
						ObjectList.Add(Data);
					}
				}
				DataSession.Close();
			}
			else
			{
				DataSession.Open();
				ICriteria Criteria=DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbGuestBook));
				Disjunction D1=Expression.Disjunction();
				for(int i=0;i<GuestBookID.Length;i++)
				{
					D1.Add(Expression.Eq("ID", GuestBookID[i]));
				}			
				Criteria.Add(D1);
				// This path orders by AddTime descending rather than by the order of the given
				// IDs.
				Criteria.AddOrder(new Order("AddTime",false));
				ObjectList=Criteria.List();
				DataSession.Close();
			}
			return NhibernateTools.ConvertDataSet(ObjectList,typeof(Braletro.Public.Entity.pbGuestBook));
		}
			
		#region 数据操作方法
		/// <summary>
		/// 添加一条留言数据
		/// </summary>
		/// <param name="ModuleTypeName">模块类型</param>
		/// <param name="ModuleID">所属模块ID</param>
		/// <param name="ParentID">所属上层留言ID(0表示回复博客)</param>
		/// <param name="MemberID">会员ID</param>
		/// <param name="IsAnonymous">是否匿名</param>
		/// <param name="State">留言状态</param>
		/// <param name="AuthorName">作者昵称</param>
		/// <param name="AuthorMail">作者信箱</param>
		/// <param name="AuthorUrl">作者主页</param>
		/// <param name="AuthorIP">作者IP</param>
		/// <param name="Title">留言标题</param>
		/// <param name="Body">留言正文</param>
		/// <returns>数据唯一标识</returns>
		public int Add(string ModuleTypeName,int ModuleID,int ParentID,int MemberID,Boolean IsAnonymous,short State,string AuthorName,string AuthorMail,string AuthorUrl,string AuthorIP,string Title,string Body)
		{
			//验证模块,并截断标题和内容
			ModuleType ModuleData=Braletro.Common.ModuleType.Get(ModuleTypeName);
			// Each SafeFilter call sets this flag by reference, and a raised flag makes that field
			// be rejected with ParamsError.
			Boolean Reject=false;

			//如果为博客留言,则验证其有关数据
			if(ModuleData.TypeID==Braletro.Common.ModuleType.Get("Braletro.Blog").TypeID)
			{				
				// For blog comments, the blog rules class is loaded by reflection from the
				// Braletro.Blog assembly. Its LoadData(int) is invoked to confirm a blog with this
				// ModuleID exists, and a null result throws DataIsNull.
				AssemblyName BlogAssemblyName = new AssemblyName("Braletro.Blog");//从程序集查找该博客是否存在
				Assembly BlogAssembly = Assembly.Load(BlogAssemblyName);
				Type BlogRule=BlogAssembly.GetType("Braletro.Blog.BusinessRules.Blog");
				Type BlogEntity=BlogAssembly.GetType("Braletro.Blog.Entity.bgBlog");
				object BlogClass=Activator.CreateInstance(BlogRule);
				MethodInfo Method = BlogRule.GetMethod("LoadData",new Type[]{typeof(int)});
				MethodInfo MethodUpdate = BlogRule.GetMethod("Update",new Type[1]{BlogEntity});
				MethodInfo MethodClean = BlogRule.GetMethod("CleanIndexCache",new Type[1]{BlogEntity});
				object ModuleEntity=Method.Invoke(BlogClass,new Object[]{ModuleID});

				//先测试需要留言的博客是否存在
				if(ModuleEntity==null)
				{
					throw new DataIsNull("将要留言的博客");
				}
			}
			// The upper bound always holds for an int, so only a negative ParentID is rejected.
			if(!(ParentID>=0 && ParentID<=Int32.MaxValue))
			{
				throw new ParamsError("ParentID","所属"+ModuleData.DisplayName+"ID",0,Int32.MaxValue);
			}
			// Anonymous comments store empty name, mail and URL, which also skips the member-name
			// check below.
			if(IsAnonymous==true)
			{
				AuthorName=String.Empty;
				AuthorMail=String.Empty;
				AuthorUrl=String.Empty;
			}
			else
			{
				// The bounds given to each filter are repeated in its error: 1 and 60 for the
				// name, 0 and 60 for mail, 0 and 255 for the URL.
				AuthorName=Caltenix.DataType.TextCheck.SafeFilter(AuthorName,String.Empty,1,60,"1111110",false,out Reject);
				if(Reject)
				{
					throw new ParamsError("AuthorName","作者名称",1,60,"1111110");
				}
				AuthorMail=Caltenix.DataType.TextCheck.SafeFilter(AuthorMail,String.Empty,0,60,"1111110",false,out Reject);
				if(Reject)
				{
					throw new ParamsError("AuthorMail","作者信箱",0,60,"1111110");
				}
				AuthorUrl=Caltenix.DataType.TextCheck.SafeFilter(AuthorUrl,String.Empty,0,255,"1111110",false,out Reject);
				if(Reject)
				{
					throw new ParamsError("AuthorUrl","作者主页",0,255,"1111110");
				}
			}
			// IP, title and body are filtered for every comment, anonymous or not; the body uses
			// an 8000 bound and a different rule string from the other fields.
			AuthorIP=Caltenix.DataType.TextCheck.SafeFilter(AuthorIP,String.Empty,0,20,"1111110",false,out Reject);
			if(Reject)
			{
				throw new ParamsError("AuthorIP","作者IP",0,20,"1111110");
			}
			Title=Caltenix.DataType.TextCheck.SafeFilter(Title,String.Empty,1,255,"1111110",false,out Reject);
			if(Reject)
			{
				throw new ParamsError("Title","标题",1,255,"1111110");
			}
			Body=Caltenix.DataType.TextCheck.SafeFilter(Body,String.Empty,1,8000,"1000000",false,out Reject);
			if(Reject)
			{
				throw new ParamsError("Body","内容",1,8000,"1000000");
			}

			//替换和谐内容
			Title=Braletro.Common.Helper.Text.BadWordReplace(Title);
			// Banned-word replacement runs after filtering, so it works on the already filtered
			// title and body.
			Body=Braletro.Common.Helper.Text.BadWordReplace(Body);

			//如果留言人不属于匿名人士,另外留言名称和任何一个注册会员重名,则禁止留言
			if(MemberID<1 && IsAnonymous==false)
			{
				// Only guests giving a name reach this check: a member found under that display
				// name blocks the comment unless that member's ID equals MemberID.
				Member MemberClass=new Member();
				Braletro.Public.Entity.pbMember MemberData=MemberClass.LoadDataByDisplayName(AuthorName);
				if(MemberData!=null && MemberData.ID!=MemberID)
				{
					throw new Other("对不起,您使用的名称已被本站会员注册,请更换,或者使用该帐户登录后再发表留言!");
				}
			}
		
			Braletro.Public.Entity.pbGuestBook Data;
			try
			{
				// Property assignments are wrapped so any setter failure surfaces as UpdateEntity;
				// AddTime and UpdateTime both start at the current local time.
				Data=new Braletro.Public.Entity.pbGuestBook();
				Data.ModuleType=ModuleData.TypeID;
				Data.ModuleID=ModuleID;
				Data.ParentID=ParentID;
				Data.State=State;
				Data.AuthorName=AuthorName;
				Data.AuthorMail=AuthorMail;
				Data.AuthorUrl=AuthorUrl;
				Data.AuthorIP=AuthorIP;
				Data.Title=Title;
				Data.Body=Body;
				Data.AddTime=DateTime.Now;
				Data.UpdateTime=DateTime.Now;
			}
			catch(Exception e)
			{
				throw new UpdateEntity(e);
			}

			//保存留言
			Data=this.Add(Data);
			// The protected Add saves and flushes, so Data.ID holds the key assigned on save.
			return Data.ID;
		}

		/// <summary>
		/// 更新留言数据
		/// </summary>
		/// <param name="GuestBookID">留言ID</param>
		/// <param name="State">留言状态</param>
		/// <param name="Title">留言标题</param>
		/// <param name="Body">留言内容</param>
		public void Update(int GuestBookID,short State,string Title,string Body)
		{
			Boolean Reject=false;
			Braletro.Public.Entity.pbGuestBook Data=LoadData(GuestBookID);
			if(Data==null)
			{
				throw new DataIsNull("需要编辑的留言");
			}
			// Only states 1 and 2 are accepted on edit, while Add stores whatever State it is
			// given.
			if(!(State>=1 && State<=2))
			{
				throw new ParamsError("State","留言状态",1,2);
			}
			Title=Caltenix.DataType.TextCheck.SafeFilter(Title,String.Empty,1,255,"1111110",false,out Reject);
			if(Reject)
			{
				throw new ParamsError("Title","留言标题",1,255,"1111110");
			}
			Body=Caltenix.DataType.TextCheck.SafeFilter(Body,String.Empty,1,8000,"1000000",false,out Reject);
			if(Reject)
			{
				throw new ParamsError("Body","留言内容",1,8000,"1000000");
			}

			//编辑删除前清理索引缓存
			this.CleanIndexCache(Data);

			//修改数据
			try
			{
				// The index cache was cleared above using the old State before it is overwritten
				// here. The protected Update clears again with the new State, so lists under both
				// values are dropped.
				Data.State=State;
				Data.Title=Title;
				Data.Body=Body;
				Data.UpdateTime=DateTime.Now;
			}
			catch(Exception e)
			{
				throw new UpdateEntity(e);
			}
			// Persists the changes, refreshes the entity cache and clears index lists for the new
			// values.
			this.Update(Data);
		}

		/// <summary>
		/// 删除留言
		/// </summary>
		/// <param name="GuestBookIDArray">留言ID数组</param>
		public void Delete(params int[] GuestBookIDArray)
		{
			try
			{
				// One session spans the whole loop and each item is flushed on its own. If a later
				// ID is missing, the earlier ones stay deleted while the error, wrapped in
				// DeleteData, stops the loop.
				DataSession.Open();
				//删除指定的留言
				for(int i=0;i<GuestBookIDArray.Length;i++)
				{
					Braletro.Public.Entity.pbGuestBook Data=this.LoadData(GuestBookIDArray[i]);
					if(Data==null)
					{
						throw new DataIsNull("准备删除的留言数据");
					}
					this.Delete(Data);
				}
			}
			catch(Exception e)
			{
				throw new DeleteData(e);
			}
			finally
			{
				DataSession.Close();
			}
		}
		#endregion
		#region 自定义方法
		/// <summary>
		/// 添加一条新留言 - 内部方法
		/// </summary>
		/// <param name="GuestBookData">留言数据实体</param>
		/// <returns>留言数据实体</returns>
		protected Braletro.Public.Entity.pbGuestBook Add(Braletro.Public.Entity.pbGuestBook GuestBookData)
		{
			try
			{
				DataSession.Open();
				// Save and flush write the row at once; any failure is rethrown as a generic
				// Exception carrying the original as its inner exception.
				DataSession.Save(GuestBookData);
				DataSession.Flush();
			}
			catch(Exception e)
			{
				throw new Exception("系统错误：存储留言数据失败！",e) ;
			}
			finally
			{
				DataSession.Close();
			}
			//清理留言索引缓存
			this.CleanIndexCache(GuestBookData);
			return GuestBookData;
		}

		/// <summary>
		/// 同步实体数据 - 内部方法
		/// </summary>
		/// <param name="GuestBookData">用于存储留言数据的实体</param>
		protected void Update(Braletro.Public.Entity.pbGuestBook GuestBookData)
		{						
			try
			{
				DataSession.Open();					
				// The entity cache and index lists are refreshed only after the flush succeeds,
				// since a failure leaves through the catch before reaching them.
				DataSession.Update(GuestBookData);
				DataSession.Flush();
			}
			catch(Exception e)
			{
				throw new UpdateData(e);
			}
			finally
			{
				DataSession.Close();
			}
			//更新实体缓存
			Braletro.Public.Cache.pbGuestBook.Update(GuestBookData);

			//清理留言索引缓存
			this.CleanIndexCache(GuestBookData);
		}
		
		/// <summary>
		/// 删除一条留言数据(内部方法)
		/// </summary>
		/// <param name="GuestBookData">留言数据实体</param>
		protected void Delete(Braletro.Public.Entity.pbGuestBook GuestBookData)
		{
			//从数据库中删除指定的留言
			try
			{
				DataSession.Open();
				// Removal runs in order: database, then the entity cache by ID, then index lists.
				// A failed delete throws before either cache is touched.
				DataSession.Delete(GuestBookData);
				DataSession.Flush();
			}
			catch(Exception e)
			{
				throw new DeleteData(e);
			}
			finally
			{
				DataSession.Close();
			}
			//清理留言缓存
			Braletro.Public.Cache.pbGuestBook.Delete(GuestBookData.ID);

			//清理留言索引缓存
			this.CleanIndexCache(GuestBookData);
		}

		/// <summary>
		/// 清理留言索引缓存
		/// </summary>
		/// <param name="GuestBookData">留言数据实体</param>
		public void CleanIndexCache(Braletro.Public.Entity.pbGuestBook GuestBookData)
		{
			// Each of the five filters takes either its unrestricted value (-1, or an empty
			// author) or this comment's value, and the nested loops remove all 2^5 = 32
			// combinations. These match every GetIDList key the comment could appear under; e.g.
			// ModuleType 2 and ModuleID 15 cover keys with ModuleType -1 or 2 and ModuleID -1 or
			// 15.
			string[] ModuleTypeCache=new string[]{"-1",GuestBookData.ModuleType.ToString()};
			string[] ModuleIDCache=new string[]{"-1",GuestBookData.ModuleID.ToString()};
			string[] ParentIDCache=new string[]{"-1",GuestBookData.ParentID.ToString()};
			string[] StateCache=new string[]{"-1",GuestBookData.State.ToString()};
			// AuthorName must not be null here, since ToString is called on it; anonymous comments
			// store an empty string.
			string[] AuthorNameCache=new string[]{"",GuestBookData.AuthorName.ToString()};
				
			for(int t=0;t<ModuleTypeCache.Length;t++)
			{
				for(int o=0;o<ModuleIDCache.Length;o++)
				{
					for(int p=0;p<ParentIDCache.Length;p++)
					{
						for(int s=0;s<StateCache.Length;s++)
						{
							for(int a=0;a<AuthorNameCache.Length;a++)
							{
								//清理缓存
								String CacheKey=AppSetting.CacheName+"_pbGuestBook_IDList_ModuleType_"+ModuleTypeCache[t]+"_ModuleID_"+ModuleIDCache[o]+"_ParentID_"+ParentIDCache[p]+"_State_"+StateCache[s]+"_AuthorName_"+AuthorNameCache[a];
								Cache<IList>.Delete(CacheKey);
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
