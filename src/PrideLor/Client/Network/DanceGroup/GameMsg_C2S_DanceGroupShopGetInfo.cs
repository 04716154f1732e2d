
/*
 * Client request for the group shop's info. The payload is empty, so both codec methods return
 * true without writing or reading anything.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:获取商店信息;
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupShopGetInfo : GameMsgBase
	{
		public GameMsg_C2S_DanceGroupShopGetInfo()
			: base((int)MsgId.MSGID_C2S_DANCEGROUPACTIVITY_SHOP_INFO)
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
