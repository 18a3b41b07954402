/*
 * Holds one link record of a blog as a serializable data object: fourteen private fields, each
 * exposed through a property that only stores and returns it. Each field has a string constant
 * holding the exact property name. Numeric fields also have _MixValue/_MaxValue bounds, and string
 * fields have _MixLength/_MaxLength limits and a _SafeLevel code. Nothing in the class applies
 * those constants, so the properties accept any value of their type.
 */
using System;
namespace Braletro.Blog.Plugins.RenteVex.Entity
{
	/// <summary>
	/// 链接实体类
	/// </summary>
	[Serializable]
	public class bgLink : Braletro.Common.Entity.BaseClass
	{
		/// <summary>
		/// The constructor sets nothing, so a new instance has 0 in every numeric field, false in
		/// Visible and null in every string. BlogID and CategoryID then sit at 0, below their lower
		/// bound of 1.
		/// </summary>
		public bgLink()
		{}
		
        /// <summary>
        /// 所属博客ID 大小：1-2147483647
        /// </summary>
        public const string __BlogID = "BlogID";
		/// <summary>
		/// The upper bound 2147483647 equals int.MaxValue, so only the lower bound of 1 excludes
		/// anything: it rules out 0 and negative IDs.
		/// </summary>
		public const int BlogID_MixValue = 1;
		public const int BlogID_MaxValue = 2147483647;
		
        /// <summary>
        /// 所属分类ID 大小：1-2147483647
        /// </summary>
        public const string __CategoryID = "CategoryID";
		public const int CategoryID_MixValue = 1;
		public const int CategoryID_MaxValue = 2147483647;
		
        /// <summary>
        /// 等级 大小：-32768-32767
        /// </summary>
        public const string __Rating = "Rating";
		/// <summary>
		/// -32768 and 32767 are short.MinValue and short.MaxValue, so every value a short can hold
		/// lies within these bounds.
		/// </summary>
		public const short Rating_MixValue = -32768;
		public const short Rating_MaxValue = 32767;
		
        /// <summary>
        /// 排序 大小：-2147483648-2147483647
        /// </summary>
        public const string __Order = "Order";
		/// <summary>
		/// These bounds are int.MinValue and int.MaxValue, so no int value of Order falls outside
		/// them.
		/// </summary>
		public const int Order_MixValue = -2147483648;
		public const int Order_MaxValue = 2147483647;
		
        /// <summary>
        /// 是否可见
        /// </summary>
        public const string __Visible = "Visible";
		
        /// <summary>
        /// 链接名称 大小：1-120
        /// </summary>
        public const string __Name = "Name";
		/// <summary>
		/// A minimum length of 1 marks Name as required. Icon, Image and the other optional strings
		/// use 0, which permits an empty value.
		/// </summary>
		public const int Name_MixLength = 1;
		public const int Name_MaxLength = 120;
		/// <summary>
		/// Each string field pairs its length limits with a seven-character _SafeLevel code. Most
		/// fields share the value shown here.
		/// </summary>
		public const string Name_SafeLevel = "1111100";
		
        /// <summary>
        /// 链接URL 大小：1-255
        /// </summary>
        public const string __Url = "Url";
		public const int Url_MixLength = 1;
		public const int Url_MaxLength = 255;
		public const string Url_SafeLevel = "1111100";
		
        /// <summary>
        /// 链接图标 大小：0-60
        /// </summary>
        public const string __Icon = "Icon";
		public const int Icon_MixLength = 0;
		public const int Icon_MaxLength = 60;
		public const string Icon_SafeLevel = "1111100";
		
        /// <summary>
        /// 链接图片 大小：0-255
        /// </summary>
        public const string __Image = "Image";
		public const int Image_MixLength = 0;
		public const int Image_MaxLength = 255;
		public const string Image_SafeLevel = "1111100";
		
        /// <summary>
        /// 链接打开方式 大小：0-20
        /// </summary>
        public const string __Target = "Target";
		public const int Target_MixLength = 0;
		public const int Target_MaxLength = 20;
		/// <summary>
		/// Target's code differs from Name's in its sixth character, and Rel uses the same code as
		/// Target.
		/// </summary>
		public const string Target_SafeLevel = "1111110";
		
        /// <summary>
        /// 链接描述 大小：0-255
        /// </summary>
        public const string __Description = "Description";
		public const int Description_MixLength = 0;
		public const int Description_MaxLength = 255;
		public const string Description_SafeLevel = "1111100";
		
        /// <summary>
        /// 链接关系 大小：0-255
        /// </summary>
        public const string __Rel = "Rel";
		public const int Rel_MixLength = 0;
		public const int Rel_MaxLength = 255;
		public const string Rel_SafeLevel = "1111110";
		
        /// <summary>
        /// RssUrl 大小：0-255
        /// </summary>
        public const string __RssUrl = "RssUrl";
		public const int RssUrl_MixLength = 0;
		public const int RssUrl_MaxLength = 255;
		public const string RssUrl_SafeLevel = "1111100";
		
        /// <summary>
        /// 备注 大小：0-4000
        /// </summary>
        public const string __Notes = "Notes";
		public const int Notes_MixLength = 0;
		public const int Notes_MaxLength = 4000;
		/// <summary>
		/// Notes allows the longest text, up to 4000 characters, and its code differs from every
		/// other field's.
		/// </summary>
		public const string Notes_SafeLevel = "1100000";
		/// <summary>
		/// These backing fields are what runtime serialization of a [Serializable] type stores,
		/// private members included.
		/// </summary>
		private int m_BlogID;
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
        
		/// <summary>
		/// 所属博客ID
		/// </summary>
        public int BlogID
        {
            // The setter stores the value without checking it, so a BlogID of 0 or less is kept as
            // given.
            set { m_BlogID = value; }
            get { return m_BlogID; }
        }
        
        
		/// <summary>
		/// 所属分类ID
		/// </summary>
        public int CategoryID
        {
            set { m_CategoryID = value; }
            get { return m_CategoryID; }
        }
        
        
		/// <summary>
		/// 等级
		/// </summary>
        public short Rating
        {
            set { m_Rating = value; }
            get { return m_Rating; }
        }
        
        
		/// <summary>
		/// 排序
		/// </summary>
        public int Order
        {
            set { m_Order = value; }
            get { return m_Order; }
        }
        
        
		/// <summary>
		/// 是否可见
		/// </summary>
        public bool Visible
        {
            // Visible has no bounds constants, because a bool has only two values.
            set { m_Visible = value; }
            get { return m_Visible; }
        }
        
        
		/// <summary>
		/// 链接名称
		/// </summary>
        public string Name
        {
            // The setter accepts null or any length, including text longer than Name_MaxLength of
            // 120.
            set { m_Name = value; }
            get { return m_Name; }
        }
        
        
		/// <summary>
		/// 链接URL
		/// </summary>
        public string Url
        {
            set { m_Url = value; }
            get { return m_Url; }
        }
        
        
		/// <summary>
		/// 链接图标
		/// </summary>
        public string Icon
        {
            set { m_Icon = value; }
            get { return m_Icon; }
        }
        
        
		/// <summary>
		/// 链接图片
		/// </summary>
        public string Image
        {
            set { m_Image = value; }
            get { return m_Image; }
        }
        
        
		/// <summary>
		/// 链接打开方式
		/// </summary>
        public string Target
        {
            set { m_Target = value; }
            get { return m_Target; }
        }
        
        
		/// <summary>
		/// 链接描述
		/// </summary>
        public string Description
        {
            set { m_Description = value; }
            get { return m_Description; }
        }
        
        
		/// <summary>
		/// 链接关系
		/// </summary>
        public string Rel
        {
            set { m_Rel = value; }
            get { return m_Rel; }
        }
        
        
		/// <summary>
		/// RssUrl
		/// </summary>
        public string RssUrl
        {
            set { m_RssUrl = value; }
            get { return m_RssUrl; }
        }
        
        
		/// <summary>
		/// 备注
		/// </summary>
        public string Notes
        {
            // Like every other string property, Notes returns exactly what was last assigned, or
            // null if nothing was assigned.
            set { m_Notes = value; }
            get { return m_Notes; }
        }
        
        
	}
}
