/*
 * Maps one Area row to an object. Each field has a string constant with its name, range or length
 * constants, and a property over a plain backing field. The ID the Area cache keys on comes from
 * BaseClass, since it is not declared here. The setters accept any value, so the constants do not
 * enforce their bounds by themselves. The type is marked Serializable.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// 表的类映射[Area]
    /// </summary>
    [Serializable]
    public class pbArea : BaseClass
    {
        /// <summary>
        /// 上级的地区ID
        /// </summary>
        public const string            __ParentID = "ParentID";
        /// <summary>
        /// 0 through int.MaxValue covers every non-negative Int32 for ParentID.
        /// </summary>
        public const Int32             ParentID_MixValue = 0;
        public const Int32             ParentID_MaxValue = int.MaxValue;
        /// <summary>
        /// 地区名称
        /// </summary>
        public const string            __Name = "Name";
        /// <summary>
        /// Name length runs from 1 to 60 characters.
        /// </summary>
        public const Int32             Name_MixLength = 1;
        public const Int32             Name_MaxLength = 60;
        /// <summary>
        /// Name and Description share this SafeLevel string.
        /// </summary>
        public const String            Name_SafeLevel = "1100000";
        /// <summary>
        /// 简要描述
        /// </summary>
        public const string            __Description = "Description";
        /// <summary>
        /// Description may be empty and holds up to 4000 characters.
        /// </summary>
        public const Int32             Description_MixLength = 0;
        public const Int32             Description_MaxLength = 4000;
        public const String            Description_SafeLevel = "1100000";
        /// <summary>
        /// 是否可用
        /// </summary>
        public const string            __Visible = "Visible";
        /// <summary>
        /// 排序ID
        /// </summary>
        public const string            __Order = "Order";
        /// <summary>
        /// Order and ViewCount bounds span the whole Int32 range, so any value fits.
        /// </summary>
        public const Int32             Order_MixValue = Int32.MinValue;
        public const Int32             Order_MaxValue = Int32.MaxValue;
        /// <summary>
        /// 浏览量
        /// </summary>
        public const string            __ViewCount = "ViewCount";
        public const Int32             ViewCount_MixValue = Int32.MinValue;
        public const Int32             ViewCount_MaxValue = Int32.MaxValue;

        /// <summary>
        /// Together with Name this forms the second key the Area cache class writes, so changing
        /// either on a cached entity needs a cache Update to move that key.
        /// </summary>
        private Int32                  m_ParentID;
        public Int32                   ParentID
        {
            get
            {
                return m_ParentID;
            }
            set
            {
                m_ParentID                        = value;
            }
        }
        private String                 m_Name;
        public String                  Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name                            = value;
            }
        }
        private String                 m_Description;
        public String                  Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description                     = value;
            }
        }
        private Boolean                m_Visible;
        public Boolean                 Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                m_Visible                         = value;
            }
        }
        private Int32                  m_Order;
        public Int32                   Order
        {
            get
            {
                return m_Order;
            }
            set
            {
                m_Order                           = value;
            }
        }
        private Int32                  m_ViewCount;
        public Int32                   ViewCount
        {
            get
            {
                return m_ViewCount;
            }
            set
            {
                m_ViewCount                       = value;
            }
        }
    }
}
