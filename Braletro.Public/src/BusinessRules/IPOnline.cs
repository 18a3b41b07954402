/*
 * Keeps an in-memory table of which IP viewed which item of which module and when, held in the
 * cache under a per-domain key. This lets repeat views within ViewCountTimeSpan seconds be told
 * apart from first views. Check finds or adds a row and refreshes its time, LoadData looks a row
 * up, and Clean deletes rows older than the window. Each of them goes through LoadDataTable, which
 * recreates the table empty if the cache has dropped it.
 */
using System;
using System.Web;
using System.Data;
using System.Globalization;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// IP在线记录 的摘要说明。
	/// </summary>
	public class IPOnline:BaseClass
	{

		/// <summary>
		/// Prefixing DomainID gives each domain its own table in the shared cache.
		/// </summary>
		private string OnlineTableName = AppSetting.DomainID+"_IPOnlineTable";

		/// <summary>
		/// 初始化在线数据
		/// </summary>
		/// <param name="CleanOnline">是否清除当前数据</param>
		public void InitializeOnline(bool CleanOnline)
		{
			if(CleanOnline == true && HttpContext.Current.Cache[OnlineTableName] != null)
			{
				HttpContext.Current.Cache.Remove(OnlineTableName);
			}

			if(HttpContext.Current.Cache[OnlineTableName] == null)
			{
				//创建数据集
				DataTable tmpTable = new DataTable();
				tmpTable.Columns.Add("ID").DataType = Type.GetType("System.Int32");
				tmpTable.Columns["ID"].Unique		= true;
				// ID numbers rows from 1 upward and serves as the primary key, but rows are looked
				// up by IP, Module and ObjectID, not by ID.
				tmpTable.Columns["ID"].AutoIncrement = true;
				tmpTable.Columns["ID"].AutoIncrementSeed = 1;
				tmpTable.Columns["ID"].AutoIncrementStep = 1;
				tmpTable.Columns.Add("IP").DataType = Type.GetType("System.String");
				tmpTable.Columns.Add("Module").DataType = Type.GetType("System.String");
				tmpTable.Columns.Add("ObjectID").DataType = Type.GetType("System.Int32");
				tmpTable.Columns.Add("ActiveTime").DataType = Type.GetType("System.DateTime");
				tmpTable.PrimaryKey = new DataColumn[]{tmpTable.Columns["ID"]};

				//保存至Cache
				Cache<DataTable>.Insert(OnlineTableName, tmpTable, TimeSpan.FromDays(365), CacheItemPriority.BelowNormal);
			}
		}

		/// <summary>
		/// 加载在线数据
		/// </summary>
		public DataTable LoadDataTable()
		{
			InitializeOnline(false);
			return Cache<DataTable>.Get(OnlineTableName);
		}

		/// <summary>
		/// 读取IP的在线数据
		/// </summary>
		/// <param name="IP">被检测的IP</param>
		/// <param name="Module">检测模块</param>
		/// <param name="ObjectID">对象ID</param>
		/// <returns>DataRow</returns>
		public DataRow LoadData(string IP, string Module, int ObjectID)
		{
			DataTable tableData = LoadDataTable();
			DataRow[] rowData = null;
			try
			{
				// Quotes in IP and Module are doubled so that a value such as a'b stays one
				// literal; any error from Select is swallowed and treated as no match.
				rowData = tableData.Select("IP = '" + EscapeFilterValue(IP) + "' AND Module='" + EscapeFilterValue(Module) + "' AND ObjectID = "+ObjectID, string.Empty, DataViewRowState.CurrentRows);
			}
			catch
			{}
		
			if(rowData==null||rowData.Length<=0)
			{
				return null;
			}
			// Only the first match is returned, and Check adds a row only when none is found.
			return rowData[0];
		}

		/// <summary>
		/// 转义筛选表达式中的字符串值
		/// </summary>
		/// <param name="Value">字符串值</param>
		/// <returns>转义后的字符串</returns>
		private static string EscapeFilterValue(string Value)
		{
			if(Value == null)
			{
				return Value;
			}
			return Value.Replace("'", "''");
		}

		/// <summary>
		/// 检验是否第一次提交
		/// </summary>
		/// <param name="IP">被检测的IP</param>
		/// <param name="Module">检测模块</param>
		/// <param name="ObjectID">对象ID</param>
		public bool Check(string IP, string Module, int ObjectID)
		{
			// The default argument 60 * 20 is 1200 seconds; a value of 0 or less turns tracking
			// off, so every view counts as a first view.
			int ViewCountTimeSpan = Caltenix.DataType.Convert.ToInt32(Config.Get("ViewCountTimeSpan"), 0, int.MaxValue, 60 * 20);
			if ( ViewCountTimeSpan <= 0 )
			{
				return false;
			}
			DataTable tableData = LoadDataTable();
			lock(tableData)
			{
			DataRow dr = this.LoadData(IP, Module, ObjectID);
			if (dr==null)
			{
				dr = tableData.NewRow();
				dr["IP"] = IP;
				dr["Module"] = Module;
				dr["ObjectID"] = ObjectID;
				dr["ActiveTime"] = DateTime.Now;
				tableData.Rows.Add(dr);
				// A first view is stored and reported as false, meaning not seen before.
				dr.AcceptChanges();
				return false;
			}
			else
			{
				// A repeat view refreshes ActiveTime, so the window restarts from the latest view.
				dr["ActiveTime"] = DateTime.Now;
				dr.AcceptChanges();
				return true;
			}
			}
		}
		
		/// <summary>
		/// 清理过期数据
		/// </summary>
		public void Clean()
		{
			int ViewCountTimeSpan = Caltenix.DataType.Convert.ToInt32(Config.Get("ViewCountTimeSpan"), 0, int.MaxValue, 60 * 20);
			DataTable tableData = LoadDataTable();
			// With the 1200-second default, a Clean at 10:30:00 deletes the rows last active
			// before 10:10:00.
			DateTime CompareTime = DateTime.Now.AddSeconds(0-ViewCountTimeSpan);
			lock(tableData)
			{
				DataRow[] rowData = tableData.Select("ActiveTime < #"+CompareTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture)+"#");
				for(int i=0; i<rowData.Length; i++)
				{
					rowData[i].Delete();
				}
				// AcceptChanges removes the deleted rows from the table; the lock covers the
				// select, the deletes and this commit together.
				tableData.AcceptChanges();
			}
		}
	}
}
