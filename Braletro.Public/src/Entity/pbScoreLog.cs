/*
 * Maps one ScoreLog row that records a score change: the member credited, the member who made the
 * change, their IP and module, a FatherID, the score amount and a message. Name, range and length
 * constants sit beside each field. OperateIP and OperateModule are lowercased both when set and
 * when read, while the other properties store values unchanged. The type is Serializable and takes
 * its ID from BaseClass.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// 表的类映射[ScoreLog]
    /// </summary>
    [Serializable]
    public class pbScoreLog : BaseClass
    {
        /// <summary>
        /// 添加会员积分的MemberID
        /// </summary>
        public const string            __MemberID = "MemberID";
        /// <summary>
        /// MemberID and OperateMemberID both start at 0, so 0 is within range for each.
        /// </summary>
        public const Int32             MemberID_MixValue = 0;
        public const Int32             MemberID_MaxValue = int.MaxValue;
        /// <summary>
        /// 操作会员积分的MemberID
        /// </summary>
        public const string            __OperateMemberID = "OperateMemberID";
        public const Int32             OperateMemberID_MixValue = 0;
        public const Int32             OperateMemberID_MaxValue = int.MaxValue;
        /// <summary>
        /// 操作IP地址
        /// </summary>
        public const string            __OperateIP = "OperateIP";
        /// <summary>
        /// OperateIP may be empty and allows up to 20 characters.
        /// </summary>
        public const Int32             OperateIP_MixLength = 0;
        public const Int32             OperateIP_MaxLength = 20;
        public const String            OperateIP_SafeLevel = "1111110";
        /// <summary>
        /// 操作模块
        /// </summary>
        public const string            __OperateModule = "OperateModule";
        /// <summary>
        /// OperateModule allows up to 50 characters and shares OperateIP's SafeLevel string.
        /// </summary>
        public const Int32             OperateModule_MixLength = 0;
        public const Int32             OperateModule_MaxLength = 50;
        public const String            OperateModule_SafeLevel = "1111110";
        /// <summary>
        /// 关联[资金][积分][经验值][资信金]交易记录的FatherID
        /// </summary>
        public const string            __FatherID = "FatherID";
        /// <summary>
        /// FatherID may be 0.
        /// </summary>
        public const Int32             FatherID_MixValue = 0;
        public const Int32             FatherID_MaxValue = int.MaxValue;
        /// <summary>
        /// 积分数量 可为负数 负数表示后台积分兑换成资金等操作
        /// </summary>
        public const string            __Score = "Score";
        /// <summary>
        /// Score spans the whole Int32 range, negatives included.
        /// </summary>
        public const Int32             Score_MixValue = Int32.MinValue;
        public const Int32             Score_MaxValue = Int32.MaxValue;
        /// <summary>
        /// 操作说明
        /// </summary>
        public const string            __Message = "Message";
        /// <summary>
        /// Message may be empty and holds up to 255 characters; its SafeLevel string matches
        /// OperateIP's and OperateModule's.
        /// </summary>
        public const Int32             Message_MixLength = 0;
        public const Int32             Message_MaxLength = 255;
        public const String            Message_SafeLevel = "1111110";

        private Int32                  m_MemberID;
        public Int32                   MemberID
        {
            get
            {
                return m_MemberID;
            }
            set
            {
                m_MemberID                        = value;
            }
        }
        private Int32                  m_OperateMemberID;
        public Int32                   OperateMemberID
        {
            get
            {
                return m_OperateMemberID;
            }
            set
            {
                m_OperateMemberID                 = value;
            }
        }
        private String                 m_OperateIP;
        public String                  OperateIP
        {
            get
            {
                // Reading lowercases again, so the value always comes back lowercase; a null stays
                // null instead of throwing.
                return m_OperateIP == null ? null : m_OperateIP.ToLower();
            }
            set
            {
                // Lowercasing on set stores "Admin" as "admin"; ToLower without arguments uses the
                // current culture.
                m_OperateIP                       = value == null ? null : value.ToLower();
            }
        }
        private String                 m_OperateModule;
        public String                  OperateModule
        {
            get
            {
                return m_OperateModule == null ? null : m_OperateModule.ToLower();
            }
            set
            {
                // Same rule as OperateIP: "Forum" becomes "forum" and null is kept.
                m_OperateModule                   = value == null ? null : value.ToLower();
            }
        }
        private Int32                  m_FatherID;
        public Int32                   FatherID
        {
            get
            {
                return m_FatherID;
            }
            set
            {
                m_FatherID                        = value;
            }
        }
        private Int32                  m_Score;
        public Int32                   Score
        {
            get
            {
                return m_Score;
            }
            set
            {
                m_Score                           = value;
            }
        }
        private String                 m_Message;
        public String                  Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message                         = value;
            }
        }
    }
}
