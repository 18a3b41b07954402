/*
 * Base entity for the blog's records, carrying an integer ID plus add and update timestamps, each
 * with a constant that spells its name and a pair of bound fields.
 */
using System;

using System.Data.SqlClient;

using Braletro.Common.DataAccess;
using Caltenix.DataType;

namespace Braletro.Common.Entity
{
    #region 博客全局类

    /// <summary>
    /// BaseClass 的摘要说明。
    /// </summary>
    public class BaseClass
    {
        #region "属性"
        #region 标识属性
        #region 名称定义
        /// <summary>
        /// The __ constants repeat each property's name as a string, so renaming a property
        /// requires changing its constant to match.
        /// </summary>
        public const string __ID = "ID";
        #endregion
        private int m_ID;
        /// <summary>
        /// ID [ ]
        /// </summary>
        public int ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

        /// <summary>
        /// ID bounds run from 1 to int.MaxValue; nothing in this class checks them when ID is set.
        /// </summary>
        public const int ID_MixValue = 1;
        public const int ID_MaxValue = 2147483647;

        #endregion

        #region 记录专用时间属性
        #region 名称定义
        public const string __AddTime = "AddTime";
        #endregion

        //System.DateTime
        private DateTime m_AddTime = DateTime.MinValue;
        /// <summary>
        /// AddTime [ ]
        /// </summary>
        public DateTime AddTime
        {
            get
            {
                return m_AddTime;
            }
            set
            {
                m_AddTime = value;
            }
        }

        /// <summary>
        /// Unlike the ID bounds, these date bounds are static fields that are not readonly, so an
        /// assignment anywhere changes them for every caller. The time fields themselves start at
        /// DateTime.MinValue until set.
        /// </summary>
        public static DateTime AddTime_MixValue = ConstValue.MixDateTime;
        public static DateTime AddTime_MaxValue = ConstValue.MaxDateTime;

        #endregion
        #region 名称定义
        public const string __UpdateTime = "UpdateTime";
        #endregion

        //System.DateTime
        private DateTime m_UpdateTime = DateTime.MinValue;
        /// <summary>
        /// UpdateTime [ ]
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                return m_UpdateTime;
            }
            set
            {
                m_UpdateTime = value;
            }
        }

        public static DateTime UpdateTime_MixValue = ConstValue.MixDateTime;
        public static DateTime UpdateTime_MaxValue = ConstValue.MaxDateTime;

        #endregion
    }

    #endregion
}
