
/*
 * Server notice that the group was dismissed. It carries no fields, so receiving the message id is
 * the whole signal, and CreateMsg returns an empty instance.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:舞团主动被解散，下行信息
	/// </summary>
	public class GameMsg_S2C_DanceGroupRemoved : GameMsgBase
	{

		public GameMsg_S2C_DanceGroupRemoved()
			: base((int)MsgId.MSGID_S2C_DANCE_GROUP_REMOVED)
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
			return new GameMsg_S2C_DanceGroupRemoved();
		}
	}
}
