/*
 * Reads and writes member group permission records through NHibernate using two caches. Entity
 * entries are kept by the Cache.pbMemberGroupPower class, and per-group ID index lists are kept
 * under keys built from CacheName and the group ID. Lookups try the cache first and open the
 * inherited DataSession only on a miss, caching what they load. Lists come straight from an HQL
 * query, or, when CacheLevel is above 1, from the ID index, with missing entities fetched in one
 * batch. Every write saves, updates or deletes the entity, then clears the index lists for its
 * group and for the all-groups key -1, so the next listing reads them again.
 */
using System;
using System.Collections;
using System.Data;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Common.Enum;

namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// BusinessRules层 会员组权限
    /// </summary>
    public class MemberGroupPower : BaseClass
    {
        /// <summary>
        /// 评论管理权限位
        /// </summary>
        public const int CommentAdminister = 21;

        #region 查询方法

        /// <summary>
        /// 根据索引加载数据
        /// </summary>
        /// <param name="MemberGroupPowerID">权限ID</param>
        /// <returns>pbMemberGroupPower</returns>
        public pbMemberGroupPower LoadData(int MemberGroupPowerID)
        {
            // IDs below 1 never exist, so they return null without touching the cache or the
            // database.
            if (MemberGroupPowerID < 1)
            {
                return null;
            }
            pbMemberGroupPower EntityData;
            EntityData = Cache.pbMemberGroupPower.Load(MemberGroupPowerID);
            if (EntityData != null)
            {
                return EntityData;
            }
            // On a cache miss the session is opened just for this load and closed straight after.
            DataSession.Open();
            try
            {
                object EntityObject = DataSession.Load(typeof(pbMemberGroupPower), MemberGroupPowerID);
                EntityData = EntityObject as pbMemberGroupPower;
            }
            finally
            {
                DataSession.Close();
            }
            // A loaded entity whose ID does not match the requested ID is treated as not found and
            // is not cached.
            if (EntityData.ID != MemberGroupPowerID)
            {
                return null;
            }
            Cache.pbMemberGroupPower.Insert(EntityData);
            return EntityData;
        }

        /// <summary>
        /// 根据索引加载数据
        /// </summary>
        /// <param name="SysType">系统类型</param>
        /// <param name="MemberGroupID">会员组ID</param>
        /// <returns>pbMemberGroupPower</returns>
        public pbMemberGroupPower LoadData(string SysType, int MemberGroupID)
        {
            if (string.IsNullOrEmpty(SysType))
            {
                return null;
            }
            // Lower-cased so the lookup matches the lowercase SysType that Add stores and the
            // cache key built from it.
            SysType = SysType.ToLower();
            pbMemberGroupPower EntityData;
            EntityData = Cache.pbMemberGroupPower.Load(SysType , MemberGroupID);
            if (EntityData != null)
            {
                return EntityData;
            }
            DataSession.Open();
            ICriteria objCriteria = DataSession.CreateCriteria(typeof(pbMemberGroupPower));
            objCriteria.Add(Restrictions.Eq("SysType", SysType));
            objCriteria.Add(Restrictions.Eq("MemberGroupID", MemberGroupID));
            // Only the first matching row is read.
            objCriteria.SetMaxResults(1);
            IList EntityDataList = objCriteria.List();
            DataSession.Close();
            // With no match, null is returned and nothing is cached.
            if (EntityDataList.Count > 0)
            {
                EntityData = (pbMemberGroupPower)EntityDataList[0];
                Cache.pbMemberGroupPower.Insert(EntityData);
            }
            return EntityData;
        }

        /// <summary>
        /// 本类条件下的记录总数
        /// </summary>
        public int RecordCount(int MemberGroupID)
        {
            // With index caching on, the count is the length of the cached ID list for the group,
            // where -1 counts all groups; otherwise an HQL COUNT(*) runs with the same filter.
            if (AppSetting.IndexCacheLevel > 0)
            {
                IList objCachedList = GetIDList(MemberGroupID, -1, -1);
                return objCachedList.Count;
            }
            else
            {
                DataSession.Open();
                IQuery objQuery = QueryBuild("SELECT COUNT(*)", false, MemberGroupID, -1, -1);
                IEnumerator objEnumerator = objQuery.Enumerable().GetEnumerator();
                objEnumerator.MoveNext();
                // The single row of the COUNT query is read through the enumerator and cast to
                // int.
                int Count = (int)objEnumerator.Current;
                DataSession.Close();
                return Count;
            }
        }

        public DataSet LoadDataSet(int MemberGroupID, int FirstResult, int MaxResults)
        {
            // Converts the same list that LoadDataList returns into a DataSet through
            // NhibernateTools.
            IList EntityList = LoadDataList(MemberGroupID, FirstResult, MaxResults);
            return Braletro.Common.NhibernateTools.ConvertDataSet(EntityList, typeof(pbMemberGroupPower));            
        }

        /// <summary>
        /// 加载多条数据
        /// </summary>
        /// <param name="MemberGroupID">会员组ID</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">数据条数</param>
        /// <returns>pbMemberGroupPower 链表</returns>
        public IList LoadDataList(int MemberGroupID, int FirstResult, int MaxResults)
        {
            IList EntityList;
            // Cached path: take the ordered ID list, pick the requested window, fetch the entities
            // missing from the cache in one query, then build the result in ID-list order.
            if (AppSetting.CacheLevel > 1)
            {
                DataSession.Open();
                IList IDList = GetIDList(MemberGroupID, FirstResult, MaxResults);
                pbMemberGroupPower EntityData;
                ArrayList cachedArray = new ArrayList();
                ArrayList unCachedArray = new ArrayList();
                // Negative paging values mean no limit: the start becomes 0 and the count becomes
                // int.MaxValue.
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = int.MaxValue;
                }
                // With index caching on, or a list longer than the page, it is the full index list
                // from the cache, so the window is cut from it starting at FirstResult. Example:
                // with 10 IDs, FirstResult 4 and MaxResults 3 read indexes 4, 5 and 6.
                if (AppSetting.IndexCacheLevel > 0 || IDList.Count > MaxResults)
                {
                    for (int j = FirstResult; j < IDList.Count && j < (FirstResult + MaxResults); j++)
                    {
                        EntityData = Cache.pbMemberGroupPower.Load((int)IDList[j]);
                        cachedArray.Add(IDList[j]);
                        if (EntityData == null)
                        {
                            unCachedArray.Add(IDList[j]);
                        }
                    }
                }
                else
                {
                    // Otherwise the list is treated as already being the page, so index j -
                    // FirstResult walks it from 0. Example: 3 paged IDs with FirstResult 4 read
                    // indexes 0 to 2.
                    for (int j = FirstResult; j < (FirstResult + IDList.Count) && j < (FirstResult + MaxResults); j++)
                    {
                        EntityData = Cache.pbMemberGroupPower.Load((int)IDList[j - FirstResult]);
                        cachedArray.Add(IDList[j - FirstResult]);
                        if (EntityData == null)
                        {
                            unCachedArray.Add(IDList[j - FirstResult]);
                        }
                    }
                }
                // All uncached IDs are loaded in a single query built as ID = a OR ID = b and so
                // on, and each result is put in the cache.
                if (unCachedArray.Count > 0)
                {
                    ICriteria objCriteria = DataSession.CreateCriteria(typeof(pbMemberGroupPower));
                    Disjunction objDisjunction = new Disjunction();
                    int i;
                    for (i = 0; i < unCachedArray.Count; i++)
                    {                        
                        objDisjunction.Add(Expression.Eq("ID", unCachedArray[i]));
                    }
                    objCriteria.Add(objDisjunction);
                    IList objEntityList = objCriteria.List();
                    for (i = 0; i < objEntityList.Count; i++)
                    {
                        EntityData = (pbMemberGroupPower)objEntityList[i];
                        Cache.pbMemberGroupPower.Insert(EntityData);
                    }
                }
                // Each ID is loaded through LoadData, which finds it in the cache or else loads it
                // by ID, so the result keeps the order of the ID list rather than the order of the
                // batch query.
                EntityList = new ArrayList();
                for (int j = 0; j < cachedArray.Count; j++)
                {                    
                    EntityData = LoadData((int)cachedArray[j]);
                    EntityList.Add(EntityData);
                }
                DataSession.Close();
            }
            else
            {
                DataSession.Open();
                // Uncached path: one HQL query with ordering and the paging values returns the
                // entities directly.
                IQuery objQuery = QueryBuild(string.Empty, true, MemberGroupID, FirstResult, MaxResults);
                EntityList = objQuery.List();
                DataSession.Close();
            }
            return EntityList;
        }

        /// <summary>
        /// 获取本类下的ID索引列表
        /// </summary>
        /// <param name="MemberGroupID">会员组ID</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">数据条数</param>
        /// <returns>IList</returns>
        private IList GetIDList(int MemberGroupID, int FirstResult, int MaxResults)
        {
            IList objIDList;
            if (AppSetting.IndexCacheLevel > 0)
            {
                // There is one cached index list per group ID; -1 is the key for all groups, and
                // CleanIndexCache removes these same keys.
                string sKey = AppSetting.CacheName + "_pbMemberGroupPower_IDList_MemberGroupID_" + MemberGroupID;
                if (Cache<IList>.Get(sKey) != null)
                {
                    objIDList = Cache<IList>.Get(sKey);
                }
                else
                {
                    DataSession.Open();
                    // The whole list is cached without paging for CacheTimeOut seconds, and
                    // callers slice it themselves; without index caching, the query is paged in
                    // the database instead.
                    IQuery objQuery = QueryBuild("SELECT pbMemberGroupPower.ID", true, MemberGroupID, -1, -1);
                    objIDList = objQuery.List();
                    DataSession.Close();
                    Cache<IList>.Insert(sKey, objIDList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
                }
            }
            else
            {
                DataSession.Open();
                IQuery objQuery = QueryBuild("SELECT pbMemberGroupPower.ID", true, MemberGroupID, FirstResult, MaxResults);
                objIDList = objQuery.List();
                DataSession.Close();
            }
            return objIDList;
        }

        /// <summary>
        /// 生成HQL命令
        /// </summary>
        /// <param name="Select">字段</param>
        /// <param name="NeedOrder">是否需要排序</param>
        /// <param name="MemberGroupID">会员组ID</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">数据条数</param>
        /// <returns>IQuery</returns>
        private IQuery QueryBuild(string Select, bool NeedOrder, int MemberGroupID, int FirstResult, int MaxResults)
        {
            // Builds the HQL from parts: an optional select clause, the entity under the alias
            // pbMemberGroupPower, an ordering on UpdateTime when NeedOrder is true, and a group
            // filter.
            HQL Query = new HQL();
            Query.Select = Select;
            Query.From = "FROM Braletro.Public.Entity.pbMemberGroupPower as pbMemberGroupPower";
            if (NeedOrder == true)
            {
                Query.OrderExpressionSet("pbMemberGroupPower.UpdateTime", false);
            }
            // 会员组ID
            if (MemberGroupID > -1)
            {
                // A group ID of -1 or less adds no filter, so the query covers every group; 0
                // still filters on group 0.
                Query.WhereExpressionSet("MemberGroupID = :MemberGroupID", "AND");
            }
                        
            IQuery objQuery = DataSession.CreateQuery(Query.GetHQL());
            // 会员组ID
            if (MemberGroupID > -1)
            {
                // The named parameter is bound only when the filter was added, keeping the
                // parameters in step with the HQL text.
                objQuery.SetInt32("MemberGroupID", MemberGroupID);
            }
                        
            // A value of -1 for FirstResult or MaxResults leaves that paging limit unset.
            if (FirstResult > -1)
            {
                objQuery.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                objQuery.SetMaxResults(MaxResults);
            }
            return objQuery;
        }
        
        #endregion

        #region 入库操作方法

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="SysType">系统类型</param>
        /// <param name="MemberGroupID">会员组ID</param>
        /// <param name="PowerList">权限链表</param>        
        public int Add(string SysType, int MemberGroupID, string PowerList)
        {
            // Lower-cased first so the stored SysType matches the lowercase key that
            // LoadData(string, int) searches with.
            SysType = SysType.ToLower();
            // 初始化验证类
            bool IsError = false;
            // 验证参数
            SysType = TextCheck.SafeFilter(SysType, string.Empty, pbMemberGroupPower.SysType_MixLength, pbMemberGroupPower.SysType_MaxLength, pbMemberGroupPower.SysType_SafeLevel, false, true, out IsError);
            if (IsError)
            {
                throw new ParamsError("SysType", "系统类型", pbMemberGroupPower.SysType_MixLength, pbMemberGroupPower.SysType_MaxLength, pbMemberGroupPower.SysType_SafeLevel);
            }
            // Group IDs below 1 are rejected.
            if (MemberGroupID < pbMemberGroupPower.MemberGroupID_MixValue || MemberGroupID > pbMemberGroupPower.MemberGroupID_MaxValue)
            {
                throw new ParamsError("MemberGroupID", "所属会员组ID", pbMemberGroupPower.MemberGroupID_MixValue, pbMemberGroupPower.MemberGroupID_MaxValue);
            }
            // PowerList may be empty, since its minimum length is 0; the entity lowercases it
            // again on assignment.
            PowerList = TextCheck.SafeFilter(PowerList, string.Empty, pbMemberGroupPower.PowerList_MixLength, pbMemberGroupPower.PowerList_MaxLength, pbMemberGroupPower.PowerList_SafeLevel, false, true, out IsError);
            if (IsError)
            {
                throw new ParamsError("PowerList", "权限列表", pbMemberGroupPower.PowerList_MixLength, pbMemberGroupPower.PowerList_MaxLength, pbMemberGroupPower.PowerList_SafeLevel);
            }

            pbMemberGroupPower MemberGroupPowerData;
            // 组织实体对象
            try
            {
                MemberGroupPowerData = new pbMemberGroupPower();
                MemberGroupPowerData.SysType = SysType;
                MemberGroupPowerData.MemberGroupID = MemberGroupID;
                MemberGroupPowerData.PowerList = PowerList;
                MemberGroupPowerData.UpdateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                throw new CreateEntity(ex);
            }
            // Add(entity) saves and flushes, so the returned ID is the one the database assigned.
            return Add(MemberGroupPowerData).ID;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="SysType">系统类型</param>
        /// <param name="MemberGroupID">会员组ID</param>
        /// <param name="PowerList">权限链表</param>        
        public void Update(string SysType, int MemberGroupID, string PowerList)
        {
            // Same validation as Add; LoadData lower-cases SysType for the lookup below.
            bool IsError = false;
            SysType = TextCheck.SafeFilter(SysType, string.Empty, pbMemberGroupPower.SysType_MixLength, pbMemberGroupPower.SysType_MaxLength, pbMemberGroupPower.SysType_SafeLevel, false, true, out IsError);
            if (IsError)
            {
                throw new ParamsError("SysType", "系统类型", pbMemberGroupPower.SysType_MixLength, pbMemberGroupPower.SysType_MaxLength, pbMemberGroupPower.SysType_SafeLevel);
            }
            if (MemberGroupID < pbMemberGroupPower.MemberGroupID_MixValue || MemberGroupID > pbMemberGroupPower.MemberGroupID_MaxValue)
            {
                throw new ParamsError("MemberGroupID", "所属会员组ID", pbMemberGroupPower.MemberGroupID_MixValue, pbMemberGroupPower.MemberGroupID_MaxValue);
            }
            PowerList = TextCheck.SafeFilter(PowerList, string.Empty, pbMemberGroupPower.PowerList_MixLength, pbMemberGroupPower.PowerList_MaxLength, pbMemberGroupPower.PowerList_SafeLevel, false, true, out IsError);
            if (IsError)
            {
                throw new ParamsError("PowerList", "权限列表", pbMemberGroupPower.PowerList_MixLength, pbMemberGroupPower.PowerList_MaxLength, pbMemberGroupPower.PowerList_SafeLevel);
            }

            // Only an existing record for this SysType and group can be updated; otherwise
            // DataIsNull is thrown.
            pbMemberGroupPower MemberGroupPowerData = LoadData(SysType,MemberGroupID);
            if (MemberGroupPowerData == null)
            {
                throw new DataIsNull("会员组权限");
            }
            // The group's index lists are cleared before the change, and Update(entity) clears
            // them again afterwards.
            CleanIndexCache(MemberGroupPowerData);
            // 更新属性
            try
            {                
                // Only PowerList and UpdateTime change; SysType and MemberGroupID stay as loaded.
                MemberGroupPowerData.PowerList = PowerList;
                MemberGroupPowerData.UpdateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                throw new UpdateEntity(ex);
            }
            Update(MemberGroupPowerData);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="MemberGroupID">会员组ID</param>
        public void DeleteByMemberGroupID(int MemberGroupID)
        {
            // All records of the group are loaded without paging and deleted one at a time, and
            // each delete clears the caches.
            IList EntityList = LoadDataList(MemberGroupID, -1, -1);
            for (int i = 0; i < EntityList.Count; i++)
            {
                Delete((pbMemberGroupPower)EntityList[i]);
            }
        }

        #endregion

        #region 实体入库方法

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="MemberGroupPowerData">会员组权限</param>
        /// <returns>pbMemberGroupPower</returns>
        public pbMemberGroupPower Add(pbMemberGroupPower MemberGroupPowerData)
        {
            try
            {
                // Flush runs the insert at once, so database errors surface here wrapped as
                // InsertData; the finally block closes the session in every case.
                DataSession.Open();
                DataSession.Save(MemberGroupPowerData);
                DataSession.Flush();
            }
            catch (Exception ex)
            {
                throw new InsertData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            // Clearing the index lists after the save makes the next listing include the new
            // record.
            CleanIndexCache(MemberGroupPowerData);
            return MemberGroupPowerData;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="MemberGroupPowerData">会员组权限</param>        
        public void Update(pbMemberGroupPower MemberGroupPowerData)
        {
            try
            {
                DataSession.Open();
                DataSession.Update(MemberGroupPowerData);
                DataSession.Flush();
            }
            catch (Exception ex)
            {
                throw new UpdateData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            // Only the by-ID cache entry is refreshed here; the index lists are cleared next.
            Cache.pbMemberGroupPower.Update(MemberGroupPowerData);
            CleanIndexCache(MemberGroupPowerData);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="MemberGroupPowerData">会员组权限</param>
        public void Delete(pbMemberGroupPower MemberGroupPowerData)
        {
            try
            {
                DataSession.Open();
                DataSession.Delete(MemberGroupPowerData);
                DataSession.Flush();
            }
            catch (Exception ex)
            {
                throw new DeleteData(ex);
            }
            finally
            {
                DataSession.Close();
            }
            // The by-ID entry is removed from the cache after the delete, followed by the index
            // lists.
            Cache.pbMemberGroupPower.Delete(MemberGroupPowerData.ID);
            CleanIndexCache(MemberGroupPowerData);
        }

        /// <summary>
        /// 清空与本实体有关数据指标的索引缓存
        /// </summary>
        /// <param name="MemberGroupPowerData">会员组权限</param>
        public void CleanIndexCache(pbMemberGroupPower MemberGroupPowerData)
        {
            // Both the all-groups list under -1 and the list for this group can contain the
            // entity, so both keys are removed. Example: for group 5, the keys ending in
            // _MemberGroupID_-1 and _MemberGroupID_5 are deleted.
            string[] IDGroup = { "-1", MemberGroupPowerData.MemberGroupID.ToString() };

            foreach (string ID in IDGroup)
            {
                string sKey = new System.Text.StringBuilder().Append(AppSetting.CacheName).Append("_pbMemberGroupPower_IDList_MemberGroupID_").Append(ID).ToString();
                Cache<IList>.Delete(sKey);
            }
        }

        #endregion
    }
}
