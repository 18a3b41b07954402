using System.Reflection;

namespace Braletro.Public
{
    /// <summary>
    /// 程序集的所有属性
    /// </summary>
    public class AssemblyInfo
    {
        // 控件的“主要”信息
        public const string Title = "Braletro.Public 1.02 Build070325";                 //程序名称
        public const string Description = "";           //程序描述
        public const string Company = "示范软件公司";      //公司名称
        public const string Copyright = "版权所有 (C) Braletro 2006"; //版权声明
        public const string Product = "Braletro.Public";             //程序编号
        public const string Trademark = "";                       //商标
        public const string Culture = "";

        // 安全机制。除非将 ComVisible 设置为 true，否则在其他应用程序中无法使用此控件。
        public const bool ComVisible = false;

        // 不常用的 GUID
        public const string Guid = "84d8bf95-7a4c-499f-8d7e-5a959fffbeb1";

        // 版本信息

        public const string AssemblyVersion = "1.02";
        public const string AssemblyVersionByBraletro = "1.02";
        /// <summary>
        /// This uses the four-part major.minor.build.revision form; read as a Version it is major
        /// 1, minor 0, build 2, revision 0.
        /// </summary>
        public const string AssemblyFileVersion = "1.0.2.0";

        // 程序访问地址
        public const string URL = "http://www.braletro.example";
    }
}
