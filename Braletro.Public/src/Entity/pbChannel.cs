/*
 * Holds one channel record as plain properties over private fields. Constants name each field and
 * give its length limits, value range and safe-level string. The class is serializable and derives
 * from BaseClass in Braletro.Common.Entity.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
	/// <summary>
	/// 频道。
	/// </summary>
	[Serializable]
	public class pbChannel:BaseClass
	{
		#region "变量类型及长度定义"
		/// <summary>
		/// 频道英文名称。字段的名称常量。
		/// </summary>
		public const string __Name = "Name";
		/// <summary>
		/// 频道英文名称。字段的最小字符数。
		/// </summary>
		public const int Name_MixLength = 1;
		/// <summary>
		/// 频道英文名称。字段的最大字符数。
		/// </summary>
		public const int Name_MaxLength = 20;
		/// <summary>
		/// 频道英文名称。字段的安全等级。
		/// </summary>
		public const string Name_SafeLevel = "1111110";
		/// <summary>
		/// 频道显示名称。字段的名称常量。
		/// </summary>
		public const string __DisplayName = "DisplayName";
		/// <summary>
		/// 频道显示名称。字段的最小字符数。
		/// </summary>
		public const int DisplayName_MixLength = 2;
		/// <summary>
		/// 频道显示名称。字段的最大字符数。
		/// </summary>
		public const int DisplayName_MaxLength = 255;
		/// <summary>
		/// 频道显示名称。字段的安全等级。
		/// </summary>
		public const string DisplayName_SafeLevel = "1111000";
		/// <summary>
		/// 频道描述信息。字段的名称常量。
		/// </summary>
		public const string __Description = "Description";
		/// <summary>
		/// 频道描述信息。字段的最小字符数。
		/// </summary>
		public const int Description_MixLength = 0;
		/// <summary>
		/// 频道描述信息。字段的最大字符数。
		/// </summary>
		public const int Description_MaxLength = 4000;
		/// <summary>
		/// 频道描述信息。字段的安全等级。
		/// </summary>
		public const string Description_SafeLevel = "1111000";
		/// <summary>
		/// 是否显示。字段的名称常量。
		/// </summary>
		public const string __Visible = "Visible";
		/// <summary>
		/// 是否允许聚合。字段的名称常量。
		/// </summary>
		public const string __IsAggregated = "IsAggregated";
		/// <summary>
		/// 频道顺序。字段的名称常量。
		/// </summary>
		public const string __Order = "Order";
		/// <summary>
		/// 频道顺序。字段的类型最小值。
		/// </summary>
		public const int Order_MixValue = -2147483648;
		/// <summary>
		/// 频道顺序。字段的类型最大值。
		/// </summary>
		public const int Order_MaxValue = 2147483647;
		#endregion
		#region "Private Fields"
		/// <summary>
		/// The setters store values exactly as given and check none of the length or safe-level
		/// constants above. A Name over 20 characters or an empty DisplayName is accepted here.
		/// </summary>
		private string m_Name;
		private string m_DisplayName;
		private string m_Description;
		private bool m_Visible;
		private bool m_IsAggregated;
		/// <summary>
		/// Order_MixValue and Order_MaxValue equal int.MinValue and int.MaxValue, so any int is
		/// within range.
		/// </summary>
		private int m_Order;
		#endregion

		#region "Property Access Methods"
		/// <summary>
		/// 频道英文名称。
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}
		/// <summary>
		/// 频道显示名称。
		/// </summary>
		public string DisplayName
		{
			get
			{
				return m_DisplayName;
			}
			set
			{
				m_DisplayName = value;
			}
		}
		/// <summary>
		/// 频道描述信息。
		/// </summary>
		public string Description
		{
			get
			{
				// The minimum of 0 for Description means an empty description is within limits.
				return m_Description;
			}
			set
			{
				m_Description = value;
			}
		}
		/// <summary>
		/// 是否显示。
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_Visible;
			}
			// Visible and IsAggregated are false on a new record until set.
			set
			{
				m_Visible = value;
			}
		}
		/// <summary>
		/// 是否允许聚合。
		/// </summary>
		public bool IsAggregated
		{
			get
			{
				return m_IsAggregated;
			}
			set
			{
				m_IsAggregated = value;
			}
		}
		/// <summary>
		/// 频道顺序。
		/// </summary>
		public int Order
		{
			get
			{
				return m_Order;
			}
			set
			{
				m_Order = value;
			}
		}
		#endregion
	}
}
