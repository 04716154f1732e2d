using PrideLor.Client.Network.Activity;

/// <summary>
/// What the festival panel needs beyond the activities: the amusement scene its event takes place in.
/// </summary>
public class ActivityExtraData
{
    public static bool m_HasSerialize = false;
    public static byte m_AmuseSceneID = 0;

    public static void SerializeExtraData(GameMsg_S2C_GetExtraActivityInfoSuc msg)
    {
        m_AmuseSceneID = msg.m_AmuseSceneID;
        m_HasSerialize = true;
    }
}
