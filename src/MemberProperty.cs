/// <summary>
/// A dance group member's special property (DanceGroupMemberInfo.m_nMemProperty): none, or the
/// group's sub-leader, who cannot be handed the leadership.
/// </summary>
public enum MemberProperty
{
	None = 0,
	Sub_Leader = 1,
}
