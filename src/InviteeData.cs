using PrideLor.Client.Common;
/// <summary>
/// An invitation into a dance room: the room, its mode and who invited.
/// </summary>
public class InviteeData
{
	public uint RoomID;
	public SongMode SongMode;
	public string InviterName = string.Empty;
	public uint RoleId;
	public bool m_bIsVIP = false;
	public ushort m_nVIPLevel = 0;
}
