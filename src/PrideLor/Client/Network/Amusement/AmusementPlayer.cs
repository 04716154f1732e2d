/*
 * Holds one player's state in an amusement room as carried on the wire. The state covers identity,
 * dance-group and VIP display data, transform, move type, orientation and position, nested item
 * and gene packets, an optional pet and a list of medals. DoDecode and DoEncode walk the fields in
 * the same order, so the two must change together. GetBriefAttr turns a decoded player into a
 * BriefAttr, folding the medal list into a map keyed by medal type.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 娱乐房间玩家信息
    /// </summary>
    public class AmusementPlayer
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public uint m_RoleId;

        /// <summary>
        /// 角色名
        /// </summary>
        public string m_RoleName = String.Empty;

        /// <summary>
        /// 是不是房主
        /// </summary>
        public bool m_IsHost;

        /// <summary>
        /// 角色性别
        /// </summary>
        public byte m_RoleSex;

        /// <summary>
        /// 角色肤色编号
        /// </summary>
        public byte m_RoleSkin;

        /// <summary>
        /// 舞团职位
        /// </summary>
        public byte m_DanceGroupPos;

        /// <summary>
        /// 舞团名
        /// </summary>
        public string m_DanceGroupName = String.Empty;

        /// <summary>
        /// 团徽Id
        /// </summary>
        public ushort m_DanceGroupBadgeId;

        /// <summary>
        /// 团徽特效Id
        /// </summary>
        public ushort m_DanceGroupEffectId;

        /// <summary>
        /// 是不是VIP
        /// </summary>
        public bool m_IsVIP;

        /// <summary>
        /// VIP等级
        /// </summary>
        public ushort m_VIPLevel;

        /// <summary>
        /// 勋章列表
        /// </summary>
        public List<Medal.MedalDisplayInfo> m_listMedalInfo = new List<Medal.MedalDisplayInfo>();

        /// <summary>
        /// 变身id
        /// </summary>
        public ushort m_nTransformId = 0;
        
        /// <summary>
        /// 角色当前移动标记
        /// </summary>
        public byte m_nMoveType;

        /// <summary>
        /// orient
        /// </summary>
        public float m_fOrient; 

        /// <summary>
        /// pos[3]
        /// </summary>
        public float m_fPosX; 
        /// <summary>
        /// pos[3]
        /// </summary>
        public float m_fPosY;
        /// <summary>
        /// pos[3]
        /// </summary>
        public float m_fPosZ;

        /// <summary>
        /// ItemPacket
        /// </summary>
        public NetReadBuffer m_ItemPacket;

        /// <summary>
        /// GenePacket
        /// </summary>
        public NetReadBuffer m_GenePacket;

        /// <summary>
        /// 持续动作 packed, 如果非0, 客户端需要先设置动作, 再设置道具
        /// </summary>
        public int m_PoseAniID;

        /// <summary>
        /// 使用道具的索引，-1表示无
        /// </summary>
        public int m_ItemIndex;

        /// <summary>
        /// 是不是发起邀请方(转发才会用到)
        /// </summary>
        public bool m_IsInviter;

        /// <summary>
        /// 是否携带宠物
        /// </summary>
        public PrideLor.Client.Network.Pet.PlayerPet m_PlayerPet;

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public void DoDecode(NetReadBuffer DataIn)
        {
            // Field order here is the wire layout: id, name, host flag, sex, skin, group position
            // and name, badge and effect ids, VIP flag and level, move type, transform id, then
            // orientation and the three position floats.
            m_RoleId = DataIn.GetUInt();
            m_RoleName = DataIn.GetPerfixString();
            m_IsHost = DataIn.GetBool();
            m_RoleSex = DataIn.GetByte();
            m_RoleSkin = DataIn.GetByte();
            m_DanceGroupPos = DataIn.GetByte();
            m_DanceGroupName = DataIn.GetPerfixString();
            m_DanceGroupBadgeId = DataIn.GetUShort();
            m_DanceGroupEffectId = DataIn.GetUShort();
            m_IsVIP = DataIn.GetBool();
            m_VIPLevel = DataIn.GetUShort();
            m_nMoveType = DataIn.GetByte();
            m_nTransformId = DataIn.GetUShort();
            
            m_fOrient = DataIn.GetFloat();
            m_fPosX = DataIn.GetFloat();
            m_fPosY = DataIn.GetFloat();
            m_fPosZ = DataIn.GetFloat();
            
            // Each packet is read as a byte block and wrapped in its own NetReadBuffer for later
            // reading; when GetFixLenBytes gives null, the field keeps whatever it held before.
            byte[] bRaw = DataIn.GetFixLenBytes();
            if (bRaw != null)
            {
                m_ItemPacket = new NetReadBuffer(bRaw);
            }

            byte[] gRaw = DataIn.GetFixLenBytes();
            if (gRaw != null)
            {
                m_GenePacket = new NetReadBuffer(gRaw);
            }

            // A bool says whether a pet body follows. When it is false no pet bytes are read and
            // m_PlayerPet is left unchanged.
            bool isHasPet = DataIn.GetBool();
            if (isHasPet)
            {
                m_PlayerPet = new PrideLor.Client.Network.Pet.PlayerPet();
                m_PlayerPet.DoDecode(DataIn);
            }

            // Medals are appended to the existing list, so decoding twice into one instance
            // repeats them.
            ushort medalCount = DataIn.GetUShort();
            for (int i = 0; i < medalCount; i++)
            {
                Medal.MedalDisplayInfo medalInfo = new Medal.MedalDisplayInfo();
                medalInfo.doDecode(DataIn);
                m_listMedalInfo.Add(medalInfo);    
            }
        }

        /// <summary>
        /// 转换为简要信息
        /// </summary>
        /// <returns>简要信息</returns>
        public BriefAttr GetBriefAttr()
        {
            BriefAttr player = new BriefAttr();
            player.m_nRoleID = m_RoleId;
            player.m_strRoleName = m_RoleName;
            // Sex byte 1 maps to boy; every other value, 0 included, maps to not boy.
            player.m_bIsBoy = m_RoleSex == 1 ? true : false;
            player.m_nSkinColor = m_RoleSkin;
            player.m_strDanceGroup = m_DanceGroupName;
            player.m_nDanceGroupPos = m_DanceGroupPos;
            // Badge and effect ids are ushort here but byte in BriefAttr, so only the low 8 bits
            // survive; for example, 300 becomes 44.
            player.m_nBadgeId = (byte)m_DanceGroupBadgeId;
            player.m_nEffectId = (byte)m_DanceGroupEffectId;
            player.m_bIsVIP = m_IsVIP;
            player.m_nVIPLevel = m_VIPLevel;
            player.m_nTransformId = m_nTransformId;
            // The first icon seen for each medal type is kept; any later medal of the same type is
            // only logged and left out of the map.
            for (int i = 0; i < m_listMedalInfo.Count; i++)
            {
                byte mType = m_listMedalInfo[i].m_nType;
                if (!player.m_dicMedals.ContainsKey(mType))
                {
                    player.m_dicMedals.Add(mType, m_listMedalInfo[i].m_strIcon);
                }
                else 
                {
                   UnityEngine.Debug.Log("AmusementPlayer GetBriefAttr, Medal Type has same key: " + mType);
                }
            }
            return player;
        }

        /// <summary>
        /// Writes the fields in DoDecode's order, so an encoded player decodes back into the same
        /// layout.
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutString(m_RoleName);
            DataOut.PutBool(m_IsHost);
            DataOut.PutByte(m_RoleSex);
            DataOut.PutByte(m_RoleSkin);
            DataOut.PutByte(m_DanceGroupPos);
            DataOut.PutString(m_DanceGroupName);
            DataOut.PutUShort(m_DanceGroupBadgeId);
            DataOut.PutUShort(m_DanceGroupEffectId);
            DataOut.PutBool(m_IsVIP);
            DataOut.PutUShort(m_VIPLevel);
            DataOut.PutByte(m_nMoveType);
            DataOut.PutUShort(m_nTransformId);
            DataOut.PutFloat(m_fOrient);
            DataOut.PutFloat(m_fPosX);
            DataOut.PutFloat(m_fPosY);
            DataOut.PutFloat(m_fPosZ);
            // A missing packet is passed to PutFixLenBytes as null rather than skipped.
            DataOut.PutFixLenBytes(m_ItemPacket == null ? null : m_ItemPacket.getBuffer());
            DataOut.PutFixLenBytes(m_GenePacket == null ? null : m_GenePacket.getBuffer());
            // The pet flag comes from whether a pet exists, matching the bool DoDecode reads
            // before the pet body.
            DataOut.PutBool(m_PlayerPet != null);
            if (m_PlayerPet != null)
            {
                m_PlayerPet.DoEncode(DataOut);
            }
            // A null medal list counts as 0. A null entry is written as a default
            // MedalDisplayInfo, so the number of encoded medals always matches the count.
            int n = m_listMedalInfo == null ? 0 : m_listMedalInfo.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_listMedalInfo[i] ?? new Medal.MedalDisplayInfo()).doEncode(DataOut);
            }
        }
    }
}
