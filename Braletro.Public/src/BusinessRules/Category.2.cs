/*
 * Reads, lists, creates, edits and deletes category records through an NHibernate session, with an
 * entity cache and an optional cache of ID lists in front of the database. Single reads check the
 * entity cache first and store what they load from the database. Listing and counting go through
 * GetIDList and QueryBuild, where -1 means "no filter" or "no paging". Writes go through the
 * protected Add, Update and Delete. These refresh the entity cache and remove the ID-list cache
 * keys that CleanIndexCache derives from a category's ModuleType, ModuleID and ParentID.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Expression;
using Braletro.Public.Entity;
using Braletro.Common;
using Braletro.Common.DataAccess;


namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// 分类操作类
	/// </summary>
	public class Category : BaseClass
	{
		#region 属性方法

		#region -- LoadData

		/// <summary>
        /// 读取一条分类信息
		/// </summary>
		public pbCategory LoadData(int CategoryID)
		{
			// 参数检查
			if (CategoryID < 1)
			{
				// IDs below 1 never reach the cache or database, so 0 and negative IDs give null.
				return null;
			}

			// 如果有缓存则从缓存中读取
			// 如果没有缓存则从数据库中读取
			pbCategory CategoryData = Cache.pbCategory.Load(CategoryID);
			// A cache hit returns at once and skips opening the session.
			if (CategoryData != null)
			{
				return CategoryData;
			}

			DataSession.Open();
			// 根据ID读取度数据
			object CategoryObject = DataSession.Load(typeof(pbCategory), CategoryID);
			
			// The `as` cast yields null if the loaded object is not a pbCategory.
			CategoryData = CategoryObject as pbCategory;
			DataSession.Close();

			// 如果读取出错,返回null
			if (CategoryData.ID != CategoryID)
			{
				// An entity whose ID differs from the requested one is treated as not found and is
				// not cached.
				return null;
			}

			// 保存到缓存中去
			Cache.pbCategory.Insert(CategoryData);

			// 返回实体
			return CategoryData;
		}

		/// <summary>
        /// 读取一条分类信息
		/// </summary>
		public pbCategory LoadData(int ModuleID, string Name)
		{
			// 参数检查
			if (ModuleID < 1 || string.IsNullOrEmpty(Name))
			{
				return null;
			}

			// 先查询缓存, 看是否存在, 避免去数据表中查询
			pbCategory CategoryData = Cache.pbCategory.Load(ModuleID, Name); if (CategoryData != null) { return CategoryData; }

			// 查询是否已经存在
			DataSession.Open();
			// Matches on both ModuleID and Name, so the same name may exist under another module;
			// only the first row is fetched.
			ICriteria Criteria = DataSession.CreateCriteria(typeof(pbCategory));
			Criteria.Add(new EqExpression("ModuleID", ModuleID));
			Criteria.Add(new EqExpression("Name", Name));
			Criteria.SetMaxResults(1);
			IList List = Criteria.List();
			DataSession.Close();

			// 找到记录
			if (List.Count > 0)
			{
				// Only a found row is cached; a miss returns the null left over from the cache
				// lookup.
				CategoryData = (pbCategory)List[0];
		
				// 保存到缓存中去
				Cache.pbCategory.Insert(CategoryData);
			}

			return CategoryData;
		}

		#endregion -- LoadData

		#region -- Load DataSet & DataReader

		#region 获取总记录总数
		/// <summary>
		/// 获取总记录总数
		/// </summary>
		public int RecordCount(string ModuleTypeName, int ModuleID, int ParentID)
		{
            // The type name is turned into its numeric TypeID, which is what the queries and cache
            // keys use.
            int ModuleType = Braletro.Common.ModuleType.Get(ModuleTypeName).TypeID;

			// 如果有缓存，先查询缓存
			if (AppSetting.IndexCacheLevel > 1)
			{
				// With the index cache on, the full unpaged ID list (-1, -1) is fetched or reused,
				// and its length is the count.
				IList IDList = GetIDList(ModuleType, ModuleID, ParentID, -1, -1);

				return IDList.Count;
			}

			// 其他情况直接查数据库
			// 设置从数据库中读取
			DataSession.Open();
			// The COUNT(*) query has no ordering and no paging, so its enumerable holds a single
			// value, read as the first element and cast to int.
			IQuery Query = QueryBuild("SELECT COUNT(*)", false, ModuleType, ModuleID, ParentID, -1, -1);
			System.Collections.IEnumerator Enumerator = Query.Enumerable().GetEnumerator();
			Enumerator.MoveNext();
			int RecordCount = (int)Enumerator.Current;
			DataSession.Close();
			
			return RecordCount;
		}
		#endregion 获取总记录总数

		#region 获取分类列表 DataSet
		/// <summary>
		/// 获取分类列表 DataSet
		/// </summary>
		/// <param name="ModuleID">根据模块ID获取</param>
		/// <param name="ParentID">根据分类ParentId获取</param>
		/// <param name="FirstResult">开始记录位置</param>
		/// <param name="MaxResults">每次返回的记录最大数目</param>
		/// <returns>DataSet</returns>
		public DataSet LoadDataSet(string ModuleTypeName, int ModuleID, int ParentID, int FirstResult, int MaxResults)
		{
            // The page is assembled from the entity cache when CacheLevel is above 1; otherwise
            // the whole page is read in one query.
            int ModuleType = Braletro.Common.ModuleType.Get(ModuleTypeName).TypeID;

			// 如果有缓存, 把数据查出来重新组成数据
			if (AppSetting.CacheLevel > 1)
			{
				DataSession.Open();

				// 获取符合条件的ID数组
				IList IDList = GetIDList(ModuleType, ModuleID, ParentID, FirstResult, MaxResults);

				Entity.pbCategory CategoryData;

				// 用于查询的ID
				ArrayList QueryIDList = new ArrayList();
				ArrayList NullCacheIDList = new ArrayList();

				// Negative paging values mean "from the start" and "no limit". They are normalised
				// only after GetIDList has already received the raw values.
				if (FirstResult < 0)
				{
					FirstResult = 0;
				}

                if (MaxResults < 0)
                {
                    MaxResults = int.MaxValue;
                }

				// 先分析在缓存中存在什么不存在什么
				// 分二种情况, 索引缓存返回全部ID, 或查询时已按分页条件返回ID
				if (AppSetting.IndexCacheLevel > 1)
				{
					// Here IDList holds every ID, so the page is cut from it. Example: FirstResult
					// 20, MaxResults 10, 57 IDs gives indexes 20 to 29.
					for(int i = FirstResult; i < IDList.Count && i - FirstResult < MaxResults; i++)
					{
						// 尝试从缓存中取...
						CategoryData = Cache.pbCategory.Load((int)IDList[i]);
						QueryIDList.Add(IDList[i]);
						if (CategoryData == null)
						{
							NullCacheIDList.Add(IDList[i]);
						}
					}
				}
				else
				{
					// Here IDList already holds only the page, so i - FirstResult indexes it from
					// 0. Example: FirstResult 20 reads IDList[0] to IDList[9].
					for(int i = FirstResult; i - FirstResult < IDList.Count && i - FirstResult < MaxResults; i++)
					{
						// 尝试从缓存中取...
						CategoryData = Cache.pbCategory.Load((int)IDList[i - FirstResult]);
						QueryIDList.Add(IDList[i - FirstResult]);
						if (CategoryData == null)
						{
							NullCacheIDList.Add(IDList[i - FirstResult]);
						}
					}
				}

				// 读取其他信息
				if (NullCacheIDList.Count > 0)
				{
					// 查询符合条件数据
					ICriteria CategoryCriteria = DataSession.CreateCriteria(typeof(pbCategory));
					// Builds one query of the form ID = a OR ID = b ... for all cache misses, so
					// they are fetched in a single round trip.
					Disjunction DisjunctionExpression = new Disjunction();
					for (int i = 0; i < NullCacheIDList.Count; i++)
					{
						DisjunctionExpression.Add(Expression.Eq("ID", NullCacheIDList[i]));
					}
					CategoryCriteria.Add(DisjunctionExpression);
					IList CategoryList = CategoryCriteria.List();
					//以上取得分类

					//重新组合进入缓存
					for (int i = 0; i < CategoryList.Count; i++)
					{
						CategoryData = (pbCategory)CategoryList[i];
						// Each fetched row is cached so the LoadData loop below finds it without
						// another query.
						Cache.pbCategory.Insert(CategoryData);
					}
				}

				IList CategoryArray = new ArrayList();

				// Walking QueryIDList keeps the order of the ID list, which QueryBuild sorted,
				// instead of the order the disjunction query returned.
				for (int i = 0; i < QueryIDList.Count; i++)
				{
					CategoryData = LoadData((int)QueryIDList[i]);
					CategoryArray.Add(CategoryData);
				}

				DataSession.Close();

				//返回DataSet
				return NhibernateTools.ConvertDataSet(CategoryArray, typeof(pbCategory));
			}

			// 设置从数据库中读取
			DataSession.Open();
			// The empty select selects whole entities, sorted and paged by QueryBuild.
			IQuery Query = QueryBuild(string.Empty, true, ModuleType, ModuleID, ParentID, FirstResult, MaxResults);
			IList List = Query.List();
			DataSession.Close();
			
			return NhibernateTools.ConvertDataSet(List, typeof(pbCategory));
		}

		/// <summary>
		/// 获取当前符合条件的总记录数的ID数组!
		/// </summary>
		private IList GetIDList(int ModuleType, int ModuleID, int ParentID, int FirstResult, int MaxResults)
		{
			IList  List;

			if (AppSetting.IndexCacheLevel > 1)
			{
                // The key holds all three filter values, -1 included, in the format that
                // CleanIndexCache rebuilds when it removes entries.
                string CacheKey = AppSetting.CacheName + "_pbCategory_IDList_ModuleType_" + ModuleType
                    + "_ModuleID_" + ModuleID
                    + "_ParentID_" + ParentID
                    ;

                // 当前查询条件的ID数组
                if (Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheKey) != null)
				{
                    // The cached list is the complete unpaged ID list; callers apply paging
                    // themselves.
                    List = Braletro.Common.Helper.Caching.Cache<IList>.Get(CacheKey);
				}
				else
				{
					DataSession.Open();
					// The list is built without paging (-1, -1) so one cached entry can serve
					// every page of the same filter.
					IQuery Query = QueryBuild("SELECT pbCategory.ID", true, ModuleType, ModuleID, ParentID, -1, -1);
					List = Query.List();
					DataSession.Close();
                    // Cached for AppSetting.CacheTimeOut seconds at high priority.
                    Braletro.Common.Helper.Caching.Cache<IList>.Insert(CacheKey, List, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.High);
				}
			}
			else
			{
				DataSession.Open();
				// With the index cache off, paging is applied in the query itself, so the list
				// holds only the requested page.
				IQuery Query = QueryBuild("SELECT pbCategory.ID", true, ModuleType, ModuleID, ParentID, FirstResult, MaxResults);
				List = Query.List();
				DataSession.Close();
			}

			return List;
		}

		/// <summary>
		/// Builds an HQL query over pbCategory. Each filter argument above -1 adds an AND condition
		/// and later binds a parameter of the same name. FirstResult and MaxResults above -1 set
		/// paging.
		/// </summary>
		private IQuery QueryBuild(string Select, bool NeedOrder, int ModuleType, int ModuleID, int ParentID, int FirstResult, int MaxResults)
		{
			//用于创建Hql
			HQL HQLObject = new HQL();

			HQLObject.Select = Select;
			HQLObject.From = "FROM Braletro.Public.Entity.pbCategory as pbCategory";

			// 是否需要排序
			if (NeedOrder)
			{
				// Sorts by Order, then by AddTime, with the direction flags given to HQL; count
				// queries skip this.
				HQLObject.OrderExpressionSet("pbCategory.Order", true);
				HQLObject.OrderExpressionSet("pbCategory.AddTime", false);
			}
			if (ModuleType > -1)
			{
				HQLObject.WhereExpressionSet("ModuleType = :ModuleType","AND");
			}

			if (ModuleID > -1)
			{
				HQLObject.WhereExpressionSet("ModuleID = :ModuleID","AND");
			}

			if (ParentID > -1)
			{
				HQLObject.WhereExpressionSet("ParentID = :ParentID","AND");
			}

			//从hql获取IQuery对像
			IQuery Query = this.DataSession.CreateQuery(HQLObject.GetHQL());

            // Parameters must be bound under the same conditions that added them to the where
            // clause, or the query would have unbound or unknown names.
            if (ModuleType > -1)
            {
                Query.SetInt32("ModuleType", ModuleType);
            }

			if (ModuleID > -1)
			{
				Query.SetInt32("ModuleID", ModuleID);
			}

			if (ParentID > -1)
			{
				Query.SetInt32("ParentID", ParentID);
			}

			if (FirstResult > -1)
			{
				Query.SetFirstResult(FirstResult);
			}
			if (MaxResults > -1)
			{
				Query.SetMaxResults(MaxResults);
			}

			//结果集
			return Query;
		}

		#endregion 获取分类列表 DataSet

		#endregion -- Load DataSet & DataReader

		#region -- 创建分类
		/// <summary>
		/// 创建分类实体
		/// </summary>
		public int Add(string ModuleTypeName, 
			int ModuleID,
			int ParentID,
			string Name,
			string DisplayName,
			string Description,
			string Icon,
			bool Visible)
		{
            // ModuleType, ModuleID and ParentID are range-checked before the text fields; ParentID
            // may be 0, the other two must be at least 1.
            int ModuleType = Braletro.Common.ModuleType.Get(ModuleTypeName).TypeID;

			// 模块 类型检查
			if (ModuleType < 1 || ModuleType > int.MaxValue)
			{
				throw new Braletro.Common.Exception.ParamsError("ModuleType", "模块类别", 0, int.MaxValue);
			}

			// 模块 ID 检查
			if (ModuleID < 1 || ModuleID > int.MaxValue)
			{
				throw new Braletro.Common.Exception.ParamsError("ModuleID", "模块ID", 0, int.MaxValue);
			}

			// 所属父级 ID 检查
			if (ParentID < 0 || ParentID > int.MaxValue)
			{
				throw new Braletro.Common.Exception.ParamsError("ParentID", "所属父级ID", 0, int.MaxValue);
			}

			// 分类名称 检查
			bool IsError;
			// SafeFilter returns the filtered text and sets IsError when the value breaks its
			// rules; the numbers passed are the allowed length range, here 1 to 20.
			Name = TextCheck.SafeFilter(Name,
				string.Empty,
				1,
				20,
				"1111110",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("Name", "分类名称", 1, 20, "1111110");
			}

			// 显示名称 检查
			DisplayName = TextCheck.SafeFilter(DisplayName,
				string.Empty,
				2,
				255,
				"1111100",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("DisplayName", "显示名称", 2, 255, "1111100");
			}

			// 分类描述 检查
			Description = TextCheck.SafeFilter(Description,
				string.Empty,
				0,
				2000,
				"1111100",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("Description", "分类描述", 0, 2000, "1111100");
			}

			// 分类图标 检查
			Icon = TextCheck.SafeFilter(Icon,
				string.Empty,
				0,
				60,
				"1111110",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("Icon", "分类图标", 0, 60, "1111110");
			}

			// 检查分类是否已存在
			pbCategory CheckCategoryData = LoadData(ModuleID, Name);
			if (CheckCategoryData != null)
			{
				throw new Braletro.Common.Exception.Other("分类名称已被使用,不允许重复使用!");
			}

			// 查询所有分类, 找出最大的值
			int Order = 0;

			DataSession.Open();
			ICriteria Criteria = DataSession.CreateCriteria(typeof(pbCategory));
			// Finds the largest Order among categories with the same ParentID, across all modules,
			// by sorting on Order and taking one row.
			Criteria.Add(new EqExpression("ParentID", ParentID));
			Criteria.AddOrder(new Order("Order", false));
			Criteria.SetMaxResults(1);
			IList List = Criteria.List();
			if (List.Count > 0)
			{
				Order = ((pbCategory)List[0]).Order;
			}
			
			pbCategory CategoryData;
			try
			{
				CategoryData = new pbCategory();
				CategoryData.ModuleType = ModuleType;
				CategoryData.ModuleID = ModuleID;
				CategoryData.ParentID = ParentID;
				CategoryData.Name = Name;
				CategoryData.DisplayName = DisplayName;
				CategoryData.Description = Description;
				CategoryData.Icon = Icon;
				CategoryData.Visible = Visible;
				// The new category goes last among its siblings. Example: a highest Order of 4
				// gives 5; no siblings gives 1.
				CategoryData.Order = Order + 1;
				CategoryData.ViewCount = 0;
				CategoryData.AddTime = DateTime.Now;
				CategoryData.UpdateTime = DateTime.Now;
			}
			catch (Exception ex)
			{
				throw new Braletro.Common.Exception.CreateEntity(ex);
			}

			// Saving through the protected Add assigns the ID returned here.
			return Add(CategoryData).ID;
		}
		#endregion 创建分类
		
		#region -- 修改分类
		/// <summary>
		/// 修改分类
		/// </summary>
		public void Update(
			int CategoryID,
			string Name,
			string DisplayName,
			string Description,
			string Icon,
			bool Visible)
		{
			bool IsError;

			// 初始化实体
			pbCategory CategoryData = LoadData(CategoryID);
			if (CategoryData == null)
			{
				// 找不到指定的分类
				throw new Braletro.Common.Exception.DataIsNull("日志分类");
			}
			
			// 分类名称 检查
			Name = TextCheck.SafeFilter(Name,
				string.Empty,
				1,
				20,
				"1111110",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("Name", "分类名称", 1, 20, "1111110");
			}

			// 显示名称 检查
			DisplayName = TextCheck.SafeFilter(DisplayName,
				string.Empty,
				2,
				255,
				"1111100",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("DisplayName", "显示名称", 2, 255, "1111100");
			}

			// 分类描述 检查
			Description = TextCheck.SafeFilter(Description,
				string.Empty,
				0,
				2000,
				"1111100",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("Description", "分类描述", 0, 2000, "1111100");
			}

			// 分类图标 检查
			Icon = TextCheck.SafeFilter(Icon,
				string.Empty,
				0,
				60,
				"1111110",
				false,
				out IsError);
			if (IsError)
			{
				throw new Braletro.Common.Exception.ParamsError("Icon", "分类图标", 0, 60, "1111110");
			}

			// 编辑后如果找到同名并且ID不相同则抛出不允许编辑的错误
			pbCategory CheckCategoryData = LoadData(CategoryData.ModuleID, Name);
			// A same-name match is allowed only when it is this category itself.
			if (CheckCategoryData != null && CheckCategoryData.ID != CategoryData.ID)
			{
				throw new Braletro.Common.Exception.Other("目录名称与其他分类重复,请更换后再试!");
			}
			CheckCategoryData = null;

			// ModuleType, ModuleID and ParentID are not changed here, so the keys removed now are
			// the same ones removed again after saving.
			CleanIndexCache(CategoryData);

			// 保存实体
			try
			{
				CategoryData.Name = Name;
				CategoryData.DisplayName = DisplayName;
				CategoryData.Description = Description;
				CategoryData.Icon = Icon;
				CategoryData.Visible = Visible;
				CategoryData.UpdateTime = DateTime.Now;
			}
			catch (Exception ex)
			{
				throw new Braletro.Common.Exception.UpdateEntity(ex);
			}

			// 修改并保存到数据库
			Update(CategoryData);
		}
		#endregion 修改分类

		#region -- 删除分类
		/// <summary>
		/// 删除指定分类, 分类下的文章转移到目标分类或一并删除
		/// </summary>
		public void Delete(int CategoryID, int MoveToCategoryID)
		{
            pbCategory CategoryData = null;
            pbCategory MoveToCategoryData = null;

            // 初始化实体
            CategoryData = LoadData(CategoryID);
            if (CategoryData == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("日志分类");
            }

            // A positive target must exist. The target is looked up before any article rows are
            // touched.
            if (MoveToCategoryID > 0)
            {
                MoveToCategoryData = LoadData(MoveToCategoryID);
                if (MoveToCategoryData == null)
                {
                    throw new Braletro.Common.Exception.DataIsNull("日志转移目标分类");
                }
            }
			
			// 获取所有有关日志信息
			IQuery Query = null;

			// Any value of 0 or above takes the move branch, including 0, which the check above
			// does not load.
			if (MoveToCategoryID > -1) // 移动数据
			{
				Assembly ArticleAssembly;
				object ArticleCategoryIdField;
				string ArticleTableName, ArticleCategoryIdColumnName;;

				try
				{
					//标准配置设定
					ArticleAssembly = Assembly.Load(new AssemblyName("Braletro.Article"));
					ArticleCategoryIdField = null;

					// Reads the static __CategoryID field of bgArticle by reflection (GetValue
					// with null) and uses its string value as the property name whose mapped
					// column is looked up.
					ArticleCategoryIdField = ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle").GetField("__CategoryID").GetValue(ArticleCategoryIdField);
					if (ArticleCategoryIdField != null)
					{
						ArticleTableName = Nht.GetTableName(ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle"));
						ArticleCategoryIdColumnName = Nht.GetColumnName(ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle"), ArticleCategoryIdField.ToString());
						Query = DataSession.CreateSQLQuery(
							"UPDATE " + ArticleTableName + " SET " +
							ArticleCategoryIdColumnName + " = :MoveToCategoryID WHERE " +
							ArticleCategoryIdColumnName + " = :CategoryID"
							, "bgArticle", ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle"));
						Query.SetInt32("MoveToCategoryID", MoveToCategoryID);
					}
				}
				catch { }
			}
			else
			{
				Assembly ArticleAssembly;
				object ArticleCategoryIdField;

				string ArticleTableName, ArticleCategoryIdColumnName;;

				try
				{
					//标准配置设定
					ArticleAssembly = Assembly.Load(new AssemblyName("Braletro.Article"));
					ArticleCategoryIdField = null;

					ArticleCategoryIdField = ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle").GetField("__CategoryID").GetValue(ArticleCategoryIdField);
					if (ArticleCategoryIdField != null)
					{
						ArticleTableName = Nht.GetTableName(ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle"));
						ArticleCategoryIdColumnName = Nht.GetColumnName(ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle"), ArticleCategoryIdField.ToString());
						// With a negative MoveToCategoryID, all articles in the category are
						// deleted instead of moved.
						Query = DataSession.CreateSQLQuery(
							"DELETE FROM " + ArticleTableName +
							" WHERE " +
							ArticleCategoryIdColumnName + " = :CategoryID"
							, "bgArticle", ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle"));
					}
				}
				catch { }
			}

			if (Query != null)
			{
				// CategoryID is bound here because both the UPDATE and the DELETE statements use
				// it.
				Query.SetInt32("CategoryID", CategoryID);
				Query.UniqueResult();
                Query = null;
			}

			// 删除实体
			Delete(CategoryData);
		}
		#endregion 删除分类

		#region 插入修改删除操作
		/// <summary>
		/// 创建一个分类实体
		/// </summary>
		protected pbCategory Add(pbCategory CategoryData)
		{
			// 写入数据库
			try
			{
				// Flush pushes the insert to the database before the session is closed in finally;
				// any failure is wrapped in InsertData.
				DataSession.Open();
				// 开始写入数据操作
				DataSession.Save(CategoryData);
				// 同步到数据库
				DataSession.Flush();

			}
			catch (Exception ex)
			{
				throw new Braletro.Common.Exception.InsertData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			
			// Cache keys are removed only after a successful save, since an exception skips this
			// line.
			CleanIndexCache(CategoryData);

			return CategoryData;
		}

		/// <summary>
		/// 修改一个分类实体
		/// </summary>
		protected void Update(pbCategory CategoryData)
		{
			// 写入数据库
			try
			{
				DataSession.Open();

				// 开始写入数据操作
				DataSession.Update(CategoryData);
				// 同步到数据库
				DataSession.Flush();
			}
			catch (Exception ex)
			{
				throw new Braletro.Common.Exception.UpdateData(ex);
			}
			finally
			{
				DataSession.Close();
			}
			
			// 更新缓存
			Cache.pbCategory.Update(CategoryData);
			
			//只清除本应用程序的缓存
			CleanIndexCache(CategoryData);
		}

		/// <summary>
		/// 删除一个分类实体
		/// </summary>
		protected void Delete(pbCategory CategoryData)
		{
			DataSession.Open();
			
			try
			{
				DataSession.Delete(CategoryData);
				DataSession.Flush();
			}
			catch (Exception ex)
			{
				throw new Braletro.Common.Exception.DeleteData(ex);
			}
			finally
			{
				DataSession.Close();
			}

			// 删除缓存
			Cache.pbCategory.Delete(CategoryData.ID);

			//清除缓存
            Braletro.Common.Helper.Caching.Cache<ArrayList>.Clear();
		}
		#endregion 插入修改删除操作

		#region 缓存处理
		/// <summary>
		/// 清除缓存
		/// 这个方法必须在完成数据库的Update后才可以调用
		/// </summary>
		public void CleanIndexCache(pbCategory CategoryData)
		{
			// Each field is paired with -1, the "no filter" value, giving 2 × 2 × 2 = 8 keys.
			// Example: ModuleType 3, ModuleID 5, ParentID 0 removes keys from
			// "ModuleType_-1_ModuleID_-1_ParentID_-1" up to "ModuleType_3_ModuleID_5_ParentID_0".
			string[] ModuleTypes = new string [2]{"-1", CategoryData.ModuleType.ToString()};
			string[] ModuleIDs = new string[2]{"-1", CategoryData.ModuleID.ToString()};
			string[] ParentIds = new string[2] { "-1", CategoryData.ParentID.ToString() };

			string CleanKey;

			for (int ModuleTypesId = 0; ModuleTypesId < ModuleTypes.Length; ModuleTypesId++)
			{
				for (int ModuleIDId = 0; ModuleIDId < ModuleIDs.Length; ModuleIDId++)
				{
					for (int ParentIDId = 0; ParentIDId < ParentIds.Length; ParentIDId++)
					{
						// The key text must match the format built in GetIDList exactly, or stale
						// lists would stay cached.
						CleanKey = new StringBuilder()
							.Append(AppSetting.CacheName).Append("_pbCategory_IDList_ModuleType_").Append(ModuleTypes[ModuleTypesId])
							.Append("_ModuleID_").Append(ModuleIDs[ModuleIDId])
							.Append("_ParentID_")
							.Append(ParentIds[ParentIDId])
							.ToString();

						Braletro.Common.Helper.Caching.Cache<IList>.Delete(CleanKey);
					}
				}
			}
		}
		#endregion 缓存处理

		#endregion -- 属性方法
	}
}
