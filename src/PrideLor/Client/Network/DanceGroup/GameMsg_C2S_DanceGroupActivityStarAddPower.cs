/*
 * Holds the client request that adds power in the group star activity. Its only payload is one
 * unsigned short type, which encode writes and decode reads back in the same single-field layout.
 */
using UnityEngine;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:添加舞力;
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupActivityStarAddPower : GameMsgBase
	{
		public ushort m_nType = 1;// TYPE_ADD_POWER_1 = 1, TYPE_ADD_POWER_2  = 2
		public GameMsg_C2S_DanceGroupActivityStarAddPower()
			: base((int)MsgId.MSGID_C2S_DANCEGROUPACTIVITY_ADD_POWER)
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
