/*
 * Serializable comment entity. It holds the module type and module content ID the comment belongs
 * to, a parent comment ID, a trackback flag, a state, the author's details, a title and a body.
 * Its properties only get and set private fields. Each field has a public name constant. Every
 * field except IsTrackback also has either an integer range (_MixValue to _MaxValue) or a length
 * range (_MixLength to _MaxLength) with a _SafeLevel string. Callers can therefore refer to fields
 * and their limits without literals.
 */
using System;
using System.Xml.Serialization;
using Braletro.Common.Entity;
namespace Braletro.Public.Entity
{
	/// <summary>
	/// 公共模块-评论
	/// </summary>
	[Serializable]
   public class pbComment : BaseClass
	{
        // __ModuleType
        //模块分类
        public const string __ModuleType = "ModuleType";
        /// <summary>
        /// ModuleType and ModuleID are bounded from 1.
        /// </summary>
        public const Int32 ModuleType_MixValue = 1;
        public const Int32 ModuleType_MaxValue = Int32.MaxValue;

        // __ModuleID
        //模块内容ID
        public const string __ModuleID = "ModuleID";
        public const Int32 ModuleID_MixValue = 1;
        public const Int32 ModuleID_MaxValue = Int32.MaxValue;

        // __ParentID
        //父评论ID
        public const string __ParentID = "ParentID";
        /// <summary>
        /// ParentID is bounded from 1 here, so a value of 0 lies outside its range.
        /// </summary>
        public const Int32 ParentID_MixValue = 1;
        public const Int32 ParentID_MaxValue = Int32.MaxValue;

        // __IsTrackback
        //引用评论
        public const string __IsTrackback = "IsTrackback";

        // __CommentState
        //评论状态
        public const string __CommentState = "CommentState";
        /// <summary>
        /// IsTrackback is a Boolean and has only a name constant; CommentState is bounded to the
        /// values 1 through 2.
        /// </summary>
        public const Int16 CommentState_MixValue = 1;
        public const Int16 CommentState_MaxValue = 2;

        // __AuthorName
        //发表评论者的名字
        public const string __AuthorName = "AuthorName";
        /// <summary>
        /// AuthorName needs 1 to 60 characters; AuthorMail, AuthorUrl and AuthorIP may be empty,
        /// with maximum lengths of 60, 255 and 20.
        /// </summary>
        public const int AuthorName_MixLength = 1;
        public const int AuthorName_MaxLength = 60;
        public const string AuthorName_SafeLevel = "1111110";

        // __AuthorMail
        //发表评论者的EMail
        public const string __AuthorMail = "AuthorMail";
        public const int AuthorMail_MixLength = 0;
        public const int AuthorMail_MaxLength = 60;
        public const string AuthorMail_SafeLevel = "1111110";

        // __AuthorUrl
        //发表评论者的URL
        public const string __AuthorUrl = "AuthorUrl";
        public const int AuthorUrl_MixLength = 0;
        public const int AuthorUrl_MaxLength = 255;
        public const string AuthorUrl_SafeLevel = "1111110";

        // __AuthorIP
        //IP
        public const string __AuthorIP = "AuthorIP";
        public const int AuthorIP_MixLength = 0;
        public const int AuthorIP_MaxLength = 20;
        public const string AuthorIP_SafeLevel = "1111110";

        // __Title
        //评论标题
        public const string __Title = "Title";
        /// <summary>
        /// Title requires 1 to 255 characters.
        /// </summary>
        public const int Title_MixLength = 1;
        public const int Title_MaxLength = 255;
        public const string Title_SafeLevel = "1111110";

        // __Body
        //评论内容
        public const string __Body = "Body";
        /// <summary>
        /// Body requires 1 to 8000 characters and has a _SafeLevel string unlike those of the other
        /// text fields.
        /// </summary>
        public const int Body_MixLength = 1;
        public const int Body_MaxLength = 8000;
        public const string Body_SafeLevel = "1000000";

        #region Model
        private Int32 m_ModuleType;
        private Int32 m_ModuleID;
        private Int32 m_ParentID;
        /// <summary>
        /// m_IsTrackback is false until it is set.
        /// </summary>
        private Boolean m_IsTrackback;
        /// <summary>
        /// m_CommentState is Int16, the same type as its bound constants.
        /// </summary>
        private Int16 m_CommentState;
        private string m_AuthorName;
        private string m_AuthorMail;
        private string m_AuthorUrl;
        private string m_AuthorIP;
        private string m_Title;
        private string m_Body;
        /// <summary>
		/// 模块分类
		/// </summary>
		public Int32 ModuleType 
        {
			get{ return m_ModuleType;}
			set{ m_ModuleType = value;}
        }

        /// <summary>
		/// 模块内容ID
		/// </summary>
		public Int32 ModuleID 
        {
			get{ return m_ModuleID;}
			set{ m_ModuleID = value;}
        }

        /// <summary>
		/// 父评论ID
		/// </summary>
		public Int32 ParentID 
        {
			get{ return m_ParentID;}
			set{ m_ParentID = value;}
        }

        /// <summary>
		/// 引用评论
		/// </summary>
		public Boolean IsTrackback 
        {
			get{ return m_IsTrackback;}
			set{ m_IsTrackback = value;}
        }

        /// <summary>
		/// 评论状态
		/// </summary>
		public Int16 CommentState 
        {
			get{ return m_CommentState;}
			set{ m_CommentState = value;}
        }

        /// <summary>
		/// 发表评论者的名字
		/// </summary>
		public string AuthorName 
        {
			get{ return m_AuthorName;}
			set{ m_AuthorName = value;}
        }

        /// <summary>
		/// 发表评论者的EMail
		/// </summary>
		public string AuthorMail 
        {
			get{ return m_AuthorMail;}
			set{ m_AuthorMail = value;}
        }

        /// <summary>
		/// 发表评论者的URL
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
		/// 评论标题
		/// </summary>
		public string Title 
        {
			get{ return m_Title;}
			set{ m_Title = value;}
        }

        /// <summary>
		/// 评论内容
		/// </summary>
		public string Body 
        {
			get{ return m_Body;}
			set{ m_Body = value;}
        }
        #endregion Model
	}
}
