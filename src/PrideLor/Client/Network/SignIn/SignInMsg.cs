/*
 * Sign-in messages: a request for check-in info, a check-in for one day, the server's info,
 * success and failure replies, and a reply with no body. Each doEncode writes exactly the fields
 * its doDecode reads, in the same order. Each server reply has a static CreateMsg that returns an
 * empty instance for decoding. The info reply nests one SigninParam per day, and the success reply
 * nests a RewardItemElem; both are read through the nested type's own doDecode.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.SignIn
{
    public class GameMsg_C2S_GetCheckInfo : GameMsgBase
    {
        public GameMsg_C2S_GetCheckInfo()
            : base(6401)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }


    }

    public class GameMsg_C2S_Check : GameMsgBase
    {
        public uint m_nDayId;
        public GameMsg_C2S_Check()
            : base(6402)
        {
            // Zero until the caller sets the day to check in; doEncode sends it as a single uint.
            m_nDayId = 0;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nDayId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nDayId = DataIn.GetUInt();
            return true;
        }
    }
    public class GameMsg_S2C_GetCheckInInfoResult : GameMsgBase
    {
        public string m_strHelp;
        public uint m_nNowTime;

        public uint m_nDayID;

        /// <summary>
        /// Filled by doDecode with one entry for each day in the count read from the wire.
        /// </summary>
        public List<SigninParam> m_DailyAwards = new List<SigninParam>();

        public uint m_nCheckInTime;

        /// <summary>
        /// Holds the count read in doDecode; doEncode ignores it and writes the list's own count
        /// instead.
        /// </summary>
        public ushort m_nDays;

        public GameMsg_S2C_GetCheckInInfoResult()
            : base((ushort)GameMsgType.MSG_S2C_GetCheckInInfoResult)
        { }


        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCheckInInfoResult();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strHelp = DataIn.GetPerfixString();
            m_nNowTime = DataIn.GetUInt();
            m_nDayID = DataIn.GetUInt();
            m_nCheckInTime = DataIn.GetUInt();
            m_nDays = DataIn.GetUShort();
            // Cleared so that decoding into a reused message replaces the days rather than
            // appending to them.
            m_DailyAwards.Clear();
            for (int i = 0; i < m_nDays; ++i)
            {
                SigninParam param = new SigninParam();
                param.doDecode(DataIn);
                m_DailyAwards.Add(param);
            }
            return true;
        }


        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strHelp);
            DataOut.PutUInt(m_nNowTime);
            DataOut.PutUInt(m_nDayID);
            DataOut.PutUInt(m_nCheckInTime);
            // A null list is written as zero days. Three awards write a count of 3 followed by
            // three SigninParam bodies, and a null entry is written as a default one so the count
            // still matches.
            int n = m_DailyAwards == null ? 0 : m_DailyAwards.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_DailyAwards[i] ?? new SigninParam()).doEncode(DataOut);
            }
            return true;
        }
    }

    public class GameMsg_S2C_CheckInSuc : GameMsgBase
    {
        public uint m_nDayId;
        public RewardItemElem m_Item;
        public uint m_nMoney;
        public uint m_nBindCoin;

        public GameMsg_S2C_CheckInSuc()
            : base((ushort)GameMsgType.MSG_S2C_CheckInSuc)
        { }


        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nDayId = DataIn.GetUInt();
            // A fresh RewardItemElem on each decode, so the item never shares state with an
            // earlier reply.
            m_Item = new RewardItemElem();
            m_Item.doDecode(DataIn);
            m_nMoney = DataIn.GetUInt();
            m_nBindCoin = DataIn.GetUInt();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CheckInSuc();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null m_Item is written as a default RewardItemElem, so the money and bound-coin
            // fields that follow stay where doDecode expects them.
            DataOut.PutUInt(m_nDayId);
            (m_Item ?? new RewardItemElem()).doEncode(DataOut);
            DataOut.PutUInt(m_nMoney);
            DataOut.PutUInt(m_nBindCoin);
            return true;
        }
    }

    public class GameMsg_S2C_CheckInFail : GameMsgBase
    {
        public uint m_ErrorId;

        public GameMsg_S2C_CheckInFail()
            : base((ushort)GameMsgType.MSG_S2C_CheckInFail)
        { }


        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_ErrorId);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CheckInFail();
        }
    }

	/// <summary>
	/// Carries no fields: both methods read and write nothing and always return true.
	/// </summary>
	public class GameMsg_S2C_GetCheckInVipReissue : GameMsgBase
	{
		public GameMsg_S2C_GetCheckInVipReissue()
			: base((ushort)CMD.CMD_CHECKIN_REISSUE)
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
			return new GameMsg_S2C_GetCheckInVipReissue();
		}
	}
}
