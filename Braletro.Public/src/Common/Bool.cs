/*
 * Three-state flag for query filters: NotDefined (-1) leaves the filter off.
 */
namespace Braletro.Public.Common
{
	/// <summary>
	/// 三态布尔值
	/// </summary>
	public enum Bool
	{
		NotDefined = -1
	}
}
