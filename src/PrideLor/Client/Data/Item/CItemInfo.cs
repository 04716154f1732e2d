using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Item
{
    /// <summary>
    /// One item of iteminfo.bytes. m_anType holds its class (ItemClass_Type), its kind (for an
    /// equip ItemEquip_Type, for an expendable one of the kinds below, for a numerical item
    /// ItemNumerical_Type) and its slot (for a cloth ItemCloth_Type, for a badge ItemBadge_Type).
    /// </summary>
    public class CItemInfo : IStaticDataBase
    {
        // Kinds of expendable items (m_anType[1]).
        public const byte Expendable_Normal = 1;
        public const byte Expendable_PetEgg = 2;
        public const byte Expendable_PetItem = 3;
        public const byte Expendable_EffectSeal = 4;

        public uint m_nType;
        public byte[] m_anType = new byte[3];
        public string m_strName = string.Empty;
        public string m_strIntro = string.Empty;
        public string m_strAtlas = string.Empty;
        public string m_strIcon = string.Empty;
        public Sex_Type m_SexNeed = Sex_Type.None;
        // Seconds the item lasts once received; -1 is for ever.
        public int m_nMatune;
        public uint m_ClothColor;
        public ushort m_nClothEffect;
        public bool m_bIsNew;
        public bool m_bIsOldEffectCloth;
        // Slots a worn cloth hides, such as the leg under a long dress.
        public ItemCloth_Type[] ExcludeItems = new ItemCloth_Type[0];
        // The item's genes (effects) by gene id.
        public XQHashtable m_aGeneMap = new XQHashtable();

        public uint ID
        {
            get { return m_nType; }
        }

        /// <summary>
        /// Layout: uint id, three type bytes, name, intro, atlas, icon, byte sex, int duration,
        /// byte colour, ushort cloth effect, bool new, bool old effect cloth, then a byte-counted
        /// list of hidden slots and a ushort-counted list of genes.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_nType = file.ReadUInt();
            for (int i = 0; i < m_anType.Length; ++i)
            {
                m_anType[i] = file.ReadByte();
            }
            m_strName = file.ReadString();
            m_strIntro = file.ReadString();
            m_strAtlas = file.ReadString();
            m_strIcon = file.ReadString();
            m_SexNeed = (Sex_Type)file.ReadByte();
            m_nMatune = file.ReadInt();
            m_ClothColor = file.ReadByte();
            m_nClothEffect = file.ReadUShort();
            m_bIsNew = file.ReadBoolEx();
            m_bIsOldEffectCloth = file.ReadBoolEx();
            ExcludeItems = new ItemCloth_Type[file.ReadByte()];
            for (int i = 0; i < ExcludeItems.Length; ++i)
            {
                ExcludeItems[i] = (ItemCloth_Type)file.ReadByte();
            }
            m_aGeneMap.Clear();
            ushort nGene = file.ReadUShort();
            for (int i = 0; i < nGene; ++i)
            {
                GeneInfo gene = new GeneInfo();
                gene.Load(file);
                m_aGeneMap[gene.m_nGeneID] = gene;
            }
            return true;
        }

        public bool IsEquip()
        {
            return m_anType[0] == (byte)ItemClass_Type.ItemClassType_Equip;
        }

        public bool IsCloth()
        {
            return IsEquip() && m_anType[1] == (byte)ItemEquip_Type.ItemEquipType_Cloth;
        }

        public bool IsBadge()
        {
            return IsEquip() && m_anType[1] == (byte)ItemEquip_Type.ItemEquipType_Badge;
        }

        public bool IsWeddingRing()
        {
            return IsBadge() && m_anType[2] == (byte)ItemBadge_Type.ItemBadge_Type_WeddingRing;
        }

        public bool IsExpandable()
        {
            return m_anType[0] == (byte)ItemClass_Type.ItemClassType_Expendable;
        }

        public bool IsPetEggExpandable()
        {
            return IsExpandable() && m_anType[1] == Expendable_PetEgg;
        }

        public bool IsPetItemExpandable()
        {
            return IsExpandable() && m_anType[1] == Expendable_PetItem;
        }

        public bool IsEffectSealExpandable()
        {
            return IsExpandable() && m_anType[1] == Expendable_EffectSeal;
        }

        public bool IsNumerical()
        {
            return m_anType[0] == (byte)ItemClass_Type.ItemClassType_Numerical;
        }

        /// <summary>
        /// The slot of a cloth (an ItemCloth_Type value).
        /// </summary>
        public byte GetClothPos()
        {
            return m_anType[2];
        }

        /// <summary>
        /// Whether the item is a cloth worn at that position (the bag's filters).
        /// </summary>
        public bool IsClothAt(ItemCloth_Type clothType)
        {
            return IsCloth() && GetClothPos() == (byte)clothType;
        }

        public bool IsItemCloth_Type_Hair() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Hair); }
        public bool IsItemCloth_Type_Body() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Body); }
        public bool IsItemCloth_Type_Suit() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Suit); }
        public bool IsItemCloth_Type_Leg() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Leg); }
        public bool IsItemCloth_Type_Feet() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Feet); }
        public bool IsItemCloth_Type_Wing() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Wing); }
        public bool IsItemCloth_Type_LeftHand() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_LeftHand); }
        public bool IsItemCloth_Type_RightHand() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_RightHand); }
        public bool IsItemCloth_Type_Shoulders() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Shoulders); }
        public bool IsItemCloth_Type_Wrist() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Wrist); }
        public bool IsItemCloth_Type_Face() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Face); }
        public bool IsItemCloth_Type_Facial_Content() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Facial_Content); }
        public bool IsItemCloth_Type_Gloves() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Gloves); }
        public bool IsItemCloth_Type_Hip() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Hip); }
        public bool IsItemCloth_Type_Skin() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Skin); }
        public bool IsItemCloth_Type_Socks() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Socks); }
        public bool IsItemCapsule_Type_Cap() { return IsClothAt(ItemCloth_Type.ItemCloth_Type_Cap); }
    }

    /// <summary>
    /// One gene (effect) of an item: what it does is told by its id, how much by its parameters.
    /// </summary>
    public class GeneInfo
    {
        public ushort m_nGeneID;
        public int m_nParam1;
        public int m_nParam2;
        public string m_strParam = string.Empty;

        public void Load(XQFileStream file)
        {
            m_nGeneID = file.ReadUShort();
            m_nParam1 = file.ReadInt();
            m_nParam2 = file.ReadInt();
            m_strParam = file.ReadString();
        }
    }
}
