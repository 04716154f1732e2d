/// <summary>
/// Settings for opening the Lantern zone window after a stage or story.
/// </summary>
public class LanternZoneWndParam
{
    public byte m_EnterZoneType = 0;
    public byte m_StarCount = 0;
    public byte m_CurStage = 0;
    public byte m_NextStage = 0;

    public bool m_AutoStart = false;
    public bool m_OpenDust = false;
}
