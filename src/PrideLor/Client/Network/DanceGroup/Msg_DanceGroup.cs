/*
 * Holds two enums of dance group outcomes, one for accepting an invitation to join and one for
 * sending such an invitation. Neither sets explicit values, so each member's number is its
 * position in the list, starting at 0.
 */
namespace PrideLor.Client.Network.DanceGroup
{
    /// <summary>
    /// 接受舞团邀请结果
    /// </summary>
    public enum EAcceptDanceGroupMemberResult
    {
        /// <summary>
        /// Success is 0 and the three other outcomes follow as 1 to 3, so inserting a member here
        /// shifts the number of every member below it.
        /// </summary>
        EAcceptDanceGroupMemberResult_Success,              //成功加入舞团
        EAcceptDanceGroupMemberResult_GroupNotExist,        //舞团已经解散
        EAcceptDanceGroupMemberResult_MaxCount,             //团员上限，无法加入
        EAcceptDanceGroupMemberResult_HasGroup,             //自己已经加入舞团，不能再加入舞团
    }

    /// <summary>
    /// 邀请加入舞团结果
    /// </summary>
    public enum EInviteDanceGroupMemberResult
    {
        /// <summary>
        /// Success is 0 and InBlackList is 7, with the eight members counting up in the order
        /// written.
        /// </summary>
        EInviteDanceGroupMemberResult_Success,          //操作成功
        EInviteDanceGroupMemberResult_Initializing,     //服务器初始化中
        EInviteDanceGroupMemberResult_NoInGroup,        //本人没有加入舞团，无法操作
        EInviteDanceGroupMemberResult_NoAuthority,      //本人要求的权限
        EInviteDanceGroupMemberResult_MaxCount,         //舞团成员已达上限
        EInviteDanceGroupMemberResult_NotInSameLine,    //不在同线，不能邀请
        EInviteDanceGroupMemberResult_InviteeHasGroup,  //被邀请人已经加入舞团
        EInviteDanceGroupMemberResult_InBlackList,      //被邀请人阻止了陌生人
    }
}
