using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;

/// <summary>
/// The items of one player by column and index, kept up to date from the server's item messages
/// for that player. The item packet (create-role answer, other players' info) holds a ushort
/// count, then for each item its column, index (ushort), type (uint) and body.
/// </summary>
public partial class PlayerItem : NetMonoBehaviour
{
    private Dictionary<Item_Column, SortedDictionary<ushort, CItemBase>> m_Columns = new Dictionary<Item_Column, SortedDictionary<ushort, CItemBase>>();

    private NewPlayer m_OwnerPlayer = null;

    private void Awake()
    {
        m_OwnerPlayer = gameObject.GetComponent<NewPlayer>();
        NetObserver.AddNetMsgProcessor((int)MsgID.MSG_S2C_REFRESH_ITEM, OnRefreshItem);
        AwakeClothEffect();
    }

    partial void AwakeClothEffect();

    public void SerializeItem(NetReadBuffer itemPacket)
    {
        m_Columns.Clear();
        if (itemPacket == null)
        {
            return;
        }

        ushort nCount = itemPacket.GetUShort();
        for (int i = 0; i < nCount; i++)
        {
            Item_Column column = (Item_Column)itemPacket.GetUShort();
            ushort nIndex = itemPacket.GetUShort();
            uint nType = itemPacket.GetUInt();
            CItemBase item = CItemBase.CreateItem(nType);
            if (item == null)
            {
                Debug.LogError("PlayerItem SerializeItem, item type not in item table: " + nType);
                return;
            }
            item.doDecode(itemPacket);
            item.m_nColumn = (ushort)column;
            item.m_nIndex = nIndex;
            SetItem(column, nIndex, item);
        }
    }

    public void CopyFrom(PlayerItem srcItem)
    {
        m_Columns.Clear();
        if (srcItem != null)
        {
            foreach (KeyValuePair<Item_Column, SortedDictionary<ushort, CItemBase>> kvp in srcItem.m_Columns)
            {
                m_Columns[kvp.Key] = new SortedDictionary<ushort, CItemBase>(kvp.Value);
            }
        }
    }

    // Only the main player's item messages come to this client.
    private void OnRefreshItem(GameMsgBase msg)
    {
        if (m_OwnerPlayer == null || !m_OwnerPlayer.IsMainRole)
        {
            return;
        }

        GameMsg_S2C_RefreshItem refresh = (GameMsg_S2C_RefreshItem)msg;
        foreach (KeyValuePair<ushort, CItemBase> kvp in refresh.nDicItems)
        {
            SetItem((Item_Column)refresh.nColumn, kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Puts item at the place; a null item or one with no count empties it, and the item dropped
    /// from it has no count left (it is no longer valid where it is still held, e.g. a chosen item).
    /// </summary>
    private void SetItem(Item_Column column, ushort nIndex, CItemBase item)
    {
        SortedDictionary<ushort, CItemBase> items;
        if (!m_Columns.TryGetValue(column, out items))
        {
            items = new SortedDictionary<ushort, CItemBase>();
            m_Columns.Add(column, items);
        }
        if (item == null || item.m_nCount == 0)
        {
            CItemBase dropped;
            if (items.TryGetValue(nIndex, out dropped))
            {
                dropped.m_nCount = 0;
            }
            items.Remove(nIndex);
        }
        else
        {
            items[nIndex] = item;
        }
    }

    public List<CItemBase> GetItemList(Item_Column column)
    {
        SortedDictionary<ushort, CItemBase> items;
        if (m_Columns.TryGetValue(column, out items))
        {
            return new List<CItemBase>(items.Values);
        }
        return new List<CItemBase>();
    }

    public CItemBase GetItemByPos(Item_Column column, ushort nIndex)
    {
        SortedDictionary<ushort, CItemBase> items;
        CItemBase item = null;
        if (m_Columns.TryGetValue(column, out items))
        {
            items.TryGetValue(nIndex, out item);
        }
        return item;
    }

    /// <summary>
    /// The first item of the type in any column but the wish list (goods wished for, not held), or null.
    /// </summary>
    public CItemBase GetItemByType(uint nItemType)
    {
        foreach (KeyValuePair<Item_Column, SortedDictionary<ushort, CItemBase>> column in m_Columns)
        {
            if (column.Key == Item_Column.ItemBagColumn_Desire)
            {
                continue;
            }
            foreach (CItemBase item in column.Value.Values)
            {
                if (item.ItemInfo != null && item.ItemInfo.m_nType == nItemType)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// How many of the type the player holds in all columns but the wish list.
    /// </summary>
    public uint GetItemTotalCount(uint nItemType)
    {
        uint nTotal = 0;
        foreach (KeyValuePair<Item_Column, SortedDictionary<ushort, CItemBase>> column in m_Columns)
        {
            if (column.Key == Item_Column.ItemBagColumn_Desire)
            {
                continue;
            }
            foreach (CItemBase item in column.Value.Values)
            {
                if (item.ItemInfo != null && item.ItemInfo.m_nType == nItemType)
                {
                    nTotal += item.m_nCount;
                }
            }
        }
        return nTotal;
    }

    public ushort GetItemColumn(uint nItemType)
    {
        CItemBase item = GetItemByType(nItemType);
        return item != null ? item.m_nColumn : (ushort)0;
    }

    public ushort GetItemSlot(uint nItemType)
    {
        CItemBase item = GetItemByType(nItemType);
        return item != null ? item.m_nIndex : (ushort)0;
    }

    /// <summary>
    /// The cloth worn at the position: one from the cloth capsule column, else the default cloth.
    /// </summary>
    public CEquipItem GetCurrentEquip(ItemCloth_Type clothType)
    {
        CEquipItem equip = GetEquipAt(Item_Column.ItemPlayerColumn_ClothCapsule, clothType);
        if (equip == null)
        {
            equip = GetEquipAt(Item_Column.ItemPlayerColumn_DefaultCloth, clothType);
        }
        return equip;
    }

    /// <summary>
    /// What goes back on at the position when a tried cloth comes off: the worn cloth there.
    /// </summary>
    public CEquipItem GetRelatedEquip(ItemCloth_Type clothType)
    {
        return GetCurrentEquip(clothType);
    }

    private CEquipItem GetEquipAt(Item_Column column, ItemCloth_Type clothType)
    {
        SortedDictionary<ushort, CItemBase> items;
        if (m_Columns.TryGetValue(column, out items))
        {
            foreach (CItemBase item in items.Values)
            {
                CEquipItem equip = item as CEquipItem;
                if (equip != null && equip.GetClothPos() == (byte)clothType)
                {
                    return equip;
                }
            }
        }
        return null;
    }
}
