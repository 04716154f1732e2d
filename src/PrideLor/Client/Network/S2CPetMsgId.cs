namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum S2CPetMsgId
    {
        SyncPetDanceEmotion = 9265,
    }
}
