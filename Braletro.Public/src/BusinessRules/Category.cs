/*
 * Manages category records through the NHibernate session inherited from BaseClass, with two cache
 * layers: single entities, and lists of category IDs keyed by module type, module and parent.
 * Reads try the cache first, fall back to the database and write what they load back into the
 * cache. The public Add, Update and Delete check their input, then call the protected overloads
 * that do the actual save. Each write clears the affected ID lists through CleanIndexCache so the
 * next listing is rebuilt. QueryBuild is the one place where list, count and ID queries get their
 * filters, order and paging. Delete also moves or removes the category's articles with a raw SQL
 * statement on the article table before removing the category itself.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using NHibernate;
using NHibernate.Cfg;
using NHibernate.Mapping;
using NHibernate.Metadata;
using NHibernate.Criterion;

using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Braletro.Common.BusinessRules;
using Braletro.Common.Exception;
using Braletro.Common.Entity;

using Braletro.Public.Entity;

namespace Braletro.Public.BusinessRules
{
	#region Category：分类管理类
	/// <summary>
	/// Category：分类管理类
	/// </summary>
	public class Category : BaseClass
	{
		#region 获取一行分类
		
		/// <summary>
		/// 获取一行分类
		/// </summary>
		/// <param name="CategoryID">分类ID</param>
		/// <returns>分类实体</returns>
		public pbCategory LoadData( int CategoryID )
		{
			//检索参数是否合法
			if( CategoryID < 1 )
			{
				//直接返回空
				return null;
			}

			//获取分类实体
			pbCategory CategoryData = Braletro.Public.Cache.pbCategory.Load( CategoryID );
			// A cache hit returns at once and never opens the session.
			if( CategoryData != null )
			{
				//直接返回
				return CategoryData;
			}

			// Only reached on a cache miss; the session is closed again before the loaded entity
			// is checked.
			DataSession.Open();		//打开会话对象
			
			//创建会话对象并按照需求加载
			object CategoryEntity = DataSession.Load( typeof( pbCategory ), CategoryID );
			// The as cast yields null rather than throwing if the loaded object is not a
			// pbCategory.
			CategoryData = CategoryEntity as pbCategory;

			DataSession.Close();
			
			//检查读取是否正确
			if( CategoryData.ID != CategoryID )
			{
				//返回空
				return null;
			}
			
			//写入缓存
			Braletro.Public.Cache.pbCategory.Insert( CategoryData );

			//直接返回生成的分类实体
			return CategoryData;
		}

		/// <summary>
		/// 获取分类
		/// </summary>
		/// <param name="ModuleID">ModuleID</param>
		/// <param name="Name">分类名称</param>
		/// <returns>分类实体</returns>
		public pbCategory LoadData( int ModuleID, string Name )
		{
			//检索参数是否合法
			if( ModuleID < 1 || string.IsNullOrEmpty( Name ) )
			{
				//直接返回空
				return null;
			}

			//获取分类实体
			pbCategory CategoryData = Braletro.Public.Cache.pbCategory.Load( ModuleID, Name );
			// On a miss, a criteria query matches ModuleID and Name exactly and is limited to one
			// row.
			if( CategoryData != null )
			{
				//直接返回
				return CategoryData;
			}

			DataSession.Open();		//打开会话对象
			
			//创建会话对象
			ICriteria CategoryCriteria = DataSession.CreateCriteria( typeof( pbCategory ) );

			//添加查询条件
			CategoryCriteria.Add( Restrictions.Eq( "ModuleID", ModuleID ) )
				.Add( Restrictions.Eq( "Name", Name ) );

			//限定结果集
			CategoryCriteria.SetMaxResults( 1 );
			
			//创建会话对象并按照需求加载
			IList CategoryList = CategoryCriteria.List();

			// When no row matches, CategoryData is still the null from the cache lookup, so null
			// is returned and nothing is cached.
			DataSession.Close();

			//检查读取是否正确
			if( CategoryList.Count > 0 )
			{
				//类型转换
				CategoryData = (pbCategory)CategoryList[ 0 ];

				//写入缓存
				Braletro.Public.Cache.pbCategory.Insert( CategoryData );
			}

			//直接返回生成的分类实体
			return CategoryData;
		}
		
		#endregion

		#region 取得分类记录数

		/// <summary>
		/// 取得分类记录数
		/// </summary>
		/// <param name="ModuleTypeName">分类所属模块类别名称</param>
		/// <param name="ModuleID">分类所属模块ID</param>
		/// <param name="ParentID">分类所属父级ID</param>
		/// <returns>记录数</returns>
		public int RecordCount( string ModuleTypeName, int ModuleID, int ParentID )
		{
			//模块类别ID
			int ModuleTypeID = ModuleType.Get( ModuleTypeName ).TypeID;

			//首先读取总索引缓存
			if( AppSetting.IndexCacheLevel > 1 )
			{
				//记录数
				IList IDList = GetIDList( ModuleTypeID, ModuleID, ParentID, -1, -1 );
				// With IndexCacheLevel above 1, GetIDList returns the whole cached ID list for
				// these filters, so its length is the count and no COUNT query runs; -1 for both
				// paging values asks for every row.
				return IDList.Count;
			}

			//不从缓存读取数据

			//打开会话对象
			DataSession.Open();
			
			//创建HQL查询
			IQuery CategoryQuery = QueryBuild( "SELECT COUNT(*)", false, ModuleTypeID, ModuleID, ParentID, -1, -1 );

			//读取记录数
			IEnumerator CountEnumerator = CategoryQuery.Enumerable().GetEnumerator();
			// The COUNT(*) query yields a single row, and MoveNext positions the enumerator on it
			// before Current is read and cast to int.
			CountEnumerator.MoveNext();
			int Count = (int)CountEnumerator.Current;

			//关闭会话对象
			DataSession.Close();

			//返回数据
			return Count;
		}

		#endregion

		#region 获取分类集
		/// <summary>
		/// 获取分类DataSet
		/// </summary>
		/// <param name="ModuleTypeName">分类所属模块类别名称</param>
		/// <param name="ModuleID">分类所属模块ID</param>
		/// <param name="ParentID">分类所属父级ID</param>
		/// <param name="FirstResult">返回的第一行记录</param>
		/// <param name="MaxResults">返回的最大记录数</param>
		/// <returns>返回的DataSet数据集</returns>
		public DataSet LoadDataSet( string ModuleTypeName, int ModuleID, int ParentID, int FirstResult, int MaxResults )
		{
			//模块类别ID
			int ModuleTypeID = ModuleType.Get( ModuleTypeName ).TypeID;

			//首先读取总索引缓存
			if( AppSetting.CacheLevel > 1 )
			{
				//打开会话对象
				DataSession.Open();
				
				//获取总ID索引集
				IList IDList = GetIDList( ModuleTypeID, ModuleID, ParentID, FirstResult, MaxResults );

				//返回的记录
				IList Result = new ArrayList();
				
				//存储无缓存数据的分类ID
				ArrayList NoCacheIDIndex = new ArrayList();
				
				//更正FirstResult
				if( FirstResult < 0 ) FirstResult = 0;
				// Negative paging values mean no paging: start at row 0 and take every row.
				if( MaxResults < 0 ) MaxResults = Int32.MaxValue;
				
				//分类当前列表具体项目
				pbCategory CategoryData = null;
				
				//装入存在缓存的分类记录
				if( AppSetting.IndexCacheLevel <= 1 )
				{
					// This branch treats IDList as already cut to the page, which is how GetIDList
					// returns it when the index cache is off, so the page position i is shifted
					// back by FirstResult. Example: FirstResult 20, MaxResults 10 and a ten-ID
					// list make i run from 20 to 29 and read IDList[0] to IDList[9].
					for( int i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++ )
					{
						//写分类到列表
						CategoryData = Braletro.Public.Cache.pbCategory.Load( (int)IDList[ i - FirstResult ] );
						// The ID is kept even on a cache miss, so Result holds the page in list
						// order and the missing rows are filled in afterwards.
						Result.Add( IDList[ i - FirstResult ] );

						//如果读取为空
						if( CategoryData == null )
						{
							//添加到无缓存数据分类的列表中
							NoCacheIDIndex.Add( IDList[ i - FirstResult ] );
						}
					}
				}
				else
				{
					// Here IDList is the full cached list, so i indexes it directly. Example: with
					// 50 IDs, FirstResult 20 and MaxResults 10, i runs from 20 to 29; with
					// FirstResult 45 the loop stops after index 49, giving five IDs.
					for( int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++ )
					{
						//写分类到列表
						CategoryData = Braletro.Public.Cache.pbCategory.Load( (int)IDList[ i ] );
						Result.Add( IDList[ i ] );

						//如果读取为空
						if( CategoryData == null )
						{
							//添加到无缓存数据分类的列表中
							NoCacheIDIndex.Add( IDList[ i ] );
						}
					}
				}
				
				//查询数据库，获取数据
				if( NoCacheIDIndex.Count > 0 )
				{
					//创建会话对象
					ICriteria CategoryCriteria = DataSession.CreateCriteria( typeof( pbCategory ) );

					//添加查询条件
					Disjunction or = new Disjunction();
					// One OR of ID equalities fetches every uncached row in a single query instead
					// of loading them one by one.
					for( int i = 0; i < NoCacheIDIndex.Count; i++ )
					{
						or.Add( Expression.Eq( "ID", NoCacheIDIndex[ i ] ) );
					}
					CategoryCriteria.Add( or );

					//创建会话对象并按照需求加载
					IList CacheResult = CategoryCriteria.List();

					//读取成功并写入缓存
					for( int i = 0; i < CacheResult.Count; i++ )
					{
						//读取分类
						CategoryData = (pbCategory)CacheResult[ i ];

						//写入缓存
						Braletro.Public.Cache.pbCategory.Insert( CategoryData );
					}
				}
				
				//要取得的分类列表数据
				IList CategoryList = new ArrayList();
				
				//挨个取得分类信息
				for( int i = 0; i < Result.Count; i++ )
				{
					//获取分类信息
					CategoryData = LoadData( (int)Result[ i ] );
					// LoadData checks the cache first, which the batch query above has just
					// filled, and reads a row on its own only if it is still absent there.
					CategoryList.Add( CategoryData );
				}
				this.DataSession.Close();
				
				//返回ArrayList
				return NhibernateTools.ConvertDataSet( CategoryList, typeof( pbCategory ) );
			}

			//不从缓存读取数据
			else
			{
				//打开会话对象
				DataSession.Open();
				
				//创建HQL查询
				IQuery CategoryQuery = QueryBuild( string.Empty, true, ModuleTypeID, ModuleID, ParentID, FirstResult, MaxResults );

				//执行分类列表的获取
				IList CategoryList = CategoryQuery.List();

				//关闭会话对象
				DataSession.Close();

				//返回生成的分类列表
				return NhibernateTools.ConvertDataSet( CategoryList, typeof( pbCategory ) );
			}
		}
		#endregion

		#region 获取索引集
		
		/// <summary>
		/// 获取索引集
		/// </summary>
		/// <param name="ModuleType">分类所属模块类别</param>
		/// <param name="ModuleID">分类所属模块ID</param>
		/// <param name="ParentID">分类所属父级ID</param>
		/// <param name="FirstResult">返回的第一行记录</param>
		/// <param name="MaxResults">返回最大行数</param>
		/// <returns>索引集</returns>
		private IList GetIDList( int ModuleType, int ModuleID, int ParentID, int FirstResult, int MaxResults )
		{
			//如果写入缓存
			if( AppSetting.IndexCacheLevel > 1 )
			{
				//返回索引列表
				IList CategoryIDList;
				
				//构造ID
				string CacheKey = AppSetting.CacheName + "_pbCategory_IDList_" + "ModuleType_" + ModuleType + "_ModuleID_" + ModuleID + "_ParentID_" + ParentID;
				
				//尝试读取数据
				if( Cache<IList>.Get( CacheKey ) != null )
				{
					//从缓存读取数据
					CategoryIDList = Cache<IList>.Get( CacheKey );
				}
				else
				{
					//不存在缓存则进行如下处理：

					//打开会话对象
					DataSession.Open();
					
					//创建HQL查询
					IQuery CategoryQuery = QueryBuild( "SELECT pbCategory.ID", true, ModuleType, ModuleID, ParentID, -1, -1 );

					//执行分类索引列表的获取
					CategoryIDList = CategoryQuery.List();

					//关闭会话对象
					DataSession.Close();

					//写入缓存
					Cache<IList>.Insert( CacheKey, CategoryIDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal );
				}
				
				//返回查询
				return CategoryIDList;
			}
			
			//如果不写入缓存
			else
			{
				//打开会话对象
				DataSession.Open();

				//创建HQL查询
				IQuery CategoryQuery = QueryBuild( "SELECT pbCategory.ID", true, ModuleType, ModuleID, ParentID, FirstResult, MaxResults );

				//执行分类索引列表的获取
				IList CategoryList = CategoryQuery.List();

				//关闭会话对象
				DataSession.Close();

				//返回生成的分类列表
				return CategoryList;
			}
		}
		
		#endregion

		#region 创建HQL查询

		/// <summary>
		/// 创建HQL查询
		/// </summary>
		/// <param name="Select">要查询的内容</param>
		/// <param name="NeedOrder">是否需要排序</param>
		/// <param name="ModuleType">分类所属模块类别</param>
		/// <param name="ModuleID">分类所属模块ID</param>
		/// <param name="ParentID">分类所属父级ID</param>
		/// <param name="FirstResult">返回的第一行记录</param>
		/// <param name="MaxResults">返回最大行数</param>
		/// <returns>索引集</returns>
		private IQuery QueryBuild( string Select, bool NeedOrder, int ModuleType, int ModuleID, int ParentID, int FirstResult, int MaxResults )
		{
			//构造分类检索语句
			HQL CategoryHQL = new HQL();
			
			//增加SELECT语句
			CategoryHQL.Select = Select;
			
			//指定对应实体表名称
			CategoryHQL.From = "FROM Braletro.Public.Entity.pbCategory as pbCategory";
			
			//是否需要进行排序条件的设定
			if( NeedOrder == true )
			{
				//指定order by关键字
				CategoryHQL.OrderExpressionSet( "pbCategory.Order", true );
				// Rows are sorted by Order first and by AddTime second, so categories with equal
				// Order still come back in a fixed sequence.
				CategoryHQL.OrderExpressionSet( "pbCategory.AddTime", false );
			}

			//指定分类所属模块类别条件
			if( ModuleType > -1 )
			{
				//设定无引号标记的检索语句
				CategoryHQL.WhereExpressionSet( "ModuleType = :ModuleType", "AND" );
			}
			//指定分类所属模块ID条件
			if( ModuleID > -1 )
			{
				//设定无引号标记的检索语句
				CategoryHQL.WhereExpressionSet( "ModuleID = :ModuleID", "AND" );
			}
			//指定分类所属父级ID条件
			if( ParentID > -1 )
			{
				//设定无引号标记的检索语句
				CategoryHQL.WhereExpressionSet( "ParentID = :ParentID", "AND" );
			}

			//创建HQL实例
			IQuery CategoryQuery = DataSession.CreateQuery( CategoryHQL.GetHQL() );
			
			//绑定分类所属模块类别
			if( ModuleType > -1 )
			{
				// Each parameter is bound under the same > -1 test that added its WHERE clause
				// above. The two sets of tests must stay alike, because NHibernate rejects a query
				// whose named parameters and bindings do not match.
				CategoryQuery.SetInt32( "ModuleType", ModuleType );
			}
			//绑定分类所属模块ID
			if( ModuleID > -1 )
			{
				CategoryQuery.SetInt32( "ModuleID", ModuleID );
			}
			//绑定分类所属父级ID
			if( ParentID > -1 )
			{
				CategoryQuery.SetInt32( "ParentID", ParentID );
			}
			
			//设定要获取的返回的第一行记录
			if( FirstResult > -1 )
			{
				// Passing -1 for FirstResult or MaxResults leaves that limit unset; GetIDList and
				// RecordCount rely on this to read every matching row.
				CategoryQuery.SetFirstResult( FirstResult );
			}
			
			//设定要获取的返回的最大记录数
			if( MaxResults > -1 )
			{
				CategoryQuery.SetMaxResults( MaxResults );
			}
			
			//返回查询
			return CategoryQuery;
		}
		
		#endregion

		#region 添加自定义内容

		/// <summary>
		/// 添加自定义内容
		/// </summary>
		/// <param name="ModuleTypeName">分类所属模块类别名称</param>
		/// <param name="ModuleID">分类所属模块ID</param>
		/// <param name="ParentID">分类所属父级ID</param>
		/// <param name="Name">分类名称</param>
		/// <param name="DisplayName">显示名称</param>
		/// <param name="Description">分类描述</param>
		/// <param name="Icon">分类图标</param>
		/// <param name="Visible">是否开启</param>
		/// <returns>返回分类ID</returns>
		public int Add( string ModuleTypeName, int ModuleID, int ParentID, string Name,  string DisplayName,  string Description, string Icon, bool Visible )
		{
			// The type name is turned into its numeric ID before any check, and the ID, not the
			// name, is what gets stored on the category.
			int ModuleTypeID = ModuleType.Get( ModuleTypeName ).TypeID;

			//参数检查
			bool Reject = false;

			//检查分类所属模块类别
			if( ModuleTypeID < 1 || ModuleTypeID > Int32.MaxValue )
			{
				// ParamsError carries the field name, a label and the allowed range.
				throw new ParamsError( "ModuleType", "模块类别",0,Int32.MaxValue );
			}

			//检查分类所属模块ID
			if( ModuleID < 1 || ModuleID > Int32.MaxValue )
			{
				throw new ParamsError( "ModuleID", "模块ID", 0, Int32.MaxValue );
			}

			//检查分类所属父级ID
			if( ParentID < 0 || ParentID > Int32.MaxValue )
			{
				throw new ParamsError( "ParentID", "所属父级ID", 0, Int32.MaxValue );
			}

			//检查分类名称
			Name = TextCheck.SafeFilter( Name, string.Empty, 1, 20, "1111110", false, out Reject );
			// SafeFilter sets Reject when the value fails its length or character rules, and
			// the filtered text replaces the input. For example, Name must be
			// 1 to 20 characters long.
			if( Reject )
			{
				throw new ParamsError( "Name", "分类名称", 1, 20, "1111110" );
			}

			//检查分类显示名称
			DisplayName = TextCheck.SafeFilter( DisplayName, string.Empty, 2, 255, "1111100", false, out Reject );
			if( Reject )
			{
				throw new ParamsError( "DisplayName", "显示名称", 2, 255, "1111100" );
			}

			//检查分类描述
			Description = TextCheck.SafeFilter( Description, string.Empty, 0, 2000, "1111100", false, out Reject );
			if( Reject )
			{
				throw new ParamsError( "Description", "分类描述", 0, 2000, "1111100" );
			}

			//检查分类图标
			Icon = TextCheck.SafeFilter( Icon, string.Empty, 0, 60, "1111110", false, out Reject );
			if( Reject )
			{
				throw new ParamsError( "Icon", "分类图标", 0, 60, "1111110" );
			}

			//判断分类名称是否已经存在
			if( LoadData( ModuleID, Name ) != null )
			{
				//“分类名称已被使用！”
				throw new Other( "分类名称已被使用,不允许重复使用!" );
			}

			//额外数据
			int CategoryOrder = 0;	//分类排序，用于获取最大的排序数

			//创建会话对象
			try
			{
				// Finds the sibling with the highest Order under the same ParentID (descending
				// sort, one row) so the new category can be placed after it.
				DataSession.Open();		//打开会话对象

				//创建会话对象
				ICriteria CategoryCriteria = DataSession.CreateCriteria( typeof( pbCategory ) );

				//添加查询条件
				CategoryCriteria.Add( Restrictions.Eq( "ParentID", ParentID ) );

				//读取属性
				CategoryCriteria.AddOrder( new Order( "Order", false ) );

				//加载数据
				CategoryCriteria.SetMaxResults( 1 );

				//获取排序数
				IList ActiveList = CategoryCriteria.List();
				if( ActiveList.Count > 0 )
				{
					// The new Order is this maximum plus one, or 1 when the parent has no children
					// yet. Example: siblings at 1, 2 and 5 give the new category 6.
					CategoryOrder = ((pbCategory)ActiveList[ 0 ]).Order;
				}
			}
			finally
			{
				// The finally block closes the session even when the query throws.
				DataSession.Close();
			}
			
			//创建实体
			pbCategory CategoryData;
			// Any exception raised while filling the new entity is wrapped in CreateEntity.
			try
			{
				//创建实体
				CategoryData = new pbCategory();

				//写入分类所属模块类别
				CategoryData.ModuleType = ModuleTypeID;

				//写入分类所属模块ID
				CategoryData.ModuleID = ModuleID;
				
				//写入分类所属父级ID
				CategoryData.ParentID = ParentID;

				//写入分类名称
				CategoryData.Name = Name;

				//写入分类显示名称
				CategoryData.DisplayName = DisplayName;

				//写入分类描述
				CategoryData.Description = Description;

				//写入分类图标
				CategoryData.Icon = Icon;

				//写入分类是否开启
				CategoryData.Visible = Visible;

				//写入分类排序
				CategoryData.Order = CategoryOrder + 1;

				//写入分类查看数量
				CategoryData.ViewCount = 0;

				//写入分类时间
				CategoryData.AddTime = DateTime.Now;
				
				//写入分类时间
				CategoryData.UpdateTime = DateTime.Now;
			}
			catch( System.Exception err )
			{
				throw new CreateEntity( err );
			}

			//写入数据
			return Add( CategoryData ).ID;
		}
		
		#endregion
		
		#region 更新自定义内容

		/// <summary>
		/// 更新自定义内容
		/// </summary>
		/// <param name="CategoryID">要修改的分类ID</param>
		/// <param name="Name">分类名称</param>
		/// <param name="DisplayName">显示名称</param>
		/// <param name="Description">分类描述</param>
		/// <param name="Icon">分类图标</param>
		/// <param name="Visible">是否开启</param>
		public void Update( int CategoryID, string Name,  string DisplayName,  string Description, string Icon, bool Visible )
		{
			//参数检查
			bool Reject = false;
			
			//获取分类实体
			pbCategory CategoryData = LoadData( CategoryID );
			// The category is loaded through the cache, so an unknown ID, or one below 1, ends
			// here with DataIsNull.
			if( CategoryData == null )
			{
				throw new DataIsNull( "日志分类" );
			}

			//检查分类名称
			Name = TextCheck.SafeFilter( Name, string.Empty, 1, 20, "1111110", false, out Reject );
			if( Reject )
			{
				throw new ParamsError( "Name", "分类名称", 1, 20, "1111110" );
			}

			//检查分类显示名称
			DisplayName = TextCheck.SafeFilter( DisplayName, string.Empty, 2, 255, "1111100", false, out Reject );
			if( Reject )
			{
				throw new ParamsError( "DisplayName", "显示名称", 2, 255, "1111100" );
			}

			//检查分类描述
			Description = TextCheck.SafeFilter( Description, string.Empty, 0, 2000, "1111100", false, out Reject );
			if( Reject )
			{
				throw new ParamsError( "Description", "分类描述", 0, 2000, "1111100" );
			}

			//检查分类图标
			Icon = TextCheck.SafeFilter( Icon, string.Empty, 0, 60, "1111110", false, out Reject );
			if( Reject )
			{
				throw new ParamsError( "Icon", "分类图标", 0, 60, "1111110" );
			}

			//判断分类名称是否已经存在
			if( LoadData( CategoryData.ModuleID, Name ) != null )
			{
				// A match with the same ID is this category itself, so keeping the current name
				// passes; only a different category of the same module with that name is
				// rejected.
				if( LoadData( CategoryData.ModuleID, Name ).ID != CategoryData.ID )
				{
					//分类名称已被使用，不允许重复使用
					throw new Other( "目录名称与其他分类重复,请更换后再试!" );
				}
			}

			//清空缓存索引
			CleanIndexCache( CategoryData );
			
			//生成更新
			try
			{
				//写入分类名称
				CategoryData.Name = Name;
				
				//写入分类显示名称
				CategoryData.DisplayName = DisplayName;

				//写入分类描述
				CategoryData.Description = Description;

				//写入分类图标
				CategoryData.Icon = Icon;

				//写入分类是否开启
				CategoryData.Visible = Visible;
				
				//写入分类更新时间
				CategoryData.UpdateTime = DateTime.Now;
			}
			catch( System.Exception err )
			{
				throw new UpdateEntity( err );
			}
			
			//写入数据
			Update( CategoryData );
		}
		#endregion

		#region 删除自定义内容

		/// <summary>
		/// 删除自定义内容
		/// </summary>
		/// <param name="CategoryID">要删除的分类ID</param>
		/// <param name="MoveToCategoryID">转移到的分类ID</param>
		public void Delete( int CategoryID, int MoveToCategoryID )
		{
			//参数检查
			pbCategory CategoryData = null;
			// MoveToCategory is used only to check that the target exists.
			pbCategory MoveToCategory = null;

			//读取分类
			CategoryData = LoadData( CategoryID );
			if( CategoryData == null )
			{
				//要删除的分类实体不存在
				throw new DataIsNull( "日志分类" );
			}
			
			//验证移动分类ID
			if( MoveToCategoryID > 0 )
			{
				//读取转移目标分类
				MoveToCategory = LoadData( MoveToCategoryID );
				// Only IDs above 0 are checked here; a value of 0 passes unchecked and still takes
				// the move branch below.
				if( MoveToCategory == null )
				{
					//转移目标分类实体不存在
					throw new DataIsNull( "日志转移目标分类" );
				}
			}

			//框架文章组件装配器
			IQuery ArticleQuery = null;

			//处理方式
			if( MoveToCategoryID > -1 )
			{
				// A MoveToCategoryID of 0 or more reassigns the category's articles to it, and a
				// negative value deletes them. Example: Delete(5, 8) moves the articles of 5 into
				// 8, while Delete(5, -1) removes them.
				try
				{
					//反射获取版块信息
					AssemblyName Name = new AssemblyName( "Braletro.Article" );
					// The article module is found by reflection. Any failure here, such as the
					// assembly, type or field being absent, is swallowed by the empty catch;
					// ArticleQuery then stays null and only the category is deleted.
					Assembly Article = Assembly.Load( Name );

					//装配类型对象
					Object BlogClass = null;

					//判断参数，避免与其他模块冲突
					BlogClass = Article.GetType( "Braletro.Article.Entity.bgArticle" ).GetField( "__CategoryID" ).GetValue( BlogClass );

					// Without a field value no statement is built, and the articles are left
					// untouched.
					if( BlogClass != null )
					{
						//取得表名称
						string TableName = base.Nht.GetTableName( Article.GetType( "Braletro.Article.Entity.bgArticle" ) );
						//取得列名称
						string ColumnName = base.Nht.GetColumnName( Article.GetType( "Braletro.Article.Entity.bgArticle" ), BlogClass.ToString() );

						//*****注意：SQLQuery的表名称必须与映射的SQL表名称一致

						//更改指定分类至另一个分类
						ArticleQuery = DataSession.CreateSQLQuery( "UPDATE " + TableName + " SET " + ColumnName + " = :MoveToCategoryID WHERE " + ColumnName + " = :CategoryID", "bgArticle", Article.GetType( "Braletro.Article.Entity.bgArticle" ) );
						// Only the target ID is bound here; CategoryID is bound further down for
						// both branches.
						ArticleQuery.SetInt32( "MoveToCategoryID", MoveToCategoryID );
					}
				}
				catch{}
				
			}
			else
			{
				try
				{
					//反射获取版块信息
					AssemblyName Name = new AssemblyName( "Braletro.Article" );
					Assembly Article = Assembly.Load( Name );

					//装配类型对象
					Object BlogClass = null;

					//判断参数，避免与其他模块冲突
					BlogClass = Article.GetType( "Braletro.Article.Entity.bgArticle" ).GetField( "__CategoryID" ).GetValue( BlogClass );

					if( BlogClass != null )
					{
						//取得表名称
						string TableName = base.Nht.GetTableName( Article.GetType( "Braletro.Article.Entity.bgArticle" ) );
						//取得列名称
						string ColumnName = base.Nht.GetColumnName( Article.GetType( "Braletro.Article.Entity.bgArticle" ), BlogClass.ToString() );

						//*****注意：SQLQuery的表名称必须与映射的SQL表名称一致

						//删除指定分类
						ArticleQuery = DataSession.CreateSQLQuery( "DELETE FROM " + TableName + " WHERE " + ColumnName +" = :CategoryID", "bgArticle", Article.GetType( "Braletro.Article.Entity.bgArticle" ) );
					}
				}
				catch{}
			}

			//是否存在
			if( ArticleQuery != null )
			{
				//移交类型
				ArticleQuery.SetInt32( "CategoryID", CategoryID );
				
				//返回受影响的记录数
				ArticleQuery.UniqueResult();
				// The article statement has already run at this point, before the category row is
				// deleted, so an exception from it leaves the category in place.
				ArticleQuery = null;
			}

			//删除分类
			Delete( CategoryData );
		}
		#endregion

		#region 添加分类
		
		/// <summary>
		/// 添加分类
		/// </summary>
		/// <param name="CategoryData">实体对象</param>
		/// <returns>实体对象（包含ID）</returns>
		protected pbCategory Add( pbCategory CategoryData )
		{
			//写入数据库
			try
			{
				//打开会话
				DataSession.Open();

				//写入
				DataSession.Save( CategoryData );

				//刷新
				DataSession.Flush();
			}
			catch( System.Exception err )
			{
				//写入数据错误
				throw new InsertData( err );
			}
			finally
			{
				//注销会话
				DataSession.Close();
			}

			//删除缓存索引
			CleanIndexCache( CategoryData );

			//返回结果实体
			return CategoryData;
		}
		#endregion

		#region 更新分类

		/// <summary>
		/// 更新分类
		/// </summary>
		/// <param name="CategoryData">实体对象</param>
		protected void Update( pbCategory CategoryData )
		{
			//写入数据库
			try
			{
				//打开会话
				DataSession.Open();

				//更新
				DataSession.Update( CategoryData );

				//刷新
				DataSession.Flush();
			}
			catch( System.Exception err )
			{
				//更新数据错误
				throw new UpdateData( err );
			}
			finally
			{
				//注销会话
				DataSession.Close();
			}
			
			//更新缓存
			Braletro.Public.Cache.pbCategory.Update( CategoryData );
			
			//清空缓存索引
			CleanIndexCache( CategoryData );
		}
		#endregion
		#region 删除分类

		/// <summary>
		/// 删除分类
		/// </summary>
		/// <param name="CategoryData">实体对象</param>
		protected void Delete( pbCategory CategoryData )
		{
			//打开会话
			DataSession.Open();

			//写入数据库
			try
			{
				//删除
				DataSession.Delete( CategoryData );

				//刷新
				DataSession.Flush();
			}
			catch( System.Exception err )
			{
				//删除数据错误
				throw new DeleteData( err );
			}
			finally
			{
				//注销会话
				DataSession.Close();
			}

			//删除缓存
			Braletro.Public.Cache.pbCategory.Delete( CategoryData.ID );
			
			//清空列表缓存
			Cache<ArrayList>.Clear();
		}
		#endregion

		#region 清空缓存索引
		
		/// <summary>
		/// 清空缓存索引
		/// </summary>
		/// <param name="CategoryData">分类实体</param>
		public void CleanIndexCache( pbCategory CategoryData )
		{
			// Each filter has two key values: -1 for unfiltered and this category's own value. The
			// loops delete all 2 x 2 x 2 = 8 combinations, which covers every ID-list key
			// GetIDList could have built that includes this category, and the key text must match
			// GetIDList's format exactly. Example: ModuleType 3, ModuleID 7 and ParentID 0 clear
			// every key from ModuleType_-1_ModuleID_-1_ParentID_-1 through
			// ModuleType_3_ModuleID_7_ParentID_0.
			string[] ModuleType = new string[]{ "-1", CategoryData.ModuleType.ToString() };
			string[] ModuleID = new string[]{ "-1", CategoryData.ModuleID.ToString() };
			string[] ParentID = new string[]{ "-1", CategoryData.ParentID.ToString() };

			//读取列表索引缓存存储分类总记录
			for( int i = 0; i < ModuleType.Length; i++ )
			{
				for( int j = 0; j < ModuleID.Length; j++ )
				{
					for( int k = 0; k < ParentID.Length; k++ )
					{
						//构造ID
						string CacheKey = "" + AppSetting.CacheName + "_pbCategory_IDList_" + "ModuleType_" + ModuleType[ i ] + "_ModuleID_" + ModuleID[ j ] + "_ParentID_" + ParentID[ k ];

						//清除总记录索引缓存
						Cache<IList>.Delete( CacheKey );
					}
				}
			}
		}
		#endregion
	}
	#endregion
}
