
/*
 * Server notice of a new group profile text. It reads the string with GetPerfixString and writes
 * it with PutString; the field is empty until decoded.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:修改简介
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupProfile : GameMsgBase
	{

		public string m_NewProfile = string.Empty;

		public GameMsg_S2C_UpdateDanceGroupProfile()
			: base((int)MsgId.MSGID_S2C_NOTIFY_PROFILE)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_NewProfile = DataIn.GetPerfixString();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(m_NewProfile);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateDanceGroupProfile();
		}
		
	}
}
