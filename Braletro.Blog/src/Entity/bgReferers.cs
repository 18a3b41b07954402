/*
 * Defines the referrer record: the blog it belongs to, a hit count, the referring URL and the
 * local URL. Constants give each field's name, its allowed value range or length, and a text
 * safety-level string. The class is marked Serializable and keeps plain fields behind properties
 * with no checks of its own, so nothing in it enforces those constants.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Blog.Entity
{
    [Serializable]
    public class bgReferers : BaseClass
    {
        #region 字段
        #region BlogID字段
        //字段英文名
        public const string __BlogID = "BlogID";

        //字段最小值
        public const int BlogID_MixValue = 1;

        //字段最大值
        public const int BlogID_MaxValue = 2147483647;

        //字段年成员
        public int BlogID
        {
            get { return m_BlogID; }
            set { m_BlogID = value; }
        }
        #endregion BlogID字段

        #region Hits字段
        //字段英文名
        public const string __Hits = "Hits";

        //字段最小值
        public const int Hits_MixValue = 0;

        //字段最大值
        public const int Hits_MaxValue = 2147483647;

        //字段年成员
        public int Hits
        {
            get { return m_Hits; }
            set { m_Hits = value; }
        }
        #endregion Hits字段

        #region ReferingUrl字段
        //字段英文名
        public const string __ReferingUrl = "ReferingUrl";

        //字段最小值
        public const int ReferingUrl_MixLength = 0;

        //字段最大值
        public const int ReferingUrl_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string ReferingUrl_SafeLevel = "1000000";

        //字段年成员
        public string ReferingUrl
        {
            get { return m_ReferingUrl; }
            set { m_ReferingUrl = value; }
        }
        #endregion ReferingUrl字段

        #region LocalUrl字段
        //字段英文名
        public const string __LocalUrl = "LocalUrl";

        //字段最小值
        public const int LocalUrl_MixLength = 1;

        //字段最大值
        public const int LocalUrl_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string LocalUrl_SafeLevel = "1000000";

        //字段年成员
        public string LocalUrl
        {
            // Unlike ReferingUrl, whose stated minimum length is 0, LocalUrl's minimum is 1; both
            // allow at most 255 characters.
            get { return m_LocalUrl; }
            set { m_LocalUrl = value; }
        }
        #endregion LocalUrl字段
        #endregion 字段

        #region 数据类
        #region 变量
        /// <summary>
        /// BlogID starts at 0, which is below BlogID_MixValue of 1, so a new record must have
        /// BlogID set before it falls within its stated range; Hits may stay at 0.
        /// </summary>
        private int m_BlogID;
        private int m_Hits;
        private string m_ReferingUrl;
        private string m_LocalUrl;
        #endregion 变量
        #endregion 数据类
    }

}
