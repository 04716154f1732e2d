using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Mall;

/// <summary>
/// The mall's goods tabs. Each good is listed under one kind (what the item is: a cloth by its
/// slot, a badge, a ring, a prop, a pet egg or pet item) and under each mark it carries (hot, on
/// discount, new, usable with the recharge rebate, precious). A tab that gathers several kinds
/// (All, Cloths, Decs, Props) lists kinds only, so no good shows twice; Precious lists the mark.
/// </summary>
public class GoodsCategory
{
	public static readonly GoodsCategory Cloths = new GoodsCategory(
		GoodsType.HAIRSTYLE, GoodsType.JACKET, GoodsType.TROUSERS, GoodsType.SHOES, GoodsType.HANDWING, GoodsType.OTHER);
	public static readonly GoodsCategory Decs = new GoodsCategory(GoodsType.BADGE, GoodsType.WEDDINGRING);
	public static readonly GoodsCategory Props = new GoodsCategory(GoodsType.PROPS, GoodsType.PET_EGG, GoodsType.PET_ITEM);
	public static readonly GoodsCategory Precious = new GoodsCategory(GoodsType.PRECIOUS);
	public static readonly GoodsCategory All = new GoodsCategory(
		GoodsType.HAIRSTYLE, GoodsType.JACKET, GoodsType.TROUSERS, GoodsType.SHOES, GoodsType.HANDWING, GoodsType.OTHER,
		GoodsType.BADGE, GoodsType.WEDDINGRING, GoodsType.PROPS, GoodsType.PET_EGG, GoodsType.PET_ITEM);

	private GoodsType[] m_GoodsTypes;

	private GoodsCategory(params GoodsType[] goodsTypes)
	{
		m_GoodsTypes = goodsTypes;
	}

	public GoodsType[] GoodsTypes
	{
		get { return m_GoodsTypes; }
	}

	/// <summary>
	/// The good's kind first, then its marks.
	/// </summary>
	public static List<GoodsType> GetGoodsTypeList(MallGood goods)
	{
		List<GoodsType> list = new List<GoodsType>();
		list.Add(GetKind(goods.m_ItemInfo));
		if (goods.m_nHot != 0)
		{
			list.Add(GoodsType.HOT);
		}
		if (goods.m_nDiscount < 100)
		{
			list.Add(GoodsType.REBATE);
		}
		if (goods.m_nIsNew != 0)
		{
			list.Add(GoodsType.NEW);
		}
		if (goods.m_nUseChangePercent != 0)
		{
			list.Add(GoodsType.RECOMMEND);
		}
		if (goods.m_nIsPrecious != 0)
		{
			list.Add(GoodsType.PRECIOUS);
		}
		return list;
	}

	private static GoodsType GetKind(CItemInfo item)
	{
		if (item == null)
		{
			return GoodsType.OTHER;
		}
		if (item.IsCloth())
		{
			switch ((ItemCloth_Type)item.GetClothPos())
			{
				case ItemCloth_Type.ItemCloth_Type_Hair:
					return GoodsType.HAIRSTYLE;
				case ItemCloth_Type.ItemCloth_Type_Body:
				case ItemCloth_Type.ItemCloth_Type_Suit:
				case ItemCloth_Type.ItemCloth_Type_Transform:
					return GoodsType.JACKET;
				case ItemCloth_Type.ItemCloth_Type_Leg:
					return GoodsType.TROUSERS;
				case ItemCloth_Type.ItemCloth_Type_Feet:
				case ItemCloth_Type.ItemCloth_Type_Socks:
					return GoodsType.SHOES;
				case ItemCloth_Type.ItemCloth_Type_Wing:
				case ItemCloth_Type.ItemCloth_Type_LeftHand:
				case ItemCloth_Type.ItemCloth_Type_RightHand:
				case ItemCloth_Type.ItemCloth_Type_Shoulders:
					return GoodsType.HANDWING;
				default:
					return GoodsType.OTHER;
			}
		}
		if (item.IsWeddingRing())
		{
			return GoodsType.WEDDINGRING;
		}
		if (item.IsBadge())
		{
			return GoodsType.BADGE;
		}
		if (item.IsPetEggExpandable())
		{
			return GoodsType.PET_EGG;
		}
		if (item.IsPetItemExpandable())
		{
			return GoodsType.PET_ITEM;
		}
		return GoodsType.PROPS;
	}
}
