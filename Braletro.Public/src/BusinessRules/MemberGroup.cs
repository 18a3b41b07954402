/*
 * Provides data access for member groups over an NHibernate session, with two cache layers: a
 * per-group entity cache and lists of ordered group IDs keyed by the online-show filter. Reads go
 * through LoadData, RecordCount and LoadDataSet, which choose a cached or direct-query path from
 * the AppSetting cache levels, and every HQL query is built by QueryBuild. The parameter-based
 * Add, Update and Delete validate input and then pass entities to the entity-based overloads.
 * Those overloads write to the database, update the entity cache and call CleanIndexCache, so
 * cached ID lists are rebuilt on the next read. PowerCheck reads permission flags from the group's
 * stored PowerList string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.Mapping;
using NHibernate.Persister.Entity;
using NHibernate.Metadata;
using System.Data;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common;
using Braletro.Common.Helper.Caching;
using System;
using Caltenix.DataType;


/// <summary>
/// 该文件为会员组表会员组处理类,可以在该文件中加入相关操作代码或者加入其他功能方法
/// </summary>

namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// 会员组表数据处理类
    /// </summary>
    public class MemberGroup: BaseClass
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <returns></returns>
        public MemberGroup()
            : base()
        {

        }


        /// <summary>
        /// 根据主键读取数据[该方法使用了缓存,由于缓存通常拥有比数据库更好的IO性能,从而获得更快的速度.另:所有根据主键读取数据的方法都使用了缓存.]
        /// </summary>
        ///<param name="GroupID">会员组</param>
        /// <returns></returns>
        public Braletro.Public.Entity.pbMemberGroup LoadData(int GroupID)
        {
            // IDs below 1 are treated as absent without touching the cache or the database, so 0
            // and negative IDs always yield null.
            if (GroupID < 1)
            {
                return null;
            }
            // The entity cache is tried first; only a miss opens a session.
            Braletro.Public.Entity.pbMemberGroup DataObject = Braletro.Public.Cache.pbMemberGroup.Load(GroupID);
            if (DataObject != null)
            {
                return DataObject;
            }
            DataSession.Open();
            object o = DataSession.Load(typeof(Braletro.Public.Entity.pbMemberGroup), GroupID);
            DataObject = o as Braletro.Public.Entity.pbMemberGroup;
            DataSession.Close();
            // A loaded object whose ID differs from the requested one counts as not found and is
            // not cached.
            if (DataObject.ID != GroupID)
            {
                return null;
            }
            Braletro.Public.Cache.pbMemberGroup.Insert(DataObject);
            return DataObject;
        }

        /// <summary>
        /// 获取会员组记录总数量
        /// </summary>
        ///<param name="OnlineShow">是否允许在线显示</param>
        /// <returns></returns>
        public int RecordCount(short OnlineShow)
        {
            // With index caching on, the count is the length of the full cached ID list for this
            // filter, so no COUNT query runs once that list is cached.
            if (AppSetting.IndexCacheLevel > 0)
            {
                IList IDArrayList = GetIDList(OnlineShow, -1, -1);
                return IDArrayList.Count;
            }
            else
            {
                DataSession.Open();
                // NeedOrder is false because ordering does not change a count. OnlineShow 0 or 1
                // filters the groups, and any other value counts all groups.
                IQuery q = QueryBuild("SELECT COUNT(*)", false, OnlineShow, -1, -1);
                object o = q.Enumerable().GetEnumerator(); //查询返回一个IEnumerable
                ((IEnumerator)o).MoveNext();
                // The query yields a single row, so the first element of the enumeration is the
                // total.
                int ReturnValue = (int)((IEnumerator)o).Current;
                DataSession.Close();
                return ReturnValue;
            }
        }

        /// <summary>
        /// 根据查询条件分页查询会员组记录
        /// </summary>
        ///<param name="OnlineShow">是否允许在线显示</param>
        ///<param name="FirstResult">设置从查询结果的第几条记录开始返回,从0开始,负数为不设置.该参数设置的实际值不会影响返回的数据量.</param>
        ///<param name="MaxResults">设置所返回的最大记录数,负数为不设置.</param>
        /// <returns></returns>
        public DataSet LoadDataSet(short OnlineShow, int FirstResult, int MaxResults)
        {
            IList ListData;
            // With CacheLevel above 1, the page is assembled from IDs plus the entity cache;
            // otherwise one ordered query returns whole entities.
            if (AppSetting.CacheLevel > 1)
            {
                DataSession.Open();
                // GetIDList returns either the whole cached ID list, ignoring paging, or a list
                // already cut to the requested page, depending on IndexCacheLevel.
                IList index = GetIDList(OnlineShow, FirstResult, MaxResults);
                ArrayList newIndexList = new ArrayList();
                ArrayList newIndexNullList = new ArrayList();

                // Negative paging values mean "not set" and are normalised here: start at 0 and
                // take without limit.
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = Int32.MaxValue;
                }

                // With the index cache off, the list is already paged and is read from position 0.
                // For example, a paged list of 20 IDs with FirstResult 10 and MaxResults 20 gives
                // i from 10 to 29, which reads index[0] to index[19].
                if (AppSetting.IndexCacheLevel <= 0)
                {
                    for (int i = FirstResult; i < (FirstResult + index.Count) && i < FirstResult + MaxResults; i++)
                    {
                        Braletro.Public.Entity.pbMemberGroup temp = Braletro.Public.Cache.pbMemberGroup.Load((int)index[i - FirstResult]);
                        newIndexList.Add(index[i - FirstResult]);
                        if (temp == null)
                        {
                            newIndexNullList.Add(index[i - FirstResult]);
                        }
                    }
                }
                else
                {
                    // The full cached list is sliced here by absolute position. For
                    // example, 50 IDs with FirstResult 10 and MaxResults 20 take index[10] to
                    // index[29].
                    for (int i = FirstResult; i < index.Count && i < FirstResult + MaxResults; i++)
                    {
                        Braletro.Public.Entity.pbMemberGroup temp = Braletro.Public.Cache.pbMemberGroup.Load((int)index[i]);
                        newIndexList.Add(index[i]);
                        if (temp == null)
                        {
                            newIndexNullList.Add(index[i]);
                        }
                    }
                }

                // IDs not in the entity cache are fetched in one query, an OR of ID equalities,
                // instead of one load per ID. The count check keeps an empty disjunction from
                // being added.
                if (newIndexNullList.Count > 0)
                {
                    ICriteria c = DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbMemberGroup));
                    Disjunction dis = new Disjunction();
                    for (int i = 0; i < newIndexNullList.Count; i++)
                    {
                        dis.Add(NHibernate.Criterion.Expression.Eq("ID", newIndexNullList[i]));
                    }
                    c.Add(dis);
                    IList NullDataIndexs = c.List();
                    for (int i = 0; i < NullDataIndexs.Count; i++)
                    {
                        Braletro.Public.Entity.pbMemberGroup temp = (Braletro.Public.Entity.pbMemberGroup)NullDataIndexs[i];
                        // Each fetched group is put into the entity cache, so the LoadData calls
                        // below find it there.
                        Braletro.Public.Cache.pbMemberGroup.Insert(temp);
                    }
                }
                ListData = new ArrayList();
                // Results keep the order of the ID list, which follows Order and then AddTime.
                // Each entry is resolved through LoadData, which returns the cached entity.
                for (int i = 0; i < newIndexList.Count; i++)
                {
                    Braletro.Public.Entity.pbMemberGroup temp = LoadData((int)newIndexList[i]);
                    ListData.Add(temp);
                }
                DataSession.Close();
            }
            else
            {
                DataSession.Open();
                // An empty Select makes the HQL return whole pbMemberGroup entities, ordered and
                // paged by the query itself.
                IQuery q = QueryBuild(string.Empty, true, OnlineShow, FirstResult, MaxResults);
                ListData = q.List();
                DataSession.Close();
            }
            // The entity list is converted to a DataSet, with columns taken from the pbMemberGroup
            // type.
            return NhibernateTools.ConvertDataSet(ListData, typeof(Braletro.Public.Entity.pbMemberGroup));
        }

        #region 工具方法和处理事件

        /// <summary>
        /// 获取ID列表
        /// </summary>
        ///<param name="OnlineShow">是否允许在线显示</param>
        ///<param name="FirstResult">设置从查询结果的第几条记录开始返回,从0开始,负数为不设置.该参数设置的实际值不会影响返回的数据量.</param>
        ///<param name="MaxResults">设置所返回的最大记录数,负数为不设置.</param>
        /// <returns></returns>
        private IList GetIDList(short OnlineShow, int FirstResult, int MaxResults)
        {
            IList IDArrayList;
            // With index caching on, one unpaged ID list is cached per OnlineShow value, and
            // callers do their own slicing.
            if (AppSetting.IndexCacheLevel > 0)
            {
                // This key format must match the one CleanIndexCache deletes, or edits would leave
                // stale lists in the cache.
                string CacheKey = AppSetting.CacheName + "_pbMemberGroup_IDList_OnlineShow_" + OnlineShow;
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    IDArrayList = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    DataSession.Open();
                    // The paging arguments are passed as -1 so that the cached list holds every ID
                    // for the filter, not just one page.
                    IQuery q = QueryBuild("SELECT pbMemberGroup.ID", true, OnlineShow, -1, -1);
                    IDArrayList = q.List();
                    DataSession.Close();

                    // The list expires after AppSetting.CacheTimeOut seconds and is stored as
                    // NotRemovable; until then it is replaced only when CleanIndexCache deletes
                    // the key.
                    Cache<IList>.Insert(CacheKey, IDArrayList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            else
            {
                DataSession.Open();
                // Without index caching, paging is applied in the query, so the returned list is
                // already the requested page.
                IQuery q = QueryBuild("SELECT pbMemberGroup.ID", true, OnlineShow, FirstResult, MaxResults);
                IDArrayList = q.List();
                DataSession.Close();
            }
            return IDArrayList;
        }

        /// <summary>
        /// 构造HQL
        /// </summary>
        ///<param name="Select">HQL Select语句</param>
        ///<param name="NeedOrder">是否需要Order立即</param>
        ///<param name="OnlineShow">是否允许在线显示</param>
        ///<param name="FirstResult">设置从查询结果的第几条记录开始返回,从0开始,负数为不设置.该参数设置的实际值不会影响返回的数据量.</param>
        ///<param name="MaxResults">设置所返回的最大记录数,负数为不设置.</param>
        /// <returns></returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, short OnlineShow, int FirstResult, int MaxResults)
        {
            HQL hql = new HQL();
            hql.Select = Select;
            // The alias pbMemberGroup is what the Select strings passed in, such as "SELECT
            // pbMemberGroup.ID", refer to.
            hql.From = "FROM Braletro.Public.Entity.pbMemberGroup as pbMemberGroup";
            if (NeedOrder == true)
            {
                // Sorting is by Order first, then AddTime, so ID lists and entity lists share the
                // same sequence.
                hql.OrderExpressionSet("pbMemberGroup.Order", true);
                hql.OrderExpressionSet("pbMemberGroup.AddTime", false);
            }
            // Only 0 and 1 add the OnlineShow condition; -1 or any other value leaves the query
            // unfiltered.
            if (OnlineShow == 0 || OnlineShow == 1)
            {
                hql.WhereExpressionSet("OnlineShow = :OnlineShow", "AND");
            }
            IQuery q = DataSession.CreateQuery(hql.GetHQL());
            // The parameter must be bound under the same conditions that added the WHERE clause,
            // otherwise the named parameter would be missing or unused.
            if (OnlineShow == 0)
            {
                q.SetBoolean("OnlineShow", false);
            }
            else if (OnlineShow == 1)
            {
                q.SetBoolean("OnlineShow", true);
            }
            // Negative values leave the query unpaged, which is how GetIDList and RecordCount
            // request every row.
            if (FirstResult > -1)
            {
                q.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                q.SetMaxResults(MaxResults);
            }
            return q;
        }


        /// <summary>
        /// 检查权限列表中的权限(1为有权限 0为没权限)
        /// </summary>
        ///<param name="MemberGroupID">会员组ID</param>
        ///<param name="CheckPowerList">权限位项列表</param>
        /// <returns></returns>
        public bool[] PowerCheck(int MemberGroupID, params int[] CheckPowerList)
        {
            // Results default to false, one entry per requested index, in the order given.
            bool[] returnValue = new bool[CheckPowerList.Length];
            Braletro.Public.Entity.pbMemberGroup MemberGroupData = LoadData(MemberGroupID);
            if (MemberGroupData == null)
            {
                // An unknown or invalid group ID returns all false instead of throwing.
                return returnValue;
            }
            for (int i = 0; i < CheckPowerList.Length; i++)
            {
                // An index at or beyond the stored string's length counts as no permission. For
                // example, with PowerList "0101", checking 1, 2 and 7 returns true, false, false.
                if (MemberGroupData.PowerList.Length <= CheckPowerList[i])
                {
                    //如果需要检测的权限索引序号大于数据库中保存的权限列表,则表示需要通过版本更新的方式增加权限设定,此处不填任何内容
                }
                else if (MemberGroupData.PowerList[CheckPowerList[i]] == '1')
                {
                    returnValue[i] = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 按系统类型检查权限:该会员组有此系统类型的权限设定(pbMemberGroupPower)时按其权限列表检查,否则按会员组的权限列表检查
        /// </summary>
        ///<param name="SysType">系统类型</param>
        ///<param name="MemberGroupID">会员组ID</param>
        ///<param name="CheckPowerList">权限位项列表</param>
        /// <returns></returns>
        public bool[] PowerCheck(string SysType, int MemberGroupID, params int[] CheckPowerList)
        {
            Braletro.Public.Entity.pbMemberGroupPower PowerData = new MemberGroupPower().LoadData(SysType, MemberGroupID);
            if (PowerData == null)
            {
                return PowerCheck(MemberGroupID, CheckPowerList);
            }
            bool[] returnValue = new bool[CheckPowerList.Length];
            for (int i = 0; i < CheckPowerList.Length; i++)
            {
                returnValue[i] = CheckPowerList[i] < PowerData.PowerList.Length && PowerData.PowerList[CheckPowerList[i]] == '1';
            }
            return returnValue;
        }
        #endregion

        #region 外部接口提供的方法
        /// <summary>
        /// 增加会员组
        /// </summary>
        ///<param name="Name">名称</param>
        ///<param name="Description">描述</param>
        ///<param name="OnlineShow">是否允许在线显示</param>
        ///<param name="OnlineIcon">在线显示图标</param>
        ///<param name="UploadFileType">上传许可类型</param>
        ///<param name="UploadMaxSize">最大容量限制</param>
        ///<param name="UploadMaxNumOfDay">每日最大上传数量</param>
        ///<param name="EditTimeOut">编辑限制时间</param>
        ///<param name="EditShowTimeOut">编辑显示限制时间(编辑后限时不显示)</param>
        ///<param name="PowerList">权限列表</param>
        /// <returns></returns>
        public int Add(string Name, string Description, bool OnlineShow, string OnlineIcon, string UploadFileType, int UploadMaxSize, short UploadMaxNumOfDay, short EditTimeOut, short EditShowTimeOut, string PowerList)
        {
            bool CheckState = false;
            // SafeFilter sets CheckState when the value fails its length or content rules. Each field is checked right after its call, because the next call
            // overwrites CheckState.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111110",false, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("Name", "会员组名称", 1, 60, "1111110");
            }
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1000000",false, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("Description", "备注信息", 0, 255, "1000000");
            }
            OnlineIcon = TextCheck.SafeFilter(OnlineIcon, string.Empty, 0, 255, "1111110",false, true, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("OnlineIcon", "在线图标", 0, 255, "1111110");
            }
            UploadFileType = TextCheck.SafeFilter(UploadFileType, string.Empty, 0, 255, "1111100",false, true, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("UploadFileType", "上传许可类型", 0, 255, "1111100");
            }
            if (UploadMaxSize < 0 || UploadMaxSize > Int32.MaxValue)
            {
                throw new ParamsError("UploadMaxSize", "最大上传容量", 0, Int32.MaxValue);
            }
            if (UploadMaxNumOfDay < 0 || UploadMaxNumOfDay > Int16.MaxValue)
            {
                throw new ParamsError("UploadMaxNumOfDay", "每日最大上传数量", 0, Int16.MaxValue);
            }
            if (EditTimeOut < 0 || EditTimeOut > Int16.MaxValue)
            {
                throw new ParamsError("EditTimeOut", "编辑限制时间", 0, Int16.MaxValue);
            }
            if (EditShowTimeOut < 0 || EditShowTimeOut > Int16.MaxValue)
            {
                throw new ParamsError("EditShowTimeOut", "无痕编辑限制时间", 0, Int16.MaxValue);
            }
            // The new group is placed after the current last one. The query below reads the
            // highest Order value, so with a highest of 7 the new group gets 8, and an empty table
            // gives 1.
            int Order = 0;
            DataSession.Open();
            ICriteria c = DataSession.CreateCriteria(typeof(Braletro.Public.Entity.pbMemberGroup));
            // NHibernate Order with ascending false sorts descending, so the single row kept is
            // the one with the largest Order.
            c.AddOrder(new NHibernate.Criterion.Order("Order", false));
            c.SetMaxResults(1);
            IList oo = c.List();
            if (oo.Count > 0)
            {
                Order = ((Braletro.Public.Entity.pbMemberGroup)oo[0]).Order;
            }
            Braletro.Public.Entity.pbMemberGroup MemberGroupData;
            try
            {
                MemberGroupData = new Braletro.Public.Entity.pbMemberGroup();
                MemberGroupData.Name = Name;
                MemberGroupData.Description = Description;
                MemberGroupData.OnlineShow = OnlineShow;
                MemberGroupData.OnlineIcon = OnlineIcon;
                MemberGroupData.UploadFileType = UploadFileType;
                MemberGroupData.UploadMaxSize = UploadMaxSize;
                MemberGroupData.UploadMaxNumOfDay = UploadMaxNumOfDay;
                MemberGroupData.EditTimeOut = EditTimeOut;
                MemberGroupData.EditShowTimeOut = EditShowTimeOut;
                MemberGroupData.Order = Order + 1;
                // Groups created here are never system groups, so Delete always allows them.
                MemberGroupData.IsSystem = false;
                // Position 0 of the stored string is reserved, which shifts the caller's flags by
                // one. Passing "110" stores "0110", so PowerCheck index 1 is true and index 3 is
                // false.
                MemberGroupData.PowerList = "0" + PowerList; //第一个权限位为系统使用
                MemberGroupData.AddTime = DateTime.Now;
                MemberGroupData.UpdateTime = DateTime.Now;
            }
            catch (Exception e)
            {
                throw new CreateEntity(e);
            }
            // The ID is read from the entity after the save, once NHibernate has assigned it.
            return this.Add(MemberGroupData, PowerList).ID;
        }

        /// <summary>
        /// 更新会员组数据
        /// </summary>
        ///<param name="GroupID">会员组</param>
        ///<param name="Name">名称</param>
        ///<param name="Description">描述</param>
        ///<param name="OnlineShow">是否允许在线显示</param>
        ///<param name="OnlineIcon">在线显示图标</param>
        ///<param name="UploadFileType">上传许可类型</param>
        ///<param name="UploadMaxSize">最大容量限制</param>
        ///<param name="UploadMaxNumOfDay">每日最大上传数量</param>
        ///<param name="EditTimeOut">编辑限制时间</param>
        ///<param name="EditShowTimeOut">编辑显示限制时间(编辑后限时不显示)</param>
        ///<param name="PowerList">权限列表</param>
        /// <returns></returns>
        public void Update(int GroupID, string Name, string Description, bool OnlineShow, string OnlineIcon, string UploadFileType, int UploadMaxSize, short UploadMaxNumOfDay, short EditTimeOut, short EditShowTimeOut, string PowerList)
        {
            bool CheckState = false;
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111110",false, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("Name", "会员组名称", 1, 60, "1111110");
            }
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1000000",false, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("Description", "备注信息", 0, 255, "1000000");
            }
            OnlineIcon = TextCheck.SafeFilter(OnlineIcon, string.Empty, 0, 255, "1111110",false, true, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("OnlineIcon", "在线图标", 0, 255, "1111110");
            }
            UploadFileType = TextCheck.SafeFilter(UploadFileType, string.Empty, 0, 255, "1111100",false, true, out CheckState);
            if (CheckState == true)
            {
                throw new ParamsError("UploadFileType", "上传许可类型", 0, 255, "1111100");
            }
            if (UploadMaxSize < 0 || UploadMaxSize > Int32.MaxValue)
            {
                throw new ParamsError("UploadMaxSize", "最大上传容量", 0, Int32.MaxValue);
            }
            if (UploadMaxNumOfDay < 0 || UploadMaxNumOfDay > Int16.MaxValue)
            {
                throw new ParamsError("UploadMaxNumOfDay", "每日最大上传数量", 0, Int16.MaxValue);
            }
            if (EditTimeOut < 0 || EditTimeOut > Int16.MaxValue)
            {
                throw new ParamsError("EditTimeOut", "编辑限制时间", 0, Int16.MaxValue);
            }
            if (EditShowTimeOut < 0 || EditShowTimeOut > Int16.MaxValue)
            {
                throw new ParamsError("EditShowTimeOut", "无痕编辑限制时间", 0, Int16.MaxValue);
            }
            // The group comes through LoadData, so a missing group raises DataIsNull before any
            // change.
            Braletro.Public.Entity.pbMemberGroup MemberGroupData = LoadData(GroupID);
            if (MemberGroupData == null)
            {
                throw new DataIsNull("会员组");
            }
            // The index cache is cleared while the entity still holds its old OnlineShow value.
            // The later Update clears again with the new value, so both the old and new filtered
            // lists are dropped.
            CleanIndexCache(MemberGroupData);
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
                MemberGroupData.PowerList = "0" + PowerList; //第一个权限位为系统使用
                MemberGroupData.UpdateTime = DateTime.Now;
            }
            catch (Exception e)
            {
                throw new UpdateEntity(e);
            }
            // Persisting, refreshing the entity cache and clearing the lists again are all done by
            // the entity-based Update.
            this.Update(MemberGroupData);
        }

        /// <summary>
        /// 删除会员组
        /// </summary>
        ///<param name="GroupID">会员组</param>
        ///<param name="MoveToGroupID">会员移动到的会员组</param>
        /// <returns></returns>
        public void Delete(int GroupID, int MoveToGroupID)
        {
            Braletro.Public.Entity.pbMemberGroup MemberGroupData = LoadData(GroupID);
            if (MemberGroupData == null)
            {
                throw new DataIsNull("会员组");
            }
            // System groups cannot be deleted; the check runs before the target group is loaded.
            if (MemberGroupData.IsSystem == true)
            {
                throw new Other("系统会员组不允许删除!");
            }
            if (GroupID == MoveToGroupID)
            {
                throw new Other("目标会员组不能与被删除的会员组相同!");
            }
            // The target group must exist, so members are never moved to a missing group ID.
            Braletro.Public.Entity.pbMemberGroup MoveToMemberGroupData = LoadData(MoveToGroupID);
            if (MoveToMemberGroupData == null)
            {
                throw new DataIsNull("目标会员组");
            }
            Delete(MemberGroupData, MoveToMemberGroupData);
        }
        #endregion

        #region 数据处理公共函数
        /// <summary>
        /// 增加会员组数据
        /// </summary>
        ///<param name="MemberGroupData">会员组 实例</param>
        ///<param name="PowerList">会员组 权限列表</param>
        /// <returns></returns>
        public Braletro.Public.Entity.pbMemberGroup Add(Braletro.Public.Entity.pbMemberGroup MemberGroupData, string PowerList)
        {
            try
            {
                DataSession.Open();
                DataSession.Save(MemberGroupData);
                // Flush writes the insert immediately, while the session is open; Close runs in
                // finally even if Save fails.
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new InsertData(e);
            }
            finally
            {
                DataSession.Close();
            }
            // Only the ID lists are cleared. The entity cache is not filled here, so the first
            // LoadData for the new group reads it from the database.
            CleanIndexCache(MemberGroupData);
            return MemberGroupData;
        }

        /// <summary>
        /// 更新会员组数据
        /// </summary>
        ///<param name="MemberGroupData">会员组 实例</param>
        /// <returns></returns>
        public void Update(Braletro.Public.Entity.pbMemberGroup MemberGroupData)
        {
            try
            {
                DataSession.Open();
                DataSession.Update(MemberGroupData);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new UpdateData(e);
            }
            finally
            {
                DataSession.Close();
            }
            // The entity cache is refreshed only after a successful write. A failure throws
            // UpdateData before this line, so both caches stay as they were.
            Braletro.Public.Cache.pbMemberGroup.Update(MemberGroupData);
            CleanIndexCache(MemberGroupData);
        }


        /// <summary>
        /// 删除会员组数据
        /// </summary>
        ///<param name="MemberGroupData">会员组 实例</param>
        ///<param name="MoveToMemberGroupData">会员移动到的会员组 实例</param>
        /// <returns></returns>
        public void Delete(Braletro.Public.Entity.pbMemberGroup MemberGroupData, Braletro.Public.Entity.pbMemberGroup MoveToMemberGroupData)
        {
            try
            {
                DataSession.Open();
                IQuery q;
                // Table and column names come from the NHibernate mapping, so the raw SQL stays in
                // step with the pbMember mapping.
                string MemberTableName = this.Nht.GetTableName(typeof(Braletro.Public.Entity.pbMember));
                string GroupIDName = this.Nht.GetColumnName(typeof(Braletro.Public.Entity.pbMember), "MemberGroupID");
                // All members of the deleted group are moved to the target group in one bulk
                // UPDATE, and this runs before the group row is deleted.
                q = DataSession.CreateSQLQuery("UPDATE " + MemberTableName + " SET " + GroupIDName + " = :MoveToMemberGroupID WHERE " + GroupIDName + " = :MemberGroupID", "pbMember", typeof(Braletro.Public.Entity.pbMember));
                q.SetInt32("MemberGroupID", MemberGroupData.ID);
                q.SetInt32("MoveToMemberGroupID", MoveToMemberGroupData.ID);
                q.UniqueResult();
                q = null;
                // The group is deleted in the same session after its members have been moved.
                DataSession.Delete(MemberGroupData);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }
            // Both caches are cleared only after the session closes without error; a failure
            // throws DeleteData and leaves them unchanged.
            Braletro.Public.Cache.pbMemberGroup.Delete(MemberGroupData.ID);
            CleanIndexCache(MemberGroupData);
        }



        /// <summary>
        /// 清理列表缓存
        /// </summary>
        ///<param name="MemberGroupData">会员组 实例</param>
        /// <returns></returns>
        public void CleanIndexCache(Braletro.Public.Entity.pbMemberGroup MemberGroupData)
        {
            string[] OnlineShow;
            // The key for -1, the unfiltered list, is always removed, together with one filtered
            // list chosen by this group's OnlineShow flag.
            if (MemberGroupData.OnlineShow == true)
            {
                OnlineShow = new string[] { "-1", "1" };
            }
            else
            {
                OnlineShow = new string[] { "-1", "0" };
            }
            for (int j = 0; j < OnlineShow.Length; j++)
            {
                // The key is built the same way as in GetIDList, so the next read of that filter
                // queries the database and caches a fresh list.
                string CacheKey = new StringBuilder().Append(AppSetting.CacheName).Append("_pbMemberGroup_IDList_OnlineShow_").Append(OnlineShow[j]).ToString();
                Cache<IList>.Delete(CacheKey);
            }
        }

        #endregion
    }
}
