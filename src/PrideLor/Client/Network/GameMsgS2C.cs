namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum GameMsgS2C
    {
        MSG_C2S_ROOMEND = 5144,
        MSG_NOTIFY_ALLPLAYERREPORTROUNDMARK = 5177,
        MSG_NOTIFY_ALLPLAYEREFFECTSTATE = 5183,
        MSG_S2C_LANTERNGAMERESULT = 8226,
        MSG_SERVER_NOTIFY_PET_DANCE_EMOTION_CHANGE = 9265,
    }
}
