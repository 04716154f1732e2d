// Stand-in for the game server, pet area: the login answer's "Pet" packet (GameMsg_S2C_SyncPetCommonInfo's layout);
// the incubator (an egg of the bag is put in, paying the egg's price; it hatches after the egg's time, sooner when
// sped up for the price the game's tip shows; opened, it gives the pet), the incubator's levels, the pet list by page,
// the pet carried, a pet's new name, more grids and the pet guide's step, the furthest saved, sent back at login in the
// "PetGuide" packet (the pets' care is in PetCare.cs). The eggs and
// incubator levels are PetEgg.bytes, read with the game's PetDataMgr; a pet's kind follows its egg's place among the
// eggs of the item table.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Pet;

namespace GameServer.Areas
{
    /// <summary>
    /// A role's pets, grids and incubator.
    /// </summary>
    public sealed class PetHouse
    {
        public readonly List<PetBaseInfo> m_Pets = new List<PetBaseInfo>();
        public int m_nGrids = PetArea.StartGrids;
        public PetBaseInfo m_Carried;
        public ushort m_nIncubatorLevel = 1;
        public uint m_nEgg;                 // the egg incubating (0: none)
        public DateTime m_HatchAt;
        public byte m_nGuideStep;           // how far the pet guide went
    }

    public sealed partial class PetArea : IArea
    {
        public const int StartGrids = 3;
        const int MaxGrids = 10;
        const uint GridPrice = 1000;
        const uint RenamePrice = 10;

        // Error codes of the answers (the incubator's answers use the game's own codes, ePet...Res).
        const byte Ok = 0;
        const byte ErrState = 1;
        const byte ErrMoney = 2;
        const byte ErrFull = 3;
        // A new name the role cannot pay for (the pet window offers recharging on it).
        const byte ErrRenameMoney = 4;

        Server m_Server;
        readonly PetDataMgr m_Data = new PetDataMgr();
        readonly List<uint> m_Eggs = new List<uint>();
        uint m_nNextPetID = 1;
        readonly Random m_Random = new Random();

        public void Register(Server server)
        {
            m_Server = server;
            World world = server.World;
            XQFileStream file = new XQFileStream();
            if (file.Open(world.StaticDir + "PetEgg.bytes"))
            {
                m_Data.LoadPetEggConfig(file);
                file.Close();
            }
            foreach (CItemInfo item in world.Items.List)
            {
                if (item.IsPetEggExpandable() && m_Data.GetEggInfo(item.m_nType) != null)
                {
                    m_Eggs.Add(item.m_nType);
                }
            }
            server.LoginPackets += (role, packets) => packets["Pet"] = RoleArea.Packet(DataOut =>
            {
                PetHouse house = role.Get<PetHouse>();
                GameMsg_S2C_SyncPetCommonInfo info = new GameMsg_S2C_SyncPetCommonInfo();
                info.m_nMyPetCount = house.m_Pets.Count;
                info.m_nPetGridCount = house.m_nGrids;
                info.m_nPetGridMaxCount = MaxGrids;
                info.m_nPetGridMaxUnlockCount = MaxGrids - house.m_nGrids;
                info.m_nPetGridUnlockMoneyType = (byte)Money_Type.GoldCoin;
                info.m_nPetGridUnlockMoneyCount = GridPrice;
                info.m_nPetChangeNameMoneyType = (byte)Money_Type.GoldCoin;
                info.m_nPetCHangeNameMoneyCount = RenamePrice;
                // The skill window shows the rule as sent.
                info.m_strPetSkillRule = "A pet has dance skills and fight skills; each works from the pet level it names. Training raises a skill a level, up to "
                    + SkillMaxLevel + ", for " + SkillPrice + " gold times its level. A reset (" + SkillResetPrice + " gold) swaps each skill not locked for another of its kind.";
                foreach (CItemInfo item in world.Items.List)
                {
                    if (item.IsPetItemExpandable() && item.m_anType[2] == ExpFood)
                    {
                        info.m_ListFeedExpID.Add(item.m_nType);
                    }
                    else if (item.IsPetItemExpandable() && item.m_anType[2] == EnduranceFood)
                    {
                        info.m_ListFeedEnduranceID.Add(item.m_nType);
                    }
                }
                info.m_PetInfoCurrentCarry = house.m_Carried;
                info.doEncode(DataOut);
            });
            // The step the pet guide goes on from (PetGuideData.m_curStep).
            server.LoginPackets += (role, packets) => packets["PetGuide"] = RoleArea.Packet(DataOut => DataOut.PutByte(role.Get<PetHouse>().m_nGuideStep));
            server.On<GameMsg_C2S_PetEnterIncubationRoom>((session, msg) =>
            {
                PetHouse house = session.Role.Get<PetHouse>();
                session.Send(new GameMsg_S2C_PetEnterIncubationRoomRes { m_nIncubatorLevel = house.m_nIncubatorLevel, m_isIncubating = house.m_nEgg != 0, m_nEggTypeID = house.m_nEgg, m_nLastTime = Left(house) });
            });
            server.On<GameMsg_C2S_Pet_IncubationRequest>((session, msg) =>
            {
                PetHouse house = session.Role.Get<PetHouse>();
                session.Send(new GameMsg_S2C_PetIncubationRequestRes { m_isFinished = house.m_nEgg != 0 && Left(house) == 0, m_nLastTime = Left(house) });
            });
            server.On<GameMsg_C2S_PetStartIncubation>(OnStart);
            server.On<GameMsg_C2S_PetIncubationSpeedUp>((session, msg) =>
            {
                PetHouse house = session.Role.Get<PetHouse>();
                PetEggBaseInfo egg = house.m_nEgg != 0 ? m_Data.GetEggInfo(house.m_nEgg) : null;
                ePetIncubationSpeedUpRes nError = egg == null ? ePetIncubationSpeedUpRes.ePetIncubationSpeedUpRes_NoEgg
                    : Left(house) == 0 ? ePetIncubationSpeedUpRes.ePetIncubationSpeedUpRes_Finished
                    : Pay(session, egg.m_nSpeedupMoneyType, SpeedUpPrice(house, egg)) ? ePetIncubationSpeedUpRes.ePetIncubationSpeedUpRes_Success : ePetIncubationSpeedUpRes.ePetIncubationSpeedUpRes_NotEnoughMoney;
                if (nError == ePetIncubationSpeedUpRes.ePetIncubationSpeedUpRes_Success)
                {
                    house.m_HatchAt = DateTime.UtcNow;
                }
                session.Send(new GameMsg_S2C_PetIncubationSpeedUpRes { m_nErrorCode = (byte)nError });
            });
            server.On<GameMsg_C2S_PetIncubatorLevelUp>((session, msg) =>
            {
                PetHouse house = session.Role.Get<PetHouse>();
                // A level-up costs the present level's price, as the game's tip shows it (PetScene.OnClickHatchLevelUp).
                PetIncubatorLevelInfo level = m_Data.GetPetIncubatorLevelInfoByLevel(house.m_nIncubatorLevel);
                ePetIncubatorLevelUpRes nError = level == null || house.m_nIncubatorLevel >= m_Data.IncubatorMaxLevel ? ePetIncubatorLevelUpRes.ePetIncubatorLevelUpRes_MaxLevel
                    : Pay(session, level.m_nMoneyType, level.m_nPayValue) ? ePetIncubatorLevelUpRes.ePetIncubatorLevelUpRes_Success : ePetIncubatorLevelUpRes.ePetIncubatorLevelUpRes_NotEnoughMoney;
                if (nError == ePetIncubatorLevelUpRes.ePetIncubatorLevelUpRes_Success)
                {
                    house.m_nIncubatorLevel++;
                }
                session.Send(new GameMsg_S2C_PetIncubatorLevelUpRes { m_nErrorCode = (byte)nError });
            });
            server.On<GameMsg_C2S_PetOpenEgg>(OnOpenEgg);
            server.On<GameMsg_C2S_PetGuideRequest>((session, msg) =>
            {
                // The furthest step saved: the game saves the step it goes on from before the one it shows
                // (PetGuideData.SendSavePetGuideStep, then SetToNextStep).
                PetHouse house = session.Role.Get<PetHouse>();
                house.m_nGuideStep = Math.Max(house.m_nGuideStep, msg.m_nGuideStep);
                session.Send(new GameMsg_S2C_PetGuideResponse { m_nGuideStep = house.m_nGuideStep });
            });
            server.On<GameMsg_C2S_RequestMyPetList>(OnPetList);
            RegisterCare(server);
            server.On<GameMsg_C2S_RequestChangeCarryPet>((session, msg) =>
            {
                PetHouse house = session.Role.Get<PetHouse>();
                PetBaseInfo pet = house.m_Pets.Find(p => p.m_nPetID == msg.m_nNewPetID);
                if (pet != null)
                {
                    house.m_Carried = pet;
                }
                session.Send(new GameMsg_S2C_RequestChangeCarryPetRes { m_nErrorType = pet != null ? Ok : ErrState, m_nSceneID = msg.m_nSceneID, m_NewPetInfo = pet ?? new PetBaseInfo() });
            });
            server.On<GameMsg_C2S_RequestUnloadCarryPet>((session, msg) =>
            {
                PetHouse house = session.Role.Get<PetHouse>();
                byte nError = house.m_Carried != null ? Ok : ErrState;
                house.m_Carried = null;
                session.Send(new GameMsg_S2C_RequestUnloadCarryPetRes { m_nErrorType = nError, m_nSceneID = msg.m_nSceneID });
            });
            server.On<GameMsg_C2S_RequestChangePetName>((session, msg) =>
            {
                PetBaseInfo pet = session.Role.Get<PetHouse>().m_Pets.Find(p => p.m_nPetID == msg.m_nChangeNamePetID);
                string strName = msg.m_strNewPetName.Trim();
                byte nError = pet == null || strName.Length == 0 ? ErrState : Pay(session, (byte)Money_Type.GoldCoin, RenamePrice) ? Ok : ErrRenameMoney;
                if (nError == Ok)
                {
                    pet.m_strPetNickname = strName;
                }
                session.Send(new GameMsg_S2C_RequestChangePetNameRes { m_nErrorType = nError, m_nChangeNamePetID = msg.m_nChangeNamePetID, m_strNewPetName = nError == Ok ? strName : string.Empty });
            });
            server.On<GameMsg_C2S_RequestUnlockPetGrid>((session, msg) =>
            {
                PetHouse house = session.Role.Get<PetHouse>();
                int nCount = Math.Max(1, msg.m_nRequestCount);
                byte nError = house.m_nGrids + nCount > MaxGrids ? ErrFull : Pay(session, (byte)Money_Type.GoldCoin, GridPrice * (uint)nCount) ? Ok : ErrMoney;
                if (nError == Ok)
                {
                    house.m_nGrids += nCount;
                }
                session.Send(new GameMsg_S2C_RequestUnlockPetGridRes { m_nErrorType = nError, m_nGridCount = house.m_nGrids });
            });
        }

        /// <summary>
        /// What the game's tip asks for a speed-up (PetScene.OnClickHatchSpeedUp): the egg's speed-up price times the
        /// whole minutes left; nothing while the pet guide stands at
        /// the egg's shaking (its last step saved the speed-up click), where the tip shows 0.
        /// </summary>
        static uint SpeedUpPrice(PetHouse house, PetEggBaseInfo egg)
        {
            if (house.m_nGuideStep == (byte)PetGuideData.PetGuideStep.ClickSpeedUp)
            {
                return 0;
            }
            TimeSpan left = house.m_HatchAt - DateTime.UtcNow;
            return egg.m_nSpeedupMoneyCount * (uint)Math.Max(0, left.Days * 1440 + left.Hours * 60 + left.Minutes);
        }

        /// <summary>
        /// What the game's tip asks for a hatch (PetScene.OnClickHatchBeginHatch): the egg's hatch price; nothing while
        /// the pet guide's last step saved the begin-hatch arrow, where the tip shows 0.
        /// </summary>
        static uint HatchPrice(PetHouse house, PetEggBaseInfo egg)
        {
            return house.m_nGuideStep == (byte)PetGuideData.PetGuideStep.BeginHatch ? 0 : egg.m_nHatchMoneyCount;
        }

                static uint Left(PetHouse house)
        {
            return house.m_nEgg == 0 ? 0 : (uint)Math.Max(0, Math.Ceiling((house.m_HatchAt - DateTime.UtcNow).TotalSeconds));
        }

        /// <summary>
        /// Takes the price in the money type (Money_Type) from the role, telling its client; false when it lacks it.
        /// </summary>
        public static bool Pay(Session session, byte nMoneyType, uint nPrice)
        {
            Role role = session.Role;
            switch ((Money_Type)nMoneyType)
            {
                case Money_Type.GoldCoin:
                    if (role.m_nMoney < nPrice) return false;
                    role.m_nMoney -= nPrice;
                    session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
                    return true;
                case Money_Type.MBbind:
                    if (role.m_nPtBind < nPrice) return false;
                    role.m_nPtBind -= nPrice;
                    session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = role.m_nPtBind });
                    return true;
                default:
                    if (role.m_nPt < nPrice) return false;
                    role.m_nPt -= nPrice;
                    session.Send(new GameMsg_S2C_RefreshPt { nPt = role.m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
                    return true;
            }
        }

        /// <summary>
        /// An egg of the bag (its index in the expendables column) goes into the empty incubator.
        /// </summary>
        void OnStart(Session session, GameMsg_C2S_PetStartIncubation msg)
        {
            Role role = session.Role;
            PetHouse house = role.Get<PetHouse>();
            CItemBase item;
            role.Column(Item_Column.ItemBagColumn_Expandable).TryGetValue((ushort)msg.m_nIndex, out item);
            PetEggBaseInfo egg = item != null && item.m_ItemInfo.IsPetEggExpandable() ? m_Data.GetEggInfo(item.m_ItemInfo.m_nType) : null;
            ePetStartIncubationRes nError = ePetStartIncubationRes.ePetStartIncubationRes_Success;
            if (item == null)
            {
                nError = ePetStartIncubationRes.ePetStartIncubationRes_NotFoundItem;
            }
            else if (egg == null)
            {
                nError = ePetStartIncubationRes.ePetStartIncubationRes_IsNotEgg;
            }
            else if (house.m_nEgg != 0)
            {
                nError = ePetStartIncubationRes.ePetStartIncubationRes_Incubating;
            }
            else if (egg.m_nNeedIncubationLevel > house.m_nIncubatorLevel)
            {
                nError = ePetStartIncubationRes.ePetStartIncubationRes_IncubatorLevelTooLow;
            }
            else if (!Pay(session, egg.m_nHatchMoneyType, HatchPrice(house, egg)))
            {
                nError = ePetStartIncubationRes.ePetStartIncubationRes_NotEnoughMoney;
            }
            if (nError == ePetStartIncubationRes.ePetStartIncubationRes_Success)
            {
                house.m_nEgg = egg.m_nEggId;
                house.m_HatchAt = DateTime.UtcNow.AddSeconds(egg.m_nHatchTime);
                ItemsArea.UseUp(session, item);
            }
            session.Send(new GameMsg_S2C_PetStartIncubationRes { m_nErrorCode = (byte)nError });
        }

        void OnOpenEgg(Session session, GameMsg_C2S_PetOpenEgg msg)
        {
            Role role = session.Role;
            PetHouse house = role.Get<PetHouse>();
            if (house.m_nEgg == 0 || Left(house) > 0 || house.m_Pets.Count >= house.m_nGrids)
            {
                session.Send(new GameMsg_S2C_PetOpenEggRes { m_nErrorCode = house.m_Pets.Count >= house.m_nGrids ? ErrFull : ErrState, m_strPetDefaultName = string.Empty });
                return;
            }
            CItemInfo eggItem = m_Server.World.Items.Get(house.m_nEgg);
            string strName = eggItem != null ? eggItem.m_strName.Replace(" Egg", string.Empty) : "Pet";
            PetBaseInfo pet = NewPet((ushort)(m_Eggs.IndexOf(house.m_nEgg) + 1), strName);
            house.m_Pets.Add(pet);
            house.m_nEgg = 0;
            if (house.m_Carried == null)
            {
                house.m_Carried = pet;
            }
            session.Send(new GameMsg_S2C_PetOpenEggRes { m_nPetTypeID = pet.m_nPetTypeID, m_strPetDefaultName = strName });
        }

        void OnPetList(Session session, GameMsg_C2S_RequestMyPetList msg)
        {
            PetHouse house = session.Role.Get<PetHouse>();
            int nCount = Math.Max(1, msg.m_nRequestCount);
            int nPage = Math.Max(0, msg.m_nRequestPage);
            GameMsg_S2C_RequestMyPetListRes res = new GameMsg_S2C_RequestMyPetListRes();
            res.m_nCurPage = nPage;
            res.m_nPetCount = house.m_Pets.Count;
            res.m_nGridCount = house.m_nGrids;
            res.m_nEmptyCount = house.m_nGrids - house.m_Pets.Count;
            res.m_nCanUnlockGrid = house.m_nGrids < MaxGrids;
            for (int i = nPage * nCount; i < house.m_Pets.Count && i < (nPage + 1) * nCount; i++)
            {
                res.m_ListPetInfo.Add(house.m_Pets[i]);
            }
            session.Send(res);
        }
    }
}
