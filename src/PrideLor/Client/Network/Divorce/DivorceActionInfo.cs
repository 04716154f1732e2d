/*
 * Serialises one divorce action record. doEncode writes the type, sender id, sender name and sex,
 * receiver name and sex, the action time as a uint, and the content text. It then writes the gift
 * through RewardItemElem, and doDecode reads everything back in that order. The gift block is
 * always present because m_GiftInfo starts as a new RewardItemElem, even for actions without a
 * gift. The receiver travels only by name and sex, with no id.
 */
namespace PrideLor.Client.Network.Divorce
{
    /// <summary>
    /// One step of a divorce: who did what (DivorceActionType 1..8) to whom and when, with the
    /// words said or the gift sent.
    /// </summary>
    public class DivorceActionInfo
    {
        public int m_ActionType;
        public uint m_SenderID;
        public string m_SenderName = string.Empty;
        public byte m_SenderSex;
        public string m_ReciverName = string.Empty;
        public byte m_ReciverSex;
        public uint m_ActionDate;
        public string m_Content = string.Empty;
        public RewardItemElem m_GiftInfo = new RewardItemElem();

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_ActionType);
            DataOut.PutUInt(m_SenderID);
            DataOut.PutString(m_SenderName);
            DataOut.PutByte(m_SenderSex);
            DataOut.PutString(m_ReciverName);
            DataOut.PutByte(m_ReciverSex);
            DataOut.PutUInt(m_ActionDate);
            DataOut.PutString(m_Content);
            m_GiftInfo.doEncode(DataOut);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_ActionType = DataIn.GetInt();
            m_SenderID = DataIn.GetUInt();
            m_SenderName = DataIn.GetPerfixString();
            m_SenderSex = DataIn.GetByte();
            m_ReciverName = DataIn.GetPerfixString();
            m_ReciverSex = DataIn.GetByte();
            m_ActionDate = DataIn.GetUInt();
            m_Content = DataIn.GetPerfixString();
            m_GiftInfo.doDecode(DataIn);
        }
    }
}
