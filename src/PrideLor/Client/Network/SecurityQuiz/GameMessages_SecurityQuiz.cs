/*
 * Defines the quiz messages: a client request carrying a list of id and text pairs, plus server
 * success and failure replies. Lists go out as a ushort count then the entries; the success reply
 * puts its reward items before a trailing int, and the failure reply holds a single string.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.SecurityQuiz
{
    // 密保问答
    public class GameMsg_C2S_SetSecurityQuiz : GameMsgBase
    {
        public List<PrideLor.Client.Common.SecurityQuizInfo> mSecurityQuizInfo = new List<PrideLor.Client.Common.SecurityQuizInfo>();
        
        public GameMsg_C2S_SetSecurityQuiz():base(1400)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The loop runs to the cast count, so the entries written always agree with the
            // prefix: with 65537 entries both the prefix and the loop use 1.
            ushort nQuestionNum = (ushort)mSecurityQuizInfo.Count;
            DataOut.PutUShort(nQuestionNum);
            for (int i = 0; i < nQuestionNum; ++i)
            {
                // Each entry is an id byte followed by its text; doDecode reads the pairs in this
                // order into fresh SecurityQuizInfo objects.
                DataOut.PutByte(mSecurityQuizInfo[i].m_QuizId);
                DataOut.PutString(mSecurityQuizInfo[i].m_QuizContent);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort n = DataIn.GetUShort();
            // Replaces the list with one presized to the count, discarding any earlier entries.
            mSecurityQuizInfo = new List<PrideLor.Client.Common.SecurityQuizInfo>(n);
            for (int i = 0; i < n; ++i)
            {
                PrideLor.Client.Common.SecurityQuizInfo info = new PrideLor.Client.Common.SecurityQuizInfo();
                info.m_QuizId = DataIn.GetByte();
                info.m_QuizContent = DataIn.GetPerfixString();
                mSecurityQuizInfo.Add(info);
            }
            return true;
        }
    }
    public class GameMsg_S2C_SetSecurityQuizSuc : GameMsgBase
    {
        public int m_Money = 0;
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();
    
        public GameMsg_S2C_SetSecurityQuizSuc()
            : base((ushort)GameMsgType.MSG_S2C_SetSecurityQuizSuc)
        { }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reward entries come first and the int last, so m_Money can only be read after every
            // RewardItemElem has consumed its bytes.
            ushort nInfoCount = DataIn.GetUShort();
            for (int i = 0; i < nInfoCount; ++i)
            {
                RewardItemElem rewardItem = new RewardItemElem();
                rewardItem.doDecode(DataIn);
                m_RewardList.Add(rewardItem);
            }
            m_Money = DataIn.GetInt();
    
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            DataOut.PutInt(m_Money);
            return true;
        }
    
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetSecurityQuizSuc();
        }
    }
    public class GameMsg_S2C_SetSecurityQuizFail : GameMsgBase
    {
        public string m_ErrorString = string.Empty;
    
        public GameMsg_S2C_SetSecurityQuizFail()
            : base((ushort)GameMsgType.MSG_S2C_SetSecurityQuizFail)
        { }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole body is this one string.
            m_ErrorString = DataIn.GetPerfixString();
    
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_ErrorString);
            return true;
        }
    
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetSecurityQuizFail();
        }
    }
}
