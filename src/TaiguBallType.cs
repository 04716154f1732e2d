// 太鼓模式节拍器类型
public enum TaiguBallType
{
    None=0, 
    Red=1, 
    Blue=2, 
    RBMix=3, 
    /// <summary>
    /// Max is 4, one past RBMix, which equals Red plus Blue.
    /// </summary>
    Max,
    Empty = None,
};
