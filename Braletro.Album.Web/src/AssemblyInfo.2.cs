using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Braletro.Album.Web
{
	/// <summary>
	/// Braletro.Album.Web 的程序集信息
	/// </summary>
    public class AssemblyInfo
    {
        #region 公共信息
        /// <summary>
        /// 程序集标题
        /// </summary>
        public const string Title = "Braletro.Album.Web 1.02 Build070325";

        /// <summary>
		/// 程序集描述(非 CLA 标识)
		/// </summary>
		public const string Description = "";

		/// <summary>
		/// 公司名称
		/// </summary>
        public const string Company = "Braletro";


        /// <summary>
        /// 版权
        /// </summary>
        public const string Copyright = "版权所有 (C) Braletro 2006";

        /// <summary>
        /// 程序集产品
        /// </summary>
        public const string Product = "Braletro.Album.Web";

        /// <summary>
        /// 商标
        /// </summary>
        public const string Trademark = "";

        /// <summary>
        /// 语言文化信息
        /// </summary>
        public const string Culture = "";

        /// <summary>
        /// 公共语言运行时环境向COM公开
        /// </summary>
        public const bool ComVisible = false;

        /// <summary>
        /// 程序集 GUID
        /// </summary>
        public const string Guid = "daedcbba-306e-45f4-8b33-255c5037f2c0";
        #endregion

        #region 版本管理
        /// <summary>
        /// 程序集版本
        /// </summary>
        public const string AssemblyVersion = "1.02";

        /// <summary>
        /// 程序集版本
        /// </summary>
        public const string AssemblyVersionByBraletro = "1.02";

        /// <summary>
        /// 程序集文件系统版本
        /// </summary>
        public const string AssemblyFileVersion = "1.0.2.0";
        #endregion

        #region Braletro 公用宣传信息
        /// <summary>
        /// 网站URL
        /// </summary>
        public const string URL = "http://www.site.example";
        #endregion
    }
}
