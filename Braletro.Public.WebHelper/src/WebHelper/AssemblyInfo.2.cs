using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Braletro.Public.WebHelper
{
	/// <summary>
	/// 程序集相关信息
	/// </summary>
	public class AssemblyInfo
	{
		public const string Title="Braletro.Public.WebHelper 1.02 Build070325"; //标题
		public const string Description=""; //描述
		public const string Company="星辰示范科技"; //公司名称
		public const string Copyright="版权所有 (C) Braletro 2006"; //版权
		public const string Product="Braletro.Public.WebHelper"; //产品名称
		public const string Trademark=""; //商标
		public const string Culture=""; //语言
		public const bool ComVisible = false; //在此程序集中的类型可使其对 COM 组件可见。如果需要从 COM 访问此程序集中的某一类型，请将此类型的 ComVisible 特性设置为 true。
		public const string Guid = "84d8bf95-7a4c-499f-8d7e-5a959fffbeb1"; //如果此项目向 COM 公开，下列 GUID 用于类型库的 ID。
        //程序集的版本信息由下面四个值组成: 主版本 次版本 内部版本号 修订号. 
        public const string AssemblyVersion = "1.02";
		public const string AssemblyVersionByBraletro="1.02";//版本号(Build)
		public const string AssemblyFileVersion = "1.0.2.0";
		
		/// <summary>
		/// 公司主页
		/// </summary>
		public const string URL="http://www.braletro.example";//公司主页
		
	}
}
