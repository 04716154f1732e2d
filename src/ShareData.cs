using PrideLor.Client.Common;
using PrideLor.Client.Network.Share;

/// <summary>
/// Per share place, whether a share there still earns its first-share reward (the server tells);
/// and the extra text of the share being made (the mall puts the shown clothes there).
/// </summary>
public class ShareData
{
    private static bool[] s_ShareState = new bool[(int)ShareUIFlag.Max];

    public static string ExData = string.Empty;

    public static bool GetShareState(ShareUIFlag flag)
    {
        int index = (int)flag;
        return index >= 0 && index < s_ShareState.Length && s_ShareState[index];
    }

    public static void UpdateShareState(GameMsg_S2C_CanSocialShareFirst msg)
    {
        if (msg.m_nUIFlag < s_ShareState.Length)
        {
            s_ShareState[msg.m_nUIFlag] = msg.m_bCanDoFirstShare;
        }
    }
}
