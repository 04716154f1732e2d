
/*
 * Lists the outcomes of a friend recommendation request, numbered from Success at 0 to NotReset at
 * 3.
 */
namespace PrideLor.Client.Network.Friend
{
    public enum RecommendFriendsError
    {
        RecommendFriendsError_Success, //还是成功还是发送QE_OPERATE_OK LOVE-22025
        RecommendFriendsError_InCD, //CD中
        RecommendFriendsError_InvalidType, //无效的type类型
        RecommendFriendsError_NotReset, //还没重置
    }
}
