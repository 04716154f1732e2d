/// <summary>
/// What the game knows of the line (game server) the player is on: whether it is the line kept for
/// auditions of live rooms (CGameServerInfo.m_bIsAuditionLine of the current line), which the
/// login answer tells as the role's EnableAudition (sent anew after each switch of line). Joining
/// an audition elsewhere sends the player to switch line first.
/// </summary>
public class SwitchLineData
{
	public static bool m_IsEnableAudition
	{
		get { return NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null && NewPlayer.MainPlayer.RoleAttr.EnableAudition; }
	}
}
