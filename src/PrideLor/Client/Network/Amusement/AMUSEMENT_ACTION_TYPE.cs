namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// The action types of GameMsg_C2S_DoAmusementAction.m_ActionType as its encoder names them: the values of
    /// PrideLor.Client.Common.AmusementActionType (an item is a device; a battle invitation asks a partner onto it).
    /// </summary>
    public enum AMUSEMENT_ACTION_TYPE : byte
    {
        AMUSEMENT_ACTION_USE_ITEM = (byte)PrideLor.Client.Common.AmusementActionType.UseDevice,
        AMUSEMENT_ACTION_STOP_ITEM = (byte)PrideLor.Client.Common.AmusementActionType.LeaveDevice,
        AMUSEMENT_ACTION_INVITE_BATTLE = (byte)PrideLor.Client.Common.AmusementActionType.InviteDevice,
        AMUSEMENT_ACTION_INVITE_RESPONSE = (byte)PrideLor.Client.Common.AmusementActionType.ResponseDevice,
        AMUSEMENT_ACTION_POSE = (byte)PrideLor.Client.Common.AmusementActionType.Pose,
        AMUSEMENT_ACTION_STOP_POSE = (byte)PrideLor.Client.Common.AmusementActionType.StopPose,
        AMUSEMENT_ACTION_GET_TIMEEGG_GIFTLIST = (byte)PrideLor.Client.Common.AmusementActionType.GetTimeEggGiftList,
        AMUSEMENT_ACTION_COMMIT_TIMEEGG_INFO = (byte)PrideLor.Client.Common.AmusementActionType.CommitTimeEggInfo,
        AMUSEMENT_ACTION_CREATE_TIMEEGG = (byte)PrideLor.Client.Common.AmusementActionType.CreateTimeEgg,
        AMUSEMENT_ACTION_OPEN_TIMEEGG = (byte)PrideLor.Client.Common.AmusementActionType.OpenTimeEgg,
    }
}
