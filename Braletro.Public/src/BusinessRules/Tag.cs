/*
 * Manages content tags stored through NHibernate, with a cache of tag entities and a per-member
 * cache of ordered ID lists. Reads go to the entity cache (Cache.pbTag) first and fall back to a
 * data session, caching what they fetch. Listing and counting run through GetIDList and
 * QueryBuild, which order tags by UseNum and then by AddTime, both descending. Each write opens
 * and closes its own session, then refreshes or drops the cached entity and calls CleanIndexCache
 * so that cached ID lists are rebuilt on the next read. Tag names are lowercased on creation and
 * on lookup, so names match regardless of letter case.
 */
using System;
using System.Data;
using System.Collections;

using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;
using NhibernateExp = NHibernate.Criterion.Expression;
using Caltenix.DataType;
using Braletro.Public.Entity;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// Tag 的摘要说明。
	/// </summary>
	public class Tag: BaseClass
	{
		#region Load Data Core

		/// <summary>
		/// 载入数据
		/// </summary>
		/// <param name="TagID">实体编号</param>
		/// <returns>实体集</returns>
		public pbTag LoadData(int TagID)
		{
			//返回值初始化
			pbTag ReturnValue;
			//参数检查
			if ( TagID < 1 )
			{
				// IDs below 1 never reach the cache or the database.
				return null;
			}

			//优化：如果Cache中已有对象，则不通过数据操作层，直接从Cache中获取并返回
			ReturnValue = Cache.pbTag.Load(TagID);
			if ( ReturnValue != null )
			{
				return ReturnValue;
			}

			//打开数据会话
			DataSession.Open();
			//载入数据
			object tmpObj = DataSession.Load(typeof(pbTag), TagID);
			// The ID comparison below decides whether a record was found; only an entity whose ID
			// equals TagID is cached and returned.
			ReturnValue = tmpObj as pbTag;
			//关闭数据会话
			DataSession.Close();

			//判断是否为获取数据，如果为否，返回空值
			if ( ReturnValue.ID != TagID )
			{
				return null;
			}
	
			//将实体添加至Cache中
			Cache.pbTag.Insert(ReturnValue);

			//返回有效对象
			return ReturnValue;
		}


		/// <summary>
		/// 载入数据
		/// </summary>
		/// <param name="Name">实体名称</param>
		/// <returns>实体集</returns>
		public pbTag LoadData(string Name)
		{
			//返回值初始化
			pbTag ReturnValue;
			//输入参数检查
			if ( string.IsNullOrEmpty(Name) )
			{
				return null;
			}

			// Lowercasing here matches Add, which stores names lowercased, so "News" and "news"
			// find the same tag in the cache and in the database.
			Name = Name.ToLower();
			//优化：如果Cache中已有对象，则不通过数据操作层，直接从Cache中获取并返回
			ReturnValue = Cache.pbTag.Load(Name);
			if ( ReturnValue != null )
			{
				return ReturnValue;
			}

			//打开数据会话
			DataSession.Open();
			//创建数据查询
			NHibernate.ICriteria tmpCriteria = DataSession.CreateCriteria(typeof(pbTag));
			//设置查询条件
			tmpCriteria.Add(NHibernate.Criterion.Restrictions.Eq("Name", Name));
			//设置数据查询最大返回记录数
			tmpCriteria.SetMaxResults(1);
			//返回查询记录集
			IList tmpList = tmpCriteria.List();
			//关闭数据会话
			DataSession.Close();
			//判断是否存在数据
			if ( tmpList.Count > 0 )
			{
				//缓存数据
				ReturnValue = (pbTag)tmpList[0];
				// Only a found tag is cached; when no row matches, ReturnValue keeps the null the
				// cache returned.
				Cache.pbTag.Insert(ReturnValue);
			}

			//返回有效对象
			return ReturnValue;
		}


		/// <summary>
		/// 获取记录数
		/// </summary>
		/// <param name="MemberID">创建会员ID</param>
		/// <returns>记录集数</returns>
		public int RecordCount(int MemberID)
		{
			//记录数
			int ReturnValue;
			//判断是否启用了索引缓存
			if ( AppSetting.IndexCacheLevel > 0 )
			{
				//获取ID列表
				IList tmpList = this.GetIDList(MemberID, -1, -1);
				// The count is the length of the member's full, unpaged ID list, which GetIDList
				// serves from the index cache when it can.
				ReturnValue = tmpList.Count;
				return ReturnValue;
			}

			//打开数据会话
			DataSession.Open();
			//通过数据接口实例化HQL
			NHibernate.IQuery tmpQuery = this.QueryBuild("SELECT COUNT(*)", false, MemberID, - 1, -1);
			// COUNT(*) yields a single value, so the first element of the enumeration is the whole
			// result.
			System.Collections.IEnumerator tmpEnumerator = tmpQuery.Enumerable().GetEnumerator();
			tmpEnumerator.MoveNext();
			ReturnValue = (int)tmpEnumerator.Current;
			//关闭数据会话
			DataSession.Close();

			//返回记录集数
			return ReturnValue;
		}		


		/// <summary>
		/// 载入数据
		/// </summary>
		/// <param name="MemberID">创建会员ID</param>
		/// <param name="FirstResult">起始序号</param>
		/// <param name="MaxResults">返回的最大记录数</param>
		/// <returns>数据集</returns>
		public DataSet LoadDataSet(int MemberID, int FirstResult, int MaxResults)
		{
			// When CacheLevel is above 1, the page is built from cached entities: first the IDs,
			// then one query for all cache misses, then each entity in ID order.
			IList ReturnValue;
			//判断是否启用了实体缓存
			if ( AppSetting.CacheLevel > 1 )
			{
				//打开数据会话
				DataSession.Open();
				//ID列表
				IList IDList = this.GetIDList(MemberID, FirstResult, MaxResults);
				//结果集
				ArrayList tmpList = new ArrayList();
				//累积遍历Cache中没有命中的记录ID集
				ArrayList TempList = new ArrayList();
				//纠正数据集的起始及最大记录
				if ( FirstResult < 0 )
				{
					// A negative FirstResult means the start and a negative MaxResults means no
					// limit, which is how QueryBuild treats negative values.
					FirstResult = 0;
				}
				if ( MaxResults < 0 )
				{
					MaxResults = int.MaxValue;
				}
				
				//遍历记录ID列表
				if ( IDList.Count > MaxResults || AppSetting.IndexCacheLevel > 0 )
				{
					//数据返回数大于数据集要求的数据数
					for ( int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++ )
					{
						// A list longer than MaxResults is read as a full list with absolute
						// positions: with 50 IDs, FirstResult 10 and MaxResults 20, the loop reads
						// IDList[10] to IDList[29].
						pbTag tmpData = Cache.pbTag.Load((int)IDList[i]);
						//记录ID
						tmpList.Add(IDList[i]);
						//Cache未命中
						if ( tmpData == null )
						{
							TempList.Add(IDList[i]);
						}
					}
				}
				else
				{
					//数据返回数低于或等于数据集要求的数据数，防止数据集越界
					for ( int i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++ )
					{
						// Otherwise the list is read from its first element through i -
						// FirstResult: with FirstResult 10 and 20 IDs, i runs from 10 to 29 and
						// reads IDList[0] to IDList[19], the shape GetIDList returns when it has
						// already applied the paging.
						pbTag tmpData = Cache.pbTag.Load((int)IDList[i - FirstResult]);
						tmpList.Add(IDList[i - FirstResult]);
						//Cache没有命中
						if ( tmpData == null )
						{
							TempList.Add(IDList[i - FirstResult]);
						}
					}
				}

				// Cache中有没有命中的ID，需要从数据库中获取
				if ( TempList.Count > 0 )
				{
					// 从数据库中获取并添加至Cache中
					NHibernate.ICriteria tmpCriteria = DataSession.CreateCriteria(typeof(pbTag));		
					// All misses are fetched in one query as an OR of ID equalities, rather than
					// with one load per ID.
					NHibernate.Criterion.Disjunction tmpJunction = new NHibernate.Criterion.Disjunction();
					for ( int i = 0; i < TempList.Count; i++ )
					{
						tmpJunction.Add(NhibernateExp.Eq("ID", TempList[i]));
					}
					tmpCriteria.Add(tmpJunction);
					IList tmpResult = tmpCriteria.List();

					for ( int i = 0; i < tmpResult.Count; i++ )
					{
						pbTag tmpData = (pbTag)tmpResult[i];
						//将实体添加至Cache中
						Cache.pbTag.Insert(tmpData);
					}
				}

				//按原有ID的顺序将Cache中的数据添加到数据集中
				ArrayList retList = new ArrayList();
				for ( int i = 0; i < tmpList.Count; i++ )
				{
					// The misses were just inserted, so LoadData normally returns each entity from
					// the cache; walking tmpList keeps the UseNum and AddTime order of the ID
					// list.
					retList.Add(this.LoadData((int)tmpList[i]));
				}
				ReturnValue = retList;
				//关闭数据会话
				DataSession.Close();
			}
			else
			{
				//打开数据会话
				DataSession.Open();
				//通过数据接口实例化HQL
				NHibernate.IQuery tmpQuery = this.QueryBuild(string.Empty, true, MemberID, FirstResult, MaxResults);
				// Without entity caching, the ordered and paged query returns the entities
				// directly.
				ReturnValue = tmpQuery.List();
				//关闭数据会话
				DataSession.Close();
			}
			//返回数据集
			return NhibernateTools.ConvertDataSet(ReturnValue, typeof(pbTag));
		}
	
	
		/// <summary>
		/// 获取ID列表（索引缓存级别优化检索使用）
		/// </summary>
		/// <param name="MemberID">创建会员ID</param>
		/// <param name="FirstResult">起始序号（为负值则忽略）</param>
		/// <param name="MaxResults">返回的最大记录数（为负值则忽略）</param>
		/// <returns>数据集</returns>
		private IList GetIDList(int MemberID, int FirstResult, int MaxResults)
		{
			//返回值初始化
			IList ReturnValue;
		
			//判断是否启用了索引缓存
			if ( AppSetting.IndexCacheLevel > 0 )
			{
				//创建缓存标识
				string CacheKey = AppSetting.CacheName + "_pbTag_IDList_MemberID_" + MemberID;
				//判断是否启用了缓存，如果没有则从数据库读起，并进行缓存
				if( Cache<IList>.Get(CacheKey) != null )
				{
					// The cached list holds every ID for the member, unpaged, so FirstResult and
					// MaxResults are ignored on this path and LoadDataSet pages the list itself.
					ReturnValue = Cache<IList>.Get(CacheKey); 
				}
				else
				{
					DataSession.Open();
					//通过数据接口实例化查询接口
					NHibernate.IQuery tmpQuery = this.QueryBuild("SELECT pbTag.ID", true, MemberID, -1, -1);
					// The list is fetched with -1 paging so that the cached entry serves any page;
					// it expires after AppSetting.CacheTimeOut seconds.
					ReturnValue = tmpQuery.List();
					DataSession.Close();
					//从数据库中获取了数据后插入Cache中
					Cache<IList>.Insert(CacheKey, ReturnValue, TimeSpan.FromSeconds( AppSetting.CacheTimeOut ), CacheItemPriority.BelowNormal);
				}
			}
			else
			{
				DataSession.Open();
				//通过数据接口实例化查询接口
				NHibernate.IQuery tmpQuery = this.QueryBuild("SELECT pbTag.ID", true, MemberID, FirstResult, MaxResults);
				// Without the index cache, the paging is done by the query itself.
				ReturnValue = tmpQuery.List();
				DataSession.Close();
			}
			//返回数据集
			return ReturnValue;
		}


		/// <summary>
		/// 构建HQL查询语句
		/// </summary>
		/// <param name="Select">字段选取属性</param>
		/// <param name="NeedOrder">是否需要排序</param>
		/// <param name="MemberID">创建会员ID</param>
		/// <param name="FirstResult">起始序号（为负值则忽略）</param>
		/// <param name="MaxResults">返回的最大记录数（为负值则忽略）</param>
		/// <returns>HQL查询语句</returns>
		private NHibernate.IQuery QueryBuild(string Select, bool NeedOrder, int MemberID, int FirstResult, int MaxResults)
		{
			//HQL实例化
			HQL tmpHQL = new HQL();
			//HQL语句初始化
			tmpHQL.Select = Select;
			// An empty Select gives a query that returns whole pbTag entities, while "SELECT
			// COUNT(*)" and "SELECT pbTag.ID" give a count or a list of IDs.
			tmpHQL.From   = "FROM Braletro.Public.Entity.pbTag as pbTag";

			//判断是否需要排序
			if ( NeedOrder )
			{
				// The most used tags come first, and among equal use counts the newest come first.
				tmpHQL.OrderExpressionSet("pbTag.UseNum", false);//使用数量, DESC
				tmpHQL.OrderExpressionSet("pbTag.AddTime", false);//添加时间, DESC
			}
			//HQL 语句 WHERE子句处理
			if ( MemberID > -1 )
			{
				//'创建会员ID' 的条件表达式
				tmpHQL.WhereExpressionSet("MemberID = :MemberID", "AND");
			}

			//通过数据管理实例化HQL接口
			NHibernate.IQuery tmpQuery = DataSession.CreateQuery(tmpHQL.GetHQL());

			//HQL语句 WHERE子句参数化处理
			if ( MemberID > -1 )
			{
				// MemberID -1 leaves out the member condition, so the query spans all members; the
				// value is bound as a parameter and not written into the query text.
				tmpQuery.SetInt32("MemberID", MemberID);
			}
			//限制返回记录集
			if ( FirstResult > -1 )
			{
				// A negative FirstResult or MaxResults leaves that limit unset.
				tmpQuery.SetFirstResult(FirstResult);
			}
			if ( MaxResults > -1 )
			{
				tmpQuery.SetMaxResults(MaxResults);
			}

			//返回HQL接口
			return tmpQuery;
		}


		#endregion

		#region Change Data Core
		/// <summary>
		/// 添加新标签
		/// </summary>
		/// <param name="Name">标签名称</param>
		/// <param name="MemberID">创建会员ID</param>
		/// <param name="TagState">标签状态（-1为系统默认）</param>
		/// <param name="Rating">标签等级（-1为系统默认）</param>
		/// <example>
		///		
		///		using System;
		///		using Braletro.Public.BusinessRules;
		///		using Braletro.Public.Entity;
		///		
		///		int NewTagID = new Tag().Add("Name", 0, -1, -1);
		/// </example>
		public int Add(string Name, int MemberID, short TagState, short Rating)
		{
			//检查输入参数
			Name = Name.Replace("，", ",");
			// A true value in Reject after SafeFilter makes Add throw ParamsError.
			bool Reject = false;
			if ( TagState == -1 ) //使用系统默认
			{
				// -1 means the configured default; whatever this conversion yields must still pass
				// the 1 to 2 TagState check below, or Add throws.
				TagState = Caltenix.DataType.Convert.ToInt16(Config.Get("DefaultTagState"),1,32767,-1);
			}
			if ( Rating == -1 ) //使用系统默认
			{
				Rating = Caltenix.DataType.Convert.ToInt16(Config.Get("DefaultTagRating"),0,32767,-1);
			}
			// Lowercasing after filtering keeps stored names in the form LoadData(string) searches
			// for; SafeFilter receives the same 2 to 60 length bounds reported in the error below.
			Name = TextCheck.SafeFilter(Name, String.Empty, 2, 60, "1111110", false, out Reject).ToLower();
			if ( Reject == true )
			{
				throw new ParamsError("Name", "标签名称", 2, 60, "1111110");
			}
			if ( MemberID < 0 || MemberID > Int32.MaxValue )
			{
				throw new ParamsError("MemberID", "创建会员ID", 0, Int32.MaxValue);
			}
			if ( TagState < 1 || TagState > 2 )
			{
				throw new ParamsError("TagState", "状态ID", 1, 2);
			}
			if ( Rating < short.MinValue || Rating > short.MaxValue )
			{
				throw new ParamsError("Rating", "重要程度ID", short.MinValue, short.MaxValue);
			}

			//当Name的值在数据库中必须唯一时，调用此方法检查
			if ( LoadData(Name)!=null )
			{
				// Uniqueness is checked by name, through the cache and then the database, before
				// anything is written.
				throw new Exception("Tag标签的Name必须是唯一的，新添加的Tag标签与已存在的Tag标签的Name重复，导致了冲突！");
			}

			//构建数据实体
			pbTag TagData;
			try
			{
				TagData = new pbTag();
				TagData.Name = Name;
				TagData.MemberID = MemberID;
				// A new tag starts with UseNum 0 and with the same time in AddTime and UpdateTime.
				TagData.UseNum = 0;
				TagData.TagState = TagState;
				TagData.Rating = Rating;
				TagData.AddTime = DateTime.Now;
				TagData.UpdateTime = DateTime.Now;
			}
			catch( Exception err )
			{
				throw new Exception("系统错误：建立新的数据对象失败！", err);
			}

			//写入数据库
			return this.Add(TagData).ID;
		}
	

		/// <summary>
		/// 更新标签使用次数
		/// </summary>
		/// <param name="Name">标签名称</param>
		public void UpdateUseNum(string Name)
		{
			// Full-width commas are normalized as in Add, so the lookup finds names stored by Add;
			// a missing tag throws DataIsNull.
			Name = Name.Replace("，", ",");
			//读取实体
			pbTag TagData = this.LoadData(Name);
			//实体是否存在
			if ( TagData == null )
			{
				throw new DataIsNull("Tag标签");
			}
			//写入实体数据
			TagData.UseNum = (short)(TagData.UseNum + 1);
			// Update refreshes the cached entity and drops the ID lists, since UseNum determines
			// their order.
			this.Update(TagData);
		}


		/// <summary>
		/// 处理新添加的标签
		/// </summary>
		/// <param name="Name">标签名称集</param>
		/// <param name="MemberID">创建会员ID</param>
		/// <param name="TagState">标签状态</param>
		/// <param name="Rating">标签等级</param>
		public void NewTagHandler(string Name, int MemberID, short TagState, short Rating)
		{
			Name = Name.Replace("，", ",");
			//写入实体数据
			pbTag TagData = this.LoadData(Name);
			// Unlike UpdateUseNum, a missing tag is created through Add, starting at UseNum 0,
			// instead of throwing; TagState and Rating are used only in that case.
			if ( TagData == null )
			{
				//标签不存在
				this.Add(Name, MemberID, TagState, Rating);
			}
			else
			{
				//标签已存在
				TagData.UseNum = (short)(TagData.UseNum + 1);
				this.Update(TagData);
			}
		}

		
		/// <summary>
		/// 添加新数据
		/// </summary>
		/// <param name="TagData">新添加的数据</param>
		/// <returns>返回新添加的数据</returns>
		public pbTag Add(pbTag TagData)
		{
			// Save and Flush run in one session that is closed in finally; on failure the error is
			// wrapped in InsertData and no cache is touched.
			try
			{
				//打开数据会话
				DataSession.Open();
				//保存数据
				DataSession.Save(TagData);
				//清理数据缓冲
				DataSession.Flush();
			}
			catch (System.Exception err)
			{
				//产生新的异常
				throw new InsertData(err);
			}
			finally
			{
				//关闭数据会话
				DataSession.Close();
			}
			//清理缓存
			this.CleanIndexCache(TagData);
			//返回新添加的数据
			return TagData;
		}


		/// <summary>
		/// 更新数据
		/// </summary>
		/// <param name="TagData">被更新的数据</param>
		public void Update(pbTag TagData)
		{
			try
			{
				//打开数据会话
				DataSession.Open();
				//保存数据
				DataSession.Update(TagData);
				//清理数据缓冲
				DataSession.Flush();
			}
			catch (System.Exception err)
			{
				//产生新的异常
				throw new UpdateData(err);
			}
			finally
			{
				//关闭数据会话
				DataSession.Close();
			}
			//清理缓存
			Cache.pbTag.Update(TagData);
			// After a successful write, the cached entity is replaced and the member's ID lists
			// are dropped, so listings reflect the new UseNum order.
			this.CleanIndexCache(TagData);
		}

		
		/// <summary>
		/// 删除数据
		/// </summary>
		/// <param name="TagData">被删除的数据</param>
		public void Delete(pbTag TagData)
		{
			try
			{
				//打开数据会话
				DataSession.Open();
				//删除数据
				DataSession.Delete(TagData);
				//清理数据缓冲
				DataSession.Flush();
			}
			catch (System.Exception err)
			{
				//产生新的异常
				throw new DeleteData(err);
			}
			finally
			{
				//关闭数据会话
				DataSession.Close();
			}
			//清理缓存
			Cache.pbTag.Delete(TagData.ID);
			// The entity leaves the cache by its ID, and the ID lists are dropped so the deleted
			// tag stops appearing in pages and counts.
			this.CleanIndexCache(TagData);
		}
		#endregion

		#region Front Addon
		/// <summary>
		/// 清理索引缓存
		/// </summary>
		/// <param name="TagData">被删除的数据</param>
		public void CleanIndexCache(pbTag TagData)
		{
			// Removes the list key that has no member suffix, the all-member key (-1) and the key
			// for this tag's MemberID, which has the form GetIDList builds with "_MemberID_"
			// followed by the ID.
			Cache<IList>.Delete(AppSetting.CacheName + "_pbTag_IDList");
			Cache<IList>.Delete(AppSetting.CacheName + "_pbTag_IDList_MemberID_" + (-1));
			Cache<IList>.Delete(AppSetting.CacheName + "_pbTag_IDList_MemberID_" + TagData.MemberID);
		}
	
		#endregion
	}
}
