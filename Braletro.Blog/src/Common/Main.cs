/*
 * Declares Main, an empty class whose constructor does nothing.
 */
namespace Braletro.Blog.Common
{
	public class Main
	{
		public Main()
		{
		}
	}
} 
