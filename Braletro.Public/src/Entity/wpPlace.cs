/*
 * Maps one Place row holding three strings: DisplayName, Page and Layout. Each has a name
 * constant, length bounds starting at 1 and one shared SafeLevel string. Each property stores and
 * returns its value unchanged. The type is Serializable and takes its ID from BaseClass.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// 表的类映射[Place]
    /// </summary>
    [Serializable]
    public class wpPlace : BaseClass
    {
        /// <summary>
        /// 组件型号可读名称[Places显示名称],设置对应在addon.config中或调用时必须是一致的
        /// </summary>
        public const string            __DisplayName = "DisplayName";
        /// <summary>
        /// DisplayName allows 1 to 20 characters, while Page and Layout allow up to 60.
        /// </summary>
        public const Int32             DisplayName_MixLength = 1;
        public const Int32             DisplayName_MaxLength = 20;
        public const String            DisplayName_SafeLevel = "1111110";
        /// <summary>
        /// 组件型号[Places名称]
        /// </summary>
        public const string            __Page = "Page";
        public const Int32             Page_MixLength = 1;
        public const Int32             Page_MaxLength = 60;
        public const String            Page_SafeLevel = "1111110";
        /// <summary>
        /// 组件型号[模板存放路径],可为多个使用竖线分开,尖括号在ABSPATH目录里<,逗号会加上以ABSPATH后起始的/WPCACHE/之间的目录地址
        /// </summary>
        public const string            __Layout = "Layout";
        public const Int32             Layout_MixLength = 1;
        public const Int32             Layout_MaxLength = 60;
        public const String            Layout_SafeLevel = "1111110";

        /// <summary>
        /// The setters accept null or empty strings even though every length constant here starts
        /// at 1.
        /// </summary>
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
        private String                 m_Page;
        public String                  Page
        {
            get
            {
                return m_Page;
            }
            set
            {
                m_Page                            = value;
            }
        }
        private String                 m_Layout;
        public String                  Layout
        {
            get
            {
                return m_Layout;
            }
            set
            {
                m_Layout                          = value;
            }
        }
    }
}
