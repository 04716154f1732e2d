/*
 * Holds one puzzle's state and converts it to and from the wire, with the nested RewardItemElem
 * records encoding themselves in place. The piece states travel as a single string with one
 * character per piece and are kept on the client as a List<char>.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Puzzle
{
    /// <summary>
    /// One puzzle: its picture and name, the state of each piece ('0' open), when it was
    /// completed (0 not yet), the popularity item a piece costs (or the universal one), and what
    /// completing it gives.
    /// </summary>
    public class PuzzleInfo
    {
        public int m_PuzzleID;
        public string m_PuzzleName = string.Empty;
        public string m_TextureName = string.Empty;
        public List<char> m_PieceState = new List<char>();
        public uint m_CompleteTime;
        public RewardItemElem m_NormalItem = new RewardItemElem();
        public RewardItemElem m_SpecialItem = new RewardItemElem();
        public List<RewardItemElem> m_Reward = new List<RewardItemElem>();
        public int m_Money;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_PuzzleID);
            DataOut.PutString(m_PuzzleName);
            DataOut.PutString(m_TextureName);
            // The list is joined back into one string, so the states ['0','1','1'] are sent as the
            // string 011.
            DataOut.PutString(new string(m_PieceState.ToArray()));
            DataOut.PutUInt(m_CompleteTime);
            m_NormalItem.doEncode(DataOut);
            m_SpecialItem.doEncode(DataOut);
            DataOut.PutUShort((ushort)m_Reward.Count);
            for (int i = 0; i < m_Reward.Count; i++)
            {
                m_Reward[i].doEncode(DataOut);
            }
            DataOut.PutInt(m_Money);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_PuzzleID = DataIn.GetInt();
            m_PuzzleName = DataIn.GetPerfixString();
            m_TextureName = DataIn.GetPerfixString();
            // Replaces the piece list with a new one rather than refilling it, so a reference to
            // the old list keeps the old states. m_Reward below is instead cleared in place.
            m_PieceState = new List<char>(DataIn.GetPerfixString().ToCharArray());
            m_CompleteTime = DataIn.GetUInt();
            m_NormalItem.doDecode(DataIn);
            m_SpecialItem.doDecode(DataIn);
            m_Reward.Clear();
            // The reward count is a ushort, matching what doEncode writes before the items.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_Reward.Add(item);
            }
            m_Money = DataIn.GetInt();
        }
    }
}
