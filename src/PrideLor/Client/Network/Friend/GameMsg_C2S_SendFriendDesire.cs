/*
 * Client request sending goods to a friend. The body is the role ID, a byte choosing direct use or
 * the wish list, a UShort count with one PeddleGood encoding per entry, then a text string. Goods
 * live in m_aGoodMap keyed by m_nType; AddGood fills the map and doDecode rebuilds it.
 */
using System;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_C2S_SendFriendDesire : GameMsgBase
    {
        public UInt32 m_nFriendRoleID;
        public Byte m_nFirstUseChange; //直接使用1，或者添加心愿单0
        public XQHashtable m_aGoodMap = new XQHashtable();
        public string m_strInfo;

        public GameMsg_C2S_SendFriendDesire()
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_SEND_FRIEND_DESIRE)
        {
            m_nFriendRoleID = 0;
            m_nFirstUseChange = 0;
            m_strInfo = string.Empty;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                DataOut.PutUInt(m_nFriendRoleID);
                DataOut.PutByte(m_nFirstUseChange);

                // The count is cast to UInt16, so the map must hold at most 65535 goods for the
                // count to match the entries written.
                DataOut.PutUShort((UInt16)m_aGoodMap.Count);
                if (m_aGoodMap.Count > 0)
                {
                    foreach (UInt32 id in m_aGoodMap.Keys)
                    {
                        PeddleGood aGood = (PeddleGood)m_aGoodMap[id];
                        if (aGood != null)
                        {
                            aGood.doEncode(DataOut);
                        }
                        else
                        {
                            // A null entry ends encoding with false, after part of the body is
                            // already in DataOut.
                            return false;
                        }
                    }
                }

                DataOut.PutString(m_strInfo);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts only a non-null good whose type is above 0 and not yet a key, and returns false
        /// otherwise, so each type appears at most once.
        /// </summary>
        public bool AddGood(PeddleGood aGood)
        {
            if (aGood != null && aGood.m_nType > 0 && (!m_aGoodMap.Contains(aGood.m_nType)))
            {
                m_aGoodMap.Add(aGood.m_nType, aGood);
                return true;
            }

            return false;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nFriendRoleID = DataIn.GetUInt();
            m_nFirstUseChange = DataIn.GetByte();
            m_aGoodMap = new XQHashtable();
            ushort n = DataIn.GetUShort();
            for (int i = 0; i < n; i++)
            {
                PeddleGood aGood = new PeddleGood();
                aGood.doDecode(DataIn);
                // Indexing instead of Add lets a repeated type replace the earlier good. With n=3
                // and types 5, 5, 7, the map ends with two entries: the second type-5 good and the
                // type-7 one.
                m_aGoodMap[aGood.m_nType] = aGood;
            }
            m_strInfo = DataIn.GetPerfixString();
            return true;
        }
    }
}
