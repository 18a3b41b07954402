/*
 * Gathers the assembly's descriptive, COM and version metadata as public constants in one class,
 * usable wherever a constant expression is required, such as attribute arguments.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Braletro.Article.WebHelper
{
	/// <summary>
	/// 组件的公共属性描述信息汇总
	/// </summary>
	public class AssemblyInfo
	{
  	
        #region 程序集通用性配置信息 

        /// <summary>
        /// Being const, these values are compiled into any code that reads them, so a change
        /// reaches that code only when it is rebuilt.
        /// </summary>
        public const string Title = "Braletro.Article.WebHelper 1.02 Build070325";
        public const string Description ="";
        public const string Company = "Braletro";
        public const string Copyright = "版权所有 (C) Braletro 2006";
        public const string Product ="Braletro.Article.WebHelper";
        public const string Trademark ="" ;
        public const string Culture ="";

        #endregion
      
        #region Coma程序集配置信息 
        
        public const bool ComVisible =false;
        
        public const string Guid= "daedcbba-306e-45f4-8b33-255c5037f2c0";
        
        #endregion
        
        #region 程序集版本信息 
 
        public	const string AssemblyVersion="1.02";
		public	const string AssemblyVersionByBraletro="1.02";
        public	const string AssemblyFileVersion="1.0.2.0";
		public const string URL="http://www.blogsite.example";
		
        #endregion
        
         
	}

}
