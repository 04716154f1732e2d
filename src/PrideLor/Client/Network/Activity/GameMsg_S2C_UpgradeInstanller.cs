/*
 * Bodiless server message identified only by its type. Decode and encode touch no fields and
 * return true, and CreateMsg hides the base factory to return a new instance.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_UpgradeInstanller : GameMsgBase
    {
        public GameMsg_S2C_UpgradeInstanller() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpgradeInstanller)
        {
        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpgradeInstanller();
        }
    }
}
