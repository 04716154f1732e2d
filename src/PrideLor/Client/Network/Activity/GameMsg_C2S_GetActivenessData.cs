/*
 * Client request for the activeness data, identified only by its message type. It carries no body,
 * so doEncode and doDecode touch nothing in the buffer and return true.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 获取活跃度
    /// </summary>
    public class GameMsg_C2S_GetActivenessData : GameMsgBase
    {
        public GameMsg_C2S_GetActivenessData()
            : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetActivenessData)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="dataOut"></param>
        /// <returns></returns>
        public override bool doEncode(NetWriteBuffer dataOut)
        {
            // 不需要任何参数
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
}
