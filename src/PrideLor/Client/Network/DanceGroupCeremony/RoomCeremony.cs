/*
 * Holds two enums for ceremony rooms: the ways a member leaves a room, and the error codes a
 * ceremony operation can report. CeremonyQuitType pins only ActiveQuit to 0. Its other members,
 * and every member of the error enum, take the next integer in declaration order.
 */
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.DanceGroupCeremony
{
    public enum CeremonyQuitType
    {
         /// <summary>
         /// Because ActiveQuit is fixed at 0, KickOutRoom is 1 and KickOutDanceGroup is 4.
         /// </summary>
         ActiveQuit = 0,  //主动离开
         KickOutRoom,       //被踢出房间
         DestroyRoom,       //房间销毁
        QuitDanceGroup,   //退出舞团
        KickOutDanceGroup,  //被踢出舞团
    }
    public enum CeremonyErrorTypr
    {
        /// <summary>
        /// OK is 0, and each later code is one more than the one above it, up to GroupDismissed at
        /// 19.
        /// </summary>
        ECeremonyErrType_OK , 
        ECeremonyErrType_RightNotEnough,   //权限不足
        ECeremonyErrType_ResNotEnough,     //资源不足
        ECeremonyErrType_NotMember,        //不在该舞团中
        ECeremonyErrType_OnApply,          //正在申请
        ECeremonyErrType_Running,
        ECeremonyErrType_Internal,         //内部错误
        ECeremonyErrType_NotOpen,          //庄园未开启
        ECeremonyErrType_StateErr,         //状态错误
        ECeremonyErrType_NotMengxin,       //目标没在庄园内
        ECeremonyErrType_SequenceRedumplicate,  //该类型已经有环节
        ECeremonyErrType_SequenceError,         //环节异常
        ECeremonyErrType_NotNewMan,             //不是联姻中的男女双方
        ECeremonyErrType_NoNewMan,             //没有联姻中的男女双方
        ECeremonyErrType_NotInRoom,            //不在该房间中
        ECeremonyErrType_SequenceErr,          //环节错误或者过时
        ECeremonyErrType_InOtherRoom,          //已在其他房间申请庄园
        ECeremonyErrType_NoApplicant,          //没有申请者
        EceremonyErrType_CreatorIsKicked,   //房间主被踢出舞团
        ECeremonyErrType_GroupDismissed,      //房间被解散
    }
}
