/*
 * Manages blog-star entries: it loads one entry by ID or by blog, counts and pages entries with an
 * IsValid filter, and adds, updates and deletes entries after filtering their text. Reads check
 * the Braletro.Blog.Cache.bgBlogStar entity cache first, fall back to NHibernate through
 * DataSession, and cache what they load. When IndexCacheLevel exceeds 1, the ID lists for each
 * IsValid value are cached separately, and every write calls CleanIndexCache so those lists are
 * rebuilt on the next read. As a filter, IsValid 1 selects valid rows, 2 selects invalid rows, and
 * any other value, such as -1, selects all rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Tool.hbm2ddl;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Blog.Cache;
using Braletro.Blog.Entity;
using Braletro.Blog.Common.Dictionary;
using Braletro.Common.Exception;

namespace Braletro.Blog.BusinessRules
{
    public class BlogStar : BaseClass
    {
        #region 装载
        //装载数据
        public Braletro.Blog.Entity.bgBlogStar LoadData(int BlogStarID)
        {
            if (BlogStarID < 1)
            {
                return null;
            }

            Braletro.Blog.Entity.bgBlogStar Entity = Braletro.Blog.Cache.bgBlogStar.Load(BlogStarID);
            if (Entity != null)
            {
                return Entity;
            }

            // On a cache miss the row is loaded through NHibernate. The ID comparison rejects a
            // loaded object whose ID differs from the requested one, and only a matching entity is
            // cached.
            DataSession.Open();
            try
            {
                Object EntityObject = DataSession.Load(typeof(Braletro.Blog.Entity.bgBlogStar), BlogStarID);
                Entity = EntityObject as Braletro.Blog.Entity.bgBlogStar;
            }
            finally
            {
                DataSession.Close();
            }
            if (Entity.ID != BlogStarID)
            {
                return null;
            }
            Braletro.Blog.Cache.bgBlogStar.Insert(Entity);
            return Entity;
        }

        //用BlogID装载数据
        public Braletro.Blog.Entity.bgBlogStar LoadDataByBlogID(int BlogID)
        {
            if (BlogID < 1)
            {
                return null;
            }

            // Tries the cache's BlogID lookup first. On a miss it queries for at most one row with
            // that BlogID and no ordering, caches the match, and returns null when none exists.
            Braletro.Blog.Entity.bgBlogStar Entity = Braletro.Blog.Cache.bgBlogStar.LoadByBlogID(BlogID);
            if (Entity != null)
            {
                return Entity;
            }

            DataSession.Open();
            ICriteria Criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgBlogStar));
            Criteria.Add(Restrictions.Eq("BlogID", BlogID));
            Criteria.SetMaxResults(1);
            IList EntityList = Criteria.List();
            DataSession.Close();
            DataSession.Close();
            if (EntityList.Count > 0)
            {
                Entity = (Braletro.Blog.Entity.bgBlogStar)EntityList[0];
                Braletro.Blog.Cache.bgBlogStar.Insert(Entity);
            }
            return Entity;
        }
        #endregion 装载

        #region 装载数据集
        /// <summary>
        /// When IndexCacheLevel exceeds 1, the count is the length of the cached full ID list for
        /// that IsValid value. Otherwise a COUNT(*) query runs with the same filter and no paging,
        /// and its single result is read from the enumerator.
        /// </summary>
        public int RecordCount(short IsValid)
        {
            if (Braletro.Common.AppSetting.IndexCacheLevel > 1)
            {
                IList IDList = GetIDList(IsValid, -1, -1);
                return IDList.Count;
            }
            DataSession.Open();
            IQuery Query = QueryBuild("SELECT COUNT(*)", false, IsValid, -1, -1);
            System.Collections.IEnumerator Enumerator = Query.Enumerable().GetEnumerator();
            Enumerator.MoveNext();
            int iCount = (int)Enumerator.Current;
            DataSession.Close();
            return iCount;
        }

        //根据起始记录与记录长度，加载页面显示数据的数据集
        public System.Data.DataSet LoadDataSet(short IsValid, int FirstResult, int MaxResults)
        {
            IList PageList;
            // With CacheLevel above 1, the page is built from IDs: it collects the IDs for the
            // page, fetches all uncached ones in one OR query, caches them, and then loads each ID
            // through LoadData, so the rows come from the cache in ID-list order. Otherwise a
            // single HQL query returns the page directly, ordered by UpdateTime.
            if (Braletro.Common.AppSetting.CacheLevel > 1)
            {
                DataSession.Open();
                // GetIDList returns the full ID list when IndexCacheLevel exceeds 1 and only the
                // requested page otherwise, which is why the two loops below index differently.
                IList IDList = GetIDList(IsValid, FirstResult, MaxResults);
                Braletro.Blog.Entity.bgBlogStar Entity;
                ArrayList PageIDList = new ArrayList();
                ArrayList NotInCache = new ArrayList();
                if (FirstResult < 0)
                {
                    FirstResult = 0;
                }

                if (MaxResults < 0)
                {
                    MaxResults = Int32.MaxValue;
                }

                // Example: with a full list of 50 IDs, FirstResult 20 and MaxResults 10, the first
                // loop takes positions 20 to 29. When the list already is the page, say 10 IDs for
                // FirstResult 20, the second loop runs i from 20 to 29 and reads positions 0 to 9.
                if (Braletro.Common.AppSetting.IndexCacheLevel > 1)
                {
                    for (int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        Entity = Braletro.Blog.Cache.bgBlogStar.Load((int)IDList[i]);
                        PageIDList.Add(IDList[i]);
                        if (Entity == null)
                        {
                            NotInCache.Add(IDList[i]);
                        }
                    }
                }
                else
                {
                    for (int i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++)
                    {
                        Entity = Braletro.Blog.Cache.bgBlogStar.Load((int)IDList[i - FirstResult]);
                        PageIDList.Add(IDList[i - FirstResult]);
                        if (Entity == null)
                        {
                            NotInCache.Add(IDList[i - FirstResult]);
                        }
                    }
                }

                if (NotInCache.Count > 0)
                {
                    ICriteria Criteria = DataSession.CreateCriteria(typeof(Braletro.Blog.Entity.bgBlogStar));
                    Disjunction IDDisjunction = new Disjunction();
                    for (int i = 0; i < NotInCache.Count; i++)
                    {
                        IDDisjunction.Add(NHibernate.Criterion.Expression.Eq("ID", NotInCache[i]));
                    }
                    Criteria.Add(IDDisjunction);
                    IList List = Criteria.List();
                    for (int i = 0; i < List.Count; i++)
                    {
                        Entity = (Braletro.Blog.Entity.bgBlogStar)List[i];
                        Braletro.Blog.Cache.bgBlogStar.Insert(Entity);
                    }
                }

                // Entries are added in PageIDList order, which keeps the UpdateTime order of the
                // ID query.
                PageList = new ArrayList();
                for (int i = 0; i < PageIDList.Count; i++)
                {
                    Entity = LoadData((int)PageIDList[i]);
                    PageList.Add(Entity);
                }
                DataSession.Close();
            }
            else
            {
                DataSession.Open();
                IQuery Query = QueryBuild(string.Empty, true, IsValid, FirstResult, MaxResults);
                PageList = Query.List();
                DataSession.Close();
            }

            return Braletro.Common.NhibernateTools.ConvertDataSet(PageList, typeof(Braletro.Blog.Entity.bgBlogStar));
        }

        /// <summary>
        /// Returns entry IDs ordered by UpdateTime. With IndexCacheLevel above 1, the full unpaged
        /// list is cached under a key that ends in the IsValid value, for example
        /// _bgBlogStar_IDList_IsValid_1, and the paging arguments are ignored. Otherwise only the
        /// requested page is queried, on every call.
        /// </summary>
        private IList GetIDList(short IsValid, int FirstResult, int MaxResults)
        {
            IList IDList;
            if (Braletro.Common.AppSetting.IndexCacheLevel > 1)
            {
                string CacheKey = Braletro.Common.AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_" + IsValid;
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    IDList = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    DataSession.Open();
                    IQuery Query = QueryBuild("SELECT bgBlogStar.ID", true, IsValid, -1, -1);
                    IDList = Query.List();
                    DataSession.Close();
                    Cache<IList>.Insert(CacheKey, IDList, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            else
            {
                DataSession.Open();
                IQuery Query = QueryBuild("SELECT bgBlogStar.ID", true, IsValid, FirstResult, MaxResults);
                IDList = Query.List();
                DataSession.Close();
            }

            return IDList;
        }

        /// <summary>
        /// Assembles HQL over bgBlogStar. An empty Select returns whole entities, NeedOrder adds
        /// ordering by UpdateTime, and IsValid 1 or 2 adds a bound boolean filter. A FirstResult or
        /// MaxResults of -1 or less leaves that paging limit off.
        /// </summary>
        private IQuery QueryBuild(string Select, bool NeedOrder, short IsValid, int FirstResult, int MaxResults)
        {
            HQL HQL = new Braletro.Common.DataAccess.HQL();
            HQL.Select = Select;
            HQL.From = "FROM Braletro.Blog.Entity.bgBlogStar as bgBlogStar";
            if (NeedOrder)
            {
                HQL.OrderExpressionSet("bgBlogStar.UpdateTime", false);
            }

            if (IsValid == 1 || IsValid == 2)
            {
                HQL.WhereExpressionSet("bgBlogStar.IsValid = :IsValid", "AND");
            }

            IQuery Query = DataSession.CreateQuery(HQL.GetHQL());
            if (IsValid == 1)
            {
                Query.SetBoolean("IsValid", true);
            }
            else if (IsValid == 2)
            {
                Query.SetBoolean("IsValid", false);
            }

            if (FirstResult > -1)
            {
                Query.SetFirstResult(FirstResult);
            }

            if (MaxResults > -1)
            {
                Query.SetMaxResults(MaxResults);
            }
            return Query;
        }
        #endregion 装载数据集

        #region 增加、修改、删除
        //添加方法
        public int Add(int BlogID, string Image, string Notes, bool IsValid)
        {
            // Image is passed to TextCheck.SafeFilter with limits 0 and 255, and Notes with limits
            // 0 and 4000; the filtered text replaces the input. If the filter reports BadWord, a
            // ParamsError naming the field and its limits is thrown.
            bool BadWord;
            Image = TextCheck.SafeFilter(Image, String.Empty, 0, 255, "1111110", false, out BadWord);
            if (BadWord)
            {
                throw new Braletro.Common.Exception.ParamsError("Image", "相关图片", 0, 255, "1111110");
            }
            Notes = TextCheck.SafeFilter(Notes, String.Empty, 0, 4000, "1111000", false, out BadWord);
            if (BadWord)
            {
                throw new Braletro.Common.Exception.ParamsError("Notes", "备注", 0, 4000, "1111000");
            }
            // A blog may hold only one entry; if one already exists for BlogID, Other is thrown
            // before anything is saved.
            if (LoadDataByBlogID(BlogID) != null)
            {
               throw new Braletro.Common.Exception.Other("该博客已经申请参加了博客之星活动!");
            }

            Braletro.Blog.Entity.bgBlogStar Entity;
            try
            {
                Entity = new Braletro.Blog.Entity.bgBlogStar();
                Entity.BlogID = BlogID;
                Entity.Image = Image;
                Entity.Notes = Notes;
                Entity.IsValid = IsValid;
                Entity.AddTime = DateTime.Now;
                Entity.UpdateTime = DateTime.Now;
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.CreateEntity(e);
            }
            // Add(bgBlogStar) saves and flushes the row and clears the ID lists; the method
            // returns the ID the saved entity carries afterwards.
            return Add(Entity).ID;
        }

        //修改方法
        public void Update(int BlogStarID, string Image, string Notes, bool IsValid)
        {
            bool BadWord;
            Image = TextCheck.SafeFilter(Image, String.Empty, 0, 255, "1111110", false, out BadWord);
            if (BadWord)
            {
                throw new Braletro.Common.Exception.ParamsError("Image", "相关图片", 0, 255, "1111110");
            }
            Notes = TextCheck.SafeFilter(Notes, String.Empty, 0, 4000, "1111000", false, out BadWord);
            if (BadWord)
            {
                throw new Braletro.Common.Exception.ParamsError("Notes", "备注", 0, 4000, "1111000");
            }

            Braletro.Blog.Entity.bgBlogStar Entity = LoadData(BlogStarID);
            if (Entity == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("博客之星");
            }
            CleanIndexCache(Entity);
            try
            {
                Entity.Image = Image; 
                Entity.Notes = Notes; 
                Entity.IsValid = IsValid; 
                Entity.UpdateTime = DateTime.Now; 
            }
            catch (Exception e)
            {
                throw new Braletro.Common.Exception.UpdateEntity(e);
            }
            // Saves through Update(bgBlogStar), which also passes the entity to the entity cache
            // and clears the ID lists again after the save.
            Update(Entity);
        }

        //删除方法
        public void Delete(int BlogStarID)
        {
            // Loads the entry first so that the delete can also drop its cache entry; a missing ID
            // throws DataIsNull.
            Braletro.Blog.Entity.bgBlogStar Entity = LoadData(BlogStarID);
            if (Entity == null)
            {
                throw new Braletro.Common.Exception.DataIsNull("博客之星");
            }

            Delete(Entity);
        }

        //添加
        public Braletro.Blog.Entity.bgBlogStar Add(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            // Save and Flush run in one open session, which the finally block always closes. Any
            // failure is wrapped in InsertData, and the ID lists are cleared only on success. The
            // entity itself is not cached here; the first LoadData call caches it.
            try
            {
                DataSession.Open();
                DataSession.Save(BlogStarData);
                DataSession.Flush();
            }
            catch (Exception error)
            {
                throw new Braletro.Common.Exception.InsertData(error);
            }
            finally
            {
                DataSession.Close();
            }

            CleanIndexCache(BlogStarData);
            return BlogStarData;
        }

        //修改
        public void Update(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            // On failure the error is wrapped in UpdateData and neither cache is touched. On
            // success the entity goes to the entity cache's Update and the ID lists are dropped.
            try
            {
                DataSession.Open();
                DataSession.Update(BlogStarData);
                DataSession.Flush();
            }
            catch (Exception error)
            {
                throw new Braletro.Common.Exception.UpdateData(error);
            }
            finally
            {
                DataSession.Close();
            }

            Braletro.Blog.Cache.bgBlogStar.Update(BlogStarData);
            CleanIndexCache(BlogStarData);
        }

        //删除
        public void Delete(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            // On success the entity cache's ID entry is removed and the ID lists are dropped; a
            // failure is wrapped in DeleteData.
            try
            {
                DataSession.Open();
                DataSession.Delete(BlogStarData);
                DataSession.Flush();
            }
            catch (Exception error)
            {
                throw new Braletro.Common.Exception.DeleteData(error);
            }
            finally
            {
                DataSession.Close();
            }

            Braletro.Blog.Cache.bgBlogStar.Delete(BlogStarData.ID);
            CleanIndexCache(BlogStarData);
        }
        #endregion 增加、修改、删除

        #region 清楚页面索引、查询缓存
        /// <summary>
        /// Drops the cached ID lists for IsValid -1, 1 and 2, the keys GetIDList builds for all,
        /// valid and invalid entries, so the next count or page rebuilds them from the database.
        /// </summary>
        public void CleanIndexCache(Braletro.Blog.Entity.bgBlogStar BlogStarData)
        {
            Cache<IList>.Delete(Braletro.Common.AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_-1");
            Cache<IList>.Delete(Braletro.Common.AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_1");
            Cache<IList>.Delete(Braletro.Common.AppSetting.CacheName + "_bgBlogStar_IDList_IsValid_2");
        }
        #endregion 清楚页面索引、查询缓存
    }
}
