/*
 * Client request for the current player's studio information; it has no payload, so encode and
 * decode touch no data and return success.
 */
using UnityEngine;
using PrideLor.Client.Common;
//获取当前玩家演播室信息 
namespace PrideLor.Client.Network.Studio
{
	//get studio info
	public class GameMsg_C2S_GetMyStudioInfo : GameMsgBase
	{
		
		//-- constructor
		public GameMsg_C2S_GetMyStudioInfo():base((ushort)GameMsgI.C2S_GetMyStudioInfo)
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
