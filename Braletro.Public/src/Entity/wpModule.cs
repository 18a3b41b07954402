/*
 * A serializable entity that holds three strings, Name, DisplayName and ControlPath, each kept in
 * a private field behind a property. Public constants give each property its name as a string, a
 * minimum and maximum length, and a SafeLevel string; the property setters themselves do not apply
 * these limits.
 */
using System;

using NHibernate;
using Braletro.Common;
using Braletro.Common.Entity;


namespace Braletro.Public.Entity
{
    [Serializable()]
    public class wpModule : BaseClass
    {
        #region 字段、属性 定义

        /// <summary>
        /// Each __ constant equals its property's name, so code can refer to a property without
        /// repeating a literal.
        /// </summary>
        public const string __Name = "Name";
        /// <summary>
        /// Name bounds are 1 to 60 characters.
        /// </summary>
        public const int Name_MixLength = 1;
        public const int Name_MaxLength = 60;
        public const string Name_SafeLevel = "1111110";
        public const string __DisplayName = "DisplayName";
        public const int DisplayName_MixLength = 1;
        public const int DisplayName_MaxLength = 20;
        public const string DisplayName_SafeLevel = "1111110";
        public const string __ControlPath = "ControlPath";
        public const int ControlPath_MixLength = 1;
        public const int ControlPath_MaxLength = 255;
        public const string ControlPath_SafeLevel = "1111110";

        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set
            {
                // Stored as given; null, empty or over-length values are not rejected here.
                m_Name = value;
            }
        }

        private string m_DisplayName;
        public string DisplayName
        {
            get { return m_DisplayName; }
            set
            {
                m_DisplayName = value;
            }
        }

        private string m_ControlPath;
        public string ControlPath
        {
            get { return m_ControlPath; }
            set
            {
                m_ControlPath = value;
            }
        }

        #endregion
    }
}
