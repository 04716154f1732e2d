// Stand-in for the game server, items area: using an item from the bag. A cloth is put on or, when worn, taken off:
// as the game's bag expects (ItemBagFitting), a worn cloth stays in its bag slot marked worn and is also found in the
// worn cloth column at its position; anything else is used up one at a time. Each changed slot is told back as
// GameMsg_S2C_RefreshItem, the bag's slots before the worn column's; a change of the bag's cloths is followed by the
// suits' progress it changed (ClothEffect.cs). A cloth of the other sex is refused as an equip failure, which the game
// tells (Item_EquipFail_N).
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;

namespace GameServer.Areas
{
    public sealed class ItemsArea : IArea
    {
        // GameMsg_S2C_UseItemFailed codes.
        const byte ErrNoItem = 1;
        const byte ErrExpired = 3;
        // GameMSG_S2C_ChangeEquipItemFail codes, as the game's tips Item_EquipFail_N tell them (2: a condition is not met).
        const byte ErrEquipCondition = 2;

        Server m_Server;

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_UseItem>(OnUseItem);
            server.On<GameMsg_C2S_ItemRemove>(OnRemove);
            // No item of this world gives a buff (none has a duration gene), so there is none to take off.
            server.On<GameMsg_C2S_UnApplyBuff>((session, msg) => session.Send(new GameMsg_S2C_UnApplyBuff { m_GeneId = msg.m_GeneId, m_strError = "No such buff." }));
        }

        /// <summary>
        /// Tells the role what now lies at one slot (null: the slot is empty).
        /// </summary>
        public static void SendSlot(Session session, Item_Column column, ushort nIndex, CItemBase item, uint nFormerType)
        {
            GameMsg_S2C_RefreshItem refresh = new GameMsg_S2C_RefreshItem();
            refresh.nItemType = item != null ? item.m_ItemInfo.m_nType : nFormerType;
            refresh.nColumn = (ushort)column;
            refresh.nDicItems[nIndex] = item;
            session.Send(refresh);
            if (column == Item_Column.ItemBagColumn_ClothCapsule)
            {
                session.Server.Area<ClothEffectArea>().SendProgress(session);
            }
        }

        void OnUseItem(Session session, GameMsg_C2S_UseItem msg)
        {
            Role role = session.Role;
            if (role == null)
            {
                return;
            }
            Item_Column column = (Item_Column)msg.nColumn;
            SortedDictionary<ushort, CItemBase> items = role.Column(column);
            CItemBase item;
            if (!items.TryGetValue(msg.nIndex, out item))
            {
                session.Send(new GameMsg_S2C_UseItemFailed { m_nErrorCode = ErrNoItem });
                return;
            }
            if (item.m_nValidTime == 0)
            {
                session.Send(new GameMsg_S2C_UseItemFailed { m_nErrorCode = ErrExpired });
                return;
            }
            if (item.m_ItemInfo.IsCloth())
            {
                if (item.m_ItemInfo.m_SexNeed != Sex_Type.None && item.m_ItemInfo.m_SexNeed != role.m_Sex)
                {
                    session.Send(new GameMSG_S2C_ChangeEquipItemFail { m_nColumn = msg.nColumn, m_nIndex = msg.nIndex, m_nError = ErrEquipCondition });
                    return;
                }
                if (((CEquipItem)item).m_bEquiped)
                {
                    TakeOff(session, (CEquipItem)item);
                }
                else
                {
                    PutOn(session, (CEquipItem)item);
                }
                return;
            }
            UseUp(session, item);
        }

        /// <summary>
        /// One (or that many) of the item is used up (the last one leaves its slot), and the role is told.
        /// </summary>
        public static void UseUp(Session session, CItemBase item, int nCount = 1)
        {
            Item_Column column = (Item_Column)item.m_nColumn;
            item.m_nCount -= (ushort)nCount;
            if (item.m_nCount == 0)
            {
                session.Role.Column(column).Remove(item.m_nIndex);
                SendSlot(session, column, item.m_nIndex, null, item.m_ItemInfo.m_nType);
            }
            else
            {
                SendSlot(session, column, item.m_nIndex, item, 0);
            }
        }

        void PutOn(Session session, CEquipItem cloth)
        {
            ushort nPos = cloth.m_ItemInfo.GetClothPos();
            CItemBase former;
            if (session.Role.Column(Item_Column.ItemPlayerColumn_ClothCapsule).TryGetValue(nPos, out former))
            {
                ((CEquipItem)former).m_bEquiped = false;
                SendSlot(session, (Item_Column)former.m_nColumn, former.m_nIndex, former, 0);
            }
            cloth.m_bEquiped = true;
            SendSlot(session, (Item_Column)cloth.m_nColumn, cloth.m_nIndex, cloth, 0);
            session.Role.Column(Item_Column.ItemPlayerColumn_ClothCapsule)[nPos] = cloth;
            SendSlot(session, Item_Column.ItemPlayerColumn_ClothCapsule, nPos, cloth, 0);
        }

        void TakeOff(Session session, CEquipItem cloth)
        {
            ushort nPos = cloth.m_ItemInfo.GetClothPos();
            cloth.m_bEquiped = false;
            SendSlot(session, (Item_Column)cloth.m_nColumn, cloth.m_nIndex, cloth, 0);
            session.Role.Column(Item_Column.ItemPlayerColumn_ClothCapsule).Remove(nPos);
            SendSlot(session, Item_Column.ItemPlayerColumn_ClothCapsule, nPos, null, cloth.m_ItemInfo.m_nType);
        }

        void OnRemove(Session session, GameMsg_C2S_ItemRemove msg)
        {
            Role role = session.Role;
            if (role == null)
            {
                return;
            }
            Item_Column column = (Item_Column)msg.nColumn;
            CItemBase item;
            if (role.Column(column).TryGetValue(msg.nIndex, out item) && column <= Item_Column.ItemBagColumn_Desire)
            {
                role.Column(column).Remove(msg.nIndex);
                SendSlot(session, column, msg.nIndex, null, item.m_ItemInfo.m_nType);
            }
        }
    }
}
