/// <summary>
/// Whether the settings show the feedback part, which the server's feedback data switches on.
/// </summary>
public class GameSettingData
{
    public static bool m_bShowData = false;

    public static void SetShowData(bool bShow)
    {
        m_bShowData = bShow;
    }
}
