using PrideLor.Client.Network.MsgBox;

/// <summary>
/// One social entry of the message box: its id and time, icon, text and optional link.
/// </summary>
public class MsgSnsInfo
{
	public uint m_nID;
	public uint m_nTime;
	public string m_StrIcon = string.Empty;
	public string m_strData = string.Empty;
	public bool m_hasLink = false;
	public string m_strLink = string.Empty;

	public static MsgSnsInfo CopyFromInfoCenterTranFull(InfoCenterTranFull info)
	{
		MsgSnsInfo sns = new MsgSnsInfo();
		sns.m_nID = info.m_nID;
		sns.m_nTime = info.m_nTime;
		sns.m_StrIcon = info.m_strIcon;
		sns.m_strData = info.m_strContent;
		sns.m_strLink = info.m_strUrl;
		sns.m_hasLink = !string.IsNullOrEmpty(info.m_strUrl);
		return sns;
	}
}
