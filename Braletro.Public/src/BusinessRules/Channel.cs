/*
 * Manages content channels (pbChannel): loads them by ID or unique name, counts and pages them
 * with Visible and IsAggregated filters, and adds, updates and deletes them. Reads try the entity
 * cache first. When the index cache level is above 1, reads also go through cached, ordered ID
 * lists keyed by the two filter values, and LoadDataSet combines both caches to fetch only
 * uncached entities. Every write clears those ID lists through CleanIndexCache so later reads
 * rebuild them, and Update re-keys the entity cache under the new name. Delete first moves blog
 * and article rows to a target channel, reached by reflection, and only then removes the channel.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Common.DataAccess;
using Caltenix.DataType;
using Braletro.Public.Entity;

namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// 频道业务逻辑类
    /// </summary>
    public class Channel : BaseClass
    {
        #region 实体操作方法
        /// <summary>
        /// 通过指定的数据标识加载指定数据实体对象
        /// 优先访问缓存
        /// </summary>
        /// <param name="ChannelID">数据标识</param>
        /// <returns>数据实体</returns>
        public pbChannel LoadData(int ChannelID)
        {
            pbChannel tmpEntity;

            #region 当标识为空时
            // IDs below 1 return null with no cache or database access.
            if (ChannelID < 1)
            {
                return null;
            }
            #endregion

            #region 严禁进行不必要的连接数据库查询
            tmpEntity = Cache.pbChannel.Load(ChannelID);

            if (tmpEntity != null)
            {
                return tmpEntity;
            }
            #endregion

            #region 通过给定的ID加载实体
            // Reached only on a cache miss; the entity is cached afterwards so repeat loads by
            // this ID skip the database.
            DataSession.Open();
            object dataObj = DataSession.Get(typeof(pbChannel), ChannelID);
            tmpEntity = dataObj as pbChannel;
            DataSession.Close();
            #endregion

            #region 当无法获得数据时
            // A missing row, or an entity whose ID differs from the one requested, gives null and
            // is not cached.
            if (tmpEntity == null || tmpEntity.ID != ChannelID)
            {
                return null;
            }
            #endregion

            //保存数据至缓存
            Cache.pbChannel.Insert(tmpEntity);

            return tmpEntity;
        }

        /// <summary>
        /// 通过指定的数据项名称加载指定数据实体对象
        /// 优先访问缓存
        /// </summary>
        /// <param name="Name">数据项名称</param>
        /// <returns>数据实体</returns>
        public pbChannel LoadData(string Name)
        {
            #region 当标识为空时
            // A null or empty name returns null before any lookup.
            if (string.IsNullOrEmpty(Name))
            {
                return null;
            }
            #endregion

            #region 严禁进行不必要的连接数据库查询
            // The entity cache is also keyed by name, which is why Update and Delete pass the
            // channel name to it.
            pbChannel tmpEntity = Cache.pbChannel.Load(Name);

            if (tmpEntity != null)
            {
                return tmpEntity;
            }
            #endregion

            #region 通过给定的名称加载实体
            DataSession.Open();
            // At most one channel with exactly this name is fetched; Add and Update both check
            // uniqueness through this method before writing.
            ICriteria newCriteria = DataSession.CreateCriteria(typeof(pbChannel));
            newCriteria.Add(Restrictions.Eq("Name", Name));
            newCriteria.SetMaxResults(1);
            IList TXs = newCriteria.List();
            DataSession.Close();
            DataSession.Close();
            #endregion

            #region 当无法获得数据时
            // When nothing matches, tmpEntity still holds the null from the cache miss, so null is
            // returned and nothing is cached.
            if (TXs.Count > 0)
            {
                tmpEntity = (pbChannel)TXs[0];
                Cache.pbChannel.Insert(tmpEntity);
            }

            return tmpEntity;
            #endregion
        }


        /// <summary>
        /// 获得记录数
        /// </summary>
        /// <returns>记录数</returns>
        public int RecordCount(short Visible, short IsAggregated)
        {
            //加载缓存级别时
            if (AppSetting.IndexCacheLevel > 1)
            {
                // With the index cache level above 1, the count is the length of the cached ID
                // list for this Visible and IsAggregated pair, not a fresh database count.
                IList pbChannelIDList = GetIDList(Visible, IsAggregated, -1, -1);
                return pbChannelIDList.Count;
            }

            //无任何缓存时
            DataSession.Open();
            // Otherwise an unordered, unpaged COUNT(*) query is run, and its single value is read
            // through the enumerator and cast to int.
            IQuery dataQuery = QueryBuild("SELECT COUNT(*)", false, Visible, IsAggregated, -1, -1);
            IEnumerator dataEnumerator = dataQuery.Enumerable().GetEnumerator();
            dataEnumerator.MoveNext();
            int dataCount = (int)dataEnumerator.Current;
            DataSession.Close();

            return dataCount;
        }

        /// <summary>
        /// 加载数据集
        /// </summary>
        /// <returns>数据集</returns>
        public DataSet LoadDataSet(short Visible, short IsAggregated, int FirstResult, int MaxResults)
        {
            IList hqlList;

            #region 当有缓存时
            // Entity caching for channels needs CacheLevel above 1; a level of 1 takes the
            // uncached query path below.
            if (AppSetting.CacheLevel > 1)
            {
                DataSession.Open();
                IList pbChannelIDList = GetIDList(Visible, IsAggregated, FirstResult, MaxResults);

                pbChannel tmpCache;
                ArrayList pbChannelIDList2 = new ArrayList();
                ArrayList pbChannelIDList3 = new ArrayList();

                // Negative paging values mean no offset and no limit, so they become 0 and
                // Int32.MaxValue for the loops.
                if (FirstResult < 0) { FirstResult = 0; }
                if (MaxResults < 0) { MaxResults = Int32.MaxValue; }

                // With the index cache on, the ID list is the full list and is read from
                // FirstResult on; otherwise it is already paged and read at position i
                // - FirstResult. For example, FirstResult 5 and MaxResults 5 read positions 5 to 9
                // of a cached 12-ID list, but positions 0 to 4 of a 5-ID page.
                if (AppSetting.IndexCacheLevel > 1)
                {
                    for (int i = FirstResult; i < pbChannelIDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        tmpCache = Cache.pbChannel.Load((int)pbChannelIDList[i]);
                        pbChannelIDList2.Add(pbChannelIDList[i]);
                        if (tmpCache == null)
                        {
                            pbChannelIDList3.Add(pbChannelIDList[i]);
                        }
                    }
                }
                else
                {
                    for (int i = FirstResult; i < FirstResult + pbChannelIDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        tmpCache = Cache.pbChannel.Load((int)pbChannelIDList[i - FirstResult]);
                        pbChannelIDList2.Add(pbChannelIDList[i - FirstResult]);
                        if (tmpCache == null)
                        {
                            pbChannelIDList3.Add(pbChannelIDList[i - FirstResult]);
                        }
                    }
                }

                #region 执行查询,并重新保存缓存
                if (pbChannelIDList3.Count > 0)
                {
                    // Channels missing from the entity cache are fetched in one criteria query
                    // that joins an ID equality for each with OR, and each result is then cached.
                    ICriteria pbChannelList = DataSession.CreateCriteria(typeof(pbChannel));

                    Disjunction pbChannelOr = new Disjunction();
                    for (int i = 0; i < pbChannelIDList3.Count; i++)
                    {
                        pbChannelOr.Add(Expression.Eq("ID", pbChannelIDList3[i]));
                    }

                    pbChannelList.Add(pbChannelOr);
                    ICollection TXs = pbChannelList.List();

                    IList nTXs = (IList)TXs;
                    for (int i = 0; i < nTXs.Count; i++)
                    {
                        tmpCache = (pbChannel)nTXs[i];
                        Cache.pbChannel.Insert(tmpCache);
                    }

                }
                #endregion

                // Entities are gathered again through LoadData in ID-list order, so the ordering
                // from the ID query is kept rather than the OR query's result order.
                hqlList = new ArrayList();
                for (int i = 0; i < pbChannelIDList2.Count; i++)
                {
                    tmpCache = LoadData((int)pbChannelIDList2[i]);
                    hqlList.Add(tmpCache);
                }

                DataSession.Close();
            }
            #endregion

            #region 无任何缓存时
            else
            {
                DataSession.Open();
                // The empty select yields whole entities, ordered and paged by the query itself.
                IQuery dataQuery = QueryBuild(String.Empty, true, Visible, IsAggregated, FirstResult, MaxResults);
                hqlList = dataQuery.List();
                DataSession.Close();
            }
            #endregion

            return NhibernateTools.ConvertDataSet(hqlList, typeof(pbChannel));
        }

        /// <summary>
        /// 根据指定标识获得数据标识列表
        /// </summary>
        /// <param name="Visible">可见性</param>
        /// <param name="FirstResult">起始位置</param>
        /// <param name="MaxResults">检索结果数量</param>
        /// <returns>数据标识列表</returns>
        private IList GetIDList(short Visible, short IsAggregated, int FirstResult, int MaxResults)
        {
            IList hqlList;

            //开启一级缓存
            if (AppSetting.IndexCacheLevel > 1)
            {
                // The key holds both filter values as passed, such as Visible_-1_IsAggregated_1;
                // CleanIndexCache deletes keys built the same way for -1, 1 and 2.
                string cacheName = AppSetting.CacheName + "_pbChannel_IDList_" + "Visible_" + Visible + "_IsAggregated_" + IsAggregated;
                if (Cache<IList>.Get(cacheName) != null)
                {
                    hqlList = Cache<IList>.Get(cacheName);
                }
                else
                {
                    DataSession.Open();
                    IQuery dataQuery = QueryBuild("SELECT pbChannel.ID", true, Visible, IsAggregated, -1, -1);
                    hqlList = dataQuery.List();
                    DataSession.Close();

                    // The full ordered ID list is cached for CacheTimeOut seconds, and paging is
                    // left to the caller.
                    Cache<IList>.Insert(cacheName, hqlList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            //无任何缓存时
            else
            {
                DataSession.Open();
                // Without the index cache, offset and limit go into the query, so only one page of
                // IDs comes back.
                IQuery dataQuery = QueryBuild("SELECT pbChannel.ID", true, Visible, IsAggregated, FirstResult, MaxResults);
                hqlList = dataQuery.List();
                DataSession.Close();
            }

            return hqlList;
        }

        private IQuery QueryBuild(String Select, bool NeedOrder, short Visible, short IsAggregated, int FirstResult, int MaxResults)
        {
            HQL hql = new HQL();
            hql.Select = Select;
            hql.From = "FROM Braletro.Public.Entity.pbChannel as pbChannel";

            // Ordering by Order and then AddTime is added only when NeedOrder is set; COUNT
            // queries pass false.
            if (NeedOrder)
            {
                hql.OrderExpressionSet("pbChannel.Order", true);
                hql.OrderExpressionSet("pbChannel.AddTime", false);
            }

            // Filter codes: 1 means true, 2 means false, and any other value, such as -1, applies
            // no filter. Each condition and its binding below must stay in step, or the query
            // would be left with an unbound parameter.
            if (Visible == 1 || Visible == 2)
            {
                hql.WhereExpressionSet("pbChannel.Visible = :Visible", "AND");
            }
            if (IsAggregated == 1 || IsAggregated == 2)
            {
                hql.WhereExpressionSet("pbChannel.IsAggregated = :IsAggregated", "AND");
            }

            IQuery dataQuery = DataSession.CreateQuery(hql.GetHQL());

            if (Visible == 1)
            {
                dataQuery.SetBoolean("Visible", true);
            }
            else if (Visible == 2)
            {
                dataQuery.SetBoolean("Visible", false);
            }

            if (IsAggregated == 1)
            {
                dataQuery.SetBoolean("IsAggregated", true);
            }
            else if (IsAggregated == 2)
            {
                dataQuery.SetBoolean("IsAggregated", false);
            }

            // -1 leaves the offset or the limit unset.
            if (FirstResult > -1)
            {
                dataQuery.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                dataQuery.SetMaxResults(MaxResults);
            }

            return dataQuery;
        }
        #endregion

        #region 反射与调用方法
        /// <summary>
        /// 添加新频道
        /// </summary>
        /// <param name="Name">名称</param>
        /// <param name="DisplayName">显示名称</param>
        /// <param name="Description">频道描述</param>
        /// <param name="Visible">可见性</param>
        /// <param name="IsAggregated">是否为聚合频道</param>
        /// <returns>新建的频道ID</returns>
        public int Add(string Name, string DisplayName, string Description, bool Visible, bool IsAggregated)
        {
            // Reject is passed by reference to each SafeFilter call. When it comes back
            // true, the matching ParamsError is thrown with the same bounds and pattern that were
            // given to SafeFilter.
            bool Reject = false;

            // Each field is replaced by the value SafeFilter returns, so the filtered text is what
            // gets stored.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 20, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Braletro.Common.Exception.ParamsError("Name", "名称", 1, 20, "1111110");
            }
            DisplayName = TextCheck.SafeFilter(DisplayName, string.Empty, 2, 255, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Braletro.Common.Exception.ParamsError("DisplayName", "显示名称", 2, 255, "1111000");
            }
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 4000, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Braletro.Common.Exception.ParamsError("Description", "频道描述", 0, 4000, "1111000");
            }

            // Names must be unique: a match found in the cache or the table throws before anything
            // is written.
            if (LoadData(Name) != null)
            {
                throw new Braletro.Common.Exception.Other("频道名称已被使用,不允许重复使用!");
            }

            int nOrder;
            nOrder = 0;

            ICriteria newCriteria;
            IList nChannels;
            // The channel with the highest Order is read (descending sort, one row) so the new
            // channel goes after it: a top Order of 7 gives 8, and an empty table gives 1.
            DataSession.Open();
            newCriteria = DataSession.CreateCriteria(typeof(pbChannel));
            newCriteria.AddOrder(new Order("Order", false));
            newCriteria.SetMaxResults(1);
            nChannels = newCriteria.List();
            if (nChannels.Count > 0)
            {
                nOrder = ((pbChannel)nChannels[0]).Order;
            }
            DataSession.Close();

            pbChannel pbChannelData;

            //构造新的实体对象
            try
            {
                // ID is not set here; the value returned below is read from the entity after the
                // save. AddTime and UpdateTime both come from the local clock.
                pbChannelData = new pbChannel();
                pbChannelData.Order = nOrder + 1;
                pbChannelData.Name = Name;
                pbChannelData.DisplayName = DisplayName;
                pbChannelData.Description = Description;
                pbChannelData.Visible = Visible;
                pbChannelData.IsAggregated = IsAggregated;
                pbChannelData.AddTime = System.DateTime.Now;
                pbChannelData.UpdateTime = System.DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new Braletro.Common.Exception.CreateEntity(e);
            }
            //执行添加操作
            return Add(pbChannelData).ID;
        }

        /// <summary>
        /// 更新频道
        /// </summary>
        /// <param name="ChannelID">频道ID</param>
        /// <param name="Name">名称</param>
        /// <param name="DisplayName">显示名称</param>
        /// <param name="Description">频道描述</param>
        /// <param name="Visible">可见性</param>
        /// <param name="IsAggregated">是否为聚合频道</param>
        /// <param name="Order">排列顺序</param>
        public void Update(int ChannelID, string Name, string DisplayName, string Description, bool Visible, bool IsAggregated, int Order)
        {
            bool Reject = false;

            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 20, "1111110", false, out Reject);
            if (Reject)
            {
                throw new Braletro.Common.Exception.ParamsError("Name", "名称", 1, 20, "1111110");
            }
            DisplayName = TextCheck.SafeFilter(DisplayName, string.Empty, 2, 255, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Braletro.Common.Exception.ParamsError("DisplayName", "显示名称", 2, 255, "1111000");
            }
            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 4000, "1111000", false, out Reject);
            if (Reject)
            {
                throw new Braletro.Common.Exception.ParamsError("Description", "频道描述", 0, 4000, "1111000");
            }

            // Looking up the new name enforces uniqueness, and when the name is unchanged it
            // already returns the channel being edited, so no second load is needed.
            pbChannel pbChannelData = LoadData(Name);
            if (pbChannelData != null && pbChannelData.ID != ChannelID)
            {
                throw new Braletro.Common.Exception.Other("频道名称已被使用,不允许重复使用!");
            }

            // Otherwise the channel is loaded by ID. OldChannelName is taken before any field
            // changes so the entity cache can be re-keyed from the old name.
            if (pbChannelData == null)
            {
                pbChannelData = LoadData(ChannelID);
            }
            if (pbChannelData == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("准备更新的频道");
            }
            string OldChannelName = pbChannelData.Name;

            // ID lists are cleared here and again after the save, since the Visible, IsAggregated
            // and Order values that shape them may change.
            CleanIndexCache(pbChannelData);


            //构造更新的实体对象
            try
            {
                pbChannelData.Name = Name;
                pbChannelData.DisplayName = DisplayName;
                pbChannelData.Description = Description;
                pbChannelData.Visible = Visible;
                pbChannelData.IsAggregated = IsAggregated;
                // An Order of -1 or lower keeps the channel's current position.
                if (Order > -1)
                {
                    pbChannelData.Order = Order;
                }
                pbChannelData.UpdateTime = System.DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new Braletro.Common.Exception.UpdateEntity(e);
            }
            //执行更新操作
            Update(OldChannelName, pbChannelData);
            return;
        }

        /// <summary>
        /// 删除指定ID的频道
        /// </summary>
        /// <param name="ChannelID">准备删除的ID</param>
        /// <param name="MoveToChannelID">更换到的ID</param>
        public void Delete(int ChannelID, int MoveToChannelID)
        {
            // Both the channel and the target are loaded first, and a missing one throws
            // DataIsNull before any row is moved.
            pbChannel pbChannelData = LoadData(ChannelID);
            pbChannel pbChannelData2 = LoadData(MoveToChannelID);

            //当无法从数据层加载数据时
            if (pbChannelData == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("准备删除的频道");
            }
            if (pbChannelData2 == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("目标频道");
            }


            // An exception here from Braletro.Blog not loading or the type or field not being
            // found is swallowed, and the method goes on to the article move and the delete; a
            // failed UPDATE throws UpdateData, and the channel is kept. Both moves run in one
            // open session.
            DataSession.Open();
            try
            {
                // The blog entity is reached by name through reflection. Its static __ChannelID
                // field gives a property name, and Nht maps the type and property to a table and
                // column. A raw SQL UPDATE then moves every row with ChannelID to MoveToChannelID;
                // deleting channel 3 into 5 turns rows holding 3 into 5.
                AssemblyName assemblyName = new AssemblyName("Braletro.Blog");
                Assembly assembly = Assembly.Load(assemblyName);
                object tmpObject;
                string tablename, columnname;

                tmpObject = null;
                tmpObject = assembly.GetType("Braletro.Blog.Entity.bgBlog").GetField("__ChannelID").GetValue(tmpObject);
                // A null field value skips the move for this type.
                if (tmpObject != null)
                {
                    tablename = Nht.GetTableName(assembly.GetType("Braletro.Blog.Entity.bgBlog"));
                    columnname = Nht.GetColumnName(assembly.GetType("Braletro.Blog.Entity.bgBlog"), tmpObject.ToString());
                    IQuery q = DataSession.CreateSQLQuery("UPDATE " + tablename + " SET " + columnname + " = :MoveToChannelID WHERE " + columnname + " = :ChannelID", "bgBlog", assembly.GetType("Braletro.Blog.Entity.bgBlog"));
                    q.SetInt32("ChannelID", ChannelID);
                    q.SetInt32("MoveToChannelID", MoveToChannelID);
                    // UniqueResult is what runs the UPDATE statement.
                    q.UniqueResult();
                }
            }
            catch (NHibernate.HibernateException e)
            {
                DataSession.Close();
                throw new Braletro.Common.Exception.UpdateData(e);
            }
            catch
            {
            }

            try
            {
                // The same move for article rows, using the bgArticle type from Braletro.Article
                // and its own __ChannelID field; failures are ignored in the same way.
                AssemblyName assemblyName = new AssemblyName("Braletro.Article");
                Assembly assembly = Assembly.Load(assemblyName);
                object tmpObject;
                string tablename, columnname;

                tmpObject = null;
                tmpObject = assembly.GetType("Braletro.Article.Entity.bgArticle").GetField("__ChannelID").GetValue(tmpObject);
                if (tmpObject != null)
                {
                    tablename = Nht.GetTableName(assembly.GetType("Braletro.Article.Entity.bgArticle"));
                    columnname = Nht.GetColumnName(assembly.GetType("Braletro.Article.Entity.bgArticle"), tmpObject.ToString());
                    IQuery q = DataSession.CreateSQLQuery("UPDATE " + tablename + " SET " + columnname + " = :MoveToChannelID WHERE " + columnname + " = :ChannelID", "bgArticle", assembly.GetType("Braletro.Article.Entity.bgArticle"));
                    q.SetInt32("ChannelID", ChannelID);
                    q.SetInt32("MoveToChannelID", MoveToChannelID);
                    q.UniqueResult();
                }
            }
            catch (NHibernate.HibernateException e)
            {
                DataSession.Close();
                throw new Braletro.Common.Exception.UpdateData(e);
            }
            catch
            {
            }
            DataSession.Close();
            //执行删除操作
            Delete(pbChannelData);
            return;
        }

        /// <summary>
        /// 向持久层中添加新数据
        /// </summary>
        /// <param name="ChannelData">待添加的数据</param>
        /// <returns>添加成功时返回数据实体</returns>
        protected pbChannel Add(pbChannel ChannelData)
        {
            // Save and Flush write the row within this session; any failure is wrapped as
            // InsertData, and the session is closed either way.
            try
            {
                DataSession.Open();
                DataSession.Save(ChannelData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw new Braletro.Common.Exception.InsertData(e);
            }
            finally
            {
                DataSession.Close();
            }

            //清除相关的缓存
            CleanIndexCache(ChannelData);

            // Only the ID lists are cleared; the new entity is not put in the entity cache, so the
            // first LoadData for it reads the database.
            return ChannelData;
        }

        /// <summary>
        /// 向持久层中更新新数据
        /// <param name="OldChannelName">原内容的内容名称</param>
        /// <param name="ChannelData">待更新的数据</param>
        /// </summary>
        protected void Update(string OldChannelName, pbChannel ChannelData)
        {
            // The entity cache is re-keyed from OldChannelName to the new data, and the ID lists
            // are cleared, only after the write succeeds; a failed write throws first and leaves
            // both caches as they were.
            try
            {
                DataSession.Open();
                // NHibernate's Update attaches the changed entity to this session, and Flush
                // writes it; errors become UpdateData.
                DataSession.Update(ChannelData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw new Braletro.Common.Exception.UpdateData(e);
            }
            finally
            {
                DataSession.Close();
            }

            //更新缓存
            Cache.pbChannel.Update(OldChannelName, ChannelData);

            //清除相关的缓存
            CleanIndexCache(ChannelData);
        }

        /// <summary>
        /// 从持久层中删除指定ID的数据
        /// <param name="ChannelData">待删除的数据</param>
        /// </summary>
        protected void Delete(pbChannel ChannelData)
        {
            // After the row is deleted, the entity is removed from the cache under both its name
            // and its ID, and then Cache<object>.Clear() is called instead of CleanIndexCache.
            try
            {
                DataSession.Open();
                DataSession.Delete(ChannelData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw new Braletro.Common.Exception.DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }

            //清除缓存
            Cache.pbChannel.Delete(ChannelData.Name, ChannelData.ID);

            //清除相关的缓存
            Cache<object>.Clear();
        }


        /// <summary>
        /// 清除相关的缓存
        /// </summary>
        /// <param name="ChannelData">待更新的数据</param>
        public void CleanIndexCache(pbChannel ChannelData)
        {
            // The codes -1, 1 and 2 are the filter values QueryBuild acts on, so the nested loops
            // delete all nine keys in the GetIDList format, such as _Visible_1_IsAggregated_2.
            string[] Visible = { "-1", "1", "2" };
            string[] IsAggregated = { "-1", "1", "2" };


            for (int i = 0; i < Visible.Length; i++)
            {
                for (int j = 0; j < IsAggregated.Length; j++)
                {
                    string cacheName = AppSetting.CacheName + "_pbChannel_IDList_" + "Visible_" + Visible[i] + "_IsAggregated_" + IsAggregated[j];
                    Cache<IList>.Delete(cacheName);

                }
            }
        }
        #endregion
    }
}
