using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Braletro.WebSite;

// 模块名称
[assembly: AssemblyTitle( AssemblyInfo.Title )]
		
// 目的别名
[assembly: AssemblyDescription( AssemblyInfo.Description )]
		
// 公司名称
[assembly: AssemblyCompany( AssemblyInfo.Company )]
		
// 版权信息
[assembly: AssemblyCopyright( AssemblyInfo.Copyright )]
		
// 产品名称
[assembly: AssemblyProduct( AssemblyInfo.Product )]
		
// 商标
[assembly: AssemblyTrademark( AssemblyInfo.Trademark )]
		
// 文化
[assembly: AssemblyCulture( AssemblyInfo.Culture )]
		
// COM 组件使用
[assembly: ComVisible( AssemblyInfo.ComVisible )]
		
// 仅 .NET 程序集必需
[assembly: Guid( AssemblyInfo.Guid )]
		
[assembly: AssemblyVersion( AssemblyInfo.AssemblyVersion )]
[assembly: AssemblyFileVersion( AssemblyInfo.AssemblyFileVersion )]

namespace Braletro.WebSite
{
    /// <summary>
    /// 程序集信息
    /// </summary>
    public class AssemblyInfo
    {
        public const string Title = "Braletro.WebSite 1.02 Build070308";
        public const string Description = "";
        public const string Company = "Braletro";
        public const string Copyright = "版权所有 (C) Braletro 2006";
        public const string Product = "Braletro.WebSite";
        public const string Trademark = "";
        public const string Culture = "";
        public const bool ComVisible = false;
		public const string Guid = "daedcbba-306e-45f4-8b33-255c5037f2c0";
		
#region 程序集版本
        /// <summary>
        /// Microsoft .Net 程序集 AssemblyVersion字段
        /// AssemblyVersion主要是用在CLR的版本检测,两个版本
        /// 不相同的程序集,都会被认为是独立的程序集.
        /// </summary>
        public const string AssemblyVersion = "1.02";

        /// <summary>
        /// Braletro.Blog 程序集标记
        /// </summary>
        public const string AssemblyVersionByBraletro = "1.02";

        /// <summary>
        /// win32文件中的一个版本资源.例如:5274.25369
        /// AssemblyFileVersion主要是在安装和更新的时候给用户看的.
        /// </summary>
        public const string AssemblyFileVersion = "1.0.2.0";
#endregion

        /// <summary>
        /// 应用程序路径
        /// </summary>
        public const string URL = "http://www.blogsite.example";
    }
}
