/*
 * Process-wide store for the system settings the server sends, reached through the SysMgr
 * singleton. LoadSystemSetInfo reads the whole settings block in one pass, in a fixed field order
 * that must match the sender byte for byte. It rebuilds the function-switch table, the loading-ad
 * list, the heart-beat effects, the per-gender starter clothing and the experience cloth types.
 * DestroySysData returns most fields to their defaults. GetFunctionState, GetFresherCloth and
 * IsExperienceClothType answer queries from whatever the last load left in place.
 */
using System.Collections.Generic;
using PrideLor.Client.Network;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Room;

namespace PrideLor.Client.Network.SystemSetting
{
    /// <summary>
    /// 系统管理器类，维护系统性设置
    /// </summary>
    public class SystemManager
    {
        // 当前是否开放充值
        public bool m_RechargeOpen = false;
        // 当前是否开放首次充值
        public bool m_FirstRechargeOpen = false;

        // 删除公会最低贡献（万）
        public uint m_DanceGroupMinContri = 0;

        // 称为情侣的最低等级
        public ushort m_MinLevForCouple = 0;

        // 结婚要求的最低亲密度
        public int m_MinIntiForMarry = 0;

        //演播时长
        public int m_StudioActivityTime = 0;

        // 创建情侣时是否开启试探功能
        public bool m_InvitationIsOpen = false;
        
        //引导音乐
        public string m_GuideMusic = string.Empty;

        //角色走路类型
        public PlayerMoveType m_DefPlayerMoveType = PlayerMoveType.None;

        //loading AD
        public List<string> m_LoadingAD = new List<string>();

        public int m_RequiredLevelToLive = 0;

        //存储系统性守护开关信息： key --- 系统功能Id value-- 开关状态
        public Dictionary<ushort, bool> m_functionSwitchDic = new Dictionary<ushort, bool>();

        //投票卡道具id
        public uint m_VoteCard = 0;

        //缘分照片卡道具ID：
        public uint m_EncounterPhotoCard = 0;

        // 存储心跳特效配置表
        public List<HeartBeatEffectInfo> m_HeartBeatEffectInfo = new List<HeartBeatEffectInfo>();

        //客户端上传位置信息时间间隔
        public ushort m_nUpdateLBSPosInterval = 1000;

        //客户端获取分享、社交等文本信息
        public string m_strSocialShareText = string.Empty;
        public int m_nSocialShareRewardBindMCoin = 0;


        public int m_nRedEnvelopeValue = 0;

        /// <summary>
        /// Starter clothing sets, one per gender; both are filled back to back in
        /// LoadSystemSetInfo, the male set first, and GetFresherCloth chooses between them.
        /// </summary>
        private FresherCloth m_MaleCloth = new FresherCloth();
        private FresherCloth m_FemaleCloth = new FresherCloth();

        /// <summary>
        /// Maps a 1-based set number to the item IDs in that starter outfit.
        /// </summary>
        private class FresherCloth
        {
            private Dictionary<int, List<uint>> m_ItemDic = new Dictionary<int, List<uint>>();
            public FresherCloth()
            {
            }

            /// <summary>
            /// Example: a count of 2, then an inner count of 3 with items a, b and c, then an inner
            /// count of 0, produces key 1 mapped to [a, b, c] and key 2 mapped to an empty list.
            /// </summary>
            public void DoDecode(NetReadBuffer DataIn)
            {
                Clear();

                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    // Despite its name, this value is the number of item IDs that follow for this
                    // set.
                    ushort nID = DataIn.GetUShort();

                    List<uint> listItem = new List<uint>();
                    for (int j = 0; j < nID; j++)
                    {
                        listItem.Add(DataIn.GetUInt());
                    }
                    // Keys are assigned by position, starting at 1. They are unique within one
                    // decode because Clear runs first, so Add does not meet a duplicate key.
                    m_ItemDic.Add(i + 1, listItem);
                }
            }

            public void Clear()
            {
                m_ItemDic.Clear();
            }

            /// <summary>
            /// Returns null when no set has this number, for example id 0 or any id greater than
            /// the decoded count.
            /// </summary>
            public List<uint> GetCloth(int id)
            {
                List<uint> ret = null;
                m_ItemDic.TryGetValue(id, out ret);
                return ret;
            }
        }

        public ushort m_ExperienceMaxUsedTime = 0;
        public uint m_ExperienceCard = 0;
        List<byte> m_ListExperienceClothType = new List<byte>();

        // 单例模式
        private static SystemManager s_SysMgr = new SystemManager();

        /// <summary>
        /// The instance is created when the type initializes, so this getter never returns null.
        /// </summary>
        public static SystemManager SysMgr
        {
            get
            {
                return s_SysMgr;
            }
        }

        /// <summary>
        /// 读取系统配置信息
        /// </summary>
        /// <param name="DataIn">S2C_SC_System_Setting_Info</param>
        public void LoadSystemSetInfo(NetReadBuffer DataIn)
        {
            // The switch table is rebuilt from scratch: the entry count is read first, then
            // key/state pairs.
            m_functionSwitchDic.Clear();
            ushort size = DataIn.GetUShort();
            for (int i = 0; i < size; ++i )
            {
                ushort key = DataIn.GetUShort();
                bool state = DataIn.GetBool();
                // Dictionary.Add throws if the same key arrives twice in one block, which stops
                // the rest of the settings from loading.
                m_functionSwitchDic.Add(key, state);
            }
            m_FirstRechargeOpen = DataIn.GetBool();
            m_RechargeOpen = DataIn.GetBool();

            m_DanceGroupMinContri = DataIn.GetUInt();
            m_MinLevForCouple = DataIn.GetUShort();
            m_MinIntiForMarry = DataIn.GetInt();
            m_StudioActivityTime = DataIn.GetInt();
            m_InvitationIsOpen = DataIn.GetBool();
            m_GuideMusic = DataIn.GetPerfixString();

            // The byte is cast straight to PlayerMoveType, so a value with no named member is
            // still stored as-is.
            m_DefPlayerMoveType = (PlayerMoveType)DataIn.GetByte();
            m_LoadingAD.Clear();
            size = DataIn.GetUShort();
            // Each ad entry is one prefixed string; the list is cleared first, so reloading
            // replaces it rather than extending it.
            for (ushort i = 0; i < size; ++i)
            {
                string adIconName = DataIn.GetPerfixString();
                m_LoadingAD.Add(adIconName);
            }

            m_RequiredLevelToLive = DataIn.GetInt();
            m_VoteCard = DataIn.GetUInt();
            m_HeartBeatEffectInfo.Clear();
            size = DataIn.GetUShort();
            for (ushort i = 0; i < size; ++i)
            {
                // Each effect entry decodes its own fields from the shared buffer, so its layout
                // decides where the photo-card read that follows begins.
                HeartBeatEffectInfo tempInfo = new HeartBeatEffectInfo();
                tempInfo.doDecode(DataIn);
                m_HeartBeatEffectInfo.Add(tempInfo);
            }
            m_EncounterPhotoCard = DataIn.GetUInt();

            m_nUpdateLBSPosInterval = DataIn.GetUShort();
            m_strSocialShareText = DataIn.GetPerfixString();
            m_nSocialShareRewardBindMCoin = DataIn.GetInt();
            m_nRedEnvelopeValue = DataIn.GetInt();

            // The male set must come before the female set because both read from the same stream
            // in sequence.
            m_MaleCloth.DoDecode(DataIn);
            m_FemaleCloth.DoDecode(DataIn);

            m_ExperienceMaxUsedTime = DataIn.GetUShort();
            // Cleared before the reload so IsExperienceClothType only sees the types from this
            // block.
            m_ListExperienceClothType.Clear();
            size = DataIn.GetUShort();
            for (ushort i = 0; i < size; ++i)
            {
                m_ListExperienceClothType.Add(DataIn.GetByte());
            }

            // The last field in the block; anything read before it that is out of step shifts this
            // value too.
            m_ExperienceCard = DataIn.GetUInt();
        }

        /// <summary>
        /// 重置系统相关数据
        /// </summary>
        public void DestroySysData()
        {
            // The LBS interval goes back to 1000 rather than 0, matching its initializer.
            // m_RequiredLevelToLive and the experience cloth type list are left unchanged here;
            // the next LoadSystemSetInfo overwrites both.
            m_functionSwitchDic.Clear();
            m_RechargeOpen = false;
            m_FirstRechargeOpen = false;
            m_DanceGroupMinContri = 0;
            m_MinLevForCouple = 0;
            m_MinIntiForMarry = 0;
            m_StudioActivityTime = 0;
            m_InvitationIsOpen = false;
            m_GuideMusic = string.Empty;
            m_DefPlayerMoveType = PlayerMoveType.None;
            m_LoadingAD.Clear();
            m_VoteCard = 0;
            m_EncounterPhotoCard = 0;
            m_HeartBeatEffectInfo.Clear();
            m_nUpdateLBSPosInterval = 1000;
            m_strSocialShareText = string.Empty;
            m_nSocialShareRewardBindMCoin = 0;
            m_nRedEnvelopeValue = 0;

            m_MaleCloth.Clear();
            m_FemaleCloth.Clear();

            m_ExperienceMaxUsedTime = 0;
            m_ExperienceCard = 0;
        }
        #region 全局守护配置API
        /// <summary>
        /// A function whose key never arrived in the last load reports false, the same as a switch
        /// that was sent as off.
        /// </summary>
        public bool GetFunctionState(FunctionSwitch function)
        {
            ushort key = (ushort)function;
            if (m_functionSwitchDic.ContainsKey(key))
            {
                return m_functionSwitchDic[key];
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Passes the null from GetCloth straight through when the requested set number does not
        /// exist for that gender.
        /// </summary>
        public List<uint> GetFresherCloth(int id, bool isBoy)
        {
            List<uint> item = null;
            if (isBoy)
            {
                item = m_MaleCloth.GetCloth(id);
            }
            else
            {
                item = m_FemaleCloth.GetCloth(id);
            }

            return item;
        }

        /// <summary>
        /// Linear scan of the types from the last load; an empty list means every type returns
        /// false.
        /// </summary>
        public bool IsExperienceClothType(byte clothType)
        {
            for (int i = 0; i < m_ListExperienceClothType.Count; ++i)
            {
                if(clothType == m_ListExperienceClothType[i])
                {
                    return true;
                }
            }

            return false;
        }
    }
}
