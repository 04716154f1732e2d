/*
 * Client request that donates three resource amounts toward a group upgrade. Each amount is an
 * unsigned 32-bit count, and the wire order is A, B, C in both directions.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:升级舞团时捐助三种资源；
	/// </summary>
	public class GameMsg_C2S_RequestContribute : GameMsgBase
	{
		public UInt32 m_nResACount;
		public UInt32 m_nResBCount;
		public UInt32 m_nResCCount;

		public GameMsg_C2S_RequestContribute()
			: base((int)MsgId.MSGID_C2S_REQUEST_CONTRIBUTE)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// Decode reads the three values by position, so swapping any two writes here would
			// silently swap the amounts the server receives.
			DataOut.PutUInt(m_nResACount);
			DataOut.PutUInt(m_nResBCount);
			DataOut.PutUInt(m_nResCCount);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nResACount = DataIn.GetUInt();
			m_nResBCount = DataIn.GetUInt();
			m_nResCCount = DataIn.GetUInt();
			return true;
		}
		
	}
}
