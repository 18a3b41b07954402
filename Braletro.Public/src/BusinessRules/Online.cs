/*
 * Tracks visitors currently on the site in one DataTable kept in the ASP.NET cache, with one row
 * per session. InitializeOnline creates the table on first use, and every other method reaches it
 * through LoadDataTable, so the table exists before any read or write. SetOnline adds a row for a
 * member or a guest, or only refreshes the location of a session that already has a row.
 * SetOnlineLocation, the hidden-state methods and Clean change or remove rows in place, and each
 * calls AcceptChanges so no changes stay pending.
 */
using System;
using System.Data;
using System.Web;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Caltenix.DataType;

namespace Braletro.Public.BusinessRules
{
	public class Online : BaseClass
	{
		/// <summary>
		/// Prefixing the cache key with the domain ID gives each domain its own table.
		/// </summary>
		private string OnlineTableName = AppSetting.DomainID + "_OnlineTable";

		/// <summary>
		/// When CleanOnline is true the existing table is dropped first, so a new empty table
		/// replaces it; otherwise an existing table is kept. The table is cached for 365 days.
		/// </summary>
		public void InitializeOnline(bool CleanOnline)
		{
			if (CleanOnline && HttpContext.Current.Cache[OnlineTableName] != null)
			{
				HttpContext.Current.Cache.Remove(OnlineTableName);
			}
			if (HttpContext.Current.Cache[OnlineTableName] == null)
			{
				DataTable dt = new DataTable();
				dt.Columns.Add("ID").DataType = System.Type.GetType("System.Int32");
				dt.Columns["ID"].Unique = true;
				// ID numbers rows itself from 1 upward and is the primary key, while sessions are
				// looked up by SessionID.
				dt.Columns["ID"].AutoIncrement = true;
				dt.Columns["ID"].AutoIncrementSeed = 1;
				dt.Columns["ID"].AutoIncrementStep = 1;
				dt.Columns.Add("SessionID").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("MemberID").DataType = System.Type.GetType("System.Int32");
				dt.Columns.Add("LoginName").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("DisplayName").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("IsHidden").DataType = System.Type.GetType("System.Boolean");
				dt.Columns.Add("OnlineIcon").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("LocationText").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("LocationUrl").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("LoginIP").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("LoginTime").DataType = System.Type.GetType("System.DateTime");
				dt.Columns.Add("ActiveTime").DataType = System.Type.GetType("System.DateTime");
				dt.Columns.Add("Os").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("Broswer").DataType = System.Type.GetType("System.String");
				dt.Columns.Add("IsGuest").DataType = System.Type.GetType("System.Boolean");
				dt.PrimaryKey = new DataColumn[] {dt.Columns["ID"]};

				Cache<DataTable>.Insert(
					OnlineTableName,
					dt,
					System.TimeSpan.FromDays(365),
					CacheItemPriority.Default);
			}
		}

		public DataTable LoadDataTable()
		{
			InitializeOnline(false);
			return Cache<DataTable>.Get(OnlineTableName);
		}

		/// <summary>
		/// Returns the first current row whose SessionID matches, or null when none matches or the
		/// filter throws; the ID is placed in the filter text inside single quotes.
		/// </summary>
		public DataRow LoadData(string SessionID)
		{
			DataTable dt = LoadDataTable();
			DataRow[] dr = null;
			try
			{
				dr = dt.Select(
					"SessionID = '" + SessionID + "'",
					string.Empty,
					System.Data.DataViewRowState.CurrentRows);
			}
			catch { }
			if (dr != null && dr.Length > 0)
			{
				return dr[0];
			}
			return null;
		}

		/// <summary>
		/// GetType 2 counts members, 3 counts guests, and 1 or any other value counts all rows; any
		/// failure returns 0.
		/// </summary>
		public int RecordCount(short GetType)
		{
			DataTable dt = LoadDataTable();
			try
			{
				switch (GetType)
				{
					case 1:
						return dt.Rows.Count;
					case 2:
						return dt.Select(
							"IsGuest=false",
							string.Empty,
							System.Data.DataViewRowState.CurrentRows).Length;
					case 3:
						return dt.Select(
							"IsGuest=true",
							string.Empty,
							System.Data.DataViewRowState.CurrentRows).Length;
					default:
						return dt.Rows.Count;
				}
				
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// The guest overload passes no member and sets IsHidden to false.
		/// </summary>
		public void SetOnline(
			string SessionID,
			bool ForceSet,
			string LocationText,
			string LocationUrl,
			string ClientIP,
			string ClientOS,
			string ClientBrowser)
		{
			this.SetOnline(
				SessionID, 
				ForceSet, 
				false, 
				LocationText, 
				LocationUrl, 
				ClientIP, 
				ClientOS, 
				ClientBrowser, 
				(pbMember)null);
		}

		/// <summary>
		/// The member is loaded by ID before the table is touched, and DataIsNull is thrown when no
		/// member exists.
		/// </summary>
		public void SetOnline(
			string SessionID,
			bool ForceSet,
			bool IsHidden,
			string LocationText,
			string LocationUrl,
			string ClientIP,
			string ClientOS,
			string ClientBrowser,
			int MemberID)
		{
			Entity.pbMember member = new Member().LoadData(MemberID);
			if (member == null)
			{
				throw new DataIsNull("会员");
			}
			SetOnline(
				SessionID,
				ForceSet,
				IsHidden,
				LocationText,
				LocationUrl,
				ClientIP,
				ClientOS,
				ClientBrowser,
				member);
		}

		public void SetOnline(
			string SessionID,
			bool ForceSet,
			bool IsHidden,
			string LocationText,
			string LocationUrl,
			string ClientIP,
			string ClientOS,
			string ClientBrowser,
			pbMember MemberData)
		{
			DataTable dt = LoadDataTable();
			lock (dt)
			{
			try
			{
				// A session that already has a row is either replaced when ForceSet is true, or
				// only has its location and activity time refreshed, in which case no row is
				// added. Errors during the lookup are swallowed and a new row is added.
				if (dt.Select(
					"SessionID = '" + SessionID + "'",
					string.Empty,
					System.Data.DataViewRowState.CurrentRows).Length > 0)
				{
					if (ForceSet)
					{
						DataRow oldRow = dt.Select(
							"SessionID = '" + SessionID + "'",
							string.Empty,
							System.Data.DataViewRowState.CurrentRows)[0];
						oldRow.Delete();
						oldRow.AcceptChanges();
					}
					else
					{
						SetOnlineLocation(SessionID, LocationText, LocationUrl);
						return;
					}
				}
			}
			catch { }
			DataRow dr = dt.NewRow();
			dr["SessionID"] = SessionID;
			if (MemberData != null)
			{
				int MaxLoginCount = -1;
				try
				{
					if ((MaxLoginCount > -1 && dt.Select(
							"MemberID = " + MemberData.ID,
							string.Empty,
							System.Data.DataViewRowState.CurrentRows).Length >= MaxLoginCount))
					{
						throw new Braletro.Common.Exception.Other("会员的同时登录超过了限制!");
					}
				}
				catch { }
				// If the member's group cannot be loaded, DataIsNull is thrown and no row is
				// added.
				Entity.pbMemberGroup UserGroupData =
					new MemberGroup().LoadData(MemberData.MemberGroupID);
				if (UserGroupData == null)
				{
					throw new DataIsNull("会员所属组!");
				}
				dr["MemberID"] = MemberData.ID;
				dr["LoginName"] = MemberData.LoginName;
				dr["DisplayName"] = MemberData.DisplayName;
				dr["OnlineIcon"] = UserGroupData.OnlineIcon;
				dr["IsGuest"] = false;
			}
			else
			{
				// A guest's icon is taken only from a positive GuestUserGroupID setting whose
				// group exists. The login and display names come from settings, and MemberID is 0.
				int guestGroupID = Caltenix.DataType.Convert.ToInt32(
					Config.Get("GuestUserGroupID"), 1, int.MaxValue, 0);
				if (guestGroupID > 0)
				{
					Entity.pbMemberGroup UserGroupData =
						new MemberGroup().LoadData(guestGroupID);
					if (UserGroupData != null)
					{
						dr["OnlineIcon"] = UserGroupData.OnlineIcon;
					}
				}
				dr["MemberID"] = 0;
				dr["LoginName"] = Config.Get("GuestLoginName");
				dr["DisplayName"] = Config.Get("GuestDisplayName");
				dr["IsGuest"] = true;
			}
			dr["IsHidden"] = IsHidden;
			dr["LocationText"] = LocationText;
			dr["LocationUrl"] = LocationUrl;
			dr["LoginIP"] = ClientIP;
			dr["LoginTime"] = System.DateTime.Now;
			dr["ActiveTime"] = System.DateTime.Now;
			dr["Os"] = ClientOS;
			dr["Broswer"] = ClientBrowser;
			// LoginTime and ActiveTime start equal, and AcceptChanges marks the new row as
			// unchanged.
			dt.Rows.Add(dr);
			dr.AcceptChanges();
			}
		}

		/// <summary>
		/// Returns false when the session has no row. Otherwise it sets the new location and resets
		/// ActiveTime, which keeps the row from being removed by Clean.
		/// </summary>
		public bool SetOnlineLocation(
			string SessionID,
			string LocationText,
			string LocationUrl)
		{
			DataTable dt = LoadDataTable();
			lock (dt)
			{
			DataRow dr = LoadData(SessionID);
			if (dr == null)
			{
				return false;
			}
			dr["LocationText"] = LocationText;
			dr["LocationUrl"] = LocationUrl;
			dr["ActiveTime"] = System.DateTime.Now;
			dr.AcceptChanges();
			return true;
			}
		}

		/// <summary>
		/// Throws DataIsNull rather than returning a default when the session has no row.
		/// </summary>
		public bool GetHiddenState(string SessionID)
		{
			DataRow dr = LoadData(SessionID);
			if (dr == null)
			{
				throw new DataIsNull("在线数据");
			}
			return (bool)dr["IsHidden"];
		}

		public bool SetHiddenState(string SessionID, bool Hidden)
		{
			DataRow dr = LoadData(SessionID);
			if (dr == null)
			{
				throw new DataIsNull("在线数据");
			}
			dr["IsHidden"] = Hidden;
			dr.AcceptChanges();
			return true;
		}

		/// <summary>
		/// Removes rows idle longer than the OnlineTimeOut setting in seconds; a timeout of 0 skips
		/// cleaning. For example, with 1200 at 12:30:00, every row last active before 12:10:00 is
		/// deleted.
		/// </summary>
		public void Clean()
		{
			int TimeOut = Caltenix.DataType.Convert.ToInt32(
				Config.Get("OnlineTimeOut"), 0, int.MaxValue, 1200);
			if (TimeOut > 0)
			{
				DataTable dt = LoadDataTable();
				DateTime ActiveTime = System.DateTime.Now.AddSeconds(0 - TimeOut);
				// The table is locked while rows are selected, deleted and the deletions accepted,
				// so two Clean calls do not interleave; failures inside are swallowed.
				lock (dt)
				{
					try
					{
						// The cutoff time is written into the filter as a quoted date string.
						DataRow[] dr = dt.Select(
													"ActiveTime < '" + ActiveTime + "'",
													string.Empty,
													System.Data.DataViewRowState.CurrentRows);
						for (int i = 0; i < dr.Length; i++)
						{
							dr[i].Delete();
						}
						dt.AcceptChanges();
					}
					catch { }
				}
			}
		}
	}
}
