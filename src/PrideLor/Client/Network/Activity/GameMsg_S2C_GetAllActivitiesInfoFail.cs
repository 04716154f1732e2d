/*
 * Server reply when fetching all activity information fails. Its body is the single error string
 * m_strError, which starts empty and is replaced by doDecode. CreateMsg hides the base factory and
 * returns a new instance.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetAllActivitiesInfoFail : GameMsgBase
    {
        public String m_strError = String.Empty;

        public GameMsg_S2C_GetAllActivitiesInfoFail() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetAllActivitiesInfoFail)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetAllActivitiesInfoFail();
        }
    }
}
