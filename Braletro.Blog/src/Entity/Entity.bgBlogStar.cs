/*
 * Serializable data holder for one star rating of a blog, with a field-backed property for each of
 * BlogID, Image, Notes and IsValid. Beside each property sit constants giving its field name (the
 * __ constants) and its allowed range. BlogID runs from 1 to int.MaxValue, Image length from 0 to
 * 255, and Notes length from 0 to 4000. The ID that the cache class keys on comes from BaseClass.
 */
using System;

using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Entity;


namespace Braletro.Blog.Entity
{
	/// <summary>
	/// Blog系统，此为博客的星星评价实体类。
	/// </summary>
    [Serializable]
	public class bgBlogStar : BaseClass
	{
		/// <summary>BlogID</summary>
		public const string __BlogID = "BlogID";
		/// <summary>[1 ~ 2147483647] </summary>
		public const int BlogID_MixValue = 1; 
		/// <summary>[1 ~ 2147483647] </summary>
		public const int BlogID_MaxValue = 2147483647; 


		/// <summary>Image</summary>
		public const string __Image = "Image";
		/// <summary>[0 ~ 255] </summary>
		public const int Image_MixLength =  0 ; 
		/// <summary>[0 ~ 255] </summary>
		public const int Image_MaxLength =  255 ; 
		public const string Image_SafeLevel = "1111110";


		/// <summary>Notes</summary>
		public const string __Notes = "Notes";
		/// <summary>[0 ~ 4000] </summary>
		public const int Notes_MixLength =  0 ; 
		/// <summary>[0 ~ 4000] </summary>
		public const int Notes_MaxLength =  4000 ; 
		public const string Notes_SafeLevel = "1111000";


		/// <summary>IsValid</summary>
		public const string __IsValid = "IsValid";


        /// <summary>
        /// Until set, these fields hold 0, null, null and false.
        /// </summary>
        private int m_BlogID;
        private string m_Image;
        private string m_Notes;
        private bool m_IsValid;

		/// <summary>BlogID</summary>
		public int BlogID
		{
			get { return m_BlogID; }
			set { m_BlogID = value; }
		}

		/// <summary>图片</summary>
		public string Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		/// <summary>备注</summary>
		public string Notes
		{
			get { return m_Notes; }
			set { m_Notes = value; }
		}

		/// <summary>有效性</summary>
		public bool IsValid
		{
			get { return m_IsValid; }
			set { m_IsValid = value; }
		}
	}
}
