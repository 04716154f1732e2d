/*
 * Defines the messages for long-term accumulated recharge: empty client requests for the panel
 * info and the broadcast, and a client request that names one reward index. Also defined are the
 * server's info, broadcast, failure and success replies. The info reply carries a counted list of
 * ReChargeRewardParam entries followed by a reward level. The broadcast carries a counted list of
 * ReChargeUserParam entries. Each counted list is a ushort count before the entries, and both
 * helper classes read and write their own fields.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Charge
{
    /// <summary>
    /// 长期累计充值获取界面信息
    /// </summary>
    public class GameMsg_C2S_GetLongActingRechargeInfo : GameMsgBase
    {
        /// <summary>
        /// No payload: encode and decode return true without touching the buffer.
        /// </summary>
        public GameMsg_C2S_GetLongActingRechargeInfo()
            : base(Protocol.GAMEMSG_C2S_GET_LONGACTINGRECHARGEINFO)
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

    /// <summary>
    /// 长期累计充值获取界面信息反馈
    /// </summary>
    public class GameMsg_S2C_GetLongActingRechargeInfo : GameMsgBase
    {
        /// <summary>
        /// Filled by doDecode in wire order, one entry per counted item.
        /// </summary>
        public List<ReChargeRewardParam> m_ReChargeParams = new List<ReChargeRewardParam>();
        /// <summary>
        /// Read after the whole entry list, so its position depends on every entry being decoded in
        /// full.
        /// </summary>
        public uint m_nRewardLevel = 0;
        
        public GameMsg_S2C_GetLongActingRechargeInfo()
            : base(Protocol.GAMEMSG_S2C_GET_LONGACTINGRECHARGEINFO_RESULT)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            bool nRet = false;
            // A null buffer makes decode return false and leaves both fields as they were;
            // otherwise it returns true.
            if (DataIn != null)
            {
                ushort usCount = DataIn.GetUShort();
                // Cleared only after the count is read, and it is replaced rather than extended on
                // a reused message.
                m_ReChargeParams.Clear();
                
                for ( int i=0;i< usCount;++i)
                {
                    ReChargeRewardParam tempParam = new ReChargeRewardParam();
                    tempParam.doDecode(DataIn);
                    m_ReChargeParams.Add(tempParam);
                }
                
                m_nRewardLevel = DataIn.GetUInt();                

                nRet = true;
            }
            else
            {
                nRet = false;
            }
            return nRet;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLongActingRechargeInfo();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null list is written as count zero, and a null entry is written as a default
            // ReChargeRewardParam, so the count still matches the number of entries that follow.
            int n = m_ReChargeParams == null ? 0 : m_ReChargeParams.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_ReChargeParams[i] ?? new ReChargeRewardParam()).doEncode(DataOut);
            }
            // Written last, matching where doDecode reads it.
            DataOut.PutUInt(m_nRewardLevel);
            return true;
        }
    }

    /// <summary>
    /// 长期累计充值获取广播内容
    /// </summary>
    public class GameMsg_C2S_GetLongActingRechargeBroadcast : GameMsgBase
    {
        public GameMsg_C2S_GetLongActingRechargeBroadcast()
            : base(Protocol.GAMEMSG_C2S_GET_LONGACTINGRECHARGEBROADCAST)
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


    /// <summary>
    /// 长期累计充值获取广播内容
    /// </summary>
    public class GameMsg_S2C_GetLongActingRechargeBroadcast : GameMsgBase
    {
        /// <summary>
        /// Filled in wire order by doDecode, replacing earlier contents.
        /// </summary>
        public List<ReChargeUserParam> m_ReChargeUsers = new List<ReChargeUserParam>();

        public GameMsg_S2C_GetLongActingRechargeBroadcast()
            : base(Protocol.GAMEMSG_S2C_GET_LONGACTINGRECHARGEBROADCAST_RESULT)
        {
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            bool nRet = false;
            // Same null-buffer rule as the info reply: a null buffer returns false with no change,
            // and any other buffer returns true.
            if (DataIn != null)
            {
                m_ReChargeUsers.Clear();
                ushort usCount = DataIn.GetUShort();
                for (int i = 0; i < usCount; ++i)
                {
                    ReChargeUserParam tempParam = new ReChargeUserParam();
                    tempParam.doDecode(DataIn);
                    m_ReChargeUsers.Add(tempParam);
                }

                nRet = true;
            }
            else
            {
                nRet = false;
            }
            return nRet;
        } 

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLongActingRechargeBroadcast();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // As in the info reply, a null list counts as zero and null entries are sent as
            // defaults, so the count matches what follows.
            int n = m_ReChargeUsers == null ? 0 : m_ReChargeUsers.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_ReChargeUsers[i] ?? new ReChargeUserParam()).doEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// 长期累计充值获取奖励
    /// </summary>
    public class GameMsg_C2S_GetLongActingRechargeReward : GameMsgBase
    {
        /// <summary>
        /// Written as a single uint; it stays 0 until the caller sets the index.
        /// </summary>
        public uint m_nRewardIndex = 0;

        public GameMsg_C2S_GetLongActingRechargeReward()
            : base(Protocol.GAMEMSG_C2S_GET_LONGACTINGRECHARGEREWARD)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            bool nRet = false;
            // A null buffer makes encode return false without writing anything; doDecode has no
            // such check.
            if (DataOut != null)
            {
                DataOut.PutUInt(m_nRewardIndex);
                nRet = true;
            }
            else
            {
                nRet = false;
            }
            return nRet;
        }
    

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRewardIndex = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 长期累计充值获取奖励失败
    /// </summary>
    public class GameMsg_S2C_GetLongActingRechargeFail : GameMsgBase
    {
        /// <summary>
        ///  0  已领取
        ///  1  未完成
        ///  2  数据库访问
        ///  3  奖励遍历失败
        ///  4  未到达充值等级
        /// 默认 数据异常
        /// </summary>
        public uint m_ErrorID = 0;

        public GameMsg_S2C_GetLongActingRechargeFail()
            : base(Protocol.GAMEMSG_S2C_GET_LONGACTINGRECHARGE_FAIL)
        {
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Read as a uint with no range check, so any value reaches the caller.
            m_ErrorID = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_ErrorID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLongActingRechargeFail();
        }
    }

    /// <summary>
    /// 长期累计充值领取成功
    /// </summary>
    public class GameMsg_S2C_GetLongActingRechargeSucess : GameMsgBase
    {
        /// <summary>
        /// The success reply has no payload; only its message ID carries meaning.
        /// </summary>
        public GameMsg_S2C_GetLongActingRechargeSucess()
            : base(Protocol.GAMEMSG_S2C_GET_LONGACTINGRECHARGE_SUC)
        {
        }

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
            return new GameMsg_S2C_GetLongActingRechargeSucess();
        }
    }

    /// <summary>
    /// Describes one recharge reward entry: its index, the mcoin needed, a counted reward item
    /// list, then money and bind money, in that wire order.
    /// </summary>
    public class ReChargeRewardParam
    {
        public uint m_nRewardIndex = 0;
        public uint m_nNeedMCoin = 0;
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();
        public uint m_nMoney = 0;
        public uint m_nBindMoney = 0;
        public void doDecode(Network.NetReadBuffer DataIn)
        {
            m_nRewardIndex = DataIn.GetUInt();
            m_nNeedMCoin = DataIn.GetUInt();
            // The ushort item count sits between the needed mcoin and the item list, and both
            // money values come after the last item.
            ushort usRewardCount = DataIn.GetUShort();

            // Cleared before filling, so a reused param holds only the newly read items.
            m_RewardList.Clear();
            for (int i = 0; i < usRewardCount; ++i)
            {
                RewardItemElem tempItem = new RewardItemElem();
                tempItem.doDecode(DataIn);
                m_RewardList.Add(tempItem);
            }

            m_nMoney     = DataIn.GetUInt();
            m_nBindMoney = DataIn.GetUInt();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRewardIndex);
            DataOut.PutUInt(m_nNeedMCoin);
            // RewardWire.EncodeList writes the reward list at this point, where doDecode expects
            // the ushort count and the items.
            RewardWire.EncodeList(DataOut, m_RewardList);
            DataOut.PutUInt(m_nMoney);
            DataOut.PutUInt(m_nBindMoney);
        }
    }

    /// <summary>
    /// One broadcast entry: a role ID, a role name string and a reward index, read and written in
    /// that order.
    /// </summary>
    public class ReChargeUserParam
    {
        public uint m_RoleID = 0;
        public string m_RoleName = string.Empty;
        public uint m_RewardIndex = 0;

        public void doDecode(Network.NetReadBuffer DataIn)
        {
            m_RoleID = DataIn.GetUInt();
            m_RoleName = DataIn.GetPerfixString();
            m_RewardIndex = DataIn.GetUInt();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
            DataOut.PutString(m_RoleName);
            DataOut.PutUInt(m_RewardIndex);
        }
    }
}
