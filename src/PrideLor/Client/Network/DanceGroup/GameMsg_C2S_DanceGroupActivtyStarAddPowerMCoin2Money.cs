/*
 * Client request for the activity's resource conversion. Encode and decode move no data and return
 * true, so the request is identified only by its message id.
 */
using UnityEngine;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:资源转换;
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupActivtyStarAddPowerMCoin2Money : GameMsgBase
	{
		public GameMsg_C2S_DanceGroupActivtyStarAddPowerMCoin2Money()
			: base((int)MsgId.MSGID_C2S_DANCEGROUPACTIVITY_M_COIN_TO_MONEY)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
		
	}
}
