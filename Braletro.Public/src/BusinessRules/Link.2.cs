/*
 * Loads, lists, adds, updates and deletes link records through an NHibernate session, backed by a
 * cache of single links and an optional cache of ordered ID lists per category. List reads go
 * through GetIDList and QueryBuild, which share the SortOrder and SortAsc fields that OrderBuild
 * fills from the category when they are empty. Each write opens and closes DataSession around the
 * save, update or delete and then calls CleanIndexCache, so the next list read rebuilds the ID
 * lists for the link's category and for all categories. Updates also refresh the single-link cache
 * entry, and deletes drop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Expression;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// 链接管理
	/// </summary>
	public class Link : BaseClass
	{
		//加载单个链接数据
		public pbLink LoadData(int LinkID)
		{
			//查询合法性验证
			if(LinkID<1) return null;
			//从缓存中读取数据
			pbLink entity=Cache.pbLink.Load(LinkID);
			// A cache hit returns at once, without opening the session.
			if(entity!=null)
			{
				return entity;
			}	
			//从数据库读取数据
			DataSession.Open();
			try
			{
				// The finally block closes the session even when Load throws.
				object obj=DataSession.Load(typeof(pbLink),LinkID);
				entity=obj as pbLink;
			}
			finally
			{
				DataSession.Close();
			}
			// Only an entity whose ID matches the requested one is cached and returned.
			if (entity.ID!=LinkID) return null;
			//写入缓存
			Cache.pbLink.Insert(entity);
			return entity;
		}
		//加载数据集
		public DataSet LoadDataSet(int CategoryID)
		{
			// Passing -1 for both paging values returns every link in the category.
			return LoadDataSet(CategoryID,-1,-1);
		}
		//返回记录数
		public int RecordCount(int CategoryID)
		{
			// With the index cache on, the count is the length of the cached full ID list. It
			// stays as it is until the entry expires or CleanIndexCache drops it.
			if(AppSetting.IndexCacheLevel>0)
			{
				IList entityList=GetIDList(CategoryID,-1,-1);
				return entityList.Count;
			}
			DataSession.Open();
			// The count query is unordered. A CategoryID of -1 counts links in all categories.
			IQuery query=QueryBuild("SELECT COUNT(*)",false,CategoryID,-1,-1);
			IEnumerator enumer=query.Enumerable().GetEnumerator();
			enumer.MoveNext();
			int result=(int)enumer.Current;
			DataSession.Close();
			return result;
		}
		//加载数据集
		public DataSet LoadDataSet(int CategoryID,int FirstResult,int MaxResults)
		{
			IList list;
			// Above level 1, the page is assembled from cached entities by ID. Otherwise one query
			// returns the ordered, paged entities directly.
			if(AppSetting.CacheLevel>1)
			{
				DataSession.Open();
				//首先得到IndexCache，看看记录是否已经被缓存（IndexCache在控件进行List索引后写入）
				IList indexList=GetIDList(CategoryID,FirstResult,MaxResults);
                //用来查找没有被缓存在Cache中的记录ID
				ArrayList nonCacheIDList=new ArrayList();
				pbLink entity;
				ArrayList IDList=new ArrayList();
				// -1 is normalised so that the page starts at 0 and has no size limit.
				if(FirstResult<0) FirstResult=0;
				if(MaxResults<0) MaxResults=int.MaxValue;
				// A list longer than the page can only be the full cached category list, so
				// positions are read from FirstResult on. Example: 50 IDs, FirstResult 20,
				// MaxResults 10 reads positions 20 to 29. Otherwise the list is treated as already
				// paged by the query, so index i-FirstResult maps page positions 20 to 29 onto
				// list entries 0 to 9.
				if(indexList.Count>MaxResults)
				{
					for(int i=FirstResult;i<indexList.Count && i<(FirstResult+MaxResults);i++)
					{
						// The cache is probed only to collect the IDs that are missing from it.
						entity=Cache.pbLink.Load((int)indexList[i]);
						IDList.Add(indexList[i]);
						if(entity==null) nonCacheIDList.Add(indexList[i]);
					}
				}
				else
				{
					for(int i=FirstResult;i<(FirstResult+indexList.Count) && i<(FirstResult+MaxResults);i++)
					{
						entity=Cache.pbLink.Load((int)indexList[i-FirstResult]);
						IDList.Add(indexList[i-FirstResult]);
						if(entity==null) nonCacheIDList.Add(indexList[i-FirstResult]);
					}
				}
				// All misses are fetched in one criteria query that ORs an ID equality for each.
				// They are then cached so the LoadData calls below find them.
				if(nonCacheIDList.Count>0)
				{
					ICriteria ic=DataSession.CreateCriteria(typeof(pbLink));
					Disjunction dis=new Disjunction();
					for (int i=0;i<nonCacheIDList.Count;i++)
						dis.Add(Expression.Eq("ID",nonCacheIDList[i]));
					ic.Add(dis);
					list=ic.List();
					for(int i=0;i<list.Count;i++)
					{	
						entity=(pbLink)list[i];
						Cache.pbLink.Insert(entity);
					}
				}
				// Results are rebuilt in IDList order, which keeps the sort order of the ID list
				// rather than the order of the criteria query.
				list=new ArrayList();
				for(int i=0;i<IDList.Count;i++)
				{
					entity=LoadData((int)IDList[i]);
					list.Add(entity);
				}
				DataSession.Close();
			}
			else
			{
				DataSession.Open();
				// An empty select makes the query return whole pbLink entities, ordered and paged
				// in the database.
				IQuery query=QueryBuild(string.Empty,true,CategoryID,FirstResult,MaxResults);
				list=query.List();
				DataSession.Close();
			}
			return NhibernateTools.ConvertDataSet(list,typeof(pbLink));
		}
		//生成IndexCache
		private IList GetIDList(int CategoryID,int FirstResult,int MaxResults)
		{
			IList list;
			if(AppSetting.IndexCacheLevel>0)
			{
				// There is one key per category. CategoryID -1 yields the all-links key that
				// CleanIndexCache also removes.
				string key=AppSetting.CacheName+"_"+"pbLink"+"_IDList_CategoryID_"+CategoryID;
				if(Cache<IList>.Get(key)!=null)
				{
					list=Cache<IList>.Get(key);
				}
				else
				{
					// The full ordered ID list is cached without paging, with the configured
					// timeout and BelowNormal priority. Callers page it themselves.
					IQuery query=QueryBuild("SELECT pbLink.ID",true,CategoryID,-1,-1);
					list=query.List();
					Cache<IList>.Insert(key,list,TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.BelowNormal);
				}
			}
			else
			{
				// Without the index cache, the query pages the IDs itself.
				IQuery query=QueryBuild("SELECT pbLink.ID",true,CategoryID,FirstResult,MaxResults);
				list=query.List();
			}
			return list;
		}
		//构造查询器
		IQuery QueryBuild(string Select,bool NeedOrder,int CategoryID,int FirstResult,int MaxResults)
		{
			// OrderBuild must run first so that SortOrder is set before the order clauses are
			// built.
			OrderBuild(CategoryID);
			HQL hql=new HQL();
			hql.Select=Select;
			hql.From="FROM Braletro.Public.Entity.pbLink as pbLink";
			if(NeedOrder)
			{
				// Ordering is the chosen field, then Order ascending, then AddTime descending
				// unless AddTime is already the primary field. Example: SortOrder "Rating" with
				// SortAsc false gives Rating desc, Order asc, AddTime desc.
				if(!string.IsNullOrEmpty(SortOrder)) hql.OrderExpressionSet("pbLink."+SortOrder,SortAsc);
				hql.OrderExpressionSet("pbLink.Order",true);
				if(SortOrder!="AddTime") hql.OrderExpressionSet("pbLink.AddTime",false);
			}
            // Any CategoryID of 0 or more adds the filter. -1 spans all categories.
            if (CategoryID>-1) hql.WhereExpressionSet("CategoryID = :CategoryID","AND");
            
            IQuery query =DataSession.CreateQuery(hql.GetHQL());
            if(CategoryID>-1) query.SetInt32("CategoryID",CategoryID);
			// -1 leaves the offset or limit unset.
			if(FirstResult>-1) query.SetFirstResult(FirstResult);
			if(MaxResults>-1) query.SetMaxResults(MaxResults);
			return query;
		}
		//排序依据
		public bool SortAsc;
		/// <summary>
		/// SortOrder is appended to "pbLink." in the HQL, so it must name a pbLink property.
		/// </summary>
		public string SortOrder;
		/// <summary>
		/// OrderBuild fills the fields only when SortOrder is empty. Once set, the value stays on
		/// this instance for later calls, including calls for other categories.
		/// </summary>
		void OrderBuild(int CategoryID)
		{
			if(string.IsNullOrEmpty( SortOrder))
			{
				if (CategoryID>0)
				{
					LinkCategory lc=new LinkCategory();
					pbLinkCategory lce=lc.LoadData(CategoryID);
					if(lce!=null)
					{
						this.SortOrder=lce.SortOrder;
						this.SortAsc=lce.SortAsc;
					}
				}
				// Rating is the fallback when neither the caller nor the category gives a sort
				// field.
				if(string.IsNullOrEmpty(this.SortOrder)) this.SortOrder="Rating";
			}
		}
		//添加链接
		// CategoryID 所属分类ID
		// Rating 链接评级
		// Visible 是否显示该链接
		// Name 链接名称
		// Url 链接地址
		// Icon 链接图标
		// Image 链接图片
		// Target 目标窗体
		// Description 链接描述
		// Rel XNF社会关系
		// RssUrl RSS地址
		// Notes 备注信息
		public int Add(int CategoryID, short Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
		{
		
			//验证CategoryID的合法性
			if (CategoryID<1 || CategoryID>int.MaxValue)
			{
				throw new Common.Exception.ParamsError("CategoryID","所属分类ID",1,int.MaxValue);
			}
			//验证Rating的合法性
			if (Rating<-32768 || Rating>32767)
			{
				throw new Common.Exception.ParamsError("Rating","链接评级",-32768,32767);
			}
			bool IsBeyond;
			// Each text field goes through SafeFilter with its minimum length, maximum length and
			// flag string. If IsBeyond comes back set, a ParamsError with the same limits is
			// thrown. Name and Url require at least one character.
			Name=TextCheck.SafeFilter(Name,string.Empty,1,120,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Name","链接名称",1,120,"1111100");
			}
			Url=TextCheck.SafeFilter(Url,string.Empty,1,255,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Url","链接地址",1,255,"1111100");
			}
			Icon=TextCheck.SafeFilter(Icon,string.Empty,0,60,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Icon","链接图标",0,60,"1111100");
			}
			Image=TextCheck.SafeFilter(Image,string.Empty,0,255,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Image","链接图片",0,255,"1111100");
			}
			Target=TextCheck.SafeFilter(Target,string.Empty,0,20,"1111110",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Target","目标窗体",0,20,"1111110");
			}
			Description=TextCheck.SafeFilter(Description,string.Empty,0,255,"1111000",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Description","链接描述",0,255,"1111000");
			}
			Rel=TextCheck.SafeFilter(Rel,string.Empty,0,255,"1111110",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Rel","XNF社会关系",0,255,"1111110");
			}
			RssUrl=TextCheck.SafeFilter(RssUrl,string.Empty,0,255,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("RssUrl","RSS地址",0,255,"1111100");
			}
			Notes=TextCheck.SafeFilter(Notes,string.Empty,0,4000,"1100000",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Notes","备注信息",0,4000,"1100000");
			}
			pbLink entity;
			int Order=0;
			
			// The new Order is the highest Order across all links plus one, since the criteria has
			// no category filter. An empty table gives 1.
			DataSession.Open();
			try
			{
				ICriteria ic=DataSession.CreateCriteria(typeof(pbLink));
				ic.AddOrder(new NHibernate.Expression.Order("Order",false));
				ic.SetMaxResults(1);
				IList Li=ic.List();
				if (Li.Count>0)
				{
					Order=((pbLink)Li[0]).Order;
				}
			}
			finally
			{
				DataSession.Close();
			}
				
			try
			{
				entity=new pbLink();
				entity.CategoryID=CategoryID;
				entity.Rating=Rating;
				entity.Order=Order+1;
				entity.Visible=Visible;
				entity.Name=Name;
				entity.Url=Url;
				entity.Icon=Icon;
				entity.Image=Image;
				entity.Target=Target;
				entity.Description=Description;
				entity.Rel=Rel;
				entity.RssUrl=RssUrl;
				entity.Notes=Notes;
				entity.AddTime=DateTime.Now;
				entity.UpdateTime=DateTime.Now;
			}
			catch(Exception Exp)
			{
				throw new Common.Exception.CreateEntity(Exp);
			}
            
			// Add(pbLink) saves the entity, flushes it and clears the index caches, then the ID of
			// the entity is returned.
			return Add(entity).ID;
		}
		//修改链接
		// LinkID 链接ID
		// CategoryID 所属分类ID
		// Rating 链接评级
		// Visible 是否显示该链接
		// Name 链接名称
		// Url 链接地址
		// Icon 链接图标
		// Image 链接图片
		// Target 目标窗体
		// Description 链接描述
		// Rel XNF社会关系
		// RssUrl RSS地址
		// Notes 备注信息
		public void Update(int LinkID, int CategoryID, short Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
		{
		
			bool IsBeyond;
		
			// Loading goes through LoadData, so the entity may come from the cache. A missing link
			// throws before validation runs.
			pbLink entity=LoadData(LinkID);
			
			if(entity==null) throw new Exception("402数据不存在！");
			
			//验证所属分类ID
			if (CategoryID<1 || CategoryID>int.MaxValue)
			{
				throw new Common.Exception.ParamsError("CategoryID","所属分类ID",1,int.MaxValue);
			}
			//验证链接评级
			if (Rating<-32768 || Rating>32767)
			{
				throw new Common.Exception.ParamsError("Rating","链接评级",-32768,32767);
			}
			Name=TextCheck.SafeFilter(Name,string.Empty,1,120,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Name","链接名称",1,120,"1111100");
			}
			Url=TextCheck.SafeFilter(Url,string.Empty,1,255,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Url","链接地址",1,255,"1111100");
			}
			Icon=TextCheck.SafeFilter(Icon,string.Empty,0,60,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Icon","链接图标",0,60,"1111100");
			}
			Image=TextCheck.SafeFilter(Image,string.Empty,0,255,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Image","链接图片",0,255,"1111100");
			}
			Target=TextCheck.SafeFilter(Target,string.Empty,0,20,"1111110",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Target","目标窗体",0,20,"1111110");
			}
			Description=TextCheck.SafeFilter(Description,string.Empty,0,255,"1111000",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Description","链接描述",0,255,"1111000");
			}
			Rel=TextCheck.SafeFilter(Rel,string.Empty,0,255,"1111110",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Rel","XNF社会关系",0,255,"1111110");
			}
			RssUrl=TextCheck.SafeFilter(RssUrl,string.Empty,0,255,"1111100",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("RssUrl","RSS地址",0,255,"1111100");
			}
			Notes=TextCheck.SafeFilter(Notes,string.Empty,0,4000,"1100000",false,out IsBeyond);
			if(IsBeyond)
			{
				throw new Common.Exception.ParamsError("Notes","备注信息",0,4000,"1100000");
			}
			
			// Cleaning before CategoryID changes drops the list of the old category.
			// Update(entity) below clears the list of the new category.
			CleanIndexCache(entity);
			try
			{
				entity.CategoryID=CategoryID;
				entity.Rating=Rating;
				entity.Visible=Visible;
				entity.Name=Name;
				entity.Url=Url;
				entity.Icon=Icon;
				entity.Image=Image;
				entity.Target=Target;
				entity.Description=Description;
				entity.Rel=Rel;
				entity.RssUrl=RssUrl;
				entity.Notes=Notes;
				entity.UpdateTime=DateTime.Now;
			}
			catch(Exception Exp)
			{
				throw new Common.Exception.UpdateEntity(Exp);
			}
			// Update(pbLink) writes the change, then replaces the cached copy.
			Update(entity);
		}

		//删除链接分类时删除其下所有链接
		public void DeleteByLinkCategoryID(int LinkCategoryID)
		{
			// GetIDList with no paging returns every ID in the category, whether or not the index
			// cache is on.
			IList linkList=GetIDList(LinkCategoryID,-1,-1);
			int[] IDList=new int[linkList.Count];
			for(int i=0;i<linkList.Count;i++)
			{
				IDList[i]=(int)linkList[i];
			}
			Delete(IDList);
		}
		//删除链接
		public void Delete(params int[] LinkIDList)
		{
			try
			{			
				DataSession.Open();
				pbLink entity;
                for(int i=0;i<LinkIDList.Length;i++)
                {
					// A missing ID throws DataIsNull. Links earlier in the array have already been
					// deleted and flushed by then.
					entity=LoadData(LinkIDList[i]);
					if(entity==null) throw new Common.Exception.DataIsNull("链接");
					this.Delete(entity);
                }
			}
			catch(Exception Exp)
			{
				throw Exp;
			}
			finally
			{
				DataSession.Close();
			}
		}
		//以实体方式添加
		public pbLink Add(pbLink LinkEntity)
		{
			try
			{
				DataSession.Open();
				// Flush pushes the insert immediately. Failures surface wrapped in InsertData.
				DataSession.Save(LinkEntity);
				DataSession.Flush();
			}
			catch(Exception Exp)
			{
				throw new Common.Exception.InsertData(Exp);
			}
			finally
			{
				DataSession.Close();
			}
			// Index caches are cleared only after the save has succeeded.
			CleanIndexCache(LinkEntity);
			return LinkEntity;
		}
		//以实体方式更新
		public void Update(pbLink LinkEntity)
		{
			try
			{
				DataSession.Open();
				DataSession.Update(LinkEntity);
				DataSession.Flush();
			}
			catch(Exception Exp)
			{
				throw new Common.Exception.UpdateData(Exp);
			}
			finally
			{
				DataSession.Close();
			}
			CleanIndexCache(LinkEntity);
			// The single-link cache is refreshed only after the database update succeeds.
			Cache.pbLink.Update(LinkEntity);
		}
		//以实体方式删除
		public void Delete(pbLink LinkEntity)
		{
			try
			{
				DataSession.Open();
				DataSession.Delete(LinkEntity);
				DataSession.Flush();
			}
			catch(Exception Exp)
			{
				throw new Common.Exception.DeleteData(Exp);
			}
			finally
			{
				DataSession.Close();
			}
			CleanIndexCache(LinkEntity);
			// The link is also dropped from the single-link cache by its ID.
			Cache.pbLink.Delete(LinkEntity.ID);
		}

		/// <summary>
		/// Removes the all-categories ID list and the list for the entity's current CategoryID. For
		/// category 5, it removes the keys ending "_pbLink_IDList_CategoryID_5" and
		/// "_pbLink_IDList_CategoryID_-1", which match the keys GetIDList builds.
		/// </summary>
		internal static void CleanIndexCache(pbLink LinkEntity)
		{
			Cache<IList>.Delete(AppSetting.CacheName+"_pbLink_IDList_CategoryID_-1");
			Cache<IList>.Delete(AppSetting.CacheName+"_pbLink_IDList_CategoryID_"+LinkEntity.CategoryID);
		}
	}
}
