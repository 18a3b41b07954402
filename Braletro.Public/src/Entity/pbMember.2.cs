/*
 * Holds one member's login, contact and profile data as a serializable object that extends
 * BaseClass. Each field has a private backing field and a public property, plus public constants:
 * one holding the property's name as text, and others giving its lower ("Mix") and upper bounds,
 * and usually a safe-level string. The bounds are only declared here, and the setters never check
 * them. Every setter stores its value unchanged, except Password, which upper-cases it. No method
 * has to be called first, and no state is shared between instances except the static DateTime
 * bounds.
 */
using System;
using System.Xml.Serialization;


using Caltenix.DataType;

using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// [Serializable] lets the runtime serializers write out the private m_ fields, so renaming or
    /// retyping a backing field can break data written by an older build.
    /// </summary>
    [Serializable]
	public class pbMember : BaseClass
	{

//--------------------------------
// 系统登录信息

		public const string __LoginName = "LoginName";
		/// <summary>
		/// For LoginName the length bounds are 4 and 50. A 3-character name is outside them, but
		/// the setter below still stores it.
		/// </summary>
		public const int LoginName_MixLength = 4;
		public const int LoginName_MaxLength = 50;
        /// <summary>
        /// LoginName alone has a second, UTF-named safe-level string beside the usual one. The two
        /// differ only in their last character.
        /// </summary>
        public const string LoginName_UTFSafeLevel = "1111110";
		public const string LoginName_SafeLevel = "1111111";
		private string m_LoginName;
		public string LoginName
		{
			get { return m_LoginName; }
			set { m_LoginName = value; }
		}

		public const string __DisplayName = "DisplayName";
		public const int DisplayName_MixLength = 1;
		public const int DisplayName_MaxLength = 50;
		public const string DisplayName_SafeLevel = "1111110";
		private string m_DisplayName;
		public string DisplayName
		{
			get { return m_DisplayName; }
			set { m_DisplayName = value; }
		}

		public const string __Password = "Password";
		public const int Password_MixLength = 6;
		public const int Password_MaxLength = 30;
		public const string Password_SafeLevel = "1111110";
		private string m_Password;
		public string Password
		{
			get { return m_Password; }
			// ToUpper uses the current culture, so "abc123" is stored and read back as "ABC123". A
			// null assignment throws NullReferenceException instead of clearing the field.
			set { m_Password = value.ToUpper(); }
		}

		public const string __SecurityKey = "SecurityKey";
		/// <summary>
		/// A lower bound of 0 means the bounds allow an empty SecurityKey. The same holds for every
		/// other string field whose minimum is 0.
		/// </summary>
		public const int SecurityKey_MixLength = 0;
		public const int SecurityKey_MaxLength = 128;
		public const string SecurityKey_SafeLevel = "1111110";
		private string m_SecurityKey;
		public string SecurityKey
		{
			get { return m_SecurityKey; }
			set { m_SecurityKey = value; }
		}

		public const string __Question = "Question";
		public const int Question_MixLength = 0;
		public const int Question_MaxLength = 60;
		public const string Question_SafeLevel = "1111110";
		private string m_Question;
		public string Question
		{
			get { return m_Question; }
			set { m_Question = value; }
		}

		public const string __Answer = "Answer";
		public const int Answer_MixLength = 0;
		public const int Answer_MaxLength = 128;
		public const string Answer_SafeLevel = "1111110";
		private string m_Answer;
		public string Answer
		{
			get { return m_Answer; }
			set { m_Answer = value; }
		}

		/// <summary>
		/// Email has no SafeLevel constant, unlike most string fields. Code that looks up
		/// "&lt;name&gt;_SafeLevel" for every string field finds none here, or for LastLoginIP.
		/// </summary>
		public const string __Email = "Email";
		public const int Email_MixLength = 5;
		public const int Email_MaxLength = 60;
		private string m_Email;
		public string Email
		{
			get { return m_Email; }
			set { m_Email = value; }
		}

		public const string __MemberGroupID = "MemberGroupID";
		/// <summary>
		/// MemberGroupID's range is 1 to int.MaxValue. A new instance holds 0 until assigned, which
		/// is below this minimum, as are Sex, Wedlock and Score.
		/// </summary>
		public const int MemberGroupID_MixValue = 1;
		public const int MemberGroupID_MaxValue = 2147483647;
		private int m_MemberGroupID;
		public int MemberGroupID
		{
			get { return m_MemberGroupID; }
			set { m_MemberGroupID = value; }
		}

		public const string __UploadSize = "UploadSize";
		public const int UploadSize_MixValue = 0;
		public const int UploadSize_MaxValue = 2147483647;
		private int m_UploadSize;
		public int UploadSize
		{
			get { return m_UploadSize; }
			set { m_UploadSize = value; }
		}

		public const string __UploadOnToday = "UploadOnToday";
		public const int UploadOnToday_MixValue = 0;
		public const int UploadOnToday_MaxValue = 2147483647;
		private short m_UploadOnToday;
		public short UploadOnToday
		{
			get { return m_UploadOnToday; }
			set { m_UploadOnToday = value; }
		}

		public const string __Sex = "Sex";
		/// <summary>
		/// Sex's bounds are typed short to match its property, so the range 1 to 3 compares with
		/// the field without any cast.
		/// </summary>
		public const short Sex_MixValue = 1;
		public const short Sex_MaxValue = 3;
		private short m_Sex;
		public short Sex
		{
			get { return m_Sex; }
			set { m_Sex = value; }
		}

		public const string __Wedlock = "Wedlock";
		/// <summary>
		/// Wedlock allows 1 to 5 by these bounds. The property itself accepts any short.
		/// </summary>
		public const short Wedlock_MixValue = 1;
		public const short Wedlock_MaxValue = 5;
		private short m_Wedlock;
		public short Wedlock
		{
			get { return m_Wedlock; }
			set { m_Wedlock = value; }
		}

		public const string __Work = "Work";
		public const int Work_MixLength = 0;
		public const int Work_MaxLength = 60;
		public const string Work_SafeLevel = "1111110";
		private string m_Work;
		public string Work
		{
			get { return m_Work; }
			set { m_Work = value; }
		}

		public const string __Address = "Address";
		public const int Address_MixLength = 0;
		public const int Address_MaxLength = 255;
		public const string Address_SafeLevel = "1111110";
		private string m_Address;
		public string Address
		{
			get { return m_Address; }
			set { m_Address = value; }
		}

		public const string __RealName = "RealName";
		public const int RealName_MixLength = 0;
		public const int RealName_MaxLength = 20;
		public const string RealName_SafeLevel = "1111110";
		private string m_RealName;
		public string RealName
		{
			get { return m_RealName; }
			set { m_RealName = value; }
		}

		public const string __Phone = "Phone";
		public const int Phone_MixLength = 0;
		public const int Phone_MaxLength = 20;
		public const string Phone_SafeLevel = "1111110";
		private string m_Phone;
		public string Phone
		{
			get { return m_Phone; }
			set { m_Phone = value; }
		}

		public const string __Mobile = "Mobile";
		public const int Mobile_MixLength = 0;
		public const int Mobile_MaxLength = 20;
		public const string Mobile_SafeLevel = "1111110";
		private string m_Mobile;
		public string Mobile
		{
			get { return m_Mobile; }
			set { m_Mobile = value; }
		}

		public const string __MSN = "MSN";
		public const int MSN_MixLength = 0;
		public const int MSN_MaxLength = 120;
		public const string MSN_SafeLevel = "1111110";
		private string m_MSN;
		public string MSN
		{
			get { return m_MSN; }
			set { m_MSN = value; }
		}

		public const string __QQ = "QQ";
		public const int QQ_MixLength = 0;
		public const int QQ_MaxLength = 20;
		public const string QQ_SafeLevel = "1111110";
		private string m_QQ;
		public string QQ
		{
			get { return m_QQ; }
			set { m_QQ = value; }
		}

		public const string __Face = "Face";
		public const int Face_MixLength = 0;
		public const int Face_MaxLength = 255;
		public const string Face_SafeLevel = "1111110";
		private string m_Face;
		public string Face
		{
			get { return m_Face; }
			set { m_Face = value; }
		}

		public const string __FaceWidth = "FaceWidth";
		/// <summary>
		/// FaceWidth and FaceHeight share the range -1 to 120, so their minimum sits below zero,
		/// unlike the other numeric fields.
		/// </summary>
		public const int FaceWidth_MixValue = -1;
		public const int FaceWidth_MaxValue = 120;
		private int m_FaceWidth;
		public int FaceWidth
		{
			get { return m_FaceWidth; }
			set { m_FaceWidth = value; }
		}

		public const string __FaceHeight = "FaceHeight";
		public const int FaceHeight_MixValue = -1;
		public const int FaceHeight_MaxValue = 120;
		private int m_FaceHeight;
		public int FaceHeight
		{
			get { return m_FaceHeight; }
			set { m_FaceHeight = value; }
		}

		public const string __Photo = "Photo";
		public const int Photo_MixLength = 0;
		public const int Photo_MaxLength = 255;
		public const string Photo_SafeLevel = "1111110";
		private string m_Photo;
		public string Photo
		{
			get { return m_Photo; }
			set { m_Photo = value; }
		}

		public const string __Signature = "Signature";
		public const int Signature_MixLength = 0;
		public const int Signature_MaxLength = 2000;
		public const string Signature_SafeLevel = "1111110";
		private string m_Signature;
		public string Signature
		{
			get { return m_Signature; }
			set { m_Signature = value; }
		}

		public const string __MyLike = "MyLike";
		public const int MyLike_MixLength = 0;
		public const int MyLike_MaxLength = 2000;
		public const string MyLike_SafeLevel = "1111110";
		private string m_MyLike;
		public string MyLike
		{
			get { return m_MyLike; }
			set { m_MyLike = value; }
		}

		public const string __Intro = "Intro";
		public const int Intro_MixLength = 0;
		public const int Intro_MaxLength = 4000;
		public const string Intro_SafeLevel = "1111110";
		private string m_Intro;
		public string Intro
		{
			get { return m_Intro; }
			set { m_Intro = value; }
		}

		public const string __Birthday = "Birthday";
		/// <summary>
		/// These bounds are static fields rather than const, so their values come from ConstValue
		/// when the class is first initialized. They are also writable, and assigning one changes
		/// the bound seen for every pbMember.
		/// </summary>
		public static DateTime Birthday_MixValue = ConstValue.MixDateTime;
		public static DateTime Birthday_MaxValue = ConstValue.MaxDateTime;
		/// <summary>
		/// The field starts at DateTime.MinValue until assigned. Whether that default falls inside
		/// Birthday_MixValue depends on ConstValue.MixDateTime. LastComeTime and LastLoginTime
		/// start the same way.
		/// </summary>
		private DateTime m_Birthday = DateTime.MinValue;
		public DateTime Birthday
		{
			get { return m_Birthday; }
			set { m_Birthday = value; }
		}

		public const string __LastComeTime = "LastComeTime";
		public static DateTime LastComeTime_MixValue = ConstValue.MixDateTime;
		public static DateTime LastComeTime_MaxValue = ConstValue.MaxDateTime;
		private DateTime m_LastComeTime = DateTime.MinValue;
		public DateTime LastComeTime
		{
			get { return m_LastComeTime; }
			set { m_LastComeTime = value; }
		}

		public const string __LastLoginTime = "LastLoginTime";
		public static DateTime LastLoginTime_MixValue = ConstValue.MixDateTime;
		public static DateTime LastLoginTime_MaxValue = ConstValue.MaxDateTime;
		private DateTime m_LastLoginTime = DateTime.MinValue;
		public DateTime LastLoginTime
		{
			get { return m_LastLoginTime; }
			set { m_LastLoginTime = value; }
		}

		public const string __LastLoginIP = "LastLoginIP";
		public const int LastLoginIP_MixLength = 0;
		/// <summary>
		/// LastLoginIP allows at most 20 characters and has no safe-level constant.
		/// </summary>
		public const int LastLoginIP_MaxLength = 20;
		private string m_LastLoginIP;
		public string LastLoginIP
		{
			get { return m_LastLoginIP; }
			set { m_LastLoginIP = value; }
		}

		public const string __Score = "Score";
		public const int Score_MixValue = 1;
		/// <summary>
		/// Score allows 1 to 120, the same upper bound as the face dimensions, but a minimum of 1
		/// rather than -1.
		/// </summary>
		public const int Score_MaxValue = 120;
		private int m_Score;
		public int Score
		{
			get { return m_Score; }
			set { m_Score = value; }
		}

		/// <summary>
		/// IsSystem has only a name constant and no bounds, because a bool holds two values. It
		/// defaults to false until assigned.
		/// </summary>
		public const string __IsSystem = "IsSystem";
		private bool m_IsSystem;
		public bool IsSystem
		{
			get { return m_IsSystem; }
			set { m_IsSystem = value; }
		}

	}
}
