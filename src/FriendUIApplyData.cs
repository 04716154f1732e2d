/// <summary>
/// The role a friend application goes to (UI_Friend_Apply's ExData).
/// </summary>
public class FriendUIApplyData
{
	public uint m_nRoleId = 0;
	public string m_strRoleName = string.Empty;
	public byte m_bSex = 0;
	public bool m_bIsVIP = false;
	public ushort m_nVIPLevel = 0;
	public bool m_bInsertMsgBox = false;
}
