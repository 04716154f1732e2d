/*
 * Declares the inventory and equipment messages: server refreshes of one or many item slots,
 * requests to use or remove an item, slot expansion, equipment changes and their failure reply.
 * CItemBase.CreateItem builds item bodies from a type ID, and the item decodes itself; the code
 * then stamps the item with the column and index from the message. When encoding, item bodies are
 * passed to ItemWire.EncodeBody. A flag byte marks each slot so that empty slots carry no body.
 * The equipment messages are sized by EquipItem.EQUIPMAX: the request sends only filled slots as
 * short triples, and the reply sends one flag per slot.
 */
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
using MsgID = PrideLor.Client.Network.MsgID;
using UnityEngine;

namespace PrideLor.Client.Network.Item
{
    /// <summary>
    /// 道具队列更新
    /// </summary>
    public class GameMsg_S2C_RefreshItem : GameMsgBase
    {
        //needed 消息数据中需要的字段定义：
        public uint nItemType;
        public ushort nColumn;
        /// <summary>
        /// Maps a slot index to the item in it; a null value means the slot is sent or received as
        /// empty.
        /// </summary>
        public Dictionary<ushort, CItemBase> nDicItems = new Dictionary<ushort, CItemBase>();

        public GameMsg_S2C_RefreshItem()
            : base((ushort)MsgID.MSG_S2C_REFRESH_ITEM)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer makes the decode return false, leaving the fields as they were.
            if (null != DataIn)
            {
                nItemType = DataIn.GetUInt();
                nColumn = DataIn.GetUShort();

                ushort count = DataIn.GetUShort();
                // Cleared before filling, so a reused instance holds only this message's slots.
                this.nDicItems.Clear();
                for (int i = 0; i < count; i++)
                {
                    ushort nIndex = 0;
                    CItemBase pItem = null;
                    nIndex = DataIn.GetUShort();
                    byte flag = DataIn.GetByte();
                    // Flag 1 means an item body follows; any other flag leaves pItem null, which
                    // records an empty slot.
                    if (flag == 1)
                    {
                        CItemBase pRealItem = CItemBase.CreateItem(nItemType);
                        // CreateItem returns null for an unknown nItemType. In that case a
                        // bug-report broadcast goes out that needs no listener, and the slot is
                        // skipped, so it gets no entry.
                        if (pRealItem != null)
                        {
                            pRealItem.doDecode(DataIn);
                            // Column and index are stamped after doDecode, so the item carries the
                            // slot it arrived in.
                            pRealItem.m_nColumn = this.nColumn;
                            pRealItem.m_nIndex = nIndex;
                            pItem = pRealItem;
                        }
                        else
                        {
                            string str = "GameMsg_S2C_RefreshItem Decode Error_ItemType: " + nItemType + " Not Exist in iteminfo";
                            Messenger<string>.Broadcast("Item_BugReport",
                                                        str, PrideLor.Client.Common.Messenger.MessengerMode.DONT_REQUIRE_LISTENER);
                            continue;
                        }
                    }
                    // When an index repeats, the first entry is kept and the later one is only
                    // logged.
                    if (!this.nDicItems.ContainsKey(nIndex))
                    {
                        this.nDicItems.Add(nIndex, pItem);
                    }
                    else
                    {
                        Debug.LogError("GameMsg_S2C_RefreshItem can not be the same index: " + nIndex + " nColumn:" + nColumn);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshItem();
        }

        /// <summary>
        /// Item type, column, count, then per slot its index and a flag (1 = an item body follows).
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nItemType);
            DataOut.PutUShort(nColumn);
            // A null dictionary is sent as zero slots.
            int n = nDicItems == null ? 0 : nDicItems.Count;
            DataOut.PutUShort((ushort)n);
            if (nDicItems != null)
            {
                // Entries go out in dictionary order, and doDecode keys them by index, so order
                // does not matter on read. For example, {3: item, 7: null} writes count 2, then 3,
                // 1 and the body, then 7, 0.
                foreach (KeyValuePair<ushort, CItemBase> pair in nDicItems)
                {
                    DataOut.PutUShort(pair.Key);
                    DataOut.PutByte((byte)(pair.Value != null ? 1 : 0));
                    if (pair.Value != null)
                    {
                        ItemWire.EncodeBody(DataOut, pair.Value);
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 使用道具失败
    /// </summary>
    public class GameMsg_S2C_UseItemFailed : GameMsgBase
    {
        public byte m_nErrorCode;

        public GameMsg_S2C_UseItemFailed()
            : base((ushort)MsgID.MSG_S2C_USE_ITEM_FAILED)
        { }

        /// <summary>
        /// One error byte makes up the whole body.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nErrorCode = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.m_nErrorCode);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UseItemFailed();
        }
    }

    /// <summary>
    /// 道具队列更新
    /// </summary>
    public class GameMsg_S2C_RefreshItemForOther : GameMsgBase
    {
        //needed 消息数据中需要的字段定义：
        public uint nRoleID;
        public uint nItemType;
        public ushort nColumn;
        /// <summary>
        /// Unlike GameMsg_S2C_RefreshItem, this carries a single slot together with the owning role
        /// ID.
        /// </summary>
        public ushort nIndex;
        public CItemBase m_aItem;
        public GameMsg_S2C_RefreshItemForOther()
            : base((ushort)MsgID.MSG_S2C_REFRESH_ITEM_EX)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                this.nRoleID = DataIn.GetUInt();
                this.nItemType = DataIn.GetUInt();
                this.nColumn = DataIn.GetUShort();
                this.nIndex = DataIn.GetUShort();

                byte flag = DataIn.GetByte();
                // Flag 1 with an unknown type broadcasts a bug report and leaves m_aItem unset,
                // yet the decode still returns true.
                if (flag == 1)
                {
                    CItemBase pRealItem = CItemBase.CreateItem(nItemType);
                    if (pRealItem != null)
                    {
                        pRealItem.doDecode(DataIn);
                        pRealItem.m_nColumn = this.nColumn;
                        pRealItem.m_nIndex = this.nIndex;
                        this.m_aItem = pRealItem;
                    }
                    else
                    {
                        string str = "GameMsg_S2C_RefreshItem Decode Error_ItemType: " + nItemType + " Not Exist in iteminfo";
                        Messenger<string>.Broadcast("Item_BugReport",
                                                    str, PrideLor.Client.Common.Messenger.MessengerMode.DONT_REQUIRE_LISTENER);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshItemForOther();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nRoleID);
            DataOut.PutUInt(nItemType);
            DataOut.PutUShort(nColumn);
            DataOut.PutUShort(nIndex);
            // Flag 1 and the body are sent only when m_aItem is set; otherwise flag 0 is sent
            // alone.
            DataOut.PutByte((byte)(m_aItem != null ? 1 : 0));
            if (m_aItem != null)
            {
                ItemWire.EncodeBody(DataOut, m_aItem);
            }
            return true;
        }
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    public class GameMsg_C2S_UseItem : GameMsgBase
    {
        public ushort nColumn;
        public ushort nIndex;
        // 是否使用的对象是自己 ，0自己使用，或者送给其他人使用
        public uint nDesRoleID;

        public GameMsg_C2S_UseItem()
            : base((ushort)MsgID.MSG_C2S_USE_ITEM)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null buffer returns false with nothing written.
            if (null != DataOut)
            {
                DataOut.PutUShort(nColumn);
                DataOut.PutUShort(nIndex);
                DataOut.PutUInt(nDesRoleID);
                return true;
            }
            else
            {
                return false;
            }
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nColumn = DataIn.GetUShort();
            nIndex = DataIn.GetUShort();
            nDesRoleID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_UseItem();
        }
    }

    /// <summary>
    /// 装备换装
    /// </summary>
    public class GameMsg_C2S_ChangeEquip : GameMsgBase
    {
        /// <summary>
        /// Indexed as [slot, 0] and [slot, 1]; a -1 in either column marks a slot that is not sent.
        /// </summary>
        public short[,] itemList;
        public GameMsg_C2S_ChangeEquip()
            : base((ushort)MsgID.MSG_C2S_CHANGE_EQUIP)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Rows beyond EQUIPMAX are ignored, and a null array sends nothing.
            int rows = itemList == null ? 0 : System.Math.Min((int)EquipItem.EQUIPMAX, itemList.GetLength(0));
            for (short i = 0; i < rows; ++i)
            {
                // Only slots with both values set are written, as the slot index and then the two
                // shorts, with no count prefix. For example, row 4 = {10, 2} with every other row
                // at -1 sends just 4, 10, 2.
                if (itemList[i, 0] != -1 && itemList[i, 1] != -1)
                {
                    DataOut.PutShort(i);
                    DataOut.PutShort(itemList[i, 0]);
                    DataOut.PutShort(itemList[i, 1]);
                }
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_ChangeEquip();
        }

        /// <summary>
        /// Reads slot triples to the end of the body; slots not sent stay -1.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Every slot is reset to -1 first, so slots that are not sent read as empty.
            itemList = new short[(int)EquipItem.EQUIPMAX, 2];
            for (int i = 0; i < (int)EquipItem.EQUIPMAX; ++i)
            {
                itemList[i, 0] = -1;
                itemList[i, 1] = -1;
            }
            // Each triple is three shorts, or 6 bytes; a shorter tail is left unread.
            while (DataIn.Remain >= 6)
            {
                short slot = DataIn.GetShort();
                short a = DataIn.GetShort();
                short b = DataIn.GetShort();
                // Out-of-range slot numbers are consumed but dropped.
                if (slot >= 0 && slot < (short)EquipItem.EQUIPMAX)
                {
                    itemList[slot, 0] = a;
                    itemList[slot, 1] = b;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 装备换装回包
    /// </summary>
    public class GameMsg_S2C_ChangeEquip : GameMsgBase
    {
        //装备消息要发送的字段
        public uint m_RoleID;
        /// <summary>
        /// One entry per equipment slot, null where no new item was sent.
        /// </summary>
        public CEquipItem[] m_EquipList = new CEquipItem[(int)EquipItem.EQUIPMAX];
        /// <summary>
        /// True for flags 1 and 2, false for any other flag.
        /// </summary>
        public bool[] m_EquipChange = new bool[(int)EquipItem.EQUIPMAX];
        public GameMsg_S2C_ChangeEquip()
            : base((ushort)MsgID.MSG_S2C_CHANGE_EQUIP)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleID = DataIn.GetUInt();
            CEquipItem pRealItem = null;
            byte flag = 0;
            uint nItemID = 0;
            for (int i = 0; i < (int)EquipItem.EQUIPMAX; i++)
            {
                pRealItem = null;
                flag = DataIn.GetByte();
                // Flag 2 means a uint type ID and an item body follow; the created item is cast to
                // CEquipItem before it decodes itself.
                if (flag == 2)
                {
                    m_EquipChange[i] = true;
                    nItemID = DataIn.GetUInt();
                    pRealItem = (CEquipItem)CItemBase.CreateItem(nItemID);
                    pRealItem.doDecode(DataIn);
                }
                else if (flag == 1)
                {
                    m_EquipChange[i] = true;
                }
                else
                {
                    m_EquipChange[i] = false;
                }
                // Assigned for every slot, so each slot without flag 2 is set to null.
                m_EquipList[i] = pRealItem;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeEquip();
        }

        /// <summary>
        /// Per slot a flag: 2 = changed to the item that follows (uint type id, item body),
        /// 1 = changed to empty, 0 = unchanged.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
            for (int i = 0; i < (int)EquipItem.EQUIPMAX; i++)
            {
                // Slots past the end of a short or null array count as empty and unchanged.
                CEquipItem item = m_EquipList != null && i < m_EquipList.Length ? m_EquipList[i] : null;
                bool changed = m_EquipChange != null && i < m_EquipChange.Length && m_EquipChange[i];
                // A present item always goes out as flag 2, whatever m_EquipChange holds.
                if (item != null)
                {
                    DataOut.PutByte(2);
                    DataOut.PutUInt(ItemWire.TypeOf(item));
                    ItemWire.EncodeBody(DataOut, item);
                }
                else
                {
                    DataOut.PutByte((byte)(changed ? 1 : 0));
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 回复换装道具失败
    /// </summary>
    public class GameMSG_S2C_ChangeEquipItemFail : GameMsgBase
    {
        public ushort m_nColumn;
        public ushort m_nIndex;
        public byte m_nError;
        public GameMSG_S2C_ChangeEquipItemFail()
            : base((ushort)MsgID.MSG_C2S_CHANGE_EQUIP_ITEM_FAIL)
        { }

        /// <summary>
        /// The error byte comes first, then the column and the index.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetByte();
            m_nColumn = DataIn.GetUShort();
            m_nIndex = DataIn.GetUShort();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nError);
            DataOut.PutUShort(m_nColumn);
            DataOut.PutUShort(m_nIndex);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_ChangeEquipItemFail();
        }
    }

    /// <summary>
    /// 道具框移除道具
    /// </summary>
    public class GameMsg_C2S_ItemRemove : GameMsgBase
    {
        public ushort nColumn;
        public ushort nIndex;

        public GameMsg_C2S_ItemRemove()
            : base((ushort)MsgID.MSG_C2S_ITEM_REMOVE)
        { }

        /// <summary>
        /// Returns false without writing when the buffer is null.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (null != DataOut)
            {
                DataOut.PutUShort(nColumn);
                DataOut.PutUShort(nIndex);
                return true;
            }
            else
            {
                return false;
            }
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nColumn = DataIn.GetUShort();
            nIndex = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_ItemRemove();
        }
    }

    /// <summary>
    /// 道具框增加栏位
    /// </summary>
    public class GameMsg_C2S_ItemColumn : GameMsgBase
    {
        public ushort nColumn;
        /// <summary>
        /// Sent after nColumn as a second ushort.
        /// </summary>
        public ushort nAddIndex;

        public GameMsg_C2S_ItemColumn()
            : base((ushort)MsgID.MSG_C2S_ITEM_COLUMN)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (null != DataOut)
            {
                DataOut.PutUShort(nColumn);
                DataOut.PutUShort(nAddIndex);
                return true;
            }
            else
            {
                return false;
            }
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nColumn = DataIn.GetUShort();
            nAddIndex = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_ItemColumn();
        }
    }
}
