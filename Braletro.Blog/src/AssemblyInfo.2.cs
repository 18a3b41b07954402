using System;

/// <summary>
/// AssemblyInfo 的摘要说明
/// </summary>
namespace Braletro.Blog
{
    /// <summary>
    /// 常规信息通过下列属性集
    /// 控制。更改这些属性值可修改
    /// 与程序集关联的信息。
    /// </summary>
    public class AssemblyInfo
    {
        /// <summary>
        /// 程序集的标题
        /// </summary>
        public const string Title = "Braletro.Blog 1.02 Build070325";

        /// <summary>
        /// 相关说明
        /// </summary>
        public const string Description = "";

        /// <summary>
        /// 公司
        /// </summary>
        public const string Company = "Braletro";

        /// <summary>
        /// 版权
        /// </summary>
        public const string Copyright = "版权所有 (C) Braletro 2006";

        /// <summary>
        /// 产品
        /// </summary>
        public const string Product = "Braletro.Blog";

        /// <summary>
        /// 商标
        /// </summary>
        public const string Trademark = "";

        /// <summary>
        /// 程序集的文化信息将标记为
        /// 为不可本地化。
        /// </summary>
        public const string Culture = "";

        /// <summary>
        /// 将此程序集中的类型标记为不可
        /// 见。如果需要从 COM 访问此程序集中的类型，
        /// 则将此类型上的 ComVisible 属性设置为 true。
        /// </summary>
        public const bool ComVisible = false;

        /// <summary>
        /// 如果此项目向 COM 公开，则下列 GUID 用于库的 ID
        /// </summary>
        public const string Guid = "daedcbba-306e-45f4-8b33-255c5037f2c0";

        /// <summary>
        /// 编译版本
        /// </summary>
        public const string AssemblyVersion = "1.02";

        /// <summary>
        /// 授权版本
        /// </summary>
        public const string AssemblyVersionByBraletro = "1.02";

        /// <summary>
        /// 建立日期"070325"
        /// </summary>
        public const string AssemblyFileVersion = "1.0.2.0";

        /// <summary>
        /// 公司网站
        /// </summary>
        public const string URL = "http://www.blogsoft.example";
    }
}
