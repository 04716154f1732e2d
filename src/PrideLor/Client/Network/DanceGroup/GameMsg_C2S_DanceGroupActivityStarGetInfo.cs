
/*
 * Client request for the group activity star info. It carries no payload, so encode and decode
 * touch no fields and return true; the message id alone tells the server what is wanted.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:获取舞团活动星球信息;
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupActivityStarGetInfo : GameMsgBase
	{
		public GameMsg_C2S_DanceGroupActivityStarGetInfo()
			: base((int)MsgId.MSGID_C2S_DANCEGROUPACTIVITY_STAR_GET_INFO)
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
