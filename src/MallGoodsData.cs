using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Data.StaticData;


/// <summary>
/// Static store of the mall catalogue: each good is indexed by id and by every category it belongs
/// to. m_nSortedIndex records arrival order and drives the display sort.
/// </summary>
public class MallGoodsData
{
	public static string m_strMallHelpContent = string.Empty;
	public static string m_strMallHelpTitle = string.Empty;
	private static bool m_bIsGoodsLoaded = false;
	private static Dictionary<uint, MallGood> s_dicMallGoods = new Dictionary<uint, MallGood>();
	private static Dictionary<GoodsType, List<MallGood>> s_dicDataByGoodsType = new Dictionary<GoodsType, List<MallGood>>();
	private static XQHashtable m_XQGoodsMap = null;
	/// <summary>
	/// Next sort index for LoadPart. It carries across parts and is reset to 1 only by DestroyData.
	/// </summary>
	private static int m_SortedIndex = 1;

	/// <summary>
	/// Gets a value indicating whether this <see cref="MallGoodsData"/> is goods loaded.
	/// </summary>
	/// <value><c>true</c> if is goods loaded; otherwise, <c>false</c>.</value>
	public static bool IsGoodsLoaded
	{
		get
		{
			return m_bIsGoodsLoaded;
		}
	}

	/// <summary>
	/// Request this instance.
	/// </summary>
	public static void Request()
	{
		// Asks for the whole catalogue only while nothing is loaded, then blocks on the result
		// message.
		if (!IsGoodsLoaded)
		{
			GameMsg_C2S_MallGoodsInfo msg = new GameMsg_C2S_MallGoodsInfo();
			msg.nGoodType = (byte)GoodsType.GoodsType_All;
			MainLogic.SendMsg(msg);

			MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_MALL_GETGOODSRESULT);
		}
	}

	/// <summary>
	/// Load the specified goodsMap.
	/// </summary>
	/// <param name="goodsMap">Goods map.</param>
	public static void Load(XQHashtable goodsMap)
	{
		m_XQGoodsMap = goodsMap;

		// Full load replaces everything; indexes restart at 1 in key enumeration order, e.g. three
		// goods get 1, 2, 3. m_SortedIndex is left untouched.
		Clear();

		int index = 1;

		foreach (uint id in m_XQGoodsMap.Keys)
		{
			MallGood good = (MallGood)goodsMap[id];
			good.m_nSortedIndex = index;
			Add(good);
			++index;
		}

		m_bIsGoodsLoaded = true;
	}

	/// <summary>
	/// load the the subsection.
	/// </summary>
	/// <param name="res">Res.</param>
	public static void LoadPart(GameMsg_S2C_AllMallGoodsInfo res) 
	{
		// The first part wipes old data and resets the counter. Later parts append, continuing the
		// index: if part 1 holds 3 goods (1..3), part 2 starts at 4.
		if (res.m_CurrentIndex == 1)
		{
			DestroyData();
		}

		m_XQGoodsMap = res.aGoodMap;

		foreach (uint id in m_XQGoodsMap.Keys)
		{
			MallGood good = (MallGood)res.aGoodMap[id];
			good.m_nSortedIndex = m_SortedIndex;
			Add(good);
			++m_SortedIndex;
		}

		// IsGoodsLoaded stays false until the part numbered m_Total arrives.
		if (res.m_CurrentIndex == res.m_Total)
		{
			m_bIsGoodsLoaded = true;
		}
	}

	/// <summary>
	/// Gets the mall goods.
	/// </summary>
	/// <returns>The mall goods.</returns>
	/// <param name="id">Identifier.</param>
	public static MallGood GetMallGoods(uint id)
	{
		MallGood goods = null;
		s_dicMallGoods.TryGetValue(id, out goods);

		return goods;
	}

	/// <summary>
	/// Gets the goods list by type.
	/// </summary>
	/// <returns>The goods list by type.</returns>
	/// <param name="type">Type.</param>
	private static List<MallGood> GetGoodsListByType(GoodsType type)
	{
		List<MallGood> listGoods = null;
		s_dicDataByGoodsType.TryGetValue(type, out listGoods);

		return listGoods;
	}

	/// <summary>
	/// Gets the goods list
	/// Filtered by goods type , goods sex, goods coin type.
	/// </summary>
	/// <returns>The goods list.</returns>
	/// <param name="type">Type.</param>
	/// <param name="coinType">Coin type.</param>
	private static List<MallGood> GetGoodsList(GoodsType type, GoodsCoinCategory coinType)
    {
        List<MallGood> lstGoodss = GetGoodsListByType(type);
		if (lstGoodss == null)
		{
			// Unknown category yields a new empty list, so callers never get null.
			return new List<MallGood>();
		}

		if (MallGenderFilter.GenderFilter == Sex_Type.None)
		{
			// With no gender filter and every coin type the stored category list itself is returned,
			// not a copy (Clear empties it in place); a coin type asked for gives a new list of its goods.
			return coinType == GoodsCoinCategory.ALL ? lstGoodss : lstGoodss.FindAll(good => CheckGoodsCoinType(coinType, (Pay_Type)good.m_nPayType));
		}

		List<MallGood> listFilterGoods = new List<MallGood>();
		int goodsCount = lstGoodss.Count;
		for (int i = 0; i < goodsCount; ++i)
		{
			MallGood data = lstGoodss[i];
			if (data == null)
			{
				Debug.LogError("MallGoodsData GetGoodsList failed.MallGood can not be null.");
				continue;
			}

			if (MallGenderFilter.IsCurrentSexGood(data.m_ItemInfo.m_SexNeed) && CheckGoodsCoinType(coinType, (Pay_Type)data.m_nPayType))
			{
				listFilterGoods.Add(data);
			}
		}

		return listFilterGoods;
    }

	private static bool CheckGoodsCoinType(GoodsCoinCategory coinType, Pay_Type payType)
	{
		if (coinType == GoodsCoinCategory.ALL)
		{
			return true;
		}

		if (coinType == GoodsCoinCategory.GlodCoin)
		{
			// The gold category also accepts the mixed bound-MB/gold payment type.
			return (payType == Pay_Type.GlodCoin || 
				payType == Pay_Type.MBbindAndGlodCoinPencent);
		}

		if (coinType == GoodsCoinCategory.MB)
        {
			return (payType == Pay_Type.MB || 
				payType == Pay_Type.MBbind);
		}
		
		// Any other category matches nothing.
		Debug.LogError("MallGoodsData Invalide GoodsCoinType=" + coinType);
		return false;
	}

	/// <summary>
	/// Gets the goods list by array.
	/// </summary>
	/// <returns>The goods list by array.</returns>
	/// <param name="types">Types.</param>
	public static List<MallGood> GetGoodsListByTypeArray(GoodsType[] types, GoodsCoinCategory coinType)
	{
		List<MallGood> goodsList = new List<MallGood>();

		if (GlobalValue.s_PackageType == Package_Type.All)
		{
			for (int i = 0, count = types.Length; i < count; ++i)
			{
				goodsList.AddRange(GetGoodsList(types[i], coinType));
			}
			// Goods are sorted by arrival order across all requested categories.
			goodsList.Sort(Compare_SortGoods);
		}
		else
		{
			List<MallGood> listNewClothGoods = new List<MallGood>();
			List<MallGood> listOldClothGoods = new List<MallGood>();
			for (int i = 0, count = types.Length; i < count; ++i)
			{
				List<MallGood> listGoods = GetGoodsList(types[i], coinType);
				int subCount = listGoods.Count;
				for (int j = 0; j < subCount; ++j)
				{
					MallGood data = listGoods[j];
					if (data == null)
					{
						Debug.LogError("MallGoodsData GetGoodsListByTypeArray failed.MallGood can not be null.");
						continue;
					}

					// Non-cloth goods share the first group with new clothes. Old clothes always
					// come after them, and each group is sorted on its own.
					if (data.m_ItemInfo.IsCloth())
					{
						if (data.m_ItemInfo.m_bIsNew)
						{
							listNewClothGoods.Add(data);
						}
						else
						{
							listOldClothGoods.Add(data);
						}
					}
					else
					{
						listNewClothGoods.Add(data);
					}
				}
			}

			listNewClothGoods.Sort(Compare_SortGoods);
			listOldClothGoods.Sort(Compare_SortGoods);

			goodsList.AddRange(listNewClothGoods);
			goodsList.AddRange(listOldClothGoods);
		}

		return goodsList;
	}

	/// <summary>
	/// Gets the goods list by name.
	/// </summary>
	/// <returns>The goods list by name.</returns>
	/// <param name="strName">String name.</param>
	public static List<MallGood> GetGoodsListByGoodsName(string strName)
	{
		List<MallGood> goodsList = new List<MallGood>();

		if (GlobalValue.s_PackageType == Package_Type.All)
		{
			// Unsorted, in dictionary order. string.Contains is ordinal and case-sensitive, throws
			// on null, and an empty name matches every good of the current gender.
			foreach (MallGood good in s_dicMallGoods.Values)
			{
				if (MallGenderFilter.IsCurrentSexGood(good.m_ItemInfo.m_SexNeed) && good.m_ItemInfo.m_strName.Contains(strName))
				{
					goodsList.Add(good);
				}
			}
		}
		else
		{
			List<MallGood> listNewClothGoods = new List<MallGood>();
			List<MallGood> listOldClothGoods = new List<MallGood>();
			foreach (MallGood data in s_dicMallGoods.Values)
			{
				if (MallGenderFilter.IsCurrentSexGood(data.m_ItemInfo.m_SexNeed) && data.m_ItemInfo.m_strName.Contains(strName))
				{
					if (data.m_ItemInfo.IsCloth())
					{
						if (data.m_ItemInfo.m_bIsNew)
						{
							listNewClothGoods.Add(data);
						}
						else
						{
							listOldClothGoods.Add(data);
						}
					}
					else
					{
						listNewClothGoods.Add(data);
					}
				}
			}
			// New clothes and non-cloth goods first, old clothes after. Neither group is sorted
			// here.
			goodsList.AddRange(listNewClothGoods);
			goodsList.AddRange(listOldClothGoods);
		}

		return goodsList;
	}
	
	/// <summary>
	/// Loads the item info.
	/// </summary>
	/// <returns><c>true</c>, if item info was loaded, <c>false</c> otherwise.</returns>
	/// <param name="goods">Goods.</param>
	private static bool LoadItemInfo(MallGood goods)
	{
		CItemInfo itemInfo = ItemDataMgr.GetByID(goods.m_nType);
		if (itemInfo != null)
		{
			goods.m_ItemInfo = itemInfo;
			return true;
		}

		Debug.LogError("Cannot load item info by id." + goods.m_nType);

		return false;
	}

	/// <summary>
	/// Add the specified goods.
	/// Filter by goods type
	/// index into each goodstype and goodsID
	/// </summary>
	/// <param name="goods">Goods.</param>
	private static void Add(MallGood goods)
	{
		// Goods without item data are dropped from both indexes.
		if (!LoadItemInfo(goods))
		{
			return;
		}

		// Only the first good seen for an id is kept for lookup by id.
		if (!s_dicMallGoods.ContainsKey(goods.m_nType))
		{
			s_dicMallGoods.Add(goods.m_nType, goods);
		}
		List<GoodsType> goodsTypeList = GoodsCategory.GetGoodsTypeList(goods);
		int goodsTypeCount = goodsTypeList.Count;

		for (int i = 0; i < goodsTypeCount; ++i)
		{
			GoodsType goodsType = goodsTypeList[i];
			List<MallGood> listGoods = GetGoodsListByType(goodsType);
			if (listGoods == null)
			{
				listGoods = new List<MallGood>();
				s_dicDataByGoodsType[goodsType] = listGoods;
			}
			listGoods.Add(goods);
		}
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	private static void Clear()
	{
		s_dicMallGoods.Clear();
		
		// Lists are emptied before being dropped, so any list handed out earlier also reads empty
		// afterwards.
		foreach (List<MallGood> listGoods in s_dicDataByGoodsType.Values)
		{
			listGoods.Clear();
		}
		
		s_dicDataByGoodsType.Clear();
	}
	
	/// <summary>
	/// Serializes the data.
	/// </summary>
	/// <param name="DataIn">Data in.</param>
	public static void SerializeData(NetReadBuffer DataIn)
	{
		XQHashtable goodsMap = new XQHashtable();
		
		if (DataIn != null)
		{
			ushort nCount = DataIn.GetUShort();
			
			if (nCount > 0)
			{
				// Every good is decoded, even one later skipped, so the buffer stays aligned on
				// the next record.
				for (ushort i = nCount; i > 0; i--)
				{
					MallGood goodsInfo = new MallGood();
					
					if (goodsInfo != null)
					{
						goodsInfo.doDecode(DataIn);
						
						// Id 0 is not stored.
						if (goodsInfo.m_nType > 0)
						{
							goodsMap.Add(goodsInfo.m_nType, goodsInfo);
						}
					}
				}
			}
		}
		
		// A null buffer still calls Load with an empty map, which clears the catalogue.
		Load(goodsMap);
	}
	
	/// <summary>
	/// Destroies the data.
	/// </summary>
	public static void DestroyData()
	{
		m_bIsGoodsLoaded = false;
		
		Clear();

		// Resets the counter so the next LoadPart sequence numbers from 1 again.
		m_SortedIndex = 1;
	}

	/// <summary>
	/// Compares two goods by their sorted index.
	/// </summary>
	/// <returns>The comparison result.</returns>
	/// <param name="x">The first goods.</param>
	/// <param name="y">The second goods.</param>
	private static int Compare_SortGoods(MallGood x, MallGood y)
	{
		return x.m_nSortedIndex.CompareTo(y.m_nSortedIndex);
	}
}
