/// <summary>
/// Who is logged in through which platform and on which server, as the login screens fill it in
/// and the platform calls read it back.
/// </summary>
public class ThirdData
{
    public enum TencentPlatform
    {
        None = 0,
        QQ,
        WeChat,
    }

    public static string m_AccountId = string.Empty;
    public static string m_AccountName = string.Empty;
    public static string m_Pid = string.Empty;
    public static string m_Puid = string.Empty;
    public static string m_ServerId = string.Empty;
    public static string m_ServerName = string.Empty;
    public static int m_LastServerId = 0;
    public static TencentPlatform m_SelectedTencentPlatform = TencentPlatform.None;
}
