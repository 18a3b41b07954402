using System;

namespace Braletro.Blog.Entity
{
	/// <summary>
	/// Blog 的摘要说明
	/// </summary>
	[Serializable]
	public class bgBlog : Braletro.Common.Entity.BaseClass
	{
        #region 常量

        /// <summary>
        /// 字段 ChannelID 的名称
        /// </summary>
        public const string __ChannelID = "ChannelID";

        /// <summary>
        /// 字段 ChannelID 的最小值
        /// </summary>
        public const int ChannelID_MixValue = 1;

        /// <summary>
        /// 字段 ChannelID 的最大值
        /// </summary>
        public const int ChannelID_MaxValue = 2147483647;

        /// <summary>
        /// 字段 MemberID 的名称
        /// </summary>
        public const string __MemberID = "MemberID";

        /// <summary>
        /// 字段 MemberID 的最小值
        /// </summary>
        public const int MemberID_MixValue = 1;

        /// <summary>
        /// 字段 MemberID 的最大值
        /// </summary>
        public const int MemberID_MaxValue = 2147483647;

        /// <summary>
        /// 字段 AreaID 的名称
        /// </summary>
        public const string __AreaID = "AreaID";

        /// <summary>
        /// 字段 AreaID 的最小值
        /// </summary>
        public const int AreaID_MixValue = 0;

        /// <summary>
        /// 字段 AreaID 的最大值
        /// </summary>
        public const int AreaID_MaxValue = 2147483647;

        /// <summary>
        /// 字段 Name 的名称
        /// </summary>
        public const string __Name = "Name";

        /// <summary>
        /// 字段 Name 的字符串最小长度
        /// 博客别名（任何兼容的程序均应把博客数据库ID替换博客别名）
        /// </summary>
        public const int Name_MixLength = 2;

        /// <summary>
        /// 字段 Name 的字符串最大长度
        /// 博客别名（任何兼容的程序均应把博客数据库ID替换博客别名）
        /// </summary>
        public const int Name_MaxLength = 20;

        /// <summary>
        /// 字段 Name 的默认 “不允许存在HTML的安全级别” 
        /// 博客别名（任何兼容的程序均应把博客数据库ID替换博客别名）
        /// </summary>
        public const string Name_UTFSafeLevel = "1111110";

        /// <summary>
        /// 字段 Name 的默认 “不允许存在XML的安全级别” 
        /// 博客别名（任何兼容的程序均应把博客数据库ID替换博客别名）
        /// </summary>
        public const string Name_SafeLevel = "1111111";
        /// <summary>
        /// 字段 Title 的名称
        /// </summary>
        public const string __Title = "Title";

        /// <summary>
        /// 字段 Title 的字符串最小长度
        /// 标题
        /// </summary>
        public const int Title_MixLength = 2;

        /// <summary>
        /// 字段 Title 的字符串最大长度
        /// 标题
        /// </summary>
        public const int Title_MaxLength = 255;

        /// <summary>
        /// 字段 Title 的默认 “允许存在安全的HTML的安全级别” 
        /// 标题
        /// </summary>
        public const string Title_SafeLevel = "1111100";
        /// <summary>
        /// 字段 SubTitle 的名称
        /// </summary>
        public const string __SubTitle = "SubTitle";

        /// <summary>
        /// 字段 SubTitle 的字符串最小长度
        /// 副标题
        /// </summary>
        public const int SubTitle_MixLength = 0;

        /// <summary>
        /// 字段 SubTitle 的字符串最大长度
        /// 副标题
        /// </summary>
        public const int SubTitle_MaxLength = 255;

        /// <summary>
        /// 字段 SubTitle 的默认 “允许存在安全的HTML的安全级别” 
        /// 副标题
        /// </summary>
        public const string SubTitle_SafeLevel = "1111100";
        /// <summary>
        /// 字段 Email 的名称
        /// </summary>
        public const string __Email = "Email";

        /// <summary>
        /// 字段 Email 的字符串最小长度
        /// 站长邮箱
        /// </summary>
        public const int Email_MixLength = 5;

        /// <summary>
        /// 字段 Email 的字符串最大长度
        /// 站长邮箱
        /// </summary>
        public const int Email_MaxLength = 60;
        /// <summary>
        /// 字段 Lang 的名称
        /// </summary>
        public const string __Lang = "Lang";

        /// <summary>
        /// 字段 Lang 的字符串最小长度
        /// 语言
        /// </summary>
        public const int Lang_MixLength = 1;

        /// <summary>
        /// 字段 Lang 的字符串最大长度
        /// 语言
        /// </summary>
        public const int Lang_MaxLength = 10;

        /// <summary>
        /// 字段 Lang 的默认 “不允许存在HTML的安全级别” 
        /// 语言
        /// </summary>
        public const string Lang_SafeLevel = "1111110";
        /// <summary>
        /// 字段 DateFormat 的名称
        /// </summary>
        public const string __DateFormat = "DateFormat";

        /// <summary>
        /// 字段 DateFormat 的字符串最小长度
        /// 日期格式
        /// </summary>
        public const int DateFormat_MixLength = 1;

        /// <summary>
        /// 字段 DateFormat 的字符串最大长度
        /// 日期格式
        /// </summary>
        public const int DateFormat_MaxLength = 20;

        /// <summary>
        /// 字段 DateFormat 的默认 “不允许存在HTML的安全级别” 
        /// 日期格式
        /// </summary>
        public const string DateFormat_SafeLevel = "1111110";
        /// <summary>
        /// 字段 TimeFormat 的名称
        /// </summary>
        public const string __TimeFormat = "TimeFormat";

        /// <summary>
        /// 字段 TimeFormat 的字符串最小长度
        /// 时间格式
        /// </summary>
        public const int TimeFormat_MixLength = 1;

        /// <summary>
        /// 字段 TimeFormat 的字符串最大长度
        /// 时间格式
        /// </summary>
        public const int TimeFormat_MaxLength = 20;

        /// <summary>
        /// 字段 TimeFormat 的默认 “不允许存在HTML的安全级别” 
        /// 时间格式
        /// </summary>
        public const string TimeFormat_SafeLevel = "1111110";
        /// <summary>
        /// 字段 SkinPath 的名称
        /// </summary>
        public const string __SkinPath = "SkinPath";

        /// <summary>
        /// 字段 SkinPath 的字符串最小长度
        /// 博客使用的皮肤目录名
        /// </summary>
        public const int SkinPath_MixLength = 1;

        /// <summary>
        /// 字段 SkinPath 的字符串最大长度
        /// 博客使用的皮肤目录名
        /// </summary>
        public const int SkinPath_MaxLength = 255;

        /// <summary>
        /// 字段 SkinPath 的默认 “不允许存在HTML的安全级别” 
        /// 博客使用的皮肤目录名
        /// </summary>
        public const string SkinPath_SafeLevel = "1111110";
        /// <summary>
        /// 字段 SecondaryCss 的名称
        /// </summary>
        public const string __SecondaryCss = "SecondaryCss";

        /// <summary>
        /// 字段 SecondaryCss 的字符串最小长度
        /// CSS层叠样式单
        /// </summary>
        public const int SecondaryCss_MixLength = 0;

        /// <summary>
        /// 字段 SecondaryCss 的字符串最大长度
        /// CSS层叠样式单
        /// </summary>
        public const int SecondaryCss_MaxLength = 8000;

        /// <summary>
        /// 字段 SecondaryCss 的默认 “允许存在安全的HTML的安全级别” 
        /// CSS层叠样式单
        /// </summary>
        public const string SecondaryCss_SafeLevel = "1111100";
        /// <summary>
        /// 字段 News 的名称
        /// </summary>
        public const string __News = "News";

        /// <summary>
        /// 字段 News 的字符串最小长度
        /// 最新消息
        /// </summary>
        public const int News_MixLength = 0;

        /// <summary>
        /// 字段 News 的字符串最大长度
        /// 最新消息
        /// </summary>
        public const int News_MaxLength = 8000;

        /// <summary>
        /// 字段 News 的默认 “允许存在UBB的安全级别” 
        /// 最新消息
        /// </summary>
        public const string News_SafeLevel = "1111000";
        /// <summary>
        /// 字段 Editor 的名称
        /// </summary>
        public const string __Editor = "Editor";

        /// <summary>
        /// 字段 Editor 的字符串最小长度
        /// 编辑器
        /// </summary>
        public const int Editor_MixLength = 1;

        /// <summary>
        /// 字段 Editor 的字符串最大长度
        /// 编辑器
        /// </summary>
        public const int Editor_MaxLength = 20;

        /// <summary>
        /// 字段 Editor 的默认 “不允许存在HTML的安全级别” 
        /// 编辑器
        /// </summary>
        public const string Editor_SafeLevel = "1111110";
        /// <summary>
        /// 字段 TimeOffset 的名称
        /// </summary>
        public const string __TimeOffset = "TimeOffset";

        /// <summary>
        /// 字段 TimeOffset 的最小值
        /// 时区
        /// </summary>
        public const short TimeOffset_MixValue = -12;

        /// <summary>
        /// 字段 TimeOffset 的最大值
        /// 时区
        /// </summary>
        public const short TimeOffset_MaxValue = 12;
        /// <summary>
        /// 字段 StartOfWeek 的名称
        /// </summary>
        public const string __StartOfWeek = "StartOfWeek";

        /// <summary>
        /// 字段 StartOfWeek 的最小值
        /// 星期起始
        /// </summary>
        public const short StartOfWeek_MixValue = 1;

        /// <summary>
        /// 字段 StartOfWeek 的最大值
        /// 星期起始
        /// </summary>
        public const short StartOfWeek_MaxValue = 7;
        /// <summary>
        /// 字段 DefaultCategory 的名称
        /// </summary>
        public const string __DefaultCategory = "DefaultCategory";

        /// <summary>
        /// 字段 DefaultCategory 的最小值
        /// 默认分类
        /// </summary>
        public const short DefaultCategory_MixValue = 0;

        /// <summary>
        /// 字段 DefaultCategory 的最大值
        /// 默认分类
        /// </summary>
        public const short DefaultCategory_MaxValue = 32767;
        /// <summary>
        /// 字段 PostPerPage 的名称
        /// </summary>
        public const string __PostPerPage = "PostPerPage";

        /// <summary>
        /// 字段 PostPerPage 的最小值
        /// 每页文章数量
        /// </summary>
        public const short PostPerPage_MixValue = 0;

        /// <summary>
        /// 字段 PostPerPage 的最大值
        /// 每页文章数量
        /// </summary>
        public const short PostPerPage_MaxValue = 32767;
        /// <summary>
        /// 字段 PostPerRss 的名称
        /// </summary>
        public const string __PostPerRss = "PostPerRss";

        /// <summary>
        /// 字段 PostPerRss 的最小值
        /// Rss设置
        /// </summary>
        public const short PostPerRss_MixValue = 0;

        /// <summary>
        /// 字段 PostPerRss 的最大值
        /// Rss设置
        /// </summary>
        public const short PostPerRss_MaxValue = 32767;
        /// <summary>
        /// 字段 CommentPerPage 的名称
        /// </summary>
        public const string __CommentPerPage = "CommentPerPage";

        /// <summary>
        /// 字段 CommentPerPage 的最小值
        /// 每页评论数量
        /// </summary>
        public const short CommentPerPage_MixValue = 0;

        /// <summary>
        /// 字段 CommentPerPage 的最大值
        /// 每页评论数量
        /// </summary>
        public const short CommentPerPage_MaxValue = 32767;
        /// <summary>
        /// 字段 CommentMaxWord 的名称
        /// </summary>
        public const string __CommentMaxWord = "CommentMaxWord";

        /// <summary>
        /// 字段 CommentMaxWord 的最小值
        /// 评论最大字数
        /// </summary>
        public const short CommentMaxWord_MixValue = 0;

        /// <summary>
        /// 字段 CommentMaxWord 的最大值
        /// 评论最大字数
        /// </summary>
        public const short CommentMaxWord_MaxValue = 8000;
        /// <summary>
        /// 字段 CommentTimeSpan 的名称
        /// </summary>
        public const string __CommentTimeSpan = "CommentTimeSpan";

        /// <summary>
        /// 字段 CommentTimeSpan 的最小值
        /// 评论发送时间间隔
        /// </summary>
        public const short CommentTimeSpan_MixValue = 0;

        /// <summary>
        /// 字段 CommentTimeSpan 的最大值
        /// 评论发送时间间隔
        /// </summary>
        public const short CommentTimeSpan_MaxValue = 32767;
        /// <summary>
        /// 字段 CommentState 的名称
        /// </summary>
        public const string __CommentState = "CommentState";

        /// <summary>
        /// 字段 CommentState 的最小值
        /// 评论状态
        /// </summary>
        public const short CommentState_MixValue = 1;

        /// <summary>
        /// 字段 CommentState 的最大值
        /// 评论状态
        /// </summary>
        public const short CommentState_MaxValue = 2;
        /// <summary>
        /// 字段 BlogState 的名称
        /// </summary>
        public const string __BlogState = "BlogState";

        /// <summary>
        /// 字段 BlogState 的最小值
        /// 博客状态
        /// </summary>
        public const short BlogState_MixValue = 1;

        /// <summary>
        /// 字段 BlogState 的最大值
        /// 博客状态
        /// </summary>
        public const short BlogState_MaxValue = 4;
        /// <summary>
        /// 字段 IsAggregated 的名称
        /// 允许聚合
        /// </summary>
        public const string __IsAggregated = "IsAggregated";

        /// <summary>
        /// 字段 AutoFix 的名称
        /// 允许易校正
        /// </summary>
        public const string __AutoFix = "AutoFix";

        /// <summary>
        /// 字段 RssUseExcerpt 的名称
        /// 允许Rss摘录
        /// </summary>
        public const string __RssUseExcerpt = "RssUseExcerpt";

        /// <summary>
        /// 字段 AutoPingback 的名称
        /// 允许自动Pingback
        /// </summary>
        public const string __AutoPingback = "AutoPingback";

        /// <summary>
        /// 字段 AllowPingback 的名称
        /// 允许Pingback
        /// </summary>
        public const string __AllowPingback = "AllowPingback";

        /// <summary>
        /// 字段 CommentReg 的名称
        /// 只允许会员评论，仅在多用户模式下有效
        /// </summary>
        public const string __CommentReg = "CommentReg";

        /// <summary>
        /// 字段 CommentNotify 的名称
        /// 有评论是发送邮件通知我
        /// </summary>
        public const string __CommentNotify = "CommentNotify";

        /// <summary>
        /// 字段 ModerationNotify 的名称
        /// 有待审评论时发送邮件通知我
        /// </summary>
        public const string __ModerationNotify = "ModerationNotify";

        /// <summary>
        /// 字段 CommentModeration 的名称
        /// 评论先审后发
        /// </summary>
        public const string __CommentModeration = "CommentModeration";

        /// <summary>
        /// 字段 RequireNameEmail 的名称
        /// 昵称和邮箱必填
        /// </summary>
        public const string __RequireNameEmail = "RequireNameEmail";

        /// <summary>
        /// 字段 AllowOnceComment 的名称
        /// 在每篇文章上允许留言一次
        /// </summary>
        public const string __AllowOnceComment = "AllowOnceComment";
        /// <summary>
        /// 字段 CommentMaxLinks 的名称
        /// </summary>
        public const string __CommentMaxLinks = "CommentMaxLinks";

        /// <summary>
        /// 字段 CommentMaxLinks 的最小值
        /// 评论允许贴的链接个数
        /// </summary>
        public const short CommentMaxLinks_MixValue = 0;

        /// <summary>
        /// 字段 CommentMaxLinks 的最大值
        /// 评论允许贴的链接个数
        /// </summary>
        public const short CommentMaxLinks_MaxValue = 32767;
        /// <summary>
        /// 字段 CommentUBB 的名称
        /// </summary>
        public const string __CommentUBB = "CommentUBB";

        /// <summary>
        /// 字段 CommentUBB 的字符串最小长度
        /// 评论可使用的UBB
        /// </summary>
        public const int CommentUBB_MixLength = 0;

        /// <summary>
        /// 字段 CommentUBB 的字符串最大长度
        /// 评论可使用的UBB
        /// </summary>
        public const int CommentUBB_MaxLength = 20;

        /// <summary>
        /// 字段 CommentUBB 的默认 “不允许存在HTML的安全级别” 
        /// 评论可使用的UBB
        /// </summary>
        public const string CommentUBB_SafeLevel = "1111110";
        /// <summary>
        /// 字段 ModerationKeys 的名称
        /// </summary>
        public const string __ModerationKeys = "ModerationKeys";

        /// <summary>
        /// 字段 ModerationKeys 的字符串最小长度
        /// 需要审核词
        /// </summary>
        public const int ModerationKeys_MixLength = 0;

        /// <summary>
        /// 字段 ModerationKeys 的字符串最大长度
        /// 需要审核词
        /// </summary>
        public const int ModerationKeys_MaxLength = 2000;

        /// <summary>
        /// 字段 ModerationKeys 的默认 “不允许存在HTML的安全级别” 
        /// 需要审核词
        /// </summary>
        public const string ModerationKeys_SafeLevel = "1111110";
        /// <summary>
        /// 字段 BlacklistKeys 的名称
        /// </summary>
        public const string __BlacklistKeys = "BlacklistKeys";

        /// <summary>
        /// 字段 BlacklistKeys 的字符串最小长度
        /// 禁止的词
        /// </summary>
        public const int BlacklistKeys_MixLength = 0;

        /// <summary>
        /// 字段 BlacklistKeys 的字符串最大长度
        /// 禁止的词
        /// </summary>
        public const int BlacklistKeys_MaxLength = 2000;

        /// <summary>
        /// 字段 BlacklistKeys 的默认 “不允许存在HTML的安全级别” 
        /// 禁止的词
        /// </summary>
        public const string BlacklistKeys_SafeLevel = "1111110";
        /// <summary>
        /// 字段 ProxyCheck 的名称
        /// </summary>
        public const string __ProxyCheck = "ProxyCheck";

        /// <summary>
        /// 字段 ViewCount 的名称
        /// </summary>
        public const string __ViewCount = "ViewCount";

        /// <summary>
        /// 字段 ViewCount 的最小值
        /// 博客访问计数器
        /// </summary>
        public const int ViewCount_MixValue = 0;

        /// <summary>
        /// 字段 ViewCount 的最大值
        /// 博客访问计数器
        /// </summary>
        public const int ViewCount_MaxValue = 2147483647;
        /// <summary>
        /// 字段 PostCount 的名称
        /// </summary>
        public const string __PostCount = "PostCount";

        /// <summary>
        /// 字段 PostCount 的最小值
        /// 文章数量计数器
        /// </summary>
        public const int PostCount_MixValue = 0;

        /// <summary>
        /// 字段 PostCount 的最大值
        /// 文章数量计数器
        /// </summary>
        public const int PostCount_MaxValue = 2147483647;
        /// <summary>
        /// 字段 CommentCount 的名称
        /// </summary>
        public const string __CommentCount = "CommentCount";

        /// <summary>
        /// 字段 CommentCount 的最小值
        /// 评论数量计数器
        /// </summary>
        public const int CommentCount_MixValue = 0;

        /// <summary>
        /// 字段 CommentCount 的最大值
        /// 评论数量计数器
        /// </summary>
        public const int CommentCount_MaxValue = 2147483647;
        /// <summary>
        /// 字段 TrackbackCount 的名称
        /// </summary>
        public const string __TrackbackCount = "TrackbackCount";

        /// <summary>
        /// 字段 TrackbackCount 的最小值
        /// Trackback数量计数器
        /// </summary>
        public const int TrackbackCount_MixValue = 0;

        /// <summary>
        /// 字段 TrackbackCount 的最大值
        /// Trackback数量计数器
        /// </summary>
        public const int TrackbackCount_MaxValue = 2147483647;
        /// <summary>
        /// 字段 Point 的名称
        /// </summary>
        public const string __Point = "Point";

        /// <summary>
        /// 字段 Point 的最小值
        /// 博客等级点
        /// </summary>
        public const int Point_MixValue = 0;

        /// <summary>
        /// 字段 Point 的最大值
        /// 博客等级点
        /// </summary>
        public const int Point_MaxValue = 2147483647;
        /// <summary>
        /// 字段 AllowMyDomainName 的名称
        /// </summary>
        public const string __AllowMyDomainName = "AllowMyDomainName";
        #endregion
		
		#region 字段
		
		private int m_ChannelID;

		private int m_MemberID;
		
		private int m_AreaID;
		
		private string m_Name;
		
		private string m_Title;
        
		private string m_SubTitle;
		
		private string m_Email;
		
		private string m_Lang;
		
		private string m_DateFormat;
		
		private string m_TimeFormat;
		
		private string m_SkinPath;
		
		private string m_SecondaryCss;
		
		private string m_News;
		
		private string m_Editor;
		
		private short m_TimeOffset;
		
		private short m_StartOfWeek;
		
		private int m_DefaultCategory;
		
		private short m_PostPerPage;
		
		private short m_PostPerRss;
		
		private short m_CommentPerPage;
		
		private short m_CommentMaxWord;
		
		private short m_CommentTimeSpan;
		
		private short m_CommentState;
		
		private short m_BlogState;
		
		private bool m_IsAggregated;
		
		private bool m_AutoFix;
		
		private bool m_RssUseExcerpt;
		
		private bool m_AutoPingback;
		
		private bool m_AllowPingback;
		
		private bool m_CommentReg;
		
		private bool m_CommentNotify;
		
		private bool m_ModerationNotify;
		
		private bool m_CommentModeration;
		
		private bool m_RequireNameEmail;
		
		private bool m_AllowOnceComment;
		
		private short m_CommentMaxLinks;
		
		private string m_CommentUBB;
		
		private string m_ModerationKeys;
		
		private string m_BlacklistKeys;
		
		private bool m_ProxyCheck;
		
		private int m_ViewCount;
		
		private int m_PostCount;
		
		private int m_CommentCount;
		
		private int m_TrackbackCount;
		
		private int m_Point;
		
		private bool m_AllowMyDomainName;

		private System.Collections.ICollection m_CategoryCollection;

		#endregion
		
		#region 属性
		
        /// <summary>
        /// 频道ID
        /// </summary>
        public int ChannelID
        {
            set
            {
                m_ChannelID = value;
            }
            get
            {
                return m_ChannelID;
            }
        }

        /// <summary>
        /// 所属用户id
        /// </summary>
        public int MemberID
        {
            set
            {
                m_MemberID = value;
            }
            get
            {
                return m_MemberID;
            }
        }
        
        /// <summary>
        /// 分站地区标识ID  0-无分站  (冗余,查询分站做链接生成时方便)
        /// </summary>
        public int AreaID
        {
            set
            {
                m_AreaID = value;
            }
            get
            {
                return m_AreaID;
            }
        }
        
        /// <summary>
        /// 博客别名（任何兼容的程序均应把博客数据库ID替换博客别名）
        /// </summary>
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
        
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            set
            {
                m_Title = value;
            }
            get
            {
                return m_Title;
            }
        }

        /// <summary>
        /// 副标题
        /// </summary>
        public string SubTitle
        {
            set
            {
                m_SubTitle = value;
            }
            get
            {
                return m_SubTitle;
            }
        }
        
        /// <summary>
        /// 站长邮箱
        /// </summary>
        public string Email
        {
            set
            {
                m_Email = value;
            }
            get
            {
                return m_Email;
            }
        }
        
        /// <summary>
        /// 语言
        /// </summary>
        public string Lang
        {
            set
            {
                m_Lang = value;
            }
            get
            {
                return m_Lang;
            }
        }
        
        /// <summary>
        /// 日期格式 yyyy年MM月dd日 午HH点mm分ss秒 HH:mm 100 (系统目前使用后面的 (HH:mm))
        /// </summary>
        public string DateFormat
        {
            set
            {
                m_DateFormat = value;
            }
            get
            {
                return m_DateFormat;
            }
        }
        
        /// <summary>
        /// 时间格式
        /// </summary>
        public string TimeFormat
        {
            set
            {
                m_TimeFormat = value;
            }
            get
            {
                return m_TimeFormat;
            }
        }
        
        /// <summary>
        /// 博客使用的皮肤目录名
        /// </summary>
        public string SkinPath
        {
            set
            {
                m_SkinPath = value;
            }
            get
            {
                return m_SkinPath;
            }
        }
        
        /// <summary>
        /// CSS层叠样式单
        /// </summary>
        public string SecondaryCss
        {
            set
            {
                m_SecondaryCss = value;
            }
            get
            {
                return m_SecondaryCss;
            }
        }
        
        /// <summary>
        /// 最新消息
        /// </summary>
        public string News
        {
            set
            {
                m_News = value;
            }
            get
            {
                return m_News;
            }
        }
        
        /// <summary>
        /// 编辑器
        /// </summary>
        public string Editor
        {
            set
            {
                m_Editor = value;
            }
            get
            {
                return m_Editor;
            }
        }
        
        /// <summary>
        /// 时区
        /// </summary>
        public short TimeOffset
        {
            set
            {
                m_TimeOffset = value;
            }
            get
            {
                return m_TimeOffset;
            }
        }
        
        /// <summary>
        /// 星期起始
        /// </summary>
        public short StartOfWeek
        {
            set
            {
                m_StartOfWeek = value;
            }
            get
            {
                return m_StartOfWeek;
            }
        }
        
        /// <summary>
        /// 默认分类
        /// </summary>
        public int DefaultCategory
        {
            set
            {
                m_DefaultCategory = value;
            }
            get
            {
                return m_DefaultCategory;
            }
        }
        
        /// <summary>
        /// 每页文章数量
        /// </summary>
        public short PostPerPage
        {
            set
            {
                m_PostPerPage = value;
            }
            get
            {
                return m_PostPerPage;
            }
        }
        
        /// <summary>
        /// Rss设置
        /// </summary>
        public short PostPerRss
        {
            set
            {
                m_PostPerRss = value;
            }
            get
            {
                return m_PostPerRss;
            }
        }
        
        /// <summary>
        /// 每页评论数量
        /// </summary>
        public short CommentPerPage
        {
            set
            {
                m_CommentPerPage = value;
            }
            get
            {
                return m_CommentPerPage;
            }
        }
        
        /// <summary>
        /// 评论最大字数
        /// </summary>
        public short CommentMaxWord
        {
            set
            {
                m_CommentMaxWord = value;
            }
            get
            {
                return m_CommentMaxWord;
            }
        }
        
        /// <summary>
        /// 评论发送时间间隔
        /// </summary>
        public short CommentTimeSpan
        {
            set
            {
                m_CommentTimeSpan = value;
            }
            get
            {
                return m_CommentTimeSpan;
            }
        }

        /// <summary>
        /// 评论状态
        /// </summary>
        public short CommentState
        {
            set
            {
                m_CommentState = value;
            }
            get
            {
                return m_CommentState;
            }
        }

        /// <summary>
        /// 博客状态
        /// </summary>
        public short BlogState
        {
            set
            {
                m_BlogState = value;
            }
            get
            {
                return m_BlogState;
            }
        }
        
        /// <summary>
        /// 允许聚合
        /// </summary>
        public bool IsAggregated
        {
            set
            {
                m_IsAggregated = value;
            }
            get
            {
                return m_IsAggregated;
            }
        }
        
        /// <summary>
        /// 允许易校正
        /// </summary>
        public bool AutoFix
        {
            set
            {
                m_AutoFix = value;
            }
            get
            {
                return m_AutoFix;
            }
        }
        
        /// <summary>
        /// 允许Rss摘录
        /// </summary>
        public bool RssUseExcerpt
        {
            set
            {
                m_RssUseExcerpt = value;
            }
            get
            {
                return m_RssUseExcerpt;
            }
        }
        
        /// <summary>
        /// 允许自动Pingback
        /// </summary>
        public bool AutoPingback
        {
            set
            {
                m_AutoPingback = value;
            }
            get
            {
                return m_AutoPingback;
            }
        }
        
        /// <summary>
        /// 允许Pingback
        /// </summary>
        public bool AllowPingback
        {
            set
            {
                m_AllowPingback = value;
            }
            get
            {
                return m_AllowPingback;
            }
        }
        
        /// <summary>
        /// 只允许会员评论，仅在多用户模式下有效
        /// </summary>
        public bool CommentReg
        {
            set
            {
                m_CommentReg = value;
            }
            get
            {
                return m_CommentReg;
            }
        }
        
        /// <summary>
        /// 有评论是发送邮件通知我
        /// </summary>
        public bool CommentNotify
        {
            set
            {
                m_CommentNotify = value;
            }
            get
            {
                return m_CommentNotify;
            }
        }

        /// <summary>
        /// 有待审评论时发送邮件通知我
        /// </summary>
        public bool ModerationNotify
        {
            set
            {
                m_ModerationNotify = value;
            }
            get
            {
                return m_ModerationNotify;
            }
        }
        
        /// <summary>
        /// 评论先审后发
        /// </summary>
        public bool CommentModeration
        {
            set
            {
                m_CommentModeration = value;
            }
            get
            {
                return m_CommentModeration;
            }
        }
        
        /// <summary>
        /// 昵称和邮箱必填
        /// </summary>
        public bool RequireNameEmail
        {
            set
            {
                m_RequireNameEmail = value;
            }
            get
            {
                return m_RequireNameEmail;
            }
        }
        
        /// <summary>
        /// 在每篇文章上允许留言一次
        /// </summary>
        public bool AllowOnceComment
        {
            set
            {
                m_AllowOnceComment = value;
            }
            get
            {
                return m_AllowOnceComment;
            }
        }
        
        /// <summary>
        /// 评论允许贴的链接个数
        /// </summary>
        public short CommentMaxLinks
        {
            set
            {
                m_CommentMaxLinks = value;
            }
            get
            {
                return m_CommentMaxLinks;
            }
        }
        
        /// <summary>
        /// 评论可使用的UBB
        /// </summary>
        public string CommentUBB
        {
            set
            {
                m_CommentUBB = value;
            }
            get
            {
                return m_CommentUBB;
            }
        }
        
        /// <summary>
        /// 需要审核词
        /// </summary>
        public string ModerationKeys
        {
            set
            {
                m_ModerationKeys = value;
            }
            get
            {
                return m_ModerationKeys;
            }
        }

        /// <summary>
        /// 禁止的词
        /// </summary>
        public string BlacklistKeys
        {
            set
            {
                m_BlacklistKeys = value;
            }
            get
            {
                return m_BlacklistKeys;
            }
        }

        /// <summary>
        /// 添加评论时检查IP
        /// </summary>
        public bool ProxyCheck
        {
            set
            {
                m_ProxyCheck = value;
            }
            get
            {
                return m_ProxyCheck;
            }
        }

        /// <summary>
        /// 博客访问计数器
        /// </summary>
        public int ViewCount
        {
            set
            {
                m_ViewCount = value;
            }
            get
            {
                return m_ViewCount;
            }
        }
        
        /// <summary>
        /// 文章数量计数器
        /// </summary>
        public int PostCount
        {
            set
            {
                m_PostCount = value;
            }
            get
            {
                return m_PostCount;
            }
        }
        
        /// <summary>
        /// 评论数量计数器
        /// </summary>
        public int CommentCount
        {
            set
            {
                m_CommentCount = value;
            }
            get
            {
                return m_CommentCount;
            }
        }
        
        /// <summary>
        /// Trackback数量计数器
        /// </summary>
        public int TrackbackCount
        {
            set
            {
                m_TrackbackCount = value;
            }
            get
            {
                return m_TrackbackCount;
            }
        }
        
        /// <summary>
        /// 博客等级点
        /// </summary>
        public int Point
        {
            set
            {
                m_Point = value;
            }
            get
            {
                return m_Point;
            }
        }
        
        /// <summary>
        /// 允许开直接用Ruiao给的2级域名绑定
        /// </summary>
        public bool AllowMyDomainName
        {
            set
            {
                m_AllowMyDomainName = value;
            }
            get
            {
                return m_AllowMyDomainName;
            }
        }

        /// <summary>
        /// 博客所使用的分类
        /// </summary>
        public System.Collections.ICollection CategoryCollection
        {
            set
            {
                m_CategoryCollection = value;
            }
            get
            {
                return m_CategoryCollection;
            }
        }

		#endregion
		
	}
}
