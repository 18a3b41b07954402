/*
 * Loads placeholder entities one at a time or as a paged DataSet filtered by page, and counts
 * them, using the entity cache and an optional cache of ID lists, with NHibernate as the fallback.
 * LoadData checks the entity cache before going to the database. LoadDataSet, when caching is on,
 * gets an ID list from GetIDList, bulk-loads any IDs missing from the cache into the cache, then
 * rebuilds each row through LoadData. QueryBuild builds the HQL used by every database path, and
 * each path opens and closes DataSession around its own query.
 */
using System;
using System.Collections;
using System.Data;
using NHibernate;
using NHibernate.Expression;
using Braletro.Public.Entity;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Caltenix.DataType;
using EntityCache = Braletro.Public.Cache.wpPlace;

namespace Braletro.Public.BusinessRules.WebPart
{
	/// <summary>
	/// Place 的摘要说明。
	/// </summary>
	public class Place: BaseClass
	{
    #region 加载信息
    /// <summary>
    /// 读取占位符
    /// </summary>
    /// <param name="PlaceID">占位符编号</param>
    /// <returns>占位符数据</returns>
    public wpPlace LoadData(int PlaceID)
    {
      // IDs below 1 never reach the cache or the database.
      if (PlaceID<1)
        return null;
      //*从缓存中返回占位符信息
      wpPlace Sel=EntityCache.Load(PlaceID);
      if (Sel!=null)
      {
        return Sel;
      }
      //*需要查询，生成数据
      DataSession.Open();
      object obj=DataSession.Load(typeof(wpPlace),PlaceID);
			Sel=obj as wpPlace;
      DataSession.Close();
      // A loaded object whose ID differs from the requested one is neither cached nor returned.
      if (Sel.ID != PlaceID)
              return null;
      //*存储到缓存
      EntityCache.Insert(Sel);
      //*返回
      return Sel;
    }
    #endregion

    #region 占位符
    #region 占位符信息
    /// <summary>
    /// 获得占位符列表
    /// </summary>
    /// <returns>返回DataSet</returns>
    public DataSet LoadDataSet(string Page)
    {
      // -1 for both paging arguments means no offset and no row limit.
      return LoadDataSet(Page,-1,-1);
    }
    /// <summary>
    /// 读取占位符数量
    /// </summary>
    /// <returns>返回占位符数量</returns>
    public int RecordCount(string Page)
    {
      // With the index cache on, the count is the length of the cached, unpaged ID list for this
      // page, so it needs no COUNT query.
      if (AppSetting.IndexCacheLevel>0)
      {
        IList IDList=GetIDList(Page,-1,-1);
        return IDList.Count;
      }
      else
      {
        #region 查询数据库
        DataSession.Open();
        IQuery Query=QueryBuild("SELECT COUNT(*)",false,Page,-1,-1); 
        IEnumerator Se=Query.Enumerable().GetEnumerator();
        Se.MoveNext();
        // COUNT(*) yields a single row, so the first enumerated value is the total.
        int nRecordCount=(int)Se.Current;
        DataSession.Close();
        return nRecordCount;
        #endregion
      }
    }
    /// <summary>
    /// 按指针和数量读取占位符列表
    /// </summary>
    /// <param name="Page">页面位置</param>
    /// <param name="FirstResult">指针</param>
    /// <param name="MaxResults">数量</param>
    /// <returns>返回DataSet</returns>
    public DataSet LoadDataSet(string Page,int FirstResult,int MaxResults)
    {
      IList ResultList;
      if (AppSetting.CacheLevel>0)
      {
        #region 使用缓存
        DataSession.Open();

        #region 获得所有数据
        // With IndexCacheLevel above 0 this list is unpaged; without it, the database has already
        // applied FirstResult and MaxResults.
        IList IDList=GetIDList(Page,FirstResult,MaxResults);
        #endregion

        #region 开始注入数据
        wpPlace Place;
        ArrayList QueryIDList=new ArrayList();
        ArrayList IDNotCacheList=new ArrayList();
        // Negative paging values are normalised so the loops below treat them as no offset and no
        // limit.
        if (FirstResult<0)
          FirstResult=0;
        if (MaxResults<0)
          MaxResults=int.MaxValue;
        // The larger-than-MaxResults case is read as the full list and indexed from FirstResult.
        // For example, 50 IDs with FirstResult 10 and MaxResults 20 take positions 10 to 29.
        if (IDList.Count>MaxResults)
        {//获得足够数量
          for (int i=FirstResult;i<IDList.Count && i< FirstResult+MaxResults;i++)
          {
            Place=EntityCache.Load((int) IDList[i]);
            //保存查询的需要查询的PlaceID列表
            QueryIDList.Add(IDList[i]);
            if (Place == null) //不存在,准备从数据库获取
              IDNotCacheList.Add(IDList[i]);						        
          }
        }
        else 
        {//又不够的话
          // A list no longer than MaxResults is read as already paged, so it is indexed from 0.
          // For example, 20 IDs with FirstResult 10 give i from 10 to 29, which reads positions 0
          // to 19.
          for (int i=FirstResult;i<FirstResult+IDList.Count && i< FirstResult+MaxResults;i++)
          {
            Place=EntityCache.Load((int) IDList[i-FirstResult]);
            QueryIDList.Add(IDList[i-FirstResult]);
            if (Place == null) //不存在,从数据库获取
              IDNotCacheList.Add(IDList[i-FirstResult]);
          }
        }
        //缓存没有命中，注入
        if (IDNotCacheList.Count > 0)
        {
          // All cache misses are fetched in a single query that ORs one ID equality per missing
          // ID.
          ICriteria Criteria=DataSession.CreateCriteria(typeof(wpPlace));
          Disjunction Or=new Disjunction();
          for (int i=0;i<IDNotCacheList.Count;i++)
          {
            Or.Add(Expression.Eq("ID",IDNotCacheList[i]));
          }
          Criteria.Add(Or);
          IList TempResultList=Criteria.List();
          for (int i=0;i<TempResultList.Count;i++)
          {
            Place=(wpPlace)TempResultList[i];
            EntityCache.Insert(Place);
          }
        }
        #endregion

        #region 开始返回注入数据
        //返回缓存中的数据
        ResultList=new ArrayList();
        // Rows are added in QueryIDList order, not database order. LoadData serves each row from
        // the cache filled above.
        for (int i=0;i<QueryIDList.Count;i++)
        {
          Place=LoadData((int) QueryIDList[i]);
          ResultList.Add(Place);
        }
        #endregion

        DataSession.Close();
        #endregion
      }
      else
      {
        #region 查询数据库
        DataSession.Open();
        IQuery Query=QueryBuild(string.Empty,true,Page,FirstResult,MaxResults); 
        ResultList=Query.List();
        DataSession.Close();
        #endregion
      }
      // Both branches return the entity list converted to a DataSet shaped by wpPlace.
      return NhibernateTools.ConvertDataSet(ResultList,typeof(wpPlace));
    }
    /// <summary>
    /// 取得占位符ID序列
    /// </summary>
    /// <param name="Page"></param>
    /// <param name="FirstResult"></param>
    /// <param name="MaxResults"></param>
    /// <returns></returns>
    private IList GetIDList(string Page,int FirstResult,int MaxResults)
    {
      IList Result;
      if (AppSetting.IndexCacheLevel>0)
      {
        // There is one cached ID list per Page value, stored without paging, so callers apply the
        // offset themselves.
        string cacheKey=AppSetting.CacheName+"_wpPlace_IDList_Page_"+Page;
        if (Common.Helper.Caching.Cache<IList>.Get(cacheKey)!=null)
        {
          Result=Common.Helper.Caching.Cache<IList>.Get(cacheKey);
        }
        else
        {
          DataSession.Open();
          IQuery Query=QueryBuild("SELECT wpPlace.ID",true,Page,-1,-1);
          Result=Query.List();
          DataSession.Close();
          // The list expires after AppSetting.CacheTimeOut seconds and has low priority.
          Common.Helper.Caching.Cache<IList>.Insert(cacheKey,Result,
            TimeSpan.FromSeconds(AppSetting.CacheTimeOut),Common.Helper.Caching.CacheItemPriority.Low);
        }
      }
      else
      {
        DataSession.Open();
        IQuery Query=QueryBuild("SELECT wpPlace.ID",true,Page,FirstResult,MaxResults);
        Result=Query.List();
        DataSession.Close();
      }
      return Result;
    }
    /// <summary>
    /// 构造查询语句
    /// </summary>
    /// <param name="Select">需要获得的查询字段</param>
    /// <param name="NeedOrder">是否需要排序</param>
    /// <param name="Page">页面</param>
    /// <param name="FirstResult">查询起始位置</param>
    /// <param name="MaxResults">获得数量</param>
    /// <returns>构造完成的IQuery</returns>
    private IQuery QueryBuild(string Select,bool NeedOrder,string Page,int FirstResult,int MaxResults)
    {
      HQL HQL=new HQL();
      HQL.Select=Select;
      HQL.From="FROM Braletro.Public.Entity.wpPlace as wpPlace";
      // A null or empty Page adds no filter, so all placeholders are matched.
      if (!string.IsNullOrEmpty(Page))
      {
        HQL.WhereExpressionSet("Page = :Page","AND");
      }
      // The Page parameter can only be bound after the query is created, so the same condition is
      // checked again below.
      IQuery Query=DataSession.CreateQuery(HQL.GetHQL());
      if (!string.IsNullOrEmpty(Page))
      {
        Query.SetString("Page",Page);
      }
      // A value of -1 or lower leaves the offset or limit unset.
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
	}
}
