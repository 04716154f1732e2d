// Stand-in for the game server, cloth effects: a cloth's effect levels up to the next effect of the level-up table for
// its cost (money and items), and a seal puts the effect it carries on a cloth of that effect's position, the seal
// used up. The tables are EffectInfo.bytes' cloth effect part, read with the game's ClothEffectStaticDataMgr; the
// others in the role's place hear of an effect changed on a worn cloth. The game ships no rule for a suit's progress, so
// this one is used: a suit's handbook counts the suit's effects the role holds on its cloths (each effect once), and a
// colour's progress (of the seven colours) is the part, in hundredths, of the suit's effects held on cloths of that
// colour. Both are sent at world entry and whenever a change of the role's cloths changes them; a level-up costs the
// table's discounted price once the suit's handbook is full, as the level-up window shows it.
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Player;

namespace GameServer.Areas
{
    public sealed class ClothEffectArea : IArea
    {
        // Failures (the tips ItemError_n; 55 is the one the level-up window names the money for).
        const int ErrNoCloth = 1;
        const int ErrNoItems = 2;
        const int ErrMoney = 55;

        Server m_Server;
        readonly ClothEffectStaticDataMgr m_Data = new ClothEffectStaticDataMgr();

        public void Register(Server server)
        {
            m_Server = server;
            XQFileStream file = new XQFileStream();
            // The cloth effect tables follow the badges, the dance group effects and the ring effects.
            if (file.Open(server.World.StaticDir + "EffectInfo.bytes"))
            {
                new StaticDataTable<CTuanhuiBadgeInfo>().Load(file, "GameServer badges");
                new StaticDataTable<CTuanhuiEffectInfo>().Load(file, "GameServer group effects");
                new StaticDataTable<CWeddingRingEffectInfo>().Load(file, "GameServer rings");
                m_Data.Load(file);
                file.Close();
            }
            server.On<GameMsg_C2S_LevelUpEffect>(OnLevelUp);
            server.On<GameMsg_C2S_ReplaceClothEffect>(OnReplace);
            server.RoleEntered += session =>
            {
                session.Role.Get<SentProgress>().m_Suits.Clear();
                SendProgress(session);
            };
        }

        /// <summary>
        /// What the role's client was last told of each suit's progress.
        /// </summary>
        sealed class SentProgress
        {
            public readonly Dictionary<uint, string> m_Suits = new Dictionary<uint, string>();
        }

        /// <summary>
        /// The role's cloths, worn or in the bag, each once (not the goods of its wish list).
        /// </summary>
        static List<CEquipItem> Cloths(Role role)
        {
            List<CEquipItem> list = new List<CEquipItem>();
            foreach (KeyValuePair<Item_Column, SortedDictionary<ushort, CItemBase>> column in role.m_Items)
            {
                if (column.Key == Item_Column.ItemBagColumn_Desire)
                {
                    continue;
                }
                foreach (CItemBase item in column.Value.Values)
                {
                    CEquipItem cloth = item as CEquipItem;
                    if (cloth != null && cloth.m_ItemInfo.IsCloth() && !list.Contains(cloth))
                    {
                        list.Add(cloth);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// A suit's handbook and seven colours' progress for the role (the rule above).
        /// </summary>
        void Progress(Role role, uint nSuitID, out ClothEffectHandbookProgress handbook, out ClothEffectSevenColorProgress colors)
        {
            handbook = new ClothEffectHandbookProgress { m_SuitID = nSuitID };
            colors = new ClothEffectSevenColorProgress { m_SuitID = nSuitID };
            uint nTotal = m_Data.GetSuitCount(nSuitID);
            List<uint> held = new List<uint>();
            Dictionary<byte, List<uint>> byColor = new Dictionary<byte, List<uint>>();
            foreach (CEquipItem cloth in Cloths(role))
            {
                ClothEffectInfo effect = m_Data.GetClothEffectInfoByEffectId(cloth.m_EffectId);
                if (effect == null || effect.m_SuitID != nSuitID)
                {
                    continue;
                }
                if (!held.Contains(effect.m_EffectID))
                {
                    held.Add(effect.m_EffectID);
                }
                byte nColor = (byte)cloth.m_ItemInfo.m_ClothColor;
                if (nColor > (byte)ClothEffectSevenColorType.Begin && nColor <= (byte)ClothEffectSevenColorType.Purple)
                {
                    if (!byColor.ContainsKey(nColor))
                    {
                        byColor[nColor] = new List<uint>();
                    }
                    if (!byColor[nColor].Contains(effect.m_EffectID))
                    {
                        byColor[nColor].Add(effect.m_EffectID);
                    }
                }
            }
            handbook.m_CompleteCount = (uint)held.Count;
            foreach (KeyValuePair<byte, List<uint>> color in byColor)
            {
                colors.mDicColorProcess[(ClothEffectSevenColorType)color.Key] = (ushort)(nTotal == 0 ? 0 : color.Value.Count * 100 / nTotal);
            }
        }

        /// <summary>
        /// Tells the role each suit's progress that changed since it was last told (GameMsg_S2C_RefreshClothEffectHandbookProgress,
        /// GameMsg_S2C_RefreshSevenColorProgress).
        /// </summary>
        public void SendProgress(Session session)
        {
            SentProgress sent = session.Role.Get<SentProgress>();
            foreach (ClothEffectSuitInfo suit in m_Data.ListSuitInfo())
            {
                ClothEffectHandbookProgress handbook;
                ClothEffectSevenColorProgress colors;
                Progress(session.Role, suit.m_SuitID, out handbook, out colors);
                string strNow = handbook.m_CompleteCount.ToString();
                foreach (KeyValuePair<ClothEffectSevenColorType, ushort> color in colors.mDicColorProcess)
                {
                    strNow += " " + (byte)color.Key + ":" + color.Value;
                }
                string strSent;
                if (sent.m_Suits.TryGetValue(suit.m_SuitID, out strSent) && strSent == strNow)
                {
                    continue;
                }
                sent.m_Suits[suit.m_SuitID] = strNow;
                session.Send(new GameMsg_S2C_RefreshClothEffectHandbookProgress { m_Progress = handbook });
                session.Send(new GameMsg_S2C_RefreshSevenColorProgress { m_Progress = colors });
            }
        }

        static CEquipItem ClothAt(Role role, ushort nColumn, ushort nIndex)
        {
            CItemBase item;
            role.Column((Item_Column)nColumn).TryGetValue(nIndex, out item);
            return item as CEquipItem;
        }

        void OnLevelUp(Session session, GameMsg_C2S_LevelUpEffect msg)
        {
            Role role = session.Role;
            CEquipItem cloth = ClothAt(role, msg.m_nColumn, msg.m_nSlot);
            ClothEffectLevelUpInfo next = cloth != null ? m_Data.GetLevelUpInfo(cloth.m_EffectId) : null;
            int nError = next == null || m_Data.GetClothEffectInfoByEffectId(next.m_NextLevelEffectId) == null ? ErrNoCloth : 0;
            ClothEffectLevelUpCostInfo cost = next != null ? next.m_LevelUpCostInfo : null;
            ClothEffectInfo effect = m_Data.GetClothEffectInfoByEffectId(cloth != null ? cloth.m_EffectId : 0);
            if (next != null && effect != null)
            {
                ClothEffectHandbookProgress handbook;
                ClothEffectSevenColorProgress colors;
                Progress(role, effect.m_SuitID, out handbook, out colors);
                if (handbook.m_CompleteCount >= m_Data.GetSuitCount(effect.m_SuitID))
                {
                    cost = next.m_DiscountsLevelUpCostInfo;
                }
            }
            if (nError == 0 && !cost.m_ListLevelCostItem.TrueForAll(i => role.FindItem(i.m_nItemID) != null && role.FindItem(i.m_nItemID).m_nCount >= i.m_nCount))
            {
                nError = ErrNoItems;
            }
            else if (nError == 0 && !PetArea.Pay(session, cost.m_LevelCostMoneyType, cost.m_LevelCostMoneyNum))
            {
                nError = ErrMoney;
            }
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_LevelUpEffectFail { m_nError = nError });
                return;
            }
            foreach (RewardItemElem stuff in cost.m_ListLevelCostItem)
            {
                ItemsArea.UseUp(session, role.FindItem(stuff.m_nItemID), stuff.m_nCount);
            }
            SetEffect(session, cloth, next.m_NextLevelEffectId);
            session.Send(new GameMsg_S2C_LevelUpEffectResult { m_ItemType = cloth.GetClothPos(), m_EffectId = cloth.m_EffectId });
        }

        void OnReplace(Session session, GameMsg_C2S_ReplaceClothEffect msg)
        {
            Role role = session.Role;
            CEquipItem cloth = ClothAt(role, msg.m_nEquipColumn, msg.m_nEquipSlot);
            CItemBase seal;
            role.Column((Item_Column)msg.m_nSealColumn).TryGetValue(msg.m_nSealSlot, out seal);
            ClothEffectInfo effect = seal != null && seal.m_ItemInfo.IsEffectSealExpandable() ? m_Data.GetClothEffectInfoByItemId(seal.m_ItemInfo.m_nType) : null;
            if (cloth == null || effect == null || effect.m_ItemClothType != cloth.GetClothPos())
            {
                session.Send(new GameMsg_S2C_ReplaceClothEffectFail { m_nError = cloth == null ? ErrNoCloth : ErrNoItems });
                return;
            }
            ItemsArea.UseUp(session, seal);
            SetEffect(session, cloth, effect.m_EffectID);
            session.Send(new GameMsg_S2C_ReplaceClothEffectResult { m_nColumn = cloth.m_nColumn, m_nIndex = cloth.m_nIndex, m_nEffectID = effect.m_EffectID });
        }

        /// <summary>
        /// The cloth takes the effect: its slots are told to the role, and a worn one's to the others in its place.
        /// </summary>
        void SetEffect(Session session, CEquipItem cloth, uint nEffectID)
        {
            cloth.m_EffectId = nEffectID;
            ItemsArea.SendSlot(session, (Item_Column)cloth.m_nColumn, cloth.m_nIndex, cloth, 0);
            CItemBase worn;
            if (!session.Role.Column(Item_Column.ItemPlayerColumn_ClothCapsule).TryGetValue(cloth.GetClothPos(), out worn) || worn != cloth)
            {
                return;
            }
            ItemsArea.SendSlot(session, Item_Column.ItemPlayerColumn_ClothCapsule, cloth.GetClothPos(), cloth, 0);
            object place = m_Server.PlaceOf(session);
            foreach (Session other in m_Server.InWorld())
            {
                if (other != session && place != null && m_Server.PlaceOf(other) == place)
                {
                    other.Send(new GameMsg_S2C_RefreshEffectChangeToOther { m_nRoleID = session.Role.m_nRoleID, m_nColumn = (ushort)Item_Column.ItemPlayerColumn_ClothCapsule, m_nIndex = cloth.GetClothPos(), m_nEffectID = nEffectID });
                }
            }
        }
    }
}
