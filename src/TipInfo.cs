public enum TipMsgType
{
    TipMsgType_None,
    TipMsgType_Info, // 提示消息
    /// <summary>
    /// Only this kind documents using both paramYes and paramNo.
    /// </summary>
    TipMsgType_BuyEnergy, // 购买体力(对话框有两个按钮参数)
}

public class TipInfo
{
    public TipMsgType type;
    public string tips = string.Empty;	//extra info to display
    public object paramYes;
    public object paramNo;
}
