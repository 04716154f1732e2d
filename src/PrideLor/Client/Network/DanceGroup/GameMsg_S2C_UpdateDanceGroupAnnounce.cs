
/*
 * Server broadcast of a new group declaration. The text is read with GetPerfixString and written
 * with PutString, and it starts as an empty string until decoded.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:修改宣言广播；
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupAnnounce : GameMsgBase
	{
		public string m_NewAnnounce = string.Empty;

		public GameMsg_S2C_UpdateDanceGroupAnnounce()
			: base((int)MsgId.MSGID_S2C_NOTIFY_ANNOUNCEMENT)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_NewAnnounce = DataIn.GetPerfixString();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(m_NewAnnounce);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateDanceGroupAnnounce();
		}
		
	}
}
