/*
 * Hourly online activity record. After the common activity part, and only when the type is hourly
 * online, it carries a title, a text and a ushort-counted list of HourlyOnlineItem entries. Each
 * entry holds a start and end time, a trigger hour and minute, a reward list and money. Encode and
 * decode walk the same order. Times travel as unsigned seconds, converted through CommonFunc when
 * read and through RewardWire when written.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// Hourly online event: at each trigger time within its dates, players online get the items
    /// and money of that entry.
    /// </summary>
    public class HourlyOnlineActivityInfo : CActivityCommonInfo
    {
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public List<HourlyOnlineItem> m_ListHourlyOnlineInfo = new List<HourlyOnlineItem>();

        override public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            if (CheckSelfActivityType())
            {
                m_strTitle = DataIn.GetPerfixString();
                m_strContent = DataIn.GetPerfixString();
                // Cleared only inside the type check, so a record of another type keeps whatever
                // entries it already had.
                m_ListHourlyOnlineInfo.Clear();
                UInt16 nNum = DataIn.GetUShort();
                for (int i = 0; i < nNum; i++)
                {
                    HourlyOnlineItem item = new HourlyOnlineItem();
                    item.doDecode(DataIn);
                    m_ListHourlyOnlineInfo.Add(item);
                }
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)ActivityType.Activity_HourlyOnline;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutString(m_strTitle);
                DataOut.PutString(m_strContent);
                // A null list is written as count 0 and a null entry as a default item, which
                // keeps the count equal to the number of entries written.
                int n = m_ListHourlyOnlineInfo == null ? 0 : m_ListHourlyOnlineInfo.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    (m_ListHourlyOnlineInfo[i] ?? new HourlyOnlineItem()).doEncode(DataOut);
                }
            }
        }
    }

    /// <summary>
    /// One hourly entry: its dates (seconds since 1970 on the wire), trigger time and rewards.
    /// </summary>
    public class HourlyOnlineItem
    {
        public DateTime m_datetimeStart;
        public DateTime m_datetimeEnd;
        /// <summary>
        /// Together with m_nTriggerMin this gives the trigger time of day; both are raw bytes with
        /// no range check here.
        /// </summary>
        public byte m_nTriggerHour;
        public byte m_nTriggerMin;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public int m_nMoney;

        public void doDecode(NetReadBuffer DataIn)
        {
            // The uint is cast to int before conversion, to match the parameter type of
            // CommonFunc.GetDateTimeByInt32From1970.
            m_datetimeStart = CommonFunc.GetDateTimeByInt32From1970((int)DataIn.GetUInt());
            m_datetimeEnd = CommonFunc.GetDateTimeByInt32From1970((int)DataIn.GetUInt());
            m_nTriggerHour = DataIn.GetByte();
            m_nTriggerMin = DataIn.GetByte();
            m_listItem.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItem.Add(item);
            }
            m_nMoney = DataIn.GetInt();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(RewardWire.Seconds1970(m_datetimeStart));
            DataOut.PutUInt(RewardWire.Seconds1970(m_datetimeEnd));
            // Hour and minute take one byte each, hour first.
            DataOut.PutByte(m_nTriggerHour);
            DataOut.PutByte(m_nTriggerMin);
            RewardWire.EncodeList(DataOut, m_listItem);
            DataOut.PutInt(m_nMoney);
        }
    }
}
