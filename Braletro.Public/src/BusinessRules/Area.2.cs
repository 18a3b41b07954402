/*
 * Reads, counts, pages, adds, updates and deletes area records, placing a two-level cache in front
 * of the NHibernate session. Single areas are cached as entities through Cache.pbArea. Ordered ID
 * lists per parent are cached under string keys when AppSetting.IndexCacheLevel is above zero.
 * LoadDataSet pages through an ID list, fetches every uncached entity in one batch query, and then
 * builds each row through LoadData. Every write ends by deleting the ID lists that it may have
 * changed, so that the next read rebuilds them from the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using NHibernate;
using NHibernate.Expression;
using NHibernate.Dialect;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.BusinessRules;
using Braletro.Common.DataAccess;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Public.Entity;
using Braletro.Public.Config;
using ruiaovalue=Braletro.Public.Config.Value;
using ruiaoex=Braletro.Common.Exception;
using Caltenix.Web;
using Caltenix.DataType;
using Caltenix.Utility;
using Caltenix.Security;

namespace Braletro.Public.BusinessRules
{
	#region 地区信息
	/// <summary>
	/// 地区信息
	/// </summary>
	public class Area : BaseClass
	{
		#region 方法 Method

		#region 加载数据 LoadData

        #region 按 ID 加载数据 LoadData(ID)
		/// <summary>
		/// 按 ID 查询指定记录
		/// </summary>
		public pbArea LoadData(int AreaID)
		{
			// IDs below 1 are rejected before either the cache or the database is touched.
			if(AreaID < 1) return null;
			pbArea item = Cache.pbArea.Load(AreaID);						//提取缓存对象
			if (item !=null) return item;							//判断对象是否为空
			//缓冲中不存在改对象，则从数据库中查询
			DataSession.Open();
			Object itemObject = DataSession.Load(typeof(pbArea),AreaID);
			item = itemObject as pbArea;
			DataSession.Close();

			// After a database load, the entity's ID must equal the requested one, or null is
			// returned and nothing is cached.
			if (item.ID!=AreaID)return null;							//判断主键是否正确

			Cache.pbArea.Insert(item);										//加入缓冲
			return item;
		}
		#endregion
		
		#region 按 父级ID和名称 加载数据 LoadData(ParentID,Name)
		/// <summary>
		/// 按 父级ID和名称 查询指定记录
		/// </summary>
		public pbArea LoadData(int ParentID, string Name)
		{
			// Unlike LoadData(ID), a parent of 0 is accepted here, so top-level areas can be
			// looked up. A null or empty name returns null.
			if(ParentID < 0) return null;
			if(string.IsNullOrEmpty(Name)) return null;
			pbArea item = Cache.pbArea.Load(ParentID,Name);						//提取缓存对象
			if (item !=null) return item;							//判断对象是否为空
			//缓冲中不存在改对象，则从数据库中查询
			DataSession.Open();
			// On a cache miss, the query matches parent and exact name and takes at most one row.
			ICriteria criteria = DataSession.CreateCriteria(typeof(pbArea));
			criteria.Add(new EqExpression("ParentID",ParentID));
			criteria.Add(new EqExpression("Name",Name));
			criteria.SetMaxResults(1);
			IList list = criteria.List();
			DataSession.Close();
			// When no row matches, item still holds the null from the cache lookup, and that null
			// is returned.
			if(list.Count>0)
			{
				item = (pbArea)list[0];
				Cache.pbArea.Insert(item);	//加入缓冲
			}
			return item;
		}
		#endregion
				
		#region 查询记录数 RecordCount(ParentID)
		/// <summary>
		/// 查询记录数.
		/// </summary>
		/// <returns>记录数 int.</returns>
		public int RecordCount(int ParentID)
		{
			// With the index cache on, the count is the length of the cached full ID list for this
			// parent, so no COUNT query runs. ParentID -1 counts every area.
			if (AppSetting.IndexCacheLevel>0)
			{
				IList list = GetIDList(ParentID,-1,-1);
				return list.Count;
			}
			else
			{
				DataSession.Open();
				
				// The COUNT(*) goes through the same parent filter as the other queries, without
				// ordering or paging, and the single scalar is read from the first enumerator
				// position.
				IQuery query = QueryBuild("SELECT COUNT(*)",false,ParentID,-1,-1);

				System.Collections.IEnumerator enumerator = query.Enumerable().GetEnumerator();
				enumerator.MoveNext();
				int count = (int)enumerator.Current;
				DataSession.Close();
				return count;
			}
		}
		#endregion

		#region 查询数据,并返回DataSet LoadDataSet(QueryParams)
		/// <summary>
		/// 查询数据,并返回DataSet
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet LoadDataSet(int ParentID, int FirstResult, int MaxResults)
		{
			IList list;
			if(AppSetting.CacheLevel>0)//using cache
			{
				DataSession.Open();
				// With the index cache on, GetIDList ignores paging and returns every ID for the
				// parent; otherwise the database has already cut the list to the requested page.
				IList IDlist = GetIDList(ParentID,FirstResult, MaxResults);
				ArrayList goids = new ArrayList();
				ArrayList badids = new ArrayList();

				// Negative paging arguments mean "from the start" and "no limit" in the loops
				// below.
				if(FirstResult<0) FirstResult = 0;
				if(MaxResults<0) MaxResults = Int32.MaxValue;
				if(AppSetting.IndexCacheLevel>0)
				{
					// The full list is windowed here. For example, with 25 IDs, FirstResult 20 and
					// MaxResults 10, i runs 20 to 24 and yields 5 IDs.
					for(int i =FirstResult;i<IDlist.Count && i-FirstResult<MaxResults;i++)
					{
						pbArea item = Cache.pbArea.Load((int)IDlist[i]);
						goids.Add(IDlist[i]);
						if(item==null)
						{
							badids.Add(IDlist[i]);
						}
					}
				}
				else
				{
					// The list is already one page, so i is offset by FirstResult. For example,
					// with FirstResult 20 and 10 returned IDs, i runs 20 to 29 and reads positions
					// 0 to 9.
					for(int i =FirstResult;i<FirstResult+IDlist.Count && i-FirstResult<MaxResults;i++)
					{
						pbArea item = Cache.pbArea.Load((int)IDlist[i-FirstResult]);
						goids.Add(IDlist[i-FirstResult]);
						if(item==null)
						{
							badids.Add(IDlist[i-FirstResult]);
						}
					}
				}

				// IDs missing from the entity cache are fetched in one query that ORs an equality
				// per ID, then cached, so the loop below does not query them one at a time.
				if(badids.Count>0)
				{
					ICriteria c = DataSession.CreateCriteria(typeof(pbArea));
					Disjunction dj = new Disjunction();
					for(int i=0;i<badids.Count;i++)
					{
						dj.Add(Expression.Eq("ID",badids[i]));
					}
					c.Add(dj);
					IList cacheList = c.List();
					for(int i=0;i<cacheList.Count;i++)
					{
						pbArea item = (pbArea)cacheList[i];
						Cache.pbArea.Insert(item);
					}
				}
				// goids keeps the page order. LoadData reads each ID from the cache and loads any
				// row that the batch did not cache on its own.
				list = new ArrayList();
				for(int i =0;i<goids.Count;i++)
				{
					pbArea item = LoadData((int)goids[i]);
					list.Add(item);
				}
				DataSession.Close();
			}
			else//not use cache
			{
				DataSession.Open();
				IQuery build = QueryBuild(string.Empty,true,ParentID,FirstResult, MaxResults);
				list = build.List();
				DataSession.Close();
			}
			// Both the cached and the uncached path pass an entity list to
			// NhibernateTools.ConvertDataSet.
			return NhibernateTools.ConvertDataSet(list,typeof(pbArea));
		}
		#endregion

		/// <summary>
		/// 获取ID列表
		/// </summary>
		/// <param name="FirstResult"></param>
		/// <param name="MaxResults"></param>
		private IList GetIDList(int ParentID,int FirstResult, int MaxResults)
		{
			IList list;
			if (AppSetting.IndexCacheLevel>0)
			{
				// ParentID -1 yields the "_-1" key, which holds the list of all areas and is the
				// key CleanIndexCache deletes alongside the parent's key.
				string key = AppSetting.CacheName+"_pbArea_IDList_ParentID_"+ParentID;//Cache键
				if(Cache<IList>.Get(key)!=null)
				{
					list = Cache<IList>.Get(key);
				}
				else
				{
					DataSession.Open();
				
					IQuery build = QueryBuild("SELECT pbArea.ID",true,ParentID,-1,-1);
					list = build.List();
				
					DataSession.Close();
					// The full ordered list expires after AppSetting.CacheTimeOut seconds, and
					// writes delete it earlier.
					Cache<IList>.Insert(key,list,TimeSpan.FromSeconds(AppSetting.CacheTimeOut),CacheItemPriority.AboveNormal);
				}
			}
			else
			{
				DataSession.Open();
				
				IQuery build = QueryBuild("SELECT pbArea.ID",true,ParentID,FirstResult, MaxResults);
				list = build.List();
				
				DataSession.Close();
			}
			return list;
		}

		/// <summary>
		/// 生成HQL并生成查询
		/// </summary>
		/// <returns></returns>
		private IQuery QueryBuild(string Select,bool NeedOrder,int ParentID, int FirstResult, int MaxResults)
		{
			// An empty Select returns whole entities, and NeedOrder sorts by Order and then
			// AddTime.
			HQL hql = new HQL();
			hql.Select = Select;
			hql.From = "FROM Braletro.Public.Entity.pbArea as pbArea";
			if(NeedOrder)
			{
				hql.OrderExpressionSet("pbArea.Order",true);
				hql.OrderExpressionSet("pbArea.AddTime",false);
			}
			// A ParentID of -1 or lower adds no filter. The parameter is bound only when the
			// clause was added, which keeps the two in step.
			if(ParentID>-1)
			{
				hql.WhereExpressionSet("ParentID = :ParentID","AND");
			}
			IQuery query = DataSession.CreateQuery(hql.GetHQL());
			if(ParentID>-1)
			{
				query.SetInt32("ParentID", ParentID);
			}
			// A negative FirstResult or MaxResults leaves that paging limit unset.
			if(FirstResult>-1)
			{
				query.SetFirstResult(FirstResult);
			}
			if(MaxResults>-1)
			{
				query.SetMaxResults(MaxResults);
			}
			
			return query;
		}
		#endregion

		#region 添加记录 Add(ParentID,Name,Description,Visible)
		/// <summary>
		/// 添加记录.
		/// </summary>
		/// <returns>记录编号 int.</returns>
		public int Add(int ParentID,
			string Name,
			string Description,
			bool Visible)
		{
			// The name is filtered and must be 1 to 60 characters long; the description may be up
			// to 4000. An over-length value throws instead of being cut.
			if(ParentID < 0) throw new ruiaoex.ParamsError("ParentID","父级地区",0,Int32.MaxValue);
			bool NameOverLen;
			Name = TextCheck.SafeFilter(Name,String.Empty,1,60,"1100000",false,true,out NameOverLen);
			if(NameOverLen) throw new ruiaoex.ParamsError("Name","地区名称",1,60,"1100000");
			bool DescriptionOverLen;
			Description = TextCheck.SafeFilter(Description,String.Empty,0,4000,"1100000",false,true,out DescriptionOverLen);
			if(DescriptionOverLen) throw new ruiaoex.ParamsError("Description","地区描述信息",0,4000,"1100000");

			// The duplicate check goes through LoadData(ParentID, Name), so a cached area with the
			// same name under the same parent also counts.
			if(LoadData(ParentID, Name)!=null) throw new ruiaoex.Other("地区名已存在,同一父级地区下,地区名不可以重复!");

			int Order = 0;

			//得到最大Order
			DataSession.Open();
			ICriteria c = DataSession.CreateCriteria(typeof(pbArea));
			// Sorting by Order descending and taking one row gives the current maximum. For
			// example, a maximum of 7 gives the new area 8, and an empty table gives 1.
			c.AddOrder(new Order("Order",false));
			c.SetMaxResults(1);
			IList list = c.List();
			if(list.Count>0)
			{
				Order = ((pbArea)list[0]).Order;
			}

			pbArea item;
			try
			{
				item = new pbArea();
				item.ParentID = ParentID;item.Name = Name;item.Description = Description;item.Visible = Visible;
				item.Order = Order+1;
				item.ViewCount = 0;item.AddTime = DateTime.Now;item.UpdateTime = DateTime.Now;
			}
			catch(Exception ex)//捕捉构建实体时的异常
			{
				throw new ruiaoex.CreateEntity(ex);
			}
			// The overload saves the entity and returns it with its assigned ID.
			return Add(item).ID;
		}

		/// <summary>
		/// 添加记录
		/// </summary>
		/// <returns>pbArea</returns>
		public pbArea Add(pbArea AreaData)
		{
			try
			{
				// 初始化Session
				DataSession.Open();
				DataSession.Save(AreaData);
				DataSession.Flush();
			}
			catch(Exception ex)//捕捉插入数据时的异常
			{
				throw new ruiaoex.InsertData(ex);
			}
			finally
			{
				DataSession.Close();
			}

			// Deleting the all-areas list and this parent's list forces them to be rebuilt with
			// the new ID.
			CleanIndexCache(AreaData);
			return AreaData;
		}
		#endregion

		#region 更新记录 Update(AreaData)
		/// <summary>
		/// 更新记录.
		/// </summary>
		public void Update(pbArea AreaData)
		{
			object OldParentID = null;
			try
			{
				// 初始化Session
				DataSession.Open();
				// 先读出原父级地区, 地区移到别的父级下时也清空原父级的索引
				OldParentID = DataSession.CreateSQLQuery("SELECT " + Nht.GetColumnName(typeof(pbArea), "ParentID") + " FROM " + Nht.GetTableName(typeof(pbArea)) + " WHERE " + Nht.GetPKColumnName(typeof(pbArea)) + " = :ID").SetInt32("ID", AreaData.ID).UniqueResult();
				DataSession.Update(AreaData);
				DataSession.Flush();
			}
			catch(Exception ex)//捕捉更新数据时的异常
			{
				throw new ruiaoex.UpdateData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			
			// The cached entity is replaced only after the flush succeeds; a failure throws before
			// the cache is touched.
			Cache.pbArea.Update(AreaData);

			CleanIndexCache(AreaData);
			// Clears the old parent's list; CleanIndexCache above cleared the new parent's list
			// and the all-areas list.
			Cache<IList>.Delete(AppSetting.CacheName + "_pbArea_IDList_ParentID_" + OldParentID);
		}
		#endregion

		#region 删除记录 Delete(AreaData)
		/// <summary>
		/// 删除记录.
		/// </summary>
		public void Delete(pbArea AreaData)
		{
			try
			{
				// 初始化Session
				DataSession.Open();
				DataSession.Delete(AreaData);
				DataSession.Flush();
			}
			catch(Exception ex)//捕捉删除数据时的异常
			{
				throw new ruiaoex.DeleteData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			
			// The entity and the lists that contained it are removed from the cache only after the
			// database delete succeeds.
			Cache.pbArea.Delete(AreaData.ID);

			CleanIndexCache(AreaData);
		}
		#endregion

		#region 清空索引缓存,为随后的写操作作准备 CleanIndexCache(AreaData)
		/// <summary>
		/// 清空索引缓存,为随后的写操作作准备
		/// </summary>
		public void CleanIndexCache(pbArea AreaData)
		{
			Cache<IList>.Delete(AppSetting.CacheName+"_pbArea_IDList_ParentID_-1"	);//Cache键
			Cache<IList>.Delete(AppSetting.CacheName+"_pbArea_IDList_ParentID_"+AreaData.ParentID);//Cache键
		}
		#endregion
		#endregion
	}
	#endregion
}
