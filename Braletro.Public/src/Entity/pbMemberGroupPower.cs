/*
 * A plain serializable record of one member group's permission entry for one SysType, mapped by
 * NHibernate and kept in the cache by the cache class. Its constants give the column names, the
 * value and length ranges, and the SafeLevel strings that MemberGroupPower passes to
 * TextCheck.SafeFilter and ParamsError when checking input.
 */
using System;
using Caltenix.Web;
using Braletro.Common;
using Caltenix.DataType;
using Braletro.Common.Exception;
using Braletro.Common.DataAccess;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// 实体类 pbMemberGroupPower 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class pbMemberGroupPower
    {
        #region 字段名定义

        /// <summary>
        /// ID and MemberGroupID must lie between 1 and int.MaxValue; Add and Update reject group
        /// IDs outside this range.
        /// </summary>
        public const string __ID = "ID";
        public const int ID_MixValue = 1;
        public const int ID_MaxValue = 2147483647;

        public const string __MemberGroupID = "MemberGroupID";
        public const int MemberGroupID_MixValue = 1;
        public const int MemberGroupID_MaxValue = 2147483647;

        public const string __SysType = "SysType";
        /// <summary>
        /// SysType must be 1 to 20 characters long after filtering.
        /// </summary>
        public const int SysType_MixLength = 1;
        public const int SysType_MaxLength = 20;
        public const string SysType_SafeLevel = "1111100";

        public const string __PowerList = "PowerList";
        /// <summary>
        /// The minimum of 0 allows an empty permission list; the maximum is 255 characters.
        /// </summary>
        public const int PowerList_MixLength = 0;
        public const int PowerList_MaxLength = 255;
        public const string PowerList_SafeLevel = "1111100";

        public const string __UpdateTime = "UpdateTime";
        /// <summary>
        /// Static rather than const, because a DateTime value cannot be a constant.
        /// </summary>
        public static DateTime UpdateTime_MixValue = ConstValue.MixDateTime;
        public static DateTime UpdateTime_MaxValue = ConstValue.MaxDateTime;

        #endregion 字段名定义

        #region 私有变量

        private int m_ID;
        private int m_MemberGroupID;
        private string m_SysType;
        private string m_PowerList;
        /// <summary>
        /// Holds DateTime.MinValue until a value is set.
        /// </summary>
        private DateTime m_UpdateTime = DateTime.MinValue;

        #endregion 私有变量

        #region 属性

        ///<summary>
        ///权限ID
        ///</summary> 
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        ///<summary>
        ///会员组ID
        ///</summary> 
        public int MemberGroupID
        {
            get { return m_MemberGroupID; }
            set { m_MemberGroupID = value; }
        }

        ///<summary>
        ///权限系统类型
        ///</summary> 
        public string SysType
        {
            get { return m_SysType; }
            set { m_SysType = value; }
        }

        ///<summary>
        ///具有权限的列表
        ///</summary> 
        public string PowerList
        {
            // Lower-cased on both write and read, so code comparing against the list can assume
            // lowercase text.
            get { return m_PowerList == null ? null : m_PowerList.ToLower(); }
            set { m_PowerList = value == null ? null : value.ToLower(); }
        }

        ///<summary>
        ///加入时间
        ///</summary> 
        public DateTime UpdateTime
        {
            get { return m_UpdateTime; }
            set { m_UpdateTime = value; }
        }

        #endregion 属性
    }
}
