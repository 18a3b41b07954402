/*
 * Gives the plugin's business-rule layer its own base type, adding nothing to the shared base.
 */
namespace Braletro.Blog.Plugins.RenteVex.BusinessRules
{
	public class BaseClass : Braletro.Common.BusinessRules.BaseClass
	{
	}
}
