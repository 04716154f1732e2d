/*
 * Server reply listing draw records: a ushort count, then each LuckDrawRecordInfo as role name,
 * 32-bit VIP level and an optional prize. Decode and encode both loop over the count and hand each
 * entry to its own DoDecode or DoEncode.
 */
using System.Collections.Generic;


namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_S2C_RequestRecordListRes : GameMsgBase
    {
        public GameMsg_S2C_RequestRecordListRes()
            : base((ushort)NetMsgType.ERequestRecordListRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Entries are appended to m_RecordList, which starts empty on an instance made by
            // CreateMsg.
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                LuckDrawRecordInfo item = new LuckDrawRecordInfo();
                item.DoDecode(DataIn);
                m_RecordList.Add(item);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_RecordList.Count);
            for (int i = 0; i < m_RecordList.Count; ++i)
            {
                m_RecordList[i].DoEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestRecordListRes();
        }

        public List<LuckDrawRecordInfo> m_RecordList = new List<LuckDrawRecordInfo>();
    }
}
