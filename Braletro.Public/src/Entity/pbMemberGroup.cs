/*
 * Holds one member group's settings as plain properties. Each property is paired with public
 * constants for its mapped field name, its length or value range and its safe-level code, and the
 * attributes on the name constant repeat those values. The setters store values without checking
 * these bounds.
 */
using Braletro.Common;
using Braletro.Common.Entity;
using Caltenix.DataType;
namespace Braletro.Public.Entity
{
	[SYS_DATACLASS("前台会员组数据管理")]
	public class pbMemberGroup:BaseClass
	{
	#region Property Set

		// Name
		[SYS_DATAFIELD_NULL(false)]
		[SYS_DATAFIELD_GROUPCODE(0)]
		[SYS_DATAFIELD("会员组名称",1,60)]
		[SYS_DATAFIELD_SAFELEVEL("1111110")]
		public const string __Name="Name";
		/// <summary>
		/// The MixLength and MaxLength pair limits the name to 1 to 60 characters, the same limits
		/// as the SYS_DATAFIELD attribute above, so a change must be made in both places.
		/// </summary>
		public const int Name_MixLength=1;
		public const int Name_MaxLength=60;
		public const string Name_SafeLevel="1111110";
		private string m_Name;
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
			}
		// Description
		[SYS_DATAFIELD_NULL(true)]
		[SYS_DATAFIELD_GROUPCODE(0)]
		[SYS_DATAFIELD("会员组详细说明",0,255)]
		[SYS_DATAFIELD_SAFELEVEL("1000000")]
		public const string __Description="Description";
		/// <summary>
		/// Description can be empty (minimum 0, nullable) and has a different safe-level code from
		/// Name.
		/// </summary>
		public const int Description_MixLength=0;
		public const int Description_MaxLength=255;
		public const string Description_SafeLevel="1000000";
		private string m_Description;
		public string Description
		{
			get{return m_Description;}
			set{m_Description=value;}
			}
		// OnlineShow
		[SYS_DATAFIELD_NULL(false)]
		[SYS_DATAFIELD_GROUPCODE(1)]
		[SYS_DATAFIELD("是否联系",typeof(bool),"false:隐藏会员组说明文字","true:显示会员组说明文字")]
		public const string __OnlineShow="OnlineShow";
		/// <summary>
		/// OnlineShow has no length or safe-level constants; the attribute lists labels for its
		/// false and true options.
		/// </summary>
		private bool m_OnlineShow;
		public bool OnlineShow
		{
			get{return m_OnlineShow;}
			set{m_OnlineShow=value;}
			}
		// OnlineIcon
		[SYS_DATAFIELD_NULL(true)]
		[SYS_DATAFIELD_GROUPCODE(2)]
		[SYS_DATAFIELD("联系图标地址",0,255)]
		[SYS_DATAFIELD_SAFELEVEL("1111110")]
		public const string __OnlineIcon="OnlineIcon";
		public const int OnlineIcon_MixLength=0;
		public const int OnlineIcon_MaxLength=255;
		public const string OnlineIcon_SafeLevel="1111110";
		private string m_OnlineIcon;
		public string OnlineIcon
		{
			get{return m_OnlineIcon;}
			set{m_OnlineIcon=value;}
			}
		// UploadFileType
		[SYS_DATAFIELD_NULL(true)]
		[SYS_DATAFIELD_GROUPCODE(3)]
		[SYS_DATAFIELD("上传文件类型",0,255)]
		[SYS_DATAFIELD_SAFELEVEL("1111100")]
		public const string __UploadFileType="UploadFileType";
		/// <summary>
		/// UploadFileType allows 0 to 255 characters and has its own safe-level code.
		/// </summary>
		public const int UploadFileType_MixLength=0;
		public const int UploadFileType_MaxLength=255;
		public const string UploadFileType_SafeLevel="1111100";
		private string m_UploadFileType;
		public string UploadFileType
		{
			get{return m_UploadFileType;}
			set{m_UploadFileType=value;}
			}
		// UploadMaxSize
		[SYS_DATAFIELD_NULL(false)]
		[SYS_DATAFIELD_GROUPCODE(4)]
		[SYS_DATAFIELD("上传文件大小",0,2147483647)]
		public const string __UploadMaxSize="UploadMaxSize";
		/// <summary>
		/// UploadMaxSize accepts any non-negative int, from 0 to 2147483647.
		/// </summary>
		public const int UploadMaxSize_MixValue=0;
		public const int UploadMaxSize_MaxValue=2147483647;
		private int m_UploadMaxSize;
		public int UploadMaxSize
		{
			get{return m_UploadMaxSize;}
			set{m_UploadMaxSize=value;}
			}
		// UploadMaxNumOfDay
		[SYS_DATAFIELD_NULL(false)]
		[SYS_DATAFIELD_GROUPCODE(5)]
		[SYS_DATAFIELD("每日上传文件数量",0,32767)]
		public const string __UploadMaxNumOfDay="UploadMaxNumOfDay";
		/// <summary>
		/// These short limits run from 0 to 32767, the whole non-negative range of short;
		/// EditTimeOut and EditShowTimeOut below use the same range.
		/// </summary>
		public const short UploadMaxNumOfDay_MixValue=0;
		public const short UploadMaxNumOfDay_MaxValue=32767;
		private short m_UploadMaxNumOfDay;
		public short UploadMaxNumOfDay
		{
			get{return m_UploadMaxNumOfDay;}
			set{m_UploadMaxNumOfDay=value;}
			}
		// EditTimeOut
		[SYS_DATAFIELD_NULL(false)]
		[SYS_DATAFIELD_GROUPCODE(6)]
		[SYS_DATAFIELD("最长可编辑时间",0,32767)]
		public const string __EditTimeOut="EditTimeOut";
		public const short EditTimeOut_MixValue=0;
		public const short EditTimeOut_MaxValue=32767;
		private short m_EditTimeOut;
		public short EditTimeOut
		{
			get{return m_EditTimeOut;}
			set{m_EditTimeOut=value;}
			}
		// EditShowTimeOut
		[SYS_DATAFIELD_NULL(false)]
		[SYS_DATAFIELD_GROUPCODE(7)]
		[SYS_DATAFIELD("在线编辑时间显示阈值",0,32767)]
		public const string __EditShowTimeOut="EditShowTimeOut";
		public const short EditShowTimeOut_MixValue=0;
		public const short EditShowTimeOut_MaxValue=32767;
		private short m_EditShowTimeOut;
		public short EditShowTimeOut
		{
			get{return m_EditShowTimeOut;}
			set{m_EditShowTimeOut=value;}
			}
		// Order
		[SYS_DATAFIELD_ORDER(false)]
		[SYS_DATAFIELD_NULL(false)]
		[SYS_DATAFIELD_GROUPCODE(200)]
		[SYS_DATAFIELD("排序",-2147483648,2147483647)]
		public const string __Order="Order";
		/// <summary>
		/// Order spans the full int range, and SYS_DATAFIELD_ORDER with the argument false marks it
		/// as the ordering field.
		/// </summary>
		public const int Order_MixValue=-2147483648;
		public const int Order_MaxValue=2147483647;
		private int m_Order;
		public int Order
		{
			get{return m_Order;}
			set{m_Order=value;}
			}
		// PowerList
		[SYS_DATAFIELD_NULL(true)]
		[SYS_DATAFIELD("权限集合",0,255)]
		[SYS_DATAFIELD_SAFELEVEL("1111110")]
		public const string __PowerList="PowerList";
		/// <summary>
		/// Unlike the fields above, PowerList has no group-code attribute.
		/// </summary>
		public const int PowerList_MixLength=0;
		public const int PowerList_MaxLength=255;
		public const string PowerList_SafeLevel="1111110";
		private string m_PowerList;
		public string PowerList
		{
			get{return m_PowerList;}
			set{m_PowerList=value;}
			}
		// IsSystem
		[SYS_DATAFIELD_OPTION("是否系统管理员",new string[]{"true:系统管理员","false:普通管理员"})]
		public const string __IsSystem="IsSystem";
		/// <summary>
		/// IsSystem has only an option attribute with true and false labels, and none of the null,
		/// group-code or range attributes the other fields carry.
		/// </summary>
		private bool m_IsSystem;
		public bool IsSystem
		{
			get{return m_IsSystem;}
			set{m_IsSystem=value;}
			}
		
	#endregion		
	}
}
