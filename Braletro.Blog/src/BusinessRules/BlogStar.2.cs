/*
 * Provides the blog-star business logic: it loads single records by ID or by blog ID, counts and
 * pages record lists, and adds, updates and deletes records through an NHibernate data session.
 * Single-record reads check the bgBlogStar entity cache first, fall back to the database and then
 * cache what they fetched. List queries come from QueryBuild. When IndexCacheLevel exceeds 1, the
 * full ID list for each IsValid filter is cached under a key ending in that filter value, and
 * RecordCount and LoadDataSet work from it. After each write, CleanIndexCache drops the three
 * cached ID lists so later lists and counts are rebuilt.
 */
using System;
using System.Collections;

using Caltenix.DataType;
using NHibernate;
using NHibernate.Expression;

using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Paging;

namespace Braletro.Blog.BusinessRules
{
    /// <summary>
    /// 此类是Ruiao.Blog.Entity.BlogStar类的Bll类。
    /// </summary>
    public class BlogStar : BaseClass
    {
        /// <summary>
        /// 加载BlogStar实体的数据。
        /// </summary>
        /// <param name="BlogStarID">BlogStarID</param>
        public Braletro.Blog.Entity.bgBlogStar LoadData(int BlogStarID)
        {
            // IDs below 1 return null without touching the cache or the database.
            if (BlogStarID < 1) { return null; }
            Braletro.Blog.Entity.bgBlogStar pEntity = Braletro.Blog.Cache.bgBlogStar.Load(BlogStarID);

            if (pEntity != null)
            {
                return pEntity;
            }

            // Reached only on a cache miss; the finally block closes the session even if Load
            // throws.
            DataSession.Open();
            try
            {
                object pData = DataSession.Load(typeof(Braletro.Blog.Entity.bgBlogStar), BlogStarID);
                pEntity = pData as Braletro.Blog.Entity.bgBlogStar;
            }
            finally
            {
                DataSession.Close();
            }
            // A loaded entity whose ID differs from the requested one is returned as null and is
            // not cached.
            if (pEntity.ID != BlogStarID)
            {
                return null;
            }

            // Caching here lets the next call for this ID return from the cache without opening a
            // session.
            Braletro.Blog.Cache.bgBlogStar.Insert(pEntity);
            return pEntity;
        }

        /// <summary>
        /// 根据BlogID加载数据。 
        /// </summary>
        public Braletro.Blog.Entity.bgBlogStar LoadDataByBlogID(int BlogID)
        {
            // Blog IDs below 1 return null without touching the cache or the database.
            if (BlogID < 1) { return null; }
            Braletro.Blog.Entity.bgBlogStar pEntity = Braletro.Blog.Cache.bgBlogStar.LoadByBlogID(BlogID);

            if (pEntity != null)
            {
                return pEntity;
            }

            DataSession.Open();

            ICriteria pCriteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgBlogStar));


            pCriteria.Add(new EqExpression("BlogID", BlogID));

            // Only the first matching row is used, so if several rows share a BlogID, just one is
            // returned and cached.
            pCriteria.SetMaxResults(1);
            IList pData = pCriteria.List();
            DataSession.Close();
            DataSession.Close();
            // With no row, pEntity is still the null from the cache lookup and null is returned;
            // Add relies on this to allow only one entry per blog.
            if (pData.Count > 0)
            {
                pEntity = (Braletro.Blog.Entity.bgBlogStar)pData[0];
                Braletro.Blog.Cache.bgBlogStar.Insert(pEntity);
            }
            return pEntity;
        }


        /// <summary>
        /// 计算记录数。
        /// </summary>
        public int RecordCount(short IsValid)
        {
            //如果启用获取全ID，获取所有ID，再返回数量。 
            if (AppSetting.IndexCacheLevel > 1)
            {
                // With index caching on, the count is the length of the unpaged (-1, -1) ID list
                // for this filter, which may come straight from the cache with no query.
                IList pData = GetIDList(IsValid, -1, -1);
                return pData.Count;
            }
            DataSession.Open();
            // Without index caching, an unordered, unpaged COUNT(*) query is run and its first
            // result is the count.
            IQuery pQuery = QueryBuild("SELECT COUNT(*)", false, IsValid, -1, -1);
            System.Collections.IEnumerator LEnum = pQuery.Enumerable().GetEnumerator();
            LEnum.MoveNext();
            int Count = (int)LEnum.Current;
            DataSession.Close();
            return Count;
        }

        /// <summary>
        /// 根据参数载入数据集。
        /// </summary>
        /// <param name="FirstResult">第一条记录位置</param>
        /// <param name="MaxResults">最大记录数</param>
        public System.Data.DataSet LoadDataSet(short IsValid, int FirstResult, int MaxResults)
        {
            IList pData;
            //如果启用全ID和实体缓存。
            if (AppSetting.CacheLevel > 1)
            {
                // LoadDataSet branches on CacheLevel, while GetIDList branches on IndexCacheLevel;
                // the latter decides whether LAllID holds every ID or only one page, and so which
                // loop below applies.
                DataSession.Open();
                //首先取得全部ID。
                IList LAllID = GetIDList(IsValid, FirstResult, MaxResults);

                Braletro.Blog.Entity.bgBlogStar pEntity;
                System.Collections.ArrayList LResult = new ArrayList();
                System.Collections.ArrayList LNoCacheID = new ArrayList();
                // Negative values mean no limit: -1 becomes 0 for FirstResult and int.MaxValue for
                // MaxResults, after GetIDList already received the raw values.
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }
                if (MaxResults < 0)
                {
                    MaxResults = int.MaxValue;
                }
                //循环出最终结果。
                if (AppSetting.IndexCacheLevel > 1) //如果取得的是全部ID，查从 FirstResult 查到 FirstResult + MaxResults
                {
                    // LAllID holds every ID, so the page is sliced here; for example, FirstResult
                    // 20 and MaxResults 10 over 45 IDs visits indices 20 to 29.
                    for (int i = FirstResult; i < LAllID.Count && i - FirstResult < MaxResults; i++)
                    {
                        pEntity = Braletro.Blog.Cache.bgBlogStar.Load((int)LAllID[i]);
                        LResult.Add(LAllID[i]);
                        if (pEntity == null)
                        {
                            LNoCacheID.Add(LAllID[i]);
                        }

                    }
                }
                else //如果取得的ID已分页，查从 FirstResult 查到 FirstResult + LRetID 的结果数
                {
                    // LAllID is already the requested page, so it is read from index 0 through i -
                    // FirstResult; with FirstResult 20 and 7 IDs returned, i runs 20 to 26 and
                    // reads LAllID[0] to LAllID[6].
                    for (int i = FirstResult; i - FirstResult < LAllID.Count && i - FirstResult < MaxResults; i++)
                    {
                        pEntity = Braletro.Blog.Cache.bgBlogStar.Load((int)LAllID[i - FirstResult]);
                        LResult.Add(LAllID[i - FirstResult]);
                        if (pEntity == null)
                        {
                            LNoCacheID.Add(LAllID[i - FirstResult]);
                        }
                    }
                }
                //载入所有无缓存数据。
                if (LNoCacheID.Count > 0)
                {
                    // Fetches all cache misses in one query, OR-ing one ID equality per miss, and
                    // caches each row so the LoadData calls below find it in the cache.
                    ICriteria pCriteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgBlogStar));
                    NHibernate.Expression.Disjunction pDis = new Disjunction();
                    for (int i = 0; i < LNoCacheID.Count; i++)
                    {
                        pDis.Add(NHibernate.Expression.Expression.Eq("ID", LNoCacheID[i]));
                    }
                    pCriteria.Add(pDis);
                    IList LData = pCriteria.List();
                    for (int i = 0; i < LData.Count; i++)
                    {
                        pEntity = (Braletro.Blog.Entity.bgBlogStar)LData[i];
                        Braletro.Blog.Cache.bgBlogStar.Insert(pEntity);
                    }
                }
                // Entities are added in the order of LResult, which keeps the order of the ID
                // list.
                pData = new System.Collections.ArrayList();
                for (int i = 0; i < LResult.Count; i++)
                {
                    pEntity = LoadData((int)LResult[i]);
                    pData.Add(pEntity);
                }
                DataSession.Close();
            }
            else //如果没有启用缓存（没有启用全ID）
            {
                DataSession.Open();
                // An empty Select makes the query return whole entities, ordered and paged in the
                // database.
                IQuery pQuery = QueryBuild(string.Empty, true, IsValid, FirstResult, MaxResults);
                pData = pQuery.List();
                DataSession.Close();
            }
            // The entity list is turned into a DataSet shaped by the bgBlogStar type.
            return Braletro.Common.NhibernateTools.ConvertDataSet(pData, typeof(Braletro.Blog.Entity.bgBlogStar));
        }

        #region -- 内部函数 --
        /// <summary>
        /// 取得符合要求的全部ID。
        /// </summary>
        /// <returns>列表ID</returns>
        private IList GetIDList(short IsValid, int FirstResult, int MaxResults)
        {
            IList LResult;
            //判断是否启用了ID缓存。
            if (AppSetting.IndexCacheLevel > 1)
            {
                //判断缓存是否存在
                string pKey = AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_" + IsValid;

                // The key includes IsValid, so each filter value gets its own cached list;
                // CleanIndexCache removes the -1, 1 and 2 keys.
                if (Cache<IList>.Get(pKey) != null)
                {
                    LResult = Cache<IList>.Get(pKey);
                }
                else
                {
                    DataSession.Open();
                    // The cached list ignores paging and is ordered by UpdateTime; it is kept for
                    // CacheTimeOut seconds.
                    IQuery pQuery = QueryBuild("SELECT bgBlogStar.ID", true, IsValid, -1, -1);
                    LResult = pQuery.List();
                    DataSession.Close();
                    Cache<IList>.Insert(pKey, LResult, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            else
            {
                DataSession.Open();
                // Without index caching, paging is applied inside the ID query itself.
                IQuery pQuery = QueryBuild("SELECT bgBlogStar.ID", true, IsValid, FirstResult, MaxResults);
                LResult = pQuery.List(); ;
                DataSession.Close();
            }
            return LResult;
        }

        /// <summary>
        /// Hql构造函数。
        /// </summary>
        private IQuery QueryBuild(string Select, bool NeedOrder, short IsValid, int FirstResult, int MaxResults)
        {
            Braletro.Common.DataAccess.HQL pHQL = new HQL();

            pHQL.Select = Select;
            pHQL.From = "FROM Braletro.Blog.Entity.bgBlogStar as bgBlogStar";
            if (NeedOrder)
            {
                // Ordering is added only when requested; the COUNT query passes false.
                pHQL.OrderExpressionSet("bgBlogStar.UpdateTime", false);
            }
            // IsValid 1 filters on true and 2 on false; any other value, such as -1, adds no
            // condition and matches all rows. The parameter is bound in the same two cases below,
            // so the :IsValid placeholder is always given a value.
            if (IsValid == 1 || IsValid == 2)
            {
                pHQL.WhereExpressionSet("bgBlogStar.IsValid = :IsValid", "AND");
            }


            IQuery pQuery = DataSession.CreateQuery(pHQL.GetHQL());

            if (IsValid == 1)
            {
                pQuery.SetBoolean("IsValid", true);
            }
            else if (IsValid == 2)
            {
                pQuery.SetBoolean("IsValid", false);
            }

            // A value of -1 leaves the first-result or max-results limit unset.
            if (FirstResult > -1)
            {
                pQuery.SetFirstResult(FirstResult);
            }
            if (MaxResults > -1)
            {
                pQuery.SetMaxResults(MaxResults);
            }
            return pQuery;
        }

        #endregion


        /// <summary>
        /// 增加博客之星。
        /// </summary>
        public int Add(int BlogID, string Image, string Notes, bool IsValid)
        {
            //检验参数
            #region 检验参数
            bool SafeErr;
            // SafeErr set by SafeFilter rejects the input; ParamsError is given the same length
            // range and rule string that were checked.
            Image = TextCheck.SafeFilter(Image, string.Empty, 0, 255, "1111110", false, out SafeErr);
            if (SafeErr)
            {
                throw new ParamsError("Image", "相关图片", 0, 255, "1111110");
            }

            Notes = TextCheck.SafeFilter(Notes, string.Empty, 0, 4000, "1111000", false, out SafeErr);
            if (SafeErr)
            {
                throw new ParamsError("Notes", "备注", 0, 4000, "1111000");
            }

            //检验是否符合要求。
            if (LoadDataByBlogID(BlogID) != null)
            {
                // Any existing record for this blog blocks a second one.
                throw new Other("该博客已经申请参加了博客之星活动!");
            }
            #endregion
            //生成实体。
            #region 生成实体。
            Braletro.Blog.Entity.bgBlogStar pEntity;
            try
            {
                pEntity = new Braletro.Blog.Entity.bgBlogStar();

                pEntity.BlogID = BlogID;
                pEntity.Image = Image;
                pEntity.Notes = Notes;
                pEntity.IsValid = IsValid;
                // Both timestamps start equal; UpdateTime is the field lists are ordered by.
                pEntity.AddTime = DateTime.Now;
                pEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                throw new CreateEntity(ex);
            }
            #endregion
            // The Add overload saves the entity and clears the index caches; the returned ID is
            // the one the entity holds after saving.
            return Add(pEntity).ID;
        }

        /// <summary>
        /// 修改博客之星。
        /// </summary>
        public void Update(int BlogStarID, string Image, string Notes, bool IsValid)
        {
            //检验参数
            #region 检验参数


            bool SafeErr;
            Image = TextCheck.SafeFilter(Image, string.Empty, 0, 255, "1111110", false, out SafeErr);
            if (SafeErr)
            {
                throw new ParamsError("Image", "相关图片", 0, 255, "1111110");
            }

            Notes = TextCheck.SafeFilter(Notes, string.Empty, 0, 4000, "1111000", false, out SafeErr);
            if (SafeErr)
            {
                throw new ParamsError("Notes", "备注", 0, 4000, "1111000");
            }

            // The entity comes from LoadData, so it may be the cached instance, which the
            // assignments below change in place.
            Braletro.Blog.Entity.bgBlogStar pEntity = LoadData(BlogStarID);

            if (pEntity == null)
            {
                throw new DataIsNull("博客之星");
            }
            // The index caches are cleared here and again by Update(pEntity) after the save.
            CleanIndexCache(pEntity);
            #endregion
            //赋值实体
            #region 赋值实体
            try
            {
                pEntity.Image = Image;
                pEntity.Notes = Notes;
                pEntity.IsValid = IsValid;
                pEntity.UpdateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                throw new UpdateEntity(ex);
            }

            #endregion
            Update(pEntity);
        }

        /// <summary>
        /// 删除博客之星。
        /// </summary>
        public void Delete(int BlogStarID)
        {
            Braletro.Blog.Entity.bgBlogStar pEntity = LoadData(BlogStarID);

            if (pEntity == null)
            {
                throw new DataIsNull("博客之星");
            }
            // Not-found IDs throw DataIsNull before any session is opened.
            Delete(pEntity);
        }

        /// <summary>
        /// 增加数据。
        /// </summary>
        public Braletro.Blog.Entity.bgBlogStar Add(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            try
            {
                DataSession.Open();

                // Flush writes the insert before the session closes; any failure is wrapped in
                // InsertData and skips the cache clean-up.
                DataSession.Save(BlogStarData);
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
            // The new entity is not put into the entity cache; LoadData fetches it on first
            // request.
            CleanIndexCache(BlogStarData);
            return BlogStarData;
        }

        /// <summary>
        /// 修改数据。
        /// </summary>
        public void Update(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            try
            {
                DataSession.Open();

                DataSession.Update(BlogStarData);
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
            // The cache steps run only after a successful write, because an exception leaves the
            // method before reaching them.
            Braletro.Blog.Cache.bgBlogStar.Update(BlogStarData);
            CleanIndexCache(BlogStarData);
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        public void Delete(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            try
            {
                DataSession.Open();

                DataSession.Delete(BlogStarData);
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
            // The entity is removed from the entity cache by ID, after the database delete has
            // succeeded.
            Braletro.Blog.Cache.bgBlogStar.Delete(BlogStarData.ID);
            CleanIndexCache(BlogStarData);
        }

        /// <summary>
        /// 清理博客之星索引缓存
        /// </summary>
        /// <param name="BlogStarData"></param>
        public void CleanIndexCache(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            // The argument is not used; all three filter lists are dropped because any change can
            // add, remove or reorder entries in each of them.
            Cache<IList>.Delete(AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_-1");
            Cache<IList>.Delete(AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_1");
            Cache<IList>.Delete(AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_2");
        }

    }
}
