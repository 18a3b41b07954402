/*
 * Holds one member's account and profile data as a serializable record, each private field read
 * and written through a property of the same name. Beside each property a string constant repeats
 * the property name, and further constants give its allowed length or value range, with a
 * seven-character level string for most text fields. Nothing in this class checks values against
 * those limits. Password is the only setter that changes its input, storing it upper-cased; all
 * other setters store the value as given.
 */
#region Using Directives

using System;
using System.Xml.Serialization;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Caltenix.DataType;

#endregion

namespace Braletro.Public.Entity
{
	/// <summary>
	/// 会员
	/// </summary>
	[Serializable]
	public class pbMember : BaseClass
	{
		#region Private Fields

		/// <summary>
		/// Login name, 4 to 50 characters by LoginName_MixLength and LoginName_MaxLength; its level
		/// string is the only one that differs from the one shared by the other text fields that
		/// have a level string.
		/// </summary>
		private string m_LoginName;
		/// <summary>
		/// Display name, 1 to 50 characters, so by these limits it may not be empty, although the
		/// field starts as null.
		/// </summary>
		private string m_DisplayName;
		/// <summary>
		/// Receives only upper-cased text from the Password setter, so two inputs that differ only
		/// in letter case are stored alike; the limits allow 6 to 30 characters.
		/// </summary>
		private string m_Password;
		/// <summary>
		/// Security key, 0 to 128 characters; a minimum of 0 means an empty value is within the
		/// limits.
		/// </summary>
		private string m_SecurityKey;
		/// <summary>
		/// Prompt question, 0 to 60 characters, paired with m_Answer.
		/// </summary>
		private string m_Question;
		/// <summary>
		/// Answer to the prompt question, 0 to 128 characters, stored as given with no change of
		/// case, unlike m_Password.
		/// </summary>
		private string m_Answer;
		/// <summary>
		/// E-mail address, 5 to 60 characters; unlike most text fields it has no _SafeLevel
		/// constant, only the two length bounds.
		/// </summary>
		private string m_Email;
		/// <summary>
		/// Group ID with a lower bound of 1 and an upper bound of int.MaxValue; the field starts at
		/// 0, which lies below that range until a group is assigned.
		/// </summary>
		private int m_MemberGroupID;
		/// <summary>
		/// Upload size, bounded from 0 to int.MaxValue, so any non-negative int is within range and
		/// a negative one is not.
		/// </summary>
		private int m_UploadSize;
		/// <summary>
		/// Declared short, so although UploadOnToday_MaxValue is 2147483647 the field itself can
		/// hold no more than 32767.
		/// </summary>
		private short m_UploadOnToday;
		/// <summary>
		/// Sex code with allowed values 1 to 3; the default 0 falls outside that range until set.
		/// </summary>
		private short m_Sex;
		/// <summary>
		/// Wedlock code with allowed values 1 to 5; like m_Sex it starts at 0, below the lower
		/// bound.
		/// </summary>
		private short m_Wedlock;
		/// <summary>
		/// Work text of up to 60 characters; this and the contact fields below all have 0 as the
		/// minimum length, so each may be empty.
		/// </summary>
		private string m_Work;
		/// <summary>
		/// Address, up to 255 characters, the widest of the contact fields.
		/// </summary>
		private string m_Address;
		/// <summary>
		/// Real name, up to 20 characters, the same limit as Phone, Mobile and QQ.
		/// </summary>
		private string m_RealName;
		private string m_Phone;
		private string m_Mobile;
		/// <summary>
		/// MSN text, up to 120 characters, six times the 20 allowed for QQ.
		/// </summary>
		private string m_MSN;
		private string m_QQ;
		/// <summary>
		/// Text for the small face image, up to 255 characters; its size is kept separately in
		/// m_FaceWidth and m_FaceHeight.
		/// </summary>
		private string m_Face;
		/// <summary>
		/// Width bounded from -1 to 120, so -1 is an accepted value alongside 0 through 120; the
		/// field starts at 0.
		/// </summary>
		private int m_FaceWidth;
		/// <summary>
		/// Height with the same -1 to 120 bounds as m_FaceWidth.
		/// </summary>
		private int m_FaceHeight;
		/// <summary>
		/// Text for the large face image, up to 255 characters, with no width or height fields of
		/// its own.
		/// </summary>
		private string m_Photo;
		/// <summary>
		/// Signature, up to 2000 characters, the same limit as m_MyLike.
		/// </summary>
		private string m_Signature;
		private string m_MyLike;
		/// <summary>
		/// Intro, up to 4000 characters, the longest text limit in the record.
		/// </summary>
		private string m_Intro;
		/// <summary>
		/// Birthday and the two time fields below start at DateTime.MinValue, so a record built in
		/// code reports that value until a real date is assigned; their bounds are static fields
		/// set from ConstValue.MixDateTime and ConstValue.MaxDateTime, and unlike the const bounds
		/// these can be reassigned at run time.
		/// </summary>
		private DateTime m_Birthday = DateTime.MinValue;
		private DateTime m_LastComeTime = DateTime.MinValue;
		private DateTime m_LastLoginTime = DateTime.MinValue;
		/// <summary>
		/// Login IP text, 0 to 20 characters and, like m_Email, without a _SafeLevel constant.
		/// </summary>
		private string m_LastLoginIP;
		/// <summary>
		/// Score bounded from 1 to 120; the field starts at 0, which is below Score_MixValue.
		/// </summary>
		private int m_Score;
		/// <summary>
		/// Flag with no bounds constants, only the __IsSystem name; it defaults to false.
		/// </summary>
		private bool m_IsSystem;

		#endregion

		#region Restrict Const & Static Define

		/// <summary>
		/// LoginName Const属性值为 "LoginName"
		/// </summary>
		public const string __LoginName = "LoginName";

		/// <summary>
		/// LoginName_MixLength Const属性值为 4
		/// </summary>
		public const int LoginName_MixLength = 4;
		/// <summary>
		/// LoginName_MaxLength Const属性值为 50
		/// </summary>
		public const int LoginName_MaxLength = 50;
		/// <summary>
		/// LoginName_SafeLevel Const属性值为 "1111111"
		/// </summary>
		public const string LoginName_SafeLevel = "1111111";

		/// <summary>
		/// DisplayName Const属性值为 "DisplayName"
		/// </summary>
		public const string __DisplayName = "DisplayName";

		/// <summary>
		/// DisplayName_MixLength Const属性值为 1
		/// </summary>
		public const int DisplayName_MixLength = 1;
		/// <summary>
		/// DisplayName_MaxLength Const属性值为 50
		/// </summary>
		public const int DisplayName_MaxLength = 50;
		/// <summary>
		/// DisplayName_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string DisplayName_SafeLevel = "1111110";

		/// <summary>
		/// Password Const属性值为 "Password"
		/// </summary>
		public const string __Password = "Password";

		/// <summary>
		/// Password_MixLength Const属性值为 6
		/// </summary>
		public const int Password_MixLength = 6;
		/// <summary>
		/// Password_MaxLength Const属性值为 30
		/// </summary>
		public const int Password_MaxLength = 30;
		/// <summary>
		/// Password_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Password_SafeLevel = "1111110";

		/// <summary>
		/// SecurityKey Const属性值为 "SecurityKey"
		/// </summary>
		public const string __SecurityKey = "SecurityKey";

		/// <summary>
		/// SecurityKey_MixLength Const属性值为 0
		/// </summary>
		public const int SecurityKey_MixLength = 0;
		/// <summary>
		/// SecurityKey_MaxLength Const属性值为 128
		/// </summary>
		public const int SecurityKey_MaxLength = 128;
		/// <summary>
		/// SecurityKey_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string SecurityKey_SafeLevel = "1111110";

		/// <summary>
		/// Question Const属性值为 "Question"
		/// </summary>
		public const string __Question = "Question";

		/// <summary>
		/// Question_MixLength Const属性值为 0
		/// </summary>
		public const int Question_MixLength = 0;
		/// <summary>
		/// Question_MaxLength Const属性值为 60
		/// </summary>
		public const int Question_MaxLength = 60;
		/// <summary>
		/// Question_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Question_SafeLevel = "1111110";

		/// <summary>
		/// Answer Const属性值为 "Answer"
		/// </summary>
		public const string __Answer = "Answer";

		/// <summary>
		/// Answer_MixLength Const属性值为 0
		/// </summary>
		public const int Answer_MixLength = 0;
		/// <summary>
		/// Answer_MaxLength Const属性值为 128
		/// </summary>
		public const int Answer_MaxLength = 128;
		/// <summary>
		/// Answer_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Answer_SafeLevel = "1111110";

		/// <summary>
		/// Email Const属性值为 "Email"
		/// </summary>
		public const string __Email = "Email";

		/// <summary>
		/// Email_MixLength Const属性值为 5
		/// </summary>
		public const int Email_MixLength = 5;
		/// <summary>
		/// Email_MaxLength Const属性值为 60
		/// </summary>
		public const int Email_MaxLength = 60;

		/// <summary>
		/// MemberGroupID Const属性值为 "MemberGroupID"
		/// </summary>
		public const string __MemberGroupID = "MemberGroupID";

		/// <summary>
		/// MemberGroupID_MixValue Const属性值为 1
		/// </summary>
		public const int MemberGroupID_MixValue = 1;
		/// <summary>
		/// MemberGroupID_MaxValue Const属性值为 2147483647
		/// </summary>
		public const int MemberGroupID_MaxValue = 2147483647;

		/// <summary>
		/// UploadSize Const属性值为 "UploadSize"
		/// </summary>
		public const string __UploadSize = "UploadSize";

		/// <summary>
		/// UploadSize_MixValue Const属性值为 0
		/// </summary>
		public const int UploadSize_MixValue = 0;
		/// <summary>
		/// UploadSize_MaxValue Const属性值为 2147483647
		/// </summary>
		public const int UploadSize_MaxValue = 2147483647;

		/// <summary>
		/// UploadOnToday Const属性值为 "UploadOnToday"
		/// </summary>
		public const string __UploadOnToday = "UploadOnToday";

		/// <summary>
		/// UploadOnToday_MixValue Const属性值为 0
		/// </summary>
		public const int UploadOnToday_MixValue = 0;
		/// <summary>
		/// UploadOnToday_MaxValue Const属性值为 2147483647
		/// </summary>
		public const int UploadOnToday_MaxValue = 2147483647;

		/// <summary>
		/// Sex Const属性值为 "Sex"
		/// </summary>
		public const string __Sex = "Sex";

		/// <summary>
		/// Sex_MixValue Const属性值为 1
		/// </summary>
		public const short Sex_MixValue = 1;
		/// <summary>
		/// Sex_MaxValue Const属性值为 3
		/// </summary>
		public const short Sex_MaxValue = 3;

		/// <summary>
		/// Wedlock Const属性值为 "Wedlock"
		/// </summary>
		public const string __Wedlock = "Wedlock";

		/// <summary>
		/// Wedlock_MixValue Const属性值为 1
		/// </summary>
		public const short Wedlock_MixValue = 1;
		/// <summary>
		/// Wedlock_MaxValue Const属性值为 5
		/// </summary>
		public const short Wedlock_MaxValue = 5;

		/// <summary>
		/// Work Const属性值为 "Work"
		/// </summary>
		public const string __Work = "Work";

		/// <summary>
		/// Work_MixLength Const属性值为 0
		/// </summary>
		public const int Work_MixLength = 0;
		/// <summary>
		/// Work_MaxLength Const属性值为 60
		/// </summary>
		public const int Work_MaxLength = 60;
		/// <summary>
		/// Work_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Work_SafeLevel = "1111110";

		/// <summary>
		/// Address Const属性值为 "Address"
		/// </summary>
		public const string __Address = "Address";

		/// <summary>
		/// Address_MixLength Const属性值为 0
		/// </summary>
		public const int Address_MixLength = 0;
		/// <summary>
		/// Address_MaxLength Const属性值为 255
		/// </summary>
		public const int Address_MaxLength = 255;
		/// <summary>
		/// Address_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Address_SafeLevel = "1111110";

		/// <summary>
		/// RealName Const属性值为 "RealName"
		/// </summary>
		public const string __RealName = "RealName";

		/// <summary>
		/// RealName_MixLength Const属性值为 0
		/// </summary>
		public const int RealName_MixLength = 0;
		/// <summary>
		/// RealName_MaxLength Const属性值为 20
		/// </summary>
		public const int RealName_MaxLength = 20;
		/// <summary>
		/// RealName_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string RealName_SafeLevel = "1111110";

		/// <summary>
		/// Phone Const属性值为 "Phone"
		/// </summary>
		public const string __Phone = "Phone";

		/// <summary>
		/// Phone_MixLength Const属性值为 0
		/// </summary>
		public const int Phone_MixLength = 0;
		/// <summary>
		/// Phone_MaxLength Const属性值为 20
		/// </summary>
		public const int Phone_MaxLength = 20;
		/// <summary>
		/// Phone_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Phone_SafeLevel = "1111110";

		/// <summary>
		/// Mobile Const属性值为 "Mobile"
		/// </summary>
		public const string __Mobile = "Mobile";

		/// <summary>
		/// Mobile_MixLength Const属性值为 0
		/// </summary>
		public const int Mobile_MixLength = 0;
		/// <summary>
		/// Mobile_MaxLength Const属性值为 20
		/// </summary>
		public const int Mobile_MaxLength = 20;
		/// <summary>
		/// Mobile_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Mobile_SafeLevel = "1111110";

		/// <summary>
		/// MSN Const属性值为 "MSN"
		/// </summary>
		public const string __MSN = "MSN";

		/// <summary>
		/// MSN_MixLength Const属性值为 0
		/// </summary>
		public const int MSN_MixLength = 0;
		/// <summary>
		/// MSN_MaxLength Const属性值为 120
		/// </summary>
		public const int MSN_MaxLength = 120;
		/// <summary>
		/// MSN_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string MSN_SafeLevel = "1111110";

		/// <summary>
		/// QQ Const属性值为 "QQ"
		/// </summary>
		public const string __QQ = "QQ";

		/// <summary>
		/// QQ_MixLength Const属性值为 0
		/// </summary>
		public const int QQ_MixLength = 0;
		/// <summary>
		/// QQ_MaxLength Const属性值为 20
		/// </summary>
		public const int QQ_MaxLength = 20;
		/// <summary>
		/// QQ_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string QQ_SafeLevel = "1111110";

		/// <summary>
		/// Face Const属性值为 "Face"
		/// </summary>
		public const string __Face = "Face";

		/// <summary>
		/// Face_MixLength Const属性值为 0
		/// </summary>
		public const int Face_MixLength = 0;
		/// <summary>
		/// Face_MaxLength Const属性值为 255
		/// </summary>
		public const int Face_MaxLength = 255;
		/// <summary>
		/// Face_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Face_SafeLevel = "1111110";

		/// <summary>
		/// FaceWidth Const属性值为 "FaceWidth"
		/// </summary>
		public const string __FaceWidth = "FaceWidth";

		/// <summary>
		/// FaceWidth_MixValue Const属性值为 -1
		/// </summary>
		public const int FaceWidth_MixValue = -1;
		/// <summary>
		/// FaceWidth_MaxValue Const属性值为 120
		/// </summary>
		public const int FaceWidth_MaxValue = 120;

		/// <summary>
		/// FaceHeight Const属性值为 "FaceHeight"
		/// </summary>
		public const string __FaceHeight = "FaceHeight";

		/// <summary>
		/// FaceHeight_MixValue Const属性值为 -1
		/// </summary>
		public const int FaceHeight_MixValue = -1;
		/// <summary>
		/// FaceHeight_MaxValue Const属性值为 120
		/// </summary>
		public const int FaceHeight_MaxValue = 120;

		/// <summary>
		/// Photo Const属性值为 "Photo"
		/// </summary>
		public const string __Photo = "Photo";

		/// <summary>
		/// Photo_MixLength Const属性值为 0
		/// </summary>
		public const int Photo_MixLength = 0;
		/// <summary>
		/// Photo_MaxLength Const属性值为 255
		/// </summary>
		public const int Photo_MaxLength = 255;
		/// <summary>
		/// Photo_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Photo_SafeLevel = "1111110";

		/// <summary>
		/// Signature Const属性值为 "Signature"
		/// </summary>
		public const string __Signature = "Signature";

		/// <summary>
		/// Signature_MixLength Const属性值为 0
		/// </summary>
		public const int Signature_MixLength = 0;
		/// <summary>
		/// Signature_MaxLength Const属性值为 2000
		/// </summary>
		public const int Signature_MaxLength = 2000;
		/// <summary>
		/// Signature_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Signature_SafeLevel = "1111110";

		/// <summary>
		/// MyLike Const属性值为 "MyLike"
		/// </summary>
		public const string __MyLike = "MyLike";

		/// <summary>
		/// MyLike_MixLength Const属性值为 0
		/// </summary>
		public const int MyLike_MixLength = 0;
		/// <summary>
		/// MyLike_MaxLength Const属性值为 2000
		/// </summary>
		public const int MyLike_MaxLength = 2000;
		/// <summary>
		/// MyLike_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string MyLike_SafeLevel = "1111110";

		/// <summary>
		/// Intro Const属性值为 "Intro"
		/// </summary>
		public const string __Intro = "Intro";

		/// <summary>
		/// Intro_MixLength Const属性值为 0
		/// </summary>
		public const int Intro_MixLength = 0;
		/// <summary>
		/// Intro_MaxLength Const属性值为 4000
		/// </summary>
		public const int Intro_MaxLength = 4000;
		/// <summary>
		/// Intro_SafeLevel Const属性值为 "1111110"
		/// </summary>
		public const string Intro_SafeLevel = "1111110";

		/// <summary>
		/// Birthday Const属性值为 "Birthday"
		/// </summary>
		public const string __Birthday = "Birthday";

		/// <summary>
		/// Birthday_MixValue Const属性值为 ConstValue.MixDateTime
		/// </summary>
		public static DateTime Birthday_MixValue = ConstValue.MixDateTime;
		/// <summary>
		/// Birthday_MaxValue Const属性值为 ConstValue.MaxDateTime
		/// </summary>
		public static DateTime Birthday_MaxValue = ConstValue.MaxDateTime;

		/// <summary>
		/// LastComeTime Const属性值为 "LastComeTime"
		/// </summary>
		public const string __LastComeTime = "LastComeTime";

		/// <summary>
		/// LastComeTime_MixValue Const属性值为 ConstValue.MixDateTime
		/// </summary>
		public static DateTime LastComeTime_MixValue = ConstValue.MixDateTime;
		/// <summary>
		/// LastComeTime_MaxValue Const属性值为 ConstValue.MaxDateTime
		/// </summary>
		public static DateTime LastComeTime_MaxValue = ConstValue.MaxDateTime;

		/// <summary>
		/// LastLoginTime Const属性值为 "LastLoginTime"
		/// </summary>
		public const string __LastLoginTime = "LastLoginTime";

		/// <summary>
		/// LastLoginTime_MixValue Const属性值为 ConstValue.MixDateTime
		/// </summary>
		public static DateTime LastLoginTime_MixValue = ConstValue.MixDateTime;
		/// <summary>
		/// LastLoginTime_MaxValue Const属性值为 ConstValue.MaxDateTime
		/// </summary>
		public static DateTime LastLoginTime_MaxValue = ConstValue.MaxDateTime;

		/// <summary>
		/// LastLoginIP Const属性值为 "LastLoginIP"
		/// </summary>
		public const string __LastLoginIP = "LastLoginIP";

		/// <summary>
		/// LastLoginIP_MixLength Const属性值为 0
		/// </summary>
		public const int LastLoginIP_MixLength = 0;
		/// <summary>
		/// LastLoginIP_MaxLength Const属性值为 20
		/// </summary>
		public const int LastLoginIP_MaxLength = 20;

		/// <summary>
		/// Score Const属性值为 "Score"
		/// </summary>
		public const string __Score = "Score";

		/// <summary>
		/// Score_MixValue Const属性值为 1
		/// </summary>
		public const int Score_MixValue = 1;
		/// <summary>
		/// Score_MaxValue Const属性值为 120
		/// </summary>
		public const int Score_MaxValue = 120;

		/// <summary>
		/// IsSystem Const属性值为 "IsSystem"
		/// </summary>
		public const string __IsSystem = "IsSystem";

		#endregion

		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public pbMember() {}

		#endregion

		#region Public Properties

		/// <summary>
		/// 会员名
		/// </summary>
		public string LoginName
		{
			// Stores the value exactly as given; no trimming, case change or length check against
			// LoginName_MaxLength happens here.
			get{ return m_LoginName; }
			set{ m_LoginName = value; }
		}

		/// <summary>
		/// 显示名
		/// </summary>
		public string DisplayName
		{
			get{ return m_DisplayName; }
			// Empty text is stored too, although DisplayName_MixLength is 1.
			set{ m_DisplayName = value; }
		}

		/// <summary>
		/// 密码
		/// </summary>
		public string Password
		{
			get{ return m_Password; }
			// Upper-cases with the current culture before storing, so the value must not be null;
			// for example "abc123" is stored and later returned as "ABC123".
			set{ m_Password = value.ToUpper(); }
		}

		/// <summary>
		/// 安全密匙
		/// </summary>
		public string SecurityKey
		{
			get{ return m_SecurityKey; }
			// Passed through unchanged; the 128-character bound is not applied by this setter.
			set{ m_SecurityKey = value; }
		}

		/// <summary>
		/// 提示问题
		/// </summary>
		public string Question
		{
			get{ return m_Question; }
			set{ m_Question = value; }
		}

		/// <summary>
		/// 密码提示答案
		/// </summary>
		public string Answer
		{
			get{ return m_Answer; }
			set{ m_Answer = value; }
		}

		/// <summary>
		/// 电子邮件
		/// </summary>
		public string Email
		{
			get{ return m_Email; }
			// Stored as given; nothing here checks the 5-character minimum or the form of the
			// address.
			set{ m_Email = value; }
		}

		/// <summary>
		/// 所属用户类型
		/// </summary>
		public int MemberGroupID
		{
			get{ return m_MemberGroupID; }
			// Accepts any int, including 0 and negatives below MemberGroupID_MixValue.
			set{ m_MemberGroupID = value; }
		}

		/// <summary>
		/// 会员空间大小上限（KB）
		/// </summary>
		public int UploadSize
		{
			get{ return m_UploadSize; }
			set{ m_UploadSize = value; }
		}

		/// <summary>
		/// 当日获得上传权(KB)
		/// </summary>
		public short UploadOnToday
		{
			get{ return m_UploadOnToday; }
			// Takes a short, so callers holding an int must narrow it before assigning.
			set{ m_UploadOnToday = value; }
		}

		/// <summary>
		/// 性别
		/// </summary>
		public short Sex
		{
			get{ return m_Sex; }
			// Any short is accepted, not just the 1 to 3 range of Sex_MixValue and Sex_MaxValue.
			set{ m_Sex = value; }
		}

		/// <summary>
		/// 婚姻状态
		/// </summary>
		public short Wedlock
		{
			get{ return m_Wedlock; }
			set{ m_Wedlock = value; }
		}

		/// <summary>
		/// 所在行业
		/// </summary>
		public string Work
		{
			get{ return m_Work; }
			set{ m_Work = value; }
		}

		/// <summary>
		/// 家庭地址
		/// </summary>
		public string Address
		{
			get{ return m_Address; }
			set{ m_Address = value; }
		}

		/// <summary>
		/// 真实姓名
		/// </summary>
		public string RealName
		{
			get{ return m_RealName; }
			set{ m_RealName = value; }
		}

		/// <summary>
		/// 家庭电话
		/// </summary>
		public string Phone
		{
			get{ return m_Phone; }
			set{ m_Phone = value; }
		}

		/// <summary>
		/// 手机
		/// </summary>
		public string Mobile
		{
			get{ return m_Mobile; }
			set{ m_Mobile = value; }
		}

		/// <summary>
		/// MSN
		/// </summary>
		public string MSN
		{
			get{ return m_MSN; }
			set{ m_MSN = value; }
		}

		/// <summary>
		/// QQ
		/// </summary>
		public string QQ
		{
			get{ return m_QQ; }
			set{ m_QQ = value; }
		}

		/// <summary>
		/// 小头像
		/// </summary>
		public string Face
		{
			get{ return m_Face; }
			set{ m_Face = value; }
		}

		/// <summary>
		/// 小头像宽
		/// </summary>
		public int FaceWidth
		{
			get{ return m_FaceWidth; }
			// Values outside -1 to 120 are stored as well; callers must apply FaceWidth_MixValue
			// and FaceWidth_MaxValue themselves.
			set{ m_FaceWidth = value; }
		}

		/// <summary>
		/// 小头像高
		/// </summary>
		public int FaceHeight
		{
			get{ return m_FaceHeight; }
			set{ m_FaceHeight = value; }
		}

		/// <summary>
		/// 大头像
		/// </summary>
		public string Photo
		{
			get{ return m_Photo; }
			set{ m_Photo = value; }
		}

		/// <summary>
		/// 签名
		/// </summary>
		public string Signature
		{
			get{ return m_Signature; }
			set{ m_Signature = value; }
		}

		/// <summary>
		/// 爱好
		/// </summary>
		public string MyLike
		{
			get{ return m_MyLike; }
			set{ m_MyLike = value; }
		}

		/// <summary>
		/// 自我介绍
		/// </summary>
		public string Intro
		{
			get{ return m_Intro; }
			set{ m_Intro = value; }
		}

		/// <summary>
		/// 生日
		/// </summary>
		public DateTime Birthday
		{
			get{ return m_Birthday; }
			// Stores the DateTime as given, with no comparison against Birthday_MixValue or
			// Birthday_MaxValue.
			set{ m_Birthday = value; }
		}

		/// <summary>
		/// 上次来站时间
		/// </summary>
		public DateTime LastComeTime
		{
			get{ return m_LastComeTime; }
			set{ m_LastComeTime = value; }
		}

		/// <summary>
		/// 最后一次登录时间
		/// </summary>
		public DateTime LastLoginTime
		{
			get{ return m_LastLoginTime; }
			set{ m_LastLoginTime = value; }
		}

		/// <summary>
		/// 最后一次登录IP
		/// </summary>
		public string LastLoginIP
		{
			get{ return m_LastLoginIP; }
			set{ m_LastLoginIP = value; }
		}

		/// <summary>
		/// 声望(成员得分)
		/// </summary>
		public int Score
		{
			get{ return m_Score; }
			// Any int is kept, even outside the 1 to 120 range.
			set{ m_Score = value; }
		}

		/// <summary>
		/// 是否管理组成员
		/// </summary>
		public bool IsSystem
		{
			get{ return m_IsSystem; }
			set{ m_IsSystem = value; }
		}

		#endregion
	}
}
