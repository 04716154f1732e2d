/// <summary>
/// One chat line as ChatData keeps it: who sent it to whom on which channel, its text and
/// colour, the sender's VIP state, whether it is a voice message, and the horn style.
/// PrefixTxt is the channel and name part put in front of the text.
/// </summary>
public class ChatInfo
{
	public byte Channel;
	public uint SendRoleId;
	public string SendRoleName = string.Empty;
	public uint RecRoleId;
	public string RecRoleName = string.Empty;
	public string Txt = string.Empty;
	public byte TxtColor;
	public byte ClickSex;
	public byte ExtraType;
	public bool m_bIsVIP;
	public ushort m_nVIPLevel;
	public bool m_nIsVoice;
	public byte HornType;
	public string PrefixTxt = string.Empty;

	/// <summary>
	/// The raw text that stands before the VIP name code in ShowTxt (set by ChatData).
	/// </summary>
	private string m_strShowVIPTxt = string.Empty;

	public string ShowTxt
	{
		get { return PrefixTxt + Txt; }
	}

	public void AddShowVIPTxt(string txt)
	{
		m_strShowVIPTxt = txt;
	}

	/// <summary>
	/// True when the text read so far is exactly what stands before the VIP name code, so the
	/// '&' that follows starts that code and not a player's own '&'.
	/// </summary>
	public bool NeedShowVIP(string txtBefore)
	{
		return m_bIsVIP && !string.IsNullOrEmpty(m_strShowVIPTxt) && txtBefore == m_strShowVIPTxt;
	}
}
