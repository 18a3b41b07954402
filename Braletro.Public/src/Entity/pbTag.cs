/*
 * Serializable tag entity extending BaseClass: a lower-cased name, the creating member, a use
 * count, a state and a rating. TagState's 1..2 range matches the keys of the TagState dictionary.
 * Constants name each property and give its bounds, and only Name's accessors change values.
 */
using System;

using NHibernate;
using Braletro.Common;
using Braletro.Common.Entity;


namespace Braletro.Public.Entity
{
    /// <summary>
    /// Tag 实体类
    /// </summary>
    [Serializable()]
    public class pbTag : BaseClass
    {
        #region 字段、属性 定义

        public const string __Name = "Name";
        /// <summary>
        /// Name needs at least 2 characters, up to 60.
        /// </summary>
        public const int Name_MixLength = 2;
        public const int Name_MaxLength = 60;
        public const string Name_SafeLevel = "1111110";
        public const string __MemberID = "MemberID";
        /// <summary>
        /// MemberID may be 0 here, unlike pbFiles, where the minimum is 1.
        /// </summary>
        public const int MemberID_MixValue = 0;
        public const int MemberID_MaxValue = 2147483647;
        public const string __UseNum = "UseNum";
        /// <summary>
        /// UseNum bounds span 0..32767 of the Int16 range.
        /// </summary>
        public const Int16 UseNum_MixValue = 0;
        public const Int16 UseNum_MaxValue = 32767;
        public const string __TagState = "TagState";
        public const int TagState_MixValue = 1;
        public const int TagState_MaxValue = 2;
        public const string __Rating = "Rating";
        /// <summary>
        /// Rating covers the full Int16 range, including negative weights.
        /// </summary>
        public const Int16 Rating_MixValue = -32768;
        public const Int16 Rating_MaxValue = 32767;

        private string m_Name;
        /// <summary>
        /// Tag名称
        /// </summary>
        public string Name
        {
            // Both accessors call ToLower, so "CSharp" is stored and returned as "csharp".
            // Assigning null, or reading before any assignment, throws NullReferenceException.
            get { return m_Name.ToLower(); }
            set
            {
                m_Name = value.ToLower();
            }
        }

        private int m_MemberID;
        /// <summary>
        /// 创建人MemberID
        /// </summary>
        public int MemberID
        {
            get { return m_MemberID; }
            set
            {
                m_MemberID = value;
            }
        }

        /// <summary>
        /// Int16 counter, so it cannot exceed 32767.
        /// </summary>
        private Int16 m_UseNum;
        /// <summary>
        /// 标签使用次数
        /// </summary>
        public Int16 UseNum
        {
            get { return m_UseNum; }
            set
            {
                m_UseNum = value;
            }
        }

        private Int16 m_TagState;
        /// <summary>
        /// 状态:1正常2禁用
        /// </summary>
        public Int16 TagState
        {
            get { return m_TagState; }
            set
            {
                m_TagState = value;
            }
        }

        /// <summary>
        /// Signed Int16 weight that may be negative.
        /// </summary>
        private Int16 m_Rating;
        /// <summary>
        /// 权重
        /// </summary>
        public Int16 Rating
        {
            get { return m_Rating; }
            set
            {
                m_Rating = value;
            }
        }

        #endregion
    }
}
