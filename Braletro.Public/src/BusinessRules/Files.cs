/*
 * Reads and writes uploaded-file records (Entity.pbFiles) through NHibernate, using an entity
 * cache (Cache.pbFiles) and cached ID lists keyed by ParentID, CategoryID and MemberID. Single
 * reads try the entity cache first, then a data session, and cache what they fetch. Listings and
 * counts go through GetIDList and QueryBuild, which order by AddTime descending and drop any
 * filter whose value is negative. Add(Entity.pbFiles), Update and Delete(Entity.pbFiles) each open
 * and close their own session and then call CleanIndexCache, so cached ID lists are rebuilt on the
 * next read; Update and Delete also refresh or remove the cached entity. Adding or deleting a
 * record also passes its size to Member().UpdateUploadInfo, and deleting removes the stored file
 * from disk.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;

using Caltenix.DataType;
using NHibernate.Criterion;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Exception;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// Files上传文件业务逻辑
    /// </summary>
    public class Files : BaseClass
    {
        #region Public

        ///<summary>
        ///加载单条数据
        ///</summary>
        public Entity.pbFiles LoadData(int FilesID)
        {
            //无数据
            if (FilesID < 1)
            {
                return null;
            }

            //从缓存中读取
            Entity.pbFiles FilesData;
            // A cache hit returns at once; only a miss opens a data session.
            FilesData = Cache.pbFiles.Load(FilesID);
            if (FilesData != null)
            {
                //读取成功
                return FilesData;
            }

            //打开数据库
            DataSession.Open();

            // The session is closed in finally, so it is released even if Load throws.
            try
            {
                //读取数据库
                object oFilesData = DataSession.Load(typeof(Entity.pbFiles), FilesID);
                FilesData = oFilesData as Entity.pbFiles;
            }
            finally
            {
                //关闭数据库
                DataSession.Close();
            }

            //无数据
            if (FilesData.ID != FilesID)
            {
                // An entity whose ID differs from the requested one counts as not found and is
                // neither cached nor returned.
                return null;
            }

            //刷新缓存
            Cache.pbFiles.Insert(FilesData);

            return FilesData;
        }

        ///<summary>
        ///计算信息总数
        ///</summary>
        public int RecordCount(int ParentID, int CategoryID, int MemberID)
        {
            // When IndexCacheLevel is above 1, the count is the length of the full, unpaged ID
            // list, which may come from the index cache. Otherwise an unordered COUNT(*) query
            // with the same filters runs.
            IList ArrayData;

            //查询数据优化
            if (AppSetting.IndexCacheLevel > 1)
            {
                //读取索引数据
                ArrayData = GetIDList(ParentID, CategoryID, MemberID, -1, -1);
                return ArrayData.Count;
            }

            //打开数据库
            DataSession.Open();

            //建立HQL语句
            NHibernate.IQuery Query = QueryBuild("SELECT COUNT(*)", false, ParentID, CategoryID, MemberID, -1, -1);

            //获得总数
            IEnumerator CountEnumerator = Query.Enumerable().GetEnumerator();
            // COUNT(*) yields a single value, so one MoveNext reaches the whole result.
            CountEnumerator.MoveNext();
            int RecordCount = (int)CountEnumerator.Current;

            //关闭数据库
            DataSession.Close();

            return RecordCount;
        }

        /// <summary>
        /// 读取信息数据集
        /// </summary>
        public DataSet LoadDataSet(int ParentID, int CategoryID, int MemberID, int FirstResult, int MaxResults)
        {
            // When CacheLevel is above 1, the page is built from cached entities: the full ID
            // list, then one query for every ID missing from the cache, then each entity in
            // ID-list order. Otherwise one ordered, paged query returns the entities directly.
            IList ArrayData;

            //查询数据优化
            if (AppSetting.CacheLevel > 1)
            {
                //打开数据会话，准备进行事务操作
                DataSession.Open();

                #region "--读取ID列表--"

                // GetIDList always passes -1 paging to QueryBuild, so this list holds every
                // matching ID and the loop below pages it by absolute position.
                IList IDArrayData = GetIDList(ParentID, CategoryID, MemberID, FirstResult, MaxResults);

                #endregion

                #region "--读取数据到结果集--"

                Entity.pbFiles FilesData;
                ArrayList CacheArrayData = new ArrayList();
                ArrayList QueryArrayData = new ArrayList();

                //给数据起始行ID、数量附初值
                if (FirstResult < 0) FirstResult = 0;
                // Negative values mean "from the start" and "no limit", matching how QueryBuild
                // ignores negative paging.
                if (MaxResults < 0) MaxResults = int.MaxValue;

                //IDArrayData中如果还有数据则读取
                for (int i = FirstResult; (i < IDArrayData.Count) && (i < FirstResult + MaxResults); i++)
                {
                    //读取缓存中的数据
                    FilesData = Cache.pbFiles.Load((int)IDArrayData[i]);

                    // Every ID in the page is recorded, hit or miss, so the final order follows
                    // the ID list. For example, with 50 IDs, FirstResult 10 and MaxResults 20,
                    // positions 10 through 29 are recorded.
                    CacheArrayData.Add(IDArrayData[i]);
                    if (FilesData == null)
                    {
                        //应该去数据库中读的信息ID号
                        QueryArrayData.Add(IDArrayData[i]);
                    }
                }

                //缓存中没有的数据
                if (QueryArrayData.Count > 0)
                {
                    NHibernate.ICriteria Query = DataSession.CreateCriteria(typeof(Entity.pbFiles));
                    // All misses are fetched in one query as an OR of ID equalities. The order of
                    // the returned rows does not matter because they only fill the cache.
                    NHibernate.Criterion.Disjunction Disjunction = new NHibernate.Criterion.Disjunction();
                    for (int j = 0; j < QueryArrayData.Count; j++)
                    {
                        Disjunction.Add(NHibernate.Criterion.Expression.Eq("ID", QueryArrayData[j]));
                    }
                    Query.Add(Disjunction);
                    IList ListFilesData = Query.List();
                    //刷新缓存
                    for (int i = 0; i < ListFilesData.Count; i++)
                    {
                        FilesData = (Entity.pbFiles)ListFilesData[i];
                        Cache.pbFiles.Insert(FilesData);
                    }
                }

                //重新排序
                ArrayData = new ArrayList();
                // LoadData reads each entity from the cache, which now holds the misses. For any
                // ID the batch query did not return, it falls back to its own database load.
                for (int i = 0; i < CacheArrayData.Count; i++)
                {
                    //从缓存提取信息
                    FilesData = LoadData((int)CacheArrayData[i]);
                    ArrayData.Add(FilesData);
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
                NHibernate.IQuery Query = QueryBuild("", true, ParentID, CategoryID, MemberID, FirstResult, MaxResults);

                //返回数据
                ArrayData = Query.List();

                DataSession.Close();
                #endregion
            }

            return NhibernateTools.ConvertDataSet(ArrayData, typeof(Entity.pbFiles));
        }

        /// <summary>
        /// 获得ID列表，用于分页
        /// </summary>
        private IList GetIDList(int ParentID, int CategoryID, int MemberID, int FirstResult, int MaxResults)
        {
            // Both branches query with FirstResult and MaxResults of -1. The returned list is
            // therefore always the full, unpaged list of IDs ordered by AddTime descending; the
            // paging parameters are not applied here.
            IList ArrayData;

            //读取索引数据
            if (AppSetting.IndexCacheLevel > 1)
            {
                #region "--读取缓存--"

                // The key holds all three filter values. For example, ParentID 3, CategoryID -1
                // and MemberID 7 give CacheName followed by
                // _pbFiles_IDList_ParentID_3_CategoryID_-1_MemberID_7, the form CleanIndexCache
                // rebuilds when it drops lists.
                string CacheKey = AppSetting.CacheName + "_pbFiles_IDList"
                    + "_ParentID_" + ParentID + "_CategoryID_" + CategoryID + "_MemberID_" + MemberID;

                //从Cache中读取
                if (Cache<IList>.Get(CacheKey) != null)
                {
                    ArrayData = Cache<IList>.Get(CacheKey);
                }
                else
                {
                    //打开数据库
                    DataSession.Open();

                    //建立HQL语句
                    NHibernate.IQuery Query = QueryBuild("SELECT pbFiles.ID", true, ParentID, CategoryID, MemberID, -1, -1);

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
                NHibernate.IQuery Query = QueryBuild("SELECT pbFiles.ID", true, ParentID, CategoryID, MemberID, -1, -1);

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
        private NHibernate.IQuery QueryBuild(string Select, bool NeedOrder, int ParentID, int CategoryID, int MemberID, int FirstResult, int MaxResults)
        {
            //建立HQL语句
            HQL HSQLStatement = new HQL();

            // An empty Select returns whole pbFiles entities, while "SELECT COUNT(*)" and "SELECT
            // pbFiles.ID" give a count or a list of IDs.
            HSQLStatement.Select = Select;
            HSQLStatement.From = "FROM Braletro.Public.Entity.pbFiles as pbFiles";

            //排序提前是为了符合Oracle方言要求
            if (NeedOrder)
            {
                //格式为：ＯＲＤＥＲ　ＢＹ　Ｆｉｌｅｓ．ＩＤ　ＤＥＳＣ
                HSQLStatement.OrderExpressionSet("pbFiles.AddTime", false);
            }

            //建立Where子句
            if (ParentID > -1)
            {
                // Each filter is added only for a value of 0 or more. A negative value leaves that
                // column unfiltered, so -1 spans all parents, categories or members.
                HSQLStatement.WhereExpressionSet("ParentID = :ParentID", "AND");
            }
            if (CategoryID > -1)
            {
                HSQLStatement.WhereExpressionSet("CategoryID = :CategoryID", "AND");
            }
            if (MemberID > -1)
            {
                HSQLStatement.WhereExpressionSet("MemberID = :MemberID", "AND");
            }

            // Parameters are bound after CreateQuery, under the same names used in the WHERE text
            // and only for the filters that were added, so every named parameter gets exactly one
            // value.
            NHibernate.IQuery Query = DataSession.CreateQuery(HSQLStatement.GetHQL());

            //添加参数的值
            if (ParentID > -1)
            {
                Query.SetInt32("ParentID", ParentID);
            }
            if (CategoryID > -1)
            {
                Query.SetInt32("CategoryID", CategoryID);
            }
            if (MemberID > -1)
            {
                Query.SetInt32("MemberID", MemberID);
            }

            //添加分页语句
            //这个东西放在后面，先exec了，不然查询生成了就不让设置了
            //-1：不设置参数；正数：为了兼容；负数：其他错误。
            if (FirstResult > -1) Query.SetFirstResult(FirstResult);
            if (MaxResults > -1) Query.SetMaxResults(MaxResults);

            return Query;
        }

        ///<summary>
        ///读取指定的多条数据
        ///</summary>
        public DataSet LoadDataSet(params int[] FilesIDList)
        {
            // Fetches the given IDs with the same cached or direct strategy as the paged overload.
            // The cached path returns entities in the order of FilesIDList; the direct path
            // returns them newest first by AddTime.
            IList ArrayData;

            //查询数据优化
            if (AppSetting.CacheLevel > 1)
            {
                //打开数据会话，准备进行事务操作
                DataSession.Open();

                #region "--读取数据到结果集--"

                Entity.pbFiles FilesData;
                ArrayList CacheArrayData = new ArrayList();
                ArrayList QueryArrayData = new ArrayList();

                for (int i = 0; i < FilesIDList.Length; i++)
                {
                    //读取缓存中的数据
                    FilesData = Cache.pbFiles.Load(FilesIDList[i]);

                    // An ID given twice is recorded twice here, so the cached path returns that
                    // entity twice, while the OR query of the direct path returns it once.
                    CacheArrayData.Add(FilesIDList[i]);
                    if (FilesData == null)
                    {
                        //应该去数据库中读的信息ID号
                        QueryArrayData.Add(FilesIDList[i]);
                    }
                }

                //缓存中没有的数据
                if (QueryArrayData.Count > 0)
                {
                    NHibernate.ICriteria Query = DataSession.CreateCriteria(typeof(Entity.pbFiles));
                    NHibernate.Criterion.Disjunction Disjunction = new NHibernate.Criterion.Disjunction();
                    for (int j = 0; j < QueryArrayData.Count; j++)
                    {
                        Disjunction.Add(NHibernate.Criterion.Expression.Eq("ID", QueryArrayData[j]));
                    }
                    Query.Add(Disjunction);
                    IList ListFilesData = Query.List();
                    //刷新缓存
                    for (int i = 0; i < ListFilesData.Count; i++)
                    {
                        FilesData = (Entity.pbFiles)ListFilesData[i];
                        Cache.pbFiles.Insert(FilesData);
                    }
                }

                //重新排序
                ArrayData = new ArrayList();
                for (int i = 0; i < CacheArrayData.Count; i++)
                {
                    //从缓存提取信息
                    FilesData = LoadData((int)CacheArrayData[i]);
                    ArrayData.Add(FilesData);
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
                NHibernate.ICriteria Query = DataSession.CreateCriteria(typeof(Entity.pbFiles));
                NHibernate.Criterion.Disjunction Disjunction = NHibernate.Criterion.Expression.Disjunction();
                for (int i = 0; i < FilesIDList.Length; i++)
                {
                    Disjunction.Add(NHibernate.Criterion.Expression.Eq("ID", FilesIDList[i]));
                }
                Query.Add(Disjunction);
                // Order("AddTime", false) sorts descending, the same order QueryBuild applies to
                // listings.
                Query.AddOrder(new Order("AddTime", false));

                //返回数据
                ArrayData = Query.List();

                DataSession.Close();
                #endregion
            }

            return NhibernateTools.ConvertDataSet(ArrayData, typeof(Entity.pbFiles));
        }

        ///<summary>
        ///增加一条数据
        ///</summary>
        public int Add(int ParentID, int CategoryID, int MemberID, string FileName, string FilePath, string FileType, int FileSize, string Description, string Tag)
        {
            //支持全角逗号
            Tag = Tag.Replace("，", ",");

            #region "--安全过滤--"

            // Each check below throws ParamsError carrying the allowed range. SafeFilter returns
            // the filtered text and sets IsFilter when the value is to be rejected.
            bool IsFilter;
            if (ParentID < 0)
            {
                throw new ParamsError("ParentID", "父级ID", 0, int.MaxValue);
            }
            if (CategoryID < 0)
            {
                throw new ParamsError("CategoryID", "所属分类ID", 0, int.MaxValue);
            }
            if (MemberID < 1)
            {
                throw new ParamsError("MemberID", "创建会员ID", 1, int.MaxValue);
            }
            //过滤FileName的安全代码
            FileName = TextCheck.SafeFilter(FileName, "", 1, 60, "1111110", false, true, out IsFilter);
            if (IsFilter)
            {
                throw new ParamsError("FileName", "文件名称", 1, 60, "1111110");
            }
            //过滤FilePath的安全代码
            FilePath = TextCheck.SafeFilter(FilePath, "", 1, 255, "1111110", false, true, out IsFilter);
            if (IsFilter)
            {
                throw new ParamsError("FilePath", "文件存储路径", 1, 255, "1111110");
            }
            //过滤FileType的安全代码
            FileType = TextCheck.SafeFilter(FileType, "", 1, 60, "1111100", false, true, out IsFilter);
            if (IsFilter)
            {
                throw new ParamsError("FileType", "文件类型", 1, 60, "1111100");
            }
            if (FileSize < 0 || FileSize > int.MaxValue)
            {
                throw new ParamsError("FileSize", "文件尺寸", 0, int.MaxValue);
            }
            //过滤Description的安全代码
            Description = TextCheck.SafeFilter(Description, "", 0, 255, "1111110", false, true, out IsFilter);
            if (IsFilter)
            {
                throw new ParamsError("Description", "文件描述", 0, 255, "1111110");
            }
            //过滤Tag的安全代码
            Tag = TextCheck.SafeFilter(Tag, "", 0, 255, "1111110", false, true, out IsFilter);
            if (IsFilter)
            {
                throw new ParamsError("Tag", "Tag标签", 0, 255, "1111110");
            }

            #endregion

            // A new record starts with ViewNum 0, and AddTime and UpdateTime are each taken from
            // DateTime.Now.
            Entity.pbFiles FilesData;
            try
            {
                //赋值
                FilesData = new Entity.pbFiles();
                FilesData.ParentID = ParentID;
                FilesData.CategoryID = CategoryID;
                FilesData.MemberID = MemberID;
                FilesData.ViewNum = 0;
                FilesData.FileName = FileName;
                FilesData.FilePath = FilePath;
                FilesData.FileType = FileType;
                FilesData.FileSize = FileSize;
                FilesData.Description = Description;
                FilesData.Tag = Tag;
                FilesData.AddTime = DateTime.Now;
                FilesData.UpdateTime = DateTime.Now;
            }
            catch (Exception err)
            {
                throw new CreateEntity(err);
            }

            // Add(Entity.pbFiles) saves the record and clears the cached ID lists. If it throws
            // InsertData, the member's upload totals below are left unchanged.
            FilesData = Add(FilesData);

            //上传者的已用空间与当日上传数随之增加,Delete时释放空间
            new Member().UpdateUploadInfo(MemberID, FileSize, false);

            //返回ID
            return FilesData.ID;
        }

        ///<summary>
        ///删除数据
        ///</summary>
        public void Delete(params int[] FilesIDList)
        {
            //打开数据会话，准备进行事务操作
            DataSession.Open();

            // Records are deleted one at a time, each with its own flush. When an ID is missing,
            // the DataIsNull thrown for it leaves earlier IDs already deleted and later ones
            // untouched.
            Entity.pbFiles FilesData;
            try
            {
                for (int i = 0; i < FilesIDList.Length; i++)
                {
                    FilesData = LoadData(FilesIDList[i]);
                    if (FilesData == null)
                    {
                        throw new DataIsNull("上传文件");
                    }
                    Delete(FilesData);
                }
            }
            finally
            {
                DataSession.Close();
            }
        }

        #endregion

        #region "--基本数据层处理--不提供给数据层其他项目调用--"

        /// <summary>
        /// 增加一个对象实体
        /// </summary>
        public Entity.pbFiles Add(Entity.pbFiles FilesData)
        {
            // Save and Flush run in one session that is closed in finally. A failure is wrapped in
            // InsertData and skips CleanIndexCache. The entity cache is not filled here; LoadData
            // caches the record on its first read.
            try
            {
                //打开数据会话，准备进行事务操作
                DataSession.Open();

                //执行对象添加
                DataSession.Save(FilesData);

                //没有异常就保存到数据库
                DataSession.Flush();
            }
            catch (Exception err)
            {
                throw new InsertData(err);
            }
            finally
            {
                //关闭数据库
                DataSession.Close();
            }

            //删除无效缓存
            CleanIndexCache(FilesData);

            return FilesData;
        }

        /// <summary>
        /// 更新一个对象实体
        /// </summary>
        public void Update(Entity.pbFiles FilesData)
        {
            // The cached entity is refreshed and the ID lists are dropped only after a successful
            // flush. On failure, UpdateData is thrown and the caches keep their previous contents.
            try
            {
                //打开数据会话，准备进行事务操作
                DataSession.Open();

                DataSession.Update(FilesData);

                //没有异常就保存到数据库
                DataSession.Flush();
            }
            catch (Exception err)
            {
                throw new UpdateData(err);
            }
            finally
            {
                //关闭数据库
                DataSession.Close();
            }

            //刷新缓存
            Cache.pbFiles.Update(FilesData);

            //删除无效缓存
            CleanIndexCache(FilesData);
        }

        /// <summary>
        /// 删除一个对象实体
        /// </summary>
        public void Delete(Entity.pbFiles FilesData)
        {
            // The row is flushed before the file is removed. The entity cache, ID lists and member
            // totals change only after the session has closed without an error.
            try
            {
                //打开数据会话，准备进行事务操作
                DataSession.Open();

                DataSession.Delete(FilesData);

                //没有异常就保存到数据库
				DataSession.Flush();

				//删除文件
				try
				{
					// The path joins UploadPath, MemberID and FilePath with backslashes, for
					// example uploads, 7 and a.jpg give uploads\7\a.jpg. Any exception from the
					// file removal is swallowed, so it never becomes a DeleteData error.
					System.IO.File.Delete(AppSetting.UploadPath + "\\" + FilesData.MemberID + "\\" + FilesData.FilePath);
				}
				catch{}
            }
            catch (Exception err)
            {
                throw new DeleteData(err);
            }
            finally
            {
                //关闭数据库
                DataSession.Close();
            }

            //删除缓存
            Cache.pbFiles.Delete(FilesData.ID);

            //删除无效缓存
            CleanIndexCache(FilesData);

            //释放上传者的已用空间
            new Member().UpdateUploadInfo(FilesData.MemberID, FilesData.FileSize, true);
        }

        /// <summary>
        /// 清除索引缓存
        /// </summary>
        public void CleanIndexCache(Entity.pbFiles FilesData)
        {
            //清除缓存_PublicFiles_Index
            string[] ParentIDArray = new string[] { "-1", FilesData.ParentID.ToString() };
            // Each filter contributes -1 and the record's own value, so the nested loops remove 2
            // x 2 x 2 = 8 list keys. These cover every list that, for each column, is either
            // unfiltered or filtered on this record's value. For ParentID 3, CategoryID 5 and
            // MemberID 7, one removed key ends in _ParentID_-1_CategoryID_5_MemberID_7.
            string[] CategoryIDArray = new string[] { "-1", FilesData.CategoryID.ToString() };
            string[] MemberIDArray = new string[] { "-1", FilesData.MemberID.ToString() };
            string removekey;
            //清除不包含关键字的
            for (int i = 0; i < ParentIDArray.Length; i++)
            {
                for (int j = 0; j < CategoryIDArray.Length; j++)
                {
                    for (int k = 0; k < MemberIDArray.Length; k++)
                    {
                        // The key must be built in exactly the format GetIDList uses; any
                        // difference would leave the cached list in place after a write.
                        removekey = new StringBuilder().Append(AppSetting.CacheName).Append("_pbFiles_IDList")
                            .Append("_ParentID_").Append(ParentIDArray[i])
                            .Append("_CategoryID_").Append(CategoryIDArray[j])
                            .Append("_MemberID_").Append(MemberIDArray[k]).ToString();
						
						Cache<IList>.Delete(removekey);
                    }
                }
            }
        }

        #endregion
    }
}
