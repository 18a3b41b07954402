/*
 * Holds one persisted article record as a flat set of properties over private fields. It also
 * holds constants that name each property, and constants that give allowed numeric ranges, string
 * lengths and safe-level flag strings. No setter here consults any range or length constant, so
 * code that validates an article must read them from this class. ID is not declared here, so the
 * ID that the cache class reads comes from BaseClass. The record keeps both a BlogID number and a
 * reference to the owning blog object, and each is set on its own.
 */
using System;
using Braletro.Common.Entity;
using NHibernate;

namespace Braletro.Article.Entity {
    #region 日志表(bgArticle)
	/// <summary>
	/// Because m_Blog is an ordinary field, serializing an article also serializes the blog object
	/// it points to.
	/// </summary>
	[Serializable]
	public class bgArticle : BaseClass 
    {
		#region "构造函数"
        /// <summary>
        /// NHibernate needs this public parameterless constructor to create instances when it loads
        /// rows; every field keeps its default until a property is set.
        /// </summary>
        public bgArticle()
		{
		}
		#endregion
        #region "属性名常量"
        /// <summary>
        /// Each constant holds the exact name of one property below, so a property can be referred
        /// to by name without a bare literal. A property renamed without its constant leaves the
        /// two out of step; there is no constant for ID or Blog.
        /// </summary>
        public const string __CategoryID		= "CategoryID";
        public const string __ChannelID		= "ChannelID";
        public const string __BlogID		= "BlogID";
        public const string __Commend		= "Commend";
        public const string __CommendOrder		= "CommendOrder";
        public const string __LockTop		= "LockTop";
        public const string __PostState		= "PostState";
        public const string __CommentStatus		= "CommentStatus";
        public const string __PingStatus		= "PingStatus";
        public const string __ViewCount		= "ViewCount";
        public const string __CommentCount		= "CommentCount";
        public const string __TrackbackCount		= "TrackbackCount";
        public const string __AuthorName		= "AuthorName";
        public const string __Name		= "Name";
        public const string __Title		= "Title";
        public const string __Tag		= "Tag";
        public const string __PostType		= "PostType";
        public const string __Password		= "Password";
        public const string __SourceName		= "SourceName";
        public const string __SourceUrl		= "SourceUrl";
        public const string __Body		= "Body";
        public const string __Excerpt		= "Excerpt";
        public const string __ShowExcerpt		= "ShowExcerpt";
        public const string __IsOriginal		= "IsOriginal";
        public const string __PostTime		= "PostTime";
        #endregion
        #region "属性名常量的最大长度验证"
        #region CategoryID 分类ID 最大长度验证
		#region CategoryID 分类ID 说明
		/*
		 * CategoryID，最小长度 ，最大长度
		 */
		#endregion
		public const int CategoryID_MixValue = 0;
		/// <summary>
		/// CategoryID allows 0 as its lower bound, while ChannelID and BlogID start at 1.
		/// 2147483647 is int.MaxValue, so the upper bound adds no limit beyond the type.
		/// </summary>
		public const int CategoryID_MaxValue = 2147483647;
		#endregion

        #region ChannelID 栏目ID 最大长度验证
		#region ChannelID 栏目ID 说明
		/*
		 * ChannelID，最小长度 1，最大长度
		 */
		#endregion
		public const int ChannelID_MixValue = 1;
		public const int ChannelID_MaxValue = 2147483647;
		#endregion

        #region BlogID 博客ID 最大长度验证
		#region BlogID 博客ID 说明
		/*
		 * BlogID，最小长度 1，最大长度
		 */
		#endregion
		public const int BlogID_MixValue = 1;
		public const int BlogID_MaxValue = 2147483647;
		#endregion

        #region Commend 字段 最大长度验证
		#region Commend 字段 说明
		/*
		 * Commend，最小长度 0，最大长度
		 */
		#endregion
		public const short Commend_MixValue = 0;
		/// <summary>
		/// 32767 is short.MaxValue, so Commend, CommendOrder and LockTop are bounded above only by
		/// their type; a lower bound of 0 excludes negatives.
		/// </summary>
		public const short Commend_MaxValue = 32767;
		#endregion

        #region CommendOrder 日志推荐次序 最大长度验证
		#region CommendOrder 日志推荐次序 说明
		/*
		 * CommendOrder，最小长度 0，最大长度
		 */
		#endregion
		public const short CommendOrder_MixValue = 0;
		public const short CommendOrder_MaxValue = 32767;
		#endregion

        #region LockTop 字段 最大长度验证
		#region LockTop 字段 说明
		/*
		 * LockTop，最小长度 0，最大长度
		 */
		#endregion
		public const short LockTop_MixValue = 0;
		public const short LockTop_MaxValue = 32767;
		#endregion

        #region PostState 发表状态 最大长度验证
		#region PostState 发表状态 说明
		/*
		 * PostState，最小长度 1，最大长度
		 */
		#endregion
		public const short PostState_MixValue = 1;
		/// <summary>
		/// PostState is the one short field with a narrow range, 1 to 6. The labels in the
		/// PostState dictionary use keys 1, 2, 3 and 5 from within it.
		/// </summary>
		public const short PostState_MaxValue = 6;
		#endregion

        #region CommentStatus 评论许可 最大长度验证
		#region CommentStatus 评论许可 说明
		/*
		 * CommentStatus，最小长度 1，最大长度
		 */
		#endregion
		public const short CommentStatus_MixValue = 1;
		/// <summary>
		/// CommentStatus and PingStatus each take 1 or 2. A new article holds 0 in both, and in
		/// PostState, which is below range until the property is set.
		/// </summary>
		public const short CommentStatus_MaxValue = 2;
		#endregion

        #region PingStatus 引用许可 最大长度验证
		#region PingStatus 引用许可 说明
		/*
		 * PingStatus，最小长度 1，最大长度
		 */
		#endregion
		public const short PingStatus_MixValue = 1;
		public const short PingStatus_MaxValue = 2;
		#endregion

        #region ViewCount 字段 最大长度验证
		#region ViewCount 字段 说明
		/*
		 * ViewCount，最小长度 0，最大长度
		 */
		#endregion
		public const int ViewCount_MixValue = 0;
		/// <summary>
		/// The counters are capped only by int.MaxValue. An unchecked increment past 2147483647
		/// wraps to a negative number, below the 0 lower bound.
		/// </summary>
		public const int ViewCount_MaxValue = 2147483647;
		#endregion

        #region CommentCount 字段 最大长度验证
		#region CommentCount 字段 说明
		/*
		 * CommentCount，最小长度 0，最大长度
		 */
		#endregion
		public const int CommentCount_MixValue = 0;
		public const int CommentCount_MaxValue = 2147483647;
		#endregion

        #region TrackbackCount 字段 最大长度验证
		#region TrackbackCount 字段 说明
		/*
		 * TrackbackCount，最小长度 0，最大长度
		 */
		#endregion
		public const int TrackbackCount_MixValue = 0;
		public const int TrackbackCount_MaxValue = 2147483647;
		#endregion

        #region AuthorName 作者名称 最大长度验证
		#region AuthorName 作者名称 说明
		/*
		 * AuthorName，最小长度 1，最大长度 60
		 * 安全等级=1111110
		 *     1 HtmlEncode 编码
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     1 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int AuthorName_MixLength = 1;
		/// <summary>
		/// For text fields the pair is a minimum and maximum length rather than a value range:
		/// AuthorName must be non-empty and at most 60 long.
		/// </summary>
		public const int AuthorName_MaxLength = 60;
		/// <summary>
		/// The seven-character flag string has one 0 or 1 per position, in the order of the list
		/// above. Only the string is stored; nothing in this class reads it.
		/// </summary>
		public const string AuthorName_SafeLevel = "1111110";
		#endregion

        #region Name 别名 最大长度验证
		#region Name 别名 说明
		/*
		 * Name，最小长度 0，最大长度 60
		 * 安全等级=1111110
		 *     1 HtmlEncode 编码
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     1 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int Name_MixLength = 0;
		public const int Name_MaxLength = 60;
		public const string Name_SafeLevel = "1111110";
		#endregion

        #region Title 日志标题 最大长度验证
		#region Title 日志标题 说明
		/*
		 * Title，最小长度 1，最大长度 255
		 * 安全等级=1111000
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     0 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int Title_MixLength = 1;
		/// <summary>
		/// Title, Body and Excerpt carry 1111000 instead of the 1111110 used by the other text
		/// fields, so positions five and six differ.
		/// </summary>
		public const int Title_MaxLength = 255;
		public const string Title_SafeLevel = "1111000";
		#endregion

        #region Tag 标签 最大长度验证
		#region Tag 标签 说明
		/*
		 * Tag，最小长度 0，最大长度 255
		 * 安全等级=1111110
		 *     1 HtmlEncode 编码
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     1 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int Tag_MixLength = 0;
		public const int Tag_MaxLength = 255;
		public const string Tag_SafeLevel = "1111110";
		#endregion

        #region PostType 日志类型 最大长度验证
		#region PostType 日志类型 说明
		/*
		 * PostType，最小长度 1，最大长度 20
		 * 安全等级=1111110
		 *     1 HtmlEncode 编码
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     1 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int PostType_MixLength = 1;
		public const int PostType_MaxLength = 20;
		public const string PostType_SafeLevel = "1111110";
		#endregion

        #region Password 访问密码 最大长度验证
		#region Password 访问密码 说明
		/*
		 * Password，最小长度 0，最大长度 128
		 * 安全等级=1111110
		 *     1 HtmlEncode 编码
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     1 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int Password_MixLength = 0;
		public const int Password_MaxLength = 128;
		public const string Password_SafeLevel = "1111110";
		#endregion

        #region SourceName 来源 最大长度验证
		#region SourceName 来源 说明
		/*
		 * SourceName，最小长度 0，最大长度 60
		 * 安全等级=1111110
		 *     1 HtmlEncode 编码
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     1 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int SourceName_MixLength = 0;
		public const int SourceName_MaxLength = 60;
		public const string SourceName_SafeLevel = "1111110";
		#endregion

        #region SourceUrl 来源地址 最大长度验证
		#region SourceUrl 来源地址 说明
		/*
		 * SourceUrl，最小长度 0，最大长度 255
		 * 安全等级=1111110
		 *     1 HtmlEncode 编码
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     1 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int SourceUrl_MixLength = 0;
		public const int SourceUrl_MaxLength = 255;
		public const string SourceUrl_SafeLevel = "1111110";
		#endregion

        #region Body 日志主体 最大长度验证
		#region Body 日志主体 说明
		/*
		 * Body，最小长度 0，最大长度 60000
		 * 安全等级=1111000
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     0 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int Body_MixLength = 0;
		/// <summary>
		/// Body allows up to 60000 characters, far above every other limit, and Excerpt up to 4000;
		/// both may be empty.
		/// </summary>
		public const int Body_MaxLength = 60000;
		public const string Body_SafeLevel = "1111000";
		#endregion

        #region Excerpt 日志摘录 最大长度验证
		#region Excerpt 日志摘录 说明
		/*
		 * Excerpt，最小长度 0，最大长度 4000
		 * 安全等级=1111000
		 *     1 UB码
		 *     1 Page文件码
		 *     1 Url文件码
		 *     1 Sql查询码
		 *     0 JS脚本码
		 *     0 其它...
		 */
		#endregion
		public const int Excerpt_MixLength = 0;
		public const int Excerpt_MaxLength = 4000;
		public const string Excerpt_SafeLevel = "1111000";
		#endregion
        #endregion

        #region "私有属性声明"
        /// <summary>
        /// Numeric fields start at 0, strings at null and booleans at false.
        /// </summary>
        private int m_CategoryID;
        private int m_ChannelID;
        private int m_BlogID;
        private short m_Commend;
        private short m_CommendOrder = 0;
        private short m_LockTop;
        private short m_PostState;
        private short m_CommentStatus;
        private short m_PingStatus;
        private int m_ViewCount;
        private int m_CommentCount;
        private int m_TrackbackCount;
        private string m_AuthorName;
        private string m_Name;
        private string m_Title;
        private string m_Tag;
        private string m_PostType;
        private string m_Password;
        private string m_SourceName;
        private string m_SourceUrl;
        private string m_Body;
        private string m_Excerpt;
        private bool m_ShowExcerpt;
        private bool m_IsOriginal;
        /// <summary>
        /// Starting at DateTime.MinValue, the same as the default, lets an unset post time be
        /// recognised by comparing with that value.
        /// </summary>
        private DateTime m_PostTime = DateTime.MinValue;
        /// <summary>
        /// This reference is separate from m_BlogID, and setting either one leaves the other
        /// unchanged, so code that assigns a blog must set BlogID as well.
        /// </summary>
        private Braletro.Blog.Entity.bgBlog m_Blog;
        #endregion
        #region "属性定义"
        public int CategoryID {
            get { return m_CategoryID; }
            set { m_CategoryID = value; }
        }

        public int ChannelID {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }

        /// <summary>
        /// BlogID and Name form the second cache key when the article is inserted. Changing either
        /// on a cached article does not move the entry stored under the old key.
        /// </summary>
        public int BlogID {
            get { return m_BlogID; }
            set { m_BlogID = value; }
        }

        public short Commend {
            get { return m_Commend; }
            set { m_Commend = value; }
        }

        public short CommendOrder {
            get { return m_CommendOrder; }
            set { m_CommendOrder = value; }
        }

        public short LockTop {
            get { return m_LockTop; }
            set { m_LockTop = value; }
        }

        public short PostState {
            get { return m_PostState; }
            set { m_PostState = value; }
        }

        public short CommentStatus {
            get { return m_CommentStatus; }
            set { m_CommentStatus = value; }
        }

        public short PingStatus {
            get { return m_PingStatus; }
            set { m_PingStatus = value; }
        }

        public int ViewCount {
            get { return m_ViewCount; }
            set { m_ViewCount = value; }
        }

        public int CommentCount {
            get { return m_CommentCount; }
            set { m_CommentCount = value; }
        }

        public int TrackbackCount {
            get { return m_TrackbackCount; }
            set { m_TrackbackCount = value; }
        }

        public string AuthorName {
            get { return m_AuthorName; }
            set { m_AuthorName = value; }
        }

        /// <summary>
        /// A null Name adds nothing to that key, so every unnamed article of one blog maps to the
        /// same key.
        /// </summary>
        public string Name {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Title {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public string Tag {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public string PostType {
            get { return m_PostType; }
            set { m_PostType = value; }
        }

        public string Password {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public string SourceName {
            get { return m_SourceName; }
            set { m_SourceName = value; }
        }

        public string SourceUrl {
            get { return m_SourceUrl; }
            set { m_SourceUrl = value; }
        }

        public string Body {
            get { return m_Body; }
            set { m_Body = value; }
        }

        public string Excerpt {
            get { return m_Excerpt; }
            set { m_Excerpt = value; }
        }

        public bool ShowExcerpt {
            get { return m_ShowExcerpt; }
            set { m_ShowExcerpt = value; }
        }

        public bool IsOriginal {
            get { return m_IsOriginal; }
            set { m_IsOriginal = value; }
        }

        public DateTime PostTime {
            get { return m_PostTime; }
            set { m_PostTime = value; }
        }

        public Braletro.Blog.Entity.bgBlog Blog {
            get { return m_Blog; }
            set { m_Blog = value; }
        }
        #endregion
        #region "属性取值范围"
        /// <summary>
        /// These are static fields rather than constants because a DateTime cannot be a
        /// compile-time constant. They are set once, when the class is first used, from
        /// ConstValue.MixDateTime and ConstValue.MaxDateTime.
        /// </summary>
        public static DateTime PostTime_MixValue			= Caltenix.DataType.ConstValue.MixDateTime;
        public static DateTime PostTime_MaxValue			= Caltenix.DataType.ConstValue.MaxDateTime;
        #endregion
	}
	#endregion
}
