namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum PrideLorMsgID
    {
        MsgID_S2C_EndRoom = 5144,
        MsgID_S2C_SyncRoundMark = 5177,
        MsgID_S2C_SyncEffectState = 5183,
        MsgID_S2C_CreateLanternRoomOver = 8226,
        MsgID_S2C_SyncPetDanceEmotion = 9265,
    }
}
