using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// Online-time event: tier m_CurIndex (1-based; 0 when all are taken) can be claimed once
    /// m_nRemainTime seconds have passed since it was received.
    /// </summary>
    public class OnLineTimeRewardInfo : CActivityCommonInfo
    {
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public UInt16 m_CurIndex;
        public UInt32 m_nRemainTime;
        public List<RewardItemAndMoney> m_ListReward = new List<RewardItemAndMoney>();

        private float m_fRecvTime;

        override public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            if (CheckSelfActivityType())
            {
                m_strTitle = DataIn.GetPerfixString();
                m_strContent = DataIn.GetPerfixString();
                m_ListReward.Clear();
                UInt16 nNum = DataIn.GetUShort();
                for (int i = 0; i < nNum; i++)
                {
                    RewardItemAndMoney reward = new RewardItemAndMoney();
                    reward.doDecode(DataIn);
                    m_ListReward.Add(reward);
                }
                OnLineRewardInfo next = new OnLineRewardInfo();
                next.doDecode(DataIn);
                SetNextReward(next);
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_OnLineTime;
        }

        /// <summary>
        /// Takes the next tier and its waiting time from the server and starts counting.
        /// </summary>
        public void SetNextReward(OnLineRewardInfo info)
        {
            m_CurIndex = info.m_nIndex;
            m_nRemainTime = info.m_nRemainTime;
            m_fRecvTime = UnityEngine.Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Seconds still to wait for the current tier, a part of a second counted as a whole one (so that the tier
        /// is offered only once the server counts its time as passed).
        /// </summary>
        public uint GetRemainTime()
        {
            float passed = UnityEngine.Time.realtimeSinceStartup - m_fRecvTime;
            return passed >= m_nRemainTime ? 0u : (uint)Math.Ceiling(m_nRemainTime - passed);
        }

        public bool CanGetReward()
        {
            return m_CurIndex != 0 && GetRemainTime() == 0;
        }

        /// <summary>
        /// The remaining time written is what is left now (GetRemainTime).
        /// </summary>
        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutString(m_strTitle);
                DataOut.PutString(m_strContent);
                int n = m_ListReward == null ? 0 : m_ListReward.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    RewardWire.EncodeItemAndMoney(DataOut, m_ListReward[i]);
                }
                OnLineRewardInfo next = new OnLineRewardInfo();
                next.m_nIndex = m_CurIndex;
                next.m_nRemainTime = m_nRemainTime;
                next.doEncode(DataOut);
            }
        }
    }
}
