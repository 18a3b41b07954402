/*
 * Stores, reads, counts, moderates and deletes comments attached to a module item, through an
 * NHibernate DataSession and two caches. pbCommentCache holds single comments by ID, and
 * Cache<IList> holds ordered ID lists keyed by five filter values. Reads go through QueryBuild,
 * which treats -1 or empty arguments as missing filters; depending on AppSetting.CacheLevel and
 * IndexCacheLevel, lists are either queried directly or assembled from cached IDs and cached
 * entities, with misses fetched in one OR query. Add validates input and, for blog-family modules,
 * applies the blog's comment settings to choose state 2 or state 1; state 2 is the one counted in
 * the blog's and article's CommentCount or TrackbackCount. Checkup raises state 1 to 2 and
 * increments those counters, and Delete decrements them for state-2 comments. Every write ends
 * with CleanIndexCache, which drops the cached ID lists that could contain the comment.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Web;

using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;

using Braletro.Public.Entity;
using pbCommentCache = Braletro.Public.Cache.pbComment;

using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.Engine;

namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// 评论的业务类
    /// </summary>
    public class Comment : BaseClass
    {
        /// <summary>
        /// Load a pbComment instance
        /// </summary>
        public pbComment LoadData(int CommentID)
        {
            // IDs below 1 return null without touching the cache or the database.
            if (CommentID < 1)
                return null;
            // A hit in the per-comment cache skips the session entirely.
            pbComment Comment = pbCommentCache.Load(CommentID);
            if (Comment != null)
                return Comment;
            // On a cache miss the comment is loaded through the session.
            DataSession.Open();
            Object obj = DataSession.Load(typeof(pbComment), CommentID);
            Comment = obj as pbComment;
            DataSession.Close();
            // The loaded comment is used only when its ID equals the requested one; a mismatch
            // gives null. A match is put into pbCommentCache, so the next call for this ID is a
            // cache hit.
            if (Comment.ID != CommentID)
                return null;
            pbCommentCache.Insert(Comment);
            return Comment;
        }

        /// <summary>
        /// 获取记录数
        /// </summary>
        public int RecordCount(string ModuleTypeName, int ModuleID)
        {
            // Counts comments of the module item in any state and by any author; -1 and an empty
            // string are the values QueryBuild reads as no filter.
            return RecordCount(ModuleTypeName, ModuleID, -1, -1, string.Empty);
        }

        /// <summary>
        /// 加载数据列表
        /// </summary>
        public DataSet LoadDataSet(string ModuleTypeName, int ModuleID, int FirstResult, int MaxResults)
        {
            // Same unfiltered selection as the two-argument RecordCount, paged by FirstResult and
            // MaxResults.
            return LoadDataSet(ModuleTypeName, ModuleID, -1, -1, string.Empty, FirstResult, MaxResults);
        }

        /// <summary>
        /// 获取记录数
        /// </summary>
        public int RecordCount(string ModuleTypeName, int ModuleID, int ParentID)
        {
            // Adds a ParentID filter; state and author stay unfiltered.
            return RecordCount(ModuleTypeName, ModuleID, ParentID, -1, string.Empty);
        }

        /// <summary>
        /// 加载数据列表
        /// </summary>
        public DataSet LoadDataSet(string ModuleTypeName, int ModuleID, int ParentID, int FirstResult, int MaxResults)
        {
            // Paged list with a ParentID filter only; state and author stay unfiltered.
            return LoadDataSet(ModuleTypeName, ModuleID, ParentID, -1, string.Empty, FirstResult, MaxResults);
        }

        /// <summary>
        /// 获取记录数
        /// </summary>
        public int RecordCount(string ModuleTypeName, int ModuleID, int ParentID, short CommentState, string AuthorName)
        {
            // The module type name is resolved to its numeric TypeID, which is the value compared
            // against the ModuleType column.
            int TypeID = ModuleType.Get(ModuleTypeName).TypeID;
            // With the ID-list cache on, the count is the length of the full, unpaged cached ID
            // list for these filters. Repeated counts then avoid the database until the list
            // expires or CleanIndexCache drops it.
            if (AppSetting.IndexCacheLevel > 1)
            {
                IList commentlist = GetIDList(TypeID, ModuleID, ParentID, CommentState, AuthorName, -1, -1);
                return commentlist.Count;
            }
            else
            {
                // Otherwise a COUNT(*) query without ordering or paging is run, and its single row
                // is read through an enumerator.
                DataSession.Open();
                IQuery query = QueryBuild("SELECT COUNT(*)", false, TypeID, ModuleID, ParentID, CommentState, AuthorName, -1, -1);
                IEnumerator it = query.Enumerable().GetEnumerator();
                it.MoveNext();
                int RecordCount = (int)it.Current;
                DataSession.Close();
                return RecordCount;
            }
        }

        /// <summary>
        /// 加载数据列表
        /// </summary>
        public DataSet LoadDataSet(string ModuleTypeName, int ModuleID, int ParentID, short CommentState, string AuthorName, int FirstResult, int MaxResults)
        {
            IList comlist;

            int TypeID = ModuleType.Get(ModuleTypeName).TypeID;
            // When entity caching is on (CacheLevel above 1), the page is built from an ordered ID
            // list plus cached entities. Otherwise the entities are queried directly, with
            // ordering and paging in the query.
            if (AppSetting.CacheLevel > 1)
            {
                DataSession.Open();
                // The ID list is already sorted by AddTime. Whether it holds the full list or only
                // the requested page depends on IndexCacheLevel, which is why the two loops below
                // index it differently.
                IList list = GetIDList(TypeID, ModuleID, ParentID, CommentState, AuthorName, FirstResult, MaxResults);
                pbComment Comment;
                ArrayList comidlist = new ArrayList();
                ArrayList resortcomidlist = new ArrayList();
                // Negative paging values mean no limit: the start becomes 0 and the size
                // int.MaxValue.
                if (FirstResult < 0)
                    FirstResult = 0;
                if (MaxResults < 0)
                    MaxResults = int.MaxValue;
                if (AppSetting.IndexCacheLevel > 1)
                {
                    // Here GetIDList returned the whole cached list, so the page is sliced out by
                    // absolute index. Example: FirstResult 20, MaxResults 10 and 35 IDs visit
                    // indexes 20 to 29; with 25 IDs they visit 20 to 24.
                    for (int i = FirstResult; i < list.Count && i < FirstResult + MaxResults; i++)
                    {
                        // Every ID in the page is kept in comidlist for the final ordered load;
                        // only the IDs missing from pbCommentCache are queued for fetching.
                        Comment = pbCommentCache.Load((int)list[i]);
                        comidlist.Add(list[i]);
                        if (Comment == null)
                        {
                            resortcomidlist.Add(list[i]);
                        }
                    }
                }
                else
                {
                    // Here the query already applied paging, so list holds only the page, and i -
                    // FirstResult maps back to 0-based positions. Example: FirstResult 20 and a
                    // 10-item page give i from 20 to 29, reading list[0] to list[9].
                    for (int i = FirstResult; i < FirstResult + list.Count && i < FirstResult + MaxResults; i++)
                    {
                        Comment = pbCommentCache.Load((int)list[i - FirstResult]);
                        comidlist.Add(list[i - FirstResult]);
                        if (Comment == null)
                        {
                            resortcomidlist.Add(list[i - FirstResult]);
                        }
                    }

                }

                // All cache misses are fetched in one query whose criteria OR together one ID
                // equality per miss, and each result is inserted into pbCommentCache. The order of
                // this result does not matter, because the page is rebuilt from comidlist next.
                if (resortcomidlist.Count > 0)
                {
                    ICriteria criteria = DataSession.CreateCriteria(typeof(pbComment));
                    Disjunction dis = new Disjunction();
                    for (int i = 0; i < resortcomidlist.Count; i++)
                    {
                        dis.Add(Expression.Eq("ID", resortcomidlist[i]));
                    }
                    criteria.Add(dis);
                    IList clist2 = criteria.List();
                    for (int i = 0; i < clist2.Count; i++)
                    {
                        Comment = (pbComment)clist2[i];
                        pbCommentCache.Insert(Comment);
                    }
                }

                // LoadData is called in comidlist order, so the page keeps the order of the ID
                // list; entries fetched above now come from the cache.
                comlist = new ArrayList();
                for (int i = 0; i < comidlist.Count; i++)
                {
                    Comment = LoadData((int)comidlist[i]);
                    comlist.Add(Comment);
                }
                DataSession.Close();
            }
            else
            {
                DataSession.Open();
                // An empty select yields whole pbComment entities, ordered and paged by the query
                // itself.
                IQuery query = QueryBuild(string.Empty, true, TypeID, ModuleID, ParentID, CommentState, AuthorName, FirstResult, MaxResults);
                comlist = query.List();
                DataSession.Close();
            }

            // Both paths end as a DataSet whose columns come from the pbComment type.
            return NhibernateTools.ConvertDataSet(comlist, typeof(pbComment));
        }

        /// <summary>
        /// 获取记录ID列表
        /// </summary>
        private IList GetIDList(int ModuleType, int ModuleID, int ParentID, short CommentState, string AuthorName, int FirstResult, int MaxResults)
        {
            IList list;
            // With IndexCacheLevel above 1, the full ordered ID list for the five filters is
            // cached. Paging is not part of the key, so one cached list serves every page and
            // every count for those filters.
            if (AppSetting.IndexCacheLevel > 1)
            {
                // The key format must stay identical to the one CleanIndexCache rebuilds, or stale
                // lists survive writes. Example: ModuleType 4, ModuleID 7, ParentID -1, state 2
                // and an empty author give CacheName followed by
                // _pbComment_IDList_ModuleType_4_ModuleID_7_ParentID_-1_CommentState_2_AuthorName_.
                // A null author concatenates as empty, matching the string.Empty entry used there.
                string CacheKey = AppSetting.CacheName + "_pbComment_IDList_ModuleType_" + ModuleType + "_ModuleID_" + ModuleID + "_ParentID_" + ParentID + "_CommentState_" + CommentState + "_AuthorName_" + AuthorName;
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    list = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    DataSession.Open();
                    // The query runs with -1 for FirstResult and MaxResults, so the cached list is
                    // complete rather than one page.
                    IQuery query = QueryBuild("SELECT pbComment.ID", true, ModuleType, ModuleID, ParentID, CommentState, AuthorName, -1, -1);
                    list = query.List();
                    DataSession.Close();
                    // Entries live for AppSetting.CacheTimeOut seconds unless CleanIndexCache
                    // deletes them first.
                    Cache<IList>.Insert(CacheKey, list, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
                }
            }
            else
            {
                DataSession.Open();
                // Without the index cache only the requested page of IDs is selected, which
                // LoadDataSet handles with its offset loop.
                IQuery query = QueryBuild("SELECT pbComment.ID", true, ModuleType, ModuleID, ParentID, CommentState, AuthorName, FirstResult, MaxResults);
                list = query.List();
                DataSession.Close();
            }
            return list;
        }

        /// <summary>
        /// 构建IQuery
        /// </summary>
        private IQuery QueryBuild(string Select, bool NeedOrder, int ModuleType, int ModuleID, int ParentID, short CommentState, string AuthorName, int FirstResult, int MaxResults)
        {
            // Builds one HQL query over pbComment from optional filters. An int filter is applied
            // only when above -1, so 0 is a real filter value; the author filter applies only when
            // the name is non-empty. Select may be empty to return entities, or a COUNT(*) or
            // pbComment.ID projection.
            HQL hql = new HQL();
            hql.Select = Select;
            hql.From = "FROM Braletro.Public.Entity.pbComment as pbComment";
            // Ordering by AddTime is requested for ID and entity lists so that pages come out in a
            // stable order; count queries pass false.
            if (NeedOrder)
            {
                hql.OrderExpressionSet("AddTime", false);
            }
            // All where clauses below are joined with AND.
            if (ModuleType > -1)
            {
                hql.WhereExpressionSet("ModuleType = :ModuleType", "AND");
            }
            if (ModuleID > -1)
            {
                hql.WhereExpressionSet("ModuleID = :ModuleID", "AND");
            }
            if (ParentID > -1)
            {
                hql.WhereExpressionSet("ParentID = :ParentID", "AND");
            }
            if (CommentState > -1)
            {
                hql.WhereExpressionSet("CommentState = :CommentState", "AND");
            }
            if (!string.IsNullOrEmpty(AuthorName))
            {
                hql.WhereExpressionSet("AuthorName = :AuthorName", "AND");
            }
            // Parameters are bound under exactly the conditions that added their clauses above.
            // The two sets of tests must change together, so that every named parameter in the HQL
            // gets a value and none is bound without its clause.
            IQuery query = DataSession.CreateQuery(hql.GetHQL());
            if (ModuleID > -1)
            {
                query.SetInt32("ModuleID", ModuleID);
            }
            if (ModuleType > -1)
            {
                query.SetInt32("ModuleType", ModuleType);
            }
            if (ParentID > -1)
            {
                query.SetInt32("ParentID", ParentID);
            }
            if (CommentState > -1)
            {
                // CommentState is bound as Int16 to match its short type.
                query.SetInt16("CommentState", CommentState);
            }
            if (!string.IsNullOrEmpty(AuthorName))
            {
                query.SetString("AuthorName", AuthorName);
            }
            // Paging is applied only for non-negative values; -1 returns every matching row.
            if (FirstResult > -1)
            {
                query.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                query.SetMaxResults(MaxResults);
            }
            return query;
        }


        /// <summary>
        /// 根据ID列表加载数据
        /// </summary>
        public DataSet LoadDataSet(params int[] CommentID)
        {
            IList commentlist;

            // Above CacheLevel 2, comments are served from pbCommentCache and only the misses are
            // fetched; otherwise one query loads them all.
            if (AppSetting.CacheLevel > 2)
            {
                #region CacheLevel > 2
                DataSession.Open();
                commentlist = new ArrayList();
                pbComment cmt;
                ArrayList cmtidlist = new ArrayList();
                // Hits are collected in request order, and misses are queued by ID.
                for (int i = 0; i < CommentID.Length; i++)
                {
                    cmt = pbCommentCache.Load(CommentID[i]);
                    if (cmt != null)
                    {
                        commentlist.Add(cmt);
                    }
                    else
                    {
                        cmtidlist.Add(CommentID[i]);
                    }
                }
                // When nothing missed, commentlist already holds the hits in request order and is
                // returned as is.
                if (cmtidlist.Count > 0)
                {
                    ICriteria criteria = DataSession.CreateCriteria(typeof(pbComment));
                    Disjunction dis = new Disjunction();
                    for (int i = 0; i < cmtidlist.Count; i++)
                    {
                        dis.Add(Expression.Eq("ID", cmtidlist[i]));
                    }
                    criteria.Add(dis);
                    // Fetched comments go into the cache. The list is then rebuilt from the cache
                    // for every requested ID, which restores request order for hits and fetched
                    // items alike.
                    IList clist = criteria.List();
                    for (int i = 0; i < clist.Count; i++)
                    {
                        cmt = (pbComment)clist[i];
                        pbCommentCache.Insert(cmt);
                    }
                    commentlist.Clear();
                    for (int i = 0; i < CommentID.Length; i++)
                    {
                        cmt = pbCommentCache.Load(CommentID[i]);
                        commentlist.Add(cmt);
                    }
                }
                DataSession.Close();
                #endregion
            }
            else
            {
                DataSession.Open();
                ICriteria criteria = DataSession.CreateCriteria(typeof(pbComment));
                // One query ORs together an ID equality for each requested ID.
                Disjunction dis = Expression.Disjunction();
                for (int i = 0; i < CommentID.Length; i++)
                {
                    dis.Add(Expression.Eq("ID", CommentID[i]));
                }
                criteria.Add(dis);
                // Order with false sorts by AddTime descending, so this path returns comments by
                // time rather than in request order.
                criteria.AddOrder(new Order("AddTime", false));
                commentlist = criteria.List();
                DataSession.Close();
            }

            return NhibernateTools.ConvertDataSet(commentlist, typeof(pbComment));
        }

        /// <summary>
        /// 添加TrackBack
        /// </summary>
        public int AddTrackback(string ModuleTypeName, int ModuleID, int ParentID, string PingName, string PingIP, string PingUrl, string Title, string Excerpt)
        {
            // The title is HTML-encoded and becomes the link text. It is wrapped in an anchor only
            // when PingUrl parses as an absolute http or https URI; otherwise the plain encoded
            // text remains.
            string Link = HttpUtility.HtmlEncode(Title);
            Uri PingUri;
            if (Uri.TryCreate(PingUrl, UriKind.Absolute, out PingUri) && (PingUri.Scheme == Uri.UriSchemeHttp || PingUri.Scheme == Uri.UriSchemeHttps))
                Link = "<a href =\"" + HttpUtility.HtmlEncode(PingUrl) + "\">" + Link + "</a>";
            // The excerpt is encoded as well, so the only markup in Body is the anchor and the <br
            // /> built here.
            string Body = "TrackBack来自《" + Link + "》,缩略内容如下:<br />" + HttpUtility.HtmlEncode(Excerpt);
            // Stored through Add as a non-anonymous trackback with MemberID 0: PingName becomes
            // AuthorName, PingUrl becomes AuthorUrl, and the mail is empty. Add's filters and, for
            // blog-family modules, the blog settings still apply.
            return Add(ModuleTypeName, ModuleID, ParentID, 0, false, true, PingName, string.Empty, PingUrl, PingIP, Title, Body);
        }

        /// <summary>
        /// 根据用户名对评论进行数量统计
        /// </summary>
        public int RecordCountByAuthorName(string AuthorName, int CommentState)
        {
            // Counts comments across all modules by author name and state; Add calls it with state
            // 2 for the AllowOnceComment rule.
            DataSession.Open();
            HQL hql = new HQL();
            hql.Select = "SELECT COUNT(*)";
            hql.From = "FROM Braletro.Public.Entity.pbComment";
            // An empty name drops the author filter and -1 drops the state filter, so the count
            // then covers all authors or all states.
            if (AuthorName != string.Empty)
            {
                hql.WhereExpressionSet("AuthorName = :AuthorName", "AND");
            }
            if (CommentState > -1)
            {
                hql.WhereExpressionSet("CommentState = :CommentState", "AND");
            }
            IQuery query = DataSession.CreateQuery(hql.GetHQL());
            if (AuthorName != string.Empty)
            {
                query.SetString("AuthorName", AuthorName);
            }
            if (CommentState > -1)
            {
                // State is bound as Int32 here, because this method takes an int rather than a
                // short.
                query.SetInt32("CommentState", CommentState);
            }
            // COUNT(*) yields one row, read by a single MoveNext.
            IEnumerator it = query.Enumerable().GetEnumerator();
            it.MoveNext();
            int RecordCount = (int)it.Current;
            DataSession.Close();
            return RecordCount;
        }

        /// <summary>
        /// 增加评论数据
        /// </summary>
        public int Add(string ModuleTypeName, int ModuleID, int ParentID, int MemberID, bool IsAnonymous, bool IsTrackback, string AuthorName, string AuthorMail, string AuthorUrl, string AuthorIP, string Title, string Body)
        {
            // The module type is resolved first. Its DisplayName appears in the ParentID error
            // text, and its TypeID is stored on the comment and drives the blog and article
            // checks.
            ModuleType md = ModuleType.Get(ModuleTypeName);
            pbComment CommentData;
            // Starts at state 2, the state counted by the parent item. Each blog rule below may
            // lower it to 1, and once it is 1 the later rules leave it there.
            short CommentState = 2;

            #region Check
            bool VerifyErrorFlag;

            // ParentID must be at least 1, or ParamsError is thrown.
            if (ParentID < 1 || ParentID > int.MaxValue)
                throw new ParamsError("ParentID", "所属" + md.DisplayName + "ID", 1, int.MaxValue);
            // Named authors have their name (1 to 60 chars), mail (0 to 60) and URL (0 to 255)
            // passed through TextCheck.SafeFilter. An anonymous comment has all three blanked,
            // whatever values were passed in.
            if (!IsAnonymous)
            {
                AuthorName = TextCheck.SafeFilter(AuthorName, string.Empty, 1, 60, "1111110", false, out VerifyErrorFlag);
                if (VerifyErrorFlag)
                    throw new ParamsError("AuthorName", "作者名称", 1, 60, "1111110");
                AuthorMail = TextCheck.SafeFilter(AuthorMail, string.Empty, 0, 60, "1111110", false, out VerifyErrorFlag);
                if (VerifyErrorFlag)
                    throw new ParamsError("AuthorMail", "作者信箱", 0, 60, "1111110");
                AuthorUrl = TextCheck.SafeFilter(AuthorUrl, string.Empty, 0, 255, "1111110", false, out VerifyErrorFlag);
                if (VerifyErrorFlag)
                    throw new ParamsError("AuthorUrl", "作者主页", 0, 255, "1111110");
            }
            else
            {
                AuthorName = string.Empty;
                AuthorMail = string.Empty;
                AuthorUrl = string.Empty;
            }
            // IP (up to 20), title (1 to 255) and body (1 to 8000) are filtered for every comment;
            // a raised VerifyErrorFlag throws ParamsError with the same limits.
            AuthorIP = TextCheck.SafeFilter(AuthorIP, string.Empty, 0, 20, "1111110", false, out VerifyErrorFlag);
            if (VerifyErrorFlag)
                throw new ParamsError("AuthorIP", "作者IP", 0, 20, "1111110");
            Title = TextCheck.SafeFilter(Title, string.Empty, 1, 255, "1111110", false, out VerifyErrorFlag);
            if (VerifyErrorFlag)
                throw new ParamsError("Title", "标题", 1, 255, "1111110");
            if (IsTrackback)
                Body = TextCheck.SafeFilter(Body, string.Empty, 1, 8000, "1111100", false, out VerifyErrorFlag);
            else
                Body = TextCheck.SafeFilter(Body, string.Empty, 1, 8000, "1111100", false, out VerifyErrorFlag);
            if (VerifyErrorFlag)
                throw new ParamsError("Body", "内容", 1, 8000, "1111100");
            // Newlines become <br /> only after filtering, so the inserted tags are not passed
            // through SafeFilter.
            Body = Body.Replace("\n", "<br />");

            /*替换脏话*/
            Title = Text.BadWordReplace(Title);
            // Bad-word replacement runs last, on both title and body.
            Body = Text.BadWordReplace(Body);
            #endregion

            #region 检查是否使用会员名
            // A guest who posts under a name (not a member, not a trackback, not anonymous) may
            // not use a member's display name. Because MemberID is below 1 here, any member found
            // with that name causes the rejection.
            if (MemberID < 1 && !IsTrackback && !IsAnonymous)
            {
                Member MemberBiz = new Member();
                pbMember MemberData = MemberBiz.LoadDataByDisplayName(AuthorName);
                if (MemberData != null && MemberData.ID != MemberID)
                    throw new Other("对不起,您使用的名称已被本站会员注册,请更换,或者使用该帐户登录后再发表评论!");
            }
            #endregion

            #region 检查评论设置
            /*对评论设置的检查和评论状态的修改,当前只支持博客和文章的评论设置和修改*/
            System.Reflection.AssemblyName AssemblyName;
            System.Reflection.Assembly Assembly;
            Type Type;
            Type EntityType;
            Object Object;
            System.Reflection.MethodInfo LoadMethod;
            System.Reflection.MethodInfo UpdateMethod;
            System.Reflection.MethodInfo CleanCacheMethod;
            Object ModuleObject;
            bool BlogCommentRegFlag;
            string BlacklistKeys;
            string[] BlacklistKeysArray;
            bool RequireNameEmail;
            bool CommentModeration;
            bool AllowOnceComment;
            short CommentMaxLinks;
            string ModerationKeys;
            string[] ModerationKeysArray;

            // Only the first two digits of the TypeIDs are compared, so every module type whose
            // TypeID starts with the same two digits as Braletro.Blog's takes this path; for
            // example, 1200 and 1207 both give "12". Other module types skip all setting checks
            // and counter updates. TypeIDs need at least two digits, since Substring(0, 2) throws
            // on a shorter string.
            if (md.TypeID.ToString().Substring(0, 2) == ModuleType.Get("Braletro.Blog").TypeID.ToString().Substring(0, 2))
            {
                // The blog business class is reached through reflection by assembly and type name,
                // and the blog is loaded by ModuleID with LoadData(int).
                AssemblyName = new System.Reflection.AssemblyName("Braletro.Blog");
                Assembly = System.Reflection.Assembly.Load(AssemblyName);
                Type = Assembly.GetType("Braletro.Blog.BusinessRules.Blog");
                EntityType = Assembly.GetType("Braletro.Blog.Entity.bgBlog");
                Object = Activator.CreateInstance(Type);
                LoadMethod = Type.GetMethod("LoadData", new Type[] { typeof(int) });
                UpdateMethod = Type.GetMethod("Update", new Type[] { EntityType });
                CleanCacheMethod = Type.GetMethod("CleanIndexCache", new Type[] { EntityType });

                ModuleObject = LoadMethod.Invoke(Object, new object[] { ModuleID });
                // A missing blog stops the comment with DataIsNull.
                if (ModuleObject == null)
                    throw new DataIsNull("所属博客");
                // CommentReg restricts posting to members (MemberID 1 or above); trackbacks are
                // exempt.
                BlogCommentRegFlag = (bool)ModuleObject.GetType().GetProperty("CommentReg").GetValue(ModuleObject, null);
                if (BlogCommentRegFlag && MemberID < 1 && !IsTrackback)
                    throw new Other("对不起,该博客已经设置为只有注册会员才允许发表评论,请注册或者登录后再试!");

                // BlacklistKeys is a comma-separated list. Any key that Text.CheckCharCount counts
                // in the body rejects the comment outright, instead of holding it for moderation.
                BlacklistKeys = ModuleObject.GetType().GetProperty("BlacklistKeys").GetValue(ModuleObject, null).ToString();
                if (!string.IsNullOrEmpty(BlacklistKeys))
                {
                    BlacklistKeysArray = BlacklistKeys.Trim().Split(',');
                    if (Text.CheckCharCount(Body, BlacklistKeysArray) > 0)
                        throw new Other("评论中包含了禁止使用的关键字!");
                }

                // With RequireNameEmail on, a non-trackback comment that lacks a name or a mail
                // goes to state 1; anonymous comments always do, because their name and mail were
                // blanked.
                RequireNameEmail = (bool)ModuleObject.GetType().GetProperty("RequireNameEmail").GetValue(ModuleObject, null);
                if (RequireNameEmail && !IsTrackback)
                {
                    if (string.IsNullOrEmpty(AuthorName.Trim()) || string.IsNullOrEmpty(AuthorMail.Trim()))
                    {
                        CommentState = 1;
                    }
                }

                // Moderation holds the comment at state 1 unless AllowOnceComment is on and the
                // author already has at least one state-2 comment. Example: AllowOnceComment on
                // and 3 earlier state-2 comments under the same name keep state 2. With an empty
                // author name, the count is not filtered by author.
                CommentModeration = (bool)ModuleObject.GetType().GetProperty("CommentModeration").GetValue(ModuleObject, null);
                AllowOnceComment = (bool)ModuleObject.GetType().GetProperty("AllowOnceComment").GetValue(ModuleObject, null);
                if (CommentState == 2)
                {
                    if (CommentModeration)
                    {
                        if (!AllowOnceComment || this.RecordCountByAuthorName(AuthorName, 2) < 1)
                            CommentState = 1;
                    }
                }

                // A CommentMaxLinks of 0 disables this rule; otherwise a body with that many links
                // or more goes to state 1. Example: a limit of 3 and 3 links give state 1, while 2
                // links keep state 2.
                CommentMaxLinks = (short)ModuleObject.GetType().GetProperty("CommentMaxLinks").GetValue(ModuleObject, null);
                if (CommentState == 2 && CommentMaxLinks > 0)
                {
                    if (Text.CheckHyperlinkCount(Body) >= CommentMaxLinks)
                    {
                        CommentState = 1;
                    }
                }

                // ModerationKeys is split on commas without trimming. A hit sends the comment to
                // state 1, rather than rejecting it as BlacklistKeys does.
                ModerationKeys = ModuleObject.GetType().GetProperty("ModerationKeys").GetValue(ModuleObject, null).ToString();
                if (CommentState == 2 && !string.IsNullOrEmpty(ModerationKeys))
                {
                    ModerationKeysArray = ModerationKeys.Split(',');
                    if (Text.CheckCharCount(Body, ModerationKeysArray) > 0)
                    {
                        CommentState = 1;
                    }
                }

                #region 模块类型是文章时更新文章的评论数
                // Article handling sits inside the blog-family branch and applies only to the
                // exact Braletro.Article TypeID. The article is loaded by ParentID, not ModuleID,
                // and it must exist with CommentStatus 1 for the comment to be accepted.
                if (md.TypeID == ModuleType.Get("Braletro.Article").TypeID)
                {
                    System.Reflection.AssemblyName ArticleAssemblyName = new System.Reflection.AssemblyName("Braletro.Article");
                    System.Reflection.Assembly ArticleAssembly = System.Reflection.Assembly.Load(ArticleAssemblyName);
                    Type ArticleType = ArticleAssembly.GetType("Braletro.Article.BusinessRules.Article");
                    Type ArticleEntityType = ArticleAssembly.GetType("Braletro.Article.Entity.bgArticle");
                    Object ArticleObject = Activator.CreateInstance(ArticleType);
                    System.Reflection.MethodInfo ArticleLoadMethod = ArticleType.GetMethod("LoadData", new Type[] { typeof(int) });
                    System.Reflection.MethodInfo ArticleUpdateMethod = ArticleType.GetMethod("Update", new Type[] { ArticleEntityType });
                    System.Reflection.MethodInfo ArticleCleanCacheMethod = ArticleType.GetMethod("CleanIndexCache", new Type[] { ArticleEntityType });

                    Object ArticleModuleObject = ArticleLoadMethod.Invoke(ArticleObject, new object[] { ParentID });
                    if (ArticleModuleObject == null)
                        throw new Other("对不起,您要评论的日志不存在!");
                    short CommentStatus = (short)ArticleModuleObject.GetType().GetProperty("CommentStatus").GetValue(ArticleModuleObject, null);
                    if (CommentStatus != 1)
                        throw new Other("对不起,该日志不允许评论!");

                    // Only a state-2 comment raises the article's TrackbackCount or CommentCount.
                    // The article's index cache is cleared before Update saves the new count.
                    if (CommentState == 2 && md.TypeID == ModuleType.Get("Braletro.Article").TypeID && ArticleModuleObject != null)
                    {
                        ArticleCleanCacheMethod.Invoke(ArticleObject, new object[] { ArticleModuleObject });
                        if (IsTrackback)
                            ArticleModuleObject.GetType().GetProperty("TrackbackCount").SetValue(ArticleModuleObject, (int)(ArticleModuleObject.GetType().GetProperty("TrackbackCount").GetValue(ArticleModuleObject, null)) + 1, null);
                        else
                            ArticleModuleObject.GetType().GetProperty("CommentCount").SetValue(ArticleModuleObject, (int)(ArticleModuleObject.GetType().GetProperty("CommentCount").GetValue(ArticleModuleObject, null)) + 1, null);
                        ArticleUpdateMethod.Invoke(ArticleObject, new object[] { ArticleModuleObject });
                    }
                }
                #endregion

                // The blog's counter is raised the same way for state-2 comments, so a held
                // comment is counted only later, by Checkup. These counter updates run before the
                // comment itself is saved below.
                if (CommentState == 2 && ModuleObject != null)
                {
                    CleanCacheMethod.Invoke(Object, new object[] { ModuleObject });
                    if (IsTrackback)
                        ModuleObject.GetType().GetProperty("TrackbackCount").SetValue(ModuleObject, (int)(ModuleObject.GetType().GetProperty("TrackbackCount").GetValue(ModuleObject, null)) + 1, null);
                    else
                        ModuleObject.GetType().GetProperty("CommentCount").SetValue(ModuleObject, (int)(ModuleObject.GetType().GetProperty("CommentCount").GetValue(ModuleObject, null)) + 1, null);
                    UpdateMethod.Invoke(Object, new object[] { ModuleObject });
                }
            }
            #endregion

            // Filling the entity is wrapped so that any exception from its setters surfaces as
            // UpdateEntity.
            try
            {
                CommentData = new pbComment();
                CommentData.ModuleType = md.TypeID;
                CommentData.ModuleID = ModuleID;
                CommentData.ParentID = ParentID;
                CommentData.IsTrackback = IsTrackback;
                CommentData.CommentState = CommentState;
                CommentData.AuthorName = AuthorName;
                CommentData.AuthorMail = AuthorMail;
                CommentData.AuthorUrl = AuthorUrl;
                CommentData.AuthorIP = AuthorIP;
                CommentData.Title = Title;
                CommentData.Body = Body;
                // AddTime is the sort key of the list queries in this class.
                CommentData.AddTime = DateTime.Now;
                CommentData.UpdateTime = DateTime.Now;
            }
            catch (Exception e)
            {
                throw new UpdateEntity(e);
            }
            // The protected Add saves the entity and clears the ID lists; the ID the saved entity
            // carries afterwards is the value returned.
            CommentData = Add(CommentData);
            return CommentData.ID;
        }

        /// <summary>
        /// 根据条件审核评论
        /// </summary>
        public void Checkup(params int[] CommentIDArray)
        {
            // Approves comments. Each given ID must exist; those in state 1 move to state 2 and
            // raise the parent counters, and comments in any other state are left unchanged. Any
            // failure, including a missing ID, is rethrown as Other, and the session is closed in
            // finally.
            try
            {
                #region 反射
                /*博客信息修改必须的反射对象*/
                System.Reflection.AssemblyName AssemblyBGName = new System.Reflection.AssemblyName("Braletro.Blog");
                // Blog and article business classes are bound through reflection once, before the
                // loop, and reused for every comment.
                System.Reflection.Assembly AssemblyBG = System.Reflection.Assembly.Load(AssemblyBGName);
                Type BGType = AssemblyBG.GetType("Braletro.Blog.BusinessRules.Blog");
                Type BGDataType = AssemblyBG.GetType("Braletro.Blog.Entity.bgBlog");
                Object BG = Activator.CreateInstance(BGType);
                System.Reflection.MethodInfo BGLoad = BGType.GetMethod("LoadData", new Type[] { typeof(int) });
                System.Reflection.MethodInfo BGUpdate = BGType.GetMethod("Update", new Type[] { BGDataType });
                System.Reflection.MethodInfo BGCleanIndexCache = BGType.GetMethod("CleanIndexCache", new Type[] { BGDataType });

                /*文章信息修改必须的反射对象*/
                System.Reflection.AssemblyName AssemblyAMName = new System.Reflection.AssemblyName("Braletro.Article");
                System.Reflection.Assembly AssemblyAM = System.Reflection.Assembly.Load(AssemblyAMName);
                Type AMType = AssemblyAM.GetType("Braletro.Article.BusinessRules.Article");
                Type AMDataType = AssemblyAM.GetType("Braletro.Article.Entity.bgArticle");
                Object AM = Activator.CreateInstance(AMType);
                System.Reflection.MethodInfo AMLoad = AMType.GetMethod("LoadData", new Type[] { typeof(int) });
                System.Reflection.MethodInfo AMUpdate = AMType.GetMethod("Update", new Type[] { AMDataType });
                System.Reflection.MethodInfo AMCleanIndexCache = AMType.GetMethod("CleanIndexCache", new Type[] { AMDataType });
                #endregion

                DataSession.Open();
                for (int i = 0; i < CommentIDArray.Length; i++)
                {
                    pbComment CommentData = LoadData(CommentIDArray[i]);
                    if (CommentData == null)
                        throw new DataIsNull("准备审核的评论数据");
                    if (CommentData.CommentState == 1)
                    {
                        // The index cache is cleared while the comment still has state 1, removing
                        // the lists keyed with that state. Update then clears again with state 2
                        // and refreshes the cached entity, so both the old and the new lists are
                        // dropped.
                        CleanIndexCache(CommentData);
                        CommentData.CommentState = 2;
                        Update(CommentData);

                        #region 确定所属文章或博客是否存在并更新评论统计
                        // The blog is looked up by the comment's ModuleID for every module type,
                        // and it is updated only if found; a missing blog is skipped without
                        // error.
                        Object BGObject = BGLoad.Invoke(BG, new object[] { CommentData.ModuleID });
                        if (BGObject != null)
                        {
                            BGCleanIndexCache.Invoke(BG, new object[] { BGObject });
                            if (CommentData.IsTrackback)
                                BGObject.GetType().GetProperty("TrackbackCount").SetValue(BGObject, (int)(BGObject.GetType().GetProperty("TrackbackCount").GetValue(BGObject, null)) + 1, null);
                            else
                                BGObject.GetType().GetProperty("CommentCount").SetValue(BGObject, (int)(BGObject.GetType().GetProperty("CommentCount").GetValue(BGObject, null)) + 1, null);
                            BGUpdate.Invoke(BG, new object[] { BGObject });
                        }
                        // For article comments, the article found by ParentID gets the same
                        // increment, and is likewise skipped if missing.
                        if (CommentData.ModuleType == ModuleType.Get("Braletro.Article").TypeID)
                        {
                            Object AMObject = AMLoad.Invoke(AM, new object[] { CommentData.ParentID });
                            if (AMObject != null)
                            {
                                AMCleanIndexCache.Invoke(AM, new object[] { AMObject });
                                if (CommentData.IsTrackback)
                                    AMObject.GetType().GetProperty("TrackbackCount").SetValue(AMObject, (int)(AMObject.GetType().GetProperty("TrackbackCount").GetValue(AMObject, null)) + 1, null);
                                else
                                    AMObject.GetType().GetProperty("CommentCount").SetValue(AMObject, (int)(AMObject.GetType().GetProperty("CommentCount").GetValue(AMObject, null)) + 1, null);
                                AMUpdate.Invoke(AM, new object[] { AMObject });
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Other("审核评论出现了错误!", exc);
            }
            finally
            {
                DataSession.Close();
            }
        }

        /// <summary>
        /// 根据条件删除评论
        /// </summary>
        public void Delete(params int[] CommentIDArray)
        {
            // Deletes each listed comment whatever its state, but lowers the parent counters only
            // for state-2 comments, the ones that were counted. A missing ID or any other failure
            // is rethrown as DeleteData, and the session closes in finally.
            try
            {
                #region 反射
                /*博客信息修改必须的反射对象*/
                System.Reflection.AssemblyName AssemblyBGName = new System.Reflection.AssemblyName("Braletro.Blog");
                // The reflection setup is the same as in Checkup.
                System.Reflection.Assembly AssemblyBG = System.Reflection.Assembly.Load(AssemblyBGName);
                Type BGType = AssemblyBG.GetType("Braletro.Blog.BusinessRules.Blog");
                Type BGDataType = AssemblyBG.GetType("Braletro.Blog.Entity.bgBlog");
                Object BG = Activator.CreateInstance(BGType);
                System.Reflection.MethodInfo BGLoad = BGType.GetMethod("LoadData", new Type[] { typeof(int) });
                System.Reflection.MethodInfo BGUpdate = BGType.GetMethod("Update", new Type[] { BGDataType });
                System.Reflection.MethodInfo BGCleanIndexCache = BGType.GetMethod("CleanIndexCache", new Type[] { BGDataType });

                /*文章信息修改必须的反射对象*/
                System.Reflection.AssemblyName AssemblyAMName = new System.Reflection.AssemblyName("Braletro.Article");
                System.Reflection.Assembly AssemblyAM = System.Reflection.Assembly.Load(AssemblyAMName);
                Type AMType = AssemblyAM.GetType("Braletro.Article.BusinessRules.Article");
                Type AMDataType = AssemblyAM.GetType("Braletro.Article.Entity.bgArticle");
                Object AM = Activator.CreateInstance(AMType);
                System.Reflection.MethodInfo AMLoad = AMType.GetMethod("LoadData", new Type[] { typeof(int) });
                System.Reflection.MethodInfo AMUpdate = AMType.GetMethod("Update", new Type[] { AMDataType });
                System.Reflection.MethodInfo AMCleanIndexCache = AMType.GetMethod("CleanIndexCache", new Type[] { AMDataType });
                #endregion
                DataSession.Open();
                for (int i = 0; i < CommentIDArray.Length; i++)
                {
                    pbComment CommentData = LoadData(CommentIDArray[i]);
                    if (CommentData == null)
                        throw new DataIsNull("准备删除的评论数据");
                    // Counters drop by 1, mirroring the increments made by Add or Checkup: the
                    // blog is found by ModuleID, and for article comments the article is found by
                    // ParentID.
                    if (CommentData.CommentState == 2)
                    {
                        #region 确定所属文章或博客是否存在并更新评论统计
                        Object BGObject = BGLoad.Invoke(BG, new object[] { CommentData.ModuleID });
                        if (BGObject != null)
                        {
                            BGCleanIndexCache.Invoke(BG, new object[] { BGObject });
                            if (CommentData.IsTrackback)
                                BGObject.GetType().GetProperty("TrackbackCount").SetValue(BGObject, (int)(BGObject.GetType().GetProperty("TrackbackCount").GetValue(BGObject, null)) - 1, null);
                            else
                                BGObject.GetType().GetProperty("CommentCount").SetValue(BGObject, (int)(BGObject.GetType().GetProperty("CommentCount").GetValue(BGObject, null)) - 1, null);
                            BGUpdate.Invoke(BG, new object[] { BGObject });
                        }
                        if (CommentData.ModuleType == ModuleType.Get("Braletro.Article").TypeID)
                        {
                            Object AMObject = AMLoad.Invoke(AM, new object[] { CommentData.ParentID });
                            if (AMObject != null)
                            {
                                AMCleanIndexCache.Invoke(AM, new object[] { AMObject });
                                if (CommentData.IsTrackback)
                                    AMObject.GetType().GetProperty("TrackbackCount").SetValue(AMObject, (int)(AMObject.GetType().GetProperty("TrackbackCount").GetValue(AMObject, null)) - 1, null);
                                else
                                    AMObject.GetType().GetProperty("CommentCount").SetValue(AMObject, (int)(AMObject.GetType().GetProperty("CommentCount").GetValue(AMObject, null)) - 1, null);
                                AMUpdate.Invoke(AM, new object[] { AMObject });
                            }
                        }
                        #endregion
                    }
                    // The protected Delete removes the row, evicts the cached entity and clears
                    // the ID lists.
                    Delete(CommentData);
                }
            }
            catch (Exception e)
            {
                throw new DeleteData(e);
            }
            finally
            {
                DataSession.Close();
            }
        }

        /// <summary>
        /// 根据条件删除评论(无论该评论处于什么状态)
        /// </summary>
        public void Delete(string ModuleType, int ModuleID, int ParentID)
        {
            // Bulk delete by module type, ModuleID and ParentID, regardless of state. It runs as
            // native SQL, with table and column names taken from the pbComment mapping, and parent
            // counters are not changed.
            string TableName = Nht.GetTableName(typeof(pbComment));
            string ModuleTypeColumnName = Nht.GetColumnName(typeof(pbComment), "ModuleType");
            string ModuleIDColumnName = Nht.GetColumnName(typeof(pbComment), "ModuleID");
            string ParentIDColumnName = Nht.GetColumnName(typeof(pbComment), "ParentID");
            // The ModuleType parameter is a string here and hides the ModuleType class, hence the
            // fully qualified call; an empty name means no type filter.
            int TypeID = string.IsNullOrEmpty(ModuleType) ? -1 : Braletro.Common.ModuleType.Get(ModuleType).TypeID;
            // Matching comments are read before the delete, because their IDs and fields are
            // needed afterwards to evict cached entities and ID lists.
            IList DeletedList = QueryBuild(string.Empty, false, TypeID, ModuleID, ParentID, -1, string.Empty, -1, -1).List();

            // The HQL helper serves only as a string builder here, and the result is SQL of the
            // form DELETE FROM table WHERE column = :ModuleID. With every filter at -1 no
            // condition is added, so the statement covers the whole table.
            HQL hql = new HQL();
            hql.Select = "DELETE";
            hql.From = "FROM " + TableName;
            if (TypeID > -1)
            {
                hql.WhereExpressionSet(ModuleTypeColumnName + " = :ModuleType", "AND");
            }
            if (ModuleID > -1)
            {
                hql.WhereExpressionSet(ModuleIDColumnName + " = :ModuleID", "AND");
            }
            if (ParentID > -1)
            {
                hql.WhereExpressionSet(ParentIDColumnName + " = :ParentID", "AND");
            }

            string strHQL = hql.GetHQL();
            IQuery query = DataSession.CreateSQLQuery(strHQL, "pbComment", typeof(pbComment));
            if (TypeID > -1)
            {
                query.SetInt32("ModuleType", TypeID);
            }
            if (ModuleID > -1)
            {
                query.SetInt32("ModuleID", ModuleID);
            }
            if (ParentID > -1)
            {
                query.SetInt32("ParentID", ParentID);
            }
            // UniqueResult is what executes the statement; its return value is not used.
            query.UniqueResult();
            // Each comment read earlier is evicted from pbCommentCache, and its ID lists are
            // cleared.
            for (int i = 0; i < DeletedList.Count; i++)
            {
                pbComment DeletedComment = (pbComment)DeletedList[i];
                pbCommentCache.Delete(DeletedComment.ID);
                CleanIndexCache(DeletedComment);
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        protected pbComment Add(pbComment CommentData)
        {
            // Saves and flushes within its own open and close; failures become a generic Exception
            // with the original as inner. The ID lists are cleared only after a successful save.
            try
            {
                DataSession.Open();
                DataSession.Save(CommentData);
                DataSession.Flush();
            }
            catch (Exception e)
            {
                throw new Exception("系统错误：存储评论数据失败！", e);
            }
            finally
            {
                DataSession.Close();
            }
            CleanIndexCache(CommentData);
            return CommentData;
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected void Update(pbComment CommentData)
        {
            try
            {
                DataSession.Open();
                // Update writes the comment and flushes within its own open and close; failures
                // are wrapped in UpdateData.
                DataSession.Update(CommentData);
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
            // After the database write the cached entity is replaced, then the ID lists for the
            // comment's current field values are cleared.
            pbCommentCache.Update(CommentData);
            CleanIndexCache(CommentData);
        }

        /// <summary>
        /// 删除 
        /// </summary>
        protected void Delete(pbComment CommentData)
        {
            try
            {
                DataSession.Open();
                // Delete removes the row and flushes within its own open and close; failures are
                // wrapped in DeleteData.
                DataSession.Delete(CommentData);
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
            // The cached entity is evicted by ID and its ID lists cleared, only after the row is
            // gone.
            pbCommentCache.Delete(CommentData.ID);
            CleanIndexCache(CommentData);
        }

        /// <summary>
        /// 清除相关缓存
        /// </summary>
        public void CleanIndexCache(pbComment CommentData)
        {
            // Each filter has two values a cached list could have been keyed with: unfiltered (-1,
            // or empty for the author) and this comment's own value. The nested loops delete all
            // 2^5 = 32 combinations, which covers every cached ID list that could contain the
            // comment, whatever page was read from it.
            string[] ModuleTypeArray = new string[] { "-1", CommentData.ModuleType.ToString() };
            string[] ModuleIDArray = new string[] { "-1", CommentData.ModuleID.ToString() };
            string[] ParentIDArray = new string[] { "-1", CommentData.ParentID.ToString() };
            string[] CommentStateArray = new string[] { "-1", CommentData.CommentState.ToString() };
            string[] AuthorNameArray = new string[] { string.Empty, CommentData.AuthorName.ToString() };

            for (int i = 0; i < ModuleTypeArray.Length; i++)
            {
                for (int j = 0; j < ModuleIDArray.Length; j++)
                {
                    for (int l = 0; l < ParentIDArray.Length; l++)
                    {
                        for (int m = 0; m < CommentStateArray.Length; m++)
                        {
                            for (int n = 0; n < AuthorNameArray.Length; n++)
                            {
                                // The key must match GetIDList's format exactly. Example:
                                // ModuleType 4, ModuleID 7, ParentID 9, state 2 and author x
                                // produce keys from
                                // ..._ModuleType_-1_ModuleID_-1_ParentID_-1_CommentState_-1_AuthorName_
                                // to
                                // ..._ModuleType_4_ModuleID_7_ParentID_9_CommentState_2_AuthorName_x.
                                string CacheKey = AppSetting.CacheName + "_pbComment_IDList_ModuleType_" + ModuleTypeArray[i] + "_ModuleID_" + ModuleIDArray[j] + "_ParentID_" + ParentIDArray[l] +
                                    "_CommentState_" + CommentStateArray[m] + "_AuthorName_" + AuthorNameArray[n];
                                Cache<IList>.Delete(CacheKey);
                            }
                        }
                    }
                }
            }
        }
    }
}
