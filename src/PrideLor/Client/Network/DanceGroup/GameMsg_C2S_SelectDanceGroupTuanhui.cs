/*
 * Client request that selects the badge mode. The single unsigned short m_nType is the whole
 * payload, written by encode and read back by decode.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:团徽模式选择;
	///	参    数:none;
	/// </summary>
	public class GameMsg_C2S_SelectDanceGroupTuanhui : GameMsgBase
	{
		public UInt16 m_nType;

		public GameMsg_C2S_SelectDanceGroupTuanhui()
			: base((int)MsgId.MSGID_DANCE_GROUP_SELECT_TYPE)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nType);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nType = DataIn.GetUShort();
			return true;
		}
		
	}
}
