/*
 * Power bits of the site's jobs, as the pages check them against pbMemberGroup.PowerList
 * (see Common/Config/PowerList.config).
 */
namespace Braletro.Public.MemberGroup
{
	/// <summary>
	/// 会员组权限位
	/// </summary>
	public enum Power
	{
		Blog_Post_Manage = 19,
		Blog_Skin_Manage = 62,
		Public_Link_Manage = 74,
		Public_Link_Del = 75,
		Public_Member = 80
	}
}
