/*
 * Records the library's title, version, company and related descriptive text as compile-time
 * constants. Because they are const, their values are copied into any assembly that reads them
 * when that assembly is built. A change therefore reaches callers only after they are rebuilt.
 */
using System;
using System.ComponentModel;

namespace Braletro.Common
{
    /// <summary>
    /// 记录应用程序的元数据.
    /// </summary>
    public class AssemblyInfo
    {
        public const string Title = "Braletro.Common 1.02 Build070308";
        public const string Description = "";
        public const string Company = "Braletro";
        public const string Copyright = "版权所有 (C) Braletro 2006";
        public const string Product = "Braletro.Common";
        public const string Trademark = "";
        public const string Culture = "";
        
        public const bool ComVisible = false;
        public const string Guid = "5c8f3464-8124-4f34-9f78-b9dfc61ce5b9";
        public const string AssemblyVersion = "1.02";
        public const string AssemblyVersionByBraletro = "1.02";
        public const string AssemblyFileVersion = "1.0.2.0";
        public const string URL = "http://www.vendor.example";
               
    }
}
