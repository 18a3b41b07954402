using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Braletro.Public.WebHelper
{
	/// <summary> 
	///  公用属性信息由下列属性集控制。
	///	更改这些属性的值可修改
	///	与程序集关联的信息。
	/// </summary>
	public class AssemblyInfo 
	{
		//
		// 程序集特性的一般信息由下列属性集
		// 控制。更改这些属性的值可修改与程序集关联的
		// 信息。
		//
		public const string Title			=  "Braletro.Public.WebHelper 1.02 Build070308";  //项目名称、版本号、发行日期
		public const string Description		=  "";  //项目信息描述
		public const string Company			=  "示例科技";  //公司
		public const string Copyright		=  "版权所有 (C) Braletro 2006"; //软件版权
		public const string Product			=  "Braletro.Public.WebHelper";  //程序集名称
		public const string Trademark		=  "";  //商标
		public const string Culture			=  ""; // 语言设置, 如果文化是中立的,则指定为""
      
		/// <summary>
		/// 表示该程序集是完全可见的 true或false
		/// </summary>
		public const bool   ComVisible		=  false;

		/// <summary>
		/// 为类型库创建GUID
		/// </summary>
		public const string Guid				= "84d8bf95-7a4c-499f-8d7e-5a959fffbeb1";
        public const string AssemblyVersion		= "1.02";
		public const string AssemblyVersionByBraletro = "1.02";  //程序集版本(常规公布的版本)
		public const string AssemblyFileVersion	= "1.0.2.0"; //程序集文件版本(内部版本)
		public const string URL = "http://www.braletro.example"; //更新程序集的说明页地址
	}
}
