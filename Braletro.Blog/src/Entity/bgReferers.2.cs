/*
 * Serializable data class for one referer record: the blog it belongs to, a hit count, the
 * referring URL and the local URL. The "__" constants hold the property names as strings, and the
 * other constants give value or length bounds for other code to check. The properties only store
 * and return their fields. The ID used by the referer cache is not declared here, so it comes from
 * BaseClass.
 */
using System;

using Braletro.Common.Entity;
using Braletro.Common.DataAccess;

namespace Braletro.Blog.Entity
{
    /// <summary>
    /// 此类为bgReferers实体类。
    /// </summary>
	[Serializable]
	public class bgReferers : BaseClass
	{
        #region -- 构造函数 --
        /// <summary>
        /// 空构造函数。
        /// </summary>
		public bgReferers()
		{
        }
        #endregion

        #region -- 公共常量 --
        /// <summary>
        /// 属性的常量表示。
        /// </summary>
		public const string __BlogID = "BlogID";
		/// <summary>
		/// BlogID must be at least 1; the maximum equals Int32.MaxValue.
		/// </summary>
		public const Int32 BlogID_MixValue = 1;
		public const Int32 BlogID_MaxValue = 2147483647;
		public const string __Hits = "Hits";
		/// <summary>
		/// Hits may be 0, so a new record can start with no hits counted.
		/// </summary>
		public const Int32 Hits_MixValue = 0;
		public const Int32 Hits_MaxValue = 2147483647;
		public const string __ReferingUrl = "ReferingUrl";
		/// <summary>
		/// ReferingUrl may be empty (minimum 0), while LocalUrl needs at least one character.
		/// </summary>
		public const Int32 ReferingUrl_MixLength = 0;
		public const Int32 ReferingUrl_MaxLength = 255;
		/// <summary>
		/// Both URL SafeLevel strings here differ from those used in Skin.
		/// </summary>
		public const string ReferingUrl_SafeLevel = "1000000";
		public const string __LocalUrl = "LocalUrl";
		public const Int32 LocalUrl_MixLength = 1;
		public const Int32 LocalUrl_MaxLength = 255;
		public const string LocalUrl_SafeLevel = "1000000";
    	#endregion
    	
    	#region -- 私有变量 -- 	
		private Int32	m_BlogID;
        private Int32	m_Hits;
        private String	m_ReferingUrl;
        private String	m_LocalUrl;
		#endregion

        #region -- 属性 --
        /// <summary>
        /// The setter stores any Int32, including values below BlogID_MixValue; the bounds are not
        /// enforced here.
        /// </summary>
        public Int32 BlogID
		{
            get{ return m_BlogID; }
			set{ m_BlogID = value;}
        }

        /// <summary>
        /// 点击数
        /// </summary>
        public Int32 Hits
		{
            get{ return m_Hits; }
			set{ m_Hits = value;}
        }

        /// <summary>
        /// 引用网址
        /// </summary>
        public String ReferingUrl
		{
            get{ return m_ReferingUrl; }
			set{ m_ReferingUrl = value;}
        }

        /// <summary>
        /// 地址
        /// </summary>
        public String LocalUrl
		{
            get{ return m_LocalUrl; }
			set{ m_LocalUrl = value;}
        }
        #endregion
	}
}
