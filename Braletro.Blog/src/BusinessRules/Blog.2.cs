/*
 * Business rules for member blogs (bgBlog): reading single blogs, counting and listing them by
 * filters, and activating, changing and deleting them. Single reads try the per-blog cache
 * CachedBlog first and open an NHibernate DataSession only on a miss. Lists and counts are built
 * by QueryBuild, and exact-match lists can keep their full ID list in Cache under a key made of
 * the filters plus the SortOrder and SortAsc fields, which callers set before listing. Every write
 * goes through Add, Update or Delete, which refresh CachedBlog and call CleanIndexCache to drop
 * each cached ID list the blog could belong to.
 */
using System;
using System.Data;
using System.Text;
using Caltenix.DataType;

using NHibernate;
using NHibernate.Expression;
using NHibernate.Mapping;

using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;

using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

using CachedBlog = Braletro.Blog.Cache.bgBlog;

namespace Braletro.Blog.BusinessRules
{
    /// <summary>
	/// 会员博客
	/// </summary>
	public class Blog : BaseClass
	{
        #region Accessory

        /// <summary>
        /// Delegate type whose handler receives a bgBlog.
        /// </summary>
        public delegate void delegate_AddBlog(bgBlog BlogData);

        /// <summary>
        /// Sort direction used both for ordering in QueryBuild and as part of the ID-list cache
        /// key, so a list cached ascending is never served for a descending request.
        /// </summary>
        public bool SortAsc = false;
        /// <summary>
        /// Property name to sort by before AddTime; when null it adds no ordering and appears as an
        /// empty segment in the cache key, the same as an empty string.
        /// </summary>
        public string SortOrder;
        #endregion



		#region Load/Exists/RecordCount/LoadDataSet/LoadDataReader
        /// <summary>
        /// Returns the blog with this ID, or null; any ID below 1 is rejected without touching the
        /// cache or the database.
        /// </summary>
        public bgBlog LoadData(int BlogID)
        {
            #region 传入参数检查
            if (BlogID < 1)
            {
 
                return null;
            }
            #endregion

            // A cache hit returns at once, and later writes through Update and Delete keep this
            // cache in step.
            bgBlog value = CachedBlog.Load(BlogID);
            
            if (value != null)
                return value;

            DataSession.Open();

            try
            {
                // Load throws ObjectNotFoundException for an unknown ID; that case is swallowed
                // below so the method returns null instead of throwing.
                object obj = DataSession.Load(typeof(bgBlog),BlogID);
                value = obj as bgBlog;
            }
            catch (ObjectNotFoundException) { ;}
            finally
            {
                DataSession.Close();
            }

            // Guards against an object that did not come back as a bgBlog or carries a different
            // ID; only a matching blog is cached.
            if (value == null || value.ID != BlogID)
            {
                return null;
            }

            CachedBlog.Insert(value);
            return value;
        }

        /// <summary>
        /// Finds a blog by its exact Name, cache first, then a one-row criteria query; empty or
        /// null names return null.
        /// </summary>
        public bgBlog LoadData(string Name)
        {
            #region 传入参数检查
            if (String.IsNullOrEmpty(Name))
            {
                return null;
            }
            #endregion

            bgBlog value = CachedBlog.Load(Name);
            if (value != null)
                return value;

            DataSession.Open();

            System.Collections.IList list;
            try
            {
                ICriteria criteria = DataSession.CreateCriteria(typeof(bgBlog));
                criteria.Add(new EqExpression("Name", Name));
                criteria.SetMaxResults(1);

                list = criteria.List();
            }
            finally
            {
                DataSession.Close();
            }

            // No match leaves value null and caches nothing, so a later lookup of the same name
            // queries the database again.
            if (list.Count > 0)
            {
                value = (bgBlog)list[0];
                CachedBlog.Insert(value);
            }
            return value;
        }

        /// <summary>
        /// Finds the blog owned by a member; with at most one row read, this is how the
        /// one-blog-per-member rule is checked in BlogNameUsedCheck and Activation.
        /// </summary>
        public bgBlog LoadDataByMemberID(int MemberID)
        {
            #region 传入参数检查
            if (MemberID < 1)
            {
                return null;
            }
            #endregion


            bgBlog value = CachedBlog.LoadDataByMemberID(MemberID);
            if (value != null)
                return value;
            
            DataSession.Open();

            System.Collections.IList list;
            try
            {
                ICriteria criteria = DataSession.CreateCriteria(typeof(bgBlog));
                criteria.Add(new EqExpression("MemberID", MemberID));
                criteria.SetMaxResults(1);

                list = criteria.List();
            }
            finally
            {
                DataSession.Close();
            }

            if (list.Count > 0)
            {
                value = (bgBlog)list[0];
                CachedBlog.Insert(value);
            }
            return value;
        }

       


        /// <summary>
        /// Counts blogs in a channel, area and state; -1 in any of them means no filter on that
        /// column (see QueryBuild).
        /// </summary>
        public int RecordCount(int ChannelID, int AreaID, short BlogState)
        {
            // Name is passed as a partial match, so IsCached in the full overload stays false and
            // this count always runs a COUNT query instead of the cached ID list.
            return RecordCount(ChannelID, AreaID, BlogState, String.Empty, false);
        }

        public DataSet LoadDataSet(int ChannelID, int AreaID, short BlogState, int FirstResult, int MaxResults)
        {
            return LoadDataSet(ChannelID, AreaID, BlogState, String.Empty, false, FirstResult, MaxResults);
        }



        /// <summary>
        /// Adds a title filter; Title with IsFullTitle false becomes a LIKE '%Title%' match.
        /// </summary>
        public int RecordCount(int ChannelID, int AreaID, short BlogState, string Title, bool IsFullTitle)
        {
            return RecordCount(ChannelID, AreaID, BlogState, String.Empty, false, Title, IsFullTitle, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, false, String.Empty, false);
        }

        public DataSet LoadDataSet(int ChannelID, int AreaID, short BlogState, string Title, bool IsFullTitle, int FirstResult, int MaxResults)
        {
            return LoadDataSet(ChannelID, AreaID, BlogState, String.Empty, false, Title, IsFullTitle, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, false, String.Empty, false, FirstResult, MaxResults);
        }



        /// <summary>
        /// Full count. The ID-list cache is used only for queries it can describe: exact Name and
        /// Title, the whole AddTime range and no member filters, which are the same rules GetIDList
        /// applies.
        /// </summary>
        public int RecordCount(int ChannelID, int AreaID, short BlogState, string Name, bool IsFullName, string Title, bool IsFullTitle, DateTime AddTimeMix, DateTime AddTimeMax, string MemberLoginName, bool IsFullMemberLoginName, string MemberNickName, bool IsFullMemberNickName)
        {
            #region 特殊检查
            bool haveBadWords;
            // Partial-match terms are passed through SafeFilter before they reach a LIKE pattern;
            // exact terms are used as given.
            if (!IsFullName) Name = TextCheck.SafeFilter(Name, String.Empty, 0, 255, "1000000", true, false, out haveBadWords);
            if (!IsFullTitle) Title = TextCheck.SafeFilter(Title, String.Empty, 0, 255, "1000000", true, false, out haveBadWords);
            #endregion


            #region 读取ID集合
            bool IsCached = false;

            if (IsFullName)
            {
                if (IsFullTitle)
                {
                    // The default date bounds and empty member names must all hold, because the
                    // cache key built in GetIDList has no parts for dates or member names.
                    if (AddTimeMix <= ConstValue.MixDateTime && AddTimeMax >= ConstValue.MaxDateTime && String.IsNullOrEmpty(MemberLoginName) && String.IsNullOrEmpty(MemberNickName))
                    {
                        IsCached = true;
                    }
                }
            }


            //如果启用了部分缓存并且可以读取缓存，则读取ID集合，进行循环赋值给DataSet
            if (AppSetting.IndexCacheLevel > 1)
            {
                if (IsCached)
                {
                    // -1, -1 asks GetIDList for the whole unpaged list, so its Count is the total.
                    System.Collections.IList IDList = GetIDList(ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName,-1,-1);

                    return IDList.Count;
                }
            }
            #endregion


            DataSession.Open();

            int total;
            try
            {
                // NeedOrder is false here because an ORDER BY is of no use to a COUNT.
                IQuery query = QueryBuild("SELECT COUNT(*)", false, ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName,-1,-1);
                System.Collections.IEnumerator enumerator = query.Enumerable().GetEnumerator();
                // The single scalar row of the COUNT result is read from the enumerator's first
                // element.
                enumerator.MoveNext();
                total = (int)enumerator.Current;
            }
            finally
            {
                DataSession.Close();
            }
            return total;
        }

        /// <summary>
        /// Returns one page of blogs as a DataSet. With CacheLevel above 1 it works from an ID list
        /// and fills each row from the per-blog cache; otherwise it runs one paged entity query.
        /// </summary>
        public DataSet LoadDataSet(int ChannelID, int AreaID, short BlogState, string Name, bool IsFullName, string Title, bool IsFullTitle, DateTime AddTimeMix, DateTime AddTimeMax, string MemberLoginName, bool IsFullMemberLoginName, string MemberNickName, bool IsFullMemberNickName, int FirstResult, int MaxResults)
        {
            #region 特殊检查
            bool haveBadWords;
            if (!IsFullName) Name = TextCheck.SafeFilter(Name, String.Empty, 0, 255, "1000000", true, false, out haveBadWords);
            if (!IsFullTitle) Title = TextCheck.SafeFilter(Title, String.Empty, 0, 255, "1000000", true, false, out haveBadWords);
            #endregion


            System.Collections.IList value;

            #region 如果全部缓存
            if (AppSetting.CacheLevel > 1)
            {
                // The session stays open for the whole branch, so the batch query for cache misses
                // below runs inside it.
                DataSession.Open();
                try
                {

                // The ID list returned is either the full cached list or a list already paged by
                // the database; the two loops below tell them apart by its size.
                System.Collections.IList IDList = GetIDList(ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName,FirstResult, MaxResults);

                bgBlog data;
                // dataBackup keeps the page's IDs in list order; exists collects those whose blog
                // is not yet cached.
                System.Collections.ArrayList dataBackup = new System.Collections.ArrayList();
                System.Collections.ArrayList exists = new System.Collections.ArrayList();

                if (FirstResult < 0) FirstResult = 0;
                // A negative MaxResults means no limit.
                if (MaxResults < 0) MaxResults = int.MaxValue;

                // A list longer than the page can only be the full cached list, so the page is
                // taken by absolute index. Example: FirstResult 20, MaxResults 10 and 55 cached
                // IDs read indexes 20 to 29.
                if (IDList.Count > MaxResults)
                {
                    for (int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        data = CachedBlog.Load((int)IDList[i]);
                        dataBackup.Add(IDList[i]);

                        if (data == null)
                        {
                            exists.Add(IDList[i]);
                        }
                    }
                }
                else
                {
                    // Otherwise the list is treated as the page itself and read from index 0 by
                    // subtracting FirstResult. Example: FirstResult 20, MaxResults 10 and a paged
                    // list of 10 IDs give i from 20 to 29 and indexes 0 to 9.
                    for (int i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        data = CachedBlog.Load((int)IDList[i - FirstResult]);
                        dataBackup.Add(IDList[i - FirstResult]);

                        if (data == null)
                        {
                            exists.Add(IDList[i - FirstResult]);
                        }
                    }
                }

                // All uncached blogs of the page are fetched in one query, an OR of ID equalities,
                // instead of one load per ID.
                if (exists.Count > 0)
                {
                    //载入数据
                    ICriteria criteria = DataSession.CreateCriteria(typeof(bgBlog));

                    Disjunction disjunction = new Disjunction();
                    for (int i = 0; i < exists.Count; i++)
                    {
                        disjunction.Add(Expression.Eq("ID", exists[i]));
                    }

                    criteria.Add(disjunction);
                    System.Collections.IList list = criteria.List();

                    for (int i = 0; i < list.Count; i++)
                    {
                        data = (bgBlog)list[i];
                        // The fetched blogs go into the per-blog cache so the LoadData loop below
                        // finds them there.
                        CachedBlog.Insert(data);
                    }
                }

                value = new System.Collections.ArrayList();

                // Rows are added in dataBackup order, so the sort order of the ID list is kept
                // even though the batch query has no ORDER BY. An ID with no blog left makes
                // LoadData return null, and that null is added as is.
                for (int i = 0; i < dataBackup.Count; i++)
                {
                    data = LoadData((int)dataBackup[i]);
                    value.Add(data);
                }

                }
                finally
                {
                    DataSession.Close();
                }

            }
            #endregion

            #region 如果不进行全部缓存
            else
            {
                DataSession.Open();

                try
                {
                    // An empty Select makes the HQL return whole bgBlog entities, ordered and
                    // paged by the query itself.
                    IQuery query = QueryBuild(String.Empty, true, ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName, FirstResult, MaxResults);

                    value = query.List();
                }
                finally
                {
                    DataSession.Close();
                }

            }
            #endregion


            // Both branches end here, converting the entity list into a DataSet shaped after
            // bgBlog.
            return NhibernateTools.ConvertDataSet(value, typeof(bgBlog));
        }

        #endregion

        #region Load/Exists/RecordCount/LoadDataSet/LoadDataReader

        /// <summary>
        /// 读取ID集合
        /// </summary>
        private System.Collections.IList GetIDList(int ChannelID, int AreaID, short BlogState, string Name, bool IsFullName, string Title, bool IsFullTitle, DateTime AddTimeMix, DateTime AddTimeMax, string MemberLoginName, bool IsFullMemberLoginName, string MemberNickName, bool IsFullMemberNickName, int FirstResult, int MaxResults)
        {

            // Returns blog IDs matching the filters. Cacheable queries return the full unpaged
            // list, shared through Cache; others return only the requested page and are never
            // stored.
            System.Collections.IList value;

            bool IsCached = false;

            #region 判定是否可以全部缓存
            // Same eligibility rule as in RecordCount: only exact Name and Title, the full date
            // range and no member filters can be cached.
            if (IsFullName)
            {
                if (IsFullTitle)
                {
                    if (AddTimeMix <= ConstValue.MixDateTime && AddTimeMax >= ConstValue.MaxDateTime && String.IsNullOrEmpty(MemberLoginName) && String.IsNullOrEmpty(MemberNickName))
                    {
                        IsCached = true;
                    }
                }
            }
            #endregion

            #region 如果可以全部缓存并且读取缓存
            if (AppSetting.IndexCacheLevel > 1 && IsCached != false)
            {
                // Key example: ChannelID 3, AreaID -1, BlogState 1, empty Name and Title, null
                // SortOrder and SortAsc false give CacheName +
                // "_bgBlog_IDList_ChannelID_3_AreaID_-1_BlogState_1_Name__Title__SortOrder__SortAsc_False".
                // CleanIndexCache rebuilds keys in this exact layout, so both must change
                // together.
                string CacheKey = AppSetting.CacheName + "_bgBlog_IDList_ChannelID_" + ChannelID + "_AreaID_" + AreaID + "_BlogState_" + BlogState + "_Name_" + Name + "_Title_" + Title + "_SortOrder_" + SortOrder + "_SortAsc_" + SortAsc;

                    value = Cache<System.Collections.IList>.Get(CacheKey);

                if (value != null)
                {
                    //命中缓存,不再进行查询
                }
                else
                {
                    DataSession.Open();

                    try
                    {
                        // The cached list is built without paging so one entry serves every page;
                        // LoadDataSet slices it itself.
                        IQuery query = QueryBuild("SELECT bgBlog.ID", true, ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName, -1, -1);
                        value = query.List();
                    }
                    finally
                    {
                        DataSession.Close();
                    }
                         // The entry expires after CacheTimeOut seconds and is stored with
                         // NotRemovable priority, so besides the timeout only CleanIndexCache
                         // removes it early.
                         Cache<System.Collections.IList>.Insert(CacheKey, value, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            #endregion

            #region 如果不能全部缓存或者不读取缓存
            else
            {
                DataSession.Open();
                try
                {
                    // Here paging is pushed into the query, so the list holds just the requested
                    // page.
                    IQuery query = QueryBuild("SELECT bgBlog.ID", true, ChannelID, AreaID, BlogState, Name, IsFullName, Title, IsFullTitle, AddTimeMix, AddTimeMax, MemberLoginName, IsFullMemberLoginName, MemberNickName, IsFullMemberNickName, FirstResult, MaxResults);
                    value = query.List();
                }
                finally
                {
                    DataSession.Close();
                }
                //不缓存结果
            }
            #endregion

            return value;
        }

        /// <summary>
        /// Builds the HQL for the list, count and ID queries. Select is the projection (empty for
        /// whole entities), and NeedOrder adds the ordering; -1 in ChannelID, AreaID, BlogState,
        /// FirstResult or MaxResults means that filter or limit is not applied.
        /// </summary>
        private IQuery QueryBuild(string Select, bool NeedOrder, int ChannelID, int AreaID, short BlogState, string Name, bool IsFullName, string Title, bool IsFullTitle, DateTime AddTimeMix, DateTime AddTimeMax, string MemberLoginName, bool IsFullMemberLoginName, string MemberNickName, bool IsFullMemberNickName, int FirstResult, int MaxResults)
        {
            //构建HQL语句
            HQL hql = new HQL();
            hql.Select = Select;
            // The alias bgBlog is used by the ID projection "SELECT bgBlog.ID" and the member
            // subqueries below.
            hql.From = "FROM Braletro.Blog.Entity.bgBlog as bgBlog";


            #region 加入查询条件

            if (NeedOrder)
            {
                // The caller's SortOrder is set first and AddTime descending after it, so blogs
                // that tie on SortOrder come newest first.
                if (!String.IsNullOrEmpty(SortOrder)) hql.OrderExpressionSet(SortOrder, SortAsc);
                hql.OrderExpressionSet("AddTime", false);
            }

            // Only negative values skip a filter, so 0 is a real filter for blogs with ChannelID
            // 0.
            if (ChannelID > -1) hql.WhereExpressionSet("ChannelID = :ChannelID", "AND");
            if (AreaID > -1) hql.WhereExpressionSet("AreaID = :AreaID", "AND");
            if (BlogState > -1) hql.WhereExpressionSet("BlogState = :BlogState", "AND");


            if (!String.IsNullOrEmpty(Name))
            {
                if (IsFullName)
                {
                    hql.WhereExpressionSet("Name = :Name", "AND");
                }
                else
                {
                    // For partial matches the parameter is later wrapped in %, turning Like into a
                    // contains search.
                    hql.WhereExpressionSet("Name Like :Name", "AND");
                }
            }

            if (!String.IsNullOrEmpty(Title))
            {
                if (IsFullTitle)
                {
                    hql.WhereExpressionSet("Title = :Title", "AND");
                }
                else
                {
                    hql.WhereExpressionSet("Title Like :Title", "AND");
                }
            }

            // Member filters go through a subquery on pbMember, matching LoginName exactly or with
            // Like as the flag says.
            if (!String.IsNullOrEmpty(MemberLoginName)) hql.WhereExpressionSet("bgBlog.MemberID IN (SELECT pbMember.ID FROM Braletro.Public.Entity.pbMember as pbMember WHERE pbMember.LoginName " + (IsFullMemberLoginName ? "=" : "Like") + " :MemberLoginName)", "AND");
            if (!String.IsNullOrEmpty(MemberNickName)) hql.WhereExpressionSet("bgBlog.MemberID IN (SELECT pbMember.ID FROM Braletro.Public.Entity.pbMember as pbMember WHERE pbMember.DisplayName " + (IsFullMemberNickName ? "=" : "Like") + " :MemberNickName)", "AND");
            // Dates are filtered only when narrower than the ConstValue bounds, so passing the
            // defaults adds no date condition.
            if (AddTimeMix > ConstValue.MixDateTime) hql.WhereExpressionSet("AddTime >= :AddTimeMix", "AND");
            if (AddTimeMax < ConstValue.MaxDateTime) hql.WhereExpressionSet("AddTime <= :AddTimeMax", "AND");

            #endregion


            //创建HQL
            IQuery query = DataSession.CreateQuery(hql.GetHQL());

            //设置参数
            #region 设置参数

            if (ChannelID > -1) query.SetInt32("ChannelID", ChannelID);
            // Each named parameter is bound under exactly the same condition that added its clause
            // above; a parameter bound without its clause, or a clause left unbound, makes the
            // query fail, so both lists must change together.
            if (AreaID > -1) query.SetInt32("AreaID", AreaID);
            if (BlogState > -1) query.SetInt16("BlogState", BlogState);


            // Example: Name "abc" with IsFullName false is bound as "%abc%".
            if (!String.IsNullOrEmpty(Name))
            {
                if (IsFullName) query.SetString("Name", Name);
                else query.SetString("Name", "%" + Name + "%");
            }

            if (!String.IsNullOrEmpty(Title))
            {
                if (IsFullTitle) query.SetString("Title", Title);
                else query.SetString("Title", "%" + Title + "%");
            }

            if (!String.IsNullOrEmpty(MemberLoginName)) query.SetString("MemberLoginName", IsFullMemberLoginName ? MemberLoginName : "%" + MemberLoginName + "%");
            if (!String.IsNullOrEmpty(MemberNickName)) query.SetString("MemberNickName", IsFullMemberNickName ? MemberNickName : "%" + MemberNickName + "%");
            if (AddTimeMix > ConstValue.MixDateTime) query.SetDateTime("AddTimeMix", AddTimeMix);
            if (AddTimeMax < ConstValue.MaxDateTime) query.SetDateTime("AddTimeMax", AddTimeMax);
            // FirstResult and MaxResults map straight to NHibernate paging; -1 leaves the query
            // unpaged.
            if (FirstResult > -1) query.SetFirstResult(FirstResult);
            if (MaxResults > -1) query.SetMaxResults(MaxResults);

            #endregion

            return query;
        }
        #endregion

        #region 各种添加/修改/删除
        /// <summary>
        /// 完成博客名称检查
        /// </summary>
        /// <param name="MemberID">会员ID</param>
        /// <param name="Name">博客名称</param>
        public void BlogNameUsedCheck(int MemberID, string Name)
        {
            #region 参数有效性检查
            // Checks a proposed blog name for a member and throws on the first problem: a filtered
            // name that fails the 2 to 20 rule, a member who already owns a blog, a name already
            // taken, or a name on the reserved list.
            bool haveBadWords;
            Name = TextCheck.SafeFilter(Name, String.Empty, 2, 20, "1111111", false, true, out haveBadWords);
            if (haveBadWords) throw new ParamsError("Name", "博客名称", 2, 20, "1111111");
            // The order of checks decides which message the user sees when several problems apply.
            if (LoadDataByMemberID(MemberID) != null) throw new Other("对不起,您已经激活过博客了,不允许重复激活!");
            if (LoadData(Name) != null) throw new Other("对不起,名称" + Name + "已经被其他会员使用,请更换后再试!");

            string InnerHoldDirectory = Config.Get("HoldDirectory");
            // HoldDirectory holds one reserved name per line; each line is trimmed, so surrounding
            // spaces and a trailing carriage return do not stop a match.
            string[] InnerHoldDirectorys = InnerHoldDirectory.Split('\n');
            for (int i = 0; i < InnerHoldDirectorys.Length; i++)
            {
                InnerHoldDirectorys[i] = InnerHoldDirectorys[i].Trim();
                // The comparison is exact and case-sensitive against the filtered name.
                if (InnerHoldDirectorys[i] == Name) throw new Other("对不起,名称" + Name + "已经被系统禁止使用,请更换后再试!");
            }
            #endregion
        }



        /// <summary>
        /// 会员激活博客
        /// </summary>
        /// <param name="MemberID">会员ID</param>
        /// <param name="ChannelID">博客频道ID</param>
        /// <param name="AreaID">地区ID</param>
        /// <param name="Name">博客名称</param>
        /// <param name="Title">主标题</param>
        /// <param name="SubTitle">副标题</param>
        /// <param name="Email">管理员Email</param>
        /// <returns>博客ID</returns>
        public int Activation(int MemberID, int ChannelID, int AreaID, string Name, string Title, string SubTitle, string Email)
        {
            #region 参数有效性检查
            // Creates a member's blog with default settings and returns its new ID. Validation
            // failures throw ParamsError; a missing member, a member who already has a blog, or a
            // taken name throw Other.
            if (MemberID < 1 || MemberID > int.MaxValue) throw new ParamsError("MemberID", "创建会员ID", 1, int.MaxValue);
            if (ChannelID < 1 || ChannelID > int.MaxValue) throw new ParamsError("ChannelID", "所属博客频道ID", 1, int.MaxValue);
            // AreaID accepts 0, while MemberID and ChannelID must be at least 1.
            if (AreaID < 0 || AreaID > int.MaxValue) throw new ParamsError("AreaID", "所属地区ID", 1, int.MaxValue);

            bool haveBadWords;
            // AllowUTFName, read from config with false as the default, picks the rule string
            // passed to SafeFilter; the same switch is used in Update.
            if (Caltenix.DataType.Convert.ToBoolean(Config.Get("AllowUTFName"), false))
            {
                Name = TextCheck.SafeFilter(Name, String.Empty, 2, 20, "1111110", false, out haveBadWords);
                if (haveBadWords) throw new ParamsError("Name", "博客名称", 2, 20, "1111110");
            }
            else
            {
                Name = TextCheck.SafeFilter(Name, String.Empty, 2, 20, "1111111", false, out haveBadWords);
                if (haveBadWords) throw new ParamsError("Name", "博客名称", 2, 20, "1111111");
            }

            // Title needs 2 to 255 characters and SubTitle 0 to 255; both are filtered before
            // being stored.
            Title = TextCheck.SafeFilter(Title, String.Empty, 2, 255, "1111100", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("Title", "主标题", 2, 255, "1111100");

            SubTitle = TextCheck.SafeFilter(SubTitle, String.Empty, 0, 255, "1111100", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("SubTitle", "副标题", 0, 255, "1111100");

            if (!TextCheck.IsEmail(Email)) throw new ParamsError("您输入的电子信箱[Email]不是一个有效的Email地址,请检查后再试!");
            #endregion




            #region 逻辑关系检查
            // The member must exist before a blog is created for it.
            Member bllMember = new Member();
            pbMember modMember = bllMember.LoadData(MemberID);
            if (modMember == null) throw new Other("会员数据无效!");
            // These repeat the checks of BlogNameUsedCheck other than the reserved-name list.
            if (LoadDataByMemberID(MemberID) != null) throw new Other("对不起,您已经激活过博客了,不允许重复激活!");
            if (LoadData(Name) != null) throw new Other("对不起,名称" + Name + "已经被其他会员使用,请更换后再试!");
            #endregion




            #region 生成待添加的博客
            bgBlog value;

            try
            {
                // Any exception while filling the new entity is wrapped in CreateEntity.
                value = new bgBlog();
                value.MemberID = MemberID;
                value.ChannelID = ChannelID;
                value.AreaID = AreaID;

                value.Name = Name;
                value.Title = Title;
                value.SubTitle = SubTitle;
                value.Email = Email;
                value.Lang = "zh-cn";
                value.DateFormat = "yyyy-MM-dd";
                value.TimeFormat = "HH:mm:ss";
                value.SkinPath = Config.Get("DefaultSkin");
                value.SecondaryCss = String.Empty;
                value.News = String.Empty;
                value.Editor = "SimpleFCK";
                value.TimeOffset = 0;
                value.StartOfWeek = 1;
                value.DefaultCategory = 0;
                value.PostPerPage = 10;
                value.PostPerRss = 10;
                value.CommentPerPage = 10;
                value.CommentMaxWord = 8000;
                value.CommentTimeSpan = 5;
                value.CommentState = 1;
                value.BlogState = 1;
                value.IsAggregated = true;
                value.AutoFix = false;
                value.RssUseExcerpt = true;
                value.AutoPingback = false;
                value.AllowPingback = true;
                value.CommentReg = false;
                value.CommentNotify = false;
                value.ModerationNotify = true;
                value.CommentModeration = false;
                value.RequireNameEmail = false;
                value.AllowOnceComment = false;
                value.CommentMaxLinks = 2;
                // Nine flags in the positions that UpdateSetting builds; this default enables
                // positions 1 and 3, which are UBB_Base and UBB_Smilies there.
                value.CommentUBB = "010100000";
                value.ModerationKeys = String.Empty;
                value.BlacklistKeys = String.Empty;
                value.ProxyCheck = true;
                value.ViewCount = 0;
                value.PostCount = 0;
                value.CommentCount = 0;
                value.TrackbackCount = 0;
                value.Point = 0;
                // AllowMyDomainName comes from config and falls back to false when the setting is
                // absent or not a boolean.
                value.AllowMyDomainName = Caltenix.DataType.Convert.ToBoolean(Config.Get("DefaultAllowMyDomainName"), false);
                value.AddTime = DateTime.Now;
                value.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new CreateEntity(e);
            }
            #endregion


            // Add saves and flushes the entity, so its ID is filled in before it is returned.
            value = Add(value);
            return value.ID;
        }


        /// <summary>
        /// 修改博客
        /// </summary>
        public void UpdateSetting(int BlogID, int ChannelID, int AreaID, string Title, string SubTitle, string Lang, string DateFormat, string TimeFormat, string Editor, short TimeOffset, short StartOfWeek, int DefaultCategory, short PostPerPage, short PostPerRss, short CommentPerPage, short CommentMaxWord, short CommentTimeSpan, short CommentState, bool AutoFix, bool RssUseExcerpt, bool AutoPingback, bool AllowPingback, bool CommentReg, bool CommentNotify, bool ModerationNotify, bool CommentModeration, bool RequireNameEmail, bool AllowOnceComment, short CommentMaxLinks, bool UBB_Link, bool UBB_Base, bool UBB_FontSize, bool UBB_Smilies, bool UBB_Image, bool UBB_Code, bool UBB_Flash, bool UBB_Media, bool UBB_Plugins, string ModerationKeys, string BlacklistKeys, bool ProxyCheck)
        {
            #region 参数有效性检查
            // Validates and writes the owner-editable settings of a blog. Text fields are
            // filtered, numbers are range-checked, and the nine UBB flags are packed into
            // CommentUBB before the blog is loaded and changed.
            if (BlogID < 1 || BlogID > int.MaxValue) throw new ParamsError("BlogID", "博客ID", 1, int.MaxValue);
            if (ChannelID < 1 || ChannelID > int.MaxValue) throw new ParamsError("ChannelID", "所属博客频道ID", 1, int.MaxValue);
            if (AreaID < 0 || AreaID > int.MaxValue) throw new ParamsError("AreaID", "所属地区ID", 1, int.MaxValue);

            bool haveBadWords;
            Title = TextCheck.SafeFilter(Title, String.Empty, 2, 255, "1111100", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("Title", "主标题", 2, 255, "1111100");

            SubTitle = TextCheck.SafeFilter(SubTitle, String.Empty, 0, 255, "1111100", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("SubTitle", "副标题", 0, 255, "1111100");

            Lang = TextCheck.SafeFilter(Lang, String.Empty, 1, 10, "1111110", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("Lang", "语言", 1, 10, "1111110");

            DateFormat = TextCheck.SafeFilter(DateFormat, String.Empty, 1, 20, "1111110", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("DateFormat", "日期格式", 1, 20, "1111110");

            TimeFormat = TextCheck.SafeFilter(TimeFormat, String.Empty, 1, 20, "1111110", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("TimeFormat", "时间格式", 1, 20, "1111110");

            Editor = TextCheck.SafeFilter(Editor, String.Empty, 1, 20, "1111110", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("Editor", "默认编辑器", 1, 20, "1111110");

            // TimeOffset allows -12 to 12, StartOfWeek 1 to 7, CommentMaxWord 0 to 8000 and
            // CommentState only 1 or 2.
            if (TimeOffset < -12 || TimeOffset > 12) throw new ParamsError("TimeOffset", "时差", -12, 12);

            if (StartOfWeek < 1 || StartOfWeek > 7) throw new ParamsError("StartOfWeek", "日历中每星期开始于哪一天", 1, 7);

            if (DefaultCategory < 0 || DefaultCategory > short.MaxValue) throw new ParamsError("DefaultCategory", "默认日志分类", 0, short.MaxValue);
            if (PostPerPage < 0 || PostPerPage > short.MaxValue) throw new ParamsError("PostPerPage", "每页日志显示数量", 0, short.MaxValue);
            if (PostPerRss < 0 || PostPerRss > short.MaxValue) throw new ParamsError("PostPerRss", "每页RSS输出数量", 0, short.MaxValue);
            if (CommentPerPage < 0 || CommentPerPage > short.MaxValue) throw new ParamsError("CommentPerPage", "每页评论显示数量", 0, short.MaxValue);
            if (CommentMaxWord < 0 || CommentMaxWord > 8000) throw new ParamsError("CommentMaxWord", "评论最多字符数", 0, 8000);
            if (CommentTimeSpan < 0 || CommentTimeSpan > short.MaxValue) throw new ParamsError("CommentTimeSpan", "发表评论的时间限制", 0, short.MaxValue);
            if (CommentState < 1 || CommentState > 2) throw new ParamsError("CommentState", "评论状态", 1, 2);
            if (CommentMaxLinks < 0 || CommentMaxLinks > short.MaxValue) throw new ParamsError("CommentMaxLinks", "评论最大超链接出现数", 0, short.MaxValue);

            ModerationKeys = TextCheck.SafeFilter(ModerationKeys, String.Empty, 0, 2000, "1111110", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("ModerationKeys", "审核关键字", 0, 2000, "1111110");

            BlacklistKeys = TextCheck.SafeFilter(BlacklistKeys, String.Empty, 0, 2000, "1111110", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("BlacklistKeys", "屏蔽关键字", 0, 2000, "1111110");


            // CommentUBB is a nine-character string of '0' and '1', one position per UBB flag in
            // the order below.
            char[] NewCommentUBB = new char[9] { '0', '0', '0', '0', '0', '0', '0', '0', '0' };
            if (UBB_Link) NewCommentUBB[0] = '1';
            if (UBB_Base) NewCommentUBB[1] = '1';
            if (UBB_FontSize) NewCommentUBB[2] = '1';
            if (UBB_Smilies) NewCommentUBB[3] = '1';
            if (UBB_Image) NewCommentUBB[4] = '1';
            if (UBB_Code) NewCommentUBB[5] = '1';
            if (UBB_Flash) NewCommentUBB[6] = '1';
            if (UBB_Media) NewCommentUBB[7] = '1';
            if (UBB_Plugins) NewCommentUBB[8] = '1';

            // Example: only UBB_Link and UBB_Image set gives "100010000".
            string CommentUBB = new String(NewCommentUBB);
            #endregion




            #region 取出待修改的博客并进行检查

            // The index cache is cleared before the changes as well as after them in Update,
            // because changing ChannelID, AreaID or Title makes this blog belong to different
            // cached ID lists. The first call drops the lists keyed by the old values, the second
            // those keyed by the new ones.
            bgBlog data = LoadData(BlogID);
            if (data == null) throw new DataIsNull("会员博客");

            //缓存索引管理
            CleanIndexCache(data);
            #endregion


            #region 生成待更新的博客并进行更新操作
            try
            {
                // Exceptions raised while the properties are set are wrapped in UpdateEntity.
                data.ChannelID = ChannelID;
                data.AreaID = AreaID;
                data.Title = Title;
                data.SubTitle = SubTitle;
                data.Lang = Lang;
                data.DateFormat = DateFormat;
                data.TimeFormat = TimeFormat;
                data.Editor = Editor;
                data.TimeOffset = TimeOffset;
                data.StartOfWeek = StartOfWeek;
                data.DefaultCategory = DefaultCategory;
                data.PostPerPage = PostPerPage;
                data.PostPerRss = PostPerRss;
                data.CommentPerPage = CommentPerPage;
                data.CommentMaxWord = CommentMaxWord;
                data.CommentTimeSpan = CommentTimeSpan;
                data.CommentState = CommentState;
                data.AutoFix = AutoFix;
                data.RssUseExcerpt = RssUseExcerpt;
                data.AutoPingback = AutoPingback;
                data.AllowPingback = AllowPingback;
                data.CommentReg = CommentReg;
                data.CommentNotify = CommentNotify;
                data.ModerationNotify = ModerationNotify;
                data.CommentModeration = CommentModeration;
                data.RequireNameEmail = RequireNameEmail;
                data.AllowOnceComment = AllowOnceComment;
                data.CommentMaxLinks = CommentMaxLinks;
                data.CommentUBB = CommentUBB;
                data.ModerationKeys = ModerationKeys;
                data.BlacklistKeys = BlacklistKeys;
                data.ProxyCheck = ProxyCheck;
                data.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new UpdateEntity(e);
            }

            // Update persists the changes and then refreshes the per-blog cache and clears the
            // index keys for the new values.
            Update(data);
            #endregion
        }


        /// <summary>
        /// Replaces the blog's announcement text, up to 8000 characters after filtering.
        /// </summary>
        public void UpdateNews(int BlogID, string News)
        {
            #region 参数有效性检查
            if (BlogID < 1 || BlogID > int.MaxValue) throw new ParamsError("BlogID", "博客ID", 1, int.MaxValue);

            bool haveBadWords;
            News = TextCheck.SafeFilter(News, String.Empty, 0, 8000, "1111000", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("News", "博客公告", 0, 8000, "1111000");
            #endregion




            #region 取出待修改的博客并进行检查
            // No index clearing is needed before this change because News and SkinPath are not
            // part of any ID-list cache key; Update still clears keys afterwards.
            bgBlog modBlog = LoadData(BlogID);
            if (modBlog == null) throw new DataIsNull("会员博客");
            #endregion




            #region 生成待更新的博客并进行更新操作
            try
            {
                modBlog.News = News;
                modBlog.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new UpdateEntity(e);
            }

            Update(modBlog);
            #endregion
        }


        /// <summary>
        /// 修改博客
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="SkinPath">皮肤路径</param>
        /// <param name="SecondaryCss">自定义CSS</param>
        public void UpdateSkin(int BlogID, string SkinPath, string SecondaryCss)
        {
            #region 参数有效性检查
            // Changes the skin path (1 to 255 characters) and the custom CSS (0 to 8000
            // characters) of one blog.
            if (BlogID < 1 || BlogID > int.MaxValue) throw new ParamsError("BlogID", "博客ID", 1, int.MaxValue);

            bool haveBadWords;
            SkinPath = TextCheck.SafeFilter(SkinPath, String.Empty, 1, 255, "1111110", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("SkinPath", "皮肤路径", 1, 255, "1111110");
            SecondaryCss = TextCheck.SafeFilter(SecondaryCss, String.Empty, 0, 8000, "1111100", false, out haveBadWords);
            if (haveBadWords) throw new ParamsError("SecondaryCss", "自定义CSS", 0, 8000, "1111100");
            #endregion




            #region 取出待修改的博客并进行检查
            bgBlog modBlog = LoadData(BlogID);
            if (modBlog == null) throw new DataIsNull("会员博客");
            #endregion




            #region 生成待更新的博客并进行更新操作
            try
            {
                modBlog.SkinPath = SkinPath;
                modBlog.SecondaryCss = SecondaryCss;
                modBlog.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new UpdateEntity(e);
            }
            Update(modBlog);
            #endregion
        }


        /// <summary>
        /// 修改博客
        /// </summary>
        public void Update(int BlogID, int MemberID, string Name, string Email, short BlogState, bool IsAggregated, bool AllowMyDomainName, int ViewCount, int PostCount, int CommentCount, int TrackbackCount)
        {
            #region 参数有效性检查
            // Administrative update of ownership, name, state and counters. The name goes through
            // the same AllowUTFName switch as Activation, and BlogState must be 1 to 4.
            if (BlogID < 1 || BlogID > int.MaxValue) throw new ParamsError("BlogID", "博客ID", 1, int.MaxValue);
            if (MemberID < 1 || MemberID > int.MaxValue) throw new ParamsError("MemberID", "创建会员ID", 1, int.MaxValue);

            bool haveBadWords;
            if (Caltenix.DataType.Convert.ToBoolean(Config.Get("AllowUTFName"), false))
            {
                Name = TextCheck.SafeFilter(Name, String.Empty, 2, 20, "1111110", false, out haveBadWords);
                if (haveBadWords) throw new ParamsError("Name", "博客名称", 2, 20, "1111110");
            }
            else
            {
                Name = TextCheck.SafeFilter(Name, String.Empty, 2, 20, "1111111", false, out haveBadWords);
                if (haveBadWords) throw new ParamsError("Name", "博客名称", 2, 20, "1111111");
            }

            if (!TextCheck.IsEmail(Email)) throw new ParamsError("您输入的电子信箱[Email]不是一个有效的Email地址,请检查后再试!");

            if (BlogState < 1 || BlogState > 4) throw new ParamsError("BlogState", "博客状态", 1, 4);


            if (ViewCount < 0 || ViewCount > int.MaxValue) throw new ParamsError("ViewCount", "浏览数量", 0, int.MaxValue);
            if (PostCount < 0 || PostCount > int.MaxValue) throw new ParamsError("PostCount", "日志数量", 0, int.MaxValue);
            if (CommentCount < 0 || CommentCount > int.MaxValue) throw new ParamsError("CommentCount", "评论数量", 0, int.MaxValue);
            if (TrackbackCount < 0 || TrackbackCount > int.MaxValue) throw new ParamsError("TrackbackCount", "Trackback数量", 0, int.MaxValue);

            // A name already used by this same blog is allowed, so saving without renaming does
            // not fail.
            bgBlog sameName = LoadData(Name);
            if (sameName != null && sameName.ID != BlogID) throw new Other("对不起,名称" + Name + "已经被其他会员使用,请更换后再试!");
            #endregion




            #region 取出待修改的博客并进行检查
            // As in UpdateSetting, keys for the old Name and BlogState are cleared before the
            // change and keys for the new values by Update afterwards.
            bgBlog data = LoadData(BlogID);
            if (data == null) throw new DataIsNull("会员博客");

            //缓存索引管理
            CleanIndexCache(data);
            #endregion




            #region 生成待更新的博客并进行更新操作
            try
            {
                data.MemberID = MemberID;
                data.Name = Name;
                data.Email = Email;
                data.BlogState = BlogState;
                data.IsAggregated = IsAggregated;
                data.ViewCount = ViewCount;
                data.PostCount = PostCount;
                data.CommentCount = CommentCount;
                data.TrackbackCount = TrackbackCount;
                data.AllowMyDomainName = AllowMyDomainName;
                data.UpdateTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                throw new UpdateEntity(e);
            }

            Update(data);
            #endregion
        }


        /// <summary>
        /// 删除博客
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        public void Delete(int BlogID)
        {
            #region 参数有效性检查
            // Deletes one blog by ID and throws DataIsNull when it does not exist.
            if (BlogID < 1 || BlogID > int.MaxValue) throw new ParamsError("BlogID", "博客ID", 1, int.MaxValue);
            #endregion


            #region 检查是否存在
            bgBlog data = LoadData(BlogID);
            
            if (data == null) throw new DataIsNull("会员博客");

            // Delete(bgBlog) already removes the blog from CachedBlog and clears its ID-list keys.
            Delete(data);
            // Then the whole cache of ArrayList entries is cleared as well.
            Cache<System.Collections.ArrayList>.Clear();
            #endregion

        }


        /// <summary>
        /// 根据IP访问新增博客浏览数
        /// </summary>
        /// <param name="BlogID">博客ID</param>
        /// <param name="IPAddress">IP地址</param>
        public void UpdateViewCount(int BlogID, string IPAddress)
        {
            #region 取出目标记录
            // Counts one view of a blog. A missing blog is ignored, and IPOnline.Check decides
            // whether this address has already been counted for the blog.
            bgBlog data = LoadData(BlogID);
            if (data == null) return;
            #endregion


            #region IP地址上线检查
            IPOnline bllIPOnline = new IPOnline();
            if (!bllIPOnline.Check(IPAddress, "Braletro.Blog", BlogID))
            {
                //内容更新
                data.ViewCount = data.ViewCount + 1;
                // The new count is written to the database only on multiples of CountSave.
                // Example: with CountSave 10, the views that reach 10, 20 and so on are saved, and
                // between them the increment lives only on the loaded object. A CountSave of 0
                // makes the % throw DivideByZeroException.
                if (data.ViewCount % AppSetting.CountSave == 0) Update(data);
            }
            #endregion
        }
        #endregion

        #region 基础方法



        /// <summary>
        /// Inserts a new blog and returns the same object with its ID set by Save. Any failure is
        /// wrapped in InsertData, and the session is closed in every case.
        /// </summary>
        public bgBlog Add(bgBlog BlogData)
        {
            try
            {
                DataSession.Open();
                DataSession.Save(BlogData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw new InsertData(e);
            }
            finally
            {
                DataSession.Close();
            }

            // The new blog is not put into CachedBlog here; only the ID lists it would join are
            // dropped, and the first LoadData caches it.
            CleanIndexCache(BlogData);
            return BlogData;
        }

        /// <summary>
        /// Persists a changed blog. The per-blog cache and the index keys are touched only after a
        /// successful flush, because a failure throws UpdateData before those lines.
        /// </summary>
        public void Update(bgBlog BlogData)
        {
            try
            {
                DataSession.Open();
                DataSession.Update(BlogData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw new UpdateData(e);
            }
            finally
            {
                DataSession.Close();
            }

            CachedBlog.Update(BlogData);
            CleanIndexCache(BlogData);
        }

        /// <summary>
        /// Deletes a blog from the database, then removes it from CachedBlog by ID and clears the
        /// ID lists that held it.
        /// </summary>
        public void Delete(bgBlog BlogData)
        {
            try
            {
                DataSession.Open();
                DataSession.Delete(BlogData);
                DataSession.Flush();
            }
            catch (System.Exception e)
            {
                throw new DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }

            CachedBlog.Delete(BlogData.ID);
            CleanIndexCache(BlogData);
        }

        #endregion
        /// <summary>
        /// 缓存管理
        /// </summary>
        public void CleanIndexCache(bgBlog BlogData)
        {
            #region 模糊枚举
            // Deletes every cached ID list that could contain this blog. Each filter slot is
            // either unfiltered (-1 or "") or the blog's own value, the sort property is empty or
            // any mapped bgBlog property, and the direction is True or False. Lists for other
            // exact values cannot include this blog.
            string[] ArrChannelID = new string[2];
            ArrChannelID[0] = "-1";
            ArrChannelID[1] = BlogData.ChannelID.ToString();

            string[] ArrAreaID = new string[2];
            ArrAreaID[0] = "-1";
            ArrAreaID[1] = BlogData.AreaID.ToString();

            string[] ArrBlogState = new string[2];
            ArrBlogState[0] = "-1";
            ArrBlogState[1] = BlogData.BlogState.ToString();

            // Title and Name enter keys only as exact values, since GetIDList caches exact-match
            // queries only.
            string[] ArrTitle = new string[2];
            ArrTitle[0] = "";
            ArrTitle[1] = BlogData.Title.ToString();

            string[] ArrName = new string[2];
            ArrName[0] = "";
            ArrName[1] = BlogData.Name.ToString();

            // The sort slot lists every mapped property of bgBlog, plus "" at index 0 for lists
            // built with no SortOrder.
            Property[] ArrProperty = Nht.GetPropertyCollection(typeof(bgBlog));
            string[] ArrSortOrder = new string[ArrProperty.Length + 1];
            ArrSortOrder[0] = "";
            for (int i = 0; i < ArrProperty.Length; i++)
            {
                ArrSortOrder[i + 1] = ArrProperty[i].Name;
            }

            // These strings match bool.ToString as used when GetIDList builds its key, "True" and
            // "False".
            string[] ArrSortAsc = new string[2];
            ArrSortAsc[0] = true.ToString();
            ArrSortAsc[1] = false.ToString();
            #endregion


            string DelCaheKey;
            // The nested loops try every combination: 2×2×2×2×2×(P+1)×2 = 64×(P+1) keys for P
            // mapped properties, so 40 properties mean 2624 deletions per call.
            for (int i0 = 0; i0 < ArrChannelID.Length; i0++)
            {
                for (int i1 = 0; i1 < ArrAreaID.Length; i1++)
                {
                    for (int i2 = 0; i2 < ArrBlogState.Length; i2++)
                    {
                        for (int i3 = 0; i3 < ArrName.Length; i3++)
                        {
                            for (int i4 = 0; i4 < ArrTitle.Length; i4++)
                            {
                                for (int i5 = 0; i5 < ArrSortOrder.Length; i5++)
                                {
                                    for (int i6 = 0; i6 < ArrSortAsc.Length; i6++)
                                    {
                                        // Must stay in the exact layout of the key built in
                                        // GetIDList, or the matching entries are not removed.
                                        DelCaheKey = new StringBuilder().Append(AppSetting.CacheName).Append("_bgBlog_IDList_ChannelID_").Append(ArrChannelID[i0]).Append("_AreaID_").Append(ArrAreaID[i1]).Append("_BlogState_").Append(ArrBlogState[i2]).Append("_Name_").Append(ArrName[i3]).Append("_Title_").Append(ArrTitle[i4]).Append("_SortOrder_").Append(ArrSortOrder[i5]).Append("_SortAsc_").Append(ArrSortAsc[i6]).ToString();
                                        Cache<System.Collections.IList>.Delete(DelCaheKey);
                                    }
                                }
                            }
                        }
                    }
                }
            }


        }
    }
}
