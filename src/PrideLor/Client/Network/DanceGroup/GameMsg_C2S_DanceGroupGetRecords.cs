
/*
 * Client request for the group's performance records. It sends no fields; the request is
 * recognised only by the message id given to the base constructor.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:获取演出记录;
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupGetRecords : GameMsgBase
	{

		public GameMsg_C2S_DanceGroupGetRecords()
			: base((int)MsgId.MSGID_C2S_DANCEGROUPACTIVITY_GET_RECORDS)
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
