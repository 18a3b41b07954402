/*
 * Power bits named after their job, as checked against pbMemberGroup.PowerList.
 */
namespace Braletro.Public.Entity
{
	/// <summary>
	/// 会员权限列表
	/// </summary>
	public enum EnumMemberPowerList
	{
		博客频道管理 = 69
	}
}
