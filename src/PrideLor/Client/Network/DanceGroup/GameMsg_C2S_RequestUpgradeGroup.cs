
/*
 * Client request to upgrade the group. It has no payload; encode and decode return true without
 * touching the buffer.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:请求升级舞团；
	/// </summary>
	public class GameMsg_C2S_RequestUpgradeGroup : GameMsgBase
	{
		public GameMsg_C2S_RequestUpgradeGroup()
			: base((int)MsgId.MSGID_C2S_REQUEST_UPGRADE)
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
