// Stand-in for the game server, pet care: feeding (the food leaves the bag; an exp food's gene gives its exp, more
// for a pet of the food's attribute, an endurance food's gene its endurance), raising the quality and upgrading
// (their conditions and costs, refused when not met), training and resetting skills, the pet library and a pet's
// mood in a dance told to the others. The caps are the potentials of PetDisplay.bytes (read with the game's
// PetDataMgr); the pet items are told apart by their slot in the item table (see make_static.py).
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Pet;
using UpgradeError = PrideLor.Client.Network.Pet.eRequestUpgradeResErrorType;

namespace GameServer.Areas
{
    public sealed partial class PetArea
    {
        // Pet items by their slot (CItemInfo.m_anType[2]).
        const byte ExpFood = 0;
        const byte EnduranceFood = 1;
        const byte QualityStone = 2;
        const byte UpgradeCrystal = 3;
        const byte UpgradeCharm = 4;
        const ushort FoodGene = 20;
        const ushort CharmGene = 21;

        // Feeding answers (the tips Pet_FeedingRes_n).
        const byte FeedNotAllowed = 1;
        const byte FeedNoFood = 3;
        const byte FeedFull = 4;

        const ushort MaxEndurance = 100;
        const uint ExpPerLevel = 100;                // exp to the next level: this times the level
        const uint QualityPrice = 1000;              // gold, times the quality
        const uint UpgradePrice = 50;                // bound M-coins, times the next stage
        const int UpgradeCharms = 2;                 // charms one upgrade may use
        const uint SkillResetPrice = 500;            // gold
        const uint SkillPrice = 200;                 // gold, times the skill's level
        const ushort SkillMaxLevel = 5;

        /// <summary>
        /// A skill a pet can learn: id, name, dance (else fight) and the pet level that makes it active.
        /// </summary>
        sealed class Skill
        {
            public ushort m_nID;
            public string m_strName;
            public bool m_bDance;
            public ushort m_nActiveLevel;
        }

        static readonly Skill[] s_Skills =
        {
            new Skill { m_nID = 1, m_strName = "Cheer", m_bDance = true, m_nActiveLevel = 1 },
            new Skill { m_nID = 2, m_strName = "Twirl", m_bDance = true, m_nActiveLevel = 5 },
            new Skill { m_nID = 3, m_strName = "Moonwalk", m_bDance = true, m_nActiveLevel = 10 },
            new Skill { m_nID = 101, m_strName = "Pounce", m_bDance = false, m_nActiveLevel = 1 },
            new Skill { m_nID = 102, m_strName = "Roar", m_bDance = false, m_nActiveLevel = 5 },
            new Skill { m_nID = 103, m_strName = "Dash", m_bDance = false, m_nActiveLevel = 10 },
        };

        void RegisterCare(Server server)
        {
            XQFileStream file = new XQFileStream();
            if (file.Open(server.World.StaticDir + "PetDisplay.bytes"))
            {
                m_Data.LoadPetConfig(file);
            }
            server.On<GameMsg_C2S_RequestFeeding>(OnFeeding);
            server.On<GameMsg_C2S_RequestImproveQualityCondition>((session, msg) =>
            {
                PetBaseInfo pet = FindPet(session, msg.m_nImprovePetID);
                GameMsg_S2C_RequestImproveQualityConditionRes res = new GameMsg_S2C_RequestImproveQualityConditionRes { m_nImprovePetID = msg.m_nImprovePetID };
                if (pet != null && pet.m_nPetQuality < Potential(pet).m_nPetMaxQuality)
                {
                    res.m_nImproveItemID = PetItem(QualityStone);
                    res.m_nImproveItemCount = pet.m_nPetQuality;
                    res.m_nImproveMoneyType = (byte)Money_Type.GoldCoin;
                    res.m_nImproveMoneyCount = QualityPrice * pet.m_nPetQuality;
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_RequestImproveQuality>(OnImproveQuality);
            server.On<GameMsg_C2S_RequestUpgradeCondition>((session, msg) =>
            {
                GameMsg_S2C_RequestUpgradeConditionRes res = new GameMsg_S2C_RequestUpgradeConditionRes { m_nUpgradePetID = msg.m_nUpgradePetID };
                PetBaseInfo pet = FindPet(session, msg.m_nUpgradePetID);
                if (pet != null && pet.m_nPetUpgradeProgress < Potential(pet).m_nPetMaxUpgrade)
                {
                    UpgradeCost(pet, res);
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_RequestUpgrade>(OnUpgrade);
            server.On<GameMsg_C2S_RequestTrainingSkill>(OnTrainSkill);
            server.On<GameMsg_C2S_RequestResetSkills>(OnResetSkills);
            server.On<GameMsg_C2S_GetPetLibraryTypeList>(OnLibrary);
            // A pet's mood in a dance is shown to the others dancing in the room.
            server.On<GameMsg_C2S_ReportPetDanceEmotion>((session, msg) =>
            {
                object place = server.PlaceOf(session);
                foreach (Session other in server.InWorld())
                {
                    if (other != session && place != null && server.PlaceOf(other) == place)
                    {
                        other.Send(new GameMsg_S2C_SyncPetDanceEmotion { m_nRoleID = session.Role.m_nRoleID, m_nPetEmotionType = msg.m_nPetEmotionType });
                    }
                }
            });
        }

        /// <summary>
        /// A new pet of the kind: its potential in turn among the potentials, its attribute among the attributes,
        /// quality 1 and the skills its potential allows, half dance, half fight.
        /// </summary>
        PetBaseInfo NewPet(ushort nTypeID, string strName)
        {
            PetBaseInfo pet = new PetBaseInfo();
            pet.m_nPetID = m_nNextPetID++;
            pet.m_nPetTypeID = nTypeID;
            pet.m_strPetOrgName = strName;
            pet.m_strPetNickname = strName;
            pet.m_nPotential = (byte)((nTypeID - 1) % Math.Max(1, (int)m_Data.PetTopPotential) + 1);
            pet.m_nPetAttribute = Attribute(nTypeID);
            pet.m_nPetLevel = 1;
            pet.m_nPetQuality = 1;
            pet.m_nPetCurEndurance = MaxEndurance;
            pet.m_nPetMaxEndurance = MaxEndurance;
            pet.m_nSkillResetMoneyType = (byte)Money_Type.GoldCoin;
            pet.m_nSkillResetMoneyCount = SkillResetPrice;
            int nSkills = Potential(pet).m_nPetMaxSkillCount;
            pet.m_nFightSkillCount = nSkills / 2;
            pet.m_nDanceSkillCount = nSkills - pet.m_nFightSkillCount;
            foreach (Skill skill in s_Skills)
            {
                List<PetSkillInfo> list = skill.m_bDance ? pet.m_listDanceSkill : pet.m_listFightSkill;
                if (list.Count < (skill.m_bDance ? pet.m_nDanceSkillCount : pet.m_nFightSkillCount))
                {
                    list.Add(new PetSkillInfo { m_nSkillID = skill.m_nID, m_nSkillCurLevel = 1 });
                }
            }
            Refresh(pet);
            return pet;
        }

        /// <summary>
        /// The attribute of a pet kind: the kinds take the attributes in turn.
        /// </summary>
        static byte Attribute(ushort nTypeID)
        {
            return (byte)((nTypeID - 1) % 3 + 1);
        }

        PetPotentialInfo Potential(PetBaseInfo pet)
        {
            return m_Data.GetPetPotentialInfoByID(pet.m_nPotential);
        }

        /// <summary>
        /// What follows from a pet's level, quality and stage: its level cap (its potential's cap shared out over
        /// the qualities it may reach), the exp of its level, what it may do next and its skills' state.
        /// </summary>
        void Refresh(PetBaseInfo pet)
        {
            PetPotentialInfo potential = Potential(pet);
            pet.m_nPetMaxLevel = (ushort)Math.Max(1, potential.m_nPetMaxLevel * pet.m_nPetQuality / Math.Max(1, (int)potential.m_nPetMaxQuality));
            pet.m_nPetMaxExpCurLevel = ExpPerLevel * pet.m_nPetLevel;
            bool bTop = pet.m_nPetLevel >= pet.m_nPetMaxLevel;
            pet.m_bCanImproveQuality = bTop && pet.m_nPetQuality < potential.m_nPetMaxQuality;
            pet.m_bCanUpgrade = bTop && pet.m_nPetQuality >= m_Data.PetTopQuality && pet.m_nPetUpgradeProgress < potential.m_nPetMaxUpgrade;
            foreach (PetSkillInfo info in pet.GetAllLearnedSkillList())
            {
                Skill skill = Array.Find(s_Skills, s => s.m_nID == info.m_nSkillID);
                info.m_strSkillName = skill.m_strName;
                info.m_strSkillAtlasName = "Icon_PetSkill";
                info.m_strSkillSpriteName = "skill_" + skill.m_nID;
                info.m_bSkillActived = pet.m_nPetLevel >= skill.m_nActiveLevel;
                info.m_nSkillMaxLevel = SkillMaxLevel;
                info.m_nUpdateMoneyType = (byte)Money_Type.GoldCoin;
                info.m_nUpdateMoneyCount = info.m_nSkillCurLevel < SkillMaxLevel ? SkillPrice * info.m_nSkillCurLevel : 0;
                info.m_strCurDescription = skill.m_strName + " " + info.m_nSkillCurLevel;
                info.m_strNextDescription = info.m_nSkillCurLevel < SkillMaxLevel ? skill.m_strName + " " + (info.m_nSkillCurLevel + 1) : string.Empty;
                info.m_strActiveDescription = "Lv " + skill.m_nActiveLevel;
            }
        }

        static PetBaseInfo FindPet(Session session, uint nPetID)
        {
            return session.Role.Get<PetHouse>().m_Pets.Find(p => p.m_nPetID == nPetID);
        }

        /// <summary>
        /// The first pet item of the item table in that slot (0: none).
        /// </summary>
        uint PetItem(byte nSlot)
        {
            CItemInfo info = m_Server.World.Items.List.Find(i => i.IsPetItemExpandable() && i.m_anType[2] == nSlot);
            return info != null ? info.m_nType : 0;
        }

        static GeneInfo Gene(CItemInfo info, ushort nGene)
        {
            return info.m_aGeneMap.ContainsKey(nGene) ? (GeneInfo)info.m_aGeneMap[nGene] : null;
        }

        /// <summary>
        /// Whether the role holds that many of the item.
        /// </summary>
        static bool Holds(Role role, uint nType, int nCount)
        {
            CItemBase item = nType != 0 ? role.FindItem(nType) : null;
            return nCount <= 0 || (item != null && item.m_nCount >= nCount);
        }

        static void Take(Session session, uint nType, int nCount)
        {
            if (nCount > 0)
            {
                ItemsArea.UseUp(session, session.Role.FindItem(nType), nCount);
            }
        }

        void OnFeeding(Session session, GameMsg_C2S_RequestFeeding msg)
        {
            PetBaseInfo pet = FindPet(session, msg.m_nFeedPetID);
            CItemInfo food = m_Server.World.Items.Get(msg.m_nFeedItemID);
            GeneInfo gene = food != null && food.IsPetItemExpandable() ? Gene(food, FoodGene) : null;
            byte nError = Ok;
            if (pet == null || gene == null || msg.m_nFeedItemCount <= 0)
            {
                nError = FeedNotAllowed;
            }
            else if (!Holds(session.Role, food.m_nType, msg.m_nFeedItemCount))
            {
                nError = FeedNoFood;
            }
            else if (food.m_anType[2] == EnduranceFood ? pet.m_nPetCurEndurance >= pet.m_nPetMaxEndurance : pet.m_nPetLevel >= pet.m_nPetMaxLevel)
            {
                nError = FeedFull;
            }
            if (nError == Ok)
            {
                Take(session, food.m_nType, msg.m_nFeedItemCount);
                if (food.m_anType[2] == EnduranceFood)
                {
                    pet.m_nPetCurEndurance = (ushort)Math.Min(pet.m_nPetMaxEndurance, pet.m_nPetCurEndurance + gene.m_nParam1 * msg.m_nFeedItemCount);
                }
                else
                {
                    bool bOwn = gene.m_strParam.Length > 0 && gene.m_strParam == pet.m_nPetAttribute.ToString();
                    pet.m_nPetCurExp += (uint)((bOwn ? gene.m_nParam2 : gene.m_nParam1) * msg.m_nFeedItemCount);
                    while (pet.m_nPetLevel < pet.m_nPetMaxLevel && pet.m_nPetCurExp >= pet.m_nPetMaxExpCurLevel)
                    {
                        pet.m_nPetCurExp -= pet.m_nPetMaxExpCurLevel;
                        pet.m_nPetLevel++;
                        Refresh(pet);
                    }
                    if (pet.m_nPetLevel >= pet.m_nPetMaxLevel)
                    {
                        pet.m_nPetCurExp = 0;
                    }
                }
                Refresh(pet);
            }
            session.Send(new GameMsg_S2C_RequestFeedingRes { m_nErrorType = nError, m_nFeedPetID = msg.m_nFeedPetID, m_NewPetInfo = pet });
        }

        /// <summary>
        /// A pet at its level cap and below its potential's quality cap rises a quality for quality stones (as
        /// many as its quality) and gold.
        /// </summary>
        void OnImproveQuality(Session session, GameMsg_C2S_RequestImproveQuality msg)
        {
            PetBaseInfo pet = FindPet(session, msg.m_nImprovePetID);
            GameMsg_S2C_RequestImproveQualityRes res = new GameMsg_S2C_RequestImproveQualityRes { m_nImprovePetID = msg.m_nImprovePetID };
            uint nStone = PetItem(QualityStone);
            if (pet == null || !pet.m_bCanImproveQuality)
            {
                res.m_nErrorType = (byte)UpgradeError.PetNotExist;
            }
            else if (!Holds(session.Role, nStone, pet.m_nPetQuality))
            {
                res.m_nErrorType = (byte)UpgradeError.ItemNotEnough;
            }
            else if (!Pay(session, (byte)Money_Type.GoldCoin, QualityPrice * pet.m_nPetQuality))
            {
                res.m_nErrorType = (byte)UpgradeError.MoneyNotEnough;
            }
            if (res.m_nErrorType == Ok)
            {
                Take(session, nStone, pet.m_nPetQuality);
                pet.m_nPetQuality++;
                Refresh(pet);
                res.m_NewPetInfo = pet;
                if (pet.m_nPetQuality < Potential(pet).m_nPetMaxQuality)
                {
                    res.m_nImproveItemID = nStone;
                    res.m_nImproveItemCount = pet.m_nPetQuality;
                    res.m_nImproveMoneyType = (byte)Money_Type.GoldCoin;
                    res.m_nImproveMoneyCount = QualityPrice * pet.m_nPetQuality;
                }
            }
            session.Send(res);
        }

        /// <summary>
        /// The next stage's cost: crystals and bound M-coins by the stage, up to two charms, and the base chance
        /// (in 1/100 %) falling a quarter a stage.
        /// </summary>
        void UpgradeCost(PetBaseInfo pet, GameMsg_S2C_RequestUpgradeConditionRes res)
        {
            int nNext = pet.m_nPetUpgradeProgress + 1;
            res.m_nUpgradeItemID = PetItem(UpgradeCrystal);
            res.m_nUpgradeItemCount = nNext;
            res.m_nUpgradeMagicID = PetItem(UpgradeCharm);
            res.m_nUpgradeMagicCount = UpgradeCharms;
            res.m_nUpgradeMoneyType = (byte)Money_Type.MBbind;
            res.m_nUpgradeMoneyCount = UpgradePrice * (uint)nNext;
            res.m_nUpgradeSucRate = Math.Max(0, 10000 - 2500 * nNext);
        }

        /// <summary>
        /// A pet of the top quality at its level cap goes up a stage at the condition's chance, raised by the charms
        /// used; the crystals, charms and money go either way.
        /// </summary>
        void OnUpgrade(Session session, GameMsg_C2S_RequestUpgrade msg)
        {
            PetBaseInfo pet = FindPet(session, msg.m_nUpgradePetID);
            GameMsg_S2C_RequestUpgradeConditionRes cost = new GameMsg_S2C_RequestUpgradeConditionRes();
            GameMsg_S2C_RequestUpgradeRes res = new GameMsg_S2C_RequestUpgradeRes { m_nUpgradePetID = msg.m_nUpgradePetID };
            int nCharms = Math.Max(0, Math.Min(UpgradeCharms, msg.m_nMagicUsedCount));
            if (pet != null)
            {
                UpgradeCost(pet, cost);
            }
            if (pet == null)
            {
                res.m_nErrorType = (byte)UpgradeError.PetNotExist;
            }
            else if (!pet.m_bCanUpgrade)
            {
                res.m_nErrorType = (byte)UpgradeError.MaxQuality;
            }
            else if (!Holds(session.Role, cost.m_nUpgradeItemID, cost.m_nUpgradeItemCount) || !Holds(session.Role, cost.m_nUpgradeMagicID, nCharms))
            {
                res.m_nErrorType = (byte)UpgradeError.ItemNotEnough;
            }
            else if (!Pay(session, cost.m_nUpgradeMoneyType, cost.m_nUpgradeMoneyCount))
            {
                res.m_nErrorType = (byte)UpgradeError.MoneyNotEnough;
            }
            if (pet != null && res.m_nErrorType == Ok)
            {
                Take(session, cost.m_nUpgradeItemID, cost.m_nUpgradeItemCount);
                Take(session, cost.m_nUpgradeMagicID, nCharms);
                CItemInfo charm = m_Server.World.Items.Get(cost.m_nUpgradeMagicID);
                GeneInfo gene = charm != null ? Gene(charm, CharmGene) : null;
                int nRate = cost.m_nUpgradeSucRate + (gene != null ? gene.m_nParam1 * nCharms : 0);
                if (m_Random.Next(10000) < nRate)
                {
                    pet.m_nPetUpgradeProgress++;
                    Refresh(pet);
                    res.m_NewPetInfo = pet;
                    UpgradeCost(pet, cost);
                    bool bMore = pet.m_nPetUpgradeProgress < Potential(pet).m_nPetMaxUpgrade;
                    res.m_nUpgradeItemID = bMore ? cost.m_nUpgradeItemID : 0;
                    res.m_nUpgradeItemCount = bMore ? cost.m_nUpgradeItemCount : 0;
                    res.m_nUpgradeMagicID = bMore ? cost.m_nUpgradeMagicID : 0;
                    res.m_nUpgradeMagicCount = bMore ? cost.m_nUpgradeMagicCount : 0;
                    res.m_nUpgradeMoneyType = bMore ? cost.m_nUpgradeMoneyType : (byte)0;
                    res.m_nUpgradeMoneyCount = bMore ? cost.m_nUpgradeMoneyCount : 0;
                    res.m_nUpgradeSucRate = bMore ? cost.m_nUpgradeSucRate : 0;
                }
                else
                {
                    res.m_nErrorType = (byte)UpgradeError.Failed;
                }
            }
            session.Send(res);
        }

        /// <summary>
        /// An active skill below its top level goes up one for its price.
        /// </summary>
        void OnTrainSkill(Session session, GameMsg_C2S_RequestTrainingSkill msg)
        {
            PetBaseInfo pet = FindPet(session, msg.m_nTrainingPetID);
            PetSkillInfo skill = pet != null ? pet.GetSkillInfoByID(msg.m_nTrainingSkillID) : null;
            GameMsg_S2C_RequestTrainingSkillRes res = new GameMsg_S2C_RequestTrainingSkillRes { m_nTrainingPetID = msg.m_nTrainingPetID, m_nTrainingSkillID = msg.m_nTrainingSkillID };
            if (skill == null || !skill.m_bSkillActived)
            {
                res.m_nErrorType = 1;
            }
            else if (skill.m_nSkillCurLevel >= skill.m_nSkillMaxLevel)
            {
                res.m_nErrorType = 2;
            }
            else if (!Pay(session, skill.m_nUpdateMoneyType, skill.m_nUpdateMoneyCount))
            {
                res.m_nErrorType = 3;
            }
            else
            {
                skill.m_nSkillCurLevel++;
                Refresh(pet);
                res.m_NewSkillInfo = skill;
            }
            session.Send(res);
        }

        /// <summary>
        /// Every skill not locked is swapped for the next of its kind the pet has not learned, at level 1, for the
        /// reset price; at least one must be left unlocked.
        /// </summary>
        void OnResetSkills(Session session, GameMsg_C2S_RequestResetSkills msg)
        {
            PetBaseInfo pet = FindPet(session, msg.m_nResetSkillPetID);
            GameMsg_S2C_RequestResetSkillsRes res = new GameMsg_S2C_RequestResetSkillsRes { m_nResetSkillPetID = msg.m_nResetSkillPetID };
            List<PetSkillInfo> learned = pet != null ? pet.GetAllLearnedSkillList() : new List<PetSkillInfo>();
            if (learned.Count == 0)
            {
                res.m_nErrorType = 1;
            }
            else if (learned.TrueForAll(s => msg.m_ListLockSkillID.Contains(s.m_nSkillID)))
            {
                res.m_nErrorType = 2;
            }
            else if (!Pay(session, pet.m_nSkillResetMoneyType, pet.m_nSkillResetMoneyCount))
            {
                res.m_nErrorType = 3;
            }
            else
            {
                foreach (List<PetSkillInfo> list in new[] { pet.m_listDanceSkill, pet.m_listFightSkill })
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (msg.m_ListLockSkillID.Contains(list[i].m_nSkillID))
                        {
                            continue;
                        }
                        Skill old = Array.Find(s_Skills, s => s.m_nID == list[i].m_nSkillID);
                        Skill[] kind = Array.FindAll(s_Skills, s => s.m_bDance == old.m_bDance);
                        int nAt = Array.IndexOf(kind, old);
                        for (int n = 1; n < kind.Length; n++)
                        {
                            Skill next = kind[(nAt + n) % kind.Length];
                            if (pet.GetSkillInfoByID(next.m_nID) == null)
                            {
                                list[i] = new PetSkillInfo { m_nSkillID = next.m_nID, m_nSkillCurLevel = 1 };
                                break;
                            }
                        }
                    }
                }
                Refresh(pet);
                res.m_nDanceSkillCount = pet.m_nDanceSkillCount;
                res.m_nFightSkillCount = pet.m_nFightSkillCount;
                res.m_listDanceSkill = pet.m_listDanceSkill;
                res.m_listFightSkill = pet.m_listFightSkill;
                res.m_nResetMoneyType = pet.m_nSkillResetMoneyType;
                res.m_nResetMoneyCount = pet.m_nSkillResetMoneyCount;
            }
            session.Send(res);
        }

        /// <summary>
        /// The library of a role: every pet kind, then for each the role's best pet of it (a kind it has not met
        /// goes as a blank of that kind and its attribute).
        /// </summary>
        void OnLibrary(Session session, GameMsg_C2S_GetPetLibraryTypeList msg)
        {
            Role role = m_Server.World.FindRole(msg.m_nRoleID) ?? session.Role;
            GameMsg_S2C_GetPetLibraryTypeListRes types = new GameMsg_S2C_GetPetLibraryTypeListRes { m_nRoleID = role.m_nRoleID };
            GameMsg_S2C_GetPetLibraryListRes pets = new GameMsg_S2C_GetPetLibraryListRes();
            for (ushort nType = 1; nType <= m_Eggs.Count; nType++)
            {
                types.m_listPetType.Add(nType);
                PetBaseInfo best = null;
                foreach (PetBaseInfo pet in role.Get<PetHouse>().m_Pets)
                {
                    if (pet.m_nPetTypeID == nType && (best == null || pet.m_nPetQuality > best.m_nPetQuality))
                    {
                        best = pet;
                    }
                }
                pets.m_listPet.Add(best ?? new PetBaseInfo { m_nPetTypeID = nType, m_nPetAttribute = Attribute(nType), m_nPetQuality = 1 });
            }
            session.Send(types);
            session.Send(pets);
        }
    }
}
