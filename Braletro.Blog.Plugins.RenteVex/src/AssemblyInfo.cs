using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Braletro.Blog.Plugins.RenteVex;

//
// 有关程序集的常规信息通过下列属性集
// 进行控制。更改这些属性值可修改
// 与程序集关联的信息。
//
[assembly: AssemblyTitle(AssemblyInfo.Title)]
[assembly: AssemblyDescription(AssemblyInfo.Description)]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany(AssemblyInfo.Company)]
[assembly: AssemblyProduct(AssemblyInfo.Product)]
[assembly: AssemblyCopyright(AssemblyInfo.Copyright)]
[assembly: AssemblyTrademark(AssemblyInfo.Trademark)]
[assembly: AssemblyCulture(AssemblyInfo.Culture)]
[assembly: ComVisible(AssemblyInfo.ComVisible)]

//
// 程序集的版本信息由下面四个值组成:
//
//      主版本
//      次版本 
//      生成号
//      修订号
//
[assembly: Guid(AssemblyInfo.Guid)]
[assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
[assembly: System.Reflection.AssemblyFileVersion(AssemblyInfo.AssemblyFileVersion)]

namespace Braletro.Blog.Plugins.RenteVex
{
	/// <summary>
	/// 定义当前类库的一些常用属性
	/// </summary>
	public class AssemblyInfo
	{
		#region 常量
		/// <summary>
		/// 软件的常规信息
		/// </summary>
		public const string Title = "Braletro.Blog.Plugins.RenteVex 1.02 Build070308";
		public const string Description = "";
		public const string Company = "Braletro";
		public const string Copyright = "版权所有 (C) Braletro 2006";
		public const string Product = "Braletro.Blog.Plugins.RenteVex";
		public const string Trademark = "";
		public const string Culture = "";
		
		public const bool ComVisible = false;

		public const string Guid = "a57f58eb-72ba-481c-b18d-40816fefa376";

		public const string AssemblyVersion = "1.02";
		/// <summary>
		/// Ruiao项目标准版本号
		/// </summary>
		public const string AssemblyVersionByBraletro = "1.02";
		public const string AssemblyFileVersion = "1.0.2.0";

		/// <summary>
		/// Ruiao官方网站库
		/// </summary>
		public const string URL = "http://www.plugin-home.example";
		#endregion
	}
}
