/*
 * Maps one Category row. A category belongs to a module through ModuleType and ModuleID, sits
 * under a parent through ParentID, and carries names, a description, an icon, visibility, order
 * and view count. Each field has a name constant and, except Visible, range or length constants.
 * Its property stores and returns the value with no checks. The type is Serializable and gets its
 * ID from BaseClass.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// 表的类映射[Category]
    /// </summary>
    [Serializable]
    public class pbCategory : BaseClass
    {
        /// <summary>
        /// 功能模块类别 对应wp.Addons配置文件中Groups类型设置
        /// </summary>
        public const string            __ModuleType = "ModuleType";
        /// <summary>
        /// ModuleType and ModuleID both start at 1, so 0 falls outside their ranges.
        /// </summary>
        public const Int32             ModuleType_MixValue = 1;
        public const Int32             ModuleType_MaxValue = int.MaxValue;
        /// <summary>
        /// 模块主题
        /// </summary>
        public const string            __ModuleID = "ModuleID";
        public const Int32             ModuleID_MixValue = 1;
        public const Int32             ModuleID_MaxValue = int.MaxValue;
        /// <summary>
        /// 上级栏目ID
        /// </summary>
        public const string            __ParentID = "ParentID";
        /// <summary>
        /// ParentID starts at 0, so unlike ModuleType and ModuleID a value of 0 is inside its
        /// range.
        /// </summary>
        public const Int32             ParentID_MixValue = 0;
        public const Int32             ParentID_MaxValue = int.MaxValue;
        /// <summary>
        /// 栏目名称
        /// </summary>
        public const string            __Name = "Name";
        /// <summary>
        /// Name allows 1 to 20 characters, far shorter than DisplayName's 255.
        /// </summary>
        public const Int32             Name_MixLength = 1;
        public const Int32             Name_MaxLength = 20;
        /// <summary>
        /// Name and Icon share this SafeLevel string; DisplayName and Description share another.
        /// </summary>
        public const String            Name_SafeLevel = "1111110";
        /// <summary>
        /// 显示名称
        /// </summary>
        public const string            __DisplayName = "DisplayName";
        /// <summary>
        /// DisplayName needs at least 2 characters, one more than Name.
        /// </summary>
        public const Int32             DisplayName_MixLength = 2;
        public const Int32             DisplayName_MaxLength = 255;
        public const String            DisplayName_SafeLevel = "1111100";
        /// <summary>
        /// 栏目简要信息
        /// </summary>
        public const string            __Description = "Description";
        /// <summary>
        /// Description may be empty and holds up to 2000 characters.
        /// </summary>
        public const Int32             Description_MixLength = 0;
        public const Int32             Description_MaxLength = 2000;
        public const String            Description_SafeLevel = "1111100";
        /// <summary>
        /// 栏目显示铀图片
        /// </summary>
        public const string            __Icon = "Icon";
        /// <summary>
        /// Icon may be empty, with at most 60 characters.
        /// </summary>
        public const Int32             Icon_MixLength = 0;
        public const Int32             Icon_MaxLength = 60;
        public const String            Icon_SafeLevel = "1111110";
        /// <summary>
        /// 栏目是否显示
        /// </summary>
        public const string            __Visible = "Visible";
        /// <summary>
        /// 栏目排序
        /// </summary>
        public const string            __Order = "Order";
        /// <summary>
        /// Order may be any Int32, negatives included.
        /// </summary>
        public const Int32             Order_MixValue = Int32.MinValue;
        public const Int32             Order_MaxValue = Int32.MaxValue;
        /// <summary>
        /// 栏目浏览量
        /// </summary>
        public const string            __ViewCount = "ViewCount";
        /// <summary>
        /// ViewCount starts at 0, while Order allows negatives.
        /// </summary>
        public const Int32             ViewCount_MixValue = 0;
        public const Int32             ViewCount_MaxValue = int.MaxValue;

        private Int32                  m_ModuleType;
        public Int32                   ModuleType
        {
            get
            {
                return m_ModuleType;
            }
            set
            {
                m_ModuleType                      = value;
            }
        }
        private Int32                  m_ModuleID;
        public Int32                   ModuleID
        {
            get
            {
                return m_ModuleID;
            }
            set
            {
                m_ModuleID                        = value;
            }
        }
        /// <summary>
        /// This and the other properties keep whatever is assigned; a negative ParentID is stored
        /// even though ParentID_MixValue is 0.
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
        private String                 m_DisplayName;
        public String                  DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                m_DisplayName                     = value;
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
        private String                 m_Icon;
        public String                  Icon
        {
            get
            {
                return m_Icon;
            }
            set
            {
                m_Icon                            = value;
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
