
/*
 * Client request for the latest power growth info. Like the other empty requests, it writes and
 * reads no fields, so the message id passed to the base constructor is all that identifies it.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:获取舞力增长信息;
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupActivityStarGetPowerInfo : GameMsgBase
	{
		public GameMsg_C2S_DanceGroupActivityStarGetPowerInfo()
			: base((int)MsgId.MSGID_C2S_DANCEGROUPACTIVITY_STAR_GET_FRESH_POWERINFO)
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
