public class TipInfo
{
    public TipMsgType type;
    public string tips = string.Empty;	//extra info to display
    public object paramYes;
    public object paramNo;
}
