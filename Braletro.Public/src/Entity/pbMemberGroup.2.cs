/*
 * Models a member group as an entity derived from BaseClass, with one private field behind each of
 * its twelve public properties. The properties simply store and return values and check nothing.
 * Alongside each field, the __ constants give the field's name as a string. The paired Mix/Max
 * constants give length bounds for strings and value bounds for numbers, and some fields also
 * carry a SafeLevel flag string.
 */
using Braletro.Common.Entity;
using Braletro.Common.DataAccess;
using NHibernate.Expression;
using NHibernate;

namespace Braletro.Public.Entity
{
	/// <summary>
	/// 会员分组
	/// </summary>
	public class pbMemberGroup : BaseClass
	{	
		#region Const string
		//分组名称
		public const string __Name="Name";			//常量，表示字段 Name
		/// <summary>
		/// Name must have 1 to 60 characters, so an empty name falls below Name_MixLength. An empty
		/// Description still fits, because Description_MixLength is 0.
		/// </summary>
		public const int Name_MixLength=1;
		public const int Name_MaxLength=60;
		public const string Name_SafeLevel="1111110";
		//分组描述
		public const string __Description="Description";			//常量，表示字段 Description
		public const int Description_MixLength=0;
		public const int Description_MaxLength=255;
		public const string Description_SafeLevel="1000000";
		//是否允许该分组出现在在线列表中
		public const string __OnlineShow="OnlineShow";			//常量，表示字段 OnlineShow
		//头衔图标
		public const string __OnlineIcon="OnlineIcon";			//常量，表示字段 OnlineIcon
		/// <summary>
		/// OnlineIcon, UploadFileType and PowerList share the 0 to 255 length range, but their
		/// SafeLevel strings differ: UploadFileType ends in two zeros, while the other two end in
		/// one.
		/// </summary>
		public const int OnlineIcon_MixLength=0;
		public const int OnlineIcon_MaxLength=255;
		public const string OnlineIcon_SafeLevel="1111110";
		//允许上传的文件类型
		public const string __UploadFileType="UploadFileType";			//常量，表示字段 UploadFileType
		public const int UploadFileType_MixLength=0;
		public const int UploadFileType_MaxLength=255;
		public const string UploadFileType_SafeLevel="1111100";
		//最大上传文件大小
		public const string __UploadMaxSize="UploadMaxSize";			//常量，表示字段 UploadMaxSize
		/// <summary>
		/// 2147483647 is int.MaxValue, so the range 0..2147483647 admits every non-negative int,
		/// and only a negative UploadMaxSize falls outside it.
		/// </summary>
		public const int UploadMaxSize_MixValue=0;
		public const int UploadMaxSize_MaxValue=2147483647;
		//每天最大上传数目
		public const string __UploadMaxNumOfDay="UploadMaxNumOfDay";			//常量，表示字段 UploadMaxNumOfDay
		/// <summary>
		/// 32767 is short.MaxValue, and the constants are typed short to match the field. The same
		/// 0..32767 range is repeated for EditTimeOut and EditShowTimeOut, so every non-negative
		/// short is in range.
		/// </summary>
		public const short UploadMaxNumOfDay_MixValue=0;
		public const short UploadMaxNumOfDay_MaxValue=32767;
		//帖子编辑超时(秒)
		public const string __EditTimeOut="EditTimeOut";			//常量，表示字段 EditTimeOut
		public const short EditTimeOut_MixValue=0;
		public const short EditTimeOut_MaxValue=32767;
		//帖子查看超时(秒)
		public const string __EditShowTimeOut="EditShowTimeOut";			//常量，表示字段 EditShowTimeOut
		public const short EditShowTimeOut_MixValue=0;
		public const short EditShowTimeOut_MaxValue=32767;
		//排序
		public const string __Order="Order";			//常量，表示字段 Order
		/// <summary>
		/// These bounds are int.MinValue and int.MaxValue, so any int, negative ones included, is a
		/// valid Order.
		/// </summary>
		public const int Order_MixValue=-2147483648;
		public const int Order_MaxValue=2147483647;
		//管理权限序列
		public const string __PowerList="PowerList";			//常量，表示字段 PowerList
		public const int PowerList_MixLength=0;
		public const int PowerList_MaxLength=255;
		public const string PowerList_SafeLevel="1111110";
		//是否是系统需要的IsSystem字段，控制是否能够编辑或删除
		public const string __IsSystem="IsSystem";			//常量，表示字段 IsSystem
		#endregion
		#region Private Items
		/// <summary>
		/// The fields take the runtime defaults until they are set. In a new pbMemberGroup the
		/// strings are null, the numbers are 0, and OnlineShow and IsSystem are false, so Name
		/// starts below its minimum length of 1.
		/// </summary>
		private string m_Name;
		private string m_Description;
		/// <summary>
		/// OnlineShow and IsSystem are bool and have only name constants, with no bounds or
		/// SafeLevel.
		/// </summary>
		private bool m_OnlineShow;
		private string m_OnlineIcon;
		private string m_UploadFileType;
		private int m_UploadMaxSize;
		private short m_UploadMaxNumOfDay;
		private short m_EditTimeOut;
		private short m_EditShowTimeOut;
		private int m_Order;
		private string m_PowerList;
		private bool m_IsSystem;
		#endregion
		#region Public Properties		
		/// <summary>
		/// 分组名称
		/// </summary>
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
		}
		/// <summary>
		/// 分组描述
		/// </summary>
		public string Description
		{
			get{return m_Description;}
			set{m_Description=value;}
		}
		/// <summary>
		/// 是否允许该分组出现在在线列表中
		/// </summary>
		public bool OnlineShow
		{
			get{return m_OnlineShow;}
			set{m_OnlineShow=value;}
		}
		/// <summary>
		/// 头衔图标
		/// </summary>
		public string OnlineIcon
		{
			get{return m_OnlineIcon;}
			set{m_OnlineIcon=value;}
		}
		/// <summary>
		/// 允许上传的文件类型
		/// </summary>
		public string UploadFileType
		{
			get{return m_UploadFileType;}
			set{m_UploadFileType=value;}
		}
		/// <summary>
		/// 最大上传文件大小
		/// </summary>
		public int UploadMaxSize
		{
			get{return m_UploadMaxSize;}
			set{m_UploadMaxSize=value;}
		}
		/// <summary>
		/// 每天最大上传数目
		/// </summary>
		public short UploadMaxNumOfDay
		{
			get{return m_UploadMaxNumOfDay;}
			set{m_UploadMaxNumOfDay=value;}
		}
		/// <summary>
		/// 帖子编辑超时(秒)
		/// </summary>
		public short EditTimeOut
		{
			get{return m_EditTimeOut;}
			set{m_EditTimeOut=value;}
		}
		/// <summary>
		/// 帖子查看超时(秒)
		/// </summary>
		public short EditShowTimeOut
		{
			get{return m_EditShowTimeOut;}
			set{m_EditShowTimeOut=value;}
		}
		/// <summary>
		/// 排序
		/// </summary>
		public int Order
		{
			get{return m_Order;}
			set{m_Order=value;}
		}
		/// <summary>
		/// 管理权限序列
		/// </summary>
		public string PowerList
		{
			get{return m_PowerList;}
			set{m_PowerList=value;}
		}
		/// <summary>
		/// 是否是系统需要的IsSystem字段，控制是否能够编辑或删除
		/// </summary>
		public bool IsSystem
		{
			get{return m_IsSystem;}
			// The setter accepts any value without a check, so IsSystem can be turned off through
			// this class.
			set{m_IsSystem=value;}
		}
		#endregion		
	}
}
