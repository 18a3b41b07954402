/*
 * Serializable entity for a guest book message, extending BaseClass and cached by ID through
 * Cache.pbGuestBook. ModuleType and ModuleID link a message to a module. ParentID, State, author
 * details, Title and Body make up the rest. Constants give each property name and its numeric or
 * length bounds, and the plain setters do not enforce them.
 */
using System;

using NHibernate;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Helper.Validate;


namespace Braletro.Public.Entity
{
    [Serializable()]
    public class pbGuestBook : BaseClass
    {
        #region 字段、属性 定义

        public const string __ModuleType = "ModuleType";
        /// <summary>
        /// ModuleType and ModuleID both have a lower bound of 1; ParentID's bound starts at 0.
        /// </summary>
        public const int ModuleType_MixValue = 1;
        public const int ModuleType_MaxValue = 2147483647;
        public const string __ModuleID = "ModuleID";
        public const int ModuleID_MixValue = 1;
        public const int ModuleID_MaxValue = 2147483647;
        public const string __ParentID = "ParentID";
        public const int ParentID_MixValue = 0;
        public const int ParentID_MaxValue = 2147483647;
        public const string __State = "State";
        /// <summary>
        /// State bounds are typed Int16 to match the property and allow only 1 or 2.
        /// </summary>
        public const Int16 State_MixValue = 1;
        public const Int16 State_MaxValue = 2;
        public const string __AuthorName = "AuthorName";
        /// <summary>
        /// AuthorName is required (1 to 60 characters). Mail, Url and IP have a minimum length of
        /// 0, so they may be empty.
        /// </summary>
        public const int AuthorName_MixLength = 1;
        public const int AuthorName_MaxLength = 60;
        public const string AuthorName_SafeLevel = "1111110";
        public const string __AuthorMail = "AuthorMail";
        public const int AuthorMail_MixLength = 0;
        public const int AuthorMail_MaxLength = 60;
        public const string AuthorMail_SafeLevel = "1111110";
        public const string __AuthorUrl = "AuthorUrl";
        public const int AuthorUrl_MixLength = 0;
        public const int AuthorUrl_MaxLength = 255;
        public const string AuthorUrl_SafeLevel = "1111110";
        public const string __AuthorIP = "AuthorIP";
        public const int AuthorIP_MixLength = 0;
        /// <summary>
        /// AuthorIP is limited to 20 characters.
        /// </summary>
        public const int AuthorIP_MaxLength = 20;
        public const string AuthorIP_SafeLevel = "1111110";
        public const string __Title = "Title";
        /// <summary>
        /// Title is required, from 1 to 255 characters.
        /// </summary>
        public const int Title_MixLength = 1;
        public const int Title_MaxLength = 255;
        public const string Title_SafeLevel = "1111110";
        public const string __Body = "Body";
        /// <summary>
        /// Body allows up to 8000 characters and carries a different flag string from the other
        /// text fields.
        /// </summary>
        public const int Body_MixLength = 1;
        public const int Body_MaxLength = 8000;
        public const string Body_SafeLevel = "1000000";

        /// <summary>
        /// Backing fields are assigned as given; nothing here checks the bounds above.
        /// </summary>
        private int m_ModuleType;
        /// <summary>
        /// 作用路由模块类型
        /// </summary>
        public int ModuleType
        {
            get { return m_ModuleType; }
            set
            {
                m_ModuleType = value;
            }
        }

        private int m_ModuleID;
        /// <summary>
        /// 作用路由模块ID
        /// </summary>
        public int ModuleID
        {
            get { return m_ModuleID; }
            set
            {
                m_ModuleID = value;
            }
        }

        private int m_ParentID;
        /// <summary>
        /// ParentID
        /// </summary>
        public int ParentID
        {
            get { return m_ParentID; }
            set
            {
                m_ParentID = value;
            }
        }

        /// <summary>
        /// Int16 field whose allowed values per the constants are 1 and 2.
        /// </summary>
        private Int16 m_State;
        /// <summary>
        /// 状态:1待审核2已审核
        /// </summary>
        public Int16 State
        {
            get { return m_State; }
            set
            {
                m_State = value;
            }
        }

        private string m_AuthorName;
        /// <summary>
        /// 作者名称
        /// </summary>
        public string AuthorName
        {
            get { return m_AuthorName; }
            set
            {
                m_AuthorName = value;
            }
        }

        private string m_AuthorMail;
        /// <summary>
        /// 作者Email
        /// </summary>
        public string AuthorMail
        {
            get { return m_AuthorMail; }
            set
            {
                m_AuthorMail = value;
            }
        }

        private string m_AuthorUrl;
        /// <summary>
        /// 作者Url
        /// </summary>
        public string AuthorUrl
        {
            get { return m_AuthorUrl; }
            set
            {
                m_AuthorUrl = value;
            }
        }

        private string m_AuthorIP;
        /// <summary>
        /// 作者IP
        /// </summary>
        public string AuthorIP
        {
            get { return m_AuthorIP; }
            set
            {
                m_AuthorIP = value;
            }
        }

        private string m_Title;
        /// <summary>
        /// 主题标题
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
            }
        }

        /// <summary>
        /// Holds the message text, bounded by the 8000-character Body constants.
        /// </summary>
        private string m_Body;
        /// <summary>
        /// 内容
        /// </summary>
        public string Body
        {
            get { return m_Body; }
            set
            {
                m_Body = value;
            }
        }

        #endregion
    }
}
