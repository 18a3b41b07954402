/*
 * Holds one blog's link category settings: its name, its icon, which link details to show, how
 * many links to list and how its links are sorted. Instances are marked serializable and are
 * cached whole by Cache.bgLinkCategory under their ID, which comes from the base class. The
 * constants pair each property name with its allowed bounds and a safe-level string of the same
 * form that Link passes to SafeFilter.
 */
using System;

using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.DataAccess;

namespace Braletro.Blog.Plugins.RenteVex.Entity
{
    /// <summary>
    /// bgLinkCategory实体类
    /// </summary>
    [Serializable]
    public class bgLinkCategory : BaseClass
    {
        #region 属性名常量
		/// <summary>
		/// The double-underscore constants hold the exact public property names; for example,
		/// __SortOrder is "SortOrder". Minimum bounds use the spelling Mix.
		/// </summary>
		public const string __BlogID = "BlogID";
		public const int BlogID_MixValue = 1;
		/// <summary>
		/// 2147483647 equals int.MaxValue, so every BlogID of 1 or more lies within range.
		/// </summary>
		public const int BlogID_MaxValue = 2147483647;
		public const string __Name = "Name";
		public const int Name_MixLength = 1;
		public const int Name_MaxLength = 60;
		public const string Name_SafeLevel = "1111100";
		public const string __ShowImages = "ShowImages";
		public const string __ShowDescription = "ShowDescription";
		public const string __ShowRating = "ShowRating";
		public const string __ShowUpdated = "ShowUpdated";
		public const string __SortAsc = "SortAsc";
		public const string __SortOrder = "SortOrder";
		/// <summary>
		/// SortOrder may be empty. Link.OrderBuild treats an empty value as unset and then falls
		/// back to Rating.
		/// </summary>
		public const int SortOrder_MixLength = 0;
		public const int SortOrder_MaxLength = 60;
		public const string SortOrder_SafeLevel = "1111110";
		public const string __Icon = "Icon";
		public const int Icon_MixLength = 0;
		public const int Icon_MaxLength = 60;
		public const string Icon_SafeLevel = "1111100";
		public const string __ListLimit = "ListLimit";
		/// <summary>
		/// The ListLimit range runs from -1 up to the largest short value, 32767.
		/// </summary>
		public const short ListLimit_MixValue = -1;
		public const short ListLimit_MaxValue = 32767;
        #endregion

        #region 私有变量

        private int m_BlogID;
        private string m_Name;
        private bool m_ShowImages;
        private bool m_ShowDescription;
        private bool m_ShowRating;
        private bool m_ShowUpdated;
        /// <summary>
        /// Link.OrderBuild copies these two values onto a Link instance that has no sort set yet.
        /// SortOrder must therefore name a bgLink property, because QueryBuild prefixes it with
        /// "bgLink." to build the ORDER BY.
        /// </summary>
        private bool m_SortAsc;
        private string m_SortOrder;
        private string m_Icon;
        private short m_ListLimit;

        #endregion
        
		#region 公共属性
		/// <summary>
        /// 所属博客ID
        /// </summary>
        public int BlogID
		{
			get { return m_BlogID; }
			set { m_BlogID = value; }
        }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
        }
        /// <summary>
        /// 显示头像
        /// </summary>
        public bool ShowImages
		{
			get { return m_ShowImages; }
			set { m_ShowImages = value; }
        }
        /// <summary>
        /// 显示描述
        /// </summary>
        public bool ShowDescription
		{
			get { return m_ShowDescription; }
			set { m_ShowDescription = value; }
        }
        /// <summary>
        /// 显示评级
        /// </summary>
        public bool ShowRating
		{
			get { return m_ShowRating; }
			set { m_ShowRating = value; }
        }
        /// <summary>
        /// 显示更新时间
        /// </summary>
        public bool ShowUpdated
		{
			get { return m_ShowUpdated; }
			set { m_ShowUpdated = value; }
        }
        /// <summary>
        /// 顺序升降排列
        /// </summary>
        public bool SortAsc
		{
			// Its meaning depends on SortOrder: it only takes effect in Link when SortOrder is
			// non-empty.
			get { return m_SortAsc; }
			set { m_SortAsc = value; }
        }
        /// <summary>
        /// 排序顺序
        /// </summary>
        public string SortOrder
		{
			get { return m_SortOrder; }
			set { m_SortOrder = value; }
        }
        /// <summary>
        /// 分类图标
        /// </summary>
        public string Icon
		{
			get { return m_Icon; }
			set { m_Icon = value; }
        }
        /// <summary>
        /// 每个分类显示数量(-1不限制)
        /// </summary>
        public short ListLimit
		{
			get { return m_ListLimit; }
			set { m_ListLimit = value; }
        }
        #endregion
    }
}
