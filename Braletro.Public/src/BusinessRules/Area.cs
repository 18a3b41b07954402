/*
 * Reads and writes region (pbArea) records through NHibernate sessions and keeps two caches in
 * step. Single records are cached by ID and by parent plus name through
 * Braletro.Public.Cache.pbArea, and ordered ID lists are cached per parent under keys built by
 * GetIDList. Reads try the cache first, fall back to a query, then store what they fetched.
 * LoadDataSet pages through the ID list and loads each record via LoadData, after fetching any
 * uncached ones in one query. Add, Update and Delete all end with CleanIndexCache, so the affected
 * ID lists are rebuilt on next use.
 */
using System;
using NHibernate;
using NHibernate.Criterion;
using System.Collections;
using System.Data;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Caltenix.DataType;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// 地区管理业务规则类。
	/// </summary>
	public class Area:BaseClass
	{
		#region "loadData。只能通过ID读取"
		/// <summary>
		/// 得到某条记录。
		/// </summary>
		/// <id>
		/// pb_Area_Get__0001
		/// </id>
		/// <param name="AreaID">需要读取记录的主键。</param>
		public Braletro.Public.Entity.pbArea LoadData(int AreaID)
		{
			Braletro.Public.Entity.pbArea data;

			// IDs below 1 return null without touching the cache or the database.
			if (AreaID < 1) return null;

			data = Braletro.Public.Cache.pbArea.Load(AreaID);
			if (data != null)
				return data;

			DataSession.Open();
			object obj = DataSession.Load(typeof(Braletro.Public.Entity.pbArea), AreaID);
			data = obj as Braletro.Public.Entity.pbArea;
			DataSession.Close();

			// The loaded record is cached and returned only when its ID equals the one requested;
			// otherwise the result is null.
			if (data.ID != AreaID) return null;

			Braletro.Public.Cache.pbArea.Insert(data);
			return data;
		}
		/// <summary>
		/// 根据父级地区ID和地区名称得到某条记录。
		/// </summary>
		/// <id>
		/// pb_Area_Get__0015
		/// </id>
		/// <param name="ParentID">需要读取记录的父级地区ID。</param>
		/// <param name="Name">需要读取记录的地区名称。</param>
		public Braletro.Public.Entity.pbArea LoadData(int ParentID, string Name)
		{
			Braletro.Public.Entity.pbArea data;
			ICriteria obj;
			IList tempArray;

			// ParentID 0 is accepted; a negative parent or an empty name returns null.
			if (ParentID < 0 || String.IsNullOrEmpty(Name)) return null;

			#region 从缓存中读取
			data = Braletro.Public.Cache.pbArea.Load(ParentID, Name);
			if (data != null) return data;
			#endregion

			#region 准备数据库连接
			DataSession.Open();
			obj = DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbArea));
			obj.Add(Expression.Eq("ParentID", ParentID));
			obj.Add(Expression.Eq("Name", Name));
			obj.SetMaxResults(1);
			tempArray = obj.List();
			DataSession.Close();
			#endregion

			if (tempArray.Count > 0)
			{
				data = (Braletro.Public.Entity.pbArea)tempArray[0];
				#region 插入缓存
				Braletro.Public.Cache.pbArea.Insert(data);
				#endregion
			}

			// Null when no row matched. A miss is not cached, so later calls query again.
			return data;
		}
		#endregion
		#region "GetList/GetColumnList(地区列表)"
		/// <summary>
		/// 得到记录数量。
		/// </summary>
		/// <id>
		/// pb_Area_Get__0004
		/// </id>
		/// <param name="ParentID">父级地区ID。</param>
		public int RecordCount(int ParentID)
		{

			//就用ID值获取，ID有缓存着，所以统计速度比较快。
			if (AppSetting.IndexCacheLevel > 0)
			{
				// With the index cache on, the full ID list for the parent (no paging, hence -1,
				// -1) is counted instead of running COUNT(*).
				IList IDList = GetIDList(ParentID, -1, -1);
				return IDList.Count;
			}
			else
			{
				DataSession.Open();
				IQuery Query = QueryBuild("SELECT COUNT(*)", false, ParentID, -1, -1);
				IEnumerator Iterator = Query.Enumerable().GetEnumerator();
				Iterator.MoveNext();
				// COUNT(*) yields a single row, so its first value is the total.
				int RecordCount = (int)Iterator.Current;
				DataSession.Close();
				return RecordCount;
			}
		}
		/// <summary>
		/// 得到数据集。
		/// </summary>
		/// <id>
		/// pb_Area_Get__0005
		/// </id>
		/// <param name="ParentID">父级地区ID。</param>
		/// <param name="FirstResult">从第几条记录开始获取。-1为不限定此条件。</param>
		/// <param name="MaxResults">获取几条记录。-1为不限定此条件。</param>
		public DataSet LoadDataSet(int ParentID, int FirstResult, int MaxResults)
		{
			IList tempArray;
			Braletro.Public.Entity.pbArea data;

			if (AppSetting.CacheLevel > 0)
			{
				DataSession.Open();
				//ArrayList地区编号
				var IDList = GetIDList(ParentID, FirstResult, MaxResults);
				System.Collections.ArrayList PageIDArray = new System.Collections.ArrayList();
				System.Collections.ArrayList LoseIDArray = new System.Collections.ArrayList();

				// Once the ID list is fetched, -1 becomes 0 and int.MaxValue so the loops below
				// can use plain arithmetic.
				if (FirstResult < 0) FirstResult = 0;
				if (MaxResults < 0) MaxResults = int.MaxValue;

				// GetIDList returns the whole list when the index cache is on and an already paged
				// list when it is off; the index cache setting marks the whole-list case.
				// Example: FirstResult 20, MaxResults 10 and 100 cached IDs take this branch and
				// read indexes 20 to 29. With the index cache off, the 10 returned IDs take the
				// other branch, where i runs from 20 to 29 and reads indexes 0 to 9.
				if (AppSetting.IndexCacheLevel > 0)
				{
					for (int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++)
					{
						// Every ID is kept in page order. Those missing from the record cache are
						// also noted for one bulk fetch.
						data = Braletro.Public.Cache.pbArea.Load((int)IDList[i]);
						PageIDArray.Add(IDList[i]);
						if (data == null)
							LoseIDArray.Add(IDList[i]);
					}
				}
				else
				{
					for (int i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++)
					{
						data = Braletro.Public.Cache.pbArea.Load((int)IDList[i - FirstResult]);
						PageIDArray.Add(IDList[i - FirstResult]);
						if (data == null)
							LoseIDArray.Add(IDList[i - FirstResult]);
					}
				}

				if (LoseIDArray.Count > 0)
				{
					// All missing records come back in one query that ORs one ID match per missing
					// ID, and each record is put into the record cache.
					ICriteria bcriteria = DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbArea));
					//判断地区的ID是否在LoseIDArray中
					Disjunction disjunction = new Disjunction();
					for (int i = 0; i < LoseIDArray.Count; i++)
					{
						disjunction.Add(Expression.Eq("ID", LoseIDArray[i]));
					}
					bcriteria.Add(disjunction);
					IList temp = bcriteria.List();
					for (int i = 0; i < temp.Count; i++)
					{
						data = (Braletro.Public.Entity.pbArea)temp[i];
						Braletro.Public.Cache.pbArea.Insert(data);
					}
				}

				tempArray = new System.Collections.ArrayList();
				for (int i = 0; i < PageIDArray.Count; i++)
				{
					// LoadData now mostly hits the cache and queries the database for any record
					// still uncached. The result keeps the order of the ID list.
					data = this.LoadData((int)PageIDArray[i]);
					tempArray.Add(data);
				}
				DataSession.Close();
			}
			else
			{
				DataSession.Open();
				// Without the cache the records are queried directly, ordered and paged by
				// QueryBuild.
				IQuery Query = QueryBuild(string.Empty, true, ParentID, FirstResult, MaxResults);
				tempArray = Query.List();
				DataSession.Close();
			}

			return NhibernateTools.ConvertDataSet(tempArray, typeof(Braletro.Public.Entity.pbArea));
		}

		#region "GetIDList/QueryBuild"
		/// <summary>
		/// Returns the ordered area IDs for a parent, or for all areas with -1. With
		/// IndexCacheLevel above 0 the full list is cached per parent under
		/// "&lt;CacheName&gt;_pbArea_IDList_ParentID_&lt;ParentID&gt;", and FirstResult and
		/// MaxResults are ignored, so callers slice the page themselves. Otherwise the query is
		/// paged directly.
		/// </summary>
		private IList GetIDList(int ParentID, int FirstResult, int MaxResults)
		{
			IList tempArray;
			if (AppSetting.IndexCacheLevel > 0)
			{
				//定义地区列表的键名
				string key = AppSetting.CacheName + "_pbArea_IDList_ParentID_" + ParentID;
				//查看缓存中是否存在相应数据
				if (Braletro.Common.Helper.Caching.Cache<IList>.Get(key) != null)
				{
					tempArray = Braletro.Common.Helper.Caching.Cache<IList>.Get(key);
				}
				else
				{
					DataSession.Open();
					IQuery Query = QueryBuild("SELECT pbArea.ID", true, ParentID, -1, -1);
					tempArray = Query.List();
					DataSession.Close();
					// The list is cached for AppSetting.CacheTimeOut seconds or until
					// CleanIndexCache removes the key.
					Braletro.Common.Helper.Caching.Cache<IList>.Insert(key, tempArray, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
				}
			}
			else
			{
				DataSession.Open();
				IQuery Query = QueryBuild("SELECT pbArea.ID", true, ParentID, FirstResult, MaxResults);
				tempArray = Query.List();
				DataSession.Close();
			}
			return tempArray;
		}
		/// <summary>
		/// Builds an HQL query over pbArea from the given select clause. A value of -1 for
		/// ParentID, FirstResult or MaxResults leaves that condition out, and NeedOrder adds
		/// ordering by Order and then AddTime; the COUNT(*) query passes false.
		/// </summary>
		private IQuery QueryBuild(string Select, bool NeedOrder, int ParentID, int FirstResult, int MaxResults)
		{
			//创建语名
			HQL query = new HQL();
			//语名
			query.Select = Select;
			query.From = "FROM Braletro.Public.Entity.pbArea as pbArea";

			#region "排序"
			if (NeedOrder)
			{
				query.OrderExpressionSet("pbArea.Order", true);
				query.OrderExpressionSet("pbArea.AddTime", false);
			}
			#endregion
			#region "从哪个地区列出"
			if (ParentID > -1)
				query.WhereExpressionSet("ParentID = :ParentID", "AND");
			#endregion
			//创建查询
			IQuery myquery = DataSession.CreateQuery(query.GetHQL());
			#region "从哪个地区列出"
			// The named parameter is bound only when the where clause above added it, so both
			// checks must stay alike.
			if (ParentID > -1)
				myquery.SetInt32("ParentID", ParentID);
			#endregion
			#region "查询的数量"
			if (FirstResult > -1)
				myquery.SetFirstResult(FirstResult);
			if (MaxResults > -1)
				myquery.SetMaxResults(MaxResults);
			#endregion

			return myquery;
		}
		#endregion

		#endregion

		#region "Add(增加地区)"
		/// <summary>
		/// 增加地区。
		/// </summary>
		/// <id>
		/// pb_Area_Insert__0001
		/// </id>
		public int Add(int ParentID, string Name, string Description, bool Visible)
		{
			if (ParentID < 0)
				throw new Braletro.Common.Exception.ParamsError("ParentID", "父级地区", 0, int.MaxValue);
			bool Illegal;
			#region 字符检查和分析
			// After SafeFilter, Name must be 1 to 60 characters and Description 0 to 4000; Illegal
			// reports input the filter rejects.
			Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1100000", false, true, out Illegal);
			if (Illegal)
				throw new Braletro.Common.Exception.ParamsError("Name", "地区名称", 1, 60, "1100000");
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 4000, "1100000", false, true, out Illegal);
			if (Illegal)
				throw new Braletro.Common.Exception.ParamsError("Description", "地区描述信息", 0, 4000, "1100000");
			#endregion

			// Names are unique within one parent only; the same name under another parent is
			// allowed.
			if (LoadData(ParentID, Name) != null)
				throw new Braletro.Common.Exception.Other("地区名已存在,同一父级地区下,地区名不可以重复!");

			int Order = 0;
			DataSession.Open();
			ICriteria bcriteria = DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbArea));
			// Sorting by Order descending and taking one row reads the highest Order across all
			// regions, not just this parent. With a highest Order of 7 the new region gets 8; an
			// empty table gives 1.
			bcriteria.AddOrder(new NHibernate.Criterion.Order("Order", false));
			bcriteria.SetMaxResults(1);
			IList tempArray = bcriteria.List();
			if (tempArray.Count > 0)
			{
				Order = ((Braletro.Public.Entity.pbArea)tempArray[0]).Order;
			}
			Braletro.Public.Entity.pbArea data;
			try
			{
				data = new Braletro.Public.Entity.pbArea();
				data.ParentID = ParentID;
				data.Name = Name;
				data.Description = Description;
				data.Visible = Visible;

				data.Order = Order + 1;
				data.ViewCount = 0;
				data.AddTime = DateTime.Now;
				data.UpdateTime = DateTime.Now;
			}
			catch (System.Exception e)
			{
				#region 创建时例外处理
				throw new Braletro.Common.Exception.CreateEntity(e);
				#endregion
			}

			return Add(data).ID;
		}

		/// <summary>
		/// 增加地区。
		/// </summary>
		/// <id>
		/// pb_Area_Insert__0002
		/// </id>
		public Braletro.Public.Entity.pbArea Add(Braletro.Public.Entity.pbArea AreaData)
		{
			try
			{
				DataSession.Open();
				//数据库操作......................
				DataSession.Save(AreaData);
				//确认执行.
				DataSession.Flush();
			}
			catch (System.Exception e)
			{
				#region 增加例外处理
				throw new Braletro.Common.Exception.InsertData(e);
				#endregion
			}
			finally
			{
				DataSession.Close();
			}

			#region "清空索引缓存"
			// Reached only after a successful save, because a failure throws before this point.
			CleanIndexCache(AreaData);
			#endregion
			return AreaData;
		}
		#endregion

		#region "Update（更新地区）"
		/// <summary>
		/// 更新地区信息。
		/// </summary>
		/// <id>
		/// pb_Area_Update__0001
		/// </id>
		public void Update(Braletro.Public.Entity.pbArea AreaData)
		{
			object OldParentID = null;
			try
			{
				DataSession.Open();
				// The stored parent is read before the write, so that a region moved to another
				// parent also leaves its old parent's cached list.
				OldParentID = DataSession.CreateSQLQuery("SELECT " + Nht.GetColumnName(typeof(Braletro.Public.Entity.pbArea), "ParentID") + " FROM " + Nht.GetTableName(typeof(Braletro.Public.Entity.pbArea)) + " WHERE " + Nht.GetPKColumnName(typeof(Braletro.Public.Entity.pbArea)) + " = :ID").SetInt32("ID", AreaData.ID).UniqueResult();
				//数据库操作......................
				DataSession.Update(AreaData);
				//确认执行.
				DataSession.Flush();
			}
			catch (System.Exception e)
			{
				#region 更改数据时例外处理
				throw new Braletro.Common.Exception.UpdateData(e);
				#endregion
			}
			finally
			{
				DataSession.Close();
			}

			#region 操作缓存
			Braletro.Public.Cache.pbArea.Update(AreaData);
			#region "清空索引缓存"
			CleanIndexCache(AreaData);
			Braletro.Common.Helper.Caching.Cache<IList>.Delete(AppSetting.CacheName + "_pbArea_IDList_ParentID_" + OldParentID);
			#endregion
			#endregion
		}
		#endregion

		#region "Delete(删除地区)"
		/// <summary>
		/// 删除一条地区纪录，和其相关连的索引等有关记录。
		/// </summary>
		/// <id>
		/// pb_Area_Delete__0001
		/// </id>
		/// <param name="AreaData">需要删除的记录。</param>
		public void Delete(Braletro.Public.Entity.pbArea AreaData)
		{
			#region 删除地区
			try
			{
				DataSession.Open();
				//数据库操作......................
				DataSession.Delete(AreaData);
				//确认执行.
				DataSession.Flush();
			}
			catch (System.Exception e)
			{
				#region 删除数据时例外处理
				throw new Braletro.Common.Exception.DeleteData(e);
				#endregion
			}
			finally
			{
				DataSession.Close();
			}
			#endregion

			#region "清除缓存"
			// The record is dropped from the cache by its ID, then the parent's ID list is cleared
			// so it no longer holds the deleted region.
			Braletro.Public.Cache.pbArea.Delete(AreaData.ID);
			#region "清空索引缓存"
			CleanIndexCache(AreaData);
			#endregion
			#endregion
		}
		#endregion
		#region "CleanIndexCache(清空索引缓存)"
		/// <summary>
		/// 清空索引缓存。
		/// </summary>
		/// <id>
		/// pb_Area_Unknown__0001
		/// </id>
		/// <param name="AreaData">发生变化的地区记录。</param>
		public void CleanIndexCache(Braletro.Public.Entity.pbArea AreaData)
		{
			//地区列表
			Braletro.Common.Helper.Caching.Cache<IList>.Delete(AppSetting.CacheName + "_pbArea_IDList_ParentID_-1");
			// Clears the list of all regions (key ParentID -1) and the list of the record's
			// parent. A region under parent 3 clears "_ParentID_-1" and "_ParentID_3".
			Braletro.Common.Helper.Caching.Cache<IList>.Delete(AppSetting.CacheName + "_pbArea_IDList_ParentID_" + AreaData.ParentID);
		}
		#endregion
	}
}
