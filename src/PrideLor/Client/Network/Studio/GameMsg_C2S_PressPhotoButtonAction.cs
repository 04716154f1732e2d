/*
 * Client request for the group-photo action; it has no fields, so encoding is left to
 * GameMsgBase.doEncode and decoding reads nothing and returns true.
 */
using UnityEngine;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Studio
{
    //玩家请求合影动作
    public class GameMsg_C2S_PressPhotoButtonAction : GameMsgBase
    {

        //-- constructor
        public GameMsg_C2S_PressPhotoButtonAction()
            : base((ushort)GameMsgI.C2S_PressPhotoButtonAction)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return base.doEncode(DataOut);
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

    }
}
