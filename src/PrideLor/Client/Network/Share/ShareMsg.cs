/*
 * Social-sharing messages, each read from and written to the network buffers in one fixed field
 * order that its doEncode and doDecode both follow. The client-to-server requests carry at most a
 * UI flag and a payload chosen by that flag. The server-to-client replies carry a tip string, a
 * list of rewards, or whether a first share is still open. Each reply type has a static CreateMsg
 * that returns an empty instance for doDecode to fill. CActivitySocialShareDataBase is the common
 * base for share payloads, and its own hooks read and write nothing.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Share
{
    /// <summary>
    /// Base for share payloads: both virtual hooks are empty, so an instance of this class itself
    /// adds no bytes. The mall and studio payload types are stored through this type in
    /// GameMsg_C2S_ActivitySocialShare.
    /// </summary>
    public class CActivitySocialShareDataBase
    {
        public CActivitySocialShareDataBase()
		{

		}

        public virtual void doEncode(NetWriteBuffer DataOut)
        {

        }
        public virtual void doDecode(NetReadBuffer DataIn)
        {
        }
    }

    /// <summary>
    /// Request with no body: both methods touch no bytes and always report success, so the id
    /// passed to the base constructor is all these methods contribute.
    /// </summary>
    public class GameMsg_C2S_SocialShare : GameMsgBase
    {
        public GameMsg_C2S_SocialShare()
            : base(6746)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_SocialShare : GameMsgBase
    {
        /// <summary>
        /// Starts empty, so a reply that has not been decoded still holds a string rather than
        /// null.
        /// </summary>
        public string m_strTip = string.Empty;

        public GameMsg_S2C_SocialShare()
            : base((ushort)CMD.CMD_SOCIAL_SHARE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Read with GetPerfixString, the counterpart these messages use for every PutString.
            m_strTip = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strTip);
            return true;
        }

        /// <summary>
        /// Gives a new empty reply for doDecode to fill.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SocialShare();
        }
    }

    public class GameMsg_C2S_ActivitySocialShare : GameMsgBase
    {
        public byte m_nUIFlag;
        /// <summary>
        /// May be null or of the wrong subclass. For flags 1 and 2, doEncode then writes a fresh
        /// default payload, so the reader still finds a payload after the flag.
        /// </summary>
        public CActivitySocialShareDataBase m_SocialData;
        public GameMsg_C2S_ActivitySocialShare()
            : base(6748)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The flag byte goes first because doDecode branches on it before reading anything
            // else.
            DataOut.PutByte(m_nUIFlag);
            // The flag names the payload: 1 the mall's, 2 the studio's; other flags carry none.
            if (m_nUIFlag == 1)
            {
                (m_SocialData as ActivityMallShareData ?? new ActivityMallShareData()).doEncode(DataOut);
            }
            else if (m_nUIFlag == 2)
            {
                (m_SocialData as ActivityStudioShareData ?? new ActivityStudioShareData()).doEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// The payload after the flag is the one the flag names: 1 the mall's (ActivityMallShareData),
        /// 2 the studio's (ActivityStudioShareData); any other flag carries none.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUIFlag = DataIn.GetByte();
            // Reset first, so a flag other than 1 or 2 leaves no payload from an earlier decode.
            m_SocialData = null;
            if (m_nUIFlag == 1)
            {
                ActivityMallShareData mall = new ActivityMallShareData();
                // Mall payload: a ushort count, then that many uint ids. For example, a count of 2
                // reads two uints into m_ListFittingCloth.
                ushort n = DataIn.GetUShort();
                for (int i = 0; i < n; i++)
                {
                    mall.m_ListFittingCloth.Add(DataIn.GetUInt());
                }
                m_SocialData = mall;
            }
            else if (m_nUIFlag == 2)
            {
                ActivityStudioShareData studio = new ActivityStudioShareData();
                // Studio payload: a type byte, then an int, in this order.
                studio.m_StudioType = DataIn.GetByte();
                studio.m_PlayerConut = DataIn.GetInt();
                m_SocialData = studio;
            }
            return true;
        }
    }

    public class GameMsg_S2C_ActivitySocialShare : GameMsgBase
    {
        public byte m_nUIFlag;
        /// <summary>
        /// Created with the message so doEncode can always take its Count.
        /// </summary>
        public List<RewardItemAndMoney> m_ListStudioReward
            = new List<RewardItemAndMoney>();

        public GameMsg_S2C_ActivitySocialShare()
            : base((ushort)CMD.NMSC_ACTIVITY_SOCIALSHARE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUIFlag = DataIn.GetByte();
            // Rewards come behind a ushort count. Each one is read through
            // RewardItemAndMoney.doDecode, while doEncode writes each through
            // RewardWire.EncodeItemAndMoney.
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                RewardItemAndMoney reward = new RewardItemAndMoney();
                reward.doDecode(DataIn);
                m_ListStudioReward.Add(reward);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nUIFlag);
            // The count is written as a ushort before the rewards, matching the count doDecode
            // reads first.
            DataOut.PutUShort((ushort)m_ListStudioReward.Count);
            for (int i = 0; i < m_ListStudioReward.Count; ++i)
            {
                RewardWire.EncodeItemAndMoney(DataOut, m_ListStudioReward[i]);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ActivitySocialShare();
        }
    }

    public class GameMsg_S2C_CanSocialShareFirst : GameMsgBase
    {
        public byte m_nUIFlag;
        public bool m_bCanDoFirstShare;

        public GameMsg_S2C_CanSocialShareFirst()
            : base((ushort)GameMsgType.MSG_S2C_CAN_SOCIALSHARE_FIRST)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUIFlag = DataIn.GetByte();
            // The flag byte comes before the bool, in the same order doEncode writes them.
            m_bCanDoFirstShare = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nUIFlag);
            DataOut.PutBool(m_bCanDoFirstShare);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CanSocialShareFirst();
        }
    }
}
