/*
 * Serializable guest-book message entity; it is a plain data holder whose properties only get and
 * set private fields. Each field is paired with public constants. One gives the property name as a
 * string. The others give either an integer range (_MixValue to _MaxValue) or a string length
 * range (_MixLength to _MaxLength) plus a _SafeLevel string. Other code can therefore refer to
 * each field and its limits without repeating literals.
 */
using System;
using System.Xml.Serialization;
using Braletro.Common.Entity;
namespace Braletro.Public.Entity
{
	/// <summary>
	/// 公共模块-留言
	/// </summary>
	[Serializable]
   public class pbGuestBook : BaseClass
	{
        // __ModuleType
        //内容模块类型
        public const string __ModuleType = "ModuleType";
        /// <summary>
        /// ModuleType and ModuleID are bounded from 1, so 0 falls outside their range.
        /// </summary>
        public const Int32 ModuleType_MixValue = 1;
        public const Int32 ModuleType_MaxValue = Int32.MaxValue;

        // __ModuleID
        //模块的内容ID
        public const string __ModuleID = "ModuleID";
        public const Int32 ModuleID_MixValue = 1;
        public const Int32 ModuleID_MaxValue = Int32.MaxValue;

        // __ParentID
        //父ID,一般用于回复管理
        public const string __ParentID = "ParentID";
        /// <summary>
        /// ParentID may be 0, unlike ModuleType and ModuleID.
        /// </summary>
        public const Int32 ParentID_MixValue = 0;
        public const Int32 ParentID_MaxValue = Int32.MaxValue;

        // __State
        //留言状态
        public const string __State = "State";
        /// <summary>
        /// State is bounded to the values 1 through 2 only.
        /// </summary>
        public const Int16 State_MixValue = 1;
        public const Int16 State_MaxValue = 2;

        // __AuthorName
        //发表留言者的名字
        public const string __AuthorName = "AuthorName";
        /// <summary>
        /// AuthorName needs at least one and at most 60 characters; AuthorMail, AuthorUrl and
        /// AuthorIP below start from length 0, so they may be empty.
        /// </summary>
        public const int AuthorName_MixLength = 1;
        public const int AuthorName_MaxLength = 60;
        public const string AuthorName_SafeLevel = "1111110";

        // __AuthorMail
        //发表留言者的EMail
        public const string __AuthorMail = "AuthorMail";
        public const int AuthorMail_MixLength = 0;
        public const int AuthorMail_MaxLength = 60;
        public const string AuthorMail_SafeLevel = "1111110";

        // __AuthorUrl
        //发表留言者的URL
        public const string __AuthorUrl = "AuthorUrl";
        public const int AuthorUrl_MixLength = 0;
        /// <summary>
        /// AuthorUrl allows up to 255 characters, while AuthorIP allows only 20.
        /// </summary>
        public const int AuthorUrl_MaxLength = 255;
        public const string AuthorUrl_SafeLevel = "1111110";

        // __AuthorIP
        //IP
        public const string __AuthorIP = "AuthorIP";
        public const int AuthorIP_MixLength = 0;
        public const int AuthorIP_MaxLength = 20;
        public const string AuthorIP_SafeLevel = "1111110";

        // __Title
        //留言标题
        public const string __Title = "Title";
        public const int Title_MixLength = 1;
        public const int Title_MaxLength = 255;
        public const string Title_SafeLevel = "1111110";

        // __Body
        //留言内容
        public const string __Body = "Body";
        /// <summary>
        /// Body needs at least 1 and at most 8000 characters, and its _SafeLevel string differs
        /// from those of the other text fields.
        /// </summary>
        public const int Body_MixLength = 1;
        public const int Body_MaxLength = 8000;
        public const string Body_SafeLevel = "1000000";

        #region Model
        /// <summary>
        /// The private fields below back the properties one to one, and each field has the same
        /// type as its bound constants: Int32, Int16, or a string checked by length.
        /// </summary>
        private Int32 m_ModuleType;
        private Int32 m_ModuleID;
        private Int32 m_ParentID;
        private Int16 m_State;
        private string m_AuthorName;
        private string m_AuthorMail;
        private string m_AuthorUrl;
        private string m_AuthorIP;
        private string m_Title;
        private string m_Body;
        /// <summary>
		/// 内容模块类型
		/// </summary>
		public Int32 ModuleType 
        {
			get{ return m_ModuleType;}
			set{ m_ModuleType = value;}
        }

        /// <summary>
		/// 模块的内容ID
		/// </summary>
		public Int32 ModuleID 
        {
			get{ return m_ModuleID;}
			set{ m_ModuleID = value;}
        }

        /// <summary>
		/// 父ID,一般用于回复管理
		/// </summary>
		public Int32 ParentID 
        {
			get{ return m_ParentID;}
			set{ m_ParentID = value;}
        }

        /// <summary>
		/// 留言状态
		/// </summary>
		public Int16 State 
        {
			get{ return m_State;}
			set{ m_State = value;}
        }

        /// <summary>
		/// 发表留言者的名字
		/// </summary>
		public string AuthorName 
        {
			get{ return m_AuthorName;}
			set{ m_AuthorName = value;}
        }

        /// <summary>
		/// 发表留言者的EMail
		/// </summary>
		public string AuthorMail 
        {
			get{ return m_AuthorMail;}
			set{ m_AuthorMail = value;}
        }

        /// <summary>
		/// 发表留言者的URL
		/// </summary>
		public string AuthorUrl 
        {
			get{ return m_AuthorUrl;}
			set{ m_AuthorUrl = value;}
        }

        /// <summary>
		/// IP
		/// </summary>
		public string AuthorIP 
        {
			get{ return m_AuthorIP;}
			set{ m_AuthorIP = value;}
        }

        /// <summary>
		/// 留言标题
		/// </summary>
		public string Title 
        {
			get{ return m_Title;}
			set{ m_Title = value;}
        }

        /// <summary>
		/// 留言内容
		/// </summary>
		public string Body 
        {
			get{ return m_Body;}
			set{ m_Body = value;}
        }
        #endregion Model
	}
}
