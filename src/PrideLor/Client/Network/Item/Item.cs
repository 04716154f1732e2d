/*
 * Holds item data records that messages embed: a buff description and the parts of a one-click
 * outfit group, namely error entries, item entries and the group itself. Each record reads and
 * writes its fields in one fixed order through a paired decode and encode method. ClothGroupInfo
 * nests a count-prefixed list of ClothGroupItemInfo. BuffInfo also offers Clone, which returns an
 * independent copy.
 */
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
using UnityEngine;


namespace PrideLor.Client.Network.Item
{
    public class BuffInfo
    {
        // BUFF类型：BUFF类型_BUFF具体类型，如果有模版则表示为模版_具体属性
        public byte m_nBuffType;

        // BUFF来源类型：BUFF来源类型_具体ID
        public byte m_nBuffSrcType;

        public ushort m_nGeneID; //gene副本ID

        public int m_nPercent;	//比例值

        public int m_nLeftTime;//Buff剩余时间，-1表示永久

        public uint m_strItemType;

        public bool m_bCanRemove;

        public BuffInfo()
        { }

        /// <summary>
        /// Layout: byte type, byte source, ushort gene ID, int percent, int left time, uint item
        /// type, bool removable; doEncode mirrors it.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nBuffType = DataIn.GetByte();
            m_nBuffSrcType = DataIn.GetByte();
            m_nGeneID = DataIn.GetUShort();
            m_nPercent = DataIn.GetInt();
            m_nLeftTime = DataIn.GetInt();
            m_strItemType = DataIn.GetUInt();
            m_bCanRemove = DataIn.GetBool();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nBuffType);
            DataOut.PutByte(m_nBuffSrcType);
            DataOut.PutUShort(m_nGeneID);
            DataOut.PutInt(m_nPercent);
            DataOut.PutInt(m_nLeftTime);
            DataOut.PutUInt(m_strItemType);
            DataOut.PutBool(m_bCanRemove);
        }

        /// <summary>
        /// Copies each field into a new instance; all fields are value types, so changing the clone
        /// never affects the original.
        /// </summary>
        public BuffInfo Clone()
        {
            BuffInfo info = new BuffInfo()
            {
                m_nBuffType = m_nBuffType,
                m_nBuffSrcType = m_nBuffSrcType,
                m_nGeneID = m_nGeneID,
                m_nPercent = m_nPercent,
                m_nLeftTime = m_nLeftTime,
                m_strItemType = m_strItemType,
                m_bCanRemove = m_bCanRemove
            };
            return info;
        }
    }

    /// <summary>
    /// 失败信息记录
    /// </summary>
    public class ClothGroupErrorInfo
    {
        public uint m_nItemID;
        public string m_strError = string.Empty;

        public ClothGroupErrorInfo()
        { }

        /// <summary>
        /// The item ID comes first, then the error text.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nItemID = DataIn.GetUInt();
            m_strError = DataIn.GetPerfixString();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemID);
            DataOut.PutString(m_strError);
        }
    }
    public class ClothGroupItemInfo
    {
        public byte m_nType;
        public uint m_nItemID;

        public ClothGroupItemInfo()
        { }

        /// <summary>
        /// The type byte comes before the uint item ID.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            m_nItemID = DataIn.GetUInt();
        }

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nItemID);
        }
    }

    /// <summary>
    /// 一键换装组信息
    /// </summary>
    public class ClothGroupInfo
    {
        public byte m_nGroupID;
        public string m_strGroupName = string.Empty;
        public ushort m_nVipLevReq;
        public List<ClothGroupItemInfo> m_listClothInfo = new List<ClothGroupItemInfo>();


        public ClothGroupInfo()
        { }

        public void DoDecode(NetReadBuffer DataIn)
        {
            this.m_nGroupID = DataIn.GetByte();
            this.m_strGroupName = DataIn.GetPerfixString();
            m_nVipLevReq = DataIn.GetUShort();
            // The item count is a ushort read after the VIP requirement; items are appended to
            // m_listClothInfo without clearing it.
            ushort itemcount = DataIn.GetUShort();
            for (int i = 0; i < itemcount; i++)
            {
                ClothGroupItemInfo item = new ClothGroupItemInfo();
                item.DoDecode(DataIn);
                this.m_listClothInfo.Add(item);
            }
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.m_nGroupID);
            DataOut.PutString(this.m_strGroupName);
            DataOut.PutUShort(m_nVipLevReq);
            // Writes the list's size as the ushort prefix that DoDecode reads.
            DataOut.PutUShort((ushort)this.m_listClothInfo.Count);
            for (int i = 0; i < this.m_listClothInfo.Count; ++i)
            {
                this.m_listClothInfo[i].DoEncode(DataOut);
            }
        }
    }
}
