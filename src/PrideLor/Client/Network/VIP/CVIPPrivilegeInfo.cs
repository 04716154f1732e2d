/*
 * Carries one VIP level's privileges and rewards through the network buffers. doEncode and
 * doDecode walk the same field order: a run of flags and numbers, then a count-prefixed list of
 * reward items, then two money values, then a second count-prefixed list. Each list entry is
 * written and read by RewardItemElem's own doEncode and doDecode, so the layout of an entry lives
 * there.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.VIP
{
    /// <summary>
    /// 一个 VIP 等级的特权和奖励
    /// </summary>
    public class CVIPPrivilegeInfo
    {
        public ushort m_nLevel = 0;
        public int m_nExpRateBonus = 0;
        public bool m_bSpeakerFontEffe = false;
        public bool m_bCanKickRoomPlayer = false;
        public bool m_bExclusiveRoomAction = false;
        public bool m_bEnterRoomSoundEffe = false;
        public string m_strEnterRoomViewEffe = string.Empty;
        public bool m_bExclusiveSelfInfoBoard = false;
        public bool m_bVIPOnlineAnnounce = false;
        public int m_nMaxFriendCount = 0;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public int m_nMoney = 0;
        public int m_nBindMB = 0;
        public List<RewardItemElem> m_DailyRewards = new List<RewardItemElem>();

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nLevel);
            DataOut.PutInt(m_nExpRateBonus);
            DataOut.PutBool(m_bSpeakerFontEffe);
            DataOut.PutBool(m_bCanKickRoomPlayer);
            DataOut.PutBool(m_bExclusiveRoomAction);
            DataOut.PutBool(m_bEnterRoomSoundEffe);
            DataOut.PutString(m_strEnterRoomViewEffe);
            DataOut.PutBool(m_bExclusiveSelfInfoBoard);
            DataOut.PutBool(m_bVIPOnlineAnnounce);
            DataOut.PutInt(m_nMaxFriendCount);
            // The list length goes out as a ushort ahead of the entries, and doDecode reads it
            // back to know how many RewardItemElem records follow.
            DataOut.PutUShort((ushort)m_listItem.Count);
            for (int i = 0; i < m_listItem.Count; ++i)
            {
                m_listItem[i].doEncode(DataOut);
            }
            // The money values sit between the two lists. doDecode must read them after the first
            // list and before the second count.
            DataOut.PutInt(m_nMoney);
            DataOut.PutInt(m_nBindMB);
            DataOut.PutUShort((ushort)m_DailyRewards.Count);
            for (int i = 0; i < m_DailyRewards.Count; ++i)
            {
                m_DailyRewards[i].doEncode(DataOut);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nLevel = DataIn.GetUShort();
            m_nExpRateBonus = DataIn.GetInt();
            m_bSpeakerFontEffe = DataIn.GetBool();
            m_bCanKickRoomPlayer = DataIn.GetBool();
            m_bExclusiveRoomAction = DataIn.GetBool();
            m_bEnterRoomSoundEffe = DataIn.GetBool();
            m_strEnterRoomViewEffe = DataIn.GetPerfixString();
            m_bExclusiveSelfInfoBoard = DataIn.GetBool();
            m_bVIPOnlineAnnounce = DataIn.GetBool();
            m_nMaxFriendCount = DataIn.GetInt();
            ushort nlistItemCount = DataIn.GetUShort();
            // Clearing first makes decode replace the list; without it, decoding into a reused
            // object would add to the old entries. A count of 0 leaves the list empty.
            m_listItem.Clear();
            for (int i = 0; i < nlistItemCount; ++i)
            {
                // Each entry is a new object, so no two list entries share state.
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItem.Add(item);
            }
            m_nMoney = DataIn.GetInt();
            m_nBindMB = DataIn.GetInt();
            ushort nDailyRewardsCount = DataIn.GetUShort();
            // Same replace-not-append rule as the first list, for the daily rewards.
            m_DailyRewards.Clear();
            for (int i = 0; i < nDailyRewardsCount; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_DailyRewards.Add(item);
            }
        }
    }
}
