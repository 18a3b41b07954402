/*
 * Serializable layout entity that pairs an owner ID, a page path and a place with a layout string
 * of up to 8000 characters; its properties only get and set private fields. The Layout business
 * class uses the name constants __OwnerID and __Page as both HQL property names and parameter
 * names, so renaming them changes those queries.
 */
using System;
using System.Xml.Serialization;
using Braletro.Common.Entity;
namespace Braletro.Public.Entity
{
	/// <summary>
	/// Web部件-布局设置
	/// </summary>
	[Serializable]
   public class wpLayout : BaseClass
	{
        // __OwnerID
        //布局设置对应的会员，0为全局并且为默认的布局
        public const string __OwnerID = "OwnerID";
        /// <summary>
        /// OwnerID may be 0, and the Layout queries still filter on 0, because they drop the owner
        /// filter only for values of -1 and below.
        /// </summary>
        public const Int32 OwnerID_MixValue = 0;
        public const Int32 OwnerID_MaxValue = Int32.MaxValue;

        // __Page
        //相对路径 如：/index.aspx
        public const string __Page = "Page";
        public const int Page_MixLength = 1;
        public const int Page_MaxLength = 60;
        public const string Page_SafeLevel = "1111110";

        // __Place
        //布局位置
        public const string __Place = "Place";
        public const int Place_MixLength = 1;
        public const int Place_MaxLength = 60;
        public const string Place_SafeLevel = "1111110";

        // __Layout
        //布局XML
        public const string __Layout = "Layout";
        /// <summary>
        /// Layout alone may be empty; Page and Place each need at least one character.
        /// </summary>
        public const int Layout_MixLength = 0;
        public const int Layout_MaxLength = 8000;
        public const string Layout_SafeLevel = "1000000";

        #region Model
        private Int32 m_OwnerID;
        private string m_Page;
        private string m_Place;
        private string m_Layout;
        /// <summary>
		/// 布局设置对应的会员，0为全局并且为默认的布局
		/// </summary>
		public Int32 OwnerID 
        {
			get{ return m_OwnerID;}
			set{ m_OwnerID = value;}
        }

        /// <summary>
		/// 相对路径 如：/index.aspx
		/// </summary>
		public string Page 
        {
			get{ return m_Page;}
			set{ m_Page = value;}
        }

        /// <summary>
		/// 布局位置
		/// </summary>
		public string Place 
        {
			get{ return m_Place;}
			set{ m_Place = value;}
        }

        /// <summary>
		/// 布局XML
		/// </summary>
		public string Layout 
        {
			get{ return m_Layout;}
			set{ m_Layout = value;}
        }
        #endregion Model
	}
}
