
/*
 * Server notice that the player was kicked out of the group. It has no payload, so both codec
 * methods return true at once and CreateMsg returns an empty instance.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:被踢出舞团；
	/// </summary>
	public class GameMsg_S2C_KickedOutDanceGroup : GameMsgBase
	{
		public GameMsg_S2C_KickedOutDanceGroup()
			: base((int)MsgId.MSGID_S2C_KICKED_OUT_GROUP)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_KickedOutDanceGroup();
		}
	}
}
