namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum GameMsg_S2C
    {
        MsgID_Mall_MallBuyResult = 4877,
        MsgID_Mall_SendResult = 4878,
        MsgID_Mall_AskForResult = 4879,
        MsgID_Mall_AllMallGoodsInfo = 4889,
        MsgID_Mall_HotUpdate = 4889,
    }
}
