/*
 * Loads, pages, counts and edits link records through NHibernate, and keeps two caches: each link
 * entity by ID, and a full ordered ID list per category plus one list for all categories. Paged
 * reads get IDs through GetIDList, fetch all cache misses in one batch query, then assemble
 * entities in list order through LoadData. QueryBuild builds every query and first calls
 * OrderBuild, which may copy a category's sort settings into the public SortOrder and SortAsc
 * fields that later calls reuse. Every write clears the affected ID lists through CleanIndexCache,
 * and updates and deletes also refresh the entity cache.
 */
using System;
using System.Web;
using System.Data;
using NHibernate;
using NHibernate.Criterion;
using System.Collections;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;


namespace Braletro.Public.BusinessRules
{
	[SYS_DATACLASS("链接数据管理")]
	public class Link : BaseClass
	{
		#region Properties
	
		/// <summary>
		/// SortAsc and SortOrder are shared by all calls on the instance: once OrderBuild fills
		/// them from one category, later queries for other categories keep that order until the
		/// fields are reset.
		/// </summary>
		[SYS_DATAFIELD_OPTION("是否升序",new string[]{"true:升序","false:降序"})]
		public bool SortAsc;
	
		[SYS_DATAFIELD("排序字段",1,20)]
			[SYS_DATAFIELD_OPTION_ISINNER("排序字段","pbLink","Rating")]
		public string SortOrder;
		
		#endregion
		
		#region LoadData Selectors
		/// <summary>
		/// Returns null for IDs below 1 and serves from the entity cache when it can; otherwise it
		/// loads from the session, returns null when the loaded ID differs from the one requested,
		/// and caches only a matching entity.
		/// </summary>
		public pbLink LoadData(int LinkID)
		{
			if (LinkID<1) return null;
			
			pbLink entity =Cache.pbLink.Load(LinkID);
			if (entity!=null) return entity;
			
			DataSession.Open();
			try{
			object obj =DataSession.Load(typeof(pbLink),LinkID);
			entity=obj as pbLink;
			}finally{
			DataSession.Close();
			}

			if (entity.ID!=LinkID) return null;
			
			Cache.pbLink.Insert(entity);
			
			return entity;
		}
	
		public System.Data.DataSet LoadDataSet(int CategoryID)
		{
			// Passing -1 for both paging arguments means no offset and no limit, so the whole
			// category is returned.
			return LoadDataSet(  CategoryID,            -1,           -1     );
		}
		public int RecordCount(int CategoryID)
		{
			// With the index cache on, the count is the length of the cached full ID list for the
			// category, so no count query runs once that list is cached.
			if(  AppSetting.IndexCacheLevel > 0 )
			{
				IList IDList	=GetIDList(CategoryID,      -1,         -1       );
				return IDList.Count;
			}
			
			DataSession.Open();
			try{
			// NeedOrder is false because order does not matter for a count; the query yields a
			// single scalar, read as the first item of the enumerator.
			IQuery query  =QueryBuild("SELECT COUNT(*)"  ,false, CategoryID,      -1,        -1  );
            System.Collections.IEnumerator   I =query.Enumerable().GetEnumerator();
			I.MoveNext();
			return (System.Int32)I.Current;
			}finally{
			DataSession.Close();
			}
		}
		public System.Data.DataSet LoadDataSet(int CategoryID,int FirstResult,int MaxResults)
		{
			IList list;
			// Above cache level 1 the page is built from IDs, so entities come from the entity
			// cache and only missing ones hit the database; otherwise the page of entities is
			// queried directly.
			if(  AppSetting.CacheLevel > 1  )
			{
			DataSession.Open();
			IList IDList	=GetIDList(CategoryID , FirstResult ,  MaxResults);
			
			ArrayList IDS	=new ArrayList();
			ArrayList emptys=new ArrayList();
			if(FirstResult<0)FirstResult=0;if(MaxResults<0)MaxResults=int.MaxValue;//FirstResult及MaxResults的调整－因为此两值-1时，NHibnerate3不认为是全部
			// With the index cache on, or when the list is longer than the page size, it is the
			// full list, and the window is taken by
			// position: FirstResult 20, MaxResults 10 and 55 IDs read positions 20 to 29.
			// Otherwise positions are read from 0 and offset by FirstResult: a 10-ID list with
			// FirstResult 20 runs i from 20 to 29 and reads positions 0 to 9.
			if(AppSetting.IndexCacheLevel > 0 || IDList.Count>MaxResults)
			{
			for (int i = FirstResult ; i < IDList.Count && i<FirstResult+MaxResults; i++)
			{
				pbLink entity =Cache.pbLink.Load((int)IDList[i]);
				IDS.Add(IDList[i]);
				if (entity==null) emptys.Add(IDList[i]);
			}
			}
			else
			{
			for (int i = FirstResult ; i < FirstResult+IDList.Count && i<FirstResult+MaxResults; i++)
			{
				pbLink entity =Cache.pbLink.Load((int)IDList[i-FirstResult]);
				IDS.Add(IDList[i-FirstResult]);
				if (entity==null) emptys.Add(IDList[i-FirstResult]);
			}
			}
			
			// All cache misses are fetched in one query built as an OR of ID equalities and then
			// cached; the order of these results is not used.
			if (emptys.Count>0)
			{
			ICriteria criteria=DataSession.CreateCriteria(typeof(pbLink));

			Disjunction disjunction=new Disjunction();
			for (int i = 0; i < emptys.Count; i++)
			{
				disjunction.Add(Expression.Eq("ID",emptys[i]));
			}
			criteria.Add(disjunction);
			IList results=criteria.List();
			for (int i = 0; i < results.Count; i++)
			{
				pbLink entity = (pbLink)results[i];
				Cache.pbLink.Insert(entity);
			}
			}
			
			// Each ID is resolved through LoadData, so the returned list follows the sort order of
			// the ID list; any ID the batch query did not fill is loaded on its own there.
			list =new ArrayList();
			for (int i = 0; i < IDS.Count; i++)
			{
				pbLink entity	=LoadData((int)IDS[i]); 
				list.Add(entity);
			}

			DataSession.Close();
			}
			else
			{
			DataSession.Open();
			IQuery query  =QueryBuild("", true  , CategoryID ,FirstResult, MaxResults  );
			list =query.List();
			DataSession.Close();
			}
			return NhibernateTools.ConvertDataSet(list,typeof(pbLink));
		}
		/// <summary>
		/// With the index cache on, this always returns the full ordered ID list for the category,
		/// cached under a key built only from the category ID, so the paging arguments are ignored
		/// and callers slice the list themselves. With it off, paging goes into the query.
		/// CategoryID -1 gives the list for all categories.
		/// </summary>
		private IList GetIDList(int CategoryID,int FirstResult,int MaxResults)
		{
			IList list;
			if(  AppSetting.IndexCacheLevel > 0 )
			{
				string IndexCacheKey = AppSetting.CacheName + "_" + "pbLink_IDList" + "_" + "CategoryID" + "_" + CategoryID;
				
				if( Cache<IList>.Get(IndexCacheKey) != null)
					list= Cache<IList>.Get(IndexCacheKey);
				else
				{
				IQuery query  =QueryBuild("SELECT pbLink.ID"  , true, CategoryID,      -1,       -1  );
				list =query.List();
				// The entry cannot be evicted under memory pressure and expires after CacheTimeOut
				// seconds, unless CleanIndexCache deletes it first.
				Cache<IList>.Insert(IndexCacheKey, list, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
				}
			}
			else
			{
				IQuery query  =QueryBuild("SELECT pbLink.ID"  , true, CategoryID, FirstResult, MaxResults  );
				list =query.List();
			}
			return list;
		}
		/// <summary>
		/// An empty Select returns whole entities. Rows are ordered by SortOrder in the SortAsc
		/// direction, then by Order ascending, then by AddTime descending; the AddTime step is
		/// skipped when AddTime is already the first sort key. A CategoryID below 0 adds no filter,
		/// and -1 paging values leave the query unbounded.
		/// </summary>
		private IQuery QueryBuild(string Select,bool NeedOrder,int CategoryID ,int FirstResult, int MaxResults)
		{
			// This must run before the order clause is built, because it may fill SortOrder.
			OrderBuild( CategoryID    );
			
			HQL hql =new HQL();
			hql.Select=Select;
			hql.From="FROM "+typeof(pbLink).ToString()+" as pbLink";
		
			if (NeedOrder)
			{
				if (!string.IsNullOrEmpty(SortOrder))
					hql.OrderExpressionSet("pbLink."+SortOrder,SortAsc);
				hql.OrderExpressionSet("pbLink."+"Order",true);
				if (SortOrder != "AddTime")
					hql.OrderExpressionSet("pbLink."+"AddTime",false);
			}
			if(CategoryID>-1) hql.WhereExpressionSet("CategoryID = :CategoryID"  ,"AND");

			IQuery query=DataSession.CreateQuery(hql.GetHQL());
			
			if(CategoryID>-1)query.SetInt32("CategoryID",CategoryID);
			
		
			if (FirstResult>-1) query.SetFirstResult(FirstResult);
			if (MaxResults>-1) query.SetMaxResults(MaxResults);
			
			return query;
		}
		/// <summary>
		/// Acts only while SortOrder is empty. A positive CategoryID takes the category's saved
		/// sort field and direction when the category exists, and any remaining gap falls back to
		/// Rating, so SortOrder is never empty afterwards.
		/// </summary>
		private void OrderBuild(int CategoryID)
		{
			if (string.IsNullOrEmpty(SortOrder))
			{
				if (CategoryID>0)
				{
					LinkCategory objLinkCategory=new LinkCategory();
					pbLinkCategory LinkCategoryEntity=objLinkCategory.LoadData(CategoryID);
					if (LinkCategoryEntity!=null)
					{
						SortOrder=LinkCategoryEntity.SortOrder;
						SortAsc=LinkCategoryEntity.SortAsc;
					}
				}
				
				if (string.IsNullOrEmpty(SortOrder))
					SortOrder="Rating";
			}
		}
		#endregion
		#region Add/Update/Delete Selectors
		/// <summary>
		/// TextCheck.SafeFilter filters and length-checks each text argument and sets Reject when it
		/// rejects the value; the first rejection throws ParamsError with the same bounds and
		/// safe-level code.
		/// </summary>
		public int Add(int CategoryID, Int16 Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
		{
			bool Reject = false;
			if (CategoryID<1 ||  CategoryID>2147483647)	throw new ParamsError("CategoryID","所属分类ID",1,2147483647);
			if (Rating<-32768 ||  Rating>32767)	throw new ParamsError("Rating","链接评级",-32768,32767);
			Name = TextCheck.SafeFilter(Name,string.Empty,1,120,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Name","链接名称",1,120,"1111100");
			Url = TextCheck.SafeFilter(Url,string.Empty,1,255,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Url","链接地址",1,255,"1111100");
			Icon = TextCheck.SafeFilter(Icon,string.Empty,0,60,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Icon","链接图标",0,60,"1111100");
			Image = TextCheck.SafeFilter(Image,string.Empty,0,255,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Image","链接图片",0,255,"1111100");
			Target = TextCheck.SafeFilter(Target,string.Empty,0,20,"1111110",false, out Reject);
			if (Reject) throw new ParamsError("Target","目标窗体",0,20,"1111110");
			Description = TextCheck.SafeFilter(Description,string.Empty,0,255,"1111000",false, out Reject);
			if (Reject) throw new ParamsError("Description","链接描述",0,255,"1111000");
			Rel = TextCheck.SafeFilter(Rel,string.Empty,0,255,"1111110",false, out Reject);
			if (Reject) throw new ParamsError("Rel","XNF社会关系",0,255,"1111110");
			RssUrl = TextCheck.SafeFilter(RssUrl,string.Empty,0,255,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("RssUrl","RSS地址",0,255,"1111100");
			Notes = TextCheck.SafeFilter(Notes,string.Empty,0,4000,"1100000",false, out Reject);
			if (Reject) throw new ParamsError("Notes","备注信息",0,4000,"1100000");
			
			// The new link goes after the highest Order across all links, not only those in its
			// category: if the top Order is 7 it gets 8, and in an empty table it gets 1.
			int newOrder         =      0              ;
				DataSession.Open();
				try{
				ICriteria __criteria =DataSession.CreateCriteria(typeof(pbLink));
				__criteria.AddOrder(new Order("Order",false));
				__criteria.SetMaxResults(1);
				IList __list =__criteria.List();
				if (__list.Count>0)
				{
					newOrder = ((pbLink)__list[0]).Order;
				}
				}finally{
				DataSession.Close();
				}
			
			pbLink entity;
			try{
				entity = new pbLink();
				entity.CategoryID = CategoryID;
				entity.Rating = Rating;
				entity.Order = newOrder+1;
				entity.Visible = Visible;
				entity.Name = Name;
				entity.Url = Url;
				entity.Icon = Icon;
				entity.Image = Image;
				entity.Target = Target;
				entity.Description = Description;
				entity.Rel = Rel;
				entity.RssUrl = RssUrl;
				entity.Notes = Notes;
				entity.AddTime = DateTime.Now;
				entity.UpdateTime = DateTime.Now;
			}catch(Exception exp){
				throw new CreateEntity(exp);
			}

			// The entity overload saves the link, clears the affected ID lists and returns the
			// entity with its assigned ID.
			return Add(entity).ID;
		}
	
		public void Update(int LinkID, int CategoryID, Int16 Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
		{
			bool Reject = false;
			pbLink entity = LoadData(LinkID);
			if (entity==null) throw new Exception("402数据不存在！");
			if (CategoryID<1 ||  CategoryID>2147483647)	throw new ParamsError("CategoryID","所属分类ID",1,2147483647);
			if (Rating<-32768 ||  Rating>32767)	throw new ParamsError("Rating","链接评级",-32768,32767);
			Name = TextCheck.SafeFilter(Name,string.Empty,1,120,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Name","链接名称",1,120,"1111100");
			Url = TextCheck.SafeFilter(Url,string.Empty,1,255,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Url","链接地址",1,255,"1111100");
			Icon = TextCheck.SafeFilter(Icon,string.Empty,0,60,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Icon","链接图标",0,60,"1111100");
			Image = TextCheck.SafeFilter(Image,string.Empty,0,255,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("Image","链接图片",0,255,"1111100");
			Target = TextCheck.SafeFilter(Target,string.Empty,0,20,"1111110",false, out Reject);
			if (Reject) throw new ParamsError("Target","目标窗体",0,20,"1111110");
			Description = TextCheck.SafeFilter(Description,string.Empty,0,255,"1111000",false, out Reject);
			if (Reject) throw new ParamsError("Description","链接描述",0,255,"1111000");
			Rel = TextCheck.SafeFilter(Rel,string.Empty,0,255,"1111110",false, out Reject);
			if (Reject) throw new ParamsError("Rel","XNF社会关系",0,255,"1111110");
			RssUrl = TextCheck.SafeFilter(RssUrl,string.Empty,0,255,"1111100",false, out Reject);
			if (Reject) throw new ParamsError("RssUrl","RSS地址",0,255,"1111100");
			Notes = TextCheck.SafeFilter(Notes,string.Empty,0,4000,"1100000",false, out Reject);
			if (Reject) throw new ParamsError("Notes","备注信息",0,4000,"1100000");
			
			// Clearing here, before CategoryID changes, drops the old category's ID list; the
			// later Update(entity) clears the new category's list, so moving a link invalidates
			// both. AddTime and Order are left unchanged.
			CleanIndexCache(entity);
			try{
				entity.CategoryID = CategoryID;
				entity.Rating = Rating;
				entity.Visible = Visible;
				entity.Name = Name;
				entity.Url = Url;
				entity.Icon = Icon;
				entity.Image = Image;
				entity.Target = Target;
				entity.Description = Description;
				entity.Rel = Rel;
				entity.RssUrl = RssUrl;
				entity.Notes = Notes;
				entity.UpdateTime = DateTime.Now;
			}catch(Exception exp){
				throw new UpdateEntity(exp);
			}

			Update(entity);
		}

		/// <summary>
		/// Deletes every link in the category and uses the cached ID list when the index cache is
		/// on.
		/// </summary>
		public void DeleteByLinkCategoryID(int LinkCategoryID)
		{
			IList arrList         =GetIDList(LinkCategoryID , -1, -1);
			int[] intArr          =new int[arrList.Count];
			for(int i=0;i<arrList.Count;i++)
			{
				intArr[i]=(int)arrList[i];
			}
			Delete(intArr);
		}
		/// <summary>
		/// A missing link throws DataIsNull and stops the loop; links deleted before it stay
		/// deleted, because each one is flushed on its own.
		/// </summary>
		public void Delete(params int[]  LinkIDList  )
		{
			try{
				DataSession.Open();
				for(int i=0;i<LinkIDList.Length;i++)
				{
					pbLink entity = LoadData(LinkIDList[i]);
					if (entity==null) throw new DataIsNull("链接");
					Delete(entity);
				}
			}catch(Exception exp){
				throw exp;
			}finally{
				DataSession.Close();
			}
		}
		
		/// <summary>
		/// After the flush the entity holds its database ID. It is not added to the entity cache,
		/// which LoadData fills on first read, but the all-links list and the list for its category
		/// are both cleared.
		/// </summary>
		public Braletro.Public.Entity.pbLink Add(Braletro.Public.Entity.pbLink LinkEntity)
		{
			try
			{
				DataSession.Open();
				
				DataSession.Save(LinkEntity);				
				
				DataSession.Flush();
			}
			catch(Exception exp)
			{
				throw new InsertData(exp);
			}
			finally
			{
				DataSession.Close();
			}
			
			CleanIndexCache(LinkEntity);

			return LinkEntity;
		}

		/// <summary>
		/// After saving, the ID lists are cleared and the cached entity is replaced, so later reads
		/// see the new values.
		/// </summary>
		public void Update(Braletro.Public.Entity.pbLink LinkEntity)
		{
			try
			{
				DataSession.Open();
				DataSession.Update(LinkEntity);
				DataSession.Flush();
			}
			catch(Exception exp)
			{
				throw new UpdateData(exp);
			}
			finally
			{
				DataSession.Close();
			}
			
			CleanIndexCache(LinkEntity);
			Cache.pbLink.Update(LinkEntity);
		}

		/// <summary>
		/// Removes the row, then the ID lists and the cached entity, so no cached read returns the
		/// deleted link.
		/// </summary>
		public void Delete(Braletro.Public.Entity.pbLink LinkEntity)
		{
			try
			{
				DataSession.Open();
				DataSession.Delete(LinkEntity);
				DataSession.Flush();
			}
			catch(Exception exp)
			{
				throw new DeleteData(exp);
			}
			finally
			{
				DataSession.Close();
			}
			
			CleanIndexCache(LinkEntity);
			Cache.pbLink.Delete(LinkEntity.ID);
		}

		#endregion

		#region Clean Cache
		
		/// <summary>
		/// Deletes the all-categories list and the list for the entity's category. These keys must
		/// match the format in GetIDList exactly: concatenating CategoryID -1 there gives the same
		/// "_-1" suffix as the literal here.
		/// </summary>
		internal static void CleanIndexCache(pbLink LinkEntity)
		{

			Cache<IList>.Delete(AppSetting.CacheName + "_" + "pbLink_IDList" + "_" + "CategoryID" + "_" + "-1");
				
			Cache<IList>.Delete(AppSetting.CacheName + "_" + "pbLink_IDList" + "_" + "CategoryID" + "_" + LinkEntity.CategoryID);
		}
		
		#endregion

	}
}
