/*
 * Defines the response states passed to share platform callbacks and the delegate shapes for
 * authorizing, fetching user info and friends, sharing, and fetching credentials. Each delegate
 * takes a ResponseState first and a PlatformType second. Results and errors arrive as Hashtable or
 * ArrayList.
 */
using System.Collections;


namespace cn.sharesdk.unity3d
{
    //响应状态
    public enum ResponseState{
        Begin    = 0 , 
        Success  = 1 , 
        Fail     = 2 , 
        Cancel   = 3 
    }

    //平台操作监听器
    public delegate void AuthResultEvent (ResponseState state, PlatformType type, Hashtable error); //授权操作监听器
    public delegate void GetUserInfoResultEvent (ResponseState state, PlatformType type, Hashtable userInfo, Hashtable error); //获取用户资料操作监听器
    public delegate void GetFriendsResultEvent (ResponseState state, PlatformType type, ArrayList users, Hashtable error); //获取好友列表操作监听器
    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);
    public delegate void GetCredentialResultEvent(ResponseState state, PlatformType type, Hashtable credential, Hashtable error);//授权登录后获取token监听
}
