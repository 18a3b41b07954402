using System.Reflection;
using System.Runtime.InteropServices;
using Braletro.Public;

[assembly: AssemblyTitle(AssemblyInfo.Title)]
[assembly: AssemblyDescription(AssemblyInfo.Description)]
[assembly: AssemblyCompany(AssemblyInfo.Company)]
[assembly: AssemblyProduct(AssemblyInfo.Product)]
[assembly: AssemblyCopyright(AssemblyInfo.Copyright)]
[assembly: AssemblyTrademark(AssemblyInfo.Trademark)]
[assembly: AssemblyCulture(AssemblyInfo.Culture)]		
[assembly: ComVisible(AssemblyInfo.ComVisible)]
[assembly: Guid(AssemblyInfo.Guid)]
[assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyFileVersion(AssemblyInfo.AssemblyFileVersion)]

namespace Braletro.Public
{
	public class AssemblyInfo
	{
		public const string Title = "Braletro.Public 1.02 Build070308";
		public const string Description = "";
		public const string Company = "示例软件公司";
		public const string Copyright = "版权所有 (C) Braletro 2006";
		public const string Product = "Braletro.Public";
		public const string Trademark = "";
		public const string Culture = "";				
		public const bool ComVisible = false;	
		public const string Guid = "84d8bf95-7a4c-499f-8d7e-5a959fffbeb1";
		public const string AssemblyVersion = "1.02";
		public const string AssemblyVersionByBraletro = "1.02";
		public const string AssemblyFileVersion = "1.0.2.0";
		public const string URL = "http://www.vendor.example";
	}
}
