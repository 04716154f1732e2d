/*
 * Server reply to a gift claim, carrying the gift index and a result code as two signed 32-bit
 * values in that order. CreateMsg returns a new instance.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetGiftResult : GameMsgBase
    {
        public Int32 m_nIndexID;
        public Int32 m_nResult;
        /// <summary>
        /// C# numbers these members 0 to 4 in declaration order, from EGetGiftResult_Success to
        /// EGetGiftResult_GiftEmpty. Because the enum is private, it cannot be named outside this
        /// class.
        /// </summary>
        private enum EGetGiftResult
        {
            EGetGiftResult_Success,
            EGetGiftResult_Error,
            EGetGiftResult_DoNotHav,
            EGetGiftResult_Expired,
            EGetGiftResult_GiftEmpty,
        }

        public GameMsg_S2C_GetGiftResult() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetGiftResult)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndexID = DataIn.GetInt();
            m_nResult = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nIndexID);
            DataOut.PutInt(m_nResult);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetGiftResult();
        }
    }
}
