/// <summary>
/// An incoming friend application: who sent it and how each side is to be called.
/// </summary>
public class FriendUIAcceptData
{
	public uint m_nRoleId = 0;
	public string m_strRoleName = string.Empty;
	public byte m_CallBy = 0;
	public byte m_CallTo = 0;
	public bool m_bIsVIP = false;
	public ushort m_nVIPLevel = 0;
	public bool m_bInsertMsgBox = false;
	// Accepted or refused in its window.
	public bool m_bAnswered = false;
}
