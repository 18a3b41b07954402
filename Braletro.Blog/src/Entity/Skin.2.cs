/*
 * Holds the descriptive data for one skin as seven string properties, each backed by its own
 * private field. The class has no logic and no validation; the setters store any value, including
 * null. For each property, the public constants give a minimum length, a maximum length and a
 * SafeLevel string that other code can check against. Every property starts as null, because the
 * constructor sets nothing.
 */
using System;

namespace Braletro.Blog.Entity
{
    /// <summary>
    /// 此类为Skin实体类。
    /// </summary>
	public class Skin
	{
        #region -- 构造函数 --
        /// <summary>
        /// 空构造函数。
        /// </summary>
		public Skin()
		{
        }
        #endregion

        #region -- 公共常量 --
        /// <summary>
        /// 属性的常量表示。
        /// </summary>
		public const Int32 SkinName_MixLength = 1;
		/// <summary>
		/// SkinName and SkinPath are the only properties with minimum 1; every other property in
		/// this class allows length 0.
		/// </summary>
		public const Int32 SkinName_MaxLength = 255;
		/// <summary>
		/// All seven SafeLevel constants in this class hold the same string.
		/// </summary>
		public const string SkinName_SafeLevel = "1111110";
		public const Int32 SkinPath_MixLength = 1;
		public const Int32 SkinPath_MaxLength = 255;
		public const string SkinPath_SafeLevel = "1111110";
		public const Int32 Description_MixLength = 0;
		public const Int32 Description_MaxLength = 255;
		public const string Description_SafeLevel = "1111110";
		/// <summary>
		/// IssueDate is kept as a string, so its bounds are length limits, not date limits.
		/// </summary>
		public const Int32 IssueDate_MixLength = 0;
		public const Int32 IssueDate_MaxLength = 255;
		public const string IssueDate_SafeLevel = "1111110";
		public const Int32 AuthorName_MixLength = 0;
		public const Int32 AuthorName_MaxLength = 255;
		public const string AuthorName_SafeLevel = "1111110";
		public const Int32 AuthorMail_MixLength = 0;
		public const Int32 AuthorMail_MaxLength = 255;
		public const string AuthorMail_SafeLevel = "1111110";
		public const Int32 AuthorURL_MixLength = 0;
		public const Int32 AuthorURL_MaxLength = 255;
		public const string AuthorURL_SafeLevel = "1111110";
    	#endregion

    	#region -- 私有变量 --
		/// <summary>
		/// The fields are unset until the matching property is assigned, so a reader must expect
		/// null.
		/// </summary>
		private String	m_SkinName;
		private String	m_SkinPath;
		private String	m_Description;
		private String	m_IssueDate;
		private String	m_AuthorName;
		private String	m_AuthorMail;
		private String	m_AuthorURL;
		#endregion

        #region -- 属性 --
        /// <summary>
        /// 样式名称
        /// </summary>
        public String SkinName
		{
            // The getter returns the field as stored; no length or SafeLevel constant is applied
            // here.
            get{ return m_SkinName; }
			set{ m_SkinName = value;}
        }

        /// <summary>
        /// 样式路径
        /// </summary>
        public String SkinPath
		{
            get{ return m_SkinPath; }
			set{ m_SkinPath = value;}
        }

        /// <summary>
        /// 说明
        /// </summary>
        public String Description
		{
            get{ return m_Description; }
			set{ m_Description = value;}
        }

        /// <summary>
        /// 发布日期
        /// </summary>
        public String IssueDate
		{
            get{ return m_IssueDate; }
			set{ m_IssueDate = value;}
        }

        /// <summary>
        /// 作者名称
        /// </summary>
        public String AuthorName
		{
            get{ return m_AuthorName; }
			set{ m_AuthorName = value;}
        }

        /// <summary>
        /// 作者邮箱
        /// </summary>
        public String AuthorMail
		{
            get{ return m_AuthorMail; }
			set{ m_AuthorMail = value;}
        }

        /// <summary>
        /// 作者网址
        /// </summary>
        public String AuthorURL
		{
            get{ return m_AuthorURL; }
			set{ m_AuthorURL = value;}
        }
        #endregion
	}
}
