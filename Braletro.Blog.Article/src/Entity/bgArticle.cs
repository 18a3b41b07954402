/*
 * Holds one blog article as a serializable entity: plain get/set properties over private fields,
 * with no logic of their own. Alongside them, constants give each property's name as a string and
 * a _MixValue/_MaxValue or _MixLength/_MaxLength pair, plus a seven-character SafeLevel string for
 * text fields; the setters check none of these. The ID that the article cache reads is not
 * declared here and is inherited through BaseClass, and the Blog property can hold the owning blog
 * entity.
 */
using System;
using System.Data.SqlClient;

using Braletro.Blog.Entity;
using Caltenix.DataType;
using Braletro.Common.Entity;

namespace Braletro.Blog.Article.Entity
{
    /// <summary>
    /// 文章实体类~
    /// </summary>
    [Serializable]
    public class bgArticle : BaseClass
    {
        /// <summary>
        /// Leaves every field at its default: numbers 0, bools false, and strings and Blog null.
        /// </summary>
        public bgArticle()
        { }

        #region 属性
        #region 属性
            /// <summary>
            /// Each __ constant's value is exactly the name of the property it belongs to, e.g.
            /// __CategoryID is "CategoryID", giving code one place to take that text from instead
            /// of repeating the literal.
            /// </summary>
            public const string __CategoryID = "CategoryID"; //分类
            /// <summary>
            /// CategoryID_MixValue is 0 while ChannelID and BlogID have 1; every int _MaxValue here
            /// is int.MaxValue (2147483647).
            /// </summary>
            public const int CategoryID_MixValue = 0;
            public const int CategoryID_MaxValue = 2147483647;

            public const string __ChannelID = "ChannelID"; //频道
            public const int ChannelID_MixValue = 1;
            public const int ChannelID_MaxValue = 2147483647;

            public const string __BlogID = "BlogID"; //所属BlogID
            public const int BlogID_MixValue = 1;
            public const int BlogID_MaxValue = 2147483647;

            public const string __Commend = "Commend"; //推荐方式
            /// <summary>
            /// Every short _MaxValue equals short.MaxValue (32767) except for PostState,
            /// CommentStatus and PingStatus, whose _MixValue/_MaxValue pairs are 1/6, 1/2 and 1/2.
            /// </summary>
            public const short Commend_MixValue = 0;
            public const short Commend_MaxValue = 32767;

            public const string __CommendOrder = "CommendOrder"; //推荐排序
            public const short CommendOrder_MixValue = 0;
            public const short CommendOrder_MaxValue = 32767;

            public const string __LockTop = "LockTop"; //置顶标志
            public const short LockTop_MixValue = 0;
            public const short LockTop_MaxValue = 32767;

            public const string __PostState = "PostState"; //发表状态
            public const short PostState_MixValue = 1;
            public const short PostState_MaxValue = 6;

            public const string __CommentStatus = "CommentStatus"; //评论开关
            public const short CommentStatus_MixValue = 1;
            public const short CommentStatus_MaxValue = 2;

            public const string __PingStatus = "PingStatus"; //引用开关
            public const short PingStatus_MixValue = 1;
            public const short PingStatus_MaxValue = 2;

            public const string __ViewCount = "ViewCount"; //浏览次数
            /// <summary>
            /// The three counters share _MixValue 0 and _MaxValue int.MaxValue; the setters below
            /// still accept any int, negatives included.
            /// </summary>
            public const int ViewCount_MixValue = 0;
            public const int ViewCount_MaxValue = 2147483647;

            public const string __CommentCount = "CommentCount"; //评论次数
            public const int CommentCount_MixValue = 0;
            public const int CommentCount_MaxValue = 2147483647;

            public const string __TrackbackCount = "TrackbackCount"; //引用次数
            public const int TrackbackCount_MixValue = 0;
            public const int TrackbackCount_MaxValue = 2147483647;

            public const string __AuthorName = "AuthorName"; //用户名
            /// <summary>
            /// AuthorName_MixLength is 1 while Name_MixLength is 0, so an empty Name fits these
            /// numbers but an empty AuthorName does not.
            /// </summary>
            public const int AuthorName_MixLength = 1;
            public const int AuthorName_MaxLength = 60;
            /// <summary>
            /// SafeLevel strings are seven characters long and this class never reads them; Title
            /// and Excerpt share one value and Body has its own.
            /// </summary>
            public const string AuthorName_SafeLevel = "1111100";

            public const string __Name = "Name"; //唯一标记
            public const int Name_MixLength = 0;
            public const int Name_MaxLength = 60;
            public const string Name_SafeLevel = "1111100";

            public const string __Title = "Title"; //标题
            public const int Title_MixLength = 1;
            public const int Title_MaxLength = 255;
            public const string Title_SafeLevel = "1111000";

            public const string __Tag = "Tag"; //TAG
            public const int Tag_MixLength = 0;
            public const int Tag_MaxLength = 255;
            public const string Tag_SafeLevel = "1111100";

            public const string __PostType = "PostType"; //日志类型
            public const int PostType_MixLength = 1;
            public const int PostType_MaxLength = 20;
            public const string PostType_SafeLevel = "1111100";

            public const string __Password = "Password"; //访问密码
            public const int Password_MixLength = 0;
            public const int Password_MaxLength = 128;
            public const string Password_SafeLevel = "1111100";

            public const string __SourceName = "SourceName"; //文章来源
            public const int SourceName_MixLength = 0;
            public const int SourceName_MaxLength = 60;
            public const string SourceName_SafeLevel = "1111100";

            public const string __SourceUrl = "SourceUrl"; //文章来源网址
            public const int SourceUrl_MixLength = 0;
            public const int SourceUrl_MaxLength = 255;
            public const string SourceUrl_SafeLevel = "1111100";

            public const string __Body = "Body"; //正文
            public const int Body_MixLength = 0;
            /// <summary>
            /// Body allows up to 60000 characters, far beyond Excerpt's 4000 and Title's 255.
            /// </summary>
            public const int Body_MaxLength = 60000;
            public const string Body_SafeLevel = "1000000";

            public const string __Excerpt = "Excerpt"; //摘要
            public const int Excerpt_MixLength = 0;
            public const int Excerpt_MaxLength = 4000;
            public const string Excerpt_SafeLevel = "1111000";

            /// <summary>
            /// ShowExcerpt and IsOriginal have name constants only; a bool has no length or value
            /// pair to declare.
            /// </summary>
            public const string __ShowExcerpt = "ShowExcerpt"; //显示摘要
            public const string __IsOriginal = "IsOriginal"; //原创
            public const string __PostTime = "PostTime"; //添加日期
            /// <summary>
            /// These two are static fields rather than const because C# allows no DateTime
            /// constants; they are read from ConstValue once, when the type is initialized, and any
            /// code can reassign them.
            /// </summary>
            public static DateTime PostTime_MixValue = ConstValue.MixDateTime;
            public static DateTime PostTime_MaxValue = ConstValue.MaxDateTime;
        #endregion

        #region 变量
            /// <summary>
            /// Backing fields for the properties below, in the same order; none is validated when
            /// written.
            /// </summary>
            private int m_CategoryID;
            private int m_ChannelID;
            private int m_BlogID;
            private short m_Commend;
            private short m_CommendOrder;
            private short m_LockTop;
            private short m_PostState;
            private short m_CommentStatus;
            private short m_PingStatus;
            private int m_ViewCount;
            private int m_CommentCount;
            private int m_TrackbackCount;
            private string m_AuthorName;
            /// <summary>
            /// Left null by the constructor; in the article cache key a null Name becomes an empty
            /// suffix, so two null-Name articles of one blog share the key "..._Name_3_" when
            /// BlogID is 3.
            /// </summary>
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
            /// The initializer gives the same value as the DateTime default, so a PostTime that was
            /// never set reads as DateTime.MinValue.
            /// </summary>
            private DateTime m_PostTime = DateTime.MinValue;
            /// <summary>
            /// Filled only when a caller assigns it; it is independent of BlogID, so the two can
            /// disagree if only one of them is set.
            /// </summary>
            private bgBlog m_Blog;
        #endregion

        #region 定义属性
            /// <summary>
            /// Every property below passes straight through to its field, with no check against the
            /// constants above.
            /// </summary>
            public int CategoryID //分类
            {
                set{ m_CategoryID = value;  }
                get{ return m_CategoryID; }
            }
            public int ChannelID //频道
            {
                set{ m_ChannelID = value;  }
                get{ return m_ChannelID; }
            }
            public int BlogID //所属BlogID
            {
                set{ m_BlogID = value;  }
                get{ return m_BlogID; }
            }
            public short Commend //推荐方式
            {
                set{ m_Commend = value;  }
                get{ return m_Commend; }
            }
            public short CommendOrder //推荐排序
            {
                set{ m_CommendOrder = value;  }
                get{ return m_CommendOrder; }
            }
            public short LockTop //置顶标志
            {
                set{ m_LockTop = value;  }
                get{ return m_LockTop; }
            }
            public short PostState //发表状态
            {
                set{ m_PostState = value;  }
                get{ return m_PostState; }
            }
            public short CommentStatus //评论开关
            {
                set{ m_CommentStatus = value;  }
                get{ return m_CommentStatus; }
            }
            public short PingStatus //引用开关
            {
                set{ m_PingStatus = value;  }
                get{ return m_PingStatus; }
            }
            /// <summary>
            /// Setting a counter replaces it outright; the class offers no increment.
            /// </summary>
            public int ViewCount //浏览次数
            {
                set{ m_ViewCount = value;  }
                get{ return m_ViewCount; }
            }
            public int CommentCount //评论次数
            {
                set{ m_CommentCount = value;  }
                get{ return m_CommentCount; }
            }
            public int TrackbackCount //引用次数
            {
                set{ m_TrackbackCount = value;  }
                get{ return m_TrackbackCount; }
            }
            public string AuthorName //用户名
            {
                set{ m_AuthorName = value;  }
                get{ return m_AuthorName; }
            }
            /// <summary>
            /// Together with BlogID this value forms the article cache's second key, so changing it
            /// on a cached article needs Article.Update to drop the old key.
            /// </summary>
            public string Name //唯一标记
            {
                set{ m_Name = value;  }
                get{ return m_Name; }
            }
            public string Title //标题
            {
                set{ m_Title = value;  }
                get{ return m_Title; }
            }
            public string Tag //TAG
            {
                set{ m_Tag = value;  }
                get{ return m_Tag; }
            }
            public string PostType //日志类型
            {
                set{ m_PostType = value;  }
                get{ return m_PostType; }
            }
            public string Password //访问密码
            {
                set{ m_Password = value;  }
                get{ return m_Password; }
            }
            public string SourceName //文章来源
            {
                set{ m_SourceName = value;  }
                get{ return m_SourceName; }
            }
            public string SourceUrl //文章来源网址
            {
                set{ m_SourceUrl = value;  }
                get{ return m_SourceUrl; }
            }
            public string Body //正文
            {
                set{ m_Body = value;  }
                get{ return m_Body; }
            }
            public string Excerpt //摘要
            {
                set{ m_Excerpt = value;  }
                get{ return m_Excerpt; }
            }
            public bool ShowExcerpt //显示摘要
            {
                set{ m_ShowExcerpt = value;  }
                get{ return m_ShowExcerpt; }
            }
            public bool IsOriginal //原创
            {
                set{ m_IsOriginal = value;  }
                get{ return m_IsOriginal; }
            }
            public DateTime PostTime //添加日期
            {
                set{ m_PostTime = value;  }
                get{ return m_PostTime; }
            }
            /// <summary>
            /// With [Serializable] on the class, formatters that honor it serialize this referenced
            /// bgBlog as well, so bgBlog must itself be serializable for such a formatter.
            /// </summary>
            public bgBlog Blog
            {
                get { return m_Blog; }
                set { m_Blog = value; }
            }
        #endregion
        #endregion
    }
}
