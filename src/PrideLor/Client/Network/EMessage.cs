namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum EMessage
    {
        PT_MP_COMMON_SET_ROOM_INFO = 7682,
        PT_MP_FC_RESP_SEARCH_OTHERS_ROOM = 7685,
        PT_IC_RETURN_CREATE_LIVE_ROOM_FAIL = 7688,
        PT_MP_FC_RESP_HJOIN_ROOM_FAIL = 7690,
        PT_MP_ACK_JOIN_AUDITION_FAIL = 7722,
    }
}
