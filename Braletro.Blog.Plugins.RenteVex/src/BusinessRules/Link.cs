/*
 * Manages link records for blogs: it validates and saves new links, edits and deletes them, counts
 * them, and lists them page by page as DataSets. Single entities are read through the entity cache
 * in Cache.bgLink before NHibernate is used. Each blog and category pair can also keep a cached,
 * sorted list of link IDs. Every write goes to the database first, then clears the affected ID
 * lists through CleanIndexCache, then refreshes or drops the entity cache. Listing and counting
 * both build their HQL in QueryBuild, which first settles the sort on this instance's SortAsc and
 * SortOrder fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

using NHibernate;
using NHibernate.Criterion;
using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Blog.Plugins.RenteVex.Common.Dictionary;

namespace Braletro.Blog.Plugins.RenteVex.BusinessRules
{
    public class Link : BaseClass
    {
        /// <summary>
        /// Passed as the direction flag for the SortOrder column, and only used when SortOrder is
        /// non-empty. OrderBuild copies it from the category; if the category supplies nothing, it
        /// keeps its current value, which is false on a new instance.
        /// </summary>
        public bool SortAsc;
        /// <summary>
        /// Must name a bgLink property, because QueryBuild prefixes it with "bgLink.". If left
        /// empty, the first query fills it from the category or falls back to "Rating". It then
        /// stays set for every later query on this instance, even one for another category.
        /// </summary>
        public string SortOrder;

        /// <summary>
        /// 根据业务要求加载数据
        /// </summary>
        /// <param name="LinkID">LinkID</param>
        /// <returns>Entity.bgLink</returns>
        public Entity.bgLink LoadData(int LinkID)
        {
            #region 判断，防止传入负数时做无谓操作
            // IDs below 1 return null at once, without touching the cache or opening a session.
            if (LinkID < 1) return null;
            #endregion
           
            #region 缓存部分-试图通过缓存获取实体对象
            Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity
                = Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Load(LinkID);
            if (LinkEntity != null) { return LinkEntity; }
            #endregion

            #region 通过Nhibernate根据主键载入实体对象
            DataSession.Open();
            // Loads the row by primary key; the as cast leaves LinkEntity null if the object is
            // not a bgLink.
            object o = DataSession.Get(typeof(Braletro.Blog.Plugins.RenteVex.Entity.bgLink), LinkID);
            LinkEntity = o as Braletro.Blog.Plugins.RenteVex.Entity.bgLink;
            DataSession.Close();

			// A loaded object whose ID differs from the one asked for is treated as not found.
			if (LinkEntity == null || LinkEntity.ID != LinkID) { return null; }
			#endregion

			#region 将数据写入缓存
			// Insert stores nothing when CacheLevel is 0 or less, so at that level every call
			// reads the database again.
			Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Insert(LinkEntity);
			#endregion

			return LinkEntity;
        }

        /// <summary>
        /// 载入数据集
        /// </summary>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="CategoryID">所属分类ID</param>
        /// <returns>DataSet</returns>
        public DataSet LoadDataSet(int BlogID, int CategoryID)
        {
            // Passing -1 for both paging arguments means no offset and no limit, because
            // QueryBuild only applies values above -1.
            return LoadDataSet(BlogID, CategoryID, -1, -1);
        }

        /// <summary>
        /// 记录数
        /// </summary>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="CategoryID">所属分类ID</param>
        /// <returns>int</returns>
        public int RecordCount(int BlogID, int CategoryID)
        {
            #region 列表缓存级别较高时
            // With ID lists cached, the count is the length of the full cached list for this blog
            // and category, so no COUNT query runs. The call also fills that cache if it is empty.
            if (AppSetting.IndexCacheLevel > 0)
            {
                IList IDList = GetIDList(BlogID, CategoryID, -1, -1);
                return IDList.Count;
            }
            #endregion
            #region 列表缓存级别较低时
            else
            {
                DataSession.Open();
                // NeedOrder is false because a count needs no ORDER BY. OrderBuild still runs
                // inside QueryBuild and may fix this instance's sort.
                IQuery q = QueryBuild("SELECT COUNT(*)", false, BlogID, CategoryID, -1, -1);

                // The COUNT query yields one row, read by moving the enumerator onto its first
                // element.
                System.Collections.IEnumerator e = q.Enumerable().GetEnumerator(); e.MoveNext();
                int c = (int)e.Current;
                DataSession.Close();
                return c;
            }
            #endregion
        }

        /// <summary>
        /// 载入数据集
        /// </summary>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="CategoryID">所属分类ID</param>
        /// <param name="FirstResult">起始行数</param>
        /// <param name="MaxResults">返回行数</param>
        /// <returns>DataSet</returns>
        public DataSet LoadDataSet(int BlogID, int CategoryID, int FirstResult, int MaxResults)
        {
            IList ResultList;

            #region 列表缓存级别较高时
            // Two separate settings interact here. CacheLevel above 1 picks the entity-cache path,
            // while GetIDList checks IndexCacheLevel to decide whether it returns the full cached
            // ID list or only the requested page.
            if (AppSetting.CacheLevel > 1)
            {
                DataSession.Open();
                #region 通过Criteria的List方法获取数据集
                ResultList = GetIDList(BlogID, CategoryID, FirstResult, MaxResults);
                ArrayList IDArrayList = new ArrayList();
                ArrayList IDArrayListNoCache = new ArrayList();
                // Negative paging values become 0 and int.MaxValue so the loop bounds below can
                // use them directly.
                if (FirstResult < 0) { FirstResult = 0; }
                if (MaxResults < 0) { MaxResults = int.MaxValue; }
                // Without the index cache the list is the page itself and indexed from 0 through
                // i - FirstResult; with it the list is the full list and indexed at i.
                // Example: with FirstResult 20 and MaxResults 10, a full list of 35 IDs goes to
                // the else branch and reads ResultList[20] to ResultList[29]. A paged list of 10 IDs goes to
                // the first branch, where i runs from 20 to 29 and reads ResultList[0] to ResultList[9].
                if (AppSetting.IndexCacheLevel <= 0)
                {
                    for (int i = FirstResult; i < FirstResult + ResultList.Count && i < FirstResult + MaxResults; i++)
                    {
                        // The cache probe only decides which IDs still need fetching; IDArrayList
                        // keeps every ID of the page in list order.
                        Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity = Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Load((int)ResultList[i - FirstResult]);
                        IDArrayList.Add(ResultList[i - FirstResult]);

                        if (LinkEntity == null) { IDArrayListNoCache.Add(ResultList[i - FirstResult]); }
                    }
                }
                else 
                {
                    for (int i = FirstResult; i < ResultList.Count && i < FirstResult + MaxResults; i++)
                    {
                        bgLink LinkEntity = Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Load((int)ResultList[i]);
                        IDArrayList.Add(ResultList[i]);

                        if (LinkEntity == null) { IDArrayListNoCache.Add(ResultList[i]); }
                    }
                }
				#endregion

                #region 从数据库中获取没有被缓存的实体
                // All uncached entities of the page are fetched in one criteria query whose
                // condition is an OR of ID equalities, and each one is put into the entity cache.
                if (IDArrayListNoCache.Count > 0)
                {
                    ICriteria q = DataSession.CreateCriteria(typeof(bgLink));

                    Disjunction IDCriteria = new Disjunction();
                    for (int i = 0; i < IDArrayListNoCache.Count; i++)
			        {
                        IDCriteria.Add(Expression.Eq("ID", IDArrayListNoCache[i]));
			        }
                    q.Add(IDCriteria);

                    // No order is set on this query, so its results only go to the cache; the
                    // sorted order is rebuilt from IDArrayList below.
                    IList tempIList = q.List();

                    for (int i = 0; i < tempIList.Count; i++)
                    {
                        bgLink LinkEntity = (bgLink)tempIList[i];
                        Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Insert(LinkEntity);
                    }
                }
                #endregion
     
                #region 将符合条件的ID列表整理
                // The result list is rebuilt in IDArrayList order through LoadData. LoadData now
                // finds the entities just cached, since this branch requires CacheLevel above 1
                // and Insert stores at that level. Any entity still missing is read alone from the
                // database.
                ResultList = new ArrayList();
                for (int i = 0; i < IDArrayList.Count; i++ )
                {
                    Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity = LoadData((int)IDArrayList[i]);
                    ResultList.Add(LinkEntity);
                }
                #endregion

                DataSession.Close();
            }
			#endregion
            #region 列表缓存级别较低时
            else
            {
                DataSession.Open();
                // Without the entity-cache path, one entity query with ordering and paging returns
                // the page directly; the empty Select makes HQL return whole bgLink objects.
                IQuery q = QueryBuild(string.Empty, true, BlogID, CategoryID, FirstResult, MaxResults);
                ResultList = q.List();
                DataSession.Close();
            }
            #endregion
            
            #region 将List阑值填充入DataSet
            // Both branches end with a list of bgLink entities in sort order, which is handed to
            // NhibernateTools.ConvertDataSet together with the bgLink type.
            return NhibernateTools.ConvertDataSet(ResultList, typeof(bgLink));
            #endregion
        }

        /// <summary>
        /// 获取实体对象的ID列表
        /// </summary>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="CategoryID">所属分类ID</param>
        /// <param name="FirstResult">起始行数</param>
        /// <param name="MaxResults">返回行数</param>
        /// <returns>IList</returns>
        private IList GetIDList(int BlogID, int CategoryID, int FirstResult, int MaxResults)
        {
            IList IDList;
            
            #region 列表缓存级别较高时
            #region 读取、判断、获取缓存数据
            // When IndexCacheLevel is above 0, one full, unpaged ID list per blog and category
            // pair is cached. The key is built from both IDs, with -1 kept literally for "any".
            // CleanIndexCache rebuilds these same key strings, so both formats must match. The
            // cached list keeps the order of the query that built it.
            if (AppSetting.IndexCacheLevel > 0)
            {
                string IListCacheName = AppSetting.CacheName + "_bgLink_IDList_BlogID_" + BlogID + "_CategoryID_" + CategoryID;
                if (Braletro.Common.Helper.Caching.Cache<IList>.Get(IListCacheName) != null)
                {
                    IDList = Braletro.Common.Helper.Caching.Cache<IList>.Get(IListCacheName);
                }
                else
                {
                    // Paging is ignored here, so one cached list serves every page; LoadDataSet
                    // and RecordCount slice or count it themselves.
                    IQuery q = QueryBuild("SELECT bgLink.ID", true, BlogID, CategoryID, -1, -1);
                    IDList = q.List();
                    Braletro.Common.Helper.Caching.Cache<IList>.Insert(IListCacheName, IDList,
                        TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
                        CacheItemPriority.Normal);
                }
            }
            #endregion
            #region 不读取缓存时
            else
            {
                // Without the index cache, paging goes into the query, so the returned list holds
                // only the requested page.
                IQuery q = QueryBuild("SELECT bgLink.ID", true, BlogID, CategoryID, FirstResult, MaxResults);
                IDList = q.List();
            }
            #endregion

            #endregion

            return IDList;
 
        }

        /// <summary>
        /// 查询构造方法
        /// </summary>
        /// <param name="Select">Select</param>
        /// <param name="NeedOrder">需要排序</param>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="CategoryID">所属分类ID</param>
        /// <param name="MaxResults">最大查询数</param>
        /// <returns>IQuery</returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int BlogID, int CategoryID, int FirstResult, int MaxResults)
        {
            #region 需要排序时计算排序模式
            // Runs even when NeedOrder is false, so a count can still fix SortOrder on the
            // instance and trigger a category load.
            OrderBuild(CategoryID);
            #endregion

            #region HQL查询构造
            HQL HQL = new HQL();
            HQL.Select = Select;
            HQL.From = "FROM Braletro.Blog.Plugins.RenteVex.Entity.bgLink as bgLink";
			if (NeedOrder)
			{
				if (!string.IsNullOrEmpty(SortOrder))
				{
					// Ordering is primary sort column, then Order ascending, then AddTime.
					// Example: a category with SortOrder "Rating" and SortAsc false gives
					// bgLink.Rating with the false flag, then bgLink.Order ascending, then
					// bgLink.AddTime descending.
					HQL.OrderExpressionSet("bgLink." + SortOrder, SortAsc);
				}
			    HQL.OrderExpressionSet("bgLink.Order", true);
				
				// AddTime is added as the last tiebreaker only when it is not already the primary
				// column, so the same column is not ordered twice.
				if (SortOrder != "AddTime")
				{
					HQL.OrderExpressionSet("bgLink.AddTime", false);
				}
			}

            // A value of -1 or less means no filter, while 0 still filters. Example: BlogID -1
            // with CategoryID 5 gives only the CategoryID condition.
            if (BlogID > -1)
            {
                HQL.WhereExpressionSet("BlogID = :BlogID", "AND");
            }
            if (CategoryID > -1)
            {
                HQL.WhereExpressionSet("CategoryID = :CategoryID", "AND");
            }

            IQuery q = DataSession.CreateQuery(HQL.GetHQL());

            // Parameters are bound only for the conditions actually added above, so the names in
            // the HQL and the bound values always match.
            if (BlogID > -1)
            {
                q.SetInt32("BlogID", BlogID);
            }
            if (CategoryID > -1)
            {
                q.SetInt32("CategoryID", CategoryID);
            }

            // Paging values are applied only when above -1, so FirstResult 0 is set explicitly.
            if (FirstResult > -1)
			{
				q.SetFirstResult(FirstResult);
			}
			if (MaxResults > -1)
			{
				q.SetMaxResults(MaxResults);
			}
            #endregion

            return q;
        }

        /// <summary>
        /// 计算排序模式
        /// </summary>
        private void OrderBuild(int CategoryID)
        {
			//尚未设置排序方式时
			if (string.IsNullOrEmpty(SortOrder))
			{
				//处理分类设置
				if (CategoryID > 0)
				{
					// The category is consulted only when no sort is set yet and CategoryID is
					// above 0. Its SortOrder and SortAsc are copied onto this instance.
					LinkCategory Cate = new LinkCategory();
					bgLinkCategory CateEntity = Cate.LoadData(CategoryID);
					if (CateEntity != null)
					{
						this.SortOrder = CateEntity.SortOrder;
						this.SortAsc = CateEntity.SortAsc;
					}
				}
				
				//都没有设置时
				if (string.IsNullOrEmpty(SortOrder))
				{
					// Falls back to Rating when the category gave no SortOrder. SortAsc keeps
					// whatever the category set, or false on a new instance.
					this.SortOrder = "Rating";		//默认评级
				}
			}
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="BlogID">所属博客ID</param>
        /// <param name="CategoryID">所属分类ID</param>
        /// <param name="Rating">链接评级</param>
        /// <param name="Visible">是否显示</param>
        /// <param name="Name">链接名称</param>
        /// <param name="Url">链接地址</param>
        /// <param name="Icon">链接图标</param>
        /// <param name="Image">链接图片</param>
        /// <param name="Target">目标窗体</param>
        /// <param name="Description">链接描述</param>
        /// <param name="Rel">XNF社会关系</param>
        /// <param name="RssUrl">RSS地址</param>
        /// <param name="Notes">备注信息</param>
        /// <returns>int</returns>
        public int Add(int BlogID, int CategoryID, short Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
        { 
            #region BlogID检测数值上下限
			// Both IDs must be 1 or more. ParamsError carries the field name, its label and the
			// allowed range.
			if (BlogID < 1 || BlogID > int.MaxValue)
            {
                throw new ParamsError("BlogID", "所属博客ID", 1, int.MaxValue);
            }
            #endregion
            #region CategoryID检测数值上下限
			if (CategoryID < 1 || CategoryID > int.MaxValue)
            {
                throw new ParamsError("CategoryID", "所属分类ID", 1, int.MaxValue);
            }
            #endregion
            #region Rating检测数值上下限
			if (Rating < -32768 || Rating > 32767)
            {
                throw new ParamsError("Rating", "链接评级", -32768, 32767);
            }
            #endregion
            #region 检测Name的字符串安全性和长度
			bool Name_HasSafeLevelError;
            // Each string goes through SafeFilter with a minimum length, a maximum length and a
            // level string. The filtered value replaces the argument and is what gets saved. The
            // error flag set by the filter becomes a ParamsError with the same bounds. Only Name
            // and Url need at least one character; the other fields may be empty.
            Name = Caltenix.DataType.TextCheck.SafeFilter(Name, string.Empty, 1, 120, "1111100", false,out Name_HasSafeLevelError);
			if (Name_HasSafeLevelError)
			{
				throw new ParamsError("Name", "链接名称", 1, 120, "1111100");
			}
            #endregion
            #region 检测Url的字符串安全性和长度
			bool Url_HasSafeLevelError;
            Url = Caltenix.DataType.TextCheck.SafeFilter(Url, string.Empty, 1, 255, "1111100", false,out Url_HasSafeLevelError);
			if (Url_HasSafeLevelError)
			{
				throw new ParamsError("Url", "链接地址", 1, 255, "1111100");
			}
            #endregion
            #region 检测Icon的字符串安全性和长度
			bool Icon_HasSafeLevelError;
            Icon = Caltenix.DataType.TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false,out Icon_HasSafeLevelError);
			if (Icon_HasSafeLevelError)
			{
				throw new ParamsError("Icon", "链接图标", 0, 60, "1111100");
			}
            #endregion
            #region 检测Image的字符串安全性和长度
			bool Image_HasSafeLevelError;
            Image = Caltenix.DataType.TextCheck.SafeFilter(Image, string.Empty, 0, 255, "1111100", false,out Image_HasSafeLevelError);
			if (Image_HasSafeLevelError)
			{
				throw new ParamsError("Image", "链接图片", 0, 255, "1111100");
			}
            #endregion
            #region 检测Target的字符串安全性和长度
			bool Target_HasSafeLevelError;
            Target = Caltenix.DataType.TextCheck.SafeFilter(Target, string.Empty, 0, 20, "1111110", false,out Target_HasSafeLevelError);
			if (Target_HasSafeLevelError)
			{
				throw new ParamsError("Target", "目标窗体", 0, 20, "1111110");
			}
            #endregion
            #region 检测Description的字符串安全性和长度
			bool Description_HasSafeLevelError;
            Description = Caltenix.DataType.TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1111100", false,out Description_HasSafeLevelError);
			if (Description_HasSafeLevelError)
			{
				throw new ParamsError("Description", "链接描述", 0, 255, "1111100");
			}
            #endregion
            #region 检测Rel的字符串安全性和长度
			bool Rel_HasSafeLevelError;
            Rel = Caltenix.DataType.TextCheck.SafeFilter(Rel, string.Empty, 0, 255, "1111110", false,out Rel_HasSafeLevelError);
			if (Rel_HasSafeLevelError)
			{
				throw new ParamsError("Rel", "XNF社会关系", 0, 255, "1111110");
			}
            #endregion
            #region 检测RssUrl的字符串安全性和长度
			bool RssUrl_HasSafeLevelError;
            RssUrl = Caltenix.DataType.TextCheck.SafeFilter(RssUrl, string.Empty, 0, 255, "1111100", false,out RssUrl_HasSafeLevelError);
			if (RssUrl_HasSafeLevelError)
			{
				throw new ParamsError("RssUrl", "RSS地址", 0, 255, "1111100");
			}
            #endregion
            #region 检测Notes的字符串安全性和长度
			bool Notes_HasSafeLevelError;
            // Notes accepts up to 4000 characters and has its own level string.
            Notes = Caltenix.DataType.TextCheck.SafeFilter(Notes, string.Empty, 0, 4000, "1100000", false,out Notes_HasSafeLevelError);
			if (Notes_HasSafeLevelError)
			{
				throw new ParamsError("Notes", "备注信息", 0, 4000, "1100000");
			}
            #endregion
			
            #region 最大排序值
            // A new link is placed after all others: the highest Order over every bgLink row, with
            // no blog or category filter, plus 1. Example: a highest Order of 7 gives 8, and an
            // empty table gives 1.
            int maxOrder = 0;
            DataSession.Open();
            IList OrderList;
            try
            {
                ICriteria q = DataSession.CreateCriteria(typeof(bgLink));

                q.AddOrder(new Order("Order", false));
                q.SetMaxResults(1);
                OrderList = q.List();
            }
            finally
            {
                DataSession.Close();
            }
            if (OrderList.Count > 0)
            {
                maxOrder = ((bgLink)OrderList[0]).Order;
            }

            #endregion
            #region 初始化Entity并赋值
            bgLink LinkEntity;
            // Any failure while setting properties is wrapped in CreateEntity.
            try
            {
                LinkEntity = new bgLink();
                LinkEntity.BlogID = BlogID;
				LinkEntity.CategoryID = CategoryID;
				LinkEntity.Rating = Rating;
				LinkEntity.Order = maxOrder + 1;
				LinkEntity.Visible = Visible;
				LinkEntity.Name = Name;
				LinkEntity.Url = Url;
				LinkEntity.Icon = Icon;
				LinkEntity.Image = Image;
				LinkEntity.Target = Target;
				LinkEntity.Description = Description;
				LinkEntity.Rel = Rel;
				LinkEntity.RssUrl = RssUrl;
				LinkEntity.Notes = Notes;
				LinkEntity.AddTime = DateTime.Now;
				LinkEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception exp)
            {
                throw new CreateEntity(exp);
            }
            #endregion

            // Add saves the entity, which assigns its ID, and clears the index caches. The ID read
            // from the returned entity is the new link's ID.
            return Add(LinkEntity).ID;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="LinkID">LinkID</param>
        /// <param name="CategoryID">所属分类ID</param>
        /// <param name="Rating">链接评级</param>
        /// <param name="Visible">是否显示</param>
        /// <param name="Name">链接名称</param>
        /// <param name="Url">链接地址</param>
        /// <param name="Icon">链接图标</param>
        /// <param name="Image">链接图片</param>
        /// <param name="Target">目标窗体</param>
        /// <param name="Description">链接描述</param>
        /// <param name="Rel">XNF社会关系</param>
        /// <param name="RssUrl">RSS地址</param>
        /// <param name="Notes">备注信息</param>
        public void Update(int LinkID, int CategoryID, short Rating, bool Visible, string Name, string Url, string Icon, string Image, string Target, string Description, string Rel, string RssUrl, string Notes)
        {
            #region 检查实体是否存在值
            // LoadData returns null both for missing links and for IDs below 1, so both raise this
            // exception before any validation. BlogID is not a parameter, so the link always stays
            // in its blog.
            bgLink LinkEntity = LoadData(LinkID);
            if (LinkEntity == null)
            {
                throw new Exception("402数据不存在！");
            }
            #endregion
            #region CategoryID检测数值上下限
			if (CategoryID < 1 || CategoryID > int.MaxValue)
            {
                throw new ParamsError("CategoryID", "所属分类ID", 1, int.MaxValue);
            }
            #endregion
            #region Rating检测数值上下限
			if (Rating < -32768 || Rating > 32767)
            {
                throw new ParamsError("Rating", "链接评级", -32768, 32767);
            }
            #endregion
            #region 检测Name的字符串安全性和长度
			bool Name_HasSafeLevelError;
            Name = Caltenix.DataType.TextCheck.SafeFilter(Name, string.Empty, 1, 120, "1111100", false,out Name_HasSafeLevelError);
			if (Name_HasSafeLevelError)
			{
				throw new ParamsError("Name", "链接名称", 1, 120, "1111100");
			}
            #endregion
            #region 检测Url的字符串安全性和长度
			bool Url_HasSafeLevelError;
            Url = Caltenix.DataType.TextCheck.SafeFilter(Url, string.Empty, 1, 255, "1111100", false,out Url_HasSafeLevelError);
			if (Url_HasSafeLevelError)
			{
				throw new ParamsError("Url", "链接地址", 1, 255, "1111100");
			}
            #endregion
            #region 检测Icon的字符串安全性和长度
			bool Icon_HasSafeLevelError;
            Icon = Caltenix.DataType.TextCheck.SafeFilter(Icon, string.Empty, 0, 60, "1111100", false,out Icon_HasSafeLevelError);
			if (Icon_HasSafeLevelError)
			{
				throw new ParamsError("Icon", "链接图标", 0, 60, "1111100");
			}
            #endregion
            #region 检测Image的字符串安全性和长度
			bool Image_HasSafeLevelError;
            Image = Caltenix.DataType.TextCheck.SafeFilter(Image, string.Empty, 0, 255, "1111100", false,out Image_HasSafeLevelError);
			if (Image_HasSafeLevelError)
			{
				throw new ParamsError("Image", "链接图片", 0, 255, "1111100");
			}
            #endregion
            #region 检测Target的字符串安全性和长度
			bool Target_HasSafeLevelError;
            Target = Caltenix.DataType.TextCheck.SafeFilter(Target, string.Empty, 0, 20, "1111110", false,out Target_HasSafeLevelError);
			if (Target_HasSafeLevelError)
			{
				throw new ParamsError("Target", "目标窗体", 0, 20, "1111110");
			}
            #endregion
            #region 检测Description的字符串安全性和长度
			bool Description_HasSafeLevelError;
            Description = Caltenix.DataType.TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1111100", false,out Description_HasSafeLevelError);
			if (Description_HasSafeLevelError)
			{
				throw new ParamsError("Description", "链接描述", 0, 255, "1111100");
			}
            #endregion
            #region 检测Rel的字符串安全性和长度
			bool Rel_HasSafeLevelError;
            Rel = Caltenix.DataType.TextCheck.SafeFilter(Rel, string.Empty, 0, 255, "1111110", false,out Rel_HasSafeLevelError);
			if (Rel_HasSafeLevelError)
			{
				throw new ParamsError("Rel", "XNF社会关系", 0, 255, "1111110");
			}
            #endregion
            #region 检测RssUrl的字符串安全性和长度
			bool RssUrl_HasSafeLevelError;
            RssUrl = Caltenix.DataType.TextCheck.SafeFilter(RssUrl, string.Empty, 0, 255, "1111100", false,out RssUrl_HasSafeLevelError);
			if (RssUrl_HasSafeLevelError)
			{
				throw new ParamsError("RssUrl", "RSS地址", 0, 255, "1111100");
			}
            #endregion
            #region 检测Notes的字符串安全性和长度
			bool Notes_HasSafeLevelError;
            Notes = Caltenix.DataType.TextCheck.SafeFilter(Notes, string.Empty, 0, 4000, "1100000", false,out Notes_HasSafeLevelError);
			if (Notes_HasSafeLevelError)
			{
				throw new ParamsError("Notes", "备注信息", 0, 4000, "1100000");
			}
            #endregion
            
            #region 清除相应的列表缓存
            // Clearing with the entity before it is changed drops the ID lists of the old
            // category. Update(LinkEntity) then clears again with the new CategoryID, so moving a
            // link refreshes the lists of both categories.
            CleanIndexCache(LinkEntity);
            #endregion

            #region 赋值
            try
            {
                LinkEntity.CategoryID = CategoryID;
				LinkEntity.Rating = Rating;
				LinkEntity.Visible = Visible;
				LinkEntity.Name = Name;
				LinkEntity.Url = Url;
				LinkEntity.Icon = Icon;
				LinkEntity.Image = Image;
				LinkEntity.Target = Target;
				LinkEntity.Description = Description;
				LinkEntity.Rel = Rel;
				LinkEntity.RssUrl = RssUrl;
				LinkEntity.Notes = Notes;
				LinkEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception exp)
            {
                throw new UpdateEntity(exp);
            }
            #endregion

            // Persists the change, clears the ID lists and refreshes the entity cache, in that
            // order.
            Update(LinkEntity);
        }
        
        /// <summary>
        /// 根据链接分类ID删除
		/// </summary>
        /// <param name="LinkCategoryID">链接分类ID</param>
        public void DeleteByLinkCategoryID(int LinkCategoryID)
        {
            // BlogID -1 collects links of this category across all blogs, with no paging. An empty
            // category leads to a Delete call that removes nothing.
            IList IDList = GetIDList(-1, LinkCategoryID, -1, -1);
            int[] ids = new int[IDList.Count];
            for (int i = 0; i < IDList.Count; i++)
            {
                ids[i] = (int)IDList[i];
            }
            this.Delete(ids);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="LinkIDList">信息ID列表</param>
        public void Delete(params int[] LinkIDList)
        {
			try
			{
				DataSession.Open();

			    bgLink LinkEntity;
			    for (int i = 0; i < LinkIDList.Length; i++)
			    {
				    // Links are loaded and deleted one at a time, each with its own flush. A
				    // missing ID throws DataIsNull after the earlier IDs are already deleted, and
				    // the session is still closed in finally.
				    LinkEntity = LoadData(LinkIDList[i]);
					if (LinkEntity == null)
					{
						throw new DataIsNull("链接");
					}
				    Delete(LinkEntity);
				}
			}
			catch (Exception exp)
			{
				throw exp;
			}
			finally 
			{
				DataSession.Close();
			}
        }

        /// <summary>
        /// 增加一条实体信息
        /// </summary>
        /// <param name="LinkEntity">LinkEntity</param>
        public bgLink Add(bgLink LinkEntity)
        {
			try
			{
				DataSession.Open();

				// Save followed by Flush writes the row before the caches are touched. A failure
				// is wrapped in InsertData and leaves the caches untouched.
				DataSession.Save(LinkEntity);
				DataSession.Flush();
			}
			catch (Exception exp) { throw new InsertData(exp); }
			finally { DataSession.Close(); }
            
            #region 清除相应的缓存列表
            // Clearing after the save means the next list rebuild includes the new ID. The entity
            // cache is not filled here; the first LoadData of the new ID does that.
            CleanIndexCache(LinkEntity);
            #endregion

            return LinkEntity;
        }

        /// <summary>
        /// 更新一条实体信息
		/// </summary>
        /// <param name="LinkEntity">LinkEntity</param>
        public void Update(bgLink LinkEntity)
        {
			try
			{
				DataSession.Open();
				
				DataSession.Update(LinkEntity);
			    DataSession.Flush();
		    }
			catch (Exception exp) { throw new UpdateData(exp); }
			finally { DataSession.Close(); }

            #region 清除相应的缓存列表
            // The database is updated first, then the ID lists are cleared, then the entity cache
            // entry is replaced, so readers reload lists that reflect the new values.
            CleanIndexCache(LinkEntity);
            #endregion

            #region 清除并初始化实体缓存
            Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Update(LinkEntity);
            #endregion
    	}

        /// <summary>
        /// 从数据库中删除一条记录
        /// </summary>
        /// <param name="LinkEntity">LinkEntity</param>
        public void Delete(bgLink LinkEntity)
		{
			try
			{
				DataSession.Open();
			    
			    // A failed delete throws DeleteData before the caches are cleared, so cached lists
			    // and entity stay as they were.
			    DataSession.Delete(LinkEntity);
			    DataSession.Flush();
		    }
			catch (Exception exp) { throw new DeleteData(exp); }
			finally { DataSession.Close(); }

            #region 清除相应的缓存列表
            CleanIndexCache(LinkEntity);
            #endregion
			
            #region 清除实体缓存
            // The entity cache entry is removed last, using the ID of the entity just deleted.
            Braletro.Blog.Plugins.RenteVex.Cache.bgLink.Delete(LinkEntity.ID);
			#endregion
    	}

		/// <summary>
		/// 清除缓存列表
		/// </summary>
		/// <param name="LinkEntity">bgLink实体对象</param>
		internal static void CleanIndexCache(bgLink LinkEntity)
        {
            #region 清除信息相关别缓存
            // Clears every ID list that could contain this link: the four combinations of its own
            // BlogID and CategoryID with the literal "-1" used for "any". Example: BlogID 3 and
            // CategoryID 5 clear the keys for -1/-1, -1/5, 3/-1 and 3/5. These strings must match
            // the keys built in GetIDList.
            string[] strBlogID = {"-1", LinkEntity.BlogID.ToString() };
            string[] strCategoryID = {"-1", LinkEntity.CategoryID.ToString() };
            for (int iBlogID = 0; iBlogID < strBlogID.Length; iBlogID++)
            {
                for (int iCategoryID = 0; iCategoryID < strCategoryID.Length; iCategoryID++)
                {
                    string IndexCacheName = new StringBuilder().Append(AppSetting.CacheName).Append("_bgLink_IDList_BlogID_").Append(strBlogID[iBlogID]).Append("_CategoryID_").Append(strCategoryID[iCategoryID]).ToString();
                    Braletro.Common.Helper.Caching.Cache<IList>.Delete(IndexCacheName);
                }
            }
            #endregion
        }
    }
}
