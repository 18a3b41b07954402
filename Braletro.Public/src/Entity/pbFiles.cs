/*
 * Serializable file record entity: parent, category and owning member IDs, a view count, and the
 * file's name, storage path, type, size, description and tag. Its properties only get and set
 * private fields. Each field has a public name constant. It also has either an integer range
 * (_MixValue to _MaxValue) or a length range (_MixLength to _MaxLength) with a _SafeLevel string.
 * Callers can therefore name fields and check their limits from one place.
 */
using System;
using System.Xml.Serialization;
using Braletro.Common.Entity;
namespace Braletro.Public.Entity
{
	/// <summary>
	/// 公共模块-文件资料
	/// </summary>
	[Serializable]
   public class pbFiles : BaseClass
	{
        // __ParentID
        //父ID
        public const string __ParentID = "ParentID";
        /// <summary>
        /// ParentID and CategoryID may be 0, while MemberID is bounded from 1.
        /// </summary>
        public const Int32 ParentID_MixValue = 0;
        public const Int32 ParentID_MaxValue = Int32.MaxValue;

        // __CategoryID
        //分类ID
        public const string __CategoryID = "CategoryID";
        public const Int32 CategoryID_MixValue = 0;
        public const Int32 CategoryID_MaxValue = Int32.MaxValue;

        // __MemberID
        //会员ID
        public const string __MemberID = "MemberID";
        public const Int32 MemberID_MixValue = 1;
        public const Int32 MemberID_MaxValue = Int32.MaxValue;

        // __ViewNum
        //浏览量
        public const string __ViewNum = "ViewNum";
        /// <summary>
        /// ViewNum and FileSize are both bounded from 0 to Int32.MaxValue.
        /// </summary>
        public const Int32 ViewNum_MixValue = 0;
        public const Int32 ViewNum_MaxValue = Int32.MaxValue;

        // __FileName
        //文件名
        public const string __FileName = "FileName";
        /// <summary>
        /// FileName, FilePath and FileType each need at least one character; FileName and FileType
        /// allow 60 characters and FilePath allows 255.
        /// </summary>
        public const int FileName_MixLength = 1;
        public const int FileName_MaxLength = 60;
        public const string FileName_SafeLevel = "1111110";

        // __FilePath
        //文件存储路径
        public const string __FilePath = "FilePath";
        public const int FilePath_MixLength = 1;
        public const int FilePath_MaxLength = 255;
        public const string FilePath_SafeLevel = "1111110";

        // __FileType
        //文件类型
        public const string __FileType = "FileType";
        public const int FileType_MixLength = 1;
        public const int FileType_MaxLength = 60;
        /// <summary>
        /// FileType's _SafeLevel string differs from those of the other text fields.
        /// </summary>
        public const string FileType_SafeLevel = "1111100";

        // __FileSize
        //文件大小
        public const string __FileSize = "FileSize";
        public const Int32 FileSize_MixValue = 0;
        public const Int32 FileSize_MaxValue = Int32.MaxValue;

        // __Description
        //描述
        public const string __Description = "Description";
        /// <summary>
        /// Description and Tag may be empty and allow up to 255 characters each.
        /// </summary>
        public const int Description_MixLength = 0;
        public const int Description_MaxLength = 255;
        public const string Description_SafeLevel = "1111110";

        // __Tag
        //标签
        public const string __Tag = "Tag";
        public const int Tag_MixLength = 0;
        public const int Tag_MaxLength = 255;
        public const string Tag_SafeLevel = "1111110";

        #region Model
        private Int32 m_ParentID;
        private Int32 m_CategoryID;
        private Int32 m_MemberID;
        private Int16 m_ViewNum;
        private string m_FileName;
        private string m_FilePath;
        private string m_FileType;
        /// <summary>
        /// FileSize is an Int32, so a size can reach Int32.MaxValue, as its bound constant states.
        /// </summary>
        private Int32 m_FileSize;
        private string m_Description;
        private string m_Tag;
        /// <summary>
		/// 父ID
		/// </summary>
		public Int32 ParentID 
        {
			get{ return m_ParentID;}
			set{ m_ParentID = value;}
        }

        /// <summary>
		/// 分类ID
		/// </summary>
		public Int32 CategoryID 
        {
			get{ return m_CategoryID;}
			set{ m_CategoryID = value;}
        }

        /// <summary>
		/// 会员ID
		/// </summary>
		public Int32 MemberID 
        {
			get{ return m_MemberID;}
			set{ m_MemberID = value;}
        }

        /// <summary>
		/// 浏览量
		/// </summary>
		public Int16 ViewNum 
        {
			get{ return m_ViewNum;}
			set{ m_ViewNum = value;}
        }

        /// <summary>
		/// 文件名
		/// </summary>
		public string FileName 
        {
			get{ return m_FileName;}
			set{ m_FileName = value;}
        }

        /// <summary>
		/// 文件存储路径
		/// </summary>
		public string FilePath 
        {
			get{ return m_FilePath;}
			set{ m_FilePath = value;}
        }

        /// <summary>
		/// 文件类型
		/// </summary>
		public string FileType 
        {
			get{ return m_FileType;}
			set{ m_FileType = value;}
        }

        /// <summary>
		/// 文件大小
		/// </summary>
		public Int32 FileSize 
        {
			get{ return m_FileSize;}
			set{ m_FileSize = value;}
        }

        /// <summary>
		/// 描述
		/// </summary>
		public string Description 
        {
			get{ return m_Description;}
			set{ m_Description = value;}
        }

        /// <summary>
		/// 标签
		/// </summary>
		public string Tag 
        {
			get{ return m_Tag;}
			set{ m_Tag = value;}
        }
        #endregion Model
	}
}
