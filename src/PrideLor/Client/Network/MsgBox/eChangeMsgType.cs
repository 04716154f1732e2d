namespace PrideLor.Client.Network.MsgBox
{
    /// <summary>
    /// How an info center entry changed.
    /// </summary>
    public enum eChangeMsgType
    {
        ADD = 1,
        CHANGE = 2,
        DELETE = 3,
    }
}
