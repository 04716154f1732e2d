using PrideLor.Client.Network.Experience;
using PrideLor.Client.Network.Guide;

/// <summary>
/// The role's trial cards for clothes: what it has used of them and when the count starts again.
/// </summary>
public class ExperienceData
{
    public static ExperienceCardInfo m_ExperienceCardInfo = new ExperienceCardInfo();
    public static uint m_nCountDownTime = 0;

    public static void SerializeExperienceCardInfo(GameMsg_S2C_ExperienceCardInfoRes msg)
    {
        m_ExperienceCardInfo = msg.m_ExperienceCardInfo;
        m_nCountDownTime = msg.m_nCountDownTime;
    }

    public static void UpdateExperienceData(GameMsg_S2C_ExperienceCardInfoNotify msg)
    {
        m_ExperienceCardInfo = msg.m_ExperienceCardInfo;
        m_nCountDownTime = msg.m_nCountDownTime;
    }
}
