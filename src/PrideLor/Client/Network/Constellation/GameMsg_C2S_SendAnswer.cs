using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_C2S_SendAnswer : GameMsgBase
    {
        public UInt16 count = 3;
        public UInt16[] answers = new UInt16[3];

        public GameMsg_C2S_SendAnswer()
            : base((Int32)Protocol.GAMEMSG_C2S_SENDANSWER)
        {
        }

        /// <summary>
        /// count is sent as the prefix but the loop writes answers.Length entries, so both must
        /// stay equal (three by default).
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(count);
            for (int i = 0; i < answers.Length; i++)
            {
                DataOut.PutUShort(answers[i]);
            }
            return true;
        }
    }
}
