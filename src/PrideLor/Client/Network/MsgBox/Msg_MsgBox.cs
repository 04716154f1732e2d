
/*
 * Holds info-center result codes and the kinds of message notice; MAX is 2, one past Sns at 1.
 */
namespace PrideLor.Client.Network.MsgBox
{
    public enum EInfoCenterErr
    {
        EInfoCenter_OK = 0,                        // 成功
        EInfoCenter_MissID,                        // ID缺失
    }

    public enum MsgInfoType
    {
        News,               //消息通知
        Sns,                //好友互动通知
        
        MAX,                
    }
}
