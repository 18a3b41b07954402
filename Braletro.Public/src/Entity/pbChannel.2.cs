using System;

using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// 栏目分类
    /// </summary>
    [Serializable]
    public class pbChannel : BaseClass
    {
        #region 名称 Name
        public const string __Name = "Name";//名称 列名
        public const int Name_MixLength = 1;//名称 CanEmpty=False
        public const int Name_MaxLength = 20;//名称 MixLength<MaxLength
        public const string Name_SafeLevel = "1111110";//名称安全过滤及验证级别
        private string m_Name;//名称 实体模型变量
        /// <summary>
        /// 名称
        /// 标识名称.只是允许使用字母数字和下划线,一旦设定,以后不能修改.
        ///
        /// </summary>
        public string Name
        {
            get{return m_Name;}
            set{
                /// 标识名称.只是允许使用字母数字和下划线,一旦设定,以后不能修改.
                m_Name = value;
            }
        }
        #endregion

        #region 显示名称 DisplayName
        public const string __DisplayName = "DisplayName";//显示名称 列名
        public const int DisplayName_MixLength = 2;//显示名称 CanEmpty=False
        public const int DisplayName_MaxLength = 255;//显示名称 MixLength<MaxLength
        public const string DisplayName_SafeLevel = "1111000";//显示名称安全过滤及验证级别
        private string m_DisplayName;//显示名称 实体模型变量
        /// <summary>
        /// 显示名称
        /// 会显示在页面上的名称.如 "顶级频道"
        ///
        /// </summary>
        public string DisplayName
        {
            get{return m_DisplayName;}
            set{
                /// 会显示在页面上的名称.如 "顶级频道"
                m_DisplayName = value;
            }
        }
        #endregion

        #region 描述 Description
        public const string __Description = "Description";//描述 列名
        public const int Description_MixLength = 0;//描述
        public const int Description_MaxLength = 4000;//描述
        public const string Description_SafeLevel = "1111000";//描述安全过滤及验证级别
        private string m_Description;//描述 实体模型变量
        /// <summary>
        /// 描述
        /// 备注说明信息
        ///
        /// </summary>
        public string Description
        {
            get{return m_Description;}
            set{
                /// 备注说明信息
                m_Description = value;
            }
        }
        #endregion

        #region 可见 Visible
        public const string __Visible = "Visible";//可见 列名
        private bool m_Visible;//可见 实体模型变量
        /// <summary>
        /// 可见
        /// 是否可见
        ///
        /// </summary>
        public bool Visible
        {
            get{return m_Visible;}
            set{
                /// 是否可见
                m_Visible = value;
            }
        }
        #endregion

        #region 集合 IsAggregated
        public const string __IsAggregated = "IsAggregated";//集合 列名
        private bool m_IsAggregated;//集合 实体模型变量
        /// <summary>
        /// 集合
        /// 是否汇总显示
        ///
        /// </summary>
        public bool IsAggregated
        {
            get{return m_IsAggregated;}
            set{
                /// 是否汇总显示
                m_IsAggregated = value;
            }
        }
        #endregion

        #region 排序 Order
        public const string __Order = "Order";//排序 列名
        public const int Order_MixValue = Int32.MinValue;//排序
        public const int Order_MaxValue = Int32.MaxValue;//排序
        private int m_Order;//排序 实体模型变量
        /// <summary>
        /// 排序
        /// 从小到大排序
        ///
        /// </summary>
        public int Order
        {
            get{return m_Order;}
            set{
                /// 从小到大排序
                m_Order = value;
            }
        }
        #endregion

    }
}
