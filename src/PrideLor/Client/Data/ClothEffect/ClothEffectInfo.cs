using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;

namespace PrideLor.Client.Data.ClothEffect
{
    /// <summary>
    /// A cloth effect of EffectInfo.bytes: its level, the seal item that carries it, the cloth
    /// position it shows on (ItemCloth_Type) and the suit it belongs to.
    /// </summary>
    public class ClothEffectInfo : IStaticDataBase
    {
        public uint m_EffectID;
        public string m_EffectName = string.Empty;
        public ushort m_Level;
        public uint m_RelatedItemId;
        public ushort m_ItemClothType;
        public uint m_SuitID;

        public uint ID
        {
            get { return m_EffectID; }
        }

        /// <summary>
        /// Layout: uint id, name, ushort level, uint seal item, ushort cloth position, uint suit.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_EffectID = file.ReadUInt();
            m_EffectName = file.ReadString();
            m_Level = file.ReadUShort();
            m_RelatedItemId = file.ReadUInt();
            m_ItemClothType = file.ReadUShort();
            m_SuitID = file.ReadUInt();
            return true;
        }
    }

    /// <summary>
    /// What a level-up costs: money of one type and items.
    /// </summary>
    public class ClothEffectLevelUpCostInfo
    {
        public byte m_LevelCostMoneyType;
        public uint m_LevelCostMoneyNum;
        public List<RewardItemElem> m_ListLevelCostItem = new List<RewardItemElem>();

        /// <summary>
        /// Layout: byte money type, uint amount, ushort count, then per item uint id and ushort count.
        /// </summary>
        public void Load(XQFileStream file)
        {
            m_LevelCostMoneyType = file.ReadByte();
            m_LevelCostMoneyNum = file.ReadUInt();
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.m_nItemID = file.ReadUInt();
                item.m_nCount = file.ReadUShort();
                m_ListLevelCostItem.Add(item);
            }
        }
    }

    /// <summary>
    /// The effect a cloth effect levels up to, at the normal cost and at the cost once its suit
    /// is complete.
    /// </summary>
    public class ClothEffectLevelUpInfo : IStaticDataBase
    {
        public uint m_EffectID;
        public uint m_NextLevelEffectId;
        public ClothEffectLevelUpCostInfo m_LevelUpCostInfo = new ClothEffectLevelUpCostInfo();
        public ClothEffectLevelUpCostInfo m_DiscountsLevelUpCostInfo = new ClothEffectLevelUpCostInfo();

        public uint ID
        {
            get { return m_EffectID; }
        }

        public bool Load(XQFileStream file)
        {
            m_EffectID = file.ReadUInt();
            m_NextLevelEffectId = file.ReadUInt();
            m_LevelUpCostInfo.Load(file);
            m_DiscountsLevelUpCostInfo.Load(file);
            return true;
        }
    }

    /// <summary>
    /// A suit of the cloth effect library.
    /// </summary>
    public class ClothEffectSuitInfo : IStaticDataBase
    {
        public uint m_SuitID;
        public string m_strName = string.Empty;
        public string m_strDesc = string.Empty;
        public string m_strAtlas = string.Empty;
        public string m_strIcon = string.Empty;

        public uint ID
        {
            get { return m_SuitID; }
        }

        public bool Load(XQFileStream file)
        {
            m_SuitID = file.ReadUInt();
            m_strName = file.ReadString();
            m_strDesc = file.ReadString();
            m_strAtlas = file.ReadString();
            m_strIcon = file.ReadString();
            return true;
        }
    }

    /// <summary>
    /// A group of cloth effects that together make a combined effect.
    /// </summary>
    public class CombinationalEffectInfo : IStaticDataBase
    {
        public uint m_CombinationaID;
        public string m_CombinationalEffectName = string.Empty;
        public List<uint> m_ListCombinationaMember = new List<uint>();

        public uint ID
        {
            get { return m_CombinationaID; }
        }

        public bool Load(XQFileStream file)
        {
            m_CombinationaID = file.ReadUInt();
            m_CombinationalEffectName = file.ReadString();
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                m_ListCombinationaMember.Add(file.ReadUInt());
            }
            return true;
        }
    }

    /// <summary>
    /// The clothes a preview role wears to show a suit in one of the seven colours.
    /// </summary>
    public class ClothEffectColorCloth
    {
        public uint m_ItemHair;
        public uint m_ItemFace;
        public uint m_ItemBody;
        public uint m_ItemLeg;
        public uint m_ItemShoes;
        public uint m_ItemSkin;
        public uint m_ItemSuit;

        public void Load(XQFileStream file)
        {
            m_ItemHair = file.ReadUInt();
            m_ItemFace = file.ReadUInt();
            m_ItemBody = file.ReadUInt();
            m_ItemLeg = file.ReadUInt();
            m_ItemShoes = file.ReadUInt();
            m_ItemSkin = file.ReadUInt();
            m_ItemSuit = file.ReadUInt();
        }
    }

    /// <summary>
    /// A colour (ClothEffectSevenColorType) and the boy's and girl's preview clothes for it.
    /// </summary>
    public class ClothEffectColorInfo : IStaticDataBase
    {
        public byte m_Color;
        public ClothEffectColorCloth m_BoyCloth = new ClothEffectColorCloth();
        public ClothEffectColorCloth m_GirlCloth = new ClothEffectColorCloth();

        public uint ID
        {
            get { return m_Color; }
        }

        public bool Load(XQFileStream file)
        {
            m_Color = file.ReadByte();
            m_BoyCloth.Load(file);
            m_GirlCloth.Load(file);
            return true;
        }
    }
}
