using System;
using Caltenix.DataType;
using Braletro.Common.ORMap;
using Braletro.Common.Entity;
using Braletro.Common.Exception;

namespace Braletro.Public.Entity
{
	
	/// <summary>
	/// 评论数据实体
	/// </summary>
	[Serializable]
	public class pbComment : BaseClass
	{
        /// <summary>
        /// 模块类型 映射字段名
        /// </summary>
		public const string __ModuleType = "ModuleType";		
		
		/// <summary>
        /// 模块类型 的取值范围下限 
		/// </summary>
        public const int ModuleType_MixValue = 1;
		
		/// <summary>
        /// 模块类型 的取值范围上限 
		/// </summary>
		public const int ModuleType_MaxValue = 2147483647;
		/// <summary>
        /// 模块ID 映射字段名
        /// </summary>
		public const string __ModuleID = "ModuleID";		
		
		/// <summary>
        /// 模块ID 的取值范围下限 
		/// </summary>
        public const int ModuleID_MixValue = 1;
		
		/// <summary>
        /// 模块ID 的取值范围上限 
		/// </summary>
		public const int ModuleID_MaxValue = 2147483647;
		/// <summary>
        /// 父ID 映射字段名
        /// </summary>
		public const string __ParentID = "ParentID";		
		
		/// <summary>
        /// 父ID 的取值范围下限 
		/// </summary>
        public const int ParentID_MixValue = 1;
		
		/// <summary>
        /// 父ID 的取值范围上限 
		/// </summary>
		public const int ParentID_MaxValue = 2147483647;
		/// <summary>
        /// 是否引用 映射字段名
        /// </summary>
		public const string __IsTrackback = "IsTrackback";		
		
		
		/// <summary>
        /// 评论状态 映射字段名
        /// </summary>
		public const string __CommentState = "CommentState";		
		
		/// <summary>
        /// 评论状态 的取值范围下限 
		/// </summary>
        public const short CommentState_MixValue = 1;
		
		/// <summary>
        /// 评论状态 的取值范围上限 
		/// </summary>
		public const short CommentState_MaxValue = 2;
		/// <summary>
        /// 评论作者名称 映射字段名
        /// </summary>
		public const string __AuthorName = "AuthorName";		
		
		/// <summary>
        /// 评论作者名称，不允许为空约束 的取值范围下限 
		/// </summary>
        public const int AuthorName_MixLength = 1;
		
		/// <summary>
        /// 评论作者名称，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int AuthorName_MaxLength = 60;
		
		
		/// <summary>
		/// 安全等级设置 1111110：不做SQL注入检查 
		/// </summary>
		public const string AuthorName_SafeLevel = "1111110";
		/// <summary>
        /// 评论作者邮箱 映射字段名
        /// </summary>
		public const string __AuthorMail = "AuthorMail";		
		
		/// <summary>
        /// 评论作者邮箱，允许为空约束 的取值范围下限 
		/// </summary>
        public const int AuthorMail_MixLength = 0;
		
		/// <summary>
        /// 评论作者邮箱，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int AuthorMail_MaxLength = 60;
		
		
		/// <summary>
		/// 安全等级设置 1111110：不做SQL注入检查 
		/// </summary>
		public const string AuthorMail_SafeLevel = "1111110";
		/// <summary>
        /// 作者网址 映射字段名
        /// </summary>
		public const string __AuthorUrl = "AuthorUrl";		
		
		/// <summary>
        /// 作者网址，允许为空约束 的取值范围下限 
		/// </summary>
        public const int AuthorUrl_MixLength = 0;
		
		/// <summary>
        /// 作者网址，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int AuthorUrl_MaxLength = 255;
		
		
		/// <summary>
		/// 安全等级设置 1111110：不做SQL注入检查 
		/// </summary>
		public const string AuthorUrl_SafeLevel = "1111110";
		/// <summary>
        /// 发表评论IP 映射字段名
        /// </summary>
		public const string __AuthorIP = "AuthorIP";		
		
		/// <summary>
        /// 发表评论IP，允许为空约束 的取值范围下限 
		/// </summary>
        public const int AuthorIP_MixLength = 0;
		
		/// <summary>
        /// 发表评论IP，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int AuthorIP_MaxLength = 20;
		
		
		/// <summary>
		/// 安全等级设置 1111110：不做SQL注入检查 
		/// </summary>
		public const string AuthorIP_SafeLevel = "1111110";
		/// <summary>
        /// 引用标题 映射字段名
        /// </summary>
		public const string __Title = "Title";		
		
		/// <summary>
        /// 引用标题，不允许为空约束 的取值范围下限 
		/// </summary>
        public const int Title_MixLength = 1;
		
		/// <summary>
        /// 引用标题，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int Title_MaxLength = 255;
		
		
		/// <summary>
		/// 安全等级设置 1111110：不做SQL注入检查 
		/// </summary>
		public const string Title_SafeLevel = "1111110";
		/// <summary>
        /// 评论正文 映射字段名
        /// </summary>
		public const string __Body = "Body";		
		
		/// <summary>
        /// 评论正文，不允许为空约束 的取值范围下限 
		/// </summary>
        public const int Body_MixLength = 1;
		
		/// <summary>
        /// 评论正文，的取值范围上限，不允许超过最大长度约束 
		/// </summary>
		public const int Body_MaxLength = 8000;
		
		
		/// <summary>
		/// 安全等级设置 1111100：不做敏感词过滤 
		/// </summary>
		public const string Body_SafeLevel = "1111100";
        private int m_ModuleType;

        /// <summary>
        /// 模块类型
        /// </summary>
        public int ModuleType
		{
			get { return m_ModuleType; }
			set { m_ModuleType = value;}
		}
        private int m_ModuleID;

        /// <summary>
        /// 模块ID
        /// </summary>
        public int ModuleID
		{
			get { return m_ModuleID; }
			set { m_ModuleID = value;}
		}
        private int m_ParentID;

        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID
		{
			get { return m_ParentID; }
			set { m_ParentID = value;}
		}
        private bool m_IsTrackback;

        /// <summary>
        /// 是否引用
        /// </summary>
        public bool IsTrackback
		{
			get { return m_IsTrackback; }
			set { m_IsTrackback = value;}
		}
        private short m_CommentState;

        /// <summary>
        /// 评论状态
        /// </summary>
        public short CommentState
		{
			get { return m_CommentState; }
			set { m_CommentState = value;}
		}
        private string m_AuthorName;

        /// <summary>
        /// 评论作者名称
        /// </summary>
        public string AuthorName
		{
			get { return m_AuthorName; }
			set { m_AuthorName = value;}
		}
        private string m_AuthorMail;

        /// <summary>
        /// 评论作者邮箱
        /// </summary>
        public string AuthorMail
		{
			get { return m_AuthorMail; }
			set { m_AuthorMail = value;}
		}
        private string m_AuthorUrl;

        /// <summary>
        /// 作者网址
        /// </summary>
        public string AuthorUrl
		{
			get { return m_AuthorUrl; }
			set { m_AuthorUrl = value;}
		}
        private string m_AuthorIP;

        /// <summary>
        /// 发表评论IP
        /// </summary>
        public string AuthorIP
		{
			get { return m_AuthorIP; }
			set { m_AuthorIP = value;}
		}
        private string m_Title;

        /// <summary>
        /// 引用标题
        /// </summary>
        public string Title
		{
			get { return m_Title; }
			set { m_Title = value;}
		}
        private string m_Body;

        /// <summary>
        /// 评论正文
        /// </summary>
        public string Body
		{
			get { return m_Body; }
			set { m_Body = value;}
		}
	}
}
