/// <summary>
/// An invitation into a lantern stage: the zone and stage and the friend who invited.
/// </summary>
public class LanternInviteData
{
	public string m_ZoneName = string.Empty;
	public bool m_IsMainStage = false;
	public byte m_ZoneIndex = 0;
	public byte m_StageIndex = 0;
	public uint m_FriendId = 0;
	public string m_FriendName = string.Empty;
	public bool m_IsVIP = false;
	public ushort m_VIPLevel = 0;
}
