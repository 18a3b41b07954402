using System.Reflection;
using System.Runtime.CompilerServices;

namespace Braletro.WebSite
{
    /// <summary>
    /// 程序集的版本信息。
    /// 
    /// Build070325
    /// </summary>

    public class AssemblyInfo
    {
        public const string Title = "Braletro.WebSite 1.02 Build070325";
        public const string Description = "";
        public const string Company = "Braletro";
        public const string Copyright = "版权所有 (C) Braletro 2006";
        public const string Product = "Braletro.WebSite";
        public const string Trademark = "";

        public const string Culture = "";

        public const bool ComVisible = false;
        public const string Guid = "daedcbba-306e-45f4-8b33-255c5037f2c0";
        /// <summary>
        /// Two-part version string; AssemblyFileVersion below gives the same release as four parts,
        /// so change both together.
        /// </summary>
        public const string AssemblyVersion = "1.02";
        public const string AssemblyVersionByBraletro = "1.02";
        public const string AssemblyFileVersion = "1.0.2.0";

        public const string URL = "http://www.sitemaker.example";
    }
}
