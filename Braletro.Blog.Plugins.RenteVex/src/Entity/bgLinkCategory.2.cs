/*
 * Defines a serializable link-category record: a property bag of ten values, each backed by a
 * private field whose setter stores the value unchecked. For each value the class also publishes
 * its name as a string constant and, for some, limits: length or value ranges and a SafeLevel
 * code. The setters do not apply these limits.
 */
using System;
namespace Braletro.Blog.Plugins.RenteVex.Entity
{
	/// <summary>
	/// 链接分类
	/// </summary>
	[Serializable]
	public class bgLinkCategory : Braletro.Common.Entity.BaseClass
	{
		/// <summary>
		/// 所属博客ID
		/// </summary>
		public const string __BlogID = "BlogID";	
		/// <summary>
		/// The lowest BlogID is 1, so 0 or a negative ID lies outside the declared range.
		/// </summary>
		public const int BlogID_MixValue = 1;
		public const int BlogID_MaxValue = int.MaxValue;
		/// <summary>
		/// 链接分类名
		/// </summary>
		public const string __Name = "Name";	
		/// <summary>
		/// Name needs 1 to 60 characters, so an empty name falls outside the range.
		/// </summary>
		public const int Name_MixLength = 1;
		public const int Name_MaxLength = 60;
		public const string Name_SafeLevel = "1111100";
		/// <summary>
		/// 是否显示友情链接图片
		/// </summary>
		public const string __ShowImages = "ShowImages";	
		/// <summary>
		/// 是否显示友情链接说明
		/// </summary>
		public const string __ShowDescription = "ShowDescription";	
		/// <summary>
		/// 是否显示友情链接评级
		/// </summary>
		public const string __ShowRating = "ShowRating";	
		/// <summary>
		/// 是否显示友情链接更新时间
		/// </summary>
		public const string __ShowUpdated = "ShowUpdated";	
		/// <summary>
		/// 排序方式是否为升序
		/// </summary>
		public const string __SortAsc = "SortAsc";	
		/// <summary>
		/// 排序根据
		/// </summary>
		public const string __SortOrder = "SortOrder";	
		/// <summary>
		/// A minimum length of 0 lets SortOrder be empty, matching the empty default key in the
		/// sort-order dictionary.
		/// </summary>
		public const int SortOrder_MixLength = 0;
		public const int SortOrder_MaxLength = 60;
		public const string SortOrder_SafeLevel = "1111110";
		/// <summary>
		/// 链接说明图标URL
		/// </summary>
		public const string __Icon = "Icon";	
		/// <summary>
		/// Icon is optional: length 0 is allowed, up to 60 characters.
		/// </summary>
		public const int Icon_MixLength = 0;
		public const int Icon_MaxLength = 60;
		public const string Icon_SafeLevel = "1111100";
		/// <summary>
		/// 前台列表数
		/// </summary>
		public const string __ListLimit = "ListLimit";	
		/// <summary>
		/// -1 is the lowest allowed ListLimit, one below zero; the maximum 32767 equals
		/// short.MaxValue.
		/// </summary>
		public const short ListLimit_MixValue = -1;
		public const short ListLimit_MaxValue = 32767;
		/// <summary>
		/// The backing fields start at 0, null or false. A new instance therefore lies outside the
		/// BlogID and Name ranges until both are set.
		/// </summary>
		private int m_BlogID;
		private string m_Name;
		private bool m_ShowImages;
		private bool m_ShowDescription;
		private bool m_ShowRating;
		private bool m_ShowUpdated;
		private bool m_SortAsc;
		private string m_SortOrder;
		private string m_Icon;
		private short m_ListLimit;
		public int BlogID
		{
			set
			{
				m_BlogID = value;
			}
			get
			{
				return m_BlogID;
			}
		}
		public string Name
		{
			set
			{
				m_Name = value;
			}
			get
			{
				return m_Name;
			}
		}
		public bool ShowImages
		{
			set
			{
				m_ShowImages = value;
			}
			get
			{
				return m_ShowImages;
			}
		}
		public bool ShowDescription
		{
			set
			{
				m_ShowDescription = value;
			}
			get
			{
				return m_ShowDescription;
			}
		}
		public bool ShowRating
		{
			set
			{
				m_ShowRating = value;
			}
			get
			{
				return m_ShowRating;
			}
		}
		public bool ShowUpdated
		{
			set
			{
				m_ShowUpdated = value;
			}
			get
			{
				return m_ShowUpdated;
			}
		}
		public bool SortAsc
		{
			set
			{
				m_SortAsc = value;
			}
			get
			{
				return m_SortAsc;
			}
		}
		public string SortOrder
		{
			set
			{
				m_SortOrder = value;
			}
			get
			{
				return m_SortOrder;
			}
		}
		public string Icon
		{
			set
			{
				m_Icon = value;
			}
			get
			{
				return m_Icon;
			}
		}
		public short ListLimit
		{
			set
			{
				m_ListLimit = value;
			}
			get
			{
				return m_ListLimit;
			}
		}
	}
}
