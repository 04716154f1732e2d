namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum MEDAL_NetMessages
    {
        MSG_MEDAL_EXCHANGE = 9484,
        MSG_MEDAL_GET_CONDITION_REWARD = 9488,
        MSG_S2C_SyncMedalInfoToOthers = 9490,
    }
}
