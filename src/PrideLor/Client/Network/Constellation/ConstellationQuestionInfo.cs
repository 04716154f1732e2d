/*
 * Holds one constellation question: a question string, then a ushort count and that many answer
 * strings.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Constellation
{
    public class ConstellationQuestionInfo
    {
        public string           question;
        public List<string>     answers = new List<string>();
        public ConstellationQuestionInfo()
        {            
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            question = DataIn.GetPerfixString();
            UInt16 count = DataIn.GetUShort();
            // Answers are appended to the list, which this method does not clear; a count of 3 on
            // a new instance gives three answers.
            for (UInt16 i = 0; i < count; i++)
            {
                answers.Add(DataIn.GetPerfixString());
            }
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(question);
            DataOut.PutUShort((ushort)answers.Count);
            for (int i = 0; i < answers.Count; ++i)
            {
                DataOut.PutString(answers[i]);
            }
        }
    }
}
