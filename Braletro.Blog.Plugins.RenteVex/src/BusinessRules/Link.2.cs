/*
 * Business rules for link records (bgLink), built on NHibernate sessions and two caches: an entity
 * cache keyed by link ID and an ID-list index cache keyed by blog and category. Reads go through
 * LoadData, which tries the entity cache before the database. LoadDataSet either assembles a page
 * from cached IDs plus one batched query for cache misses, or runs a plain HQL query, depending on
 * AppSetting.CacheLevel. QueryBuild composes the HQL filter and ordering, using SortOrder and
 * SortAsc as filled in by OrderBuild. The write methods flush through DataSession and then call
 * CleanIndexCache, so cached ID lists covering the touched blog and category are dropped.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using NHibernate;
using NHibernate.Expression;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Common.BusinessRules;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common;
using Braletro.Common.Plugin;
using Caltenix.DataType;
namespace Braletro.Blog.Plugins.RenteVex.BusinessRules
{
	/// <summary>
	/// 友情链接逻辑类
	/// </summary>
	public class Link : BaseClass
	{
		/// <summary>
		/// Instance state shared by every query on this object: OrderBuild fills these on the first
		/// query and never resets them, so later calls on the same instance with a different
		/// CategoryID keep the first category's ordering.
		/// </summary>
		public bool SortAsc = false;
		public string SortOrder = null;
		/// <summary>
		/// 链接加载
		/// </summary>
		public Braletro.Blog.Plugins.RenteVex.Entity.bgLink LoadData(int LinkID)
		{
			//(1)参数验证
			if (LinkID < 1) return null;
			//(2)调用缓存

			Braletro.Blog.Plugins.RenteVex.Entity.bgLink result = Cache.bgLink.Load(LinkID);
			// A cache hit returns without opening a session; on a miss the loaded entity is
			// inserted into the cache below.
			if (result != null)	return result;
			//(3)读取数据
			Braletro.Blog.Plugins.RenteVex.Entity.bgLink rtnResult;
			DataSession.Open();
			try
			{
				object rtnResultTmp = DataSession.Load(typeof(Braletro.Blog.Plugins.RenteVex.Entity.bgLink),LinkID);
				// After the session closes, a record whose ID differs from the requested one
				// yields null and is not cached.
				rtnResult = rtnResultTmp as Braletro.Blog.Plugins.RenteVex.Entity.bgLink;
			}
			finally
			{
				DataSession.Close();
			}
			//(4)验证数据
			if (rtnResult.ID != LinkID) return null;
			//(5)设置缓存
			Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Insert(rtnResult);
			//(6)返回结果
			return rtnResult;
		}

		public System.Data.DataSet LoadDataSet(int BlogID, int CategoryID)
		{
			// Passing -1 for both paging values makes QueryBuild skip SetFirstResult and
			// SetMaxResults, so every matching link is returned.
			return this.LoadDataSet(BlogID, CategoryID, -1, -1);
		}

		public int RecordCount(int BlogID, int CategoryID)
		{

			// With the index cache on, the count is the length of the full cached ID list;
			// otherwise a COUNT(*) query runs.
			if (AppSetting.IndexCacheLevel > 0)
			{
				//(1)采用索引方式
				IList IDList = GetIDList(BlogID, CategoryID, -1, -1);
				return IDList.Count;
			}
			else
			{
				DataSession.Open();
				// NeedOrder is false because a count needs no ORDER BY.
				IQuery query = QueryBuild("SELECT COUNT(*)", false, BlogID, CategoryID, -1, -1);
				IEnumerator enumerator = query.Enumerable().GetEnumerator();
				enumerator.MoveNext();
				int rtnResult = (int)enumerator.Current;
				DataSession.Close();
				return rtnResult;
			}
		}

		public System.Data.DataSet LoadDataSet(int BlogID, int CategoryID, int FirstResult, int MaxResults)
		{
			IList result;
			// Cache-aware path: take the page's IDs, serve what the entity cache holds, fetch the
			// rest in one query, then rebuild the list in ID-list order.
			if(AppSetting.CacheLevel > 1)
			{
				//(0)读取索引集
				DataSession.Open();
				// With the index cache on, GetIDList ignores paging and returns every matching ID;
				// without it the query is already paged. The two loops below handle these two
				// shapes.
				IList IDList = GetIDList(BlogID, CategoryID, FirstResult, MaxResults);
				//(1)循环取得缓存集
				//(1.1)变量初始化
				Braletro.Blog.Plugins.RenteVex.Entity.bgLink tempResult;
				ArrayList tempIDList = new ArrayList();
				ArrayList comeInTempIDList = new ArrayList();
				// Normalises "no paging" so the loop bounds work: FirstResult -1 becomes 0 and
				// MaxResults -1 becomes int.MaxValue.
				if (FirstResult< 0) FirstResult = 0;
				if (MaxResults < 0) MaxResults = int.MaxValue;
				//(1.2)取得缓存集
				if(IDList.Count > MaxResults || AppSetting.IndexCacheLevel > 0)
				{
					// Full-list case, indexed directly. Example: 57 IDs, FirstResult 20,
					// MaxResults 10 visits i = 20..29.
					for (int i = FirstResult; i < IDList.Count && i - FirstResult < MaxResults; i ++)
					{
						tempResult = Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Load((int)IDList[i]);
						tempIDList.Add(IDList[i]);
						if(tempResult == null) comeInTempIDList.Add(IDList[i]);
					}
				}
				else
				{
					// Pre-paged case: the list already starts at FirstResult, so i - FirstResult
					// indexes from 0. Example: FirstResult 20 with 10 returned IDs reads
					// IDList[0..9].
					for (int i = FirstResult; i < FirstResult + IDList.Count && i - FirstResult < MaxResults; i ++)
					{
						tempResult = Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Load((int)IDList[i - FirstResult]);
						tempIDList.Add(IDList[i - FirstResult]);
						if(tempResult == null) comeInTempIDList.Add(IDList[i - FirstResult]);
					}
				}
				//(1.3)取数据库数据
				if(comeInTempIDList.Count > 0)
				{
					// The misses become one query with an OR of ID equalities, and each returned
					// entity goes into the entity cache so LoadData below finds it.
					ICriteria criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Plugins.RenteVex.Entity.bgLink));
					Disjunction disjunction = new Disjunction();
					for (int i = 0; i < comeInTempIDList.Count; i ++)
					{
						disjunction.Add(Expression.Eq("ID", comeInTempIDList[i]));
					}
					criteria.Add(disjunction);
					IList rtnResult = criteria.List();
					for (int i = 0; i < rtnResult.Count; i ++)
					{
						tempResult = (Braletro.Blog.Plugins.RenteVex.Entity.bgLink)rtnResult[i];
						Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Insert(tempResult);
					}
				}
				//(1.4)ORDER
				result = new ArrayList();
				for (int j = 0; j < tempIDList.Count; j++)
				{
					// LoadData is called in ID-list order, which keeps the HQL ordering. Entities
					// cached just above are served from cache, and any still absent are loaded one
					// by one.
					tempResult = LoadData((int)tempIDList[j]);
					result.Add(tempResult);
				}
				DataSession.Close();
			}
			else
			{
				//(2)常规方式
				DataSession.Open();
				// Without the cache, ordering and paging go straight to the database in a single
				// entity query.
				IQuery query = QueryBuild(string.Empty, true, BlogID, CategoryID, FirstResult, MaxResults);
				result = query.List();
				DataSession.Close();
			}
			return NhibernateTools.ConvertDataSet(result, typeof(Braletro.Blog.Plugins.RenteVex.Entity.bgLink));
		}


		private IList GetIDList(int BlogID, int CategoryID, int FirstResult, int MaxResults)
		{
			//(1)采用索引方式
			IList result;
			if (AppSetting.IndexCacheLevel > 0)
			{
				//(1)读取索引集
				string cachekey = AppSetting.CacheName + "_bgLink_IDList_BlogID_" + BlogID + "_CategoryID_" + CategoryID;
				// The key must match the format CleanIndexCache rebuilds. Example: BlogID 3,
				// CategoryID -1 gives CacheName + "_bgLink_IDList_BlogID_3_CategoryID_-1".
				if (Cache<IList>.Get(cachekey) != null)
				{
					result = Cache<IList>.Get(cachekey);
				}
				else
				{
					// The whole unpaged list is fetched and cached with a timeout and NotRemovable
					// priority, so one cached list serves every page of the same blog and
					// category.
					IQuery query = QueryBuild("SELECT bgLink.ID", true, BlogID, CategoryID, -1, -1);
					result = query.List();
					//(2)加入Cache，本设置强制需要缓存，如果设置缓存等级为0，程序仍旧Cache若干时间后清除。
					Cache<IList>.Insert(cachekey, result, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
				}
			}
			else
			{
				// With no index cache, paging is pushed into the ID query itself.
				IQuery query = QueryBuild("SELECT bgLink.ID", true, BlogID, CategoryID, FirstResult, MaxResults);
				result = query.List();
			}
			return result;
		}

		private IQuery QueryBuild(string Select, bool NeedOrder, int BlogID, int CategoryID, int FirstResult, int MaxResults)
		{
			// Runs first so that SortOrder is set before the ORDER BY is built.
			OrderBuild(CategoryID);
			HQL hql = new HQL();
			hql.Select = Select;
			hql.From = "FROM Braletro.Blog.Plugins.RenteVex.Entity.bgLink as bgLink";
			if (NeedOrder)
			{
				if (!string.IsNullOrEmpty(this.SortOrder))
				{
					// Ordering is SortOrder with SortAsc as its direction, then Order (true), then
					// AddTime (false). AddTime is skipped when it is already the primary key.
					hql.OrderExpressionSet("bgLink." + this.SortOrder, this.SortAsc);
				}
				hql.OrderExpressionSet("bgLink.Order", true);
				if (this.SortOrder != "AddTime")
				{
					hql.OrderExpressionSet("bgLink.AddTime", false);
				}
			}
			// A negative ID means no filter. Parameters are bound below under the same conditions,
			// so each named parameter exists in the HQL when it is set.
			if(BlogID > -1) hql.WhereExpressionSet("BlogID = :BlogID", "AND");
			if(CategoryID > -1) hql.WhereExpressionSet("CategoryID = :CategoryID", "AND");
			IQuery result = DataSession.CreateQuery(hql.GetHQL());
			if(BlogID > -1) result.SetInt32("BlogID", BlogID);
			if(CategoryID > -1) result.SetInt32("CategoryID", CategoryID);
			// Only non-negative paging values are applied; -1 leaves the query unpaged.
			if(FirstResult > -1) result.SetFirstResult(FirstResult);
			if(MaxResults > -1) result.SetMaxResults(MaxResults);

			return result;
		}

		private void OrderBuild(int CategoryID)
		{
			// Fills the sort only when it is unset: first from the category's own settings when
			// CategoryID > 0 and the category loads, otherwise "Rating" with SortAsc unchanged.
			if (string.IsNullOrEmpty(this.SortOrder))
			{
				if (CategoryID > 0)
				{
					LinkCategory linkCategory = new LinkCategory();
					Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory tmpCategory = linkCategory.LoadData(CategoryID);
					if (tmpCategory != null)
					{
						this.SortOrder = tmpCategory.SortOrder;
						this.SortAsc = tmpCategory.SortAsc;
					}
				}
				if (string.IsNullOrEmpty(this.SortOrder))
				{
					this.SortOrder = "Rating";
				}
			}
		}

		/// <summary>
		/// 添加友情链接
		/// </summary>
		public int Add(int BlogID, int CategoryID, short Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
		{
			//(1)参数检查

			if (BlogID < 1 || BlogID > int.MaxValue)			throw new Braletro.Common.Exception.ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
			// Rejects non-positive blog and category IDs with ParamsError before any text is
			// filtered.
			if (CategoryID < 1 || CategoryID > int.MaxValue)	throw new Braletro.Common.Exception.ParamsError("CategoryID", "所属分类ID", 1, int.MaxValue);
			if (Rating < -32768 || Rating > 32767)				throw new Braletro.Common.Exception.ParamsError("Rating", "链接评级", -32768, 32767);
			bool IsOutLimit;
			// SafeFilter returns the filtered text and sets IsOutLimit when the value falls
			// outside the length range (here 1 to 120), which is turned into a ParamsError.
			Name = TextCheck.SafeFilter(Name, string.Empty, 1, 120, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Name", "链接名称", 1, 120, "1111100");
			Url = TextCheck.SafeFilter(Url, string.Empty, 1, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Url", "链接地址", 1, 255, "1111100");
			Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Icon", "链接图标", 0, 60, "1111100");
			Image = TextCheck.SafeFilter(Image, string.Empty, 0, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Image", "链接图片", 0, 255, "1111100");
			Target = TextCheck.SafeFilter(Target, string.Empty, 0, 20, "1111110", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Target", "目标窗体", 0, 20, "1111110");
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Description", "链接描述", 0, 255, "1111100");
			Rel = TextCheck.SafeFilter(Rel, string.Empty, 0, 255, "1111110", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Rel", "XNF社会关系", 0, 255, "1111110");
			RssUrl = TextCheck.SafeFilter(RssUrl, string.Empty, 0, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("RssUrl", "RSS地址", 0, 255, "1111100");
			Notes = TextCheck.SafeFilter(Notes, string.Empty, 0, 4000, "1100000", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Notes", "备注信息", 0, 4000, "1100000");
			//(2)计算最大排序值
			int iOrder = 0;
			// Finds the highest Order among all bgLink rows, not only this blog's or category's,
			// by sorting descending and taking one row.
			DataSession.Open();
			IList result;
			try
			{
				ICriteria criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Plugins.RenteVex.Entity.bgLink));
				criteria.AddOrder(new Order("Order",false));
				criteria.SetMaxResults(1);
				result = criteria.List();
			}
			finally
			{
				DataSession.Close();
			}
			// With no rows iOrder stays 0, so the first link gets Order 1. Otherwise the next
			// value follows the maximum, e.g. 7 gives 8.
			if(result.Count > 0)
			{
				iOrder = ((Braletro.Blog.Plugins.RenteVex.Entity.bgLink)result[0]).Order;
			}
			//(3)实体化
			Braletro.Blog.Plugins.RenteVex.Entity.bgLink newEntity;
			try
			{
				// The ID returned by this method comes from Add(entity), after Save and Flush have
				// run.
				newEntity = new Braletro.Blog.Plugins.RenteVex.Entity.bgLink();
				//(3)赋值
				newEntity.BlogID = BlogID;
				newEntity.CategoryID = CategoryID;
				newEntity.Rating = Rating;
				newEntity.Order = iOrder + 1;
				newEntity.Visible = Visible;
				newEntity.Name = Name;
				newEntity.Url = Url;
				newEntity.Icon = Icon;
				newEntity.Image = Image;
				newEntity.Target = Target;
				newEntity.Description = Description;
				newEntity.Rel = Rel;
				newEntity.RssUrl = RssUrl;
				newEntity.Notes = Notes;
				// AddTime and UpdateTime come from two separate DateTime.Now reads.
				newEntity.AddTime = DateTime.Now;
				newEntity.UpdateTime = DateTime.Now;
			}
			catch(Exception ex)
			{
				throw new Braletro.Common.Exception.CreateEntity(ex);
			}

			//(4)新增
			return Add(newEntity).ID;
		}
		/// <summary>
		/// 更新友情链接
		/// </summary>
		public void Update(int LinkID, int CategoryID, short Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
		{
			//(1)参数检查
			bool IsOutLimit;
			// LoadData may return the cached instance, so the assignments below modify the object
			// held in the entity cache.
			Braletro.Blog.Plugins.RenteVex.Entity.bgLink updateData = LoadData(LinkID);
			if(updateData == null)												throw new Exception ("402数据不存在！");
			if (CategoryID < 1 || CategoryID > int.MaxValue)	throw new Braletro.Common.Exception.ParamsError("CategoryID", "所属分类ID", 1, int.MaxValue);
			if (Rating < -32768 || Rating > 32767)				throw new Braletro.Common.Exception.ParamsError("Rating", "链接评级", -32768, 32767);
			Name = TextCheck.SafeFilter(Name, string.Empty, 1, 120, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Name", "链接名称", 1, 120, "1111100");
			Url = TextCheck.SafeFilter(Url, string.Empty, 1, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Url", "链接地址", 1, 255, "1111100");
			Icon = TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Icon", "链接图标", 0, 60, "1111100");
			Image = TextCheck.SafeFilter(Image, string.Empty, 0, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Image", "链接图片", 0, 255, "1111100");
			Target = TextCheck.SafeFilter(Target, string.Empty, 0, 20, "1111110", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Target", "目标窗体", 0, 20, "1111110");
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Description", "链接描述", 0, 255, "1111100");
			Rel = TextCheck.SafeFilter(Rel, string.Empty, 0, 255, "1111110", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Rel", "XNF社会关系", 0, 255, "1111110");
			RssUrl = TextCheck.SafeFilter(RssUrl, string.Empty, 0, 255, "1111100", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("RssUrl", "RSS地址", 0, 255, "1111100");
			Notes = TextCheck.SafeFilter(Notes, string.Empty, 0, 4000, "1100000", false, out IsOutLimit);
			if (IsOutLimit)										throw new Braletro.Common.Exception.ParamsError("Notes", "备注信息", 0, 4000, "1100000");
			//(2)清理索引缓存
			CleanIndexCache(updateData);
			//(3)赋值
			try
			{
				// The index cache was cleared just above using the old CategoryID. Update(entity)
				// clears it again with the new one, so the lists for both categories are dropped.
				// BlogID is not changed here.
				updateData.CategoryID = CategoryID;
				updateData.Rating = Rating;
				updateData.Visible = Visible;
				updateData.Name = Name;
				updateData.Url = Url;
				updateData.Icon = Icon;
				updateData.Image = Image;
				updateData.Target = Target;
				updateData.Description = Description;
				updateData.Rel = Rel;
				updateData.RssUrl = RssUrl;
				updateData.Notes = Notes;
				updateData.UpdateTime = DateTime.Now;
			}
			catch(Exception ex)
			{
				throw new Braletro.Common.Exception.UpdateEntity(ex);
			}
			//(4)更改
			Update(updateData);
		}
		/// <summary>
		/// 根据友情链接分类删除相关友情链接
		/// </summary>
		public void DeleteByLinkCategoryID(int LinkCategoryID)
		{
			// BlogID -1 means any blog; with the index cache on, this list may be served from
			// cache.
			IList ids = this.GetIDList(-1, LinkCategoryID, -1, -1);
			int[] linkIDs = new int[ids.Count];
			for (int i = 0; i < ids.Count; i++)
			{
				linkIDs[i] = (int)ids[i];
			}
			this.Delete(linkIDs);

		}
		/// <summary>
		/// 删除友情链接
		/// </summary>
		public void Delete(params int[] LinkIDList)
		{
			//(0)DataSession
			try
			{
				// Links are deleted one at a time through Delete(entity), which opens and closes
				// its own session inside this one.
				DataSession.Open();
				//(1)删除
				for (int i = 0; i < LinkIDList.Length; i++)
				{
					Braletro.Blog.Plugins.RenteVex.Entity.bgLink deleteData;
					deleteData = this.LoadData(LinkIDList[i]);
					// A missing ID throws and stops the loop, and links deleted before it stay
					// deleted because each delete flushes on its own.
					if(deleteData == null)									throw new Braletro.Common.Exception.DataIsNull("链接");
					Delete(deleteData);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				DataSession.Close();
			}
		}

		/// <summary>
		/// 添加数据(来自实体)
		/// </summary>
		public Braletro.Blog.Plugins.RenteVex.Entity.bgLink Add(Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity)
		{
			//(0)DataSession
			try
			{
				// Save and Flush write the row immediately, so the entity's ID is available to the
				// caller. The entity cache is not filled here; LoadData fills it on first read.
				DataSession.Open();
				//(1)添加
				DataSession.Save(LinkEntity);
				DataSession.Flush();
			}
			catch(Exception ex)
			{
				throw new Braletro.Common.Exception.InsertData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			//(2)清理索引缓存
			CleanIndexCache(LinkEntity);
			//(3)返回结果
			return LinkEntity;
		}
		/// <summary>
		/// 修改数据(来自实体)
		/// </summary>
		public void Update(Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity)
		{
			//(0)DataSession
			try
			{
				DataSession.Open();
				//(1)更新
				DataSession.Update(LinkEntity);
				DataSession.Flush();
			}
			catch(Exception ex)
			{
				throw new Braletro.Common.Exception.UpdateData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			//(2)清理索引缓存
			CleanIndexCache(LinkEntity);
			//(3)Cache
			Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Update(LinkEntity);
		}
		/// <summary>
		/// 删除数据(来自实体)
		/// </summary>
		public void Delete(Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity)
		{
			//(0)DataSession
			try
			{
				DataSession.Open();
				//(1)删除
				DataSession.Delete(LinkEntity);
				// After the flush, the entity is removed from both the index lists and the entity
				// cache by its ID.
				DataSession.Flush();
			}
			catch(Exception ex)
			{
				throw new Braletro.Common.Exception.DeleteData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			//(2)清理索引缓存
			CleanIndexCache(LinkEntity);
			//(3)Cache
			Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Delete(LinkEntity.ID);
		}

		internal static void CleanIndexCache(Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity)
		{
			// Clears four index keys: every combination of "-1" (unfiltered) and the entity's real
			// blog and category IDs. Example: BlogID 3, CategoryID 5 clears (-1,-1), (-1,5),
			// (3,-1) and (3,5).
			string[] blogIDs = new string[]{ "-1", LinkEntity.BlogID.ToString()};
			string[] categoryIDs = new string[]{ "-1", LinkEntity.CategoryID.ToString()};
			for (int i = 0; i < blogIDs.Length; i++)
			{
				for (int j = 0; j < categoryIDs.Length; j++)
				{
					// Same key layout as GetIDList; if either format changes alone, stale ID lists
					// would stay cached.
					string cachekey = new StringBuilder().Append(AppSetting.CacheName).Append("_bgLink_IDList_BlogID_").Append(blogIDs[i]).Append("_CategoryID_").Append(categoryIDs[j]).ToString();
					Cache<IList>.Delete(cachekey);
				}
			}
		}
	}
}
