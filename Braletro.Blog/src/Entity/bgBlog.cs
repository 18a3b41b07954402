/*
 * Holds one blog's settings and counters as a serializable entity, with a category collection and
 * plain fields behind get/set properties. For each column there is a string constant with the
 * property name, plus constants for its allowed value range, length range or SafeLevel string.
 * Nothing in the class enforces those limits, because every setter stores whatever it is given.
 * Callers must check values against the constants before assigning them. The SafeLevel strings
 * have the same seven-character form as the level argument that Referers.Add passes to
 * TextCheck.SafeFilter.
 */
using System;
using System.Collections;

namespace Braletro.Blog.Entity
{
    //Table: Blog

    [Serializable]
    public class bgBlog : Braletro.Common.Entity.BaseClass
    {
        /// <summary>
        /// By their constants, ChannelID and MemberID both run from 1 to 2147483647, so 0, the
        /// default of a new instance, is outside the range until set.
        /// </summary>
        private int m_ChannelID;
        private int m_MemberID;
        /// <summary>
        /// Among the ID fields, only AreaID allows 0, per AreaID_MixValue.
        /// </summary>
        private int m_AreaID;
        /// <summary>
        /// Name must be 2 to 20 characters. Title allows 2 to 255 and SubTitle 0 to 255, so only
        /// SubTitle may be empty.
        /// </summary>
        private string m_Name;
        private string m_Title;
        private string m_SubTitle;
        /// <summary>
        /// Email has length limits of 5 to 60 characters but, unlike the other text fields, no
        /// SafeLevel constant.
        /// </summary>
        private string m_Email;
        /// <summary>
        /// Lang must be 1 to 10 characters.
        /// </summary>
        private string m_Lang;
        /// <summary>
        /// DateFormat and TimeFormat allow 1 to 20 characters. The patterns in
        /// Dictionary.DateFormat, such as the 10-character "yyyy-MM-dd", fit within that.
        /// </summary>
        private string m_DateFormat;
        private string m_TimeFormat;
        /// <summary>
        /// SkinPath allows 1 to 255 characters. Cache.Skin builds its cache key from a SkinPath
        /// string, so any difference in the text addresses a different cache entry.
        /// </summary>
        private string m_SkinPath;
        /// <summary>
        /// SecondaryCss and News take up to 8000 characters each and may be empty.
        /// </summary>
        private string m_SecondaryCss;
        private string m_News;
        /// <summary>
        /// Editor must be 1 to 20 characters.
        /// </summary>
        private string m_Editor;
        /// <summary>
        /// TimeOffset is a short bounded to -12 to 12 by its constants. For example, 8 is in range
        /// and 13 is not.
        /// </summary>
        private short m_TimeOffset;
        /// <summary>
        /// StartOfWeek is bounded to 1 to 7, so the short default of 0 is outside it until set.
        /// </summary>
        private short m_StartOfWeek;
        /// <summary>
        /// DefaultCategory is an int, but its bound constants are declared as short, 0 to 32767. A
        /// value above 32767 therefore falls outside the bounds even though the field can hold it.
        /// </summary>
        private int m_DefaultCategory;
        /// <summary>
        /// PostPerPage, PostPerRss, CommentPerPage, CommentTimeSpan and CommentMaxLinks share the
        /// range 0 to 32767, the full non-negative span of short.
        /// </summary>
        private short m_PostPerPage;
        private short m_PostPerRss;
        private short m_CommentPerPage;
        /// <summary>
        /// CommentMaxWord is capped lower than the other short counts, at 8000.
        /// </summary>
        private short m_CommentMaxWord;
        private short m_CommentTimeSpan;
        /// <summary>
        /// CommentState is bounded to 1 to 2 and BlogState to 1 to 4. The short default of 0 is
        /// outside both, so a new instance starts out of range until these are set.
        /// </summary>
        private short m_CommentState;
        private short m_BlogState;
        /// <summary>
        /// The boolean settings have only name constants and no bounds, and each is false until
        /// set.
        /// </summary>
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
        /// <summary>
        /// CommentUBB holds at most 20 characters and may be empty.
        /// </summary>
        private string m_CommentUBB;
        /// <summary>
        /// ModerationKeys and BlacklistKeys are text of up to 2000 characters each and may be
        /// empty.
        /// </summary>
        private string m_ModerationKeys;
        private string m_BlacklistKeys;
        private bool m_ProxyCheck;
        /// <summary>
        /// The counters ViewCount, PostCount, CommentCount, TrackbackCount and Point are ints
        /// bounded to 0 to int.MaxValue. Nothing in this class stops them going negative.
        /// </summary>
        private int m_ViewCount;
        private int m_PostCount;
        private int m_CommentCount;
        private int m_TrackbackCount;
        private int m_Point;

        //Columns begin
        public int ChannelID
        {
            // Every property passes straight through to its backing field, with no validation and
            // no side effects.
            get
            {
                return m_ChannelID;
            }
            set
            {
                m_ChannelID = value;
            }
        }

        public int MemberID
        {
            get
            {
                return m_MemberID;
            }
            set
            {
                m_MemberID = value;
            }
        }

        public int AreaID
        {
            get
            {
                return m_AreaID;
            }
            set
            {
                m_AreaID = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }

        public string SubTitle
        {
            get
            {
                return m_SubTitle;
            }
            set
            {
                m_SubTitle = value;
            }
        }

        public string Email
        {
            get
            {
                return m_Email;
            }
            set
            {
                m_Email = value;
            }
        }

        public string Lang
        {
            get
            {
                return m_Lang;
            }
            set
            {
                m_Lang = value;
            }
        }

        public string DateFormat
        {
            get
            {
                return m_DateFormat;
            }
            set
            {
                m_DateFormat = value;
            }
        }

        public string TimeFormat
        {
            get
            {
                return m_TimeFormat;
            }
            set
            {
                m_TimeFormat = value;
            }
        }

        public string SkinPath
        {
            get
            {
                return m_SkinPath;
            }
            set
            {
                m_SkinPath = value;
            }
        }

        public string SecondaryCss
        {
            get
            {
                return m_SecondaryCss;
            }
            set
            {
                m_SecondaryCss = value;
            }
        }

        public string News
        {
            get
            {
                return m_News;
            }
            set
            {
                m_News = value;
            }
        }

        public string Editor
        {
            get
            {
                return m_Editor;
            }
            set
            {
                m_Editor = value;
            }
        }

        public short TimeOffset
        {
            get
            {
                return m_TimeOffset;
            }
            set
            {
                m_TimeOffset = value;
            }
        }

        public short StartOfWeek
        {
            get
            {
                return m_StartOfWeek;
            }
            set
            {
                m_StartOfWeek = value;
            }
        }

        public int DefaultCategory
        {
            get
            {
                return m_DefaultCategory;
            }
            set
            {
                m_DefaultCategory = value;
            }
        }

        public short PostPerPage
        {
            get
            {
                return m_PostPerPage;
            }
            set
            {
                m_PostPerPage = value;
            }
        }

        public short PostPerRss
        {
            get
            {
                return m_PostPerRss;
            }
            set
            {
                m_PostPerRss = value;
            }
        }

        public short CommentPerPage
        {
            get
            {
                return m_CommentPerPage;
            }
            set
            {
                m_CommentPerPage = value;
            }
        }

        public short CommentMaxWord
        {
            get
            {
                return m_CommentMaxWord;
            }
            set
            {
                m_CommentMaxWord = value;
            }
        }

        public short CommentTimeSpan
        {
            get
            {
                return m_CommentTimeSpan;
            }
            set
            {
                m_CommentTimeSpan = value;
            }
        }

        public short CommentState
        {
            get
            {
                return m_CommentState;
            }
            set
            {
                m_CommentState = value;
            }
        }

        public short BlogState
        {
            get
            {
                return m_BlogState;
            }
            set
            {
                m_BlogState = value;
            }
        }

        public bool IsAggregated
        {
            get
            {
                return m_IsAggregated;
            }
            set
            {
                m_IsAggregated = value;
            }
        }

        public bool AutoFix
        {
            get
            {
                return m_AutoFix;
            }
            set
            {
                m_AutoFix = value;
            }
        }

        public bool RssUseExcerpt
        {
            get
            {
                return m_RssUseExcerpt;
            }
            set
            {
                m_RssUseExcerpt = value;
            }
        }

        public bool AutoPingback
        {
            get
            {
                return m_AutoPingback;
            }
            set
            {
                m_AutoPingback = value;
            }
        }

        public bool AllowPingback
        {
            get
            {
                return m_AllowPingback;
            }
            set
            {
                m_AllowPingback = value;
            }
        }

        public bool CommentReg
        {
            get
            {
                return m_CommentReg;
            }
            set
            {
                m_CommentReg = value;
            }
        }

        public bool CommentNotify
        {
            get
            {
                return m_CommentNotify;
            }
            set
            {
                m_CommentNotify = value;
            }
        }

        public bool ModerationNotify
        {
            get
            {
                return m_ModerationNotify;
            }
            set
            {
                m_ModerationNotify = value;
            }
        }

        public bool CommentModeration
        {
            get
            {
                return m_CommentModeration;
            }
            set
            {
                m_CommentModeration = value;
            }
        }

        public bool RequireNameEmail
        {
            get
            {
                return m_RequireNameEmail;
            }
            set
            {
                m_RequireNameEmail = value;
            }
        }

        public bool AllowOnceComment
        {
            get
            {
                return m_AllowOnceComment;
            }
            set
            {
                m_AllowOnceComment = value;
            }
        }

        public short CommentMaxLinks
        {
            get
            {
                return m_CommentMaxLinks;
            }
            set
            {
                m_CommentMaxLinks = value;
            }
        }

        public string CommentUBB
        {
            get
            {
                return m_CommentUBB;
            }
            set
            {
                m_CommentUBB = value;
            }
        }

        public string ModerationKeys
        {
            get
            {
                return m_ModerationKeys;
            }
            set
            {
                m_ModerationKeys = value;
            }
        }

        public string BlacklistKeys
        {
            get
            {
                return m_BlacklistKeys;
            }
            set
            {
                m_BlacklistKeys = value;
            }
        }

        public bool ProxyCheck
        {
            get
            {
                return m_ProxyCheck;
            }
            set
            {
                m_ProxyCheck = value;
            }
        }

        public int ViewCount
        {
            get
            {
                return m_ViewCount;
            }
            set
            {
                m_ViewCount = value;
            }
        }

        public int PostCount
        {
            get
            {
                return m_PostCount;
            }
            set
            {
                m_PostCount = value;
            }
        }

        public int CommentCount
        {
            get
            {
                return m_CommentCount;
            }
            set
            {
                m_CommentCount = value;
            }
        }

        public int TrackbackCount
        {
            get
            {
                return m_TrackbackCount;
            }
            set
            {
                m_TrackbackCount = value;
            }
        }

        public int Point
        {
            get
            {
                return m_Point;
            }
            set
            {
                m_Point = value;
            }
        }

        /// <summary>
        /// AllowMyDomainName is initialised to false and, like the other booleans, has only a name
        /// constant.
        /// </summary>
        private bool m_AllowMyDomainName = false;
        public bool AllowMyDomainName
        {
            set
            {
               m_AllowMyDomainName =  value;
            }
            get
            {
                return m_AllowMyDomainName;
            }
        }
        //Columns end

        //ForeignTables begin
        private System.Collections.ICollection m_CategoryCollection;

        /// <summary>
        /// CategoryCollection is an untyped ICollection that stays null until assigned. Readers
        /// must check it for null and cast each element.
        /// </summary>
        public System.Collections.ICollection CategoryCollection
        {
            get
            {
                return m_CategoryCollection;
            }
            set
            {
                m_CategoryCollection = value;
            }
        }
        //ForeignTables end

        public const string __ChannelID = "ChannelID";
        /// <summary>
        /// The __ constants equal the property names, so they can be used wherever a property name
        /// string is expected, as in the Expression.Eq calls of Referers.
        /// </summary>
        public const int ChannelID_MixValue = 1;
        /// <summary>
        /// 2147483647 is int.MaxValue, so for the int IDs only the minimum actually restricts a
        /// value.
        /// </summary>
        public const int ChannelID_MaxValue = 2147483647;

        public const string __MemberID = "MemberID";
        public const int MemberID_MixValue = 1;
        public const int MemberID_MaxValue = 2147483647;

        public const string __AreaID = "AreaID";
        public const int AreaID_MixValue = 0;
        public const int AreaID_MaxValue = 2147483647;

        public const string __Name = "Name";
        /// <summary>
        /// For example, a Name of 1 character is below Name_MixLength, and one of 21 characters is
        /// above Name_MaxLength.
        /// </summary>
        public const int Name_MixLength = 2;
        public const int Name_MaxLength = 20;
        /// <summary>
        /// The class never reads its SafeLevel strings; they are only declared here for callers.
        /// </summary>
        public const string Name_SafeLevel = "1111111";

        public const string __Title = "Title";
        public const int Title_MixLength = 2;
        public const int Title_MaxLength = 255;
        public const string Title_SafeLevel = "1111100";

        public const string __SubTitle = "SubTitle";
        public const int SubTitle_MixLength = 0;
        public const int SubTitle_MaxLength = 255;
        public const string SubTitle_SafeLevel = "1111100";

        public const string __Email = "Email";
        public const int Email_MixLength = 5;
        public const int Email_MaxLength = 60;

        public const string __Lang = "Lang";
        public const int Lang_MixLength = 1;
        public const int Lang_MaxLength = 10;
        public const string Lang_SafeLevel = "1111110";

        public const string __DateFormat = "DateFormat";
        public const int DateFormat_MixLength = 1;
        public const int DateFormat_MaxLength = 20;
        public const string DateFormat_SafeLevel = "1111110";

        public const string __TimeFormat = "TimeFormat";
        public const int TimeFormat_MixLength = 1;
        public const int TimeFormat_MaxLength = 20;
        public const string TimeFormat_SafeLevel = "1111110";

        public const string __SkinPath = "SkinPath";
        public const int SkinPath_MixLength = 1;
        public const int SkinPath_MaxLength = 255;
        public const string SkinPath_SafeLevel = "1111110";

        public const string __SecondaryCss = "SecondaryCss";
        public const int SecondaryCss_MixLength = 0;
        public const int SecondaryCss_MaxLength = 8000;
        public const string SecondaryCss_SafeLevel = "1111100";

        public const string __News = "News";
        public const int News_MixLength = 0;
        public const int News_MaxLength = 8000;
        public const string News_SafeLevel = "1111000";

        public const string __Editor = "Editor";
        public const int Editor_MixLength = 1;
        public const int Editor_MaxLength = 20;
        public const string Editor_SafeLevel = "1111110";

        public const string __TimeOffset = "TimeOffset";
        public const short TimeOffset_MixValue = -12;
        public const short TimeOffset_MaxValue = 12;

        public const string __StartOfWeek = "StartOfWeek";
        public const short StartOfWeek_MixValue = 1;
        public const short StartOfWeek_MaxValue = 7;

        public const string __DefaultCategory = "DefaultCategory";
        /// <summary>
        /// These bounds are short while DefaultCategory is an int, so comparing them with the field
        /// widens them to int without loss.
        /// </summary>
        public const short DefaultCategory_MixValue = 0;
        public const short DefaultCategory_MaxValue = 32767;

        public const string __PostPerPage = "PostPerPage";
        public const short PostPerPage_MixValue = 0;
        public const short PostPerPage_MaxValue = 32767;

        public const string __PostPerRss = "PostPerRss";
        public const short PostPerRss_MixValue = 0;
        public const short PostPerRss_MaxValue = 32767;

        public const string __CommentPerPage = "CommentPerPage";
        public const short CommentPerPage_MixValue = 0;
        public const short CommentPerPage_MaxValue = 32767;

        public const string __CommentMaxWord = "CommentMaxWord";
        public const short CommentMaxWord_MixValue = 0;
        /// <summary>
        /// The maximum of 8000 matches the maximum length of News and SecondaryCss.
        /// </summary>
        public const short CommentMaxWord_MaxValue = 8000;

        public const string __CommentTimeSpan = "CommentTimeSpan";
        public const short CommentTimeSpan_MixValue = 0;
        public const short CommentTimeSpan_MaxValue = 32767;

        public const string __CommentState = "CommentState";
        public const short CommentState_MixValue = 1;
        public const short CommentState_MaxValue = 2;

        public const string __BlogState = "BlogState";
        public const short BlogState_MixValue = 1;
        public const short BlogState_MaxValue = 4;

        /// <summary>
        /// Boolean columns get only name constants, since a bool has no range to bound.
        /// </summary>
        public const string __IsAggregated = "IsAggregated";
        public const string __AutoFix = "AutoFix";
        public const string __RssUseExcerpt = "RssUseExcerpt";
        public const string __AutoPingback = "AutoPingback";
        public const string __AllowPingback = "AllowPingback";
        public const string __CommentReg = "CommentReg";
        public const string __CommentNotify = "CommentNotify";
        public const string __ModerationNotify = "ModerationNotify";
        public const string __CommentModeration = "CommentModeration";
        public const string __RequireNameEmail = "RequireNameEmail";
        public const string __AllowOnceComment = "AllowOnceComment";

        public const string __CommentMaxLinks = "CommentMaxLinks";
        public const short CommentMaxLinks_MixValue = 0;
        public const short CommentMaxLinks_MaxValue = 32767;

        public const string __CommentUBB = "CommentUBB";
        public const int CommentUBB_MixLength = 0;
        public const int CommentUBB_MaxLength = 20;
        public const string CommentUBB_SafeLevel = "1111110";

        public const string __ModerationKeys = "ModerationKeys";
        public const int ModerationKeys_MixLength = 0;
        public const int ModerationKeys_MaxLength = 2000;
        public const string ModerationKeys_SafeLevel = "1111110";

        public const string __BlacklistKeys = "BlacklistKeys";
        public const int BlacklistKeys_MixLength = 0;
        public const int BlacklistKeys_MaxLength = 2000;
        public const string BlacklistKeys_SafeLevel = "1111110";

        public const string __ProxyCheck = "ProxyCheck";

        public const string __ViewCount = "ViewCount";
        public const int ViewCount_MixValue = 0;
        /// <summary>
        /// In unchecked C# arithmetic, an int counter incremented past int.MaxValue wraps to a
        /// negative number, which leaves this range.
        /// </summary>
        public const int ViewCount_MaxValue = 2147483647;

        public const string __PostCount = "PostCount";
        public const int PostCount_MixValue = 0;
        public const int PostCount_MaxValue = 2147483647;

        public const string __CommentCount = "CommentCount";
        public const int CommentCount_MixValue = 0;
        public const int CommentCount_MaxValue = 2147483647;

        public const string __TrackbackCount = "TrackbackCount";
        public const int TrackbackCount_MixValue = 0;
        public const int TrackbackCount_MaxValue = 2147483647;

        public const string __Point = "Point";
        public const int Point_MixValue = 0;
        public const int Point_MaxValue = 2147483647;
        /// <summary>
        /// This name constant is declared after the counters rather than with the other booleans,
        /// and it has no range constants.
        /// </summary>
        public const string __AllowMyDomainName = "AllowMyDomainName";
    }
}
