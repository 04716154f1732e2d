/*
 * Declares the binary message layouts for item columns, currency, experience, level, popularity,
 * box and package rewards, outfit groups, buffs and cooldowns exchanged with the game server. Each
 * class passes its message id to GameMsgBase and overrides doDecode and doEncode, which read and
 * write the same fields in the same order and widths, because the wire carries no field tags.
 * Repeated data is sent as a ushort count followed by that many elements, each coded by its own
 * element class. Server-to-client classes each expose a static CreateMsg factory; the
 * client-to-server classes here do not.
 */
namespace PrideLor.Client.Network.Item
{
    /// <summary>
    /// 物品列数解锁协议
    /// </summary>
    public class GameMsg_S2C_ItemColumn : GameMsgBase
    {
        /// <summary>
        /// Wire order is this result byte, the column ushort, the total-grid ushort, then the error
        /// string; decode and encode both follow it.
        /// </summary>
        public byte nResult = 0;
        public ushort nColumn = 0;
        public ushort nTotalGridNum = 0;
        public string szError = string.Empty;

        /// <summary>
        /// The id given to the base constructor is what pairs this layout with incoming or outgoing
        /// traffic; the field defaults stand until doDecode overwrites them.
        /// </summary>
        public GameMsg_S2C_ItemColumn() : base((ushort)MSGID_GAMESERVER.MSGID_SYN_ITEMCOLUMN_S2C)
        {
        }

        /// <summary>
        /// Returns false and leaves every field at its previous value when no buffer is given;
        /// otherwise it reads all four fields in wire order and reports success without checking
        /// their values.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                nColumn = DataIn.GetUShort();
                nTotalGridNum = DataIn.GetUShort();
                // The string is read with the prefixed-string reader and written with PutString,
                // so those two buffer methods must agree on the length format for a decode of an
                // encoded message to round-trip.
                szError = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the same four fields in decode order; unlike doDecode it does not test the buffer
        /// for null.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            DataOut.PutUShort(nColumn);
            DataOut.PutUShort(nTotalGridNum);
            DataOut.PutString(szError);
            return true;
        }

        /// <summary>
        /// Hands out a new instance on each call, so every decoded message gets its own fields
        /// instead of sharing state with an earlier one.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ItemColumn();
        }
    }

    /// <summary>
    /// 铜钱数更新协议
    /// </summary>
    public class GameMsg_S2C_RefreshMoney : GameMsgBase
    {
        /// <summary>
        /// The whole body is this one uint.
        /// </summary>
        public uint nMoney = 0;

        public GameMsg_S2C_RefreshMoney() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_MONEY_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nMoney = DataIn.GetUInt();
                return true;
            }

            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nMoney);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshMoney();
        }
    }

    /// <summary>
    /// 点券数更新
    /// </summary>
    public class GameMsg_S2C_RefreshPt : GameMsgBase
    {
        public uint nPt = 0;
        /// <summary>
        /// Sent as a second uint directly after nPt, so swapping these two reads would silently
        /// exchange the values.
        /// </summary>
        public uint m_nMCoinCount = 0;

        public GameMsg_S2C_RefreshPt() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_BDIAMOND_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nPt = DataIn.GetUInt();
                m_nMCoinCount = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nPt);
            DataOut.PutUInt(m_nMCoinCount);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshPt();
        }
    }

    /// <summary>
    /// 绑定点券数更新
    /// </summary>
    public class GameMsg_S2C_RefreshPtBind : GameMsgBase
    {
        /// <summary>
        /// The whole body is this one uint, decoded only when a buffer is supplied.
        /// </summary>
        public uint nPtBind = 0;

        public GameMsg_S2C_RefreshPtBind() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_PTBIND_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nPtBind = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nPtBind);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshPtBind();
        }
    }

    /// <summary>
    /// 经验值更新
    /// </summary>
    public class GameMsg_S2C_RefreshExp : GameMsgBase
    {
        /// <summary>
        /// The whole body is this one uint; doDecode returns false on a null buffer.
        /// </summary>
        public uint nExp = 0;


        public GameMsg_S2C_RefreshExp() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_EXP_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nExp = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nExp);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshExp();
        }

    }

    public class GameMsg_S2C_RefreshChange : GameMsgBase
    {
        /// <summary>
        /// The whole body is this one uint, using the same null-buffer rule as the other
        /// single-value refresh messages.
        /// </summary>
        public uint nChange = 0;

        public GameMsg_S2C_RefreshChange() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_CHANGE_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nChange = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nChange);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshChange();
        }
    }

    /// <summary>
    /// 等级更新
    /// </summary>
    public class GameMsg_S2C_RefreshLevel : GameMsgBase
    {
        /// <summary>
        /// Layout is ushort level, uint experience, then a signed int; all three are read and
        /// written in that order.
        /// </summary>
        public ushort nLevel = 0;
        public uint nExp = 0;
        public int nFunID = 0;

        public GameMsg_S2C_RefreshLevel() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_LEVEL_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nLevel = DataIn.GetUShort();
                nExp = DataIn.GetUInt();
                nFunID = DataIn.GetInt();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(nLevel);
            DataOut.PutUInt(nExp);
            DataOut.PutInt(nFunID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshLevel();
        }
    }

    /// <summary>
    /// 人气值更新
    /// </summary>
    public class GameMsg_S2C_RefreshHot : GameMsgBase
    {
        public uint m_nHot;         //当前人气值


        public GameMsg_S2C_RefreshHot() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_HOT_S2C)
        {
            // Sets the popularity value to zero until doDecode replaces it.
            m_nHot = 0;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshHot();
        }

        /// <summary>
        /// Reads one uint into m_nHot; a null buffer yields false and keeps the zero set by the
        /// constructor.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nHot = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHot);
            return true;
        }
    }

    public class GameMsg_S2C_SimulateBoxItem : GameMsgBase
    {
        /// <summary>
        /// Parallel to m_ItemCount: the uint at index i belongs to the reward element at index i.
        /// </summary>
        public System.Collections.Generic.List<RewardItemElem> m_ItemList = new System.Collections.Generic.List<RewardItemElem>();
        public System.Collections.Generic.List<uint> m_ItemCount = new System.Collections.Generic.List<uint>();

        public GameMsg_S2C_SimulateBoxItem() : base((ushort)MSGID_GAMESERVER.MSGID_SIMULATEBOX_ITEM_S2C)
        {

        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SimulateBoxItem();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                // The body is a ushort pair count followed by that many interleaved (reward
                // element, uint) pairs, not two separate lists.
                ushort count = DataIn.GetUShort();
                // Counts down from the received value; a count of 0 reads nothing more and leaves
                // both lists unchanged.
                while (count > 0)
                {
                    RewardItemElem tempitem = new RewardItemElem();
                    tempitem.doDecode(DataIn);
                    // Decoded pairs are appended to the lists already held by the instance rather
                    // than replacing them.
                    m_ItemList.Add(tempitem);

                    uint c = DataIn.GetUInt();
                    m_ItemCount.Add(c);
                    count--;
                }
                return true;
            }
            return false;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null list is encoded as an empty one; the cast keeps only the low 16 bits, so the
            // list must stay within 65,535 entries for the count to match the pairs written.
            int n = m_ItemList == null ? 0 : m_ItemList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_ItemList[i] ?? new RewardItemElem()).doEncode(DataOut);
                // Missing counts become 0 so every item still has a partner; with 3 items and 2
                // counts, the third pair is written as (item, 0).
                DataOut.PutUInt(m_ItemCount != null && i < m_ItemCount.Count ? m_ItemCount[i] : 0u);
            }
            return true;
        }
    }

    /// <summary>
    /// 开宝箱结果
    /// </summary>
    public class GameMSG_S2C_OpenBoxResult : GameMsgBase
    {

        /// <summary>
        /// Layout is signed int count, uint type id, then a ushort-counted list of reward elements.
        /// </summary>
        public System.Collections.Generic.List<RewardItemElem> m_ItemList = new System.Collections.Generic.List<RewardItemElem>();
        public int m_Count = 0;
        public uint m_typeID = 0;

        public GameMSG_S2C_OpenBoxResult() : base((ushort)MSGID_GAMESERVER.MSGID_OPENBOX_RESULT)
        {

        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_OpenBoxResult();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                // Header fields come before the list count, so these two reads must stay ahead of
                // the loop.
                m_Count = DataIn.GetInt();
                m_typeID = DataIn.GetUInt();
                ushort count = DataIn.GetUShort();
                while (count > 0)
                {
                    RewardItemElem tempitem = new RewardItemElem();
                    tempitem.doDecode(DataIn);
                    m_ItemList.Add(tempitem);

                    count--;
                }
                return true;
            }
            return false;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_Count);
            DataOut.PutUInt(m_typeID);
            // A null list is written as count 0, and a null element as a default-constructed one,
            // so the count always matches the elements that follow.
            int n = m_ItemList == null ? 0 : m_ItemList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_ItemList[i] ?? new RewardItemElem()).doEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// 开礼包结果
    /// </summary>
    public class GameMSG_S2C_OpenPackageResult : GameMsgBase
    {

        public System.Collections.Generic.List<RewardItemElem> m_ItemList = new System.Collections.Generic.List<RewardItemElem>();
        public int m_Count = 0;
        public uint m_typeID = 0;
        /// <summary>
        /// Carried between the type id and the list count, which is the only layout difference from
        /// the box result.
        /// </summary>
        public int m_Money = 0;

        public GameMSG_S2C_OpenPackageResult() : base((ushort)MSGID_GAMESERVER.MSGID_OPENPACKAGE_RESULT)
        {

        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_OpenPackageResult();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_Count = DataIn.GetInt();
                m_typeID = DataIn.GetUInt();
                // Reading the money here, after the type id and before the count, keeps the list
                // count aligned with the bytes the server sends.
                m_Money = DataIn.GetInt();
                ushort count = DataIn.GetUShort();
                while (count > 0)
                {
                    RewardItemElem tempitem = new RewardItemElem();
                    tempitem.doDecode(DataIn);
                    m_ItemList.Add(tempitem);

                    count--;
                }
                return true;
            }
            return false;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_Count);
            DataOut.PutUInt(m_typeID);
            DataOut.PutInt(m_Money);
            // Same null handling as the box result: a null list writes 0, a null element is
            // replaced by a default one.
            int n = m_ItemList == null ? 0 : m_ItemList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_ItemList[i] ?? new RewardItemElem()).doEncode(DataOut);
            }
            return true;
        }
    }


    /// <summary>
    /// 同步扩展道具二进制
    /// </summary>
    public class GameMsg_S2C_SynExtendItemBinData : GameMsgBase
    {
        public ushort m_nBinDataSize;
        /// <summary>
        /// Filled as a single block by the fixed-length byte reader and written back with the
        /// matching fixed-length writer.
        /// </summary>
        public byte[] m_szExtendItemBinData;

        /// <summary>
        /// MSGID_GAMESERVER has no member for this message's id, so the CMD name is used.
        /// </summary>
        public GameMsg_S2C_SynExtendItemBinData() : base((ushort)CMD.CMD_REV_ITEM_SATTIC_DATA)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SynExtendItemBinData();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                // Replaces the array wholesale on each decode instead of appending.
                m_szExtendItemBinData = DataIn.GetFixLenBytes();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutFixLenBytes(m_szExtendItemBinData);
            return true;
        }
    }

    public class GameMsg_S2C_GetClothGroups : GameMsgBase
    {
        /// <summary>
        /// Sent as the first byte, before the group list count.
        /// </summary>
        public byte m_nCurGroup = 0;
        public System.Collections.Generic.List<ClothGroupInfo> m_listClothGroup = new System.Collections.Generic.List<ClothGroupInfo>();

        public GameMsg_S2C_GetClothGroups() : base((ushort)MSGID_GAMESERVER.MSGID_GETCLOTHGROUPS_S2C)
        {
        }

        /// <summary>
        /// Reads the current-group byte, a ushort count and then that many group entries; it does
        /// not test the buffer for null and appends to the existing list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurGroup = DataIn.GetByte();
            ushort sum = DataIn.GetUShort();
            for (int i = 0; i < sum; ++i)
            {
                ClothGroupInfo info = new ClothGroupInfo();
                info.DoDecode(DataIn);
                m_listClothGroup.Add(info);
            }

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nCurGroup);
            // Writes the list count as a ushort, so the list must stay within 65,535 groups to
            // match what is written after it.
            DataOut.PutUShort((ushort)m_listClothGroup.Count);
            for (int i = 0; i < m_listClothGroup.Count; ++i)
            {
                m_listClothGroup[i].DoEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetClothGroups();
        }
    }

    public class GameMsg_C2S_SelectClothGroup : GameMsgBase
    {
        /// <summary>
        /// The request body is only this one byte.
        /// </summary>
        public byte m_nSelectGroup = 0;

        public GameMsg_C2S_SelectClothGroup() : base((ushort)MSGID_GAMESERVER.MSGID_SELECTCLOTHGROUP_C2S)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSelectGroup);

            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSelectGroup = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_SelectClothGroupRes : GameMsgBase
    {
        public byte m_nSelectGroup = 0;
        public string m_strError = string.Empty;
        /// <summary>
        /// Decoded after the group byte and the error string, from its own ushort count.
        /// </summary>
        public System.Collections.Generic.List<ClothGroupErrorInfo> m_listClothError = new System.Collections.Generic.List<ClothGroupErrorInfo>();

        public GameMsg_S2C_SelectClothGroupRes() : base((ushort)MSGID_GAMESERVER.MSGID_SELECTCLOTHGROUP_RES_S2C)
        {
        }

        /// <summary>
        /// Reads group byte, error string, then a ushort-counted list of error entries appended to
        /// m_listClothError.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSelectGroup = DataIn.GetByte();
            m_strError = DataIn.GetPerfixString();
            ushort sum = DataIn.GetUShort();
            for (int i = 0; i < sum; ++i)
            {
                ClothGroupErrorInfo info = new ClothGroupErrorInfo();
                info.DoDecode(DataIn);
                m_listClothError.Add(info);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Encodes in decode order: group byte, error string, count, then each error entry.
            DataOut.PutByte(m_nSelectGroup);
            DataOut.PutString(m_strError);
            DataOut.PutUShort((ushort)m_listClothError.Count);
            for (int i = 0; i < m_listClothError.Count; ++i)
            {
                m_listClothError[i].DoEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SelectClothGroupRes();
        }
    };

    public class GameMsg_C2S_UpdateClothGroup : GameMsgBase
    {
        public byte m_nUpdateGroup = 0;
        /// <summary>
        /// Items are written after the group byte behind a ushort count.
        /// </summary>
        public System.Collections.Generic.List<ClothGroupItemInfo> m_listClothItem = new System.Collections.Generic.List<ClothGroupItemInfo>();

        public GameMsg_C2S_UpdateClothGroup() : base((ushort)MSGID_GAMESERVER.MSGID_UPDATECLOTHGROUP_C2S)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nUpdateGroup);
            DataOut.PutUShort((ushort)m_listClothItem.Count);
            for (int i = 0; i < m_listClothItem.Count; ++i)
            {
                m_listClothItem[i].DoEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUpdateGroup = DataIn.GetByte();
            ushort n = DataIn.GetUShort();
            // Unlike the other decoders here, this one replaces the list with a new one sized to
            // the received count, so earlier contents are dropped.
            m_listClothItem = new System.Collections.Generic.List<ClothGroupItemInfo>(n);
            for (int i = 0; i < n; ++i)
            {
                ClothGroupItemInfo info = new ClothGroupItemInfo();
                info.DoDecode(DataIn);
                m_listClothItem.Add(info);
            }
            return true;
        }
    }

    

    /// <summary>
    /// Carries two independent counted lists: error entries first, then item entries, each with its
    /// own ushort count.
    /// </summary>
    public class GameMsg_S2C_UpdateClothGroupRes : GameMsgBase
    {
        public byte m_nUpdateGroup = 0;
        public string m_strError = string.Empty;
        public System.Collections.Generic.List<ClothGroupErrorInfo> m_listClothError = new System.Collections.Generic.List<ClothGroupErrorInfo>();
        public System.Collections.Generic.List<ClothGroupItemInfo> m_listClothInfo = new System.Collections.Generic.List<ClothGroupItemInfo>();

        public GameMsg_S2C_UpdateClothGroupRes() : base((ushort)MSGID_GAMESERVER.MSGID_UPDATECLOTHGROUP_RES_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUpdateGroup = DataIn.GetByte();
            m_strError = DataIn.GetPerfixString();
            ushort sum = DataIn.GetUShort();
            for (int i = 0; i < sum; ++i)
            {
                ClothGroupErrorInfo info = new ClothGroupErrorInfo();
                info.DoDecode(DataIn);
                m_listClothError.Add(info);
            }


            // The counter is reused for the second list; it is read only after every error entry
            // has been consumed, which keeps the item count aligned.
            sum = DataIn.GetUShort();
            for (int j = 0; j < sum; ++j)
            {
                ClothGroupItemInfo info = new ClothGroupItemInfo();
                info.DoDecode(DataIn);
                m_listClothInfo.Add(info);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateClothGroupRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nUpdateGroup);
            DataOut.PutString(m_strError);
            // A null list writes count 0 and a null entry is encoded as a default one, so each
            // count matches the entries behind it.
            int n = m_listClothError == null ? 0 : m_listClothError.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_listClothError[i] ?? new ClothGroupErrorInfo()).DoEncode(DataOut);
            }
            // The item list gets the same treatment, reusing n for its count.
            n = m_listClothInfo == null ? 0 : m_listClothInfo.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_listClothInfo[i] ?? new ClothGroupItemInfo()).DoEncode(DataOut);
            }
            return true;
        }
    }

    public class GameMsg_C2S_UpdateClothGroupName : GameMsgBase
    {
        public byte m_nUpdateGroup = 0;
        /// <summary>
        /// Written after the group byte with PutString and read back with the prefixed-string
        /// reader.
        /// </summary>
        public string m_strNewName = string.Empty;

        public GameMsg_C2S_UpdateClothGroupName() : base((ushort)MSGID_GAMESERVER.MSGID_UPDATECLOTHGROUPNAME_C2S)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nUpdateGroup);
            DataOut.PutString(m_strNewName);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUpdateGroup = DataIn.GetByte();
            m_strNewName = DataIn.GetPerfixString();
            return true;
        }
    }

    public class GameMsg_S2C_UpdateClothGroupNameRes : GameMsgBase
    {
        public byte m_nUpdateGroup = 0;
        public string m_strError = string.Empty;
        public string m_strNewName = string.Empty;

        public GameMsg_S2C_UpdateClothGroupNameRes() : base((ushort)MSGID_GAMESERVER.MSGID_UPDATECLOTHGROUPNAME_RES_S2C)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nUpdateGroup = DataIn.GetByte();
            m_strError = DataIn.GetPerfixString();
            // The error string precedes the new name on the wire; swapping the two reads would
            // exchange their values.
            m_strNewName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nUpdateGroup);
            DataOut.PutString(m_strError);
            DataOut.PutString(m_strNewName);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateClothGroupNameRes();
        }
    }

    public class GameMsg_S2C_RefreshTransformID : GameMsgBase
    {
        /// <summary>
        /// The whole body is one signed int; a null buffer makes doDecode return false.
        /// </summary>
        public int m_TransformID = 0;

        public GameMsg_S2C_RefreshTransformID() : base((ushort)MSGID_GAMESERVER.MSGID_REFRESH_TRANSFORMID_S2C)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_TransformID = DataIn.GetInt();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_TransformID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshTransformID();
        }
    }

    public class GameMsg_C2S_GetAllBuff : GameMsgBase
    {
        public GameMsg_C2S_GetAllBuff()
            : base((ushort)MSGID_GAMESERVER.MSGID_GETALLBUFF_C2S)
        {

        }

        /// <summary>
        /// The request has no body; both methods succeed without touching the buffer.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetAllBuff : GameMsgBase
    {
        public System.Collections.Generic.List<BuffInfo> m_ListBuffData = new System.Collections.Generic.List<BuffInfo>();
        /// <summary>
        /// Holds the count exactly as received, set by doDecode; doEncode ignores it and writes the
        /// list's own size instead.
        /// </summary>
        public ushort m_Count = 0;
        public GameMsg_S2C_GetAllBuff()
            : base((ushort)MSGID_GAMESERVER.MSGID_GETALLBUFF_S2C)
        {

        }

        /// <summary>
        /// Reads the count into m_Count and then that many buff entries, appending them to the
        /// existing list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Count = DataIn.GetUShort();
            for (int i = 0; i < m_Count; ++i)
            {
                BuffInfo buffinfo = new BuffInfo();
                buffinfo.doDecode(DataIn);
                m_ListBuffData.Add(buffinfo);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetAllBuff();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null list encodes as count 0 and a null element as a default buff, so the count
            // matches the elements written.
            int n = m_ListBuffData == null ? 0 : m_ListBuffData.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_ListBuffData[i] ?? new BuffInfo()).doEncode(DataOut);
            }
            return true;
        }
    }

    public class GameMsg_C2S_UnApplyBuff : GameMsgBase
    {
        /// <summary>
        /// The request body is this one ushort.
        /// </summary>
        public ushort m_GeneId = 0;

        public GameMsg_C2S_UnApplyBuff()
            : base((ushort)MSGID_GAMESERVER.MSGID_UNAPPLYBUFF_C2S)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_GeneId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_GeneId = DataIn.GetUShort();
            return true;
        }
    }

    public class GameMsg_S2C_UnApplyBuff : GameMsgBase
    {
        public ushort m_GeneId = 0;
        public string m_strError = string.Empty;
        public GameMsg_S2C_UnApplyBuff()
            : base((ushort)MSGID_GAMESERVER.MSGID_UNAPPLYBUFF_S2C)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout is ushort id followed by the error string.
            m_GeneId = DataIn.GetUShort();
            m_strError = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_GeneId);
            DataOut.PutString(m_strError);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UnApplyBuff();
        }
    }

    public class GameMsg_C2S_GetCoolDown : GameMsgBase
    {
        public GameMsg_C2S_GetCoolDown()
            : base((ushort)MSGID_GAMESERVER.MSGID_GETCOOLDOWN_C2S)
        {

        }

        /// <summary>
        /// The request has no body; both methods succeed without touching the buffer.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetCoolDown : GameMsgBase
    {
        public System.Collections.Generic.List<CoolDownInfo> m_ListCoolDownData = new System.Collections.Generic.List<CoolDownInfo>();
        public GameMsg_S2C_GetCoolDown()
            : base((ushort)MSGID_GAMESERVER.MSGID_GETCOOLDOWN_S2C)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads a ushort count and then that many cooldown entries, each six fields wide as
            // defined by CoolDownInfo, appending them to the list.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; ++i)
            {
                CoolDownInfo cooldowninfo = new CoolDownInfo();
                cooldowninfo.doDecode(DataIn);
                m_ListCoolDownData.Add(cooldowninfo);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Writes the list count and entries directly, so the list must stay within 65,535
            // entries to match the count.
            DataOut.PutUShort((ushort)m_ListCoolDownData.Count);
            for (int i = 0; i < m_ListCoolDownData.Count; ++i)
            {
                m_ListCoolDownData[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCoolDown();
        }
    }

    public class GameMsg_S2C_UpdateCoolDown : GameMsgBase
    {
        /// <summary>
        /// Created up front so doDecode can fill it in place; this message carries exactly one
        /// entry with no count prefix.
        /// </summary>
        public CoolDownInfo m_ItemCoolDown = new CoolDownInfo();
        public GameMsg_S2C_UpdateCoolDown()
            : base((ushort)MSGID_GAMESERVER.MSGID_UPDATECOOLDOWN_S2C)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ItemCoolDown.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_ItemCoolDown.doEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCoolDown();
        }
    }

    /// <summary>
    /// Layout is a ushort type followed by a signed int duration; shared by the full-list and
    /// single-update cooldown messages.
    /// </summary>
    public class CoolDownInfo
    {
        public ushort m_nType = 0;
        public int m_nDuration = 0;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetUShort();
            m_nDuration = DataIn.GetInt();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nType);
            DataOut.PutInt(m_nDuration);
        }

        /// <summary>
        /// Copies both fields into a new instance; since both are value types, later changes to
        /// either copy do not affect the other.
        /// </summary>
        public CoolDownInfo Clone()
        {
            CoolDownInfo result = new CoolDownInfo();
            result.m_nType = m_nType;
            result.m_nDuration = m_nDuration;
            return result;
        }
    }

    public class GameMsg_C2S_UseMutipleItem : GameMsgBase
    {
        public ushort nColumn = 0;
        public ushort nIndex = 0;
        /// <summary>
        /// Layout is ushort column, ushort index, uint item id and signed int count, in that order.
        /// </summary>
        public uint nItemId = 0;
        public int nCount = 0;

        public GameMsg_C2S_UseMutipleItem() : base((ushort)MSGID_GAMESERVER.MSGID_USEMMPLE_ITEM)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Returns false and writes nothing when no buffer is supplied.
            if (DataOut != null)
            {
                DataOut.PutUShort(nColumn);
                DataOut.PutUShort(nIndex);
                DataOut.PutUInt(nItemId);
                DataOut.PutInt(nCount);
                return true;
            }
            return false;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the same four fields as doEncode writes, without a null test on the buffer.
            nColumn = DataIn.GetUShort();
            nIndex = DataIn.GetUShort();
            nItemId = DataIn.GetUInt();
            nCount = DataIn.GetInt();
            return true;
        }
    }



    public class GameMsg_S2C_UseMutipleItemSuc : GameMsgBase
    {
        public uint nTypeId = 0;
        public int nCount = 0;
        public string nStr = string.Empty;

        public GameMsg_S2C_UseMutipleItemSuc() : base((ushort)MSGID_GAMESERVER.MSGID_USEMMPLE_ITEM_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout is uint type id, signed int count, then a prefixed string.
            nTypeId = DataIn.GetUInt();
            nCount = DataIn.GetInt();
            nStr = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(nTypeId);
            DataOut.PutInt(nCount);
            DataOut.PutString(nStr);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UseMutipleItemSuc();
        }
    }
}
