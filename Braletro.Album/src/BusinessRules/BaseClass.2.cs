namespace Braletro.Album.BusinessRules
{
	public class BaseClass : Braletro.Common.BusinessRules.BaseClass
	{
	}
}
