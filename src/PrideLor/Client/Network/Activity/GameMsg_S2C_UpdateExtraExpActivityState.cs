/*
 * Server message that reports one extra experience activity's state. It carries an Int32 ID, an
 * opening flag, start hour and minute, stop hour and minute, and a UInt16 experience rate, read
 * and written in that order. Each time part is a separate byte, so a start of 20:30 travels as the
 * bytes 20 and 30.
 */
using PrideLor.Client.Network;
using System;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 更新经验活动的开启状态
    /// </summary>
    public class GameMsg_S2C_UpdateExtraExpActivityState : GameMsgBase
    {
        /// <summary>
        /// 活动ID
        /// </summary>
        public int m_nActivityID;

        /// <summary>
        /// 是否开启，被删除就是false
        /// </summary>
        public bool m_bOpening;

        /// <summary>
        /// 开始时间(时)
        /// </summary>
        public byte m_nStartHour;

        /// <summary>
        /// 开始时间(分)
        /// </summary>
        public byte m_nStartMinute;

        /// <summary>
        /// 结束时间(时)
        /// </summary>
        public byte m_nStopHour;

        /// <summary>
        /// 结束时间(分)
        /// </summary>
        public byte m_nStopMinute;

        /// <summary>
        /// 经验加成比率
        /// </summary>
        public UInt16 m_nRewardExpRate;

        public GameMsg_S2C_UpdateExtraExpActivityState()
            : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpdateExtraExpActivityState)
        {
        }

        /// <summary>
        /// Decode reads every field whatever m_bOpening holds, so a closed activity still carries
        /// its times and rate.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nActivityID = DataIn.GetInt();
            m_bOpening = DataIn.GetBool();
            m_nStartHour = DataIn.GetByte();
            m_nStartMinute = DataIn.GetByte();
            m_nStopHour = DataIn.GetByte();
            m_nStopMinute = DataIn.GetByte();
            // The rate is taken as a raw UInt16; this message does not scale or convert it.
            m_nRewardExpRate = DataIn.GetUShort();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nActivityID);
            DataOut.PutBool(m_bOpening);
            DataOut.PutByte(m_nStartHour);
            DataOut.PutByte(m_nStartMinute);
            DataOut.PutByte(m_nStopHour);
            DataOut.PutByte(m_nStopMinute);
            DataOut.PutUShort(m_nRewardExpRate);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateExtraExpActivityState();
        }
    }
}
