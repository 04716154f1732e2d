/*
 * Server page of the group list. It carries the begin index, a count, the total and then the list
 * of DanceGroupInfo entries prefixed by their own unsigned short size.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 发送舞团列表, 下行信息；
	/// </summary>
	public class GameMsg_S2C_SendDanceGroupInfoList : GameMsgBase
	{
		public UInt32 m_nBeginIndex;
		public UInt16 m_nCount;
		public UInt32 m_nTotal;
		public List<DanceGroupInfo> m_GroupInfoList = new List<DanceGroupInfo>();

		public GameMsg_S2C_SendDanceGroupInfoList()
			: base((int)MsgId.MSGID_S2C_SEND_GROUP_INFO_LIST)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nBeginIndex = DataIn.GetUInt();
			m_nCount = DataIn.GetUShort();
			m_nTotal = DataIn.GetUInt();
			// m_nCount is a separate header field; the number of entries actually read comes from
			// this size, so the two values need not agree.
			UInt16 nSize = DataIn.GetUShort();
			for (UInt32 i = 0; i < nSize; i++)
			{
				DanceGroupInfo info = new DanceGroupInfo();
				info.doDecode(DataIn);
				m_GroupInfoList.Add(info);
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SendDanceGroupInfoList();
		}

	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        DataOut.PutUInt(m_nBeginIndex);
	        DataOut.PutUShort(m_nCount);
	        DataOut.PutUInt(m_nTotal);
	        // A null list is sent as size 0, and null entries are encoded as default objects so
	        // the size still matches. The list must hold at most 65535 entries.
	        int n = m_GroupInfoList == null ? 0 : m_GroupInfoList.Count;
	        DataOut.PutUShort((UInt16)n);
	        for (int i = 0; i < n; i++)
	        {
	            (m_GroupInfoList[i] ?? new DanceGroupInfo()).doEncode(DataOut);
	        }
	        return true;
	    }
	}
}
