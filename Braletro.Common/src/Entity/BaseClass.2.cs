/*
 * Base entity carrying an integer ID and the record's creation and last-update times. It also has
 * name constants and lower and upper bounds for each field. Nothing in the class itself checks the
 * properties against those bounds.
 */
using System;
using Caltenix.DataType;

namespace Braletro.Common.Entity
{
    /// <summary>
    /// 基本Class类型
    /// </summary>
    public class BaseClass
    {

        //////////////////////////////////////////公共变量//////////////////////////////////////////

        /// <summary>
        /// 和ID一块出现，ID_MixValue=1,输入字符串，如不为IntData则直接跳过面这个验证
        /// </summary>
        public const string __ID = "ID";
        /// <summary>
        /// The ID range runs from 1 to 2147483647, which is int.MaxValue.
        /// </summary>
        public const int ID_MixValue = 1;
        public const int ID_MaxValue = 2147483647;

        public const string __AddTime = "AddTime";
        /// <summary>
        /// These bounds are static fields, not constants, because C# cannot declare a DateTime
        /// constant.
        /// </summary>
        public static DateTime AddTime_MixValue = Caltenix.DataType.ConstValue.MixDateTime;
        public static DateTime AddTime_MaxValue = Caltenix.DataType.ConstValue.MaxDateTime;

        public const string __UpdateTime = "UpdateTime";
        public static DateTime UpdateTime_MixValue = Caltenix.DataType.ConstValue.MixDateTime;
        public static DateTime UpdateTime_MaxValue = Caltenix.DataType.ConstValue.MaxDateTime;

        /// <summary>
        /// 数据记录编码(外键)(只有导出时才可能出现,Int,非null)
        /// </summary>
        private int m_ID;
        /// <summary>
        /// The ID starts at 0, which is below ID_MixValue, until a value is assigned.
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
        /// 记录生成时间(Datetime,非null)
        /// </summary>
        private DateTime m_AddTime = DateTime.MinValue;
        /// <summary>
        /// The default is DateTime.MinValue; the setter accepts any value.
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
        /// 记录最后修改时间(Datetime,非null)
        /// </summary>
        private DateTime m_UpdateTime = DateTime.MinValue;
        /// <summary>
        /// As with AddTime, this starts at DateTime.MinValue and is not checked against the
        /// UpdateTime bounds.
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
    }
}
