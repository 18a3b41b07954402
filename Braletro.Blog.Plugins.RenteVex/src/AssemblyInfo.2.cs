/*
 * Gathers the assembly's descriptive values (title, company, versions, identifier) as public
 * compile-time constants in one class with no behavior.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Braletro.Blog.Plugins.RenteVex
{
	public class AssemblyInfo
	{
		/// <summary>
		/// Title joins the product name, the version text and the build tag into one constant
		/// string when compiled.
		/// </summary>
		public const string Title = "Braletro.Blog.Plugins.RenteVex" + " 1.02"  + " Build070325";
		public const string Description = "";
		public const string Company = "Braletro";
		public const string Copyright = "版权所有 (C) Braletro 2006";
		public const string Product = "Braletro.Blog.Plugins.RenteVex";
		public const string Trademark = "";
		public const string Culture = "";
		public const bool ComVisible = false;
		public const string Guid = "a57f58eb-72ba-481c-b18d-40816fefa376";
		public const string AssemblyVersion = "1.02";
		public const string AssemblyVersionByBraletro = "1.02";						//每次升级，修改此处即可！
		/// <summary>
		/// The file version uses the four-part form, while AssemblyVersion and
		/// AssemblyVersionByBraletro hold the two-part text, so all three need changing together.
		/// </summary>
		public const string AssemblyFileVersion = "1.0.2.0";						//每次升级，修改此处即可！
		public const string URL = "http://www.braletro.example";
	}
}
