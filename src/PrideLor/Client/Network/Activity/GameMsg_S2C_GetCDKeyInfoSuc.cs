/*
 * Server reply with the CD-key activity. Its body is one CDKeyActivityInfo, which reads its title
 * and content only when the base activity type matches.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetCDKeyInfoSuc : GameMsgBase
    {
        public CDKeyActivityInfo m_CDKey = new CDKeyActivityInfo();

        public GameMsg_S2C_GetCDKeyInfoSuc() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetCDKeyActivitieInfoSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_CDKey.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_CDKey.doEncode(DataOut);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCDKeyInfoSuc();
        }
    }
}
