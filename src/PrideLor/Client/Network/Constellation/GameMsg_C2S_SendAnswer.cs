/*
 * Sends the player's constellation answers as a ushort count followed by that many ushort answer
 * values.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_C2S_SendAnswer : GameMsgBase
    {
        /// <summary>
        /// Starts at 3 to match the default three-slot array, but doEncode recomputes it from
        /// answers before writing.
        /// </summary>
        public UInt16 count = 3;
        public UInt16[] answers = new UInt16[3];

        public GameMsg_C2S_SendAnswer()
            : base((Int32)Protocol.GAMEMSG_C2S_SENDANSWER)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count written is the number of answers that follow.
            count = (UInt16)(answers == null ? 0 : answers.Length);
            DataOut.PutUShort(count);
            for (int i = 0; i < count; i++)
            {
                DataOut.PutUShort(answers[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            count = DataIn.GetUShort();
            // The array is sized from the received count, so a count of 0 yields an empty array
            // and no further reads.
            answers = new UInt16[count];
            for (int i = 0; i < count; i++)
            {
                answers[i] = DataIn.GetUShort();
            }
            return true;
        }
    }
}
