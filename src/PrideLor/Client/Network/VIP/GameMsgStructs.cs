/*
 * VIP messages. Level-reward state, reward claims and reward details each come with a success
 * reply and a failure reply that carries a UTF-8 error string. The daily, yearly and experience
 * reward requests have empty bodies and are answered by result bytes or amounts. A full VIP info
 * update and a level-up notice are also included. Every doDecode reads fields in the order its
 * doEncode writes them, and CreateMsg on each type returns an empty instance ready for decoding.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.VIP
{
    /// <summary>
    /// One level entry inside the state reply: an int level followed by a status byte.
    /// </summary>
    public class UCVIPInfoMsg
    {
        public int mLevel;
        public byte mStatus; //1 可领取 2 不可领取 3已领取
        /// <summary>
        /// Returns true unconditionally; callers cannot tell a short buffer from a good read by
        /// this value.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            mLevel = DataIn.GetInt();
            mStatus = DataIn.GetByte();
            return true;
        }
        public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(mLevel);
            DataOut.PutByte(mStatus);
            return true;
        }
    }
    //等级状态
    public class GameMsg_S2C_UCVIPStateSuc : GameMsgBase
    {
        /// <summary>
        /// Filled by doDecode. The list is not cleared first, so a reused instance keeps its
        /// earlier entries.
        /// </summary>
        public List<UCVIPInfoMsg> ucvipMsgs = new List<UCVIPInfoMsg>();
        public GameMsg_S2C_UCVIPStateSuc()
            : base((ushort)GameMsgI.S2C_UCVIPStateSuc)
        {
            
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Here the count is a four-byte int rather than the ushort used elsewhere; a zero or
            // negative count leaves the loop without reading any entries.
            int infoCount = DataIn.GetInt();
            for (int i = 0; i < infoCount; i++)
            {
                UCVIPInfoMsg info = new UCVIPInfoMsg();
                info.doDecode(DataIn);
                ucvipMsgs.Add(info);
            }
            
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is written as an int so that it matches the GetInt read in doDecode.
            DataOut.PutInt(ucvipMsgs.Count);
            for (int i = 0; i < ucvipMsgs.Count; ++i)
            {
                ucvipMsgs[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UCVIPStateSuc();
        }
    }
    //等级状态
    public class GameMsg_S2C_UCVIPStateFail : GameMsgBase
    {
        /// <summary>
        /// Set only by doDecode; until then it is null.
        /// </summary>
        public string errorStr;
        public GameMsg_S2C_UCVIPStateFail()
            : base((ushort)GameMsgI.S2C_UCVIPStateFail)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Uses the UTF-8 string pair rather than the prefixed string used by other messages;
            // doEncode writes it with PutUTF8String so the two stay compatible.
            errorStr = DataIn.GetUTF8String();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUTF8String(errorStr);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UCVIPStateFail();
        }
    }

    //获取ucVIP状态
    public class GameMsg_C2S_GetUCVIPStatue : GameMsgBase
    {
        /// <summary>
        /// The level being queried, sent as a four-byte int.
        /// </summary>
        public Int32 level;

        public GameMsg_C2S_GetUCVIPStatue()
            : base((ushort)GameMsgI.C2S_GetUCVIPStatue)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(level);

            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            level = DataIn.GetInt();
            return true;
        }
        /// <summary>
        /// This client-side request also has a factory, so it can be created by id like the server
        /// replies.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_GetUCVIPStatue();
        }
    }

    //获取ucVIP成功
    public class GameMsg_S2C_GetUCVIPRewardSuc : GameMsgBase
    {
        /// <summary>
        /// Level whose reward was granted, read as a single int.
        /// </summary>
        public int mLevel;
        public GameMsg_S2C_GetUCVIPRewardSuc()
            : base((ushort)GameMsgI.S2C_GetUCVIPRewardSuc)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            mLevel = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(mLevel);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetUCVIPRewardSuc();
        }
    }
    public class GameMsg_S2C_GetUCVIPRewardFail : GameMsgBase
    {
        /// <summary>
        /// Error text for a failed claim, decoded with the same UTF-8 reader as the other failure
        /// replies.
        /// </summary>
        public string errorStr;
        public GameMsg_S2C_GetUCVIPRewardFail()
            : base((ushort)GameMsgI.S2C_GetUCVIPRewardFail)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            errorStr = DataIn.GetUTF8String();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUTF8String(errorStr);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetUCVIPRewardFail();
        }
    }


    public class GameMsg_C2S_GetUCVIPReward : GameMsgBase
    {
        /// <summary>
        /// The level to claim, encoded as an int and decoded back the same way.
        /// </summary>
        public Int32 UCVIPlevel;

        public GameMsg_C2S_GetUCVIPReward()
            : base((ushort)GameMsgI.C2S_GetUCVIPReward)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(UCVIPlevel);

            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            UCVIPlevel = DataIn.GetInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_GetUCVIPReward();
        }
    }
    public class GameMsg_S2C_GetUCVIPRewardDetailSuc : GameMsgBase
    {
        public int mLevel;
        /// <summary>
        /// A second int level read straight after mLevel; the reward list count follows it.
        /// </summary>
        public int lowLevel;
        /// <summary>
        /// Unlike the other list replies in this group, this list is cleared at the start of
        /// doDecode, so decoding the same instance again replaces it.
        /// </summary>
        public List<RewardItemElem> rewardItems = new List<RewardItemElem>();
        public GameMsg_S2C_GetUCVIPRewardDetailSuc()
            : base((ushort)GameMsgI.S2C_GetUCVIPRewardDetailSuc)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            rewardItems.Clear();
            mLevel = DataIn.GetInt();
            lowLevel = DataIn.GetInt();
            // The count is a ushort here, and each entry decodes its own fields from the shared
            // buffer in turn.
            ushort itemCount = DataIn.GetUShort();
            for (int i = 0; i < itemCount; i++)
            {
                RewardItemElem rtm = new RewardItemElem();
                rtm.doDecode(DataIn);
                rewardItems.Add(rtm);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(mLevel);
            DataOut.PutInt(lowLevel);
            // Written as a ushort to match the read in doDecode; each reward then encodes itself
            // in list order.
            DataOut.PutUShort((ushort)rewardItems.Count);
            for (int i = 0; i < rewardItems.Count; ++i)
            {
                rewardItems[i].doEncode(DataOut);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetUCVIPRewardDetailSuc();
        }
    }
    public class GameMsg_S2C_GetUCVIPRewardDetailFail : GameMsgBase
    {
        /// <summary>
        /// Failure text for a detail request, read and written as a UTF-8 string.
        /// </summary>
        public string errorStr;
        public GameMsg_S2C_GetUCVIPRewardDetailFail()
            : base((ushort)GameMsgI.S2C_GetUCVIPRewardDetailFail)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            errorStr = DataIn.GetUTF8String();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUTF8String(errorStr);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetUCVIPRewardDetailFail();
        }
    }
    public class GameMsg_C2S_GetUCVIPRewardDetail : GameMsgBase
    {
        /// <summary>
        /// The level whose reward details are requested, sent as an int.
        /// </summary>
        public Int32 UCVIPlevel;

        public GameMsg_C2S_GetUCVIPRewardDetail()
            : base((ushort)GameMsgI.C2S_GetUCVIPRewardDetail)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(UCVIPlevel);

            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            UCVIPlevel = DataIn.GetInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_GetUCVIPRewardDetail();
        }
    }


    //-===============================================================================
    //领取每日 VIP 奖励
    public class GameMsg_C2S_GetDailyVIPReward : GameMsgBase
    {
        /// <summary>
        /// Empty-bodied request; only the message id identifies the daily claim.
        /// </summary>
        public GameMsg_C2S_GetDailyVIPReward()
            : base((ushort)GameMsgI.C2S_GetDailyVIPReward)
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

    // 领取每日 VIP 奖励结果
    public class GameMsg_S2C_GetDailyVIPRewardResult : GameMsgBase
    {
        public Byte m_nResult;   /*0代表成功，1代表不是expvip或者今日已领，2代表数据库操作失败，3代表奖励领取失败*/

        public GameMsg_S2C_GetDailyVIPRewardResult()
            : base((ushort)GameMsgI.S2C_GetDailyVIPRewardResult)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole body is this one result byte.
            m_nResult = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nResult);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetDailyVIPRewardResult();
        }
    }


    //-===============================================================================
    //领取年费 VIP 奖励
    public class GameMsg_C2S_GetYearVIPReward : GameMsgBase
    {
        /// <summary>
        /// Empty-bodied request for the yearly reward; neither method reads or writes any data.
        /// </summary>
        public GameMsg_C2S_GetYearVIPReward()
            : base((ushort)GameMsgI.C2S_GetYearVIPReward)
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

    // 领取年费 VIP 奖励结果
    public class GameMsg_S2C_GetYearVIPReward : GameMsgBase
    {
        public Byte m_nResult;   /*0代表成功，1代表不是年费VIP或者试用期VIP，2代表数据库操作失败，3代表奖励领取失败*/

        public GameMsg_S2C_GetYearVIPReward()
            : base((ushort)GameMsgI.S2C_GetYearVIPReward)
        { }

        /// <summary>
        /// Only the result byte is read; it is echoed back unchanged by doEncode.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nResult = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nResult);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetYearVIPReward();
        }
    }


    public class GameMsg_S2C_UpdateVIPInfo : GameMsgBase
    {
        /// <summary>
        /// Created along with the message, so doDecode can fill it in place without a null check.
        /// </summary>
        public CVIPInfo m_vipInfo = new CVIPInfo();

        public GameMsg_S2C_UpdateVIPInfo()
            : base((ushort)GameMsgI.S2C_UpdateVIPInfo)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole layout belongs to CVIPInfo; this message adds no fields before or after
            // it.
            m_vipInfo.DoDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_vipInfo.DoEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateVIPInfo();
        }
    }

    // 通知客户端VIP升级，弹看见图标及弹资金信息面板
    public class GameMSG_S2C_LevelUpReward : GameMsgBase
    {
        /// <summary>
        /// The new VIP level, carried as a ushort on both the read and the write side.
        /// </summary>
        public ushort m_nVIPLevel;

        public GameMSG_S2C_LevelUpReward()
            : base((ushort)GameMsgI.S2C_LevelUpReward)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nVIPLevel = DataIn.GetUShort();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nVIPLevel);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_LevelUpReward();
        }
    }



    //-===============================================================================
    //领取每个VIP经验可获得奖励
    public class GameMSG_C2S_GetVIPExpReward : GameMsgBase
    {
        /// <summary>
        /// Empty-bodied request to claim the VIP experience reward.
        /// </summary>
        public GameMSG_C2S_GetVIPExpReward()
            : base((ushort)GameMsgI.C2S_GetVIPExpReward)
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

    // 领取VIP经验奖励成功
    public class GameMSG_S2C_GetVIPExpRewardSuc : GameMsgBase
    {
        public int m_nDailyExpBonus; /*5-20，1级不赠送*/
        public int m_nBindMB; /*vip等级*VIP每日烈度经验赠送数值*/

        public GameMSG_S2C_GetVIPExpRewardSuc()
            : base((ushort)GameMsgI.S2C_GetVIPExpRewardSuc)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The experience bonus is read first and the bound amount second, in the same order
            // doEncode writes them.
            m_nDailyExpBonus = DataIn.GetInt();
            m_nBindMB = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nDailyExpBonus);
            DataOut.PutInt(m_nBindMB);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_GetVIPExpRewardSuc();
        }
    }
}
