namespace PrideLor.Client.Network.Client_to_client
{
    /// <summary>
    /// The kinds of what one partner of a divorce says to the other (DivorceActionInfo.m_ActionType),
    /// numbered as PrideLor.Client.Common.DivorceActionType: a chat line 6, a gift 7.
    /// </summary>
    public enum ASK_TYPE
    {
        ASK_DIVORCE_SPEAK = (int)PrideLor.Client.Common.DivorceActionType.DA_Chat,
        ASK_DIVORCE_SEND_GIFT = (int)PrideLor.Client.Common.DivorceActionType.DA_Gift,
    }
}
