using System;
using System.Reflection;


namespace Braletro.Common
{

    /// <summary>
    /// AssemblyInfo 。
    /// </summary>
    public class AssemblyInfo
    {
        #region AssemblyInfo
        public const string Title = "Braletro.Common 1.02 Build070325";
        public const string Description = "";

        // 请注意，不能将公司名称设置为包含
        // 集团名。集团名将在
        // 版权信息部分提供。
        public const string Company = "Braletro";
        public const string Copyright = "版权所有 (C) Braletro 2006";

        public const string Product = "Braletro.Common";
        public const string Trademark = "";

        public const string Culture = "";      // 使用 ISO 639-1 的两个字母代码 
        // 警告:
        //
        // ComVisible 应为 false，除非你需要 COM 访问
        // 此单个程序集中的类型。在每个 .NET 程序集中，
        // 将此类型设置为 true 会使该程序集中的指定
        // (或任意)类型的 COM 可见性优先于程序集级别。

        public const bool ComVisible = false;

        // 如果此项目会暴露给 COM，下列 GUID 可用来标识将它公开的
        // 类型库 ID：

        public const string Guid = "5c8f3464-8124-4f34-9f78-b9dfc61ce5b9";

        /// <summary>
        /// 程序集版本
        /// </summary>
        public const string AssemblyVersion = "1.02";

        /// <summary>
        /// LamarBlog主程序集版本
        /// </summary>
        public const string AssemblyVersionByBraletro = "1.02";

        /// <summary>
        /// 组件文件中的主版本
        /// </summary>
        public const string AssemblyFileVersion = "1.0.2.0";

        public const string URL = "http://www.blogsite.example";
        #endregion

    }

}
