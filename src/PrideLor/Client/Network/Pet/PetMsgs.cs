/*
 * Encodes and decodes pet messages for dance, the pet library, exchange, skills, the guide and pet
 * sync. Server replies have a CreateMsg so the client can decode them; client requests have none
 * and are built to be encoded. Each class passes its id to GameMsgBase, writes its fields in
 * doEncode and reads the same fields in the same order in doDecode, always returning true. Lists
 * travel as a ushort count followed by the items. Optional objects travel as a bool presence flag,
 * followed by the object only when the flag is true. Nested records such as PetBaseInfo,
 * PetSkillInfo and PlayerPet serialize themselves through DoEncode and DoDecode, so their layout
 * is part of each enclosing message.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Pet
{
    /// <summary>
    /// 舞蹈中宠物施放技能
    /// </summary>
    public class GameMsg_S2C_CastPetDanceSkill : GameMsgBase
    {
        public uint m_nRoleID = 0;
        public List<ushort> m_ListPetSkillID = new List<ushort>();

        public GameMsg_S2C_CastPetDanceSkill() : base((ushort)CMD.CMD_REQ_CAST_PET_DANCESKILL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            // Skill ids are ushorts preceded by their ushort count, so skills 12 and 40 go out as
            // 2, 12, 40. More than 65535 ids would not fit the count.
            DataOut.PutUShort((ushort)m_ListPetSkillID.Count);
            for (int i = 0; i < m_ListPetSkillID.Count; ++i)
            {
                DataOut.PutUShort(m_ListPetSkillID[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            ushort nListPetSkillIDCount = DataIn.GetUShort();
            // The list is cleared before filling, so a reused instance doesn't keep ids from an
            // earlier decode.
            m_ListPetSkillID.Clear();
            for (int i = 0; i < nListPetSkillIDCount; ++i)
            {
                m_ListPetSkillID.Add(DataIn.GetUShort());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CastPetDanceSkill();
        }
    }

    /// <summary>
    /// 宠物图鉴中的宠物
    /// </summary>
    public class GameMsg_S2C_GetPetLibraryListRes : GameMsgBase
    {
        /// <summary>
        /// Each PetBaseInfo writes and reads itself; the message only adds the count in front.
        /// </summary>
        public List<PetBaseInfo> m_listPet = new List<PetBaseInfo>();

        public GameMsg_S2C_GetPetLibraryListRes() : base((ushort)NetMsgID.PetGetLibraryBaseInfoRes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count comes first, then each PetBaseInfo; a library with no pets sends just a 0
            // count.
            DataOut.PutUShort((ushort)m_listPet.Count);
            for (int i = 0; i < m_listPet.Count; ++i)
            {
                m_listPet[i].DoEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistPetCount = DataIn.GetUShort();
            m_listPet.Clear();
            for (int i = 0; i < nlistPetCount; ++i)
            {
                // A new PetBaseInfo is made for each entry, so list items never share one object.
                PetBaseInfo item = new PetBaseInfo();
                item.DoDecode(DataIn);
                m_listPet.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetPetLibraryListRes();
        }
    }

    /// <summary>
    /// 某角色拥有的宠物种类
    /// </summary>
    public class GameMsg_S2C_GetPetLibraryTypeListRes : GameMsgBase
    {
        public uint m_nRoleID = 0;
        /// <summary>
        /// m_nRoleID comes before the type list. The request GameMsg_C2S_GetPetLibraryTypeList
        /// carries a role id in the same uint form.
        /// </summary>
        public List<ushort> m_listPetType = new List<ushort>();

        public GameMsg_S2C_GetPetLibraryTypeListRes() : base((ushort)GameMsgType.MSG_S2C_Pet_GetPetLibraryTypeListRes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutUShort((ushort)m_listPetType.Count);
            for (int i = 0; i < m_listPetType.Count; ++i)
            {
                DataOut.PutUShort(m_listPetType[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            ushort nlistPetTypeCount = DataIn.GetUShort();
            m_listPetType.Clear();
            for (int i = 0; i < nlistPetTypeCount; ++i)
            {
                m_listPetType.Add(DataIn.GetUShort());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetPetLibraryTypeListRes();
        }
    }

    /// <summary>
    /// 宠物换装的结果
    /// </summary>
    public class GameMsg_S2C_PetExchangeRes : GameMsgBase
    {
        public int m_nErrorCode = 0;

        public GameMsg_S2C_PetExchangeRes() : base((ushort)CMD.CMD_MERGE_EXCHANGERESULT_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nErrorCode);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole body is one signed int, and decoding accepts any value.
            m_nErrorCode = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PetExchangeRes();
        }
    }

    /// <summary>
    /// 宠物换装列表
    /// </summary>
    public class GameMsg_S2C_PetGetExchangeListRes : GameMsgBase
    {
        /// <summary>
        /// m_nPetCount is sent separately from the list's own ushort count, and doDecode takes both
        /// as given without comparing them.
        /// </summary>
        public ushort m_nPetCount = 0;
        public List<PetExchangeMsgInfos> m_listExchangeInfos = new List<PetExchangeMsgInfos>();

        public GameMsg_S2C_PetGetExchangeListRes() : base((ushort)CMD.CMD_GET_EXCHANGE_CURPAGE_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The order is the pet count, then the list count, then each PetExchangeMsgInfos. A
            // reader that skipped m_nPetCount would take it for the list count.
            DataOut.PutUShort(m_nPetCount);
            DataOut.PutUShort((ushort)m_listExchangeInfos.Count);
            for (int i = 0; i < m_listExchangeInfos.Count; ++i)
            {
                m_listExchangeInfos[i].DoEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPetCount = DataIn.GetUShort();
            ushort nlistExchangeInfosCount = DataIn.GetUShort();
            m_listExchangeInfos.Clear();
            for (int i = 0; i < nlistExchangeInfosCount; ++i)
            {
                PetExchangeMsgInfos item = new PetExchangeMsgInfos();
                item.DoDecode(DataIn);
                m_listExchangeInfos.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PetGetExchangeListRes();
        }
    }

    /// <summary>
    /// 宠物引导的步骤
    /// </summary>
    public class GameMsg_S2C_PetGuideResponse : GameMsgBase
    {
        public byte m_nGuideStep = 0;

        /// <summary>
        /// A literal id instead of a CMD name. The request GameMsg_C2S_PetGuideRequest carries the
        /// same single guide-step byte.
        /// </summary>
        public GameMsg_S2C_PetGuideResponse() : base(9268)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nGuideStep);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nGuideStep = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PetGuideResponse();
        }
    }

    /// <summary>
    /// 宠物技能改变
    /// </summary>
    public class GameMsg_S2C_RefreshPetSkillList : GameMsgBase
    {
        /// <summary>
        /// This field may be null. In that case doEncode writes only a false flag, and doDecode
        /// leaves the field null when the flag is false.
        /// </summary>
        public PlayerPetSkill m_nPetSkillInfo = null;

        public GameMsg_S2C_RefreshPetSkillList() : base((ushort)CMD.SYNC_SKILL_INFO)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_nPetSkillInfo != null);
            if (m_nPetSkillInfo != null)
            {
                m_nPetSkillInfo.DoEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reset to null first, so a false flag doesn't leave a skill object from an earlier
            // decode.
            m_nPetSkillInfo = null;
            if (DataIn.GetBool())
            {
                m_nPetSkillInfo = new PlayerPetSkill();
                m_nPetSkillInfo.DoDecode(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshPetSkillList();
        }
    }

    /// <summary>
    /// 重置技能的结果：新的技能和重置花费
    /// </summary>
    public class GameMsg_S2C_RequestResetSkillsRes : GameMsgBase
    {
        public int m_nErrorType = 0;
        public uint m_nResetSkillPetID = 0;
        /// <summary>
        /// These two counts are ints sent apart from the lists, whose own counts are ushorts.
        /// Decoding never checks that they agree with the list sizes.
        /// </summary>
        public int m_nDanceSkillCount = 0;
        public int m_nFightSkillCount = 0;
        public List<PetSkillInfo> m_listDanceSkill = new List<PetSkillInfo>();
        public List<PetSkillInfo> m_listFightSkill = new List<PetSkillInfo>();
        public byte m_nResetMoneyType = 0;
        public uint m_nResetMoneyCount = 0;

        public GameMsg_S2C_RequestResetSkillsRes() : base((ushort)CMD.CMD_GET_RESET_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nErrorType);
            DataOut.PutUInt(m_nResetSkillPetID);
            DataOut.PutInt(m_nDanceSkillCount);
            DataOut.PutInt(m_nFightSkillCount);
            // The layout is int error, uint pet id, two int counts, dance list, fight list, byte
            // money type, uint money count. The two lists must stay in this order because each one
            // is read by position.
            DataOut.PutUShort((ushort)m_listDanceSkill.Count);
            for (int i = 0; i < m_listDanceSkill.Count; ++i)
            {
                m_listDanceSkill[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_listFightSkill.Count);
            for (int i = 0; i < m_listFightSkill.Count; ++i)
            {
                m_listFightSkill[i].DoEncode(DataOut);
            }
            DataOut.PutByte(m_nResetMoneyType);
            DataOut.PutUInt(m_nResetMoneyCount);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetInt();
            m_nResetSkillPetID = DataIn.GetUInt();
            m_nDanceSkillCount = DataIn.GetInt();
            m_nFightSkillCount = DataIn.GetInt();
            ushort nlistDanceSkillCount = DataIn.GetUShort();
            // Each list is cleared just before its own loop, so a count of 0 on the wire leaves it
            // empty rather than holding old skills.
            m_listDanceSkill.Clear();
            for (int i = 0; i < nlistDanceSkillCount; ++i)
            {
                PetSkillInfo item = new PetSkillInfo();
                item.DoDecode(DataIn);
                m_listDanceSkill.Add(item);
            }
            ushort nlistFightSkillCount = DataIn.GetUShort();
            m_listFightSkill.Clear();
            for (int i = 0; i < nlistFightSkillCount; ++i)
            {
                PetSkillInfo item = new PetSkillInfo();
                item.DoDecode(DataIn);
                m_listFightSkill.Add(item);
            }
            // The money fields come after both lists, so a wrong item layout in either list shifts
            // these reads as well.
            m_nResetMoneyType = DataIn.GetByte();
            m_nResetMoneyCount = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestResetSkillsRes();
        }
    }

    /// <summary>
    /// 训练技能的结果：训练后的技能
    /// </summary>
    public class GameMsg_S2C_RequestTrainingSkillRes : GameMsgBase
    {
        public int m_nErrorType = 0;
        public uint m_nTrainingPetID = 0;
        public ushort m_nTrainingSkillID = 0;
        /// <summary>
        /// Created with the message and decoded in place. Unlike the optional objects here it has
        /// no presence flag, so the bytes for a PetSkillInfo are always written, even on failure.
        /// </summary>
        public PetSkillInfo m_NewSkillInfo = new PetSkillInfo();

        public GameMsg_S2C_RequestTrainingSkillRes() : base((ushort)NetMsgID.PetRequestTrainingSkillRes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nErrorType);
            DataOut.PutUInt(m_nTrainingPetID);
            DataOut.PutUShort(m_nTrainingSkillID);
            m_NewSkillInfo.DoEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // All four fields are read whatever m_nErrorType holds, so a failure reply still
            // carries a pet id, a skill id and a skill record.
            m_nErrorType = DataIn.GetInt();
            m_nTrainingPetID = DataIn.GetUInt();
            m_nTrainingSkillID = DataIn.GetUShort();
            m_NewSkillInfo.DoDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestTrainingSkillRes();
        }

        /// <summary>
        /// m_nErrorType: 0 the skill was trained; any other value names the failure (the tip
        /// "Pet_Skill_TraningRes_" + value).
        /// </summary>
        public enum ErrorType : byte
        {
            /// <summary>
            /// Only success is named. m_nErrorType is an int, so compare it against
            /// (int)ErrorType.SUCCESS and treat any other value as a failure code.
            /// </summary>
            SUCCESS = 0,
        }
    }

    /// <summary>
    /// 别的角色的宠物改变
    /// </summary>
    public class GameMsg_S2C_SyncPetChangedInfo : GameMsgBase
    {
        public uint m_nRoleID = 0;
        /// <summary>
        /// m_hasPet and the presence flag written after it are separate bools. The first is this
        /// field's value; the second only says whether a PlayerPet object follows.
        /// </summary>
        public bool m_hasPet = false;
        public PlayerPet m_PlayerPet = null;
        public byte m_nSceneID = 0;

        public GameMsg_S2C_SyncPetChangedInfo() : base(9262)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The order is uint role, bool m_hasPet, bool presence, optional PlayerPet, byte
            // scene. With no pet object, the scene byte follows the presence flag directly.
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutBool(m_hasPet);
            DataOut.PutBool(m_PlayerPet != null);
            if (m_PlayerPet != null)
            {
                m_PlayerPet.DoEncode(DataOut);
            }
            DataOut.PutByte(m_nSceneID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_hasPet = DataIn.GetBool();
            // Cleared first, so a false presence flag leaves null instead of an earlier pet.
            m_PlayerPet = null;
            if (DataIn.GetBool())
            {
                m_PlayerPet = new PlayerPet();
                m_PlayerPet.DoDecode(DataIn);
            }
            m_nSceneID = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncPetChangedInfo();
        }
    }

    /// <summary>
    /// 舞蹈中宠物的情绪
    /// </summary>
    public class GameMsg_S2C_SyncPetDanceEmotion : GameMsgBase
    {
        public uint m_nRoleID = 0;
        /// <summary>
        /// One byte, matching the byte the client sends in GameMsg_C2S_ReportPetDanceEmotion; this
        /// reply adds the role id ahead of it.
        /// </summary>
        public byte m_nPetEmotionType = 0;

        public GameMsg_S2C_SyncPetDanceEmotion() : base((ushort)S2CPetMsgId.SyncPetDanceEmotion)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nPetEmotionType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            // The role id comes first, then the emotion byte; for example, role 1001 with emotion
            // 2 is read as 1001, then 2.
            m_nPetEmotionType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncPetDanceEmotion();
        }
    }

    /// <summary>
    /// 自己的宠物改变
    /// </summary>
    public class GameMsg_S2C_SyncSelfPetChangedInfo : GameMsgBase
    {
        /// <summary>
        /// Unlike GameMsg_S2C_SyncPetChangedInfo, this carries no role id, scene byte or separate
        /// pet bool, only the optional PlayerPet.
        /// </summary>
        public PlayerPet m_PlayerPet = null;

        public GameMsg_S2C_SyncSelfPetChangedInfo() : base(9263)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // When there is no pet, a false flag alone is the entire body.
            DataOut.PutBool(m_PlayerPet != null);
            if (m_PlayerPet != null)
            {
                m_PlayerPet.DoEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PlayerPet = null;
            if (DataIn.GetBool())
            {
                m_PlayerPet = new PlayerPet();
                m_PlayerPet.DoDecode(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncSelfPetChangedInfo();
        }
    }

    /// <summary>
    /// 请求某角色拥有的宠物种类
    /// </summary>
    public class GameMsg_C2S_GetPetLibraryTypeList : GameMsgBase
    {
        /// <summary>
        /// This is the only field, so the request body is one uint. doDecode reads it back,
        /// although this class has no CreateMsg.
        /// </summary>
        public uint m_nRoleID = 0;

        public GameMsg_C2S_GetPetLibraryTypeList() : base(9258)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 宠物引导走到某一步
    /// </summary>
    public class GameMsg_C2S_PetGuideRequest : GameMsgBase
    {
        /// <summary>
        /// The guide step is a byte, the same width as in GameMsg_S2C_PetGuideResponse, so steps
        /// above 255 cannot be sent.
        /// </summary>
        public byte m_nGuideStep = 0;

        public GameMsg_C2S_PetGuideRequest() : base(9267)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nGuideStep);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nGuideStep = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 舞蹈中宠物的情绪改变
    /// </summary>
    public class GameMsg_C2S_ReportPetDanceEmotion : GameMsgBase
    {
        /// <summary>
        /// A single-byte body; the emotion type is sent without a role id.
        /// </summary>
        public byte m_nPetEmotionType = 0;

        public GameMsg_C2S_ReportPetDanceEmotion() : base(9264)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nPetEmotionType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPetEmotionType = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 重置技能：锁定的技能不变
    /// </summary>
    public class GameMsg_C2S_RequestResetSkills : GameMsgBase
    {
        public uint m_nResetSkillPetID = 0;
        /// <summary>
        /// Ids of the skills to keep during the reset, sent as a ushort count followed by each
        /// ushort id; an empty list writes just a 0 count.
        /// </summary>
        public List<ushort> m_ListLockSkillID = new List<ushort>();

        public GameMsg_C2S_RequestResetSkills() : base(9252)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The pet id goes first and then the lock list, matching the reset reply, which also
            // leads with a pet id right after its error code.
            DataOut.PutUInt(m_nResetSkillPetID);
            DataOut.PutUShort((ushort)m_ListLockSkillID.Count);
            for (int i = 0; i < m_ListLockSkillID.Count; ++i)
            {
                DataOut.PutUShort(m_ListLockSkillID[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nResetSkillPetID = DataIn.GetUInt();
            ushort nListLockSkillIDCount = DataIn.GetUShort();
            // Cleared before refilling, so decoding twice doesn't merge two lock lists.
            m_ListLockSkillID.Clear();
            for (int i = 0; i < nListLockSkillIDCount; ++i)
            {
                m_ListLockSkillID.Add(DataIn.GetUShort());
            }
            return true;
        }
    }
}
