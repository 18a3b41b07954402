/*
 * Handles member groups: cached lookup by ID, counts and paged lists filtered by an online-show
 * flag, permission checks against a per-group character string, and validated add, update and
 * delete. Reads try Cache.pbMemberGroup first and fall back to NHibernate through DataSession,
 * which is opened and closed around each query. List reads can use a cached, ordered ID list keyed
 * by the OnlineShow value, then fetch every cache miss in one OR query. Writes go through the
 * Data-region methods, which persist the entity, then refresh or drop the entity cache and call
 * CleanIndexCache so the affected ID lists are rebuilt on the next read. For the short OnlineShow
 * argument, 0 and 1 filter the list and any other value, such as -1, applies no filter.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Collections;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using NHibernate;
using NHibernate.Expression;
using Braletro.Common.Exception;
using Caltenix.DataType;
using Entity = Braletro.Public.Entity;
using Cache = Braletro.Public.Cache;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// 会员组
	/// </summary>
	public class MemberGroup : BaseClass
	{
		#region GetData

		/// <summary>
		/// 通过ID读取数据
		/// </summary>
		/// <param name="GroupID">会员组ID</param>
		/// <returns>会员组</returns>
		public Entity.pbMemberGroup LoadData(int GroupID)
		{
			// 如果ID无效,返回空
			if (GroupID < 1 == true)
			{
				// An ID of 0 or below returns null without touching the cache or the database.
				return null;
			}

			// A cache hit returns the cached instance directly and never opens a session.
			Entity.pbMemberGroup MemberGroupData = Cache.pbMemberGroup.Load(GroupID);
			if (MemberGroupData != null)
			{
				return MemberGroupData;
			}

			// 建立数据Session
			DataSession.Open();
				// The loaded object is cast with as, so an object of another type becomes null
				// rather than throwing.
				object EntityData = DataSession.Load(typeof(Entity.pbMemberGroup), GroupID);
			MemberGroupData = EntityData as Entity.pbMemberGroup;
			// 关闭数据Session
			DataSession.Close();

			// 如果数据为空,返回空
			if (MemberGroupData.ID != GroupID)
			{
				// A loaded entity whose ID differs from the requested one gives null and is not
				// cached.
				return null;
			}

			// 插入缓存
			Cache.pbMemberGroup.Insert(MemberGroupData);

			// Only entities that pass the ID check reach the cache, so later calls for the same ID
			// can be served at the cache lookup above.
			return MemberGroupData;
		}
		#endregion

		#region DataReader

		#region DataCount
		/// <summary>
		/// 取得列表的符合条件项目总数
		/// </summary>
		/// <param name="OnlineShow">是否在线显示</param>
		/// <returns>符合条件项目总数</returns>
		public int RecordCount(short OnlineShow)
		{
			IList IDList;
			// 索引属于第二优先级的缓存，只有在缓存等级低于列表时才会使用
			if (AppSetting.IndexCacheLevel > 0)
			{
				// With the index cache on, the count is the size of the full, unpaged cached ID
				// list, so it reflects that list until CleanIndexCache or the timeout removes it.
				IDList = GetIDList(OnlineShow, -1, -1);
				return IDList.Count;
			}
			else
			{
				// 初始化HQL对象
				DataSession.Open();
				// 构建HQL
				IQuery Q = QueryBuild("SELECT COUNT(*)", false, OnlineShow, -1, -1);
				// 得到数据库读取类
				IEnumerator Readered = Q.Enumerable().GetEnumerator();
				Readered.MoveNext();
				// The COUNT(*) query has no ordering or paging, so the first and only row holds
				// the total, which is cast to int.
				int Result = (int)Readered.Current;
				DataSession.Close();
				return Result;
			}
		}

		#endregion

		#region DataSet
		/// <summary>
		/// 读取会员组的DataSet数据
		/// </summary>
		/// <param name="OnlineShow">是否在线显示</param>
		/// <returns>数据集</returns>
		public DataSet LoadDataSet(short OnlineShow, int FirstResult, int MaxResults)
		{
			IList List;

			// 对于集合这一级的，必须第一级的缓存被启用以后才会启用
			if (AppSetting.CacheLevel > 1)
			{
				// 建立数据Session
				DataSession.Open();

				// 建立存储对象
				IList IDList = GetIDList(OnlineShow, FirstResult, MaxResults);
				// This branch works in three steps: collect the page's IDs in order, fetch every
				// ID missing from the cache in a single query, then rebuild the entities in
				// ID-list order.
				Entity.pbMemberGroup MemberGroupData;

				// 有可能在此过程中，缓存中的对象被删除，所以要分两步将有效的到期的缓存删除，还要保存有效对象在记录中的结构
				// 存储目标ID
				ArrayList ResultList = new ArrayList();
				// 存储尚未存储的对象ID
				ArrayList NotCachedID = new ArrayList();

				// 用于依次循环的下标参数
				int i;

				// Negative paging arguments mean "from the start" and "no limit".
				if (FirstResult < 0)
				{
					FirstResult = 0;
				}
				if (MaxResults < 0)
				{
					// This keeps FirstResult + MaxResults in the loop bounds from overflowing:
					// with FirstResult 10 and MaxResults -1, MaxResults becomes 2147483637 and the
					// sum is exactly int.MaxValue.
					MaxResults = int.MaxValue - FirstResult;
				}

				// 第一步先获取缓存中的数据，这样可以避免取得数据后发现已经被删除缓存的情况
				// 检查得到的list的数量和所要求的数量
				if (IDList.Count > MaxResults || AppSetting.IndexCacheLevel > 0)
				{
					// 如果得到的数据多于需要的，那么只有检查指定的部分
					for (i = FirstResult; (i < IDList.Count && i < (FirstResult + MaxResults)); i++)
					{
						// 读取缓存
						MemberGroupData = Cache.pbMemberGroup.Load((int)IDList[i]);

						// 将ID存为公共结构
						ResultList.Add(IDList[i]);

						// 检查是否缓存项有效，并且已经取得数据
						if (MemberGroupData == null)
						{
							// With the index cache on, GetIDList returns the full list, so i
							// indexes it directly from FirstResult. ResultList keeps every ID in
							// order, whether it was cached or not.
							NotCachedID.Add(IDList[i]);
						}
					}
				}
				else
				{
					// 如果得到的数据少于需要的，那么就把取到的全部遍历
					for (i = FirstResult; (i < (FirstResult + IDList.Count) && i < (FirstResult + MaxResults)); i++)
					{
						// 读取缓存
						MemberGroupData = Cache.pbMemberGroup.Load((int)IDList[i - FirstResult]);

						// 将ID存为公共结构
						ResultList.Add(IDList[i - FirstResult]);

						// 检查是否缓存项有效，并且已经取得数据
						if (MemberGroupData == null)
						{
							// Without the index cache, GetIDList has already paged the query, so
							// IDList holds only the page and never more than MaxResults items.
							// With FirstResult 20 and 5 IDs, i runs 20..24 and reads IDList[0..4].
							NotCachedID.Add(IDList[i - FirstResult]);
						}
					}
				}

				// 有需要读取的数据时，才进行数据的获取
				if (NotCachedID.Count > 0)
				{
					// 建立查询条件
					ICriteria Criteria = DataSession.CreateCriteria(typeof(Entity.pbMemberGroup));

					// 建立查询
					Disjunction Disjunction = new Disjunction();
					// One Eq term per missing ID is OR-ed together, so all misses come back in a
					// single query instead of one query per ID.
					for (i = 0; i < NotCachedID.Count; i++)
					{
						Disjunction.Add(Expression.Eq("ID", NotCachedID[i]));
					}
					Criteria.Add(Disjunction);

					// The results come back in database order and are only placed in the cache;
					// the final order comes from ResultList.
					IList NotCachedResult = Criteria.List();
					// 缓存数据
					for (i = 0; i < NotCachedResult.Count; i++)
					{
						MemberGroupData = (Entity.pbMemberGroup)NotCachedResult[i];
						Cache.pbMemberGroup.Insert(MemberGroupData);
					}
				}

				// 获得最终数据
				List = new ArrayList();
				// Each ID is resolved through LoadData in ResultList order, which keeps the ID
				// list's sort. IDs just cached are served from the cache, and any still missing
				// fall back to LoadData's own database load.
				for (i = 0; i < ResultList.Count; i++)
				{
					MemberGroupData = this.LoadData((int)ResultList[i]);
					List.Add(MemberGroupData);
				}

				// 关闭数据Session
				DataSession.Close();
			}
			else
			{
				// 初始化HQL对象
				DataSession.Open();
				// 构建HQL
				IQuery Q = QueryBuild(String.Empty, true, OnlineShow, FirstResult, MaxResults);
				// 得到数据库读取类
				List = Q.List();
				// Without the list cache, whole entities are read with ordering and paging applied
				// by the database, and the list is converted to a DataSet below.
				DataSession.Close();
			}

			// 返回数据集
			return NhibernateTools.ConvertDataSet(List, typeof(Entity.pbMemberGroup));
		}

		#region IDList

		/// <summary>
		/// 获取查询结果列表
		/// </summary>
		/// <param name="OnlineShow">是否在线显示</param>
		/// <param name="FirstResult">迭代开始位置</param>
		/// <param name="MaxResults">每次迭代数目</param>
		/// <returns>查询结果</returns>
		private IList GetIDList(short OnlineShow, int FirstResult, int MaxResults)
		{
			IList List;
			// With the index cache on, the paging arguments are ignored and the full ordered list
			// is cached under a key built from CacheName and the OnlineShow value, so every page
			// shares one list. For OnlineShow 1 the key ends in
			// "_pbMemberGroup_IDList_OnlineShow_1".
			if (AppSetting.IndexCacheLevel > 0)
			{
				// 缓存键字符串
				string CacheKey;
				// 构造排列索引
				CacheKey = AppSetting.CacheName + "_pbMemberGroup_IDList_OnlineShow_" + OnlineShow.ToString();
				if (Cache<IList>.Get(CacheKey) != null)
				{
					// A cached list is returned as it stands, so new, changed or deleted groups
					// appear only after CleanIndexCache removes the key or it expires.
					List = Cache<IList>.Get(CacheKey);
				}
				else
				{
					DataSession.Open();

					IQuery Q = this.QueryBuild("SELECT pbMemberGroup.ID", true, OnlineShow, -1, -1);
					List = Q.List();

					DataSession.Close();

					// The key must match the one CleanIndexCache builds. The list is stored for
					// CacheTimeOut seconds with NotRemovable priority.
					Cache<IList>.Insert
					(
						CacheKey, List, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable
					);
				}
			}
			else
			{
				// 初始化HQL对象
				DataSession.Open();
				// 构建HQL
				IQuery Q = this.QueryBuild("SELECT pbMemberGroup.ID", true, OnlineShow, FirstResult, MaxResults);
				// 得到数据库读取类
				List = Q.List();
				// Without the index cache, paging is passed to the query, so the list holds only
				// the requested page.
				DataSession.Close();
			}
			return List;
		}
		#endregion

		#endregion

		#endregion

		#region NHibernateQueryBuild
		/// <summary>
		/// 建立HQL查询语句
		/// </summary>
		/// <param name="OnlineShow">是否在线显示</param>
		/// <returns>HQL查询语句</returns>
		private IQuery QueryBuild(string Select, bool NeedOrder, short OnlineShow, int FirstResult, int MaxResults)
		{
			// 初始化HQL对象
			HQL Hql = new HQL();
			// An empty Select, as LoadDataSet passes, makes the query return whole entities rather
			// than a single column.
			Hql.Select = Select;
			Hql.From = "FROM Braletro.Public.Entity.pbMemberGroup as pbMemberGroup";
			if (NeedOrder)
			{
				// Sorting is by Order, then AddTime. The COUNT query passes NeedOrder false and
				// skips both.
				Hql.OrderExpressionSet("pbMemberGroup.Order", true);
				Hql.OrderExpressionSet("pbMemberGroup.AddTime", false);
			}

			// Only 0 and 1 add the filter. The parameter is bound below after the query is
			// created, and the two checks must stay in step.
			if (OnlineShow == 0 || OnlineShow == 1)
			{
				Hql.WhereExpressionSet("OnlineShow = :OnlineShow", "AND");
			}

			// 构建HQL
			IQuery Q = DataSession.CreateQuery(Hql.GetHQL());
			if (OnlineShow == 0)
			{
				Q.SetBoolean("OnlineShow", false);
			}
			else if (OnlineShow == 1)
			{
				Q.SetBoolean("OnlineShow", true);
			}

			// 设定数据读取参数
			if (FirstResult > -1)
			{
				// -1 leaves the bound unset, but 0 is applied, so FirstResult 0 still calls
				// SetFirstResult.
				Q.SetFirstResult(FirstResult);
			}
			if (MaxResults > -1)
			{
				Q.SetMaxResults(MaxResults);
			}

			return Q;
		}
		#endregion

		#region Power
		/// <summary>
		/// 权限检查
		/// </summary>
		/// <param name="MemberGroupID">会员组ID</param>
		/// <param name="CheckPowerList">权限索引数组(从第一位开始)</param>
		/// <returns>是否符合权限要求</returns>
		public bool[] PowerCheck(int MemberGroupID, params int[] CheckPowerList)
		{
			// Every slot starts false, so an unknown group yields all false, one entry per
			// requested index.
			bool[] Result = new bool[CheckPowerList.Length];

			// 取得会员组
			Entity.pbMemberGroup GroupData = LoadData(MemberGroupID);
			if (GroupData == null)
			{
				// 如果找不到会员组数据，那么直接返回不被允许
				return Result;
			}

			// 对权限索引数组进行依次检查
			for (int i = 0; i < CheckPowerList.Length; i++)
			{
				// An index past the end of PowerList stays false. Add and Update store a leading
				// "0", so a group saved with "101" holds "0101" and checking indexes 1, 2 and 5
				// gives true, false, false.
				if (GroupData.PowerList.Length > CheckPowerList[i])
				{
					// 如果长度足够，则添加权限检查，权限不足的允许位为 '0'
					if (GroupData.PowerList[CheckPowerList[i]] == '1')
					{
						Result[i] = true;
					}
				}
			}

			// 返回权限检查的结果
			return Result;
		}
		#endregion

		#region Mod
		/// <summary>
		/// 增加会员组
		/// </summary>
		/// <param name="Name">会员组名</param>
		/// <param name="Description">描述</param>
		/// <param name="OnlineShow">是否允许在线显示</param>
		/// <param name="OnlineIcon">在线显示的图标</param>
		/// <param name="UploadFileType">允许上传的文件类型</param>
		/// <param name="UploadMaxSize">最大单文件上传大小</param>
		/// <param name="UploadMaxNumOfDay">每日可上传的最大文件数量</param>
		/// <param name="EditTimeOut">编辑限制时间</param>
		/// <param name="EditShowTimeOut">无痕编辑限制时间</param>
		/// <param name="PowerList">权限列表</param>
		public int Add(string Name, string Description, bool OnlineShow, string OnlineIcon,
			string UploadFileType, int UploadMaxSize, short UploadMaxNumOfDay, short EditTimeOut, short EditShowTimeOut, string PowerList)
		{
			//--数据检查--
			// 会员组名称(1-60)(A1)
			bool HasHtml;
			// The name is filtered to 1..60 characters. Detected HTML rejects the call with
			// ParamsError before anything is read or written.
			Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111110", false, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("Name", "会员组名称", 1, 60, "1111110");
			}
			// 描述信息(0-255)(A1)
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1000000", false, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("Description", "备注信息", 0, 255, "1000000");
			}
			// 在线图标(0-255)(A1)
			OnlineIcon = TextCheck.SafeFilter(OnlineIcon, string.Empty, 0, 255, "1111110", false, true, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("OnlineIcon", "在线图标", 0, 255, "1111110");
			}
			// 上传许可类型(0-255)(A1)
			UploadFileType = TextCheck.SafeFilter(UploadFileType, string.Empty, 0, 255, "1111100", false, true, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("UploadFileType", "上传许可类型", 0, 255, "1111100");
			}
			// 最大上传容量(B)(0~)
			if (UploadMaxSize < 0 || UploadMaxSize > int.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "最大上传容量", 0, int.MaxValue);
			}
			// 每日最大上传数量
			if (UploadMaxNumOfDay < 0 || UploadMaxNumOfDay > short.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "每日最大上传数量", 0, short.MaxValue);
			}
			// 未通过编辑限制时间，间隔时间（秒）
			if (EditTimeOut < 0 || EditTimeOut > short.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "编辑限制时间", 0, short.MaxValue);
			}
			// 通过编辑限制时间，间隔时间（秒）
			if (EditShowTimeOut < 0 || EditShowTimeOut > short.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "无痕编辑限制时间", 0, short.MaxValue);
			}

			//--使用的变量定义--
			// 创建数据实体
			Entity.pbMemberGroup MemberGroupData;
			// 排序顺序号
			int InMaxNum = 0;

			//--其它验证--
			// 打开数据库读取器
			this.DataSession.Open();
				// 构建HQL查询
				ICriteria Query = this.DataSession.CreateCriteria(typeof(Entity.pbMemberGroup));
					// 获取
					Query.AddOrder(new Order("Order", false));
					// Sorting Order descending and taking one row reads the current maximum. An
					// empty table leaves InMaxNum at 0, so the first group gets Order 1.
					Query.SetMaxResults(1);
				// 得到数据列表
				System.Collections.IList List = Query.List();
				// 如果有数据
				if (List.Count > 0)
				{
					// 取得最大项目
					InMaxNum = ((Entity.pbMemberGroup)List[0]).Order;
				}

			//--创建数据实体, 导入数据--
			try
			{
				MemberGroupData = new Entity.pbMemberGroup();
				MemberGroupData.Name = Name;
				MemberGroupData.Description = Description;
				MemberGroupData.OnlineShow = OnlineShow;
				MemberGroupData.OnlineIcon = OnlineIcon;
				MemberGroupData.UploadFileType = UploadFileType;
				MemberGroupData.UploadMaxSize = UploadMaxSize;
				MemberGroupData.UploadMaxNumOfDay = UploadMaxNumOfDay;
				MemberGroupData.EditTimeOut = EditTimeOut;
				MemberGroupData.EditShowTimeOut = EditShowTimeOut;
				MemberGroupData.Order = InMaxNum + 1;
				// New groups are never system groups, so Delete accepts them.
				MemberGroupData.IsSystem = false;
				// 注意：插入的权限都是带0的，测试过后还是带0好一点，如果要测试写成'0' + PowerList
				// 列表显示和列表检查的时候就不带0了
				MemberGroupData.PowerList = "0" + PowerList;
				MemberGroupData.AddTime = DateTime.Now;
				MemberGroupData.UpdateTime = DateTime.Now;
			}
			catch (Exception e)
			{
				// Any failure while filling the fields is wrapped as CreateEntity.
				throw new CreateEntity(e);
			}

			// The entity is persisted through Add(entity), and the ID it receives on save is
			// returned.
			return this.Add(MemberGroupData, PowerList).ID;
		}

		/// <summary>
		/// 修改会员组
		/// </summary>
		/// <param name="GroupID">会员组ID</param>
		/// <param name="Name">会员组名</param>
		/// <param name="Description">描述</param>
		/// <param name="OnlineShow">是否允许在线显示</param>
		/// <param name="OnlineIcon">在线显示的图标</param>
		/// <param name="UploadFileType">允许上传的文件类型</param>
		/// <param name="UploadMaxSize">最大单文件上传大小</param>
		/// <param name="UploadMaxNumOfDay">每日可上传的最大文件数量</param>
		/// <param name="EditTimeOut">编辑限制时间</param>
		/// <param name="EditShowTimeOut">无痕编辑限制时间</param>
		/// <param name="PowerList">权限列表</param>
		public void Update(int GroupID, string Name, string Description, bool OnlineShow, string OnlineIcon,
			string UploadFileType, int UploadMaxSize, short UploadMaxNumOfDay, short EditTimeOut, short EditShowTimeOut, string PowerList)
		{
			//--数据检查--
			// 会员组名称(1-60)(A1)
			bool HasHtml;
			// These checks repeat Add's, so an invalid value throws before the group is loaded or
			// changed.
			Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111110", false, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("Name", "会员组名称", 1, 60, "1111110");
			}
			// 描述信息(0-255)(A1)
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1000000", false, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("Description", "备注信息", 0, 255, "1000000");
			}
			// 在线图标(0-255)(A1)
			OnlineIcon = TextCheck.SafeFilter(OnlineIcon, string.Empty, 0, 255, "1111110", false, true, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("OnlineIcon", "在线图标", 0, 255, "1111110");
			}
			// 上传许可类型(0-255)(A1)
			UploadFileType = TextCheck.SafeFilter(UploadFileType, string.Empty, 0, 255, "1111100", false, true, out HasHtml);
			if (HasHtml == true)
			{
				throw new ParamsError("UploadFileType", "上传许可类型", 0, 255, "1111100");
			}
			// 最大上传容量(B)(0~)
			if (UploadMaxSize < 0 || UploadMaxSize > int.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "最大上传容量", 0, int.MaxValue);
			}
			// 每日最大上传数量
			if (UploadMaxNumOfDay < 0 || UploadMaxNumOfDay > short.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "每日最大上传数量", 0, short.MaxValue);
			}
			// 未通过编辑限制时间，间隔时间（秒）
			if (EditTimeOut < 0 || EditTimeOut > short.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "编辑限制时间", 0, short.MaxValue);
			}
			// 通过编辑限制时间，间隔时间（秒）
			if (EditShowTimeOut < 0 || EditShowTimeOut > short.MaxValue)
			{
				throw new ParamsError("UploadMaxSize", "无痕编辑限制时间", 0, short.MaxValue);
			}

			//--使用的变量定义--
			// 取得用户组
			Entity.pbMemberGroup MemberGroupData = this.LoadData(GroupID);
			// An unknown group ID throws DataIsNull before any cache or data changes.
			if(MemberGroupData == null)
			{
				throw new DataIsNull("会员组");
			}

			// 清除在线值索引
			CleanIndexCache(MemberGroupData);

			// CleanIndexCache has just run with the old OnlineShow, and Update(entity) runs it
			// again with the new value, so a flipped flag clears both the old and the new filtered
			// lists. Order, IsSystem and AddTime are left as loaded.
			try
			{
				MemberGroupData.Name = Name;
				MemberGroupData.Description = Description;
				MemberGroupData.OnlineShow = OnlineShow;
				MemberGroupData.OnlineIcon = OnlineIcon;
				MemberGroupData.UploadFileType = UploadFileType;
				MemberGroupData.UploadMaxSize = UploadMaxSize;
				MemberGroupData.UploadMaxNumOfDay = UploadMaxNumOfDay;
				MemberGroupData.EditTimeOut = EditTimeOut;
				MemberGroupData.EditShowTimeOut = EditShowTimeOut;
				// 注意：插入的权限都是带0的，测试过后还是带0好一点，如果要测试写成'0' + PowerList
				// 列表显示和列表检查的时候就不带0了
				MemberGroupData.PowerList = "0" + PowerList;
				MemberGroupData.UpdateTime = DateTime.Now;
			}
			catch (Exception e)
			{
				// A failure while assigning fields is wrapped as UpdateEntity.
				throw new UpdateEntity(e);
			}

			this.Update(MemberGroupData);
		}
		#endregion

		#region Del
		/// <summary>
		/// 删除会员组
		/// </summary>
		/// <param name="GroupID">会员组ID</param>
		/// <param name="MoveToGroupID">转移用户至新会员组ID</param>
		public void Delete(int GroupID, int MoveToGroupID)
		{
			// The checks run in order: group exists, group is not a system group, target differs,
			// target exists. Any failure throws before anything is written.
			Entity.pbMemberGroup MemberGroupData = this.LoadData(GroupID);
			if(MemberGroupData == null)
			{
				throw new DataIsNull("会员组");
			}
			if(MemberGroupData.IsSystem == true)
			{
				throw new Other("系统会员组不允许删除!");
			}
			if(GroupID == MoveToGroupID)
			{
				throw new Other("目标会员组不能与被删除的会员组相同!");
			}

			Entity.pbMemberGroup MoveToGroupData = this.LoadData(MoveToGroupID);
			if(MoveToGroupData == null)
			{
				throw new DataIsNull("目标会员组");
			}

			this.Delete(MemberGroupData, MoveToGroupData);
		}
		#endregion

		#region Data

		/// <summary>
		/// 会员组Data入数据库
		/// </summary>
		/// <param name="MemberGroupData">会员组Data</param>
		/// <returns></returns>
		public Entity.pbMemberGroup Add(Entity.pbMemberGroup MemberGroupData, string PowerList)
		{
			// Save followed by Flush sends the insert while the session is open. Any failure is
			// wrapped as InsertData, and the session is closed in finally either way.
			try
			{
				// 插入数据
				this.DataSession.Open();
					this.DataSession.Save(MemberGroupData);
					this.DataSession.Flush();
			}
			catch(Exception e)
			{
				throw new InsertData(e);
			}
			finally
			{
				this.DataSession.Close();
			}

			// 清除在线值索引
			CleanIndexCache(MemberGroupData);

			// The new entity is not placed in the entity cache; the first LoadData for its ID
			// caches it. Clearing the index caches lets the new ID appear in lists.
			return MemberGroupData;
		}

		/// <summary>
		/// 会员组Data的更新
		/// </summary>
		/// <param name="MemberGroupData">会员组Data</param>
		public void Update(Entity.pbMemberGroup MemberGroupData)
		{
			// 修改数据
			try
			{
				// 更新数据
				this.DataSession.Open();
				// If Update or Flush throws, UpdateData is raised and the cache steps after
				// finally are skipped.
				DataSession.Update(MemberGroupData);
				this.DataSession.Flush();
			}
			catch(Exception e)
			{
				throw new UpdateData(e);
			}
			finally
			{
				this.DataSession.Close();
			}

			// 更新缓存
			Cache.pbMemberGroup.Update(MemberGroupData);

			// 清除在线值索引
			CleanIndexCache(MemberGroupData);
		}

		/// <summary>
		/// 会员组数据的删除
		/// </summary>
		/// <param name="MemberGroupData">会员组Data</param>
		public void Delete(Entity.pbMemberGroup MemberGroupData, Entity.pbMemberGroup MoveToMemberGroupData)
		{
			// 删除记录
			try
			{
				// Members are moved to the target group before the group is deleted, in the same
				// session.
				this.DataSession.Open();

				// 先移动会员
				string Hql;
				string TableName = Nht.GetTableName(typeof(Braletro.Public.Entity.pbMember));
				string ColumnName = Nht.GetColumnName(typeof(Braletro.Public.Entity.pbMember), "MemberGroupID");

				// The table and column names come from the pbMember mapping, and both group IDs
				// are bound as parameters.
				Hql = "UPDATE " + TableName + " SET " + ColumnName + " = :MoveToMemberGroupID WHERE " + ColumnName + " = :MemberGroupID";

				IQuery Q = DataSession.CreateSQLQuery(Hql, "pbMember", typeof(Entity.pbMember));

				Q.SetInt32("MemberGroupID", MemberGroupData.ID);
				Q.SetInt32("MoveToMemberGroupID", MoveToMemberGroupData.ID);

				// UniqueResult runs the UPDATE statement; its return value is not used.
				Q.UniqueResult();

				Q = null;

				// 再删除组
				this.DataSession.Delete(MemberGroupData);
				// Flush issues the group delete while the session is still open. The entity cache
				// and index lists are cleared only if no exception occurs.
				this.DataSession.Flush();
			}
			catch(Exception e)
			{
				throw new DeleteData(e);
			}
			finally
			{
				this.DataSession.Close();
			}

			// 缓存清除
			Cache.pbMemberGroup.Delete(MemberGroupData.ID);

			// 清除在线值索引
			CleanIndexCache(MemberGroupData);
		}
		
		/// <summary>
		/// 清除在线值索引
		/// </summary>
		/// <param name="MemberGroupData">用户组实体类</param>
		public void CleanIndexCache(Entity.pbMemberGroup MemberGroupData)
		{
			// 循环用临时变量
			string CacheKey;
			string[] OnlineShow;
			int i;

			// 清除在线显示索引
			if (MemberGroupData.OnlineShow == true)
			{
				// The unfiltered "-1" list and the list for the group's current OnlineShow are
				// removed; the other filter's list is left alone. For a group with OnlineShow
				// true, the keys ending "_-1" and "_1" are deleted.
				OnlineShow = new string[2] { "-1", "1" };
			}
			else
			{
				OnlineShow = new string[2] { "-1", "0" };
			}

			for (i = 0; i < OnlineShow.Length; i++)
			{
				// 清理对应缓存
				CacheKey = new StringBuilder().Append(AppSetting.CacheName).Append("_pbMemberGroup_IDList_OnlineShow_").Append(OnlineShow[i]).ToString();
				Cache<IList>.Delete(CacheKey);
			}
		}

		#endregion
	}
}
