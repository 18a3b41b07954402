using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

//
//有关程序集的常规信息是通过以下
//特性集控制的。更改这些特性值可修改
//与程序集关联的信息。
//
[assembly: AssemblyTitle("Braletro.Blog 1.02 Build070308")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Braletro")]
[assembly: AssemblyProduct("Braletro.Blog")]
[assembly: AssemblyCopyright("版权所有 (C) Braletro 2006")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		
//
//程序集的版本信息由下列四个值组成: 
//
//      主版本
//      次版本 
//      内部版本号
//      修订号
//

[assembly: AssemblyVersion("1.2.0.0")]
[assembly: AssemblyFileVersion("1.2.0.0")]
//
//不让Com组件可见
[assembly: ComVisible(false)]
//如果此项目向 COM 公开，则下列 GUID 用于 typelib 的 ID
[assembly: Guid("daedcbba-306e-45f4-8b33-255c5037f2c0")]
namespace Braletro.Blog
{
	public class AssemblyInfo
	{
	        public const string Title = "Braletro.Blog 1.02 Build070308";
            public const string Description = "";
            public const string Company = "Braletro";
            public const string Copyright = "版权所有 (C) Braletro 2006";
            public const string Product = "Braletro.Blog";
            public const string Trademark = "";
            public const string Culture = "";
            public const bool ComVisible = false;
            public const string Guid = "daedcbba-306e-45f4-8b33-255c5037f2c0";
	        public const string AssemblyVersion = "1.02";
            public const string AssemblyVersionByBraletro = "1.02";
            public const string AssemblyFileVersion = "1.0.2.0";
            public const string URL = "http://www.blogsite.example";
	}
}
