// Stand-in for the game server, items area: using an item from the bag. A cloth is put on (it moves to the worn
// cloth column at its position, and what was worn there goes back to the bag) or, used from the worn column, taken
// off; anything else is used up one at a time. Each changed slot is told back as GameMsg_S2C_RefreshItem.
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;

namespace GameServer.Areas
{
    public sealed class ItemsArea : IArea
    {
        // GameMsg_S2C_UseItemFailed codes.
        const byte ErrNoItem = 1;
        const byte ErrWrongSex = 2;
        const byte ErrExpired = 3;

        Server m_Server;

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_UseItem>(OnUseItem);
            server.On<GameMsg_C2S_ItemRemove>(OnRemove);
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
                    session.Send(new GameMsg_S2C_UseItemFailed { m_nErrorCode = ErrWrongSex });
                    return;
                }
                if (column == Item_Column.ItemPlayerColumn_ClothCapsule)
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
            Role role = session.Role;
            Item_Column bagColumn = (Item_Column)cloth.m_nColumn;
            ushort nBagIndex = cloth.m_nIndex;
            ushort nPos = cloth.m_ItemInfo.GetClothPos();
            SortedDictionary<ushort, CItemBase> worn = role.Column(Item_Column.ItemPlayerColumn_ClothCapsule);
            SortedDictionary<ushort, CItemBase> bag = role.Column(bagColumn);
            CItemBase former;
            worn.TryGetValue(nPos, out former);
            bag.Remove(nBagIndex);
            if (former != null)
            {
                // What was worn takes the freed place in the bag.
                ((CEquipItem)former).m_bEquiped = false;
                former.m_nColumn = (ushort)bagColumn;
                former.m_nIndex = nBagIndex;
                bag[nBagIndex] = former;
            }
            cloth.m_bEquiped = true;
            cloth.m_nColumn = (ushort)Item_Column.ItemPlayerColumn_ClothCapsule;
            cloth.m_nIndex = nPos;
            worn[nPos] = cloth;
            SendSlot(session, bagColumn, nBagIndex, former, cloth.m_ItemInfo.m_nType);
            SendSlot(session, Item_Column.ItemPlayerColumn_ClothCapsule, nPos, cloth, 0);
        }

        void TakeOff(Session session, CEquipItem cloth)
        {
            Role role = session.Role;
            ushort nPos = cloth.m_nIndex;
            role.Column(Item_Column.ItemPlayerColumn_ClothCapsule).Remove(nPos);
            SortedDictionary<ushort, CItemBase> bag = role.Column(Item_Column.ItemBagColumn_ClothCapsule);
            ushort nIndex = 0;
            while (bag.ContainsKey(nIndex))
            {
                nIndex++;
            }
            cloth.m_bEquiped = false;
            cloth.m_nColumn = (ushort)Item_Column.ItemBagColumn_ClothCapsule;
            cloth.m_nIndex = nIndex;
            bag[nIndex] = cloth;
            SendSlot(session, Item_Column.ItemPlayerColumn_ClothCapsule, nPos, null, cloth.m_ItemInfo.m_nType);
            SendSlot(session, Item_Column.ItemBagColumn_ClothCapsule, nIndex, cloth, 0);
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
