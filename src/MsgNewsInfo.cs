using PrideLor.Client.Network.MsgBox;

/// <summary>
/// One news entry of the message box: its id and time, icon, title, text and optional link.
/// </summary>
public class MsgNewsInfo
{
	public uint m_nID;
	public uint m_nTime;
	public string m_StrIcon = string.Empty;
	public string m_strTitle = string.Empty;
	public string m_strData = string.Empty;
	public bool m_hasLink = false;
	public string m_strLink = string.Empty;

	public static MsgNewsInfo CopyFromInfoCenterTranFull(InfoCenterTranFull info)
	{
		MsgNewsInfo news = new MsgNewsInfo();
		news.m_nID = info.m_nID;
		news.m_nTime = info.m_nTime;
		news.m_StrIcon = info.m_strIcon;
		news.m_strTitle = info.m_strTitle;
		news.m_strData = info.m_strContent;
		news.m_strLink = info.m_strUrl;
		news.m_hasLink = !string.IsNullOrEmpty(info.m_strUrl);
		return news;
	}
}
