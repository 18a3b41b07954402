/*
 * Serializable entity for a layout record, extending BaseClass. It ties an owner ID and a
 * page/place pair of strings to a layout string of up to 8000 characters. Constants give each
 * property's name and bounds, and the plain setters do not enforce them.
 */
using System;

using NHibernate;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Helper.Validate;


namespace Braletro.Public.Entity
{
    /// <summary>
    /// 布局 实体类
    /// </summary>
    [Serializable()]
    public class wpLayout : BaseClass
    {
        #region 字段、属性 定义

        public const string __OwnerID = "OwnerID";
        /// <summary>
        /// OwnerID has a minimum of 0.
        /// </summary>
        public const int OwnerID_MixValue = 0;
        public const int OwnerID_MaxValue = 2147483647;
        public const string __Page = "Page";
        /// <summary>
        /// Page and Place are each required, 1 to 60 characters.
        /// </summary>
        public const int Page_MixLength = 1;
        public const int Page_MaxLength = 60;
        public const string Page_SafeLevel = "1111110";
        public const string __Place = "Place";
        public const int Place_MixLength = 1;
        public const int Place_MaxLength = 60;
        public const string Place_SafeLevel = "1111110";
        public const string __Layout = "Layout";
        /// <summary>
        /// Layout may be empty, and its 8000-character limit and flag string match the guest book
        /// Body field.
        /// </summary>
        public const int Layout_MixLength = 0;
        public const int Layout_MaxLength = 8000;
        public const string Layout_SafeLevel = "1000000";

        /// <summary>
        /// Backing fields store values unchanged.
        /// </summary>
        private int m_OwnerID;
        /// <summary>
        /// 所属ID
        /// </summary>
        public int OwnerID
        {
            get { return m_OwnerID; }
            set
            {
                m_OwnerID = value;
            }
        }

        private string m_Page;
        /// <summary>
        /// 页面
        /// </summary>
        public string Page
        {
            get { return m_Page; }
            set
            {
                m_Page = value;
            }
        }

        private string m_Place;
        /// <summary>
        /// 占位
        /// </summary>
        public string Place
        {
            get { return m_Place; }
            set
            {
                m_Place = value;
            }
        }

        private string m_Layout;
        /// <summary>
        /// 布局模式
        /// </summary>
        public string Layout
        {
            get { return m_Layout; }
            set
            {
                m_Layout = value;
            }
        }

        #endregion
    }
}
