/*
 * Groups the assembly's descriptive metadata as public constants in one class, so the title,
 * company, version and COM settings are read from a single place.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Braletro.Article
{
	/// <summary>
	/// Summary description for AssemblyInfo.
	/// 版本信息由下列四个值组成::
	///      Major Version
	///      Minor Version 
	///      Build Number
	///      Revision 
	/// MajorVersion、MinorVersion是体现程序重大变化的编号
	/// 当BuildNumber末位数增加1时，表示有少量Bug修复或是源代码改动
	/// </summary>
	public class AssemblyInfo
	{
		public const string Title="Braletro.Article 1.02 Build070325";
		public const string Description="";
		public const string Company="Braletro";
		public const string Copyright="版权所有 (C) Braletro 2006";
		public const string Product="Braletro.Article";
		public const string Trademark="";
		public const string Culture="";
		public const Boolean ComVisible=false;
		public const string Guid="daedcbba-306e-45f4-8b33-255c5037f2c0";
		public const string AssemblyVersion="1.02";
		public const string AssemblyVersionByBraletro="1.02";
		public const string AssemblyFileVersion="1.0.2.0";
		public const string URL="http://www.braletro.example";
	}
}
