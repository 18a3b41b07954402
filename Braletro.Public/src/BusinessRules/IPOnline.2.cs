/*
 * Tracks recent visits by IP, module and object ID in one DataTable kept in the application cache,
 * so repeat views within a configured span can be told from new ones. LoadDataTable builds the
 * table on first use through InitializeOnline and returns the cached instance, which LoadData,
 * Check and Clean all share and lock on. Check finds or adds a row and refreshes its time. Clean
 * deletes the rows older than the span.
 */
using System;
using System.Web;
using System.Data;

using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// IPOnlineIP在线时间业务逻辑
	/// </summary>
	public class IPOnline : BaseClass
	{
		// Online表名，数据保存为了满足已经登录的多地点问题，暂时用IP作为条件，缺点是共用IP后，不容易只踢出单个用户的情况了
		private string OnlineTableName = AppSetting.DomainID + "_IPOnlineTable";

		///<summary>
		///初始化在线信息
		///</summary>
		public void InitializeOnline(bool CleanOnline)
		{
			//清空
			if(CleanOnline && HttpContext.Current.Cache[OnlineTableName] != null)
			{
				// Dropping the cached table makes the check below build a fresh, empty one.
				HttpContext.Current.Cache.Remove(OnlineTableName);
			}

			if(HttpContext.Current.Cache[OnlineTableName] == null)
			{
				//使用系统缓存存储在线用户
				DataTable OnlineTable = new DataTable();
				OnlineTable.Columns.Add("ID").DataType = System.Type.GetType("System.Int32");
				// ID numbers rows 1, 2, 3… and is the primary key, so rows never need to supply
				// it.
				OnlineTable.Columns["ID"].Unique = true; //设置唯一    
				OnlineTable.Columns["ID"].AutoIncrement = true; //设置自动增加   
				OnlineTable.Columns["ID"].AutoIncrementSeed = 1; //自动增加起始值
				OnlineTable.Columns["ID"].AutoIncrementStep = 1; //自动增加步长
				OnlineTable.Columns.Add("IP").DataType = System.Type.GetType("System.String");
				OnlineTable.Columns.Add("Module").DataType = System.Type.GetType("System.String");
				OnlineTable.Columns.Add("ObjectID").DataType = System.Type.GetType("System.Int32");
				OnlineTable.Columns.Add("ActiveTime").DataType = System.Type.GetType("System.DateTime");
				OnlineTable.PrimaryKey = new DataColumn[] {OnlineTable.Columns["ID"]};

				Cache<DataTable>.Insert(OnlineTableName, OnlineTable, TimeSpan.FromDays(365), CacheItemPriority.Default);
			}
		}

		///<summary>
		///读取在线信息表
		///</summary>
		public DataTable LoadDataTable()
		{
			//初始化
			InitializeOnline(false);

			//返回
			return Cache<DataTable>.Get(OnlineTableName);
		}

		///<summary>
		///加载单条在线信息
		///</summary>
		public DataRow LoadData(string IP, string Module, int ObjectID)
		{
			DataTable OnlineTable = this.LoadDataTable();
			DataRow[] Rows = null;
			try
			{
				lock(OnlineTable)
				{
					// Single quotes are doubled so each value stays inside its quoted literal in
					// the filter expression; CurrentRows skips rows already marked deleted.
					Rows = OnlineTable.Select("IP = '" + (IP ?? "").Replace("'", "''") + "' AND Module='" + (Module ?? "").Replace("'", "''") + "' AND ObjectID = " +ObjectID, "", DataViewRowState.CurrentRows);
				}
			}
			catch{}
			//读取第1行的数据
			if(Rows != null && Rows.Length > 0)
			{
				// Only the first match is used; Check adds at most one row per IP, module and
				// object while it holds the lock.
				return Rows[0];
			}

			return null;
		}
		
		///<summary>
		///访问session管理
		///</summary>
		public bool Check(string IP, string Module, int ObjectID)
		{
			//获得过期时间，单位：秒，为0时忽略取值
			int SessionTime = Caltenix.DataType.Convert.ToInt32(Config.Get("ViewCountTimeSpan"), 0, int.MaxValue, 1200);
			// A span of zero turns tracking off: Check answers false and records nothing.
			if(SessionTime <= 0)
			{
				return false;
			}

			DataTable OnlineTable = this.LoadDataTable();
			// LoadData locks the same table again; the lock is re-entrant, so the lookup and the
			// add form one step and two requests cannot add the same key twice.
			lock(OnlineTable)
			{
			//检索对象的SessionID是否存在
			DataRow OnlineRow = this.LoadData(IP, Module, ObjectID);
			if(OnlineRow == null)
			{
				//创建一个Row
				OnlineRow = OnlineTable.NewRow();

				OnlineRow["IP"] = IP;
				OnlineRow["Module"] = Module;
				OnlineRow["ObjectID"] = ObjectID;
				OnlineRow["ActiveTime"] = DateTime.Now;

				OnlineTable.Rows.Add(OnlineRow);
				OnlineRow.AcceptChanges();

				// False means a first visit from this IP to this object.
				return false;
			}
			else
			{
				//刷新last active time
				OnlineRow["ActiveTime"] = DateTime.Now;
				OnlineRow.AcceptChanges();
			}

			// True only means a row still exists; its age is not checked here, so rows persist as
			// repeats until Clean removes them.
			return true;
			}
		}

		///<summary>
		///超时自检
		///</summary>
		public void Clean()
		{
			//获得过期时间，单位：秒，为0时忽略取值
			int SessionTime = Caltenix.DataType.Convert.ToInt32(Config.Get("ViewCountTimeSpan"), 0, int.MaxValue, 1200);
			
			DataTable OnlineTable = this.LoadDataTable();

			//计算过期时间
			DateTime ExpiryTime = DateTime.Now.AddSeconds(-SessionTime);

			// Example: with the default 1200 seconds at 12:00:00, rows last active before 11:40:00
			// are deleted; AcceptChanges then removes them from the table.
			lock(OnlineTable)
			{
				//删除过期记录
				DataRow[] ExpireRows = OnlineTable.Select("ActiveTime < '" + ExpiryTime + "'");
				foreach(DataRow Row in ExpireRows)
				{
					Row.Delete();
				}
				//提交修改
				OnlineTable.AcceptChanges();
			}
		}

	}
}
