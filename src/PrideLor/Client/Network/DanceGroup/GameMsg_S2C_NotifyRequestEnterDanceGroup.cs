
/*
 * Server notice of a new join request. The payload is one ApplyMemberInfo, whose own doDecode and
 * doEncode define the layout. CreateMsg returns a fresh instance with an empty applicant object
 * ready to fill.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:请求加入舞团时，通知长老和团长；
	/// </summary>
	public class GameMsg_S2C_NotifyRequestEnterDanceGroup : GameMsgBase
	{
		public ApplyMemberInfo m_ApplyInfo = new ApplyMemberInfo();


		public GameMsg_S2C_NotifyRequestEnterDanceGroup()
			: base((int)MsgId.MSGID_S2C_NOTIFY_REQUEST_ENTER_GROUP)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_ApplyInfo.doDecode(DataIn);
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_ApplyInfo.doEncode(DataOut);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyRequestEnterDanceGroup();
		}
	}
}
