using System;
using Caltenix.DataType;
using Braletro.Common.ORMap;
using Braletro.Common.Entity;
using Braletro.Common.Exception;

namespace Braletro.Public.Entity
{
	
	/// <summary>
	/// 友情链接分类体系数据实体
	/// </summary>
	[Serializable]
	public class pbLinkCategory : BaseClass
	{
        /// <summary>
        /// 分类名称 映射字段名
        /// </summary>
		public const string __Name = "Name";		
		
		/// <summary>
        /// 分类名称，不允许为空约束 的取值范围下限 
		/// </summary>
        public const int Name_MixLength = 1;
		
		/// <summary>
        /// 分类名称，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int Name_MaxLength = 60;
		
		
		/// <summary>
		/// 安全等级设置 1111100：不做敏感词过滤 
		/// </summary>
		public const string Name_SafeLevel = "1111100";
		/// <summary>
        /// 显示栏目图片 映射字段名
        /// </summary>
		public const string __ShowImages = "ShowImages";		
		
		
		/// <summary>
        /// 显示栏目描述 映射字段名
        /// </summary>
		public const string __ShowDescription = "ShowDescription";		
		
		
		/// <summary>
        /// 显示评价 映射字段名
        /// </summary>
		public const string __ShowRating = "ShowRating";		
		
		
		/// <summary>
        /// 显示最后更新时间 映射字段名
        /// </summary>
		public const string __ShowUpdated = "ShowUpdated";		
		
		
		/// <summary>
        /// 是否升序 映射字段名
        /// </summary>
		public const string __SortAsc = "SortAsc";		
		
		
		/// <summary>
        /// 排序顺序 映射字段名
        /// </summary>
		public const string __SortOrder = "SortOrder";		
		
		/// <summary>
        /// 排序顺序，允许为空约束 的取值范围下限 
		/// </summary>
        public const int SortOrder_MixLength = 0;
		
		/// <summary>
        /// 排序顺序，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int SortOrder_MaxLength = 60;
		
		
		/// <summary>
		/// 安全等级设置 1111110：不做SQL注入检查 
		/// </summary>
		public const string SortOrder_SafeLevel = "1111110";
		/// <summary>
        /// 分类LOGO 映射字段名
        /// </summary>
		public const string __Icon = "Icon";		
		
		/// <summary>
        /// 分类LOGO，允许为空约束 的取值范围下限 
		/// </summary>
        public const int Icon_MixLength = 0;
		
		/// <summary>
        /// 分类LOGO，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int Icon_MaxLength = 60;
		
		
		/// <summary>
		/// 安全等级设置 1111100：不做敏感词过滤 
		/// </summary>
		public const string Icon_SafeLevel = "1111100";
		/// <summary>
        /// 数量限制 映射字段名
        /// </summary>
		public const string __ListLimit = "ListLimit";		
		
		/// <summary>
        /// 数量限制 的取值范围下限 
		/// </summary>
        public const short ListLimit_MixValue = -1;
		
		/// <summary>
        /// 数量限制 的取值范围上限 
		/// </summary>
		public const short ListLimit_MaxValue = 32767;
        private string m_Name;

        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name
		{
			get { return m_Name; }
			set { m_Name = value;}
		}
        private bool m_ShowImages;

        /// <summary>
        /// 显示栏目图片
        /// </summary>
        public bool ShowImages
		{
			get { return m_ShowImages; }
			set { m_ShowImages = value;}
		}
        private bool m_ShowDescription;

        /// <summary>
        /// 显示栏目描述
        /// </summary>
        public bool ShowDescription
		{
			get { return m_ShowDescription; }
			set { m_ShowDescription = value;}
		}
        private bool m_ShowRating;

        /// <summary>
        /// 显示评价
        /// </summary>
        public bool ShowRating
		{
			get { return m_ShowRating; }
			set { m_ShowRating = value;}
		}
        private bool m_ShowUpdated;

        /// <summary>
        /// 显示最后更新时间
        /// </summary>
        public bool ShowUpdated
		{
			get { return m_ShowUpdated; }
			set { m_ShowUpdated = value;}
		}
        private bool m_SortAsc;

        /// <summary>
        /// 是否升序
        /// </summary>
        public bool SortAsc
		{
			get { return m_SortAsc; }
			set { m_SortAsc = value;}
		}
        private string m_SortOrder;

        /// <summary>
        /// 排序顺序
        /// </summary>
        public string SortOrder
		{
			get { return m_SortOrder; }
			set { m_SortOrder = value;}
		}
        private string m_Icon;

        /// <summary>
        /// 分类LOGO
        /// </summary>
        public string Icon
		{
			get { return m_Icon; }
			set { m_Icon = value;}
		}
        private short m_ListLimit;

        /// <summary>
        /// 数量限制
        /// </summary>
        public short ListLimit
		{
			get { return m_ListLimit; }
			set { m_ListLimit = value;}
		}
	}
}
