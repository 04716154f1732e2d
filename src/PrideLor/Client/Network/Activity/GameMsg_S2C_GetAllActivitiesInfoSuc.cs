/*
 * Server reply that packs the state of every activity panel into one body. Each field is an
 * activity object created up front. doDecode hands the same buffer to each object in turn, so each
 * must consume exactly its own bytes for the next one to start in the right place. doEncode calls
 * the same objects in the same sequence.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetAllActivitiesInfoSuc : GameMsgBase
    {
        /// <summary>
        /// The fields are declared in a different order from the wire: m_proprietaryInfo is
        /// declared seventh but is read and written last, after the medal buy-item data.
        /// </summary>
        public ChargeRewardActivityInfo m_ChargeReward = new ChargeRewardActivityInfo();
        public ItemRewardActivityInfo m_ItemReward = new ItemRewardActivityInfo();
        public HourlyOnlineActivityInfo m_HourlyOnline = new HourlyOnlineActivityInfo();
        public PlainTextActivityInfo m_PlainText = new PlainTextActivityInfo();
        public OnLineTimeRewardInfo m_OnLineTime = new OnLineTimeRewardInfo();
        public FresherRewardData m_FresherRewardDataInfo = new FresherRewardData();
        public ProprietaryActivityInfo m_proprietaryInfo = new ProprietaryActivityInfo();
        public SpendRewardActivityInfo m_SpendReward = new SpendRewardActivityInfo();
        public CMallShareActivityInfo m_MallShareActivityInfo = new CMallShareActivityInfo();
        public CStudioShareActivityInfo m_StudioShareActivitiInfo = new CStudioShareActivityInfo();
        public CumulativeSpendForMedalActivityData m_MedalSpendActivitiInfo = new CumulativeSpendForMedalActivityData();
        public BuyItemGotMedalActivityData m_MedalBuyItemActivitiInfo = new BuyItemGotMedalActivityData();

        public GameMsg_S2C_GetAllActivitiesInfoSuc() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetAllActivitiesInfoSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // This call sequence is the wire layout, and inserting or moving a call shifts every
            // later field. Activities derived from CActivityCommonInfo, such as
            // ChargeRewardActivityInfo, read their body only when their own type check passes
            // after the base part.
            m_ChargeReward.doDecode(DataIn);
            m_ItemReward.doDecode(DataIn);
            m_HourlyOnline.doDecode(DataIn);
            m_PlainText.doDecode(DataIn);
            m_OnLineTime.doDecode(DataIn);
            m_FresherRewardDataInfo.doDecode(DataIn);
            m_SpendReward.doDecode(DataIn);
            m_MallShareActivityInfo.doDecode(DataIn);
            m_StudioShareActivitiInfo.doDecode(DataIn);
            m_MedalSpendActivitiInfo.doDecode(DataIn);
            m_MedalBuyItemActivitiInfo.doDecode(DataIn);
            m_proprietaryInfo.doDecode(DataIn);

            return true;
        }
        /// <summary>
        /// Must call the objects in exactly the order that doDecode reads them.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_ChargeReward.doEncode(DataOut);
            m_ItemReward.doEncode(DataOut);
            m_HourlyOnline.doEncode(DataOut);
            m_PlainText.doEncode(DataOut);
            m_OnLineTime.doEncode(DataOut);
            m_FresherRewardDataInfo.doEncode(DataOut);
            m_SpendReward.doEncode(DataOut);
            m_MallShareActivityInfo.doEncode(DataOut);
            m_StudioShareActivitiInfo.doEncode(DataOut);
            m_MedalSpendActivitiInfo.doEncode(DataOut);
            m_MedalBuyItemActivitiInfo.doEncode(DataOut);
            m_proprietaryInfo.doEncode(DataOut);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetAllActivitiesInfoSuc();
        }
    }
}
