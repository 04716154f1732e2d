namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum NetProtocalCode
    {
        C2CGameMsg_S2C_RoomEnd = 5144,
        C2CGameMsg_S2C_SyncRoundMark = 5177,
        C2CGameMsg_S2C_SyncEffectState = 5183,
        CTtGameMsg_S2C_LanthernEnd = 8226,
        CTtGameMsg_S2C_SyncPetDanceEmotion = 9265,
    }
}
