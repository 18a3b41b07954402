/*
 * Reads, counts, pages and writes tag entities through an NHibernate session, backed by a per-tag
 * cache (Cache.pbTag) and by cached ID lists keyed by member. LoadData by ID or by name tries the
 * cache first and fills it after a database read. LoadDataSet either queries whole rows directly
 * or, when CacheLevel > 1, takes a page of IDs from GetIDList, fetches cache misses in one OR
 * query and then reads every row back through LoadData in list order. Add, Update and Delete write
 * through the session and then call CleanIndexCache so later ID lists and counts are rebuilt from
 * the database.
 */
using System;
using System.Data;
using System.Collections;

using Caltenix.DataType;
using NHibernate.Expression;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.DataAccess;
using Braletro.Common.DataAccess.Paging;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// Tag业务逻辑
	/// </summary>
	public class Tag : BaseClass
	{
		///<summary>
		///加载单条数据
		///</summary>
		public Entity.pbTag LoadData(int TagID)
		{
			//无数据
			if(TagID < 1)
			{
				// IDs below 1 are never looked up.
				return null;
			}

			//从缓存中读取
			Entity.pbTag TagData;
			TagData = Cache.pbTag.Load(TagID);
			if(TagData!= null)
			{
				//读取成功
				return TagData;
			}

			//打开数据库
			DataSession.Open();

			//读取数据库
			object oTagData = DataSession.Load(typeof(Entity.pbTag), TagID);
			// A loaded object that is not a pbTag becomes null here.
			TagData = oTagData as Entity.pbTag;

			//关闭数据库
			DataSession.Close();

			//无数据
			if(TagData.ID != TagID)
			{
				// An entity whose ID differs from the one asked for counts as not found and is not
				// cached.
				return null;
			}

			//刷新缓存
			Cache.pbTag.Insert(TagData);

			return TagData;
		}

		///<summary>
		///加载单条数据
		///</summary>
		public Entity.pbTag LoadData(string Name)
		{
			//无数据
			if(String.IsNullOrEmpty(Name))
			{
				return null;
			}

			// Lookups use the lowercase name, and Add stores names lowercased, so "News" and
			// "news" reach the same tag.
			Name = Name.ToLower();
			
			//从缓存中读取
			Entity.pbTag TagData;
			TagData = Cache.pbTag.Load(Name);
			if(TagData!= null)
			{
				//读取成功
				return TagData;
			}

			//打开数据库
			DataSession.Open();

			//建立查询
			NHibernate.ICriteria Query = DataSession.CreateCriteria(typeof(Entity.pbTag));
			Query.Add(new EqExpression("Name", Name));
			Query.SetMaxResults(1);

			//读取数据库
			IList ListTagData = Query.List();

			//关闭数据库
			DataSession.Close();

			//读取第1行的数据
			if(ListTagData.Count > 0)
			{
				TagData = (Entity.pbTag)ListTagData[0];

				//刷新缓存
				Cache.pbTag.Insert(TagData);
			}

			// Null when no name matched; the cache is left untouched.
			return TagData;

		}

		///<summary>
		///计算信息总数
		///</summary>
		public int RecordCount(int MemberID)
		{
			IList ArrayData;

			//查询数据优化
			if(AppSetting.IndexCacheLevel > 0)
			{
				//读取索引数据
				ArrayData = GetIDList(MemberID, -1, -1);
				// With the index cache on, the count is the length of the member's full cached ID
				// list (-1 means all members), so no COUNT query runs.
				return ArrayData.Count;
			}

			//打开数据库
			DataSession.Open();

			//建立HQL语句
			NHibernate.IQuery Query = QueryBuild("SELECT COUNT(*)", false, MemberID, -1, -1);

			//获得总数
			IEnumerator CountEnumerator = Query.Enumerable().GetEnumerator();
			CountEnumerator.MoveNext();
			// The COUNT query returns one value, the number of matching tags.
			int RecordCount = (int)CountEnumerator.Current;

			//关闭数据库
			DataSession.Close();

			return RecordCount;
		}

		/// <summary>
		/// 读取信息数据集
		/// </summary>
		public DataSet LoadDataSet(int MemberID, int FirstResult, int MaxResults)
		{
			IList ArrayData;

			//查询数据优化
			if(AppSetting.CacheLevel > 1)
			{
				//打开数据会话，准备进行事务操作
				DataSession.Open();

				#region "--读取ID列表--"

				// With IndexCacheLevel > 0 this is the member's full list; otherwise it is only
				// the requested page. The two loops below index it differently for that reason.
				IList IDArrayData = GetIDList(MemberID, FirstResult, MaxResults);

				#endregion

				#region "--读取数据到结果集--"

				Entity.pbTag TagData;
				ArrayList CacheArrayData = new ArrayList();
				ArrayList QueryArrayData = new ArrayList();

				//给数据起始行ID、数量附初值
				if(FirstResult < 0)FirstResult = 0;
				// Negative bounds mean "from the start" and "no limit".
				if(MaxResults < 0)MaxResults = int.MaxValue;

				//IDArrayData中如果还有数据则读取
				if(AppSetting.IndexCacheLevel > 0)
				{
					// Full list, so i is an absolute index. Example: FirstResult 20, MaxResults
					// 10, 25 IDs: i runs 20 to 24 and yields five IDs.
					for(int i = FirstResult; (i < IDArrayData.Count) && (i < FirstResult + MaxResults); i ++)
					{
						//读取缓存中的数据
						TagData = Cache.pbTag.Load((int)IDArrayData[i]);

						// Every ID in range is kept to fix the output order; only cache misses are
						// queued for the database.
						CacheArrayData.Add(IDArrayData[i]);
						if(TagData == null)
						{
							//应该去数据库中读的信息ID号
							QueryArrayData.Add(IDArrayData[i]);
						}
					}
				}
				else
				{
					// The list holds only the page, so i - FirstResult walks it from element 0.
					// Example: FirstResult 20 and 10 IDs: i runs 20 to 29, reading elements 0 to
					// 9.
					for(int i = FirstResult; (i < (FirstResult + IDArrayData.Count))&& (i < FirstResult + MaxResults); i ++)
					{
						//读取缓存中的数据
						TagData = Cache.pbTag.Load((int)IDArrayData[i - FirstResult]);

						CacheArrayData.Add(IDArrayData[i - FirstResult]);
						if(TagData == null)
						{
							//应该去数据库中读的信息ID号
							QueryArrayData.Add(IDArrayData[i - FirstResult]);
						}
					}
				}

				//缓存中没有的数据
				if(QueryArrayData.Count > 0)
				{
					NHibernate.ICriteria Query = DataSession.CreateCriteria(typeof(Entity.pbTag));
					// One OR of ID equalities fetches all misses in a single query.
					NHibernate.Expression.Disjunction Disjunction = new NHibernate.Expression.Disjunction();
					for(int j = 0; j < QueryArrayData.Count; j ++)
					{
						Disjunction.Add(NHibernate.Expression.Expression.Eq("ID", QueryArrayData[j]));
					}
					Query.Add(Disjunction);
					IList ListTagData = Query.List();
					//刷新缓存
					for(int i = 0; i < ListTagData.Count; i ++ )
					{
						TagData = (Entity.pbTag)ListTagData[i];
						// Caching each fetched row lets the LoadData calls below find it without
						// another query.
						Cache.pbTag.Insert(TagData);
					}
				}

				//重新排序
				ArrayData = new ArrayList();
				for(int i = 0; i < CacheArrayData.Count; i ++)
				{
					//从缓存提取信息
					TagData = LoadData((int)CacheArrayData[i]);
					ArrayData.Add(TagData);
				}

				DataSession.Close();

				#endregion
			}
			else
			{
				#region "--读取数据库--"

				//打开数据会话，准备进行事务操作
				DataSession.Open();

				//建立查询
				NHibernate.IQuery Query = QueryBuild("", true, MemberID, FirstResult, MaxResults);

				//返回数据
				ArrayData = Query.List();

				DataSession.Close();
				#endregion
			}

			// Both branches end with a list of entities turned into a DataSet.
			return NhibernateTools.ConvertDataSet(ArrayData, typeof(Entity.pbTag));
		}

		/// <summary>
		/// 获得ID列表，用于分页
		/// </summary>
		private IList GetIDList(int MemberID, int FirstResult, int MaxResults)
		{
			IList ArrayData;
			
			//读取索引数据
			if(AppSetting.IndexCacheLevel > 0)
			{
				#region "--读取缓存--"

				// One cached list per member ID; -1 keys the list of all tags.
				string CacheKey = AppSetting.CacheName + "_pbTag_IDList"
					 + "_MemberID_" + MemberID;

				//从Cache中读取
				if(Cache<IList>.Get(CacheKey) != null)
				{
					ArrayData = Cache<IList>.Get(CacheKey);
				}
				else
				{
					//打开数据库
					DataSession.Open();

					//建立HQL语句
					NHibernate.IQuery Query = QueryBuild("SELECT pbTag.ID", true, MemberID, -1, -1);

					//读取数据库
					ArrayData = Query.List();

					//关闭数据库
					DataSession.Close();

					//保存到缓存
					Cache<IList>.Insert(CacheKey, ArrayData, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
				}

				#endregion
			}
			else
			{
				#region "--读取数据库--"

				//打开数据库
				DataSession.Open();

				//建立HQL语句
				NHibernate.IQuery Query = QueryBuild("SELECT pbTag.ID", true, MemberID, FirstResult, MaxResults);

				//读取数据库
				ArrayData = Query.List();

				//关闭数据库
				DataSession.Close();

				#endregion
			}

			return ArrayData;
		}

		/// <summary>
		/// 建立HQL语句
		/// </summary>
		private NHibernate.IQuery QueryBuild(string Select, bool NeedOrder, int MemberID, int FirstResult, int MaxResults)
		{
			//建立HQL语句
			HQL HSQLStatement = new HQL();

			// An empty Select loads whole entities; callers pass "SELECT COUNT(*)" or "SELECT
			// pbTag.ID" for counts and ID lists.
			HSQLStatement.Select = Select;
			HSQLStatement.From = "FROM Braletro.Public.Entity.pbTag as pbTag";
			
			//排序提前是为了符合Oracle方言要求
			if(NeedOrder)
			{
				//格式为：ＯＲＤＥＲ　ＢＹ　Ｆｉｌｅｓ．ＩＤ　ＤＥＳＣ
				HSQLStatement.OrderExpressionSet("pbTag.UseNum", false);
				
				//格式为：ＯＲＤＥＲ　ＢＹ　Ｆｉｌｅｓ．ＩＤ　ＤＥＳＣ
				HSQLStatement.OrderExpressionSet("pbTag.AddTime", false);
			}
			
			//建立Where子句
			if(MemberID > -1)
			{
				// MemberID -1 or lower adds no member filter; the named parameter is bound after
				// the query is created.
				HSQLStatement.WhereExpressionSet("MemberID = :MemberID", "AND");
			}
			
			NHibernate.IQuery Query = DataSession.CreateQuery(HSQLStatement.GetHQL());

			//添加参数的值
			if(MemberID > -1)
			{
				Query.SetInt32("MemberID", MemberID);
			}

			//添加分页语句
			//这个东西放在后面，先exec了，不然查询生成了就不让设置了
			//-1：不设置参数；正数：为了兼容；负数：其他错误。
			if(FirstResult > -1) Query.SetFirstResult(FirstResult);
			// -1 leaves paging unset, which RecordCount and the cached ID list use to get every
			// row.
			if(MaxResults > -1) Query.SetMaxResults(MaxResults);

			return Query;
		}

		/// <summary>
		/// 增加一个对象实体
		/// </summary>
		public int Add(string Name, int MemberID, short TagState, short Rating)
		{
			//支持全角逗号
			Name = Name.Replace("，", ",");

			//-1指使用目前数据库中的状态默认值
			if(TagState == -1)
			{
				// TagState -1 takes DefaultTagState from configuration, which must still pass the
				// 1–2 check below.
				TagState = Caltenix.DataType.Convert.ToInt16(Config.Get("DefaultTagState"), 1, 32767, -1);
			}
			//-1指使用目前数据库中的重要程度默认值
			if(Rating == -1)
			{
				// Rating -1 takes DefaultTagRating from configuration.
				Rating = Caltenix.DataType.Convert.ToInt16(Config.Get("DefaultTagRating"), 0, 32767, -1);
			}

			#region "--安全过滤--"

			bool IsFilter;
			//过滤Name的安全代码
			Name = TextCheck.SafeFilter(Name, "", 2, 60, "1111110", false, out IsFilter).ToLower();
			if(IsFilter)
			{
				throw new ParamsError("Name", "标签名称", 2, 60, "1111110");
			}
			// Negative member IDs are rejected.
			if(MemberID < 0 || MemberID > int.MaxValue)
			{
				throw new ParamsError("MemberID", "创建会员ID", 0, int.MaxValue);
			}
			// Only states 1 and 2 are accepted.
			if(TagState < 1 || TagState > 2)
			{
				throw new ParamsError("TagState", "状态ID", 1, 2);
			}
			if(Rating < short.MinValue || Rating > short.MaxValue)
			{
				throw new ParamsError("Rating", "重要程度ID", short.MinValue, short.MaxValue);
			}

			#endregion
			// Names must be unique; the lowercased name is looked up through the cache and then
			// the database.
			if(LoadData(Name) != null)
			{
				throw new Exception("Tag标签的Name必须是唯一的，新添加的Tag标签与已存在的Tag标签的Name重复，导致了冲突！");
			}

			Entity.pbTag TagData;
			try
			{
				//赋值
				TagData = new Entity.pbTag();
				TagData.Name = Name;
				TagData.MemberID = MemberID;
				TagData.UseNum = 0;
				TagData.TagState = TagState;
				TagData.Rating = Rating;
				TagData.AddTime = DateTime.Now;
				TagData.UpdateTime = DateTime.Now;
			}
			catch(Exception err)
			{
				throw new Exception("系统错误：建立新的数据对象失败！", err);
			}
			
			//返回ID
			return Add(TagData).ID;
		}

		///<summary>
		///更新使用数量
		///</summary>
		public void UpdateUseNum(string Name)
		{
			//支持全角逗号
			Name = Name.Replace("，", ",");

			Entity.pbTag TagData = LoadData(Name);
			if(TagData == null)
			{
				throw new DataIsNull("Tag标签");
			}

			//统计使用数量++
			TagData.UseNum = (short)(TagData.UseNum + 1);
			// Update writes the new count and refreshes the cached tag and ID lists.
			Update(TagData);
		}

		///<summary>
		///总添加或更新使用数量
		///</summary>
		public void NewTagHandler(string Name, int MemberID, short TagState, short Rating)
		{
			// An unknown name creates a tag with UseNum 0; a known one has UseNum raised by one.
			Entity.pbTag TagData = LoadData(Name);
			if(TagData == null)
			{
				Add(Name, MemberID, TagState, Rating);
			}
			else
			{
				//统计使用数量++
				TagData.UseNum = (short)(TagData.UseNum + 1);
				Update(TagData);
			}
			
		}

		/// <summary>
		/// 增加一个对象实体
		/// </summary>
		public Entity.pbTag Add(Entity.pbTag TagData)
		{
			try
			{
				//打开数据会话，准备进行事务操作
				DataSession.Open();

				//执行对象添加
				DataSession.Save(TagData);

				//没有异常就保存到数据库
				DataSession.Flush();
			}
			catch(Exception err)
			{
				// Save errors surface as InsertData; the session is closed either way, and the
				// caches are cleared only after a successful write.
				throw new InsertData(err);
			}
			finally
			{
				//关闭数据库
				DataSession.Close();
			}

			//删除无效缓存
			CleanIndexCache(TagData);

			return TagData;
		}

		/// <summary>
		/// 更新一个对象实体
		/// </summary>
		public void Update(Entity.pbTag TagData)
		{
			try
			{
				//打开数据会话，准备进行事务操作
				DataSession.Open();

				DataSession.Update(TagData);

				//没有异常就保存到数据库
				DataSession.Flush();
			}
			catch(Exception err)
			{
				// The cached copy is refreshed only after the update succeeds.
				throw new UpdateData(err);
			}
			finally
			{
				//关闭数据库
				DataSession.Close();
			}
			
			//刷新缓存
			Cache.pbTag.Update(TagData);

			//删除无效缓存
			CleanIndexCache(TagData);
		}

		/// <summary>
		/// 删除一个对象实体
		/// </summary>
		public void Delete(Entity.pbTag TagData)
		{
			try
			{
				//打开数据会话，准备进行事务操作
				DataSession.Open();

				DataSession.Delete(TagData);

				//没有异常就保存到数据库
				DataSession.Flush();
			}
			catch(Exception err)
			{
				// The cached tag is removed only after the delete succeeds.
				throw new DeleteData(err);
			}
			finally
			{
				//关闭数据库
				DataSession.Close();
			}
			
			//删除缓存
			Cache.pbTag.Delete(TagData.ID);

			//删除无效缓存
			CleanIndexCache(TagData);
		}
		
		/// <summary>
		/// 清除索引缓存
		/// </summary>
		public void CleanIndexCache(Entity.pbTag TagData)
		{
			//清除缓存_PublicTag_Index
			Cache<IList>.Delete(AppSetting.CacheName + "_pbTag_IDList");
			//清除不包含关键字的
			Cache<IList>.Delete(AppSetting.CacheName + "_pbTag_IDList"
				+ "_MemberID_" + TagData.MemberID);
			// The all-members list (-1) is dropped too, since any change can alter its contents
			// and order.
			Cache<IList>.Delete(AppSetting.CacheName + "_pbTag_IDList"
				+ "_MemberID_" + (-1));
		}

	}
}
