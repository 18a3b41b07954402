/*
 * Holds one article record as plain data and publishes, beside each field, constants that name the
 * field and give its allowed bounds. The double-underscore constants carry the field names as
 * strings. MixValue/MaxValue pairs give numeric ranges, and MixLength/MaxLength pairs give string
 * length bounds. None of these constants is used inside this class, and the properties only read
 * and write their backing fields.
 */
using System;
using Braletro.Blog.Entity;
using Caltenix.DataType;

namespace Braletro.Article.Entity
{
	/// <summary>
	/// bgArticle:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class bgArticle:Braletro.Common.Entity.BaseClass
	{
		#region "表单字段描述常量"
		/// <summary>
		/// Each double-underscore constant holds, as a string, the name of the property it
		/// describes.
		/// </summary>
		public const string __CategoryID = "CategoryID";
		/// <summary>
		/// 2147483647 is Int32.MaxValue, so only the lower end narrows these ranges; of the three
		/// IDs, CategoryID alone allows 0.
		/// </summary>
		public const Int32 CategoryID_MixValue = 0;
		public const Int32 CategoryID_MaxValue = 2147483647;

		public const string __ChannelID = "ChannelID";
		public const Int32 ChannelID_MixValue = 1;
		public const Int32 ChannelID_MaxValue = 2147483647;

		public const string __BlogID = "BlogID";
		public const Int32 BlogID_MixValue = 1;
		public const Int32 BlogID_MaxValue = 2147483647;

		public const string __AuthorName = "AuthorName";
		/// <summary>
		/// AuthorName must be 1 to 60 characters long.
		/// </summary>
		public const Int32 AuthorName_MixLength = 1;
		public const Int32 AuthorName_MaxLength = 60;
		/// <summary>
		/// Each SafeLevel string is seven characters. Title, Body and Excerpt share one value, and
		/// the other string fields share another.
		/// </summary>
		public const string AuthorName_SafeLevel = "1111110";

		public const string __Name = "Name";
		/// <summary>
		/// Name may be empty. The article cache also keys entries by BlogID and Name together.
		/// </summary>
		public const Int32 Name_MixLength = 0;
		public const Int32 Name_MaxLength = 60;
		public const string Name_SafeLevel = "1111110";

		public const string __Title = "Title";
		public const Int32 Title_MixLength = 1;
		public const Int32 Title_MaxLength = 255;
		public const string Title_SafeLevel = "1111000";

		public const string __Tag = "Tag";
		public const Int32 Tag_MixLength = 0;
		public const Int32 Tag_MaxLength = 255;
		public const string Tag_SafeLevel = "1111110";

		public const string __PostType = "PostType";
		public const Int32 PostType_MixLength = 1;
		public const Int32 PostType_MaxLength = 20;
		public const string PostType_SafeLevel = "1111110";

		public const string __Password = "Password";
		/// <summary>
		/// Password allows 0 to 128 characters, so an empty password is within bounds.
		/// </summary>
		public const Int32 Password_MixLength = 0;
		public const Int32 Password_MaxLength = 128;
		public const string Password_SafeLevel = "1111110";

		public const string __Commend = "Commend";
		/// <summary>
		/// 32767 is Int16.MaxValue.
		/// </summary>
		public const Int16 Commend_MixValue = 0;
		public const Int16 Commend_MaxValue = 32767;

		public const string __CommendOrder = "CommendOrder";
		public const Int16 CommendOrder_MixValue = 0;
		public const Int16 CommendOrder_MaxValue = 32767;

		public const string __LockTop = "LockTop";
		public const Int16 LockTop_MixValue = 0;
		public const Int16 LockTop_MaxValue = 32767;

		public const string __PostState = "PostState";
		public const Int16 PostState_MixValue = 1;
		public const Int16 PostState_MaxValue = 6;

		public const string __CommentStatus = "CommentStatus";
		/// <summary>
		/// CommentStatus and PingStatus each allow only 1 or 2.
		/// </summary>
		public const Int16 CommentStatus_MixValue = 1;
		public const Int16 CommentStatus_MaxValue = 2;

		public const string __PingStatus = "PingStatus";
		public const Int16 PingStatus_MixValue = 1;
		public const Int16 PingStatus_MaxValue = 2;

		public const string __ViewCount = "ViewCount";
		public const Int32 ViewCount_MixValue = 0;
		public const Int32 ViewCount_MaxValue = 2147483647;

		public const string __CommentCount = "CommentCount";
		public const Int32 CommentCount_MixValue = 0;
		public const Int32 CommentCount_MaxValue = 2147483647;

		public const string __TrackbackCount = "TrackbackCount";
		public const Int32 TrackbackCount_MixValue = 0;
		public const Int32 TrackbackCount_MaxValue = 2147483647;

		public const string __SourceName = "SourceName";
		public const Int32 SourceName_MixLength = 0;
		public const Int32 SourceName_MaxLength = 60;
		public const string SourceName_SafeLevel = "1111110";

		public const string __SourceUrl = "SourceUrl";
		public const Int32 SourceUrl_MixLength = 0;
		public const Int32 SourceUrl_MaxLength = 255;
		public const string SourceUrl_SafeLevel = "1111110";

		public const string __Body = "Body";
		public const Int32 Body_MixLength = 0;
		/// <summary>
		/// Body allows up to 60000 characters, far more than the 4000 allowed for Excerpt or the
		/// 255 allowed for Title.
		/// </summary>
		public const Int32 Body_MaxLength = 60000;
		public const string Body_SafeLevel = "1111000";

		public const string __Excerpt = "Excerpt";
		public const Int32 Excerpt_MixLength = 0;
		public const Int32 Excerpt_MaxLength = 4000;
		public const string Excerpt_SafeLevel = "1111000";

		/// <summary>
		/// ShowExcerpt and IsOriginal are Booleans, so they get a name constant but no bounds.
		/// </summary>
		public const string __ShowExcerpt = "ShowExcerpt";

		public const string __IsOriginal = "IsOriginal";

		public const string __PostTime = "PostTime";
		/// <summary>
		/// These bounds are static fields rather than constants because C# cannot declare a
		/// DateTime const. Because they are public and writable, any code can reassign them at run
		/// time.
		/// </summary>
		public static DateTime PostTime_MixValue = ConstValue.MixDateTime;
		public static DateTime PostTime_MaxValue = ConstValue.MaxDateTime;

		#endregion "表单字段描述常量"

		#region "实体类成员变量"
		/// <summary>
		/// Backing fields keep their type defaults until set: 0 for numbers, false for Booleans,
		/// and null for strings and Blog. ID is not declared here; it comes from BaseClass, and the
		/// article cache uses it for its ID key.
		/// </summary>
		private Int32 m_CategoryID;
		private Int32 m_ChannelID;
		private Int32 m_BlogID;
		private string m_AuthorName;
		private string m_Name;
		private string m_Title;
		private string m_Tag;
		private string m_PostType;
		private string m_Password;
		private Int16 m_Commend;
		private Int16 m_CommendOrder;
		private Int16 m_LockTop;
		private Int16 m_PostState;
		private Int16 m_CommentStatus;
		private Int16 m_PingStatus;
		private Int32 m_ViewCount;
		private Int32 m_CommentCount;
		private Int32 m_TrackbackCount;
		private string m_SourceName;
		private string m_SourceUrl;
		private string m_Body;
		private string m_Excerpt;
		private bool m_ShowExcerpt;
		private bool m_IsOriginal;
		/// <summary>
		/// This field is set explicitly to DateTime.MinValue, which is also its default, so an
		/// article never given a time reports that value.
		/// </summary>
		private DateTime m_PostTime=DateTime.MinValue;
		/// <summary>
		/// Nothing in this class keeps this object consistent with BlogID.
		/// </summary>
		private bgBlog m_Blog;

		#endregion "实体类成员变量"

		#region "实体类属性集"

		/// <summary>
		/// 栏目ID
		/// </summary>
		public Int32 CategoryID
		{
			get{ return m_CategoryID; }
			// Each setter stores its value as given, and none compares it with the bounds above.
			set{ m_CategoryID=value; }
		}
		/// <summary>
		/// 版块ID
		/// </summary>
		public Int32 ChannelID
		{
			get{ return m_ChannelID; }
			set{ m_ChannelID=value; }
		}
		/// <summary>
		/// Blog拥有者ID
		/// </summary>
		public Int32 BlogID
		{
			// BlogID and Name together form the name-based cache key in Article.Insert, so both
			// must be set before insertion for the entity to land under the intended key.
			get{ return m_BlogID; }
			set{ m_BlogID=value; }
		}
		/// <summary>
		/// 作者名
		/// </summary>
		public string AuthorName
		{
			get{ return m_AuthorName; }
			set{ m_AuthorName=value; }
		}
		/// <summary>
		/// 文章标识
		/// </summary>
		public string Name
		{
			get{ return m_Name; }
			set{ m_Name=value; }
		}
		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get{ return m_Title; }
			set{ m_Title=value; }
		}
		/// <summary>
		/// 标签
		/// </summary>
		public string Tag
		{
			get{ return m_Tag; }
			set{ m_Tag=value; }
		}
		/// <summary>
		/// 帖子类型
		/// </summary>
		public string PostType
		{
			get{ return m_PostType; }
			set{ m_PostType=value; }
		}
		/// <summary>
		/// 访问权限
		/// </summary>
		public string Password
		{
			get{ return m_Password; }
			set{ m_Password=value; }
		}
		/// <summary>
		/// 是否推荐
		/// </summary>
		public Int16 Commend
		{
			// Commend, CommendOrder and LockTop are stored as Int16 values rather than Booleans.
			get{ return m_Commend; }
			set{ m_Commend=value; }
		}
		/// <summary>
		/// 推荐排序
		/// </summary>
		public Int16 CommendOrder
		{
			get{ return m_CommendOrder; }
			set{ m_CommendOrder=value; }
		}
		/// <summary>
		/// 是否置顶
		/// </summary>
		public Int16 LockTop
		{
			get{ return m_LockTop; }
			set{ m_LockTop=value; }
		}
		/// <summary>
		/// 帖子状态
		/// </summary>
		public Int16 PostState
		{
			get{ return m_PostState; }
			set{ m_PostState=value; }
		}
		/// <summary>
		/// 允许评论
		/// </summary>
		public Int16 CommentStatus
		{
			get{ return m_CommentStatus; }
			set{ m_CommentStatus=value; }
		}
		/// <summary>
		/// 允许引用
		/// </summary>
		public Int16 PingStatus
		{
			get{ return m_PingStatus; }
			set{ m_PingStatus=value; }
		}
		/// <summary>
		/// 浏览次数
		/// </summary>
		public Int32 ViewCount
		{
			// The counts change only through their setters; this class does no incrementing.
			get{ return m_ViewCount; }
			set{ m_ViewCount=value; }
		}
		/// <summary>
		/// 评论数目
		/// </summary>
		public Int32 CommentCount
		{
			get{ return m_CommentCount; }
			set{ m_CommentCount=value; }
		}
		/// <summary>
		/// 引用数目
		/// </summary>
		public Int32 TrackbackCount
		{
			get{ return m_TrackbackCount; }
			set{ m_TrackbackCount=value; }
		}
		/// <summary>
		/// 来源站点
		/// </summary>
		public string SourceName
		{
			get{ return m_SourceName; }
			set{ m_SourceName=value; }
		}
		/// <summary>
		/// 来源地址
		/// </summary>
		public string SourceUrl
		{
			get{ return m_SourceUrl; }
			set{ m_SourceUrl=value; }
		}
		/// <summary>
		/// 文章内容
		/// </summary>
		public string Body
		{
			get{ return m_Body; }
			set{ m_Body=value; }
		}
		/// <summary>
		/// 文章摘要
		/// </summary>
		public string Excerpt
		{
			get{ return m_Excerpt; }
			set{ m_Excerpt=value; }
		}

		/// <summary>
		/// 是否显示文章摘要
		/// </summary>
		public bool ShowExcerpt
		{
			get{ return m_ShowExcerpt; }
			set{ m_ShowExcerpt=value; }
		}
		/// <summary>
		/// 是否原创
		/// </summary>
		public bool IsOriginal
		{
			get{ return m_IsOriginal; }
			set{ m_IsOriginal=value; }
		}
		/// <summary>
		/// 文章发表时间
		/// </summary>
		public DateTime PostTime
		{
			get{ return m_PostTime; }
			set{ m_PostTime=value; }
		}

		/// <summary>
		/// Returns the parent blog as an object. Because the class is [Serializable], a non-null
		/// Blog is serialized along with the article, so bgBlog must support serialization too.
		/// </summary>
		public bgBlog Blog
		{
			get { return m_Blog; }
			set { m_Blog = value; }
		}
		#endregion "实体类属性集"
	}
}
