/*
 * Declares the assembly's identity attributes and repeats several of the same values as public
 * constants, so other code can read the title, version and similar details directly instead of
 * querying the attributes through reflection.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

//
// 有关程序集的常规信息通过以下
// 控制。更改这些特性值可修改
// 与程序集关联的信息。
//
[assembly: AssemblyTitle("Braletro.Album 1.02 Build070325")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Braletro")]
[assembly: AssemblyProduct("Braletro.Album")]
[assembly: AssemblyCopyright("版权所有 (C) Braletro 2006")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

namespace Braletro.Album
{
    /// <summary>
    /// 基本信息
    /// </summary>
    public class AssemblyInfo
    {
        /// <summary>
        /// Each constant duplicates an attribute value by hand, so an edit must be made in both
        /// places; being const, the values are compiled into callers, which see a change only after
        /// they are rebuilt.
        /// </summary>
        public const string Title = "Braletro.Album 1.02 Build070325";
        public const string Description = "";
        public const string Company = "Braletro";
        public const string Copyright = "版权所有 (C) Braletro 2006";
        public const string Product = "Braletro.Album";
        public const string Trademark = "";
        public const string Culture = "";
        public const bool ComVisible = false;
        public const string Guid = "daedcbba-306e-45f4-8b33-255c5037f2c0";
        public const string AssemblyVersion = "1.02";
        public const string AssemblyVersionByBraletro = "1.02";		//1.02 Bulid070325
        public const string AssemblyFileVersion = "1.0.2.0";
        public const string URL = "http://www.vendor.example";
    }
}
