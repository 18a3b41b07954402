/*
 * Business rules for channel records (pbChannel): lookups by ID or by name, filtered counts and
 * pages, and add, update and delete. Single-record reads go to the per-channel cache
 * (ChannelCache) first and fall back to the NHibernate session, then put what they find into that
 * cache. When the cache settings are above 1, listing works from an ID list, which may itself be
 * cached per filter. Pages are filled from the record cache, with one query for any records it
 * lacks. Each database step opens and closes DataSession around itself, and every write clears the
 * ID-list keys that CleanIndexCache knows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

using NHibernate;
using NHibernate.Expression;

using Caltenix.DataType;

using Braletro.Public.Entity;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;
using ChannelCache = Braletro.Public.Cache.pbChannel;

namespace Braletro.Public.BusinessRules
{
	public class Channel : BaseClass
	{

		/// <summary>
		/// 根据频道ID装载数据
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <returns></returns>
		public pbChannel LoadData(int ChannelID)
		{
			// IDs below 1 return null without touching the cache or the database.
			if (ChannelID < 1)
			{
				return null;
			}
			pbChannel ChannelData = ChannelCache.Load(ChannelID);
			if (ChannelData != null)
			{
				return ChannelData;
			}
			DataSession.Open();
			try
			{
				Object O = DataSession.Load(typeof(pbChannel), ChannelID);
				ChannelData = O as pbChannel;
			}
			finally
			{
				DataSession.Close();
			}
			// A loaded object whose ID differs from the requested one is treated as not found and
			// is not cached.
			if (ChannelData.ID != ChannelID)
			{
				return null;
			}
			// Only a matching record is cached, so the next call with this ID is answered from
			// ChannelCache.
			ChannelCache.Insert(ChannelData);
			return ChannelData;
		}

		/// <summary>
		/// 根据频道名称装载数据
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public pbChannel LoadData(string Name)
		{
			// A null or empty name returns null without a lookup.
			if ((Name == null) || (Name.Length < 1))
			{
				return null;
			}
			pbChannel ChannelData = ChannelCache.Load(Name);
			if (ChannelData != null)
			{
				return ChannelData;
			}
			DataSession.Open();
			// Matches the name exactly and takes at most one row, so only the first match is
			// returned and cached.
			ICriteria C = DataSession.CreateCriteria(typeof(pbChannel));
			C.Add(Expression.Eq("Name", Name));
			C.SetMaxResults(1);
			IList L = C.List();
			DataSession.Close();
			DataSession.Close();
			// With no row, ChannelData is still the null from the cache miss, so null is returned
			// and nothing is cached.
			if (L.Count > 0)
			{
				ChannelData = (pbChannel)L[0];
				ChannelCache.Insert(ChannelData);
			}
			return ChannelData;
		}

		/// <summary>
		/// 按筛选条件获取总记录数
		/// </summary>
		/// <returns></returns>
		public int RecordCount(short Visible, short IsAggregated)
		{
			// With the index cache on, GetIDList is called with -1/-1, returns the full cached ID
			// list for this filter, and its size is the count; otherwise an unordered COUNT(*)
			// query with the same filter is run.
			if (AppSetting.IndexCacheLevel > 1)
			{
				IList IDList = this.GetIDList(Visible, IsAggregated, -1, -1);
				return IDList.Count;
			}
			DataSession.Open();
			IQuery Q = this.QueryBuild("SELECT COUNT(*)", false, Visible, IsAggregated, -1, -1);
			IEnumerator I = Q.Enumerable().GetEnumerator();
			I.MoveNext();
			// The COUNT query yields one row, and its single value is the total.
			int Count = (int)I.Current;
			DataSession.Close();
			return Count;
		}

		/// <summary>
		/// 按筛选条件获取记录集
		/// </summary>
		/// <returns></returns>
		public DataSet LoadDataSet(short Visible, short IsAggregated, int FirstResult, int MaxResults)
		{
			IList L;
			// Cached path: take the page's IDs, resolve each ID through ChannelCache, fetch every
			// missing record in one query, then build the result in ID-list order. Otherwise a
			// paged entity query is run directly.
			if (AppSetting.CacheLevel > 1)
			{
				DataSession.Open();
				IList IDList = this.GetIDList(Visible, IsAggregated, FirstResult, MaxResults);
				pbChannel ChannelData;
				ArrayList ReListID = new ArrayList();
				ArrayList IDNotFound = new ArrayList();
				// The ID list was already fetched with the original paging values; from here
				// negative values mean the whole list (start 0, no limit).
				if (FirstResult < 0)
				{
					FirstResult = 0;
				}
				if (MaxResults < 0)
				{
					MaxResults = Int32.MaxValue;
				}
				// A full list (index cache on), or one longer than the page, is indexed from
				// FirstResult directly. Example with the index cache on: 55 IDs, FirstResult 20,
				// MaxResults 10 reads IDList[20..29].
				if ((AppSetting.IndexCacheLevel > 1) || (IDList.Count > MaxResults))
				{
					for (int i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++)
					{
						ChannelData = ChannelCache.Load((int)IDList[i]);
						ReListID.Add(IDList[i]);
						if (ChannelData == null)
						{
							IDNotFound.Add(IDList[i]);
						}
					}
				}
				else
				{
					// Here GetIDList has already applied paging, so the list starts at
					// FirstResult. Example: FirstResult 20, MaxResults 10 gives at most 10 IDs,
					// and i from 20 to 29 reads IDList[0..9].
					for (int i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++)
					{
						ChannelData = ChannelCache.Load((int)IDList[i - FirstResult]);
						ReListID.Add(IDList[i - FirstResult]);
						if (ChannelData == null)
						{
							IDNotFound.Add(IDList[i - FirstResult]);
						}
					}
				}
				// All IDs missing from the cache are fetched in one criteria query made of OR'ed
				// ID equalities. Each returned record is then put into the cache so the loop below
				// finds it.
				if (IDNotFound.Count > 0)
				{
					ICriteria C = DataSession.CreateCriteria(typeof(pbChannel));
					Disjunction Disjunction = new Disjunction();
					for (int i = 0; i < IDNotFound.Count; i++)
					{
						Disjunction.Add(Expression.Eq("ID", IDNotFound[i]));
					}
					C.Add(Disjunction);
					IList ChannelNotFound = C.List();
					for (int i = 0; i < ChannelNotFound.Count; i++)
					{
						ChannelData = (pbChannel)ChannelNotFound[i];
						ChannelCache.Insert(ChannelData);
					}
				}
				// Rebuilds the list by ReListID through LoadData(int), so the result keeps the ID
				// list's order (by Order, then AddTime).
				L = new ArrayList();
				for (int i = 0; i < ReListID.Count; i++)
				{
					ChannelData = this.LoadData((int)ReListID[i]);
					L.Add(ChannelData);
				}
				DataSession.Close();
			}
			else
			{
				DataSession.Open();
				IQuery Q = this.QueryBuild(String.Empty, true, Visible, IsAggregated, FirstResult, MaxResults);
				L = Q.List();
				DataSession.Close();
			}
			return NhibernateTools.ConvertDataSet(L, typeof(pbChannel));
		}

		/// <summary>
		/// With the index cache on, the full unpaged ID list for a Visible/IsAggregated pair is
		/// stored under a key such as CacheName + "_pbChannel_IDList_Visible_1_IsAggregated_-1" for
		/// CacheTimeOut seconds, and the paging arguments are ignored. Otherwise a paged ID query
		/// runs on every call. The key format must stay in step with CleanIndexCache.
		/// </summary>
		private IList GetIDList(short Visible, short IsAggregated, int FirstResult, int MaxResults)
		{
			IList L;
			if (AppSetting.IndexCacheLevel > 1)
			{
				string IndexCacheKey = AppSetting.CacheName + "_pbChannel_IDList_" +
					"Visible_" + Visible +
					"_IsAggregated_" + IsAggregated;
				if (Cache<IList>.Get(IndexCacheKey) != null)
				{
					L = Cache<IList>.Get(IndexCacheKey);
				}
				else
				{
					DataSession.Open();
					IQuery Q = this.QueryBuild("SELECT pbChannel.ID", true, Visible, IsAggregated, -1, -1);
					L = Q.List();
					DataSession.Close();
					Cache<IList>.Insert(IndexCacheKey, L, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Normal);
				}
			}
			else
			{
				DataSession.Open();
				IQuery Q = this.QueryBuild("SELECT pbChannel.ID", true, Visible, IsAggregated, FirstResult, MaxResults);
				L = Q.List();
				DataSession.Close();
			}
			return L;
		}

		/// <summary>
		/// Builds the HQL for all listings. For Visible and IsAggregated, 1 filters on true, 2
		/// filters on false, and any other value adds no condition. Paging is applied only for
		/// values above -1, and an empty Select gives an entity query. Example: Visible 2,
		/// IsAggregated 0 gives "WHERE pbChannel.Visible = :Visible" with Visible bound to false.
		/// </summary>
		private IQuery QueryBuild(string Select, bool NeedOrder, short Visible, short IsAggregated, int FirstResult, int MaxResults)
		{
			HQL H = new HQL();
			H.Select = Select;
			H.From = "FROM " + typeof(pbChannel).ToString() + " as pbChannel";
			if (NeedOrder)
			{
				H.OrderExpressionSet("pbChannel.Order", true);
				H.OrderExpressionSet("pbChannel.AddTime", false);
			}
			if ((Visible == 1) || (Visible == 2))
			{
				H.WhereExpressionSet("pbChannel.Visible = :Visible", "AND");
			}
			if ((IsAggregated == 1) || (IsAggregated == 2))
			{
				H.WhereExpressionSet("pbChannel.IsAggregated = :IsAggregated", "AND");
			}
			// Parameters are bound under the same conditions that added their clauses, so every
			// named parameter in the HQL gets a value.
			IQuery Q = DataSession.CreateQuery(H.GetHQL());
			if (Visible == 1)
			{
				Q.SetBoolean("Visible", true);
			}
			else if (Visible == 2)
			{
				Q.SetBoolean("Visible", false);
			}
			if (IsAggregated == 1)
			{
				Q.SetBoolean("IsAggregated", true);
			}
			else if (IsAggregated == 2)
			{
				Q.SetBoolean("IsAggregated", false);
			}
			if (FirstResult > -1)
			{
				Q.SetFirstResult(FirstResult);
			}
			if (MaxResults > -1)
			{
				Q.SetMaxResults(MaxResults);
			}
			return Q;
		}
		
		/// <summary>
		/// 新增频道
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="DisplayName"></param>
		/// <param name="Description"></param>
		/// <param name="Visible"></param>
		/// <param name="IsAggregated"></param>
		/// <returns>返回新增的频道ID</returns>
		public int Add(string Name, string DisplayName, string Description, bool Visible, bool IsAggregated)
		{
			bool Error;

            // Each text field is filtered and range-checked by TextCheck.SafeFilter: Name 1–20
            // characters, DisplayName 2–255, Description 0–4000. A failure throws ParamsError
            // naming the field.
            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 20, "1111110", false, out Error);
            if (Error)
            {
                throw new ParamsError("Name", "名称", 1, 20, "1111110");
            }

            DisplayName = TextCheck.SafeFilter(DisplayName, string.Empty, 2, 255, "1111000", false, out Error);
            if (Error)
            {
                throw new ParamsError("DisplayName", "显示名称", 2, 255, "1111000");
            }

            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 4000, "1111000", false, out Error);
            if (Error)
            {
                throw new ParamsError("Description", "频道描述", 0, 4000, "1111000");
            }

			// Names are unique; the check goes through LoadData(Name), so a cached channel also
			// counts.
			if (this.LoadData(Name) != null)
			{
				throw new Other("频道名称已被使用,不允许重复使用!");
			}

			pbChannel ChannelData;
			int NewOrder = 0;
			DataSession.Open();
			// Sorting by Order descending and taking one row finds the highest Order. The new
			// channel gets that value plus 1 (highest 7 gives 8), or 1 when there are no channels.
			ICriteria C = DataSession.CreateCriteria(typeof(pbChannel));
			C.AddOrder(new Order("Order", false));
			C.SetMaxResults(1);
			IList L = C.List();
			DataSession.Close();
			if (L.Count > 0)
			{
				NewOrder = ((pbChannel)L[0]).Order;
			}
			try
			{
				ChannelData = new pbChannel();
				ChannelData.Order = NewOrder + 1;
				ChannelData.Name = Name;
				ChannelData.DisplayName = DisplayName;
				ChannelData.Description = Description;
				ChannelData.Visible = Visible;
				ChannelData.IsAggregated = IsAggregated;
				ChannelData.AddTime = DateTime.Now;
				ChannelData.UpdateTime = DateTime.Now;
			}
			catch (Exception E)
			{
				throw new CreateEntity(E);
			}
            // The protected Add saves and flushes, which gives the record its ID, and clears the
            // ID-list cache.
            return this.Add(ChannelData).ID;
        }

        /// <summary>
        /// 更新频道
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <param name="Name"></param>
        /// <param name="DisplayName"></param>
        /// <param name="Description"></param>
        /// <param name="Visible"></param>
        /// <param name="IsAggregated"></param>
        /// <param name="Order"></param>
        public void Update(int ChannelID, string Name, string DisplayName, string Description, bool Visible, bool IsAggregated, int Order)
        {
            bool Error;

            Name = TextCheck.SafeFilter(Name, string.Empty, 1, 20, "1111110", false, out Error);
            if (Error)
            {
                throw new ParamsError("Name", "名称", 1, 20, "1111110");
            }

            DisplayName = TextCheck.SafeFilter(DisplayName, string.Empty, 2, 255, "1111000", false, out Error);
            if (Error)
            {
                throw new ParamsError("DisplayName", "显示名称", 2, 255, "1111000");
            }

            Description = TextCheck.SafeFilter(Description, string.Empty, 0, 4000, "1111000", false, out Error);
            if (Error)
            {
                throw new ParamsError("Description", "频道描述", 0, 4000, "1111000");
            }

			// A channel already holding the new name is a conflict unless it is the channel being
			// updated; in that case the same object is reused instead of being loaded again by ID.
			pbChannel ChannelData = this.LoadData(Name);
            if ((ChannelData != null) && (ChannelData.ID != ChannelID))
            {
                throw new Other("频道名称已被使用,不允许重复使用!");
            }

			if (ChannelData == null)
			{
				ChannelData = this.LoadData(ChannelID);
			}
			if (ChannelData == null)
			{
				throw new DataIsNull("准备更新的频道");
			}
			// The old name is kept before the change so ChannelCache.Update can re-key the entry
			// it holds under that name.
			string OldChannelName = ChannelData.Name;
			this.CleanIndexCache(ChannelData);
			try
			{
				ChannelData.Name = Name;
				ChannelData.DisplayName = DisplayName;
				ChannelData.Description = Description;
				ChannelData.Visible = Visible;
				ChannelData.IsAggregated = IsAggregated;
				// An Order below 0 keeps the channel's current position.
				if (Order > -1)
				{
					ChannelData.Order = Order;
				}
				ChannelData.UpdateTime = DateTime.Now;
			}
			catch (Exception E)
			{
				throw new UpdateEntity(E);
			}
			this.Update(OldChannelName, ChannelData);
		}

		/// <summary>
		/// 删除频道
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <param name="MoveToChannelID"></param>
		public void Delete(int ChannelID, int MoveToChannelID)
		{
			// Both the channel to delete and the target channel must exist, or DataIsNull is
			// thrown.
			pbChannel ChannelData = this.LoadData(ChannelID);
			pbChannel MoveToUsergroup = this.LoadData(MoveToChannelID);
			if (ChannelData == null)
			{
				throw new DataIsNull("准备删除的频道");
			}
			if (MoveToUsergroup == null)
			{
				throw new DataIsNull("目标频道");
			}

			DataSession.Open();
			try
			{
                // Loads the Braletro.Blog assembly by reflection and reads the static __ChannelID
                // field of bgBlog, which names the channel property. Through Nht it finds the
                // table and column, then runs an SQL UPDATE that moves rows from ChannelID to
                // MoveToChannelID. Hibernate errors close the session and throw UpdateData. Any
                // other exception, such as the assembly not loading, is ignored, and deletion goes
                // on.
                System.Reflection.AssemblyName AssemblyName = new System.Reflection.AssemblyName("Braletro.Blog");
                System.Reflection.Assembly Assembly = System.Reflection.Assembly.Load(AssemblyName);
                object ChannelIDPropertyName = null;
                ChannelIDPropertyName = Assembly.GetType("Braletro.Blog.Entity.bgBlog").GetField("__ChannelID").GetValue(ChannelIDPropertyName);
                if (ChannelIDPropertyName != null)
                {
                    string TableName = Nht.GetTableName(Assembly.GetType("Braletro.Blog.Entity.bgBlog"));
                    string ColumnName = Nht.GetColumnName(Assembly.GetType("Braletro.Blog.Entity.bgBlog"), ChannelIDPropertyName.ToString());
                    IQuery Q = DataSession.CreateSQLQuery("UPDATE " + TableName + " SET " + ColumnName + " = :MoveToChannelID WHERE " + ColumnName + " = :ChannelID", "bgBlog", Assembly.GetType("Braletro.Blog.Entity.bgBlog"));
                    Q.SetInt32("ChannelID", ChannelID);
                    Q.SetInt32("MoveToChannelID", MoveToChannelID);
                    Q.UniqueResult();
                }
            }
			catch (HibernateException E)
			{
				DataSession.Close();
				throw new UpdateData(E);
			}
			catch
			{
			}

            try
            {
                // The same reassignment for bgArticle in the Braletro.Article assembly, with the
                // same error handling.
                System.Reflection.AssemblyName AssemblyName = new System.Reflection.AssemblyName("Braletro.Article");
                System.Reflection.Assembly Assembly = System.Reflection.Assembly.Load(AssemblyName);
                object ChannelIDPropertyName = null;
                ChannelIDPropertyName = Assembly.GetType("Braletro.Article.Entity.bgArticle").GetField("__ChannelID").GetValue(ChannelIDPropertyName);
                if (ChannelIDPropertyName != null)
                {
                    string TableName = Nht.GetTableName(Assembly.GetType("Braletro.Article.Entity.bgArticle"));
                    string ColumnName = Nht.GetColumnName(Assembly.GetType("Braletro.Article.Entity.bgArticle"), ChannelIDPropertyName.ToString());
                    IQuery Q = DataSession.CreateSQLQuery("UPDATE " + TableName + " SET " + ColumnName + " = :MoveToChannelID WHERE " + ColumnName + " = :ChannelID", "bgArticle", Assembly.GetType("Braletro.Article.Entity.bgArticle"));
                    Q.SetInt32("ChannelID", ChannelID);
                    Q.SetInt32("MoveToChannelID", MoveToChannelID);
                    Q.UniqueResult();
                    Q = null;
                }
            }
			catch (HibernateException E)
			{
				DataSession.Close();
				throw new UpdateData(E);
			}
			catch
			{
            }
			// Closed only after both reassignments; the protected Delete opens its own session.
			DataSession.Close();

			this.Delete(ChannelData);
		}

		/// <summary>
		/// 新增频道
		/// </summary>
		/// <param name="ChannelData"></param>
		/// <returns></returns>
		protected pbChannel Add(pbChannel ChannelData)
		{
			// Flushing inside the try makes insert failures surface here as InsertData. The
			// session closes in finally, and the index cache is cleared only after a successful
			// save.
			try
			{
				DataSession.Open();
				DataSession.Save(ChannelData);
				DataSession.Flush();
			}
			catch (Exception E)
			{
				throw new InsertData(E);
			}
			finally
			{
				DataSession.Close();
			}
			this.CleanIndexCache(ChannelData);
			return ChannelData;
		}

		/// <summary>
		/// 更新频道
		/// </summary>
		/// <param name="OldChannelName"></param>
		/// <param name="ChannelData"></param>
		protected void Update(string OldChannelName, pbChannel ChannelData)
		{
			// After a successful update, ChannelCache re-keys the entry from the old name and the
			// ID-list cache is cleared; a failure throws UpdateData before either step.
			try
			{
				DataSession.Open();
				DataSession.Update(ChannelData);
				DataSession.Flush();
			}
			catch (Exception E)
			{
				throw new UpdateData(E);
			}
			finally
			{
				DataSession.Close();
			}
			ChannelCache.Update(OldChannelName, ChannelData);
			this.CleanIndexCache(ChannelData);
		}

		/// <summary>
		/// 删除频道
		/// </summary>
		/// <param name="ChannelData"></param>
		protected void Delete(pbChannel ChannelData)
		{
			try
			{
				DataSession.Open();
				DataSession.Delete(ChannelData);
				DataSession.Flush();
			}
			catch (Exception E)
			{
				throw new DeleteData(E);
			}
			finally
			{
				DataSession.Close();
			}
			// The cache entries for the channel are removed by both name and ID.
			ChannelCache.Delete(ChannelData.Name, ChannelData.ID);
			Cache<object>.Clear();
		}

		/// <summary>
		/// 清理频道数据对应的数据的索引缓冲
		/// </summary>
		/// <param name="ChannelData"></param>
		public void CleanIndexCache(pbChannel ChannelData)
		{
			// Clears all 9 ID-list keys for the filter values -1, 1 and 2, built in the same
			// format as in GetIDList.
			string[] Visibles = new string[] { "-1", "1", "2" };
			string[] IsAggregateds = new string[] { "-1", "1", "2" };
			string CacheName;
			for (int i = 0; i < Visibles.Length; i++)
			{
				for (int j = 0; j < IsAggregateds.Length; j++)
				{
					CacheName = new StringBuilder().Append(AppSetting.CacheName).Append("_pbChannel_IDList_Visible_").Append(Visibles[i]).Append("_IsAggregated_").Append(IsAggregateds[j]).ToString();
					Cache<IList>.Delete(CacheName);
				}
			}
		}

	}
}
