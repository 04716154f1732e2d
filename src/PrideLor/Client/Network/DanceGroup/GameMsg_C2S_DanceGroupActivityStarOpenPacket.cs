/*
 * Client request to open the star gift pack for one star level. The level is the only payload,
 * sent and read as an unsigned short, and it stays 1 unless the caller sets it.
 */
using UnityEngine;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:打开星球礼包；
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupActivityStarOpenPacket : GameMsgBase
	{
		public ushort m_nStarLevel = 1; // 星的等级，如果不能打开这里会返回错误
		public GameMsg_C2S_DanceGroupActivityStarOpenPacket()
			: base((int)MsgId.MSGID_C2S_STAR_PACKET_OPEN)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nStarLevel);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nStarLevel = DataIn.GetUShort();
			return true;
		}
		
	}
}
