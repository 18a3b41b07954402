/*
 * Keeps a per-domain table of online sessions in the ASP.NET cache and maintains it as visitors
 * browse. Every public method reaches the table through LoadDataTable, which first calls
 * InitializeOnline so the table is built on demand. The SetOnline overloads add or replace a
 * session's row, as a guest or as a member looked up by ID or passed as an entity.
 * SetOnlineLocation and SetHiddenState edit an existing row. RecordCount and LoadData read rows,
 * and Clean removes rows whose ActiveTime is older than the configured timeout.
 */
using System;
using System.Data;
using System.Web;

using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Helper.Caching;

using Braletro.Public.Entity;

namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// 数据业务逻辑类
    /// </summary>
    public class Online : BaseClass
    {
        /// <summary>
        /// 在线缓存表名
        /// </summary>
        private string OnlineTableName = String.Concat(AppSetting.DomainID, "_OnlineTable");

        /// <summary>
        /// 初始化缓存的在线信息表
        /// </summary>
        /// <param name="CleanOnline">是否清除在线数据</param>
        public void InitializeOnline(Boolean CleanOnline)
        {
            //清楚在线缓存表
            if (CleanOnline && HttpContext.Current.Cache[OnlineTableName] != null)
            {
                // Passing true drops the whole cached table, and the null check below then
                // rebuilds it empty, so every current session is discarded.
                HttpContext.Current.Cache.Remove(OnlineTableName);
            }
            //建立缓存表
            if (HttpContext.Current.Cache[OnlineTableName] == null)
            {
                // The schema is built here, then inserted under OnlineTableName with a 365-day
                // lifetime; ID is a unique auto-increment primary key counting 1, 2, 3…, while
                // SessionID, the column every lookup uses, carries no uniqueness constraint.
                DataTable dt = new DataTable();
                dt.Columns.Add("ID").DataType = Type.GetType("System.Int32"); //唯一编号，自动编号
                dt.Columns["ID"].Unique = true;
                dt.Columns["ID"].AutoIncrement = true;
                dt.Columns["ID"].AutoIncrementSeed = 1;
                dt.Columns["ID"].AutoIncrementStep = 1;
                dt.Columns.Add("SessionID").DataType = Type.GetType("System.String");
                dt.Columns.Add("MemberID").DataType = Type.GetType("System.Int32"); //ID
                dt.Columns.Add("LoginName").DataType = Type.GetType("System.String"); //名称
                dt.Columns.Add("DisplayName").DataType = Type.GetType("System.String"); //姓名
                dt.Columns.Add("IsHidden").DataType = Type.GetType("System.Boolean"); //是否隐身状态
                dt.Columns.Add("OnlineIcon").DataType = Type.GetType("System.String"); //图标
                dt.Columns.Add("LocationText").DataType = Type.GetType("System.String"); //当前位置[浏览地点名称]
                dt.Columns.Add("LocationUrl").DataType = Type.GetType("System.String"); //当前位置[浏览地点链接]
                dt.Columns.Add("LoginIP").DataType = Type.GetType("System.String"); //客户端IP
                dt.Columns.Add("LoginTime").DataType = Type.GetType("System.DateTime"); //登录时间
                dt.Columns.Add("ActiveTime").DataType = Type.GetType("System.DateTime"); //激活时间
                dt.Columns.Add("Os").DataType = Type.GetType("System.String"); //操作系统
                dt.Columns.Add("Broswer").DataType = Type.GetType("System.String"); //浏览器
                // Rows are split into members and guests by this flag; RecordCount filters on it.
                dt.Columns.Add("IsGuest").DataType = Type.GetType("System.Boolean"); //是否为游客
                //设置主键
                dt.PrimaryKey = new DataColumn[] { dt.Columns["ID"] };
                //插入该缓存
                Cache<DataTable>.Insert(OnlineTableName, dt, TimeSpan.FromDays(365), CacheItemPriority.Default);
            }
        }

        /// <summary>
        /// 读取缓存的在线信息数据表
        /// </summary>
        public DataTable LoadDataTable()
        {
            // Passing false keeps existing sessions and only recreates the table if it is absent
            // from the cache, for example after eviction.
            InitializeOnline(false);
            return Cache<DataTable>.Get(OnlineTableName);
        }

        /// <summary>
        /// 读取某SessionID的在线信息数据
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        public DataRow LoadData(String SessionID)
        {
            DataTable OnlineTable = LoadDataTable();
            DataRow[] drs = null;
            try
            {
                // The filter wraps SessionID in single quotes; a filter the DataTable cannot parse
                // throws, and the catch turns that into no match, so the method returns null.
                drs = OnlineTable.Select(string.Concat("SessionID = '", SessionID, "'"), string.Empty, DataViewRowState.CurrentRows);
            }
            catch
            {
                drs = null;
            }
            if (drs != null && drs.Length > 0)
            {
                // If several rows share the SessionID, only the first match is returned.
                return drs[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 读取在线数据记录总数
        /// </summary>
        /// <param name="GetType">查询类型 1.所有人员，2.注册会员， 3.游客</param>
        public Int32 RecordCount(Int16 GetType)
        {
            DataTable OnlineTable = LoadDataTable();
            Int32 iRecord;
            try
            {
                // For a table of 5 rows, 2 of them guests: type 1 gives 5, type 2 (members) gives
                // 3, type 3 (guests) gives 2, and any other value, such as 7, gives 5.
                switch (GetType)
                {
                    case 1:
                        // CurrentRows leaves out rows marked Deleted but not yet accepted, so rows
                        // removed by SetOnline's forced replacement are not counted.
                        iRecord = OnlineTable.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows).Length;
                        break;
                    case 2:
                        iRecord = OnlineTable.Select("IsGuest = false", string.Empty, DataViewRowState.CurrentRows).Length;
                        break;
                    case 3:
                        iRecord = OnlineTable.Select("IsGuest = true", string.Empty, DataViewRowState.CurrentRows).Length;
                        break;
                    default:
                        iRecord = OnlineTable.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows).Length;
                        break;
                }
            }
            catch
            {
                // Any selection error reports zero rather than propagating.
                iRecord = 0;
            }
            return iRecord;
        }

        /// <summary>
        /// 设置在线信息(游客)
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        /// <param name="ForceSet">强制重新登录[登录后如果未注销至失效时间一直有效]也可重新登录</param>
        /// <param name="LocationText">当前位置[浏览地点名称]</param>
        /// <param name="LocationUrl">当前位置[浏览地点链接]</param>
        /// <param name="ClientIP">客户端IP地址</param>
        /// <param name="ClientOS">操作系统</param>
        /// <param name="ClientBrowser">浏览器</param>
        public void SetOnline(String SessionID, Boolean ForceSet, String LocationText, String LocationUrl, String ClientIP, String ClientOS, String ClientBrowser)
        {
            // A guest is recorded as not hidden with null member data, which sends the entity
            // overload down its guest branch.
            SetOnline(SessionID, ForceSet, false, LocationText, LocationUrl, ClientIP, ClientOS, ClientBrowser, null);
        }

        /// <summary>
        /// 设置在线信息(会员)
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        /// <param name="ForceSet">强制重新登录[登录后如果未注销至失效时间一直有效]也可重新登录</param>
        /// <param name="IsHidden">是否隐身状态</param>
        /// <param name="LocationText">当前位置[浏览地点名称]</param>
        /// <param name="LocationUrl">当前位置[浏览地点链接]</param>
        /// <param name="ClientIP">客户端IP地址</param>
        /// <param name="ClientOS">操作系统</param>
        /// <param name="ClientBrowser">浏览器</param>
        /// <param name="MemberID">当前会员ID，游客为-1</param>
        public void SetOnline(String SessionID, Boolean ForceSet, Boolean IsHidden, String LocationText, String LocationUrl
            , String ClientIP, String ClientOS, String ClientBrowser, Int32 MemberID)
        {
            Member biz                      = new Member();
            pbMember bgMembers              = biz.LoadData(MemberID);
            // A member ID with no data throws before the online table is read or changed.
            if (bgMembers == null)
            {
                //会员对象为空
                throw new DataIsNull("会员");
            }
            //设置会员的在线信息
            SetOnline(SessionID, ForceSet, IsHidden, LocationText, LocationUrl, ClientIP, ClientOS, ClientBrowser, bgMembers);
        }

        /// <summary>
        /// 设置在线信息(会员)
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        /// <param name="ForceSet">强制重新登录[登录后如果未注销至失效时间一直有效]也可重新登录</param>
        /// <param name="IsHidden">是否隐身状态</param>
        /// <param name="LocationText">当前位置[浏览地点名称]</param>
        /// <param name="LocationUrl">当前位置[浏览地点链接]</param>
        /// <param name="ClientIP">客户端IP地址</param>
        /// <param name="ClientOS">操作系统</param>
        /// <param name="ClientBrowser">浏览器</param>
        /// <param name="MemberData">会员数据实体</param>
        public void SetOnline(String SessionID, Boolean ForceSet, Boolean IsHidden, String LocationText, String LocationUrl
            , String ClientIP, String ClientOS, String ClientBrowser, pbMember MemberData)
        {
            DataTable OnlineTable = LoadDataTable();
            //删除旧有的SessionID数据
            try
            {
                // When the session already has a row, ForceSet deletes it and falls through to add
                // a fresh row with a new LoginTime; without ForceSet only location and ActiveTime
                // are refreshed. An exception here is swallowed, and a new row is added.
                if (OnlineTable.Select(string.Concat("SessionID = '", SessionID, "'"), string.Empty, DataViewRowState.CurrentRows).Length > 0)
                {
                    if (ForceSet)
                    {
                        //强制更新
                        lock (OnlineTable)
                        {
                            // Delete only marks the row; it drops out of CurrentRows lookups at
                            // once and leaves Rows when Clean calls AcceptChanges on the table.
                            OnlineTable.Select(string.Concat("SessionID = '", SessionID, "'"), string.Empty, DataViewRowState.CurrentRows)[0].Delete();
                        }
                    }
                    else
                    {
                        //仅仅更新其前位置等信息
                        SetOnlineLocation(SessionID, LocationText, LocationUrl);
                        // Returning here means no second row is created for a session that is
                        // already online.
                        return;
                    }
                }
            }
            catch
            {
                /* ignore */
            }

            // NewRow assigns the next auto-increment ID when the row is created, even if it is
            // never added.
            DataRow row = OnlineTable.NewRow();
            row["SessionID"] = SessionID;
            if (MemberData != null)
            {
                //-----会员数据-----
                Int32 MemberGroupNumber = -1; //限制会员同时登录人数
                try
                {
                    if (MemberGroupNumber > -1 && OnlineTable.Select("MemberID = " + MemberData.ID, string.Empty, DataViewRowState.CurrentRows).Length >= MemberGroupNumber)
                    {
                        //会员同时登录人数超过限制
                        throw new Other("会员的同时登录超过了限制!");
                    }
                }
                catch
                {
                    /* ignore */
                }

                //读取会员组信息
                MemberGroup MemberGroupObject       = new MemberGroup();
                // A missing group throws and no row is added; if ForceSet already deleted the old
                // row, the session is left with no row.
                pbMemberGroup MemberGroupData       = MemberGroupObject.LoadData(MemberData.MemberGroupID);
                if (MemberGroupData == null)
                {
                    //没有该GroupID的对象数据
                    throw new DataIsNull("会员所属组!");
                }

                //设置MemberID和LoginName
                row["MemberID"]     = MemberData.ID;
                row["LoginName"]    = MemberData.LoginName;
                row["DisplayName"]  = MemberData.DisplayName;
                // The icon comes from the member's group, not from the member.
                row["OnlineIcon"]   = MemberGroupData.OnlineIcon;
                row["IsGuest"]      = false;
            }
            else
            {
                //-----游客数据-----
                Int32 GuestUserGroupID = Caltenix.DataType.Convert.ToInt32(Config.Get("GuestUserGroupID"), 1, Int32.MaxValue, 0);
                //获取该游客组的信息
                if (GuestUserGroupID > 0)
                {
                    // The guest group is looked up only for a positive configured ID; if it is
                    // absent or missing, OnlineIcon stays DBNull.
                    MemberGroup MemberGroupObject   = new MemberGroup();
                    pbMemberGroup MemberGroupData   = MemberGroupObject.LoadData(GuestUserGroupID);
                    //游客组设置
                    if (MemberGroupData != null)
                    {
                        //设置OnlineIcon
                        row["OnlineIcon"]           = MemberGroupData.OnlineIcon;
                    }
                }
                //设置MemberID和LoginName
                row["MemberID"]                     = 0;
                // Guest rows get MemberID 0 and share the configured guest login and display
                // names, so guests are told apart only by SessionID.
                row["LoginName"]                    = Config.Get("GuestLoginName");
                row["DisplayName"]                  = Config.Get("GuestDisplayName");
                row["IsGuest"]                      = true;
            }

            //设置显示信息
            row["IsHidden"]                         = IsHidden;
            row["LocationText"]                     = LocationText;
            row["LocationUrl"]                      = LocationUrl;

            //设置其他信息
            row["LoginIP"]                          = ClientIP;
            // Both times start equal; ActiveTime is later moved forward by SetOnlineLocation, and
            // Clean measures the timeout from ActiveTime, not LoginTime.
            row["LoginTime"]                        = DateTime.Now;
            row["ActiveTime"]                       = DateTime.Now;
            row["Os"]                               = ClientOS;
            row["Broswer"]                          = ClientBrowser;

            //加入到数据集列表
            lock (OnlineTable)
            {
                // Adding under a lock on the table matches the locks used for deletes and location
                // updates; the row-level AcceptChanges marks only this row Unchanged.
                OnlineTable.Rows.Add(row);
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// 设置在线位置信息(刷新在线位置[浏览地点])
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        /// <param name="LocationText">当前位置[浏览地点名称]</param>
        /// <param name="LocationUrl">当前位置[浏览地点链接]</param>
        public Boolean SetOnlineLocation(String SessionID, String LocationText, String LocationUrl)
        {
            //读取该会员的数据
            DataRow drOnline = LoadData(SessionID);
            // A missing session returns false here, whereas GetHiddenState and SetHiddenState
            // throw DataIsNull in the same case.
            if (drOnline == null)
            {
                //会话已失效
                return false;
            }
            //设置最新待遇信息
            lock (drOnline.Table)
            {
                // The lock is on the row's owning table, the same object SetOnline and Clean lock,
                // so these writes do not interleave with adds or deletes made under that lock.
                drOnline["LocationText"]            = LocationText;
                drOnline["LocationUrl"]             = LocationUrl;
                drOnline["ActiveTime"]              = DateTime.Now;
                // Only this row's changes are accepted; other pending deletions in the table stay
                // pending.
                drOnline.AcceptChanges();
            }
            //返回
            return true;
        }

        /// <summary>
        /// 读取隐身模式
        /// <param name="SessionID">SessionID</param>
        /// </summary>
        /// <returns>隐身模式</returns>
        public Boolean GetHiddenState(String SessionID)
        {
            //读取该会员的数据
            DataRow drOnline = LoadData(SessionID);
            if (drOnline == null)
            {
                //会话已失效
                throw new DataIsNull("在线数据");
            }
            // SetOnline always assigns IsHidden, so for rows it created the cast unboxes a stored
            // Boolean.
            return (Boolean)drOnline["IsHidden"];
        }

        /// <summary>
        /// 设置隐身模式
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        /// <param name="Hidden">隐身模式</param>
        public Boolean SetHiddenState(String SessionID, Boolean Hidden)
        {
            //读取该会员的数据
            DataRow drOnline = LoadData(SessionID);
            // A missing session throws; otherwise the method always returns true.
            if (drOnline == null)
            {
                //会话已失效
                throw new DataIsNull("在线数据");
            }
            //设置最新待遇信息
            drOnline["IsHidden"] = Hidden;
            drOnline.AcceptChanges();
            //返回
            return true;
        }

        /// <summary>
        /// 清除在线数据,删除超时的会话
        /// </summary>
        public void Clean()
        {
            // OnlineTimeOut is read in seconds, with 1200 passed to the conversion as its last
            // argument.
            Int32 TimeOutSeconds = Caltenix.DataType.Convert.ToInt32(Config.Get("OnlineTimeOut"), 0, Int32.MaxValue, 1200);
            // A timeout of zero or less skips pruning entirely.
            if (TimeOutSeconds > 0)
            {
                DataTable OnlineTable = LoadDataTable();
                //打开在线用户表
                DataRow[] TimeOutRows;
                // With a timeout of 1200 and a current time of 10:30:00, the cutoff is 10:10:00,
                // and rows last active before it are removed.
                DateTime DateStart = DateTime.Now.AddSeconds(-TimeOutSeconds);
                lock (OnlineTable)
                {
                    // Selected rows are marked Deleted, then the table-level AcceptChanges removes
                    // them from Rows along with any rows SetOnline deleted earlier; if anything
                    // throws, the catch leaves the table as it is.
                    try
                    {
                        //删除超过配置的秒数
                        TimeOutRows = OnlineTable.Select("ActiveTime < '" + DateStart + "'", string.Empty, DataViewRowState.CurrentRows);
                        for (Int32 I = 0; I < TimeOutRows.Length; I++)
                        {
                            //删除该行
                            TimeOutRows[I].Delete();
                        }
                        //保存在线用户表
                        OnlineTable.AcceptChanges();
                    }
                    catch
                    {
                        //缓存不存在
                    }
                }
            }
        }
    }
}
