/*
 * Holds one link record as a serializable entity with plain get/set properties over private
 * fields. Each property has a string constant that gives its name as text. Most properties also
 * have bound constants: _MixValue and _MaxValue for numbers, _MixLength and _MaxLength for texts,
 * and a _SafeLevel string for texts. The setters enforce none of these bounds, so callers must
 * check values against them.
 */
using System;

namespace Braletro.Public.Entity
{
	[Serializable]
	public class pbLink : Braletro.Common.Entity.BaseClass
	{
		public pbLink()
		{
		}

	   	#region 属性

		public const string __CategoryID = "CategoryID";

		/// <summary>
		/// These bounds require a category ID of at least 1, and the maximum equals int.MaxValue.
		/// </summary>
		public const int CategoryID_MixValue = 1;
		public const int CategoryID_MaxValue = 2147483647;

		public int CategoryID
		{
			get { return m_CategoryID; }
			set { m_CategoryID = value; }
		}

		public const string __Rating = "Rating";

		/// <summary>
		/// Rating bounds span the whole short range.
		/// </summary>
		public const short Rating_MixValue = -32768;
		public const short Rating_MaxValue = 32767;

		public short Rating
		{
			get { return m_Rating; }
			set { m_Rating = value; }
		}

		public const string __Order = "Order";

		/// <summary>
		/// Order bounds span the whole int range, negatives included.
		/// </summary>
		public const int Order_MixValue = -2147483648;
		public const int Order_MaxValue = 2147483647;

		public int Order
		{
			get { return m_Order; }
			set { m_Order = value; }
		}

		public const string __Visible = "Visible";

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; }
		}

		public const string __Name = "Name";

		/// <summary>
		/// Name must have 1 to 120 characters.
		/// </summary>
		public const int Name_MixLength = 1;
		public const int Name_MaxLength = 120;

		public const string Name_SafeLevel = "1111100";

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public const string __Url = "Url";

		/// <summary>
		/// Url, like Name, cannot be empty and is limited to 255 characters.
		/// </summary>
		public const int Url_MixLength = 1;
		public const int Url_MaxLength = 255;

		public const string Url_SafeLevel = "1111100";

		public string Url
		{
			get { return m_Url; }
			set { m_Url = value; }
		}

		public const string __Icon = "Icon";

		/// <summary>
		/// Icon, Image, Target, Description, Rel, RssUrl and Notes have a minimum length of 0, so
		/// they allow empty text.
		/// </summary>
		public const int Icon_MixLength = 0;
		public const int Icon_MaxLength = 60;

		public const string Icon_SafeLevel = "1111100";

		public string Icon
		{
			get { return m_Icon; }
			set { m_Icon = value; }
		}

		public const string __Image = "Image";

		public const int Image_MixLength = 0;
		public const int Image_MaxLength = 255;

		public const string Image_SafeLevel = "1111100";

		public string Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		public const string __Target = "Target";

		public const int Target_MixLength = 0;
		public const int Target_MaxLength = 20;

		public const string Target_SafeLevel = "1111110";

		public string Target
		{
			get { return m_Target; }
			set { m_Target = value; }
		}

		public const string __Description = "Description";

		public const int Description_MixLength = 0;
		public const int Description_MaxLength = 255;

		public const string Description_SafeLevel = "1111000";

		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		public const string __Rel = "Rel";

		public const int Rel_MixLength = 0;
		public const int Rel_MaxLength = 255;

		public const string Rel_SafeLevel = "1111110";

		public string Rel
		{
			get { return m_Rel; }
			set { m_Rel = value; }
		}

		public const string __RssUrl = "RssUrl";

		public const int RssUrl_MixLength = 0;
		public const int RssUrl_MaxLength = 255;

		public const string RssUrl_SafeLevel = "1111100";

		public string RssUrl
		{
			get { return m_RssUrl; }
			set { m_RssUrl = value; }
		}

		public const string __Notes = "Notes";

		public const int Notes_MixLength = 0;
		/// <summary>
		/// Notes allows the longest text, up to 4000 characters.
		/// </summary>
		public const int Notes_MaxLength = 4000;

		public const string Notes_SafeLevel = "1100000";

		public string Notes
		{
			get { return m_Notes; }
			set { m_Notes = value; }
		}

	   	#endregion

		#region 私有变量

		/// <summary>
		/// Backing fields keep their defaults until set: 0 for numbers, false for Visible and null
		/// for strings.
		/// </summary>
		private int m_CategoryID;
		private short m_Rating;
		private int m_Order;
		private bool m_Visible;
		private string m_Name;
		private string m_Url;
		private string m_Icon;
		private string m_Image;
		private string m_Target;
		private string m_Description;
		private string m_Rel;
		private string m_RssUrl;
		private string m_Notes;

		#endregion

	}
}
