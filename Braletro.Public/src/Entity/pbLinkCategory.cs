/*
 * Holds one link category: its name, switches for showing images, description, rating and update
 * time, sort settings, an icon and a list limit. Each property is paired with a name constant and,
 * where given, length or value bounds and a safe level string. The setters do not enforce these
 * bounds.
 */
using System;

namespace Braletro.Public.Entity
{
	[Serializable]
	public class pbLinkCategory : Braletro.Common.Entity.BaseClass
	{
		public pbLinkCategory()
		{
		}

	   	#region 属性

		public const string __Name = "Name";

		/// <summary>
		/// Category names are limited to 1 to 60 characters, half the limit for a link name.
		/// </summary>
		public const int Name_MixLength = 1;
		public const int Name_MaxLength = 60;

		public const string Name_SafeLevel = "1111100";

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public const string __ShowImages = "ShowImages";

		public bool ShowImages
		{
			get { return m_ShowImages; }
			set { m_ShowImages = value; }
		}

		public const string __ShowDescription = "ShowDescription";

		public bool ShowDescription
		{
			get { return m_ShowDescription; }
			set { m_ShowDescription = value; }
		}

		public const string __ShowRating = "ShowRating";

		public bool ShowRating
		{
			get { return m_ShowRating; }
			set { m_ShowRating = value; }
		}

		public const string __ShowUpdated = "ShowUpdated";

		public bool ShowUpdated
		{
			get { return m_ShowUpdated; }
			set { m_ShowUpdated = value; }
		}

		public const string __SortAsc = "SortAsc";

		public bool SortAsc
		{
			get { return m_SortAsc; }
			set { m_SortAsc = value; }
		}

		public const string __SortOrder = "SortOrder";

		/// <summary>
		/// SortOrder is stored as text of 0 to 60 characters.
		/// </summary>
		public const int SortOrder_MixLength = 0;
		public const int SortOrder_MaxLength = 60;

		public const string SortOrder_SafeLevel = "1111110";

		public string SortOrder
		{
			get { return m_SortOrder; }
			set { m_SortOrder = value; }
		}

		public const string __Icon = "Icon";

		public const int Icon_MixLength = 0;
		public const int Icon_MaxLength = 60;

		public const string Icon_SafeLevel = "1111100";

		public string Icon
		{
			get { return m_Icon; }
			set { m_Icon = value; }
		}

		public const string __ListLimit = "ListLimit";

		/// <summary>
		/// ListLimit bounds run from -1 up to short.MaxValue.
		/// </summary>
		public const short ListLimit_MixValue = -1;
		public const short ListLimit_MaxValue = 32767;

		public short ListLimit
		{
			get { return m_ListLimit; }
			set { m_ListLimit = value; }
		}

	   	#endregion

		#region 私有变量

		/// <summary>
		/// Strings start as null and the switches as false until the setters assign them.
		/// </summary>
		private string m_Name;
		private bool m_ShowImages;
		private bool m_ShowDescription;
		private bool m_ShowRating;
		private bool m_ShowUpdated;
		private bool m_SortAsc;
		private string m_SortOrder;
		private string m_Icon;
		private short m_ListLimit;

		#endregion

	}
}
