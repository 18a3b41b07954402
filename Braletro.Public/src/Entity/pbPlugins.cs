/*
 * Serializable entity for a plugin record, extending BaseClass and cached by ID through
 * Cache.pbPlugins. It holds a name, a path, a description, three on/off flags and a sort order.
 * Text fields and Order have bound constants. The three booleans have only name constants, and no
 * setter checks anything.
 */
using System;

using NHibernate;
using Braletro.Common;
using Braletro.Common.Entity;


namespace Braletro.Public.Entity
{
    [Serializable()]
    public class pbPlugins : BaseClass
    {
        #region 字段、属性 定义

        /// <summary>
        /// Name is required, 1 to 60 characters.
        /// </summary>
        public const string __Name = "Name";
        public const int Name_MixLength = 1;
        public const int Name_MaxLength = 60;
        public const string Name_SafeLevel = "1111110";
        public const string __Path = "Path";
        /// <summary>
        /// Path is required, 1 to 255 characters.
        /// </summary>
        public const int Path_MixLength = 1;
        public const int Path_MaxLength = 255;
        public const string Path_SafeLevel = "1111110";
        public const string __Description = "Description";
        public const int Description_MixLength = 0;
        public const int Description_MaxLength = 255;
        /// <summary>
        /// Description may be empty and carries a different flag string from Name and Path.
        /// </summary>
        public const string Description_SafeLevel = "1111000";
        public const string __Enable = "Enable";
        /// <summary>
        /// The boolean properties have name constants only, because true and false need no bounds.
        /// </summary>
        public const string __UseMenuLink = "UseMenuLink";
        public const string __UseAdminLink = "UseAdminLink";
        public const string __Order = "Order";
        /// <summary>
        /// Order accepts the full int range, so negative values are allowed.
        /// </summary>
        public const int Order_MixValue = -2147483648;
        public const int Order_MaxValue = 2147483647;

        private string m_Name;
        /// <summary>
        /// 插件名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
            }
        }

        private string m_Path;
        /// <summary>
        /// 插件路径
        /// </summary>
        public string Path
        {
            get { return m_Path; }
            set
            {
                m_Path = value;
            }
        }

        private string m_Description;
        /// <summary>
        /// 插件描述
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
            }
        }

        /// <summary>
        /// The flag properties store the assigned value with one-line accessors.
        /// </summary>
        private bool m_Enable;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enable
        {
            get { return m_Enable; }
            set { m_Enable = value; }
        }

        private bool m_UseMenuLink;
        /// <summary>
        /// 是否在顶部菜单上显示
        /// </summary>
        public bool UseMenuLink
        {
            get { return m_UseMenuLink; }
            set { m_UseMenuLink = value; }
        }

        private bool m_UseAdminLink;
        /// <summary>
        /// 是否在管理中心显示链接
        /// </summary>
        public bool UseAdminLink
        {
            get { return m_UseAdminLink; }
            set { m_UseAdminLink = value; }
        }

        /// <summary>
        /// Sort value with no range limit beyond int.
        /// </summary>
        private int m_Order;
        /// <summary>
        /// 排序
        /// </summary>
        public int Order
        {
            get { return m_Order; }
            set
            {
                m_Order = value;
            }
        }

        #endregion
    }
}
