/*
 * Declares the tutorial and starter experience-card messages exchanged between client and server.
 * Several request and reply pairs have no body at all: their doEncode and doDecode touch no buffer
 * and return true, so the message ID passed to the base constructor is all they convey. The others
 * carry a single byte, a result byte with a count-prefixed RewardItemElem list, or an
 * ExperienceCardInfo followed by a uint countdown. Every server-to-client type here has CreateMsg
 * returning a new instance; the client-to-server ones in this file do not.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Network.Experience;


namespace PrideLor.Client.Network.Guide
{
    /// <summary>
    /// 完成新手教学 CS
    /// </summary>
    public class GameMsg_C2S_CompleteTeachGuide : GameMsgBase
    {
        public GameMsg_C2S_CompleteTeachGuide()
            : base((ushort)MsgID.MSG_C2S_COMPLETE_TEACH_GUIDE) { }

        /// <summary>
        /// Empty body: nothing is written, and the request is told apart only by its message ID.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_CompleteTeachGuideSec : GameMsgBase
    {
        public GameMsg_S2C_CompleteTeachGuideSec()
            : base((ushort)MsgID.MSG_S2C_COMPLETE_TEACH_GUIDE_SEC)
        { }
        /// <summary>
        /// The reply has no payload either; decoding consumes no bytes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CompleteTeachGuideSec();
        }
    }


    /// <summary>
    /// 完成自定义新手教学 CS
    /// </summary>
    public class GameMsg_C2S_CompleteProcGuide : GameMsgBase
    {
        /// <summary>
        /// A single byte, so step values run from 0 to 255.
        /// </summary>
        public byte m_nProcGuideStep;
        public GameMsg_C2S_CompleteProcGuide()
            : base((ushort)MsgID.MSG_C2S_COMPLETE_PROC_GUIDE)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nProcGuideStep);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nProcGuideStep = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_CompleteProcGuideSec : GameMsgBase
    {
        public GameMsg_S2C_CompleteProcGuideSec()
            : base((ushort)MsgID.MSG_S2C_COMPLETE_PROC_GUIDE_SEC)
        { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CompleteProcGuideSec();
        }
    }

    /// <summary>
    /// 选择妆容 CS
    /// </summary>
    public class GameMsg_C2S_SelectFace : GameMsgBase
    {
        /// <summary>
        /// Sent as one byte; doDecode reads it back the same way.
        /// </summary>
        public byte m_style;
        public GameMsg_C2S_SelectFace()
            : base((ushort)MsgID.MSG_C2S_SELECT_FACE)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_style);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_style = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 选择妆容 SC
    /// </summary>
    public class GameMsg_S2C_SelectFaceRes : GameMsgBase
    {
        /// <summary>
        /// The result byte is read first, before the reward count.
        /// </summary>
        public byte m_result;
        /// <summary>
        /// Keeps the count that doDecode read; doEncode ignores this field and writes the list's
        /// current size instead.
        /// </summary>
        public ushort count;
        public List<RewardItemElem> allRewarldItems = new List<RewardItemElem>();
        public GameMsg_S2C_SelectFaceRes()
            : base((ushort)MsgID.MSG_S2C_SELECT_FACE_RES)
        { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_result = DataIn.GetByte();
            count = DataIn.GetUShort();
            // Each reward is decoded by RewardItemElem itself and appended; the list is not
            // cleared beforehand.
            for (int i = 0; i < count; ++i)
            {
                RewardItemElem rewar = new RewardItemElem();
                rewar.doDecode(DataIn);
                allRewarldItems.Add(rewar);
            }

            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SelectFaceRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_result);
            // A null list writes count zero, and a null reward is written as a default
            // RewardItemElem, so the count matches what follows.
            int n = allRewarldItems == null ? 0 : allRewarldItems.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (allRewarldItems[i] ?? new RewardItemElem()).doEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// 完成教学动画 CS
    /// </summary>
    public class GameMsg_C2S_CompleteDanceAni : GameMsgBase
    {
        public GameMsg_C2S_CompleteDanceAni()
            : base((ushort)MsgID.MSG_C2S_COMPLETE_DANCE_ANI)
        { }

        /// <summary>
        /// Body-less, like the other completion requests in this file.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// 完成教学动画 SC
    /// </summary>
    public class GameMsg_S2C_CompleteDanceAniSuc : GameMsgBase
    {
        public GameMsg_S2C_CompleteDanceAniSuc()
            : base((ushort)MsgID.MSG_S2C_COMPLETE_DANCE_ANI_RESULT)
        { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CompleteDanceAniSuc();
        }
    }

    /// <summary>
    /// 领取新手体验卡（新手保护因子BUFF）
    /// </summary>
    public class GameMsg_C2S_ReceiveGuideExperienceCard : GameMsgBase
    {
        public GameMsg_C2S_ReceiveGuideExperienceCard()
            : base((ushort)MsgID.MSG_C2S_RECV_GUIDE_EXPERIENCE_CARD) { }

        /// <summary>
        /// No payload: the request is only its message ID.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_ReceiveGuideExperienceCard : GameMsgBase
    {
        /// <summary>
        /// The reply's only field; doEncode writes it back as one byte.
        /// </summary>
        public byte m_Res;
        public GameMsg_S2C_ReceiveGuideExperienceCard()
            : base((ushort)MsgID.MSG_S2C_RECV_GUIDE_EXPERIENCE_CARD) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Res = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_Res);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ReceiveGuideExperienceCard();
        }
    }

    /// <summary>
    /// 体验卡数据
    /// </summary>
    public class GameMsg_C2S_ExperienceCardInfo : GameMsgBase
    {
        public GameMsg_C2S_ExperienceCardInfo()
            : base((ushort)MsgID.MSG_C2S_EXPERIENCE_CARD_INFO) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// 体验卡信息
    /// </summary>
    public class GameMsg_S2C_ExperienceCardInfoRes : GameMsgBase
    {
        public uint m_nCountDownTime;
        /// <summary>
        /// Created up front so doDecode can decode into it directly.
        /// </summary>
        public ExperienceCardInfo m_ExperienceCardInfo = new ExperienceCardInfo();
        public GameMsg_S2C_ExperienceCardInfoRes()
            : base((ushort)MsgID.MSG_S2C_EXPERIENCE_CARD_INFO_RES) { }

        /// <summary>
        /// The card info body comes first and the uint countdown after it; swapping these reads
        /// would take the countdown from the card's bytes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ExperienceCardInfo.doDecode(DataIn);
            m_nCountDownTime = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_ExperienceCardInfo.doEncode(DataOut);
            DataOut.PutUInt(m_nCountDownTime);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExperienceCardInfoRes();
        }
    }
    
    public class GameMsg_S2C_ExperienceCardInfoNotify : GameMsgBase
    {
        public uint m_nCountDownTime;
        public ExperienceCardInfo m_ExperienceCardInfo = new ExperienceCardInfo();
        public GameMsg_S2C_ExperienceCardInfoNotify()
            : base((ushort)MsgID.MSG_S2C_EXPERIENCE_CARD_INFO_NOTIFY) { }

        /// <summary>
        /// Same layout as GameMsg_S2C_ExperienceCardInfoRes, card info then countdown, under a
        /// different message ID.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ExperienceCardInfo.doDecode(DataIn);
            m_nCountDownTime = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_ExperienceCardInfo.doEncode(DataOut);
            DataOut.PutUInt(m_nCountDownTime);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExperienceCardInfoNotify();
        }
    }
}
