/*
 * Client request to renew the studio; the message id alone carries the meaning, so neither
 * direction reads or writes any data.
 */
using UnityEngine;
using PrideLor.Client.Common;
//玩家主动 续费
namespace PrideLor.Client.Network.Studio
{
	//renew
	public class GameMsg_C2S_StudioRenew : GameMsgBase
	{
		
		//-- constructor
		public GameMsg_C2S_StudioRenew():base((ushort)GameMsgI.C2S_StudioRenew)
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
