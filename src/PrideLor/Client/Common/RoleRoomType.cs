/*
 * Room roles 1 to 3 follow None at zero; Max equals 4.
 */
namespace PrideLor.Client.Common
{
	public enum RoleRoomType
	{
		None = 0,
		Dancer = 1,
		Audience = 2,
		Operator = 3,

		Max,
	};
}
