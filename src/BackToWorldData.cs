/// <summary>
/// Handed on the way back to the world: a tip to show there, the window a guide was opened
/// from, and the role who kicked the player out (if any).
/// </summary>
public class BackToWorldData
{
	public string m_strTips = string.Empty;
	public GuideSwitchInfo m_SecondFlagToWorld = null;
	public uint m_nRoleID = 0;
	public string m_strRoleName = string.Empty;
	public bool m_bIsVIP = false;
	public ushort m_nVIPLevel = 0;
}
