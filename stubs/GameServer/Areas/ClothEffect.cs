// Stand-in for the game server, cloth effects: a cloth's effect levels up to the next effect of the level-up table for
// its cost (money and items), and a seal puts the effect it carries on a cloth of that effect's position, the seal
// used up. The tables are EffectInfo.bytes' cloth effect part, read with the game's ClothEffectStaticDataMgr; the
// others in the role's place hear of an effect changed on a worn cloth.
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
