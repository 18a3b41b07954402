/*
 * Handles guest book entries: it loads single entries, counts and pages filtered lists, and adds,
 * edits and deletes entries. Single loads check the per-entry EntityCache first and only then the
 * database through DataSession. List reads either page a full ID list held in a keyed cache or run
 * a paged HQL query directly, depending on the cache-level settings, and return the result as a
 * DataSet. Every write goes through the protected Add, Update or Delete overloads, which persist
 * and flush the entry, refresh EntityCache and then call CleanIndexCache. CleanIndexCache must
 * build its cache keys exactly as GetIDList does, or stale ID lists survive the change.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using NHibernate;
using NHibernate.Expression;
using Braletro.Public.Entity;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Caltenix.DataType;
using EntityCache = Braletro.Public.Cache.pbGuestBook;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// GuestBook 的摘要说明。
	/// </summary>
	public class GuestBook : BaseClass
	{
    #region 加载信息
    /// <summary>
    /// 读取留言
    /// </summary>
    /// <param name="GuestBookID">留言编号</param>
    /// <returns>留言数据</returns>
    public pbGuestBook LoadData(int GuestBookID)
    {
      // Ids below 1 return null at once, without touching the cache or the session.
      if (GuestBookID<1)
        return null;
      //*从缓存中返回留言信息
      pbGuestBook Sel=EntityCache.Load(GuestBookID);
      // A cache hit returns immediately, so no session is opened.
      if (Sel!=null)
      {
        return Sel;
      }
      //*需要查询，生成数据
      DataSession.Open();
      object obj=DataSession.Load(typeof(pbGuestBook),GuestBookID);
			Sel=obj as pbGuestBook;
      DataSession.Close();
      // A loaded entry is returned and cached only when its ID matches the requested one; a
      // mismatch gives null and nothing is cached.
      if (Sel.ID != GuestBookID)
              return null;
      //*存储到缓存
      EntityCache.Insert(Sel);
      //*返回
      return Sel;
    }
    #endregion

    #region 目录

    #region 目录信息
    /// <summary>
    /// 读取目录的留言数量
    /// </summary>
    /// <returns></returns>
    public int RecordCount(string ModuleTypeName,int ModuleID)
    {
      // A value of -1 and an empty author name mean "no filter" to QueryBuild, so this counts
      // every entry of the module.
      return RecordCount(ModuleTypeName,ModuleID,-1,-1,string.Empty);
    }
    /// <summary>
    /// 读取栏目的留言列表
    /// </summary>
    /// <returns>留言列表</returns>
    public DataSet LoadDataSet(string ModuleTypeName,int ModuleID,int FirstResult,int MaxResults)
    {
      return LoadDataSet(ModuleTypeName,ModuleID,-1,-1,string.Empty,FirstResult,MaxResults);
    }

    /// <summary>
    /// 读取目录的留言数量
    /// </summary>
    /// <returns></returns>
    public int RecordCount(string ModuleTypeName,int ModuleID,int ParentID)
    {
      return RecordCount(ModuleTypeName,ModuleID,ParentID,-1,string.Empty);
    }
    /// <summary>
    /// 读取栏目的留言列表
    /// </summary>
    /// <returns>留言列表</returns>
    public DataSet LoadDataSet(string ModuleTypeName,int ModuleID,int ParentID,int FirstResult,int MaxResults)
    {
      return LoadDataSet(ModuleTypeName,ModuleID,ParentID,-1,string.Empty,FirstResult,MaxResults);
    }

    /// <summary>
    /// 读取目录的留言数量
    /// </summary>
    /// <returns></returns>
    public int RecordCount(string ModuleTypeName,int ModuleID,int ParentID,short State,string AuthorName)
    {
      // The module type name is turned into its numeric TypeID, which is what is stored on entries
      // and used in cache keys.
      int ModuleType=Common.ModuleType.Get(ModuleTypeName).TypeID;
      // With the index cache on, the count is the length of the unpaged ID list from GetIDList, so
      // counting also fills that cache.
      if (AppSetting.IndexCacheLevel>1)
      {
        IList IDList=GetIDList(ModuleType,ModuleID,ParentID,State,AuthorName,-1,-1);
        return IDList.Count;
      }
      else
      {
        #region 查询数据库
        DataSession.Open();
        int nRecordCount;
        try
        {
          // NeedOrder is false because ordering has no effect on a count.
          IQuery Query=QueryBuild("SELECT COUNT(*)",false,ModuleType,ModuleID,ParentID,State,AuthorName,-1,-1); 
          IEnumerator Se=Query.Enumerable().GetEnumerator();
          // The count query yields one row, and its single value is read as the total.
          Se.MoveNext();
          nRecordCount=(int)Se.Current;
        }
        finally
        {
          DataSession.Close();
        }

        return nRecordCount;
        #endregion
      }
    }
    /// <summary>
    /// 读取栏目的留言列表
    /// </summary>
    /// <returns>留言列表</returns>
    public DataSet LoadDataSet(string ModuleTypeName,int ModuleID,int ParentID,short State,string AuthorName,int FirstResult,int MaxResults)
    {
      int ModuleType=Common.ModuleType.Get(ModuleTypeName).TypeID;
      IList ResultList;
      // This branch depends on CacheLevel, while RecordCount and GetIDList depend on
      // IndexCacheLevel, so the two settings combine into the cases below.
      if (AppSetting.CacheLevel>1)//判断是否开启缓存
      {
        #region 使用缓存

        #region 获值ID列表
        DataSession.Open();
        // GetIDList returns the whole ordered list when IndexCacheLevel > 1; otherwise it returns
        // only the requested page.
        IList IDList=GetIDList(ModuleType,ModuleID,ParentID,State,AuthorName,FirstResult,MaxResults);
        #endregion

				#region 开始注入数据
				pbGuestBook GuestBook;
				ArrayList QueryIDList=new ArrayList();
        ArrayList IDNotCacheList=new ArrayList();
        // Negative paging values are normalised: start at 0 and take an unbounded number of
        // entries.
        if (FirstResult<0)
          FirstResult=0;
        if (MaxResults<0)
          MaxResults=int.MaxValue;
        //检查缓存
				if (AppSetting.IndexCacheLevel>1)
				{//索引缓存返回完整列表
          // The list is complete here, so it is sliced by absolute index; with 25 ids, FirstResult
          // 10 and MaxResults 10, i runs 10..19.
          for (int i=FirstResult;i<IDList.Count && i-FirstResult<MaxResults;i++)
          {
            GuestBook=EntityCache.Load((int) IDList[i]);
            //保存查询的需要查询的GuestBookID列表
            QueryIDList.Add(IDList[i]);
            if (GuestBook == null) //不存在,准备从数据库获取
              IDNotCacheList.Add(IDList[i]);						        
          }
				}
				else 
				{//列表已分页
          // The list is already one page, so position i-FirstResult starts at 0; with FirstResult
          // 10 and a 10-id page, positions 0..9 are read.
          for (int i=FirstResult;i-FirstResult<IDList.Count && i-FirstResult<MaxResults;i++)
          {
            GuestBook=EntityCache.Load((int) IDList[i-FirstResult]);
            QueryIDList.Add(IDList[i-FirstResult]);
            if (GuestBook == null) //不存在,从数据库获取
              IDNotCacheList.Add(IDList[i-FirstResult]);
          }
				}
        //缓存没有命中，注入
        if (IDNotCacheList.Count > 0)
        {
          // All cache misses are fetched in one criteria query that ORs together an ID equality
          // for each missing id, and each result is put into the entity cache.
          ICriteria Criteria=DataSession.CreateCriteria(typeof(pbGuestBook));
          Disjunction Or=new Disjunction();
          for (int i=0;i<IDNotCacheList.Count;i++)
          {
            Or.Add(Expression.Eq("ID",IDNotCacheList[i]));
          }
					Criteria.Add(Or);
          IList TempResultList=Criteria.List();
          for (int i=0;i<TempResultList.Count;i++)
          {
            GuestBook=(pbGuestBook)TempResultList[i];
            EntityCache.Insert(GuestBook);
          }
        }
				#endregion

				#region 返回注入数据
				//返回缓存中的数据
        ResultList=new ArrayList();
				// The result is rebuilt in QueryIDList order, which keeps the AddTime order of the
				// ID query; LoadData now mostly hits the cache.
				for (int i=0;i<QueryIDList.Count;i++)
				{
					GuestBook=LoadData((int) QueryIDList[i]);
					ResultList.Add(GuestBook);
				}
        DataSession.Close();
				#endregion

        #endregion
      }
      else
      {
        #region 查询数据库
        DataSession.Open();
        try
        {
          // Without the cache, the query selects whole entities, ordered and paged in the
          // database.
          IQuery Query=QueryBuild(string.Empty,true,ModuleType,ModuleID,ParentID,State,AuthorName,FirstResult,MaxResults); 
          ResultList=Query.List();
        }
        finally
        {
          DataSession.Close();
        }
        #endregion
      }
      // Both branches end as an IList of pbGuestBook entities, converted here to a DataSet.
      return NhibernateTools.ConvertDataSet(ResultList,typeof(pbGuestBook));
    }
    /// <summary>
    /// 获得给出条件下的留言ID列表
    /// </summary>
    /// <param name="ModuleType">模块类型</param>
    /// <param name="ModuleID">模块ID</param>
    /// <param name="ParentID">所属留言ID</param>
    /// <param name="State">留言状态</param>
    /// <param name="AuthorName">作者名称</param>
    /// <param name="FirstResult">指针</param>
    /// <param name="MaxResults">数量</param>
    /// <returns></returns>
    private IList GetIDList(int ModuleType,int ModuleID,int ParentID,short State,string AuthorName,int FirstResult,int MaxResults)
    {
      IList Result;
      if (AppSetting.IndexCacheLevel>1)
      {
        // The key holds every filter value but no paging values, so one cached list serves every
        // page; CleanIndexCache rebuilds this same format to drop it.
        string cacheKey=AppSetting.CacheName+"_pbGuestBook_IDList_ModuleType_"+ModuleType+"_ModuleID_"+ModuleID+"_ParentID_"+ParentID+"_State_"+State+"_AuthorName_"+AuthorName;
        if (Common.Helper.Caching.Cache<IList>.Get(cacheKey)!=null)
        {
          Result=Common.Helper.Caching.Cache<IList>.Get(cacheKey);
        }
        else
        {
          DataSession.Open();
          try
          {
            // The ID query is unpaged, so the complete ordered list is cached and later sliced by
            // the caller.
            IQuery Query=QueryBuild("SELECT pbGuestBook.ID",true,ModuleType,ModuleID,ParentID,State,AuthorName,-1,-1); 
            Result=Query.List();
          }
          finally
          {
            DataSession.Close();
          }
          // The list expires after AppSetting.CacheTimeOut seconds and is inserted at low
          // priority.
          Common.Helper.Caching.Cache<IList>.Insert(cacheKey,Result,
            TimeSpan.FromSeconds(AppSetting.CacheTimeOut),Common.Helper.Caching.CacheItemPriority.Low);
        }
      }
      else
      {
        // With the index cache off, only the requested page of ids is queried and nothing is
        // cached.
        DataSession.Open();
        IQuery Query=QueryBuild("SELECT pbGuestBook.ID",true,ModuleType,ModuleID,ParentID,State,AuthorName,FirstResult,MaxResults); 
        Result=Query.List();
        DataSession.Close();
      }
      return Result;
    }
    /// <summary>
    /// HQL语句构造
    /// </summary>
    /// <param name="Select">Select关键字</param>
    /// <param name="NeedOrder">是否需要排序</param>
    /// <param name="ModuleType">模块类型</param>
    /// <param name="ModuleID">模块ID</param>
    /// <param name="ParentID">所属内容ID</param>
    /// <param name="FirstResult">查询起始位置</param>
    /// <param name="MaxResults">查询数量</param>
    /// <returns></returns>
    private IQuery QueryBuild(string Select,bool NeedOrder,int ModuleType,int ModuleID,int ParentID,short State,string AuthorName,int FirstResult,int MaxResults)
    {
      // An empty Select leaves the query returning whole entities; a non-empty one, such as a
      // count or ID projection, replaces it.
      HQL HQL=new HQL();
      HQL.Select=Select;
      HQL.From="FROM Braletro.Public.Entity.pbGuestBook as pbGuestBook";
      if (NeedOrder)
      {
        // Listing queries are sorted on AddTime with the flag set to false; count queries skip the
        // sort.
        HQL.OrderExpressionSet("AddTime",false);
      }
      // Each filter is added only when it is above -1, so 0 is a real filter value and only
      // negatives mean "any"; AuthorName is skipped when null or empty.
      if (ModuleType>-1)
      {
        HQL.WhereExpressionSet("ModuleType = :ModuleType","AND");
      }
      if (ModuleID>-1)
      {
        HQL.WhereExpressionSet("ModuleID = :ModuleID","AND");
      }
      if (ParentID>-1)
      {
        HQL.WhereExpressionSet("ParentID = :ParentID","AND");
      }
      if (State>-1)
      {
        HQL.WhereExpressionSet("State = :State","AND");
      }
      if (!string.IsNullOrEmpty(AuthorName))
      {
        HQL.WhereExpressionSet("AuthorName = :AuthorName","AND");
      }
      // Parameters are bound under the same conditions used to add the clauses, so each named
      // parameter in the HQL gets exactly one value.
      IQuery Query=DataSession.CreateQuery(HQL.GetHQL());
      if (ModuleID>-1)
      {
        Query.SetInt32("ModuleID",ModuleID);
      }
      if (ModuleType>-1)
      {
        Query.SetInt32("ModuleType",ModuleType);
      }
      if (ParentID>-1)
      {
        Query.SetInt32("ParentID",ParentID);
      }
      if (State>-1)
      {
        Query.SetInt16("State",State);
      }
      if (!string.IsNullOrEmpty(AuthorName))
      {
        Query.SetString("AuthorName",AuthorName);
      }
      // Paging is applied only for non-negative values; -1 returns the full result.
      if (FirstResult>-1)
      {
        Query.SetFirstResult(FirstResult);
      }
      if (MaxResults>-1)
      {
        Query.SetMaxResults(MaxResults);
      }
      return Query;
    }
    #endregion

    #endregion

    #region 占位符

    #region 占位符信息
    /// <summary>
    /// 获得留言列表
    /// </summary>
    /// <returns>返回DataSet</returns>
    public DataSet LoadDataSet(params int [] GuestBookID)
    {
      IList ResultList;
      // This lookup by explicit ids uses the entity cache only when CacheLevel > 2, a stricter
      // threshold than the filtered list uses.
      if (AppSetting.CacheLevel>2)
      {//返回缓存中的数据
				#region 使用缓存
        #region 获得数据列表
        DataSession.Open();
				ResultList=new ArrayList();
				pbGuestBook GuestBook;
				ArrayList IDNotCacheList=new ArrayList();
				//检查缓存
				for (int i=0;i<GuestBookID.Length;i++)
				{
					// Hits are appended in request order and misses are collected for one combined
					// query.
					GuestBook=EntityCache.Load(GuestBookID[i]);
					if (GuestBook!=null)
						ResultList.Add(GuestBook);
					else
						IDNotCacheList.Add(GuestBookID[i]);
				}
				//缓存没有命中，注入
				if (IDNotCacheList.Count>0)
				{
					ICriteria Criteria=DataSession.CreateCriteria(typeof(pbGuestBook));
					Disjunction Or=new Disjunction();
					for (int i=0;i<IDNotCacheList.Count;i++)
					{
						Or.Add(Expression.Eq("ID",IDNotCacheList[i]));
					}
					Criteria.Add(Or);
					ICollection TempResultList=Criteria.List();
					foreach(pbGuestBook TempGuestBook in TempResultList)
					{
						EntityCache.Insert(TempGuestBook);
					}
					//重新返回
					ResultList.Clear();
					for (int i=0;i<GuestBookID.Length;i++)
					{
						GuestBook=EntityCache.Load(GuestBookID[i]);
						ResultList.Add(GuestBook);
					}
				}
        DataSession.Close();
        #endregion
				#endregion
      }
      else
      {//完全查询数据库
				#region 不使用缓存
        DataSession.Open();
        // Without the cache, one query ORs together all requested ids.
        ICriteria Criteria=DataSession.CreateCriteria(typeof(pbGuestBook));
        Disjunction Or=Expression.Disjunction();
        for (int i=0;i<GuestBookID.Length;i++)
        {
          Or.Add(Expression.Eq("ID",GuestBookID[i]));
        }
        Criteria.Add(Or);
				// Order("AddTime", false) is descending, so this path returns entries newest first
				// rather than in request order.
				Criteria.AddOrder(new Order("AddTime",false));
        ResultList=Criteria.List();
        DataSession.Close();
				#endregion
      }
      return NhibernateTools.ConvertDataSet(ResultList,typeof(pbGuestBook));
    }
    #endregion

    #endregion

    #region 工具性方法

		#region 添加
    /// <summary>
    /// 添加一个留言
    /// </summary>
    /// <param name="ModuleTypeName">模块分类名称</param>
    /// <param name="ModuleID">模块编号</param>
    /// <param name="ParentID">所属ID</param>
    /// <param name="MemberID">会员编号</param>
    /// <param name="IsAnonymous">是否匿名</param>
    /// <param name="State">留言状态</param>
    /// <param name="AuthorName">作者名称</param>
    /// <param name="AuthorMail">作者信箱</param>
    /// <param name="AuthorUrl">作者主页</param>
    /// <param name="AuthorIP">作者IP</param>
    /// <param name="Title">标题</param>
    /// <param name="Body">内容</param>
    /// <returns>返回留言编号</returns>
    public int Add(string ModuleTypeName, int ModuleID, int ParentID, int MemberID, bool IsAnonymous, short State, string AuthorName, string AuthorMail, string AuthorUrl, string AuthorIP, string Title, string Body)
    {
      ModuleType ModuleType = ModuleType.Get(ModuleTypeName);

      #region 如果是博客，则检查博客是否存在
      // Entries on a blog are accepted only if the blog exists: the Braletro.Blog assembly is
      // loaded by reflection, a Blog is created, and its LoadData(int) is invoked with ModuleID.
      if (ModuleType.TypeID == ModuleType.Get("Braletro.Blog").TypeID)
      {
        AssemblyName   Name=new AssemblyName("Braletro.Blog");
        Assembly Asm = Assembly.Load(Name);
        Type BlogType=Asm.GetType("Braletro.Blog.BusinessRules.Blog");
        Type EntityType=Asm.GetType("Braletro.Blog.Entity.bgBlog");
        object BlogObj = Activator.CreateInstance(BlogType);
        MethodInfo LoadDataMethod = BlogType.GetMethod("LoadData",new Type[] { typeof(int)});
        MethodInfo UpdateMethod = BlogType.GetMethod("Update", new Type[] { EntityType });
        MethodInfo ClearMethod = BlogType.GetMethod("CleanIndexCache", new Type[] { EntityType });
        object BlogData= LoadDataMethod.Invoke(BlogObj, new object[] { ModuleID });
        // A null result from the blog's LoadData means no such blog, and the entry is rejected.
        if (BlogData ==null)
          throw new Braletro.Common.Exception.DataIsNull("将要留言的博客");
      }
      #endregion

      #region 除需要验证
			// A negative ParentID is rejected; 0 is allowed.
			if (ParentID <0 || ParentID >int.MaxValue)
				throw new Braletro.Common.Exception.ParamsError("ParentID", "所属" + ModuleType.DisplayName + "ID", 0, int.MaxValue);
			// Named authors must give a name of 1-60 characters, and may give a mail of up to 60
			// and a URL of up to 255 characters; anonymous entries have all three blanked.
			if (!IsAnonymous)
			{
				bool ncError;
				AuthorName=TextCheck.SafeFilter(AuthorName,string.Empty,1,60,"1111110",false,out ncError);
				if (ncError)
					throw new Braletro.Common.Exception.ParamsError("AuthorName", "作者名称", 1, 60, "1111110");
				AuthorMail=TextCheck.SafeFilter(AuthorMail,string.Empty,0,60,"1111110",false,out ncError);
				if (ncError)
					throw new Braletro.Common.Exception.ParamsError("AuthorMail", "作者信箱", 0, 60, "1111110");
				AuthorUrl=TextCheck.SafeFilter(AuthorUrl,string.Empty,0,255,"1111110",false,out ncError);
				if (ncError)
					throw new Braletro.Common.Exception.ParamsError("AuthorUrl", "作者主页", 0, 255, "1111110");
			}
			else
			{
				AuthorName=string.Empty;
				AuthorMail=string.Empty;
				AuthorUrl=string.Empty;
			}
			// IP (up to 20), title (1-255) and body (1-8000) are filtered for every entry; the
			// body uses a different rule string from the other fields.
			AuthorIP=TextCheck.SafeFilter(AuthorIP,string.Empty,0,20,"1111110",false,out bool IpError);
			if (IpError)
				throw new Braletro.Common.Exception.ParamsError("AuthorIP", "作者IP", 0, 20, "1111110");
			Title=TextCheck.SafeFilter(Title,string.Empty,1,255,"1111110",false,out bool TitleError);
			if (TitleError)
				throw new Braletro.Common.Exception.ParamsError("Title", "标题", 1, 255, "1111110");
			Body=TextCheck.SafeFilter(Body,string.Empty,1,8000,"1000000",false,out bool BodyError);
			if (BodyError)
				throw new Braletro.Common.Exception.ParamsError("Body", "内容", 1, 8000, "1000000");
      // Newlines become <br /> only after the length check, and then bad words are replaced in the
      // title and body.
      Body = Body.Replace("\n", "<br />");
      Title = Common.Helper.Text.BadWordReplace(Title);
      Body = Common.Helper.Text.BadWordReplace(Body);
		// A guest without a member id may not post under a name that belongs to a registered
		// member.
		if (MemberID <1 && !IsAnonymous)
		{
			Member MembersDal=new Member();
			Braletro.Public.Entity.pbMember Mem = MembersDal.LoadDataByDisplayName(AuthorName);
			if (Mem!=null && Mem.ID !=MemberID)
				throw new Braletro.Common.Exception.Other(@"对不起,您使用的名称已被本站会员注册,请更换,或者使用该帐户登录后再发表留言!");
		}
      #endregion

      #region 初始化到存储
      pbGuestBook GuestBookData;
			try
			{
				GuestBookData=new pbGuestBook();
				GuestBookData.ModuleType=ModuleType.TypeID;
				GuestBookData.ModuleID=ModuleID;
				GuestBookData.ParentID=ParentID;
				GuestBookData.State=State;
				GuestBookData.AuthorName=AuthorName;
				GuestBookData.AuthorMail=AuthorMail;
				GuestBookData.AuthorUrl=AuthorUrl;
				GuestBookData.AuthorIP=AuthorIP;
				GuestBookData.Title=Title;
				GuestBookData.Body=Body;
				// AddTime and UpdateTime both come from DateTime.Now; AddTime is the sort key of
				// every list.
				GuestBookData.AddTime=DateTime.Now;
				GuestBookData.UpdateTime=DateTime.Now;
			}
      catch(Exception Exc)
      {
        throw new Braletro.Common.Exception.UpdateEntity(Exc);
      }
			// The protected Add saves, flushes and clears the index cache; the ID read on the next
			// line is the one set on the entity by DataSession.Save.
			GuestBookData=Add(GuestBookData);
      #endregion
      return GuestBookData.ID;
    }
		#endregion

		#region 修改
    /// <summary>
    /// 更新一个留言
    /// </summary>
    /// <param name="GuestBookID">编辑留言编号</param>
    /// <param name="State">状态(1或2)</param>
    /// <param name="Title">留言标题</param>
    /// <param name="Body">留言内容</param>
    public void Update(int GuestBookID, short State, string Title, string Body)
    {
			// LoadData may return the instance held by the entity cache, so the changes below are
			// made to that shared object.
			pbGuestBook GuestBookData=LoadData(GuestBookID);
			if (GuestBookData==null) 
				throw new Braletro.Common.Exception.DataIsNull("需要编辑的留言");
			// Only states 1 and 2 are accepted when editing.
			if (State>2 || State<1)
				throw new Braletro.Common.Exception.ParamsError("State", "留言状态", 1, 2);
			Title=TextCheck.SafeFilter(Title,string.Empty,1,255,"1111110",false,out bool TitleError);
			if (TitleError)
				throw new Braletro.Common.Exception.ParamsError("Title", "留言标题", 1, 255, "1111110");
			Body=TextCheck.SafeFilter(Body,string.Empty,1,8000,"1000000",false,out bool BodyError);
			if (BodyError)
				throw new Braletro.Common.Exception.ParamsError("Body", "留言内容", 1, 8000, "1000000");
      Body = Body.Replace("\n", "<br />");
			// This call runs before State changes, so the ID lists keyed by the old state are
			// dropped; the protected Update then drops those keyed by the new state.
			CleanIndexCache(GuestBookData);
			try
			{
				GuestBookData.State=State;
				GuestBookData.Title=Title;
				GuestBookData.Body=Body;
				GuestBookData.UpdateTime=DateTime.Now;
			}
      catch(Exception Exc)
      {
        throw new Braletro.Common.Exception.UpdateEntity(Exc);
      }
			Update(GuestBookData);
    }
		#endregion

		#region 删除
    /// <summary>
    /// 删除一个或者多个留言
    /// </summary>
    /// <param name="GuestBookIDArray"></param>
    public void Delete(params int[] GuestBookIDArray)
    {
			// Each id is loaded and deleted in turn, with a flush per entry, so if a later id is
			// missing, the earlier ones stay deleted.
			try
			{
        DataSession.Open();

				pbGuestBook DelPlace;
				for (int i=0;i<GuestBookIDArray.Length;i++)
				{
					DelPlace=LoadData(GuestBookIDArray[i]);
					if (DelPlace==null)
						throw new Braletro.Common.Exception.DataIsNull("准备删除的留言数据");
					Delete(DelPlace);
				}
			}
			catch(Exception Exc)
			{
				throw new Braletro.Common.Exception.DeleteData(Exc);
			}
			finally
			{
        DataSession.Close();
      }
    }
		#endregion

		#region 数据访问层
		/// <summary>
		/// 增加一个留言数据
		/// </summary>
		/// <param name="GuestBookData">留言数据</param>
		/// <returns>返回留言数据</returns>
    protected pbGuestBook Add(pbGuestBook GuestBookData)
    {
      try
      {
        DataSession.Open();
        // Flush writes the insert at once, so a database failure surfaces inside this try and is
        // wrapped with a storage error message.
        DataSession.Save(GuestBookData);
        DataSession.Flush();
      }
      catch (Exception Exp)
      {
        throw new Exception("系统错误：存储留言数据失败！",Exp);
      }
      finally
      {
        DataSession.Close();
      }
      // The index cache is cleared only after a successful save, because any failure has already
      // thrown.
      CleanIndexCache(GuestBookData);
      return GuestBookData;
    }
		/// <summary>
		/// 更新一个留言数据
		/// </summary>
		/// <param name="GuestBookData">留言数据</param>
		/// <returns></returns>
    protected void Update(pbGuestBook GuestBookData)
    {
      try
      {
        DataSession.Open();
        DataSession.Update(GuestBookData);
        DataSession.Flush();
      }
      catch (Exception Exp)
      {
        throw new Braletro.Common.Exception.UpdateData(Exp);
      }
      finally
      {
        DataSession.Close();
      }
      // The entity cache is refreshed with the saved object before the ID lists that may contain
      // it are dropped.
      EntityCache.Update(GuestBookData);
      CleanIndexCache(GuestBookData);
      return;
    }
		/// <summary>
		/// 删除一个留言数据
		/// </summary>
		/// <param name="GuestBookData">留言数据</param>
		/// <returns></returns>
    protected void Delete(pbGuestBook GuestBookData)
    {
      try
      {
        DataSession.Open();
        DataSession.Delete(GuestBookData);
        DataSession.Flush();
      }
      catch(Exception Exp)
      {
        throw new Braletro.Common.Exception.DeleteData(Exp);
      }
      finally
      {
        DataSession.Close();
      }
      // The entry is removed from the entity cache by ID, then every ID list it could appear in is
      // dropped.
      EntityCache.Delete(GuestBookData.ID);
      CleanIndexCache(GuestBookData);
      return;
    }
		#endregion

		#region 清除该模块写入的索引缓存
    /// <summary>
    /// 清除该模块写入的索引缓存
    /// </summary>
		/// <param name="GuestBookData"></param>
    public void CleanIndexCache(pbGuestBook GuestBookData)
    {
      // Each filter has two values: the "any" value used by GetIDList and the entry's own value.
      string [] ModuleTypeGroupList=new string [] {"-1",GuestBookData.ModuleType.ToString()};
			string [] ModuleIDList=new string [] {"-1",GuestBookData.ModuleID.ToString()};
			string [] ParentIDGroupList=new string [] {"-1",GuestBookData.ParentID.ToString()};
			string [] StateGroupList=new string [] {"-1",GuestBookData.State.ToString()};
			string [] AuthorNameGroupList=new string [] {"",GuestBookData.AuthorName.ToString()};
      // The five nested loops build 2^5 = 32 keys; for ModuleType 3 and ModuleID 7, for example,
      // keys with ModuleType -1 and 3 are each paired with ModuleID -1 and 7, and so on through
      // the other filters.
      for (int m=0;m<ModuleTypeGroupList.Length;m++)
        for (int n=0;n<ModuleIDList.Length;n++)
          for (int o=0;o<ParentIDGroupList.Length;o++)
            for (int p=0;p<StateGroupList.Length;p++)
              for (int q=0;q<AuthorNameGroupList.Length;q++)
              {
                // This must stay character for character the same as the key in GetIDList, or the
                // cached list for that combination is left in place.
                string cacheKey=AppSetting.CacheName+"_pbGuestBook_IDList_ModuleType_"+ModuleTypeGroupList[m]+"_ModuleID_"+ModuleIDList[n]+"_ParentID_"+ParentIDGroupList[o]+"_State_"+StateGroupList[p]+"_AuthorName_"+AuthorNameGroupList[q];
                Common.Helper.Caching.Cache<IList>.Delete(cacheKey);
              }
    }
		#endregion
		#endregion
	}
}
