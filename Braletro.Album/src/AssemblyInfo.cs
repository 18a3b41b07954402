using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Braletro.Common;


namespace Braletro.Album
{
#pragma warning disable 1591 
	public class AssemblyInfo
	{
		#region 程序集属性 

		public const string Title = "Braletro.Album 1.02 Build070308";
		public const string Description = "";
		public const string Company = "Braletro";
		public const string Copyright = "版权所有 (C) Braletro 2006";
		public const string Product = "Braletro.Album";
		public const string Trademark = "";
		public const string Culture = "";
		public const bool ComVisible = false;
		public const string Guid = "daedcbba-306e-45f4-8b33-255c5037f2c0";
		public const string AssemblyVersion = "1.02";
		#endregion 
		#region 自定义属性 

		public const string AssemblyVersionByBraletro = AssemblyVersion;
		public const string AssemblyFileVersion = "1.0.2.0";
		#endregion 
		#region URL

		public const string URL = "http://www.albumsite.example";
		#endregion 
	}
}
