/*
 * Defines the binary message bodies for the pet feature: hatching eggs in an incubator, listing
 * and renaming pets, choosing the carried pet, raising quality, evolving, feeding and training
 * skills. Shared records (PetBaseInfo, PlayerPetSkill, PetSkillInfo, PetExchangeMsgInfos) each
 * pair a DoDecode that reads fields one after another from a NetReadBuffer with a DoEncode that
 * writes the same fields in the same order to a NetWriteBuffer. Each GameMsg_ class passes its
 * Protocol value to GameMsgBase and overrides doEncode/doDecode, and many responses embed a whole
 * PetBaseInfo. Lists go on the wire as a ushort count followed by that many records. Several
 * responses carry their body only when the error byte is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrideLor.Client.Network.Pet
{
    /// <summary>
    /// 宠物的基本信息
    /// </summary>
    public class PetBaseInfo
    {
        public UInt32 m_nPetID = 0;
        public UInt16 m_nPetTypeID = 0;
        public string m_strPetOrgName = string.Empty;
        public string m_strPetNickname = string.Empty;
        public byte m_nPotential = 0;
        public byte m_nPetAttribute = 0;
        public UInt16 m_nPetLevel = 0;
        public UInt16 m_nPetMaxLevel = 0;
        public UInt32 m_nPetCurExp = 0;
        public UInt32 m_nPetMaxExpCurLevel = 0;
        public UInt16 m_nPetCurEndurance = 0;
        public UInt16 m_nPetMaxEndurance = 0;
        public float m_nRecoveryTime = 0;
        public bool m_bCanImproveQuality = false;
        public byte m_nPetQuality = 0;
        public bool m_bCanUpgrade = false;
        public byte m_nPetUpgradeProgress = 0;
        public byte m_nSkillResetMoneyType = 0;
        public UInt32 m_nSkillResetMoneyCount = 0;
        /// <summary>
        /// These two ints are decoded and encoded on their own, apart from the ushort lengths
        /// written before the skill lists. Nothing here makes them equal m_listDanceSkill.Count or
        /// m_listFightSkill.Count.
        /// </summary>
        public int m_nDanceSkillCount = 0;
        public int m_nFightSkillCount = 0;
        /// <summary>
        /// Both lists start non-null, so GetAllLearnedSkillList and DoEncode can read them without
        /// a null check. SetPetSkill replaces them with whatever lists the PlayerPetSkill holds.
        /// </summary>
        public List<PetSkillInfo> m_listDanceSkill = new List<PetSkillInfo>();
        public List<PetSkillInfo> m_listFightSkill = new List<PetSkillInfo>();

        public PetBaseInfo()
        { }

        /// <summary>
        /// Reads the record strictly in sequence, because each Get call advances the buffer: 21
        /// fixed fields, then the dance-skill list, then the fight-skill list. The order must stay
        /// identical to DoEncode or every later field is misread. Decoded skills are appended to
        /// the existing lists, so the method expects a freshly constructed instance.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nPetID = DataIn.GetUInt();
            m_nPetTypeID = DataIn.GetUShort();
            // Both name strings are read with GetPerfixString, the reading counterpart of the
            // PutString calls in DoEncode.
            m_strPetOrgName = DataIn.GetPerfixString();
            m_strPetNickname = DataIn.GetPerfixString();
            m_nPotential = DataIn.GetByte();
            m_nPetAttribute = DataIn.GetByte();
            m_nPetLevel = DataIn.GetUShort();
            m_nPetMaxLevel = DataIn.GetUShort();
            m_nPetCurExp = DataIn.GetUInt();
            m_nPetMaxExpCurLevel = DataIn.GetUInt();
            m_nPetCurEndurance = DataIn.GetUShort();
            m_nPetMaxEndurance = DataIn.GetUShort();
            // The recovery time crosses the wire as a float through GetFloat/PutFloat, even though
            // it sits among integer fields.
            m_nRecoveryTime = DataIn.GetFloat();
            m_bCanImproveQuality = DataIn.GetBool();
            m_nPetQuality = DataIn.GetByte();
            m_bCanUpgrade = DataIn.GetBool();
            m_nPetUpgradeProgress = DataIn.GetByte();
            m_nSkillResetMoneyType = DataIn.GetByte();
            m_nSkillResetMoneyCount = DataIn.GetUInt();
            // These counts come before the lists and are read regardless of how many skills
            // actually follow.
            m_nDanceSkillCount = DataIn.GetInt();
            m_nFightSkillCount = DataIn.GetInt();

            // A ushort length precedes the dance skills. For example, a value of 2 is followed by
            // two complete PetSkillInfo records, each consumed by PetSkillInfo.DoDecode. A value
            // of 0 reads nothing more and leaves the list as it was.
            UInt16 listCount = DataIn.GetUShort();
            for (int i = 0; i < listCount; i++)
            {
                PetSkillInfo skillElem = new PetSkillInfo();
                skillElem.DoDecode(DataIn);
                m_listDanceSkill.Add(skillElem);
            }

            // The fight-skill length can only be read after every dance-skill record has been
            // consumed, since it follows them directly in the buffer.
            listCount = DataIn.GetUShort();
            for (int i = 0; i < listCount; i++)
            {
                PetSkillInfo skillElem = new PetSkillInfo();
                skillElem.DoDecode(DataIn);
                m_listFightSkill.Add(skillElem);
            }
        }

        /// <summary>
        /// Builds a new list with the dance skills first and the fight skills after. The list is
        /// new, but it holds the same PetSkillInfo objects, so changing an element through it also
        /// changes the pet's own record. For example, with 2 dance and 3 fight skills, indices 0–1
        /// are dance and 2–4 are fight.
        /// </summary>
        public List<PetSkillInfo> GetAllLearnedSkillList()
        {
            List<PetSkillInfo> skillList = new List<PetSkillInfo>();
            int listElemCount = m_listDanceSkill.Count;
            for (int i = 0; i < listElemCount; i++)
            {
                skillList.Add(m_listDanceSkill[i]);
            }

            listElemCount = m_listFightSkill.Count;
            for (int i = 0; i < listElemCount; i++)
            {
                skillList.Add(m_listFightSkill[i]);
            }

            return skillList;
        }

        /// <summary>
        /// Scans the combined learned list built by GetAllLearnedSkillList. It returns null when no
        /// skill has the ID. The loop never breaks early, so if a dance skill and a fight skill
        /// share an ID, the fight skill, being later, is the one returned.
        /// </summary>
        public PetSkillInfo GetSkillInfoByID(ushort skillID)
        {
            PetSkillInfo skillInfo = null;
            List<PetSkillInfo> skillList = GetAllLearnedSkillList();
            int listElemCount = skillList.Count;
            for (int i = 0; i < listElemCount; i++)
            {
                PetSkillInfo skillElem = skillList[i];
                // A null entry is logged and skipped rather than dereferenced, and the scan goes
                // on with the next element.
                if (skillElem != null)
                {
                    if (skillElem.m_nSkillID == skillID)
                    {
                        skillInfo = skillElem;
                    }
                }
                else
                {
                    Debug.LogError("PetData GetSkillInfoByID failed.PetSkillInfo can not be null.");
                }
            }
            return skillInfo;
        }

        /// <summary>
        /// Copies the counts and takes the two list references as they are. After this call, this
        /// pet and petSkill share the same List objects, so adding to one is seen through the
        /// other. m_nPetID and all other fields keep their previous values.
        /// </summary>
        public void SetPetSkill(PlayerPetSkill petSkill)
        {
            m_nDanceSkillCount = petSkill.m_nDanceSkillCount;
            m_nFightSkillCount = petSkill.m_nFightSkillCount;
            m_listDanceSkill = petSkill.m_listDanceSkill;
            m_listFightSkill = petSkill.m_listFightSkill;
        }

        /// <summary>
        /// Copies 14 fields from a PlayerPet, with some names differing between the two types
        /// (m_strPetName goes to the nickname, m_nPetQlt to quality, m_nEvolutionTimes to upgrade
        /// progress). m_nPetMaxLevel, the two can-improve/can-upgrade flags, the skill-reset money
        /// fields, the skill counts and the skill lists are left untouched.
        /// </summary>
        public void SetPetInfo(PlayerPet petInfo)
        {
            m_nPetID = petInfo.m_nPetID;
            m_strPetNickname = petInfo.m_strPetName;
            m_strPetOrgName = petInfo.m_strPetOrgName;
            m_nPotential = petInfo.m_nPotential;
            m_nPetAttribute = petInfo.m_nPetAttributeType;
            m_nPetTypeID = petInfo.m_nPetType;
            m_nPetLevel = petInfo.m_nLevel;
            m_nPetCurExp = petInfo.m_nPetCurExp;
            m_nPetMaxExpCurLevel = petInfo.m_nMaxLevel;
            m_nPetQuality = petInfo.m_nPetQlt;
            m_nPetUpgradeProgress = petInfo.m_nEvolutionTimes;
            m_nPetCurEndurance = petInfo.m_nEndurance;
            m_nPetMaxEndurance = petInfo.m_nMaxEndurance;
            m_nRecoveryTime = petInfo.m_nEnduranceRecoveryTime;
        }

        /// <summary>
        /// Writes the fields in exactly the order DoDecode reads them. A change to one method's
        /// order or types must be made in the other as well.
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPetID);
            DataOut.PutUShort(m_nPetTypeID);
            DataOut.PutString(m_strPetOrgName);
            DataOut.PutString(m_strPetNickname);
            DataOut.PutByte(m_nPotential);
            DataOut.PutByte(m_nPetAttribute);
            DataOut.PutUShort(m_nPetLevel);
            DataOut.PutUShort(m_nPetMaxLevel);
            DataOut.PutUInt(m_nPetCurExp);
            DataOut.PutUInt(m_nPetMaxExpCurLevel);
            DataOut.PutUShort(m_nPetCurEndurance);
            DataOut.PutUShort(m_nPetMaxEndurance);
            DataOut.PutFloat(m_nRecoveryTime);
            DataOut.PutBool(m_bCanImproveQuality);
            DataOut.PutByte(m_nPetQuality);
            DataOut.PutBool(m_bCanUpgrade);
            DataOut.PutByte(m_nPetUpgradeProgress);
            DataOut.PutByte(m_nSkillResetMoneyType);
            DataOut.PutUInt(m_nSkillResetMoneyCount);
            DataOut.PutInt(m_nDanceSkillCount);
            DataOut.PutInt(m_nFightSkillCount);
            // EncodeList writes the ushort length and then each skill, which is the shape
            // DoDecode's two loops read back. A null list goes out as length 0.
            PetSkillInfo.EncodeList(DataOut, m_listDanceSkill);
            PetSkillInfo.EncodeList(DataOut, m_listFightSkill);
        }
    }

    /// <summary>
    /// Holds only a pet's skill data, laid out as pet ID, the two int counts, then the dance and
    /// fight lists in the same count-prefixed form PetBaseInfo uses. PetBaseInfo.SetPetSkill takes
    /// its counts and lists from an instance of this type.
    /// </summary>
    public class PlayerPetSkill
    {
        public UInt32 m_nPetID = 0;
        public int m_nDanceSkillCount = 0;
        public int m_nFightSkillCount = 0;
        public List<PetSkillInfo> m_listDanceSkill = new List<PetSkillInfo>();
        public List<PetSkillInfo> m_listFightSkill = new List<PetSkillInfo>();

        public PlayerPetSkill()
        { }

        /// <summary>
        /// Same concatenation as PetBaseInfo.GetAllLearnedSkillList: dance skills first, then fight
        /// skills, as shared references in a new list.
        /// </summary>
        public List<PetSkillInfo> GetAllLearnedSkillList()
        {
            List<PetSkillInfo> skillList = new List<PetSkillInfo>();
            int listElemCount = m_listDanceSkill.Count;
            for (int i = 0; i < listElemCount; i++)
            {
                skillList.Add(m_listDanceSkill[i]);
            }

            listElemCount = m_listFightSkill.Count;
            for (int i = 0; i < listElemCount; i++)
            {
                skillList.Add(m_listFightSkill[i]);
            }

            return skillList;
        }

        /// <summary>
        /// Reads the pet ID, the two int counts, then two ushort-prefixed skill lists. The skills
        /// are appended, so a fresh instance is expected. The order matches DoEncode below.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nPetID = DataIn.GetUInt();
            m_nDanceSkillCount = DataIn.GetInt();
            m_nFightSkillCount = DataIn.GetInt();
            // The ushort length is widened into an int here, which does not change its value.
            int listCount = DataIn.GetUShort();
            for (int i = 0; i < listCount; i++)
            {
                PetSkillInfo skillElem = new PetSkillInfo();
                skillElem.DoDecode(DataIn);
                m_listDanceSkill.Add(skillElem);
            }

            listCount = DataIn.GetUShort();
            for (int i = 0; i < listCount; i++)
            {
                PetSkillInfo skillElem = new PetSkillInfo();
                skillElem.DoDecode(DataIn);
                m_listFightSkill.Add(skillElem);
            }
        }

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPetID);
            DataOut.PutInt(m_nDanceSkillCount);
            DataOut.PutInt(m_nFightSkillCount);
            PetSkillInfo.EncodeList(DataOut, m_listDanceSkill);
            PetSkillInfo.EncodeList(DataOut, m_listFightSkill);
        }
    }

    /// <summary>
    /// A single skill record with a fixed layout: a ushort ID, three strings, a bool, two ushort
    /// levels, a byte money type, a uint money amount, then three description strings. Both methods
    /// below keep exactly this order.
    /// </summary>
    public class PetSkillInfo
    {
        public UInt16 m_nSkillID = 0;
        public string m_strSkillName = string.Empty;
        public string m_strSkillAtlasName = string.Empty;
        public string m_strSkillSpriteName = string.Empty;
        public bool m_bSkillActived = false;
        public UInt16 m_nSkillCurLevel = 0;
        public UInt16 m_nSkillMaxLevel = 0;
        public byte m_nUpdateMoneyType = 0;
        public UInt32 m_nUpdateMoneyCount = 0;
        public string m_strCurDescription = string.Empty;
        public string m_strNextDescription = string.Empty;
        public string m_strActiveDescription = string.Empty;

        public PetSkillInfo()
        { }

        /// <summary>
        /// Reads the 12 fields in wire order. Strings use GetPerfixString to match PutString in
        /// DoEncode.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nSkillID = DataIn.GetUShort();
            m_strSkillName = DataIn.GetPerfixString();
            m_strSkillAtlasName = DataIn.GetPerfixString();
            m_strSkillSpriteName = DataIn.GetPerfixString();
            m_bSkillActived = DataIn.GetBool();
            m_nSkillCurLevel = DataIn.GetUShort();
            m_nSkillMaxLevel = DataIn.GetUShort();
            m_nUpdateMoneyType = DataIn.GetByte();
            m_nUpdateMoneyCount = DataIn.GetUInt();
            m_strCurDescription = DataIn.GetPerfixString();
            m_strNextDescription = DataIn.GetPerfixString();
            m_strActiveDescription = DataIn.GetPerfixString();
        }
        /// <summary>
        /// Writes the same 12 fields in the same order DoDecode reads, so one record round-trips
        /// exactly.
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nSkillID);
            DataOut.PutString(m_strSkillName);
            DataOut.PutString(m_strSkillAtlasName);
            DataOut.PutString(m_strSkillSpriteName);
            DataOut.PutBool(m_bSkillActived);
            DataOut.PutUShort(m_nSkillCurLevel);
            DataOut.PutUShort(m_nSkillMaxLevel);
            DataOut.PutByte(m_nUpdateMoneyType);
            DataOut.PutUInt(m_nUpdateMoneyCount);
            DataOut.PutString(m_strCurDescription);
            DataOut.PutString(m_strNextDescription);
            DataOut.PutString(m_strActiveDescription);
        }

        /// <summary>
        /// A ushort count, then the skills.
        /// </summary>
        public static void EncodeList(NetWriteBuffer DataOut, List<PetSkillInfo> list)
        {
            // A null list is treated as empty, so only the ushort 0 is written and the reader
            // decodes an empty list.
            int n = list == null ? 0 : list.Count;
            // The count is written as a ushort, so the list must hold at most 65535 skills for the
            // length to describe what follows.
            DataOut.PutUShort((UInt16)n);
            // A null element is written as a default PetSkillInfo, so the number of records always
            // equals the count written. For example, [a, null, b] writes 3, then a, a default
            // record, then b.
            for (int i = 0; i < n; i++)
            {
                (list[i] ?? new PetSkillInfo()).DoEncode(DataOut);
            }
        }

        /// <summary>
        /// What m_nUpdateMoneyType holds: the game's Money_Type values (MB 1, gold coin 2, bound MB 3).
        /// </summary>
        public enum MoneyType : byte
        {
            /// <summary>
            /// The enum's underlying type is byte, the same as m_nUpdateMoneyType, so a decoded
            /// value can be cast straight to MoneyType.
            /// </summary>
            Pt = 1,
            Money = 2,
            PtB = 3,
        }
    }

    /// <summary>
    /// 宠物数据
    /// </summary>
    public class PetExchangeMsgInfos
    {
        public UInt32 m_nPetID = 0;                 //宠物ID
        public UInt16 m_nTypeID = 0;                //宠物的Template表的Type
        public string m_strName = string.Empty;     //宠物的名字
        public byte m_nAttributeType = 0;           //宠物的属性类型
        public UInt16 m_nLevel = 0;                 //宠物的等级
        public byte m_nQualityType = 0;             //宠物的品质类型
        public byte m_nEvolutionTimes = 0;          //宠物的进化次数
        public byte m_nPotential = 0;               //宠物的潜力级别
        public List<PetSkillInfo> m_listDanceSkill = new List<PetSkillInfo>();
        public List<PetSkillInfo> m_listFightSkill = new List<PetSkillInfo>();
        public List<RewardItemElem> m_listExchangeItems = new List<RewardItemElem>();

        public PetExchangeMsgInfos()
        { }

        /// <summary>
        /// Reads eight scalar fields, then three ushort-prefixed lists in this order: dance skills,
        /// fight skills, reward items. Each list must be fully consumed before the next length is
        /// read. All three lists are appended to, so a fresh instance is expected.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            this.m_nPetID = DataIn.GetUInt();
            this.m_nTypeID = DataIn.GetUShort();
            this.m_strName = DataIn.GetPerfixString();
            this.m_nAttributeType = DataIn.GetByte();
            this.m_nLevel = DataIn.GetUShort();
            this.m_nQualityType = DataIn.GetByte();
            this.m_nEvolutionTimes = DataIn.GetByte();
            this.m_nPotential = DataIn.GetByte();
            // The ushort length comes right after m_nPotential. For example, 0 skips straight to
            // the fight-skill length.
            UInt16 listCount = DataIn.GetUShort();
            for (int i = 0; i < listCount; i++)
            {
                PetSkillInfo skillElem = new PetSkillInfo();
                skillElem.DoDecode(DataIn);
                m_listDanceSkill.Add(skillElem);
            }

            listCount = DataIn.GetUShort();
            for (int i = 0; i < listCount; i++)
            {
                PetSkillInfo skillElem = new PetSkillInfo();
                skillElem.DoDecode(DataIn);
                m_listFightSkill.Add(skillElem);
            }

            listCount = DataIn.GetUShort();
            for (int i = 0; i < listCount; i++)
            {
                RewardItemElem rewardItemElem = new RewardItemElem();
                // Reward items are decoded through RewardItemElem's lowercase doDecode, one record
                // per count.
                rewardItemElem.doDecode(DataIn);
                m_listExchangeItems.Add(rewardItemElem);
            }
        }

        /// <summary>
        /// Mirrors DoDecode: eight scalars in the same order, then the three lists in the same
        /// order.
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nPetID);
            DataOut.PutUShort(this.m_nTypeID);
            DataOut.PutString(this.m_strName);
            DataOut.PutByte(this.m_nAttributeType);
            DataOut.PutUShort(this.m_nLevel);
            DataOut.PutByte(this.m_nQualityType);
            DataOut.PutByte(this.m_nEvolutionTimes);
            DataOut.PutByte(this.m_nPotential);
            PetSkillInfo.EncodeList(DataOut, m_listDanceSkill);
            PetSkillInfo.EncodeList(DataOut, m_listFightSkill);
            // The third loop in DoDecode expects a ushort count followed by that many
            // RewardItemElem records at this point.
            RewardWire.EncodeList(DataOut, m_listExchangeItems);
        }
    }

    /// <summary>
    /// (客户端->服务器)请求进入宠物孵化房间
    /// </summary>
    public class GameMsg_C2S_PetEnterIncubationRoom : GameMsgBase
    {
        /// <summary>
        /// The request has no payload. Only the protocol ID given to GameMsgBase identifies it, and
        /// both overrides just report success.
        /// </summary>
        public GameMsg_C2S_PetEnterIncubationRoom()
            : base((ushort)Protocol.MSG_PET_ENTER_INCUBATION_ROOM)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
    /// <summary>
    /// (服务器->客户端)请求进入宠物孵化房间的回复
    /// </summary>
    public class GameMsg_S2C_PetEnterIncubationRoomRes : GameMsgBase
    {
        /// <summary>
        /// Reply fields in wire order: error byte, incubator level, incubating flag, egg type, then
        /// a uint time value.
        /// </summary>
        public byte m_nErrorCode = 0;
        public UInt16 m_nIncubatorLevel = 0;
        public bool m_isIncubating = false;
        public UInt32 m_nEggTypeID = 0;
        public UInt32 m_nLastTime = 0;

        public GameMsg_S2C_PetEnterIncubationRoomRes()
            : base((UInt16)Protocol.MSG_PET_ENTER_INCUBATION_ROOM_RESPONSE)
        { }

        /// <summary>
        /// Returns false on a null buffer before any read. Otherwise it reads byte, ushort, bool,
        /// uint, uint, in the same order doEncode writes them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
            {
                return false;
            }
            m_nErrorCode = DataIn.GetByte();
            m_nIncubatorLevel = DataIn.GetUShort();
            m_isIncubating = DataIn.GetBool();
            m_nEggTypeID = DataIn.GetUInt();
            m_nLastTime = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Returns a new, default-initialized instance on every call.
        /// </summary>
        public static GameMsg_S2C_PetEnterIncubationRoomRes CreateMsg()
        {
            return new GameMsg_S2C_PetEnterIncubationRoomRes();
        }

        /// <summary>
        /// Writes the five reply fields in the order doDecode reads them. Unlike doDecode, it has
        /// no null guard.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorCode);
            DataOut.PutUShort(m_nIncubatorLevel);
            DataOut.PutBool(m_isIncubating);
            DataOut.PutUInt(m_nEggTypeID);
            DataOut.PutUInt(m_nLastTime);
            return true;
        }
    }

    /// <summary>
    /// (客户端->服务器)请求提升孵化器等级
    /// </summary>
    public class GameMsg_C2S_PetIncubatorLevelUp : GameMsgBase
    {
        /// <summary>
        /// Another payload-free request, identified only by its protocol ID.
        /// </summary>
        public GameMsg_C2S_PetIncubatorLevelUp()
            : base((ushort)Protocol.MSG_PET_INCUBATOR_LEVEL_UP)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
    /// <summary>
    /// (服务器->客户端)请求提升孵化器等级的回复
    /// </summary>
    public class GameMsg_S2C_PetIncubatorLevelUpRes : GameMsgBase
    {
        /// <summary>
        /// The reply's only field, and the only byte on the wire for this message.
        /// </summary>
        public byte m_nErrorCode = 0;

        public GameMsg_S2C_PetIncubatorLevelUpRes()
            : base((UInt16)Protocol.MSG_PET_INCUBATOR_LEVEL_UP_RESPONSE)
        { }

        /// <summary>
        /// Returns false for a null buffer. Otherwise it reads the single error byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
            {
                return false;
            }
            m_nErrorCode = DataIn.GetByte();
            return true;
        }

        public static GameMsg_S2C_PetIncubatorLevelUpRes CreateMsg()
        {
            return new GameMsg_S2C_PetIncubatorLevelUpRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorCode);
            return true;
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// </summary>
    public class GameMsg_C2S_PetStartIncubation : GameMsgBase
    {
        /// <summary>
        /// The only payload of the start request: one uint, named m_nIndex.
        /// </summary>
        public UInt32 m_nIndex = 0;

        public GameMsg_C2S_PetStartIncubation()
            : base((UInt16)Protocol.MSG_PET_START_INCUBATION)
        { }

        /// <summary>
        /// A null buffer returns false and writes nothing. Otherwise only m_nIndex is written.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut == null)
            {
                return false;
            }
            DataOut.PutUInt(m_nIndex);
            return true;
        }

        /// <summary>
        /// Reads the same single uint back, with no null guard.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetUInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// </summary>
    public class GameMsg_S2C_PetStartIncubationRes : GameMsgBase
    {
        public byte m_nErrorCode = 0;

        public GameMsg_S2C_PetStartIncubationRes()
            : base((UInt16)Protocol.MSG_PET_START_INCUBATION_RESPONSE)
        { }

        /// <summary>
        /// Returns false on null. Otherwise the reply is one error byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
            {
                return false;
            }

            m_nErrorCode = DataIn.GetByte();

            return true;
        }

        public static GameMsg_S2C_PetStartIncubationRes CreateMsg()
        {
            return new GameMsg_S2C_PetStartIncubationRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorCode);
            return true;
        }
    }

    /// <summary>
    /// 宠物孵化请求状态
    /// </summary>
    public class GameMsg_C2S_Pet_IncubationRequest : GameMsgBase
    {
        /// <summary>
        /// A status request with no payload. Its doDecode succeeds for any non-null buffer and
        /// reads nothing.
        /// </summary>
        public GameMsg_C2S_Pet_IncubationRequest()
            : base((UInt16)Protocol.MSG_PET_INCUBATION_REQUEST)
        { }

        public override bool doDecode(NetReadBuffer DataOut)
        {
            if (DataOut == null)
            {
                return false;
            }

            return true;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    /// <summary>
    /// 宠物孵化请求状态回复
    /// </summary>
    public class GameMsg_S2C_PetIncubationRequestRes : GameMsgBase
    {
        /// <summary>
        /// m_isFinished comes first on the wire, then the uint m_nLastTime.
        /// </summary>
        public bool m_isFinished = false;
        public UInt32 m_nLastTime = 0;

        public GameMsg_S2C_PetIncubationRequestRes()
            : base((UInt16)Protocol.MSG_PET_INCUBATION_REQUEST_RESPONSE)
        { }

        /// <summary>
        /// Reads the flag and the time in the order doEncode writes them, after returning false for
        /// a null buffer.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
            {
                return false;
            }
            m_isFinished = DataIn.GetBool();
            m_nLastTime = DataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_PetIncubationRequestRes CreateMsg()
        {
            return new GameMsg_S2C_PetIncubationRequestRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_isFinished);
            DataOut.PutUInt(m_nLastTime);
            return true;
        }
    }

    /// <summary>
    /// 宠物孵化加速
    /// </summary>
    public class GameMsg_C2S_PetIncubationSpeedUp : GameMsgBase
    {
        /// <summary>
        /// The speed-up request has no payload. doEncode only rejects a null buffer.
        /// </summary>
        public GameMsg_C2S_PetIncubationSpeedUp()
            : base((UInt16)Protocol.MSG_PET_INCUBATION_SPEEDUP)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut == null)
            {
                return false;
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
    /// <summary>
    /// 宠物孵化加速回复
    /// </summary>
    public class GameMsg_S2C_PetIncubationSpeedUpRes : GameMsgBase
    {
        public byte m_nErrorCode = 0;

        public GameMsg_S2C_PetIncubationSpeedUpRes()
            : base((UInt16)Protocol.MSG_PET_INCUBATION_SPEEDUP_RESPONSE)
        { }

        /// <summary>
        /// Returns false on null. Otherwise it reads the one error byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
            {
                return false;
            }
            m_nErrorCode = DataIn.GetByte();
            return true;
        }

        public static GameMsg_S2C_PetIncubationSpeedUpRes CreateMsg()
        {
            return new GameMsg_S2C_PetIncubationSpeedUpRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorCode);
            return true;
        }
    }

    /// <summary>
    /// 宠物开蛋
    /// </summary>
    public class GameMsg_C2S_PetOpenEgg : GameMsgBase
    {
        /// <summary>
        /// The open-egg request has no payload. doEncode only rejects a null buffer.
        /// </summary>
        public GameMsg_C2S_PetOpenEgg()
            : base((UInt16)Protocol.MSG_PET_OPEN_EGG)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut == null)
            {
                return false;
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
    /// <summary>
    /// 宠物开蛋回复
    /// </summary>
    public class GameMsg_S2C_PetOpenEggRes : GameMsgBase
    {
        public byte m_nErrorCode = 0;
        public UInt16 m_nPetTypeID = 0;
        /// <summary>
        /// Has no initializer, so it stays null until doDecode fills it. Encoding a fresh instance
        /// therefore passes null to PutString.
        /// </summary>
        public string m_strPetDefaultName;

        public GameMsg_S2C_PetOpenEggRes()
            : base((UInt16)Protocol.MSG_PET_OPEN_EGG_RESPONSE)
        { }

        /// <summary>
        /// Reads the error byte, the new pet's type ID and its default name string, after returning
        /// false for a null buffer.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
            {
                return false;
            }

            m_nErrorCode = DataIn.GetByte();
            m_nPetTypeID = DataIn.GetUShort();
            m_strPetDefaultName = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsg_S2C_PetOpenEggRes CreateMsg()
        {
            return new GameMsg_S2C_PetOpenEggRes();
        }

        /// <summary>
        /// Writes error byte, ushort type ID and name in the same order doDecode reads them.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorCode);
            DataOut.PutUShort(m_nPetTypeID);
            DataOut.PutString(m_strPetDefaultName);
            return true;
        }
    }

    /// <summary>
    /// 服务器->客户端
    /// 同步宠物公共信息：玩家宠物的数量，背包可容纳的数量，宠物技能学习规则等
    /// </summary>
    public class GameMsg_S2C_SyncPetCommonInfo : GameMsgBase
    {
        /// <summary>
        /// m_nMyPetCount through m_nPetCHangeNameMoneyCount are eight fixed scalars, sent before
        /// the skill-rule string and the two ID lists.
        /// </summary>
        public int m_nMyPetCount = 0;
        public int m_nPetGridCount = 0;
        public int m_nPetGridMaxCount = 0;
        public int m_nPetGridMaxUnlockCount = 0;
        public byte m_nPetGridUnlockMoneyType = 0;
        public UInt32 m_nPetGridUnlockMoneyCount = 0;
        public byte m_nPetChangeNameMoneyType = 0;
        public UInt32 m_nPetCHangeNameMoneyCount = 0;
        /// <summary>
        /// Stays null unless the message says a carried pet follows; see the flag read in doDecode.
        /// </summary>
        public PetBaseInfo m_PetInfoCurrentCarry = null;
        public string m_strPetSkillRule = string.Empty;
        public List<UInt32> m_ListFeedExpID = new List<uint>();
        public List<UInt32> m_ListFeedEnduranceID = new List<uint>();

        public GameMsg_S2C_SyncPetCommonInfo()
            : base((UInt16)Protocol.MSG_SYNC_PET_COMMON_INFO)
        { }

        /// <summary>
        /// Reads four ints, a byte and uint pair for grid unlocking, a byte and uint pair for
        /// renaming, the rule string, two ushort-prefixed uint ID lists (exp first, then
        /// endurance), and finally a presence flag with an optional PetBaseInfo. There is no
        /// null-buffer guard. The ID lists are appended to, so a fresh instance is expected.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMyPetCount = DataIn.GetInt();
            m_nPetGridCount = DataIn.GetInt();
            m_nPetGridMaxCount = DataIn.GetInt();
            m_nPetGridMaxUnlockCount = DataIn.GetInt();
            m_nPetGridUnlockMoneyType = DataIn.GetByte();
            m_nPetGridUnlockMoneyCount = DataIn.GetUInt();
            m_nPetChangeNameMoneyType = DataIn.GetByte();
            m_nPetCHangeNameMoneyCount = DataIn.GetUInt();
            m_strPetSkillRule = DataIn.GetPerfixString();
            UInt16 idCount;
            // The exp-feed ID count is a ushort, followed by that many 4-byte uint IDs.
            idCount = DataIn.GetUShort();
            for (int i = 0; i < idCount; i++)
            {
                UInt32 id = DataIn.GetUInt();
                m_ListFeedExpID.Add(id);
            }
            idCount = DataIn.GetUShort();
            for (int i = 0; i < idCount; i++)
            {
                UInt32 id = DataIn.GetUInt();
                m_ListFeedEnduranceID.Add(id);
            }

            // The bool tells whether a PetBaseInfo follows. When it is false, nothing more is read
            // and m_PetInfoCurrentCarry stays null.
            bool isExitCarryPetData = DataIn.GetBool();
            if (isExitCarryPetData)
            {
                m_PetInfoCurrentCarry = new PetBaseInfo();
                m_PetInfoCurrentCarry.DoDecode(DataIn);
            }
            return true;
        }

        /// <summary>
        /// Declared to return GameMsgBase, but each call builds a new
        /// GameMsg_S2C_SyncPetCommonInfo.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncPetCommonInfo();
        }

        /// <summary>
        /// The layout the create-role answer's "Pet" packet also uses.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nMyPetCount);
            DataOut.PutInt(m_nPetGridCount);
            DataOut.PutInt(m_nPetGridMaxCount);
            DataOut.PutInt(m_nPetGridMaxUnlockCount);
            DataOut.PutByte(m_nPetGridUnlockMoneyType);
            DataOut.PutUInt(m_nPetGridUnlockMoneyCount);
            DataOut.PutByte(m_nPetChangeNameMoneyType);
            DataOut.PutUInt(m_nPetCHangeNameMoneyCount);
            DataOut.PutString(m_strPetSkillRule);
            // Writes both ID lists in the same exp-then-endurance order doDecode reads them. A
            // null list is written as count 0. For example, exp IDs {5, 9} and an empty endurance
            // list produce ushort 2, uint 5, uint 9, ushort 0.
            List<UInt32>[] lists = { m_ListFeedExpID, m_ListFeedEnduranceID };
            foreach (List<UInt32> list in lists)
            {
                int n = list == null ? 0 : list.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    DataOut.PutUInt(list[i]);
                }
            }
            // The presence flag is always written, even when there is no carried pet, so the
            // reader's GetBool lines up. The PetBaseInfo body follows only when the flag is true.
            DataOut.PutBool(m_PetInfoCurrentCarry != null);
            if (m_PetInfoCurrentCarry != null)
            {
                m_PetInfoCurrentCarry.DoEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求玩家的宠物列表
    /// </summary>
    public class GameMsg_C2S_RequestMyPetList : GameMsgBase
    {
        /// <summary>
        /// Two ints sent in this order: the page asked for, then how many entries per request.
        /// </summary>
        public int m_nRequestPage = 0;
        public int m_nRequestCount = 0;

        public GameMsg_C2S_RequestMyPetList()
            : base((UInt16)Protocol.MSG_REQUEST_MY_PET_LIST)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The page is written before the count, the same order doDecode reads them.
            DataOut.PutInt(m_nRequestPage);
            DataOut.PutInt(m_nRequestCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRequestPage = DataIn.GetInt();
            m_nRequestCount = DataIn.GetInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 回复获取玩家的宠物列表
    /// </summary>
    public class GameMsg_S2C_RequestMyPetListRes : GameMsgBase
    {
        /// <summary>
        /// Reply header fields, read before the pet list. m_nCanUnlockGrid is read after it.
        /// </summary>
        public int m_nCurPage = 0;
        public int m_nPetCount = 0;
        public int m_nGridCount = 0;
        public int m_nEmptyCount = 0;
        public bool m_nCanUnlockGrid = false;
        public List<PetBaseInfo> m_ListPetInfo = new List<PetBaseInfo>();

        public GameMsg_S2C_RequestMyPetListRes()
            : base((UInt16)Protocol.MSG_REQUEST_MY_PET_LIST_RESPONSE)
        { }
        /// <summary>
        /// Reads four ints, then a ushort number of full PetBaseInfo records, and only then the
        /// unlock flag. The flag sits after the last pet, so it cannot be read before every record
        /// has been consumed. Pets are appended to m_ListPetInfo.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurPage = DataIn.GetInt();
            m_nPetCount = DataIn.GetInt();
            m_nGridCount = DataIn.GetInt();
            m_nEmptyCount = DataIn.GetInt();
            // For example, a count of 3 means three PetBaseInfo records, each with its own nested
            // skill lists, before the bool.
            UInt16 count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                PetBaseInfo petInfo = new PetBaseInfo();
                petInfo.DoDecode(DataIn);
                m_ListPetInfo.Add(petInfo);
            }
            m_nCanUnlockGrid = DataIn.GetBool();
            return true;
        }
        /// <summary>
        /// Mirrors doDecode: the four ints, a ushort pet count, each pet, then the unlock flag.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nCurPage);
            DataOut.PutInt(m_nPetCount);
            DataOut.PutInt(m_nGridCount);
            DataOut.PutInt(m_nEmptyCount);
            // The list itself and every element must be non-null here, because Count and DoEncode
            // are called with no guard. The count must also fit in a ushort.
            DataOut.PutUShort((ushort)m_ListPetInfo.Count);
            for (int i = 0; i < m_ListPetInfo.Count; ++i)
            {
                m_ListPetInfo[i].DoEncode(DataOut);
            }
            DataOut.PutBool(m_nCanUnlockGrid);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestMyPetListRes();
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求扩充宠物背包
    /// </summary>
    public class GameMsg_C2S_RequestUnlockPetGrid : GameMsgBase
    {
        /// <summary>
        /// The only payload of the unlock request: one int.
        /// </summary>
        public int m_nRequestCount = 0;

        public GameMsg_C2S_RequestUnlockPetGrid()
            : base((UInt16)Protocol.MSG_REQUEST_UNLOCK_PET_GRID)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nRequestCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRequestCount = DataIn.GetInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 请求扩充宠物背包回复
    /// </summary>
    public class GameMsg_S2C_RequestUnlockPetGridRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public int m_nGridCount = 0;

        public GameMsg_S2C_RequestUnlockPetGridRes()
            : base((UInt16)Protocol.MSG_REQUEST_UNLOCK_PET_GRID_RESPONSE)
        { }

        /// <summary>
        /// Reads the error byte and then the int grid count, with no null-buffer guard.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nGridCount = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutInt(m_nGridCount);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestUnlockPetGridRes();
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求修改宠物名字
    /// </summary>
    public class GameMsg_C2S_RequestChangePetName : GameMsgBase
    {
        /// <summary>
        /// The pet's uint ID is written before the new name string.
        /// </summary>
        public UInt32 m_nChangeNamePetID = 0;
        public string m_strNewPetName = string.Empty;

        public GameMsg_C2S_RequestChangePetName()
            : base((UInt16)Protocol.MSG_REQUEST_CHANGE_PET_NAME)
        { }

        /// <summary>
        /// Writes ID then name, the order doDecode reads them.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nChangeNamePetID);
            DataOut.PutString(m_strNewPetName);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nChangeNamePetID = DataIn.GetUInt();
            m_strNewPetName = DataIn.GetPerfixString();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 回复请求修改宠物名字
    /// </summary>
    public class GameMsg_S2C_RequestChangePetNameRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public UInt32 m_nChangeNamePetID = 0;
        public string m_strNewPetName = string.Empty;

        public GameMsg_S2C_RequestChangePetNameRes()
            : base((UInt16)Protocol.MSG_REQUEST_CHANGE_PET_NAME_RESPONSE)
        { }

        /// <summary>
        /// The reply carries error byte, pet ID and name, all read unconditionally in the order
        /// doEncode writes them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nChangeNamePetID = DataIn.GetUInt();
            m_strNewPetName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutUInt(m_nChangeNamePetID);
            DataOut.PutString(m_strNewPetName);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestChangePetNameRes();
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求更换宠物（携带中的宠物）
    /// </summary>
    public class GameMsg_C2S_RequestChangeCarryPet : GameMsgBase
    {
        public UInt32 m_nNewPetID = 0;
        /// <summary>
        /// A byte sent after the pet ID in the carry-change request.
        /// </summary>
        public byte m_nSceneID = 0;

        public GameMsg_C2S_RequestChangeCarryPet()
            : base((UInt16)Protocol.MSG_REQUEST_CHANGE_CARRY_PET)
        { }
        /// <summary>
        /// Writes the new pet ID and then the scene byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nNewPetID);
            DataOut.PutByte(m_nSceneID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nNewPetID = DataIn.GetUInt();
            m_nSceneID = DataIn.GetByte();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 回复请求更换宠物（携带中的宠物）
    /// </summary>
    public class GameMsg_S2C_RequestChangeCarryPetRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public byte m_nSceneID = 0;
        /// <summary>
        /// Created up front so doDecode can call DoDecode on it directly without allocating.
        /// </summary>
        public PetBaseInfo m_NewPetInfo = new PetBaseInfo();

        public GameMsg_S2C_RequestChangeCarryPetRes()
            : base((UInt16)Protocol.MSG_REQUEST_CHANGE_CARRY_PET_RESPONSE)
        { }

        /// <summary>
        /// Unlike the quality, upgrade and feeding replies, the full pet record is read whatever
        /// m_nErrorType holds, so the sender must always include it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nSceneID = DataIn.GetByte();
            m_NewPetInfo.DoDecode(DataIn);
            return true;
        }
        /// <summary>
        /// Writes error byte, scene byte and the whole pet record, matching doDecode. m_NewPetInfo
        /// must be non-null here.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutByte(m_nSceneID);
            m_NewPetInfo.DoEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestChangeCarryPetRes();
        }
    }

    /// <summary>
    /// 卸载携带中的宠物
    /// </summary>
    public class GameMsg_C2S_RequestUnloadCarryPet : GameMsgBase
    {
        /// <summary>
        /// The unload request carries only this scene byte.
        /// </summary>
        public byte m_nSceneID = 0;

        public GameMsg_C2S_RequestUnloadCarryPet()
            : base((UInt16)Protocol.MSG_REQUEST_UNLOAD_CARRY_PET)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSceneID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSceneID = DataIn.GetByte();
            return true;
        }
    }
    /// <summary>
    /// 卸载携带中的宠物的回复
    /// </summary>
    public class GameMsg_S2C_RequestUnloadCarryPetRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public byte m_nSceneID = 0;

        public GameMsg_S2C_RequestUnloadCarryPetRes()
            : base((UInt16)Protocol.MSG_REQUEST_UNLOAD_CARRY_PET_RESPONSE)
        { }
        /// <summary>
        /// Two bytes only: the error type first, then the scene ID.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nSceneID = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutByte(m_nSceneID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestUnloadCarryPetRes();
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求属性提升的条件
    /// </summary>
    public class GameMsg_C2S_RequestImproveQualityCondition : GameMsgBase
    {
        /// <summary>
        /// The only payload of the condition request: one uint pet ID.
        /// </summary>
        public UInt32 m_nImprovePetID = 0;

        public GameMsg_C2S_RequestImproveQualityCondition()
            : base((UInt16)Protocol.MSG_REQUEST_IMPROVE_QUALITY_CONDITION)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nImprovePetID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nImprovePetID = DataIn.GetUInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 请求属性提升的条件的回复
    /// </summary>
    public class GameMsg_S2C_RequestImproveQualityConditionRes : GameMsgBase
    {
        /// <summary>
        /// Reply fields in wire order: pet ID, required item ID and count, money type and amount.
        /// </summary>
        public UInt32 m_nImprovePetID = 0;
        public UInt32 m_nImproveItemID = 0;
        public int m_nImproveItemCount = 0;
        public byte m_nImproveMoneyType = 0;
        public UInt32 m_nImproveMoneyCount = 0;

        public GameMsg_S2C_RequestImproveQualityConditionRes()
            : base((UInt16)Protocol.MSG_REQUEST_IMPROVE_QUALITY_CONDITION_RESPONSE)
        { }

        /// <summary>
        /// Reads the five fields unconditionally, with no error byte in this reply.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nImprovePetID = DataIn.GetUInt();
            m_nImproveItemID = DataIn.GetUInt();
            m_nImproveItemCount = DataIn.GetInt();
            m_nImproveMoneyType = DataIn.GetByte();
            m_nImproveMoneyCount = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nImprovePetID);
            DataOut.PutUInt(m_nImproveItemID);
            DataOut.PutInt(m_nImproveItemCount);
            DataOut.PutByte(m_nImproveMoneyType);
            DataOut.PutUInt(m_nImproveMoneyCount);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestImproveQualityConditionRes();
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求提升属性
    /// </summary>
    public class GameMsg_C2S_RequestImproveQuality : GameMsgBase
    {
        /// <summary>
        /// The improve request carries only the pet's uint ID.
        /// </summary>
        public UInt32 m_nImprovePetID = 0;

        public GameMsg_C2S_RequestImproveQuality()
            : base((UInt16)Protocol.MSG_REQUEST_IMPROVE_QUALITY)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nImprovePetID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nImprovePetID = DataIn.GetUInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 请求提升属性的回复
    /// </summary>
    public class GameMsg_S2C_RequestImproveQualityRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public UInt32 m_nImprovePetID = 0;
        public UInt32 m_nImproveItemID = 0;
        public int m_nImproveItemCount = 0;
        public byte m_nImproveMoneyType = 0;
        public UInt32 m_nImproveMoneyCount = 0;
        public PetBaseInfo m_NewPetInfo = new PetBaseInfo();

        public GameMsg_S2C_RequestImproveQualityRes()
            : base((UInt16)Protocol.MSG_REQUEST_IMPROVE_QUALITY_RESPONSE)
        { }

        /// <summary>
        /// Always reads the error byte and pet ID. The cost fields and the updated pet record
        /// follow only when the error byte is 0. For example, an error of 3 stops after 5 bytes,
        /// and the remaining fields keep their defaults (zeros and an empty PetBaseInfo).
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nImprovePetID = DataIn.GetUInt();
            if (m_nErrorType == 0)
            {
                m_nImproveItemID = DataIn.GetUInt();
                m_nImproveItemCount = DataIn.GetInt();
                m_nImproveMoneyType = DataIn.GetByte();
                m_nImproveMoneyCount = DataIn.GetUInt();
                m_NewPetInfo.DoDecode(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestImproveQualityRes();
        }

        /// <summary>
        /// Uses the same error-byte branch as doDecode. On success it writes the four cost fields
        /// and the pet record, substituting a default PetBaseInfo when m_NewPetInfo is null so the
        /// layout stays complete.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutUInt(m_nImprovePetID);
            if (m_nErrorType == 0)
            {
                DataOut.PutUInt(m_nImproveItemID);
                DataOut.PutInt(m_nImproveItemCount);
                DataOut.PutByte(m_nImproveMoneyType);
                DataOut.PutUInt(m_nImproveMoneyCount);
                (m_NewPetInfo ?? new PetBaseInfo()).DoEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求进化的条件
    /// </summary>
    public class GameMsg_C2S_RequestUpgradeCondition : GameMsgBase
    {
        /// <summary>
        /// The upgrade-condition request carries only the pet's uint ID.
        /// </summary>
        public UInt32 m_nUpgradePetID = 0;

        public GameMsg_C2S_RequestUpgradeCondition()
            : base((UInt16)Protocol.MSG_REQUEST_UPGRADE_CONDITION)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nUpgradePetID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUpgradePetID = DataIn.GetUInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 请求进化的条件的回复
    /// </summary>
    public class GameMsg_S2C_RequestUpgradeConditionRes : GameMsgBase
    {
        /// <summary>
        /// Reply fields in wire order: pet ID, item ID and count, a second ID and count pair, money
        /// type and amount, then the int m_nUpgradeSucRate.
        /// </summary>
        public UInt32 m_nUpgradePetID = 0;
        public UInt32 m_nUpgradeItemID = 0;
        public int m_nUpgradeItemCount = 0;
        public UInt32 m_nUpgradeMagicID = 0;
        public int m_nUpgradeMagicCount = 0;
        public byte m_nUpgradeMoneyType = 0;
        public UInt32 m_nUpgradeMoneyCount = 0;
        public int m_nUpgradeSucRate = 0;

        public GameMsg_S2C_RequestUpgradeConditionRes()
            : base((UInt16)Protocol.MSG_REQUEST_UPGRADE_CONDITION_RESPONSE)
        { }

        /// <summary>
        /// Reads all eight fields unconditionally, in the order doEncode writes them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUpgradePetID = DataIn.GetUInt();
            m_nUpgradeItemID = DataIn.GetUInt();
            m_nUpgradeItemCount = DataIn.GetInt();
            m_nUpgradeMagicID = DataIn.GetUInt();
            m_nUpgradeMagicCount = DataIn.GetInt();
            m_nUpgradeMoneyType = DataIn.GetByte();
            m_nUpgradeMoneyCount = DataIn.GetUInt();
            m_nUpgradeSucRate = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nUpgradePetID);
            DataOut.PutUInt(m_nUpgradeItemID);
            DataOut.PutInt(m_nUpgradeItemCount);
            DataOut.PutUInt(m_nUpgradeMagicID);
            DataOut.PutInt(m_nUpgradeMagicCount);
            DataOut.PutByte(m_nUpgradeMoneyType);
            DataOut.PutUInt(m_nUpgradeMoneyCount);
            DataOut.PutInt(m_nUpgradeSucRate);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestUpgradeConditionRes();
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求进化
    /// </summary>
    public class GameMsg_C2S_RequestUpgrade : GameMsgBase
    {
        /// <summary>
        /// Sent in this order: pet ID, then the int count of the second material to use.
        /// </summary>
        public UInt32 m_nUpgradePetID = 0;
        public int m_nMagicUsedCount = 0;

        public GameMsg_C2S_RequestUpgrade()
            : base((UInt16)Protocol.MSG_REQUEST_UPGRADE)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nUpgradePetID);
            DataOut.PutInt(m_nMagicUsedCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUpgradePetID = DataIn.GetUInt();
            m_nMagicUsedCount = DataIn.GetInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 请求进化的回复
    /// </summary>
    public class GameMsg_S2C_RequestUpgradeRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public UInt32 m_nUpgradePetID = 0;
        public UInt32 m_nUpgradeItemID = 0;
        public int m_nUpgradeItemCount = 0;
        public UInt32 m_nUpgradeMagicID = 0;
        public int m_nUpgradeMagicCount = 0;
        public byte m_nUpgradeMoneyType = 0;
        public UInt32 m_nUpgradeMoneyCount = 0;
        public int m_nUpgradeSucRate = 0;
        public PetBaseInfo m_NewPetInfo = new PetBaseInfo();

        public GameMsg_S2C_RequestUpgradeRes()
            : base((UInt16)Protocol.MSG_REQUEST_UPGRADE_RESPONSE)
        { }

        /// <summary>
        /// The pet ID follows the error byte in every case. The seven cost fields and the new pet
        /// record are present only when the error byte is 0. On any other value the reader stops
        /// after these 5 bytes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nUpgradePetID = DataIn.GetUInt();
            if (m_nErrorType == 0)
            {
                m_nUpgradeItemID = DataIn.GetUInt();
                m_nUpgradeItemCount = DataIn.GetInt();
                m_nUpgradeMagicID = DataIn.GetUInt();
                m_nUpgradeMagicCount = DataIn.GetInt();
                m_nUpgradeMoneyType = DataIn.GetByte();
                m_nUpgradeMoneyCount = DataIn.GetUInt();
                m_nUpgradeSucRate = DataIn.GetInt();
                m_NewPetInfo.DoDecode(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestUpgradeRes();
        }

        /// <summary>
        /// Mirrors doDecode's branch. On success a null m_NewPetInfo is replaced by a default
        /// record so the reader still finds a full PetBaseInfo.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutUInt(m_nUpgradePetID);
            if (m_nErrorType == 0)
            {
                DataOut.PutUInt(m_nUpgradeItemID);
                DataOut.PutInt(m_nUpgradeItemCount);
                DataOut.PutUInt(m_nUpgradeMagicID);
                DataOut.PutInt(m_nUpgradeMagicCount);
                DataOut.PutByte(m_nUpgradeMoneyType);
                DataOut.PutUInt(m_nUpgradeMoneyCount);
                DataOut.PutInt(m_nUpgradeSucRate);
                (m_NewPetInfo ?? new PetBaseInfo()).DoEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求喂养
    /// </summary>
    public class GameMsg_C2S_RequestFeeding : GameMsgBase
    {
        /// <summary>
        /// Three fields sent in order: target pet ID, feed item ID, then how many of that item.
        /// </summary>
        public UInt32 m_nFeedPetID = 0;
        public UInt32 m_nFeedItemID = 0;
        public int m_nFeedItemCount = 0;

        public GameMsg_C2S_RequestFeeding()
            : base((UInt16)Protocol.MSG_REQUEST_FEEDING)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFeedPetID);
            DataOut.PutUInt(m_nFeedItemID);
            DataOut.PutInt(m_nFeedItemCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nFeedPetID = DataIn.GetUInt();
            m_nFeedItemID = DataIn.GetUInt();
            m_nFeedItemCount = DataIn.GetInt();
            return true;
        }
    }
    /// <summary>
    /// 服务器->客户端
    /// 请求喂养的回复
    /// </summary>
    public class GameMsg_S2C_RequestFeedingRes : GameMsgBase
    {
        /// <summary>
        /// The pet record is present on the wire only for a zero error byte; see doDecode.
        /// </summary>
        public byte m_nErrorType = 0;
        public UInt32 m_nFeedPetID = 0;
        public PetBaseInfo m_NewPetInfo = new PetBaseInfo();

        public GameMsg_S2C_RequestFeedingRes()
            : base((UInt16)Protocol.MSG_REQUEST_FEEDING_RESPONSE)
        { }

        /// <summary>
        /// Reads the error byte and pet ID, and then the updated PetBaseInfo only when the error
        /// byte is 0. Any other value leaves m_NewPetInfo as it was.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nFeedPetID = DataIn.GetUInt();
            if (m_nErrorType == 0)
            {
                m_NewPetInfo.DoDecode(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestFeedingRes();
        }

        /// <summary>
        /// Writes the same conditional layout as doDecode. A null m_NewPetInfo is replaced by a
        /// default record on success.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutUInt(m_nFeedPetID);
            if (m_nErrorType == 0)
            {
                (m_NewPetInfo ?? new PetBaseInfo()).DoEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// 客户端->服务器
    /// 请求训练技能
    /// </summary>
    public class GameMsg_C2S_RequestTrainingSkill : GameMsgBase
    {
        /// <summary>
        /// The training request names the pet by its uint ID and the skill by a ushort ID, the same
        /// width as PetSkillInfo.m_nSkillID.
        /// </summary>
        public UInt32 m_nTrainingPetID = 0;
        public UInt16 m_nTrainingSkillID = 0;

        public GameMsg_C2S_RequestTrainingSkill()
            : base((UInt16)Protocol.MSG_REQUEST_TRAINING_SKILL)
        { }

        /// <summary>
        /// Writes the pet ID before the skill ID, and doDecode reads them back in that order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTrainingPetID);
            DataOut.PutUShort(m_nTrainingSkillID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTrainingPetID = DataIn.GetUInt();
            m_nTrainingSkillID = DataIn.GetUShort();
            return true;
        }
    }
}
