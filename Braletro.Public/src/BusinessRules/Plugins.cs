/*
 * Stores plugins through NHibernate and keeps two cache layers: single entities in
 * Cache.pbPlugins, and ordered plugin ID lists for each filter combination in the generic list
 * cache. Reads go through GetIDList and LoadData, which fill these caches on a miss. Add, Update
 * and Delete write through DataSession and then call CleanIndexCache so that ID lists that no
 * longer match are dropped. QueryBuild turns the three short filters into HQL, where -1 means no
 * filter, 1 means true and 0 means false. Each operation opens and closes DataSession around its
 * own work.
 */
using System;
using System.Collections;
using System.Data;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Public.Entity;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Criterion;

namespace Braletro.Public.BusinessRules
{
	public class Plugins : BaseClass
	{
		/// <summary>
		/// 插件状态(LoadDataSet的Enable参数)
		/// </summary>
		public enum EnumPluginsStatus : short
		{
			启用其前台模块 = 1
		}

		/// <summary>
		/// IDs below 1 return null without touching the database. Otherwise the entity cache is
		/// tried first, and only on a miss is the entity loaded from the session and cached. A
		/// loaded entity whose ID differs from the requested one is returned as null and is not
		/// cached.
		/// </summary>
		public pbPlugins LoadData(int PluginsID)
		{
			pbPlugins Entity;

			if (PluginsID < 1)
			{
				return null;
			}
			Entity = Cache.pbPlugins.Load(PluginsID);
			if (Entity != null)
			{
				return Entity;
			}
			DataSession.Open();
			try
			{
				object dbEntity = DataSession.Load(typeof(pbPlugins), PluginsID);
				Entity = dbEntity as pbPlugins;
			}
			finally
			{
				DataSession.Close();
			}
			if (Entity.ID != PluginsID)
			{
				return null;
			}
			Cache.pbPlugins.Insert(Entity);
			return Entity;
		}

		/// <summary>
		/// With the index cache on, the count is the length of the cached full ID list for this
		/// filter combination, so no COUNT query runs; otherwise a COUNT(*) query is built without
		/// ordering or paging.
		/// </summary>
		public int RecordCount(short Enable, short UseMenuLink, short UseAdminLink)
		{
			if (AppSetting.IndexCacheLevel > 0)
			{
				IList IDList = GetIDList(Enable, UseMenuLink, UseAdminLink, -1, -1);
				return IDList.Count;
			}
			else
			{
				DataSession.Open();
				IQuery Query = QueryBuild("SELECT COUNT(*)", false, Enable, UseMenuLink, UseAdminLink, -1, -1);
				IEnumerator Enumerator = Query.Enumerable().GetEnumerator();
				Enumerator.MoveNext();
				// The count query yields a single scalar, which is read by stepping the enumerator
				// once.
				int rc = (int)Enumerator.Current;
				DataSession.Close();
				return rc;
			}
		}

		public DataSet LoadDataSet(short Enable, short UseMenuLink, short UseAdminLink, int FirstResult, int MaxResults)
		{
			IList DataList, IDList;
			pbPlugins Item;
			ArrayList RealIDList, MissIDList;
			int i;

			// Above cache level 1 the page is assembled from IDs. Each ID is checked in the entity
			// cache, misses are fetched in one query and cached, and every row is then read back
			// through LoadData in the ID list's order.
			if (AppSetting.CacheLevel > 1)
			{
				DataSession.Open();
				IDList = GetIDList(
									Enable, UseMenuLink, UseAdminLink, FirstResult, MaxResults);
				RealIDList = new ArrayList();
				MissIDList = new ArrayList();
				// Negative paging arguments mean no paging, so they become 0 and int.MaxValue for
				// the loops below.
				if (FirstResult < 0)
				{
					FirstResult = 0;
				}
				if (MaxResults < 0)
				{
					MaxResults = int.MaxValue;
				}
				// With the index cache on, the list is the full list and is indexed from
				// FirstResult; for example, 50 IDs with FirstResult 20 and MaxResults 10 read
				// positions 20 to 29.
				if (AppSetting.IndexCacheLevel > 0)
				{
					for (i = FirstResult; i < IDList.Count && i < FirstResult + MaxResults; i++)
					{
						Item = Cache.pbPlugins.Load((int)IDList[i]);
						RealIDList.Add(IDList[i]);
						if (Item == null)
						{
							MissIDList.Add(IDList[i]);
						}
					}
				}
				else
				{
					// Otherwise the list is treated as one page, so loop position i maps to list
					// index i - FirstResult; for example, 8 IDs with FirstResult 20 read indexes 0
					// to 7.
					for (i = FirstResult; i < FirstResult + IDList.Count && i < FirstResult + MaxResults; i++)
					{
						Item = Cache.pbPlugins.Load((int)IDList[i - FirstResult]);
						RealIDList.Add(IDList[i - FirstResult]);
						if (Item == null)
						{
							MissIDList.Add(IDList[i - FirstResult]);
						}
						
					}
				}
				if (MissIDList.Count > 0)
				{
					// The missed IDs are OR-ed into one criteria, so a single query fills the
					// entity cache for all of them.
					ICriteria criteria = DataSession.CreateCriteria(typeof(pbPlugins));
					Disjunction dis = new Disjunction();
					for (i = 0; i < MissIDList.Count; i++)
					{
						dis.Add(Expression.Eq(
							"ID", MissIDList[i]));
					}
					criteria.Add(dis);
					IList InDB = criteria.List();
					for (i = 0; i < InDB.Count; i++)
					{
						Item = (pbPlugins)InDB[i];
						Cache.pbPlugins.Insert(Item);
						
					}
				}
				DataList = new ArrayList();
				// LoadData now finds each entity in the cache, or loads it on its own if the cache
				// did not keep it.
				for(i=0; i < RealIDList.Count; i++)
				{
					Item = LoadData((int)RealIDList[i]);
					DataList.Add(Item);
				}
				DataSession.Close();
				
			}
			else
			{
				// At cache level 1 or below, entities are read directly with a paged, ordered HQL
				// query.
				DataSession.Open();
				IQuery dataQuery = QueryBuild(
					string.Empty, true, Enable, UseMenuLink, UseAdminLink, FirstResult, MaxResults);

				DataList = dataQuery.List();
				DataSession.Close();
			}
			// Both paths end by converting the entity list into a DataSet with pbPlugins columns.
			return NhibernateTools.ConvertDataSet(DataList, typeof(pbPlugins));
		}

		/// <summary>
		/// 按系统类型读取插件列表。插件表不记系统类型(插件都在博客系统目录下),故系统类型不再筛选。
		/// </summary>
		public DataSet LoadDataSet(string SysType, short Enable, short UseMenuLink, short UseAdminLink, int FirstResult, int MaxResults)
		{
			return LoadDataSet(Enable, UseMenuLink, UseAdminLink, FirstResult, MaxResults);
		}

		/// <summary>
		/// With the index cache on, the full ordered ID list for the Enable, UseMenuLink and
		/// UseAdminLink combination is cached under a key built from those three values, and paging
		/// is ignored. With it off, the query applies paging itself. The key layout must match the
		/// one CleanIndexCache rebuilds.
		/// </summary>
		private IList GetIDList(
			short Enable, short UseMenuLink, short UseAdminLink, int FirstResult, int MaxResults)
		{
			IList IDList;
			string key;

			if (AppSetting.IndexCacheLevel > 0)
			{
				key = AppSetting.CacheName + 
						"_pbPlugins_IDList_Enable_" + Enable +
						"_UseMenuLink_" + UseMenuLink +
						"_UseAdminLink_" + UseAdminLink;
				if (Cache<IList>.Get(key) != null)
				{
					IDList = Cache<IList>.Get(key);
				}
				else
				{
					DataSession.Open();
					IQuery Query = QueryBuild(
						"SELECT pbPlugins.ID", true, Enable, UseMenuLink, UseAdminLink, -1, -1);

					IDList = Query.List();
					DataSession.Close();
					Cache<IList>.Insert(key,
										IDList,
										System.TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
										CacheItemPriority.Default);
				}
			}
			else
			{
				DataSession.Open();
				IQuery Query = QueryBuild(
					"SELECT pbPlugins.ID", true, Enable, UseMenuLink, UseAdminLink, FirstResult, MaxResults);

				IDList = Query.List();
				DataSession.Close();
			}
			return IDList;
		}

		/// <summary>
		/// Builds an HQL query from an optional select clause, ordering by Order and then AddTime
		/// when NeedOrder is set. Each filter of 0 or above adds an AND condition, and its named
		/// parameter is bound as false for 0 and true for 1.
		/// </summary>
		private IQuery QueryBuild(string Select, bool NeedOrder, short Enable, short UseMenuLink, short UseAdminLink, int FirstResult, int MaxResults)
		{
			HQL hql = new HQL();
			hql.Select = Select;
			hql.From = "FROM Braletro.Public.Entity.pbPlugins as pbPlugins";
			if (NeedOrder)
			{
				hql.OrderExpressionSet("pbPlugins.Order", true);
				hql.OrderExpressionSet("pbPlugins.AddTime", false);
			}
			if (Enable > -1)
			{
				hql.WhereExpressionSet("Enable = :Enable", "AND");
			}
			if (UseMenuLink > -1)
			{
				hql.WhereExpressionSet("UseMenuLink = :UseMenuLink", "AND");
			}
			if (UseAdminLink > -1)
			{
				hql.WhereExpressionSet("UseAdminLink = :UseAdminLink", "AND");
			}
			IQuery Query = DataSession.CreateQuery(hql.GetHQL());
			if (Enable == 1)
			{
				Query.SetBoolean("Enable", true);
			}
			else if (Enable == 0)
			{
				Query.SetBoolean("Enable", false);
			}
			if (UseMenuLink == 1)
			{
				Query.SetBoolean("UseMenuLink", true);
			}
			else if (UseMenuLink == 0)
			{
				Query.SetBoolean("UseMenuLink", false);
			}
			if (UseAdminLink == 1)
			{
				Query.SetBoolean("UseAdminLink", true);
			}
			else if (UseAdminLink == 0)
			{
				Query.SetBoolean("UseAdminLink", false);
			}
			// Paging is applied only for non-negative values, so -1 returns every row.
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

		/// <summary>
		/// Each text passes through TextCheck.SafeFilter before use, and a failed check throws
		/// ParamsError with the same bounds: Name 1 to 60 characters, Path 1 to 255 and Description
		/// 0 to 255.
		/// </summary>
		public int Add(string Name, string Path, string Description, bool Enable, bool UseMenuLink, bool UseAdminLink)
		{
			bool Reject;
			int OrderNum;
			pbPlugins Data;

			Name = TextCheck.SafeFilter(Name, string.Empty, 1, 60, "1111110", false, out Reject);
			if (Reject)
			{
				throw new ParamsError("Name", "插件名称", 1, 60, "1111110");
			}
			Path = TextCheck.SafeFilter(Path, string.Empty, 1, 255, "1111110", false, out Reject);
			if (Reject)
			{
				throw new ParamsError("Path", "插件路径", 1, 255, "1111110");
			}
			Description = TextCheck.SafeFilter(Description, string.Empty, 0, 255, "1111000", false, out Reject);
			if (Reject)
			{
				throw new ParamsError("Description", "描述", 0, 255, "1111000");
			}
			OrderNum = 0;
			// The plugin with the highest Order is found by sorting on Order descending and taking
			// one row. The new plugin gets that value plus one, or 1 when no plugins exist.
			DataSession.Open();
			ICriteria criteria = DataSession.CreateCriteria(typeof(pbPlugins));
			criteria.AddOrder(new Order("Order", false));
			criteria.SetMaxResults(1);
			IList List = criteria.List();
			if (List.Count > 0)
			{
				OrderNum = ((pbPlugins)List[0]).Order;
			}
			try
			{
				Data = new pbPlugins();
				Data.Name = Name;
				Data.Path = Path;
				Data.Description = Description;
				Data.Enable = Enable;
				Data.UseMenuLink = UseMenuLink;
				Data.UseAdminLink = UseAdminLink;
				Data.Order = OrderNum + 1;
				Data.AddTime = System.DateTime.Now;
				Data.UpdateTime = System.DateTime.Now;
			}
			catch (System.Exception e)
			{
				throw new CreateEntity(e);
			}
			// Saving goes to the entity overload, which also clears the index cache, and the
			// generated ID is returned.
			return this.Add(Data).ID;
		}

		/// <summary>
		/// Saves and flushes inside the session, wraps any failure in InsertData, and closes the
		/// session in every case. Nothing is put in the entity cache here, so the first LoadData of
		/// the new ID fills it.
		/// </summary>
		public pbPlugins Add(pbPlugins PluginsData)
		{
			try
			{
				DataSession.Open();
				DataSession.Save(PluginsData);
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
			//更新索引缓冲
			CleanIndexCache(PluginsData);
			return PluginsData;
		}

		/// <summary>
		/// The database update comes first. The cached entity is refreshed and the ID lists are
		/// cleared only after it succeeds, because a failure throws UpdateData before reaching
		/// them.
		/// </summary>
		public void Update(pbPlugins PluginsData)
		{
			try
			{
				DataSession.Open();
				DataSession.Update(PluginsData);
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
			Cache.pbPlugins.Update(PluginsData);
			//更新索引缓冲
			// The flags' old values are not known here, so the keys of every value are cleared.
			string[] AllValues = { "-1", "0", "1" };
			CleanIndexCache(AllValues, AllValues, AllValues);
		}

		/// <summary>
		/// After the delete is flushed, the entity cache entry is removed by ID and the ID lists
		/// are cleared; a failure throws DeleteData first.
		/// </summary>
		public void Delete(pbPlugins PluginsData)
		{
			try
			{
				DataSession.Open();
				DataSession.Delete(PluginsData);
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
			Cache.pbPlugins.Delete(PluginsData.ID);
			//更新索引缓冲
			CleanIndexCache(PluginsData);
		}

		/// <summary>
		/// Removes every cached ID list that can contain this plugin. For each filter it takes the
		/// unfiltered key (-1) and the key matching the plugin's own value, giving 2×2×2 = 8 keys.
		/// For example, a plugin with Enable true, UseMenuLink false and UseAdminLink true clears
		/// keys with Enable -1 or 1, UseMenuLink -1 or 0, and UseAdminLink -1 or 1.
		/// </summary>
		public void CleanIndexCache(pbPlugins PluginsData)
		{
			string[] EnableList = {
									"-1",
									PluginsData.Enable ? "1" : "0"
									};
			string[] UseMenuLinkList = {
									"-1",
									PluginsData.UseMenuLink ? "1" : "0"
									};
			string[] UseAdminLinkList = {
									"-1",
									PluginsData.UseAdminLink ? "1" : "0"
									};
			CleanIndexCache(EnableList, UseMenuLinkList, UseAdminLinkList);
		}

		private void CleanIndexCache(string[] EnableList, string[] UseMenuLinkList, string[] UseAdminLinkList)
		{
			for (int i = 0; i < EnableList.Length; i++)
			{
				for (int j = 0; j < UseMenuLinkList.Length; j++)
				{
					for (int k = 0; k < UseAdminLinkList.Length; k++)
					{
						// The key is built with the same wording and order as in GetIDList, so the
						// deletions hit those entries.
						string key = new System.Text.StringBuilder().Append(AppSetting.CacheName).Append("_pbPlugins_IDList_")
								.Append("Enable_").Append(EnableList[i])
								.Append("_UseMenuLink_").Append(UseMenuLinkList[j])
								.Append("_UseAdminLink_").Append(UseAdminLinkList[k])
								.ToString();
						Cache<IList>.Delete(key);
					}
				}
			}
		}
	}
}
