/*
 * Represents a use-function quest condition made of a function code, a ushort count and an int
 * parameter, stored and restored through XQFileStream in that order. It also turns the function
 * code into a display text. The texts come from a private, lazily created holder that fetches each
 * one through SystemTips.GetTipsContent by key the first time a matched text is needed.
 * GetFunctionName maps each listed CompleteUseFunction value to its text and returns an empty
 * string for any other value.
 */
using System;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteUseFunction : IQuestComplete
    {
        /// <summary>
        /// Held as the enum in memory but stored as a single byte, so only codes from 0 to 255
        /// survive a Save and Load.
        /// </summary>
        private CompleteUseFunction m_Function;
        /// <summary>
        /// A ushort count, written immediately after the function byte.
        /// </summary>
        private ushort m_Times;
        /// <summary>
        /// An int parameter and the last field of the record. This class only stores it, serializes
        /// it and exposes it through Param.
        /// </summary>
        private int m_Param;
        #region 
        /// <summary>
        /// Holds every display text that GetFunctionName can return. Each field initializer calls
        /// SystemTips.GetTipsContent once, when the single instance is built, so the whole table is
        /// fetched together on first use. Later calls reuse those strings instead of asking
        /// SystemTips again.
        /// </summary>
        private class ConstString
        {
            public string cs_ChangeName = SystemTips.GetTipsContent("Quest_cs_ChangeName");
            public string cs_ChangeDescribe = SystemTips.GetTipsContent("Quest_cs_ChangeDescribe");
            public string cs_ChangeTitle = SystemTips.GetTipsContent("Quest_cs_ChangeTitle");
            public string cs_ChangeSpecialTitle = SystemTips.GetTipsContent("Quest_cs_ChangeSpecialTitle");
            public string cs_BuyItem = SystemTips.GetTipsContent("Quest_cs_BuyItem");
            public string cs_UseLucky = SystemTips.GetTipsContent("Quest_cs_UseLucky");
            public string cs_ChargeTurntable = SystemTips.GetTipsContent("Quest_cs_ChargeTurntable");
            public string cs_TenLucky = SystemTips.GetTipsContent("Quest_cs_TenLucky");
            public string cs_SaveImage = SystemTips.GetTipsContent("Quest_cs_SaveImage");
            public string cs_ReceiveVIP = SystemTips.GetTipsContent("Quest_cs_ReceiveVIP");
            public string cs_CreateRoom = SystemTips.GetTipsContent("Quest_cs_CreateRoom");
            public string cs_PhotographSingle = SystemTips.GetTipsContent("Quest_cs_PhotographSingle");
            public string cs_PhotographLover = SystemTips.GetTipsContent("Quest_cs_PhotographLover");
            public string cs_PhotographMuti = SystemTips.GetTipsContent("Quest_cs_PhotographMuti");
            public string cs_SharePhoto = SystemTips.GetTipsContent("Quest_cs_SharePhoto");
            public string cs_PhotographSuccess = SystemTips.GetTipsContent("Quest_cs_PhotographSuccess");
            public string cs_UploadPhotograph = SystemTips.GetTipsContent("Quest_cs_UploadPhotograph");
            public string cs_SendDanceRequire = SystemTips.GetTipsContent("Quest_cs_SendDanceRequire");
            public string cs_RewardSevenDay = SystemTips.GetTipsContent("Quest_cs_RewardSevenDay");
            public string cs_RewardCheckIn = SystemTips.GetTipsContent("Quest_cs_RewardCheckIn");
            public string cs_RewardReCheckIn = SystemTips.GetTipsContent("Quest_cs_RewardReCheckIn");
            public string cs_OpenMall = SystemTips.GetTipsContent("Quest_cs_OpenMall");
            public string cs_AddFriend = SystemTips.GetTipsContent("Quest_cs_AddFriend");

            /// <summary>
            /// The guide texts follow the same pattern: each key is the field name with the cs_
            /// prefix replaced by Quest_cs_.
            /// </summary>
            public string cs_WatchGuideTradition = SystemTips.GetTipsContent("Quest_cs_WatchGuideTradition");
            public string cs_WatchGuideOsu = SystemTips.GetTipsContent("Quest_cs_WatchGuideOsu");
            public string cs_WatchGuideRhythm = SystemTips.GetTipsContent("Quest_cs_WatchGuideRhythm");
            public string cs_WatchGuideADB = SystemTips.GetTipsContent("Quest_cs_WatchGuideADB");
            public string cs_WatchGuideRainBow = SystemTips.GetTipsContent("Quest_cs_WatchGuideRainBow");
            public string cs_WatchGuideSuperOsu = SystemTips.GetTipsContent("Quest_cs_WatchGuideSuperOsu");
            
            /// <summary>
            /// Created on the first access to Instance and reused after that. Nothing in this class
            /// resets it, so tip texts changed in SystemTips afterwards are not picked up.
            /// </summary>
            private static ConstString mInstance = null;
            public static ConstString Instance
            {
                get
                {
                    if (mInstance == null)
                    {
                        mInstance = new ConstString();
                    }
                    return mInstance;
                }
            }
        }
        #endregion
        public QuestCompleteUseFunction()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_UseFunction; }
        }
        /// <summary>
        /// Reads the fields in the same order Save writes them: the function byte, then Times as a
        /// ushort, then Param as an int.
        /// </summary>
        public override void Load(XQFileStream xFs)
        {
            byte _function = 0;
            // Read into a byte local first, because the field is an enum and ReadByte fills a byte
            // by reference.
            xFs.ReadByte(ref _function);
            // The cast does not validate the code. A value with no named CompleteUseFunction
            // member is kept as is and later yields an empty name.
            m_Function = (CompleteUseFunction)_function;
            xFs.ReadUShort(ref m_Times);
            xFs.ReadInt(ref m_Param);
        }
        public override void Save(XQFileStream xFs)
        {
            // Casting back to byte keeps the record one byte wide, matching Load.
            xFs.WriteByte((byte)m_Function);
            xFs.WriteUShort(m_Times);
            xFs.WriteInt(m_Param);
        }
        public CompleteUseFunction Function
        {
            get { return m_Function; }
            set { m_Function = value; }
        }
        public ushort Times
        {
            get { return m_Times; }
            set { m_Times = value; }
        }
        public int Param
        {
            get { return m_Param; }
            set { m_Param = value; }
        }
        /// <summary>
        /// Looks the code up in the ConstString table and touches Instance only on a matched case.
        /// For example, UF_OpenMall returns the text fetched for the Quest_cs_OpenMall key, and
        /// that first matched call builds the whole table.
        /// </summary>
        public string GetFunctionName()
        {
            switch (m_Function)
            {
                case CompleteUseFunction.UF_ChangeName:
                    return ConstString.Instance.cs_ChangeName;
                case CompleteUseFunction.UF_ChangeDescribe:
                    return ConstString.Instance.cs_ChangeDescribe;
                case CompleteUseFunction.UF_ChangeTitle:
                    return ConstString.Instance.cs_ChangeTitle;
                case CompleteUseFunction.UF_ChangeSpecialTitle:
                    return ConstString.Instance.cs_ChangeSpecialTitle;
                case CompleteUseFunction.UF_BuyItem:
                    return ConstString.Instance.cs_BuyItem;
                case CompleteUseFunction.UF_UseLucky:
                    return ConstString.Instance.cs_UseLucky;
                case CompleteUseFunction.UF_ChargeTurntable:
                    return ConstString.Instance.cs_ChargeTurntable;
                case CompleteUseFunction.UF_TenLucky:
                    return ConstString.Instance.cs_TenLucky;
                case CompleteUseFunction.UF_SaveImage:
                    return ConstString.Instance.cs_SaveImage;
                case CompleteUseFunction.UF_ReceiveVIP:
                    return ConstString.Instance.cs_ReceiveVIP;
                case CompleteUseFunction.UF_CreateRoom:
                    return ConstString.Instance.cs_CreateRoom;
                case CompleteUseFunction.UF_PhotographSingle:
                    return ConstString.Instance.cs_PhotographSingle;
                case CompleteUseFunction.UF_PhotographLover:
                    return ConstString.Instance.cs_PhotographLover;
                case CompleteUseFunction.UF_PhotographMuti:
                    return ConstString.Instance.cs_PhotographMuti;
                case CompleteUseFunction.UF_SharePhoto:
                    return ConstString.Instance.cs_SharePhoto;
                case CompleteUseFunction.UF_PhotographSuccess:
                    return ConstString.Instance.cs_PhotographSuccess;
                case CompleteUseFunction.UF_UploadPhotograph:
                    return ConstString.Instance.cs_UploadPhotograph;
                case CompleteUseFunction.UF_SendDanceRequire:
                    return ConstString.Instance.cs_SendDanceRequire;
                case CompleteUseFunction.UF_RewardSevenDay:
                    return ConstString.Instance.cs_RewardSevenDay;
                case CompleteUseFunction.UF_RewardCheckIn:
                    return ConstString.Instance.cs_RewardCheckIn;
                case CompleteUseFunction.UF_RewardReCheckIn:
                    return ConstString.Instance.cs_RewardReCheckIn;
                case CompleteUseFunction.UF_OpenMall:
                    return ConstString.Instance.cs_OpenMall;
                case CompleteUseFunction.UF_AddFriend:
                    return ConstString.Instance.cs_AddFriend;
                case CompleteUseFunction.UF_WatchGuideTradition:
                    return ConstString.Instance.cs_WatchGuideTradition;
                case CompleteUseFunction.UF_WatchGuideOsu:
                    return ConstString.Instance.cs_WatchGuideOsu;
                case CompleteUseFunction.UF_WatchGuideRhythm:
                    return ConstString.Instance.cs_WatchGuideRhythm;
                case CompleteUseFunction.UF_WatchGuideADB:
                    return ConstString.Instance.cs_WatchGuideADB;
                case CompleteUseFunction.UF_WatchGuideRainBow:
                    return ConstString.Instance.cs_WatchGuideRainBow;
                case CompleteUseFunction.UF_WatchGuideSuperOsu:
                    return ConstString.Instance.cs_WatchGuideSuperOsu;
            }
            // Any code without a case, including unnamed values cast in Load, gives an empty
            // string and never builds the string table.
            return String.Empty;
        }
    }
}
