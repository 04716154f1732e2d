/*
 * Defines the dance group message classes: invitations and their results, the group activity where
 * power raises a star level and star packets are opened, group records, and the group shop.
 * Server-to-client classes fix their id in the constructor, mirror field order between doEncode
 * and doDecode, and expose a static CreateMsg returning an empty instance for decoding; the two
 * client-to-server requests have no such factory. Lists and dictionaries travel as a ushort count
 * followed by that many entries, and decoding clears or rebuilds the collection first. The
 * activity info result assembles a fresh DanceGroupActivityInfo and swaps it in only after every
 * field has been read.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.DanceGroup
{
    /// <summary>
    /// 舞团活动加能量的结果：当前能量和星级
    /// </summary>
    public class GameMg_S2C_DanceGroupActivityAddPowerResult : GameMsgBase
    {
        /// <summary>
        /// All three fields stay zero until decoded; the wire order is error, star level, then the
        /// current power as an unsigned 32-bit value.
        /// </summary>
        public ushort m_nError = 0;
        public ushort m_nStarLevel = 0;
        public uint m_nCurrentPowerValue = 0;

        public GameMg_S2C_DanceGroupActivityAddPowerResult() : base((ushort)CMD.CMD_DANCEGROUPACTIVITY_STAR_ADD_POWER_RESULT)
        {
        }

        /// <summary>
        /// Writes two ushorts and one uint; doDecode must read them back in this exact order, so a
        /// field added here has to be added at the same position there.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nError);
            DataOut.PutUShort(m_nStarLevel);
            DataOut.PutUInt(m_nCurrentPowerValue);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetUShort();
            m_nStarLevel = DataIn.GetUShort();
            m_nCurrentPowerValue = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Returns an empty result typed as GameMsgBase for doDecode to fill.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMg_S2C_DanceGroupActivityAddPowerResult();
        }
    }

    /// <summary>
    /// 接受舞团邀请的结果
    /// </summary>
    public class GameMsg_S2C_AcceptDanceGroupMemberInvitationResult : GameMsgBase
    {
        /// <summary>
        /// The only payload is this ushort error value.
        /// </summary>
        public ushort m_nError = 0;

        public GameMsg_S2C_AcceptDanceGroupMemberInvitationResult() : base((ushort)CMD.CMD_DANCEGROUP_ACCEPT_MEMBER_INVITATION_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nError);
            return true;
        }

        /// <summary>
        /// Reads the ushort error alone; no other bytes are consumed.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AcceptDanceGroupMemberInvitationResult();
        }
    }

    /// <summary>
    /// 被邀请加入舞团
    /// </summary>
    public class GameMsg_S2C_BeInvitedAsDanceGroupMember : GameMsgBase
    {
        /// <summary>
        /// Inviter name, group id and group name are written and read in that order, the strings
        /// through PutString and GetPerfixString.
        /// </summary>
        public string m_InviterName = string.Empty;
        public uint m_DanceGroupId = 0;
        public string m_DanceGroupName = string.Empty;

        public GameMsg_S2C_BeInvitedAsDanceGroupMember() : base((ushort)CMD.CMD_DANCEGROUP_BE_INVITED_NOTIFY)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_InviterName);
            DataOut.PutUInt(m_DanceGroupId);
            DataOut.PutString(m_DanceGroupName);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_InviterName = DataIn.GetPerfixString();
            m_DanceGroupId = DataIn.GetUInt();
            m_DanceGroupName = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BeInvitedAsDanceGroupMember();
        }
    }

    /// <summary>
    /// Overrides neither doEncode nor doDecode, so it adds no fields of its own and only its id
    /// identifies it.
    /// </summary>
    public class GameMsg_S2C_DanceGroupActivityReset : GameMsgBase
    {
        /// <summary>
        /// The id is given as a literal rather than a CMD member; it is the same constructor
        /// argument the other classes fill from CMD.
        /// </summary>
        public GameMsg_S2C_DanceGroupActivityReset() : base(6983)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupActivityReset();
        }
    }

    /// <summary>
    /// 魔币兑换能量的结果
    /// </summary>
    public class GameMsg_S2C_DanceGroupActivityStarAddPowerMCoin2MoneyResult : GameMsgBase
    {
        public ushort m_nError = 0;

        public GameMsg_S2C_DanceGroupActivityStarAddPowerMCoin2MoneyResult() : base(6980)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nError);
            return true;
        }

        /// <summary>
        /// Same single ushort payload as the other result messages, under a literal id.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupActivityStarAddPowerMCoin2MoneyResult();
        }
    }

    /// <summary>
    /// 舞团能量改变
    /// </summary>
    public class GameMsg_S2C_DanceGroupActivityStarAddPowerNotify : GameMsgBase
    {
        /// <summary>
        /// Same star level and power pair as the add-power result, without the error field.
        /// </summary>
        public ushort m_nStarLevel = 0;
        public uint m_nCurrentPowerValue = 0;

        public GameMsg_S2C_DanceGroupActivityStarAddPowerNotify() : base((ushort)CMD.CMD_DANCEGROUPACTIVITY_STAR_ADD_POWER_NOTIFY)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nStarLevel);
            DataOut.PutUInt(m_nCurrentPowerValue);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads star level then power, the order doEncode writes them.
            m_nStarLevel = DataIn.GetUShort();
            m_nCurrentPowerValue = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupActivityStarAddPowerNotify();
        }
    }

    /// <summary>
    /// 开启星级宝箱的结果和奖励
    /// </summary>
    public class GameMsg_S2C_DanceGroupActivityStarOpenPacketResult : GameMsgBase
    {
        /// <summary>
        /// Error and star level precede the reward list on the wire.
        /// </summary>
        public ushort m_nError = 0;
        public ushort m_nStarLevel = 0;
        public List<RewardItemElem> m_rewardList = new List<RewardItemElem>();

        public GameMsg_S2C_DanceGroupActivityStarOpenPacketResult() : base((ushort)CMD.CMD_DANCEGROUPACTIVITY_STAR_OPENPACKET_RESULT)
        {
        }

        /// <summary>
        /// The list count is written as a ushort before the entries; with two rewards the stream
        /// holds error, star level, 2, then two RewardItemElem blocks.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nError);
            DataOut.PutUShort(m_nStarLevel);
            DataOut.PutUShort((ushort)m_rewardList.Count);
            for (int i = 0; i < m_rewardList.Count; ++i)
            {
                m_rewardList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetUShort();
            m_nStarLevel = DataIn.GetUShort();
            // The count is read before the list is cleared, and a count of zero leaves the list
            // empty.
            ushort nrewardListCount = DataIn.GetUShort();
            m_rewardList.Clear();
            for (int i = 0; i < nrewardListCount; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_rewardList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupActivityStarOpenPacketResult();
        }
    }

    /// <summary>
    /// 新增一条舞团记录
    /// </summary>
    public class GameMsg_S2C_DanceGroupAddRecrodsNotify : GameMsgBase
    {
        /// <summary>
        /// Created once per message; doDecode fills this same object in place instead of replacing
        /// it.
        /// </summary>
        public DanceGroupRecordInfo m_Record = new DanceGroupRecordInfo();

        public GameMsg_S2C_DanceGroupAddRecrodsNotify() : base((ushort)CMD.CMD_DANCEGROUPACTIVITY_STAR_ADD_RECORD_NOTIFY)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_Record.doEncode(DataOut);
            return true;
        }

        /// <summary>
        /// Delegates wholly to DanceGroupRecordInfo, so the record's own layout defines this
        /// message's body.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Record.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupAddRecrodsNotify();
        }

        /// <summary>
        /// The same record under the name MainLogic reads.
        /// </summary>
        public DanceGroupRecordInfo m_record
        {
            // Returns the very instance held in m_Record, so both names see the same data, and
            // because decoding mutates that instance a reference taken through either name stays
            // current.
            get { return m_Record; }
        }
    }

    /// <summary>
    /// 入团申请被拒绝
    /// </summary>
    public class GameMsg_S2C_DanceGroupBeRefuseRefresh : GameMsgBase
    {
        /// <summary>
        /// The sole payload, one uint written and read with no other fields.
        /// </summary>
        public uint m_nGroupId = 0;

        public GameMsg_S2C_DanceGroupBeRefuseRefresh() : base(6989)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGroupId);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nGroupId = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupBeRefuseRefresh();
        }
    }

    /// <summary>
    /// Like the reset message, it has no fields of its own; its id comes from CMD.
    /// </summary>
    public class GameMsg_S2C_DanceGroupChangeDayNotify : GameMsgBase
    {
        public GameMsg_S2C_DanceGroupChangeDayNotify() : base((ushort)CMD.CMD_DANCEGROUPACTIVITY_STAR_CHANGE_DAY_NOTIFY)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupChangeDayNotify();
        }
    }

    /// <summary>
    /// 舞团记录
    /// </summary>
    public class GameMsg_S2C_DanceGroupGetRecrodsResult : GameMsgBase
    {
        /// <summary>
        /// Filled in wire order, so index positions follow the order the server sent.
        /// </summary>
        public List<DanceGroupRecordInfo> m_RecordList = new List<DanceGroupRecordInfo>();

        public GameMsg_S2C_DanceGroupGetRecrodsResult() : base((ushort)CMD.CMD_DANCEGROUPACTIVITY_STAR_GETRECORDS_RESULT)
        {
        }

        /// <summary>
        /// Count first as a ushort, then each record in list order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_RecordList.Count);
            for (int i = 0; i < m_RecordList.Count; ++i)
            {
                m_RecordList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the count first, then clears and rebuilds; the existing list object is kept,
            // so the m_listRecords alias keeps pointing at the refreshed contents.
            ushort nRecordListCount = DataIn.GetUShort();
            m_RecordList.Clear();
            for (int i = 0; i < nRecordListCount; ++i)
            {
                DanceGroupRecordInfo item = new DanceGroupRecordInfo();
                item.doDecode(DataIn);
                m_RecordList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupGetRecrodsResult();
        }

        /// <summary>
        /// The same list under the name MainLogic reads.
        /// </summary>
        public List<DanceGroupRecordInfo> m_listRecords
        {
            get { return m_RecordList; }
        }
    }

    /// <summary>
    /// 舞团商店兑换的结果
    /// </summary>
    public class GameMsg_S2C_DanceGroupShopExchangeResult : GameMsgBase
    {
        /// <summary>
        /// Carries both a numeric error code and an error string, plus the item id, its use count
        /// and a uint contribution, in the order the methods below use.
        /// </summary>
        public ushort m_nErrorCode = 0;
        public ushort m_nId = 0;
        public ushort m_nUseCount = 0;
        public uint m_nContribution = 0;
        public string m_strError = string.Empty;

        public GameMsg_S2C_DanceGroupShopExchangeResult() : base(6985)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nErrorCode);
            DataOut.PutUShort(m_nId);
            DataOut.PutUShort(m_nUseCount);
            DataOut.PutUInt(m_nContribution);
            DataOut.PutString(m_strError);
            return true;
        }

        /// <summary>
        /// Reads the three ushorts, the uint and finally the string, matching doEncode field for
        /// field.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorCode = DataIn.GetUShort();
            m_nId = DataIn.GetUShort();
            m_nUseCount = DataIn.GetUShort();
            m_nContribution = DataIn.GetUInt();
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupShopExchangeResult();
        }
    }

    /// <summary>
    /// 邀请加入舞团的结果
    /// </summary>
    public class GameMsg_S2C_InviteDanceGroupMemberResult : GameMsgBase
    {
        public ushort m_nError = 0;

        public GameMsg_S2C_InviteDanceGroupMemberResult() : base((ushort)CMD.CMD_DANCEGROUP_INVITE_MEMBER_FUI_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nError);
            return true;
        }

        /// <summary>
        /// Single ushort error, read exactly as written.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InviteDanceGroupMemberResult();
        }
    }

    /// <summary>
    /// 邀请某角色加入舞团
    /// </summary>
    public class GameMsg_C2S_InviteDanceGroupMember : GameMsgBase
    {
        /// <summary>
        /// Role id sent as a single uint.
        /// </summary>
        public uint m_nRoleID = 0;

        /// <summary>
        /// Client-to-server request with a literal id; unlike the server messages it has no
        /// CreateMsg factory, though it still defines doDecode.
        /// </summary>
        public GameMsg_C2S_InviteDanceGroupMember() : base(6999)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 接受舞团邀请
    /// </summary>
    public class GameMsg_C2S_AcceptDanceGroupMemberInvitation : GameMsgBase
    {
        public uint m_DanceGroupId = 0;
        public string m_InviterName = string.Empty;

        public GameMsg_C2S_AcceptDanceGroupMemberInvitation() : base(7002)
        {
        }

        /// <summary>
        /// Group id first, then the inviter name; doDecode reads them in the same order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_DanceGroupId);
            DataOut.PutString(m_InviterName);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_DanceGroupId = DataIn.GetUInt();
            m_InviterName = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 舞团商店：每件商品及其已兑换次数
    /// </summary>
    public class GameMsg_S2C_DanceGroupShopGetInfoResult : GameMsgBase
    {
        /// <summary>
        /// Keyed by each item's m_nId, as set in doDecode.
        /// </summary>
        public Dictionary<ushort, DanceGroupShopItemInfo> m_shopItemList = new Dictionary<ushort, DanceGroupShopItemInfo>();

        public GameMsg_S2C_DanceGroupShopGetInfoResult() : base(6984)
        {
        }

        /// <summary>
        /// For each item, its own encoding is followed by m_useCount as a separate ushort,
        /// mirroring doDecode; the dictionary key itself is never written, so an entry stored under
        /// a key other than its m_nId comes back under m_nId after a round trip.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_shopItemList.Count);
            foreach (DanceGroupShopItemInfo info in m_shopItemList.Values)
            {
                info.doEncode(DataOut);
                DataOut.PutUShort(info.m_useCount);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Cleared before reading so entries from an earlier message do not linger.
            m_shopItemList.Clear();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                // Each item is decoded by DanceGroupShopItemInfo itself, then the use count
                // follows as an extra ushort read here.
                DanceGroupShopItemInfo info = new DanceGroupShopItemInfo();
                info.doDecode(DataIn);
                info.m_useCount = DataIn.GetUShort();
                // Duplicate ids overwrite: ids 5, 7, 5 produce two entries, the second item 5
                // replacing the first, so the dictionary Count can be lower than nCount.
                m_shopItemList[info.m_nId] = info;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupShopGetInfoResult();
        }
    }

    /// <summary>
    /// 舞团活动：星级、能量、各舞蹈课次数、规则、星级设置和宝箱
    /// </summary>
    public class GameMsg_S2C_DanceGroupActivityStarGetInfoResult : GameMsgBase
    {
        /// <summary>
        /// Replaced wholesale by doDecode, so a reference to the old object keeps the old values.
        /// </summary>
        public DanceGroupActivityInfo m_ActivityInfo = new DanceGroupActivityInfo();

        public GameMsg_S2C_DanceGroupActivityStarGetInfoResult() : base((ushort)CMD.CMD_DANCEGROUPACTIVITY_STAR_GET_INFO_RESULT)
        {
        }

        /// <summary>
        /// Layout: packet day, star level and current power, eight ushort counters, the rule text,
        /// then three count-prefixed sections for star settings, packet rewards and opened packets.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DanceGroupActivityInfo info = m_ActivityInfo;
            // These three leading fields are written one by one here but read back through
            // doDecodeBaseInfo, so any change to that method's reads must be matched here.
            DataOut.PutUShort(info.m_nPacketDay);
            DataOut.PutUShort(info.m_nStarLevel);
            DataOut.PutUInt(info.m_nCurrentPowerValue);
            DataOut.PutUShort(info.m_nNormalCount);
            DataOut.PutUShort(info.m_nTotalNormalCount);
            DataOut.PutUShort(info.m_nMoneyCount);
            DataOut.PutUShort(info.m_nTotalMoneyCount);
            DataOut.PutUShort(info.m_nMoneyNum);
            DataOut.PutUShort(info.m_nMCoinCount);
            DataOut.PutUShort(info.m_nMCoinNum);
            DataOut.PutUShort(info.m_nTotalMCoinCount);
            DataOut.PutString(info.m_strRuleContent);
            DataOut.PutUShort((ushort)info.m_starBaseInfoList.Count);
            // Star entries go out in dictionary enumeration order and carry their own level;
            // doDecode keys them by that level, so lookups do not depend on the order.
            foreach (DanceGroupActivityStarBaseInfo star in info.m_starBaseInfoList.Values)
            {
                DataOut.PutUShort(star.m_nStarLevel);
                DataOut.PutUShort(star.m_nProgressValue);
                DataOut.PutUShort(star.m_conLow);
                DataOut.PutUShort(star.m_conMid);
                DataOut.PutUShort(star.m_conHigh);
                DataOut.PutString(star.m_strName);
            }
            // Each packet entry is its star level key, a ushort reward count and the reward
            // blocks; one entry for star 3 with two rewards writes 1, 3, 2 and two RewardItemElem
            // blocks.
            DataOut.PutUShort((ushort)info.m_packetRewardList.Count);
            foreach (KeyValuePair<ushort, List<RewardItemElem>> packet in info.m_packetRewardList)
            {
                DataOut.PutUShort(packet.Key);
                DataOut.PutUShort((ushort)packet.Value.Count);
                for (int i = 0; i < packet.Value.Count; ++i)
                {
                    packet.Value[i].doEncode(DataOut);
                }
            }
            // The opened packets are a plain ushort list, count first.
            DataOut.PutUShort((ushort)info.m_openPacketList.Count);
            for (int i = 0; i < info.m_openPacketList.Count; ++i)
            {
                DataOut.PutUShort(info.m_openPacketList[i]);
            }
            return true;
        }

        /// <summary>
        /// Everything is read into a new local object; if a read throws partway, the assignment at
        /// the end is never reached and m_ActivityInfo keeps its previous contents.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            DanceGroupActivityInfo info = new DanceGroupActivityInfo();
            info.doDecodeBaseInfo(DataIn);
            // The counters are read in the same sequence doEncode writes them: normal, then money,
            // then MCoin groups.
            info.m_nNormalCount = DataIn.GetUShort();
            info.m_nTotalNormalCount = DataIn.GetUShort();
            info.m_nMoneyCount = DataIn.GetUShort();
            info.m_nTotalMoneyCount = DataIn.GetUShort();
            info.m_nMoneyNum = DataIn.GetUShort();
            info.m_nMCoinCount = DataIn.GetUShort();
            info.m_nMCoinNum = DataIn.GetUShort();
            info.m_nTotalMCoinCount = DataIn.GetUShort();
            info.m_strRuleContent = DataIn.GetPerfixString();
            ushort nStarCount = DataIn.GetUShort();
            for (int i = 0; i < nStarCount; ++i)
            {
                DanceGroupActivityStarBaseInfo star = new DanceGroupActivityStarBaseInfo();
                star.m_nStarLevel = DataIn.GetUShort();
                star.m_nProgressValue = DataIn.GetUShort();
                star.m_conLow = DataIn.GetUShort();
                star.m_conMid = DataIn.GetUShort();
                star.m_conHigh = DataIn.GetUShort();
                star.m_strName = DataIn.GetPerfixString();
                // A repeated star level overwrites the earlier entry, so the dictionary can hold
                // fewer stars than nStarCount.
                info.m_starBaseInfoList[star.m_nStarLevel] = star;
            }
            ushort nPacketCount = DataIn.GetUShort();
            for (int i = 0; i < nPacketCount; ++i)
            {
                ushort nStarLevel = DataIn.GetUShort();
                List<RewardItemElem> rewards = new List<RewardItemElem>();
                ushort nRewardCount = DataIn.GetUShort();
                for (int j = 0; j < nRewardCount; ++j)
                {
                    RewardItemElem reward = new RewardItemElem();
                    reward.doDecode(DataIn);
                    rewards.Add(reward);
                }
                // Same overwrite rule for packet rewards keyed by star level.
                info.m_packetRewardList[nStarLevel] = rewards;
            }
            ushort nOpenCount = DataIn.GetUShort();
            for (int i = 0; i < nOpenCount; ++i)
            {
                // Appended to the fresh object's list, so no clear is needed here.
                info.m_openPacketList.Add(DataIn.GetUShort());
            }
            // Swapped in only after the whole payload was read.
            m_ActivityInfo = info;
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupActivityStarGetInfoResult();
        }
    }
}
