/// <summary>
/// Plain data: role id, name, text, chat channel and horn type.
/// </summary>
public class ChatWndParam
{
	public uint m_RoleId;
	public string m_Name;
	public string m_Text;
	public ChatChannel m_Channel;
	public byte m_HornType;
}
