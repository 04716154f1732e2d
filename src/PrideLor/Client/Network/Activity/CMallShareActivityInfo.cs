using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// The mall share activity: whether sharing is open, whether its reward was taken, the cloth
    /// positions a shared outfit counts by, and the activity's texts and tiers.
    /// </summary>
    public class CMallShareActivityInfo : CActivityCommonInfo
    {
        public bool m_IsOpenShare = false;
        public bool m_IsAlreadyGet = false;
        public List<byte> m_listRewardPart = new List<byte>();
        public CMallShareActivity m_MallShareInfo = new CMallShareActivity();

        public override void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            if (CheckSelfActivityType())
            {
                m_IsOpenShare = DataIn.GetBool();
                m_IsAlreadyGet = DataIn.GetBool();
                m_listRewardPart.Clear();
                UInt16 nNum = DataIn.GetUShort();
                for (int i = 0; i < nNum; i++)
                {
                    m_listRewardPart.Add(DataIn.GetByte());
                }
                m_MallShareInfo.doDecode(DataIn);
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_MallShare;
        }

        /// <summary>
        /// Whether a cloth at this position (ItemCloth_Type) counts for the activity.
        /// </summary>
        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutBool(m_IsOpenShare);
                DataOut.PutBool(m_IsAlreadyGet);
                DataOut.PutUShort((UInt16)m_listRewardPart.Count);
                for (int i = 0; i < m_listRewardPart.Count; i++)
                {
                    DataOut.PutByte(m_listRewardPart[i]);
                }
                m_MallShareInfo.doEncode(DataOut);
            }
        }

        public bool IsRewardPart(byte nClothPos)
        {
            return m_listRewardPart.Contains(nClothPos);
        }
    }
}
