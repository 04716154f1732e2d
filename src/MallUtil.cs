using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using UnityEngine;

/// <summary>
/// Mall helpers: the price tiers of a good, its tags, turning a chosen good into the purchase
/// line sent, buying a bill, and asking for goods by item type.
/// </summary>
public static class MallUtil
{
	/// <summary>
	/// Bundle sizes of an expendable good's price tiers 0 to 3.
	/// </summary>
	private static readonly int[] s_ExpendableCounts = new int[] { 1, 5, 10, 20 };

	/// <summary>
	/// The text of each of the four price tiers: a bundle size for expendables, else the tier's
	/// duration tip ("Mall_Duration_0" to "_3").
	/// </summary>
	public static List<string> GetNumsLabel(MallGood good)
	{
		List<string> labels = new List<string>();
		bool expendable = good != null && good.m_ItemInfo != null && good.m_ItemInfo.IsExpandable();
		for (int i = 0; i < 4; i++)
		{
			if (expendable)
			{
				labels.Add("x" + s_ExpendableCounts[i].ToString());
			}
			else
			{
				labels.Add(SystemTips.GetTipsContent("Mall_Duration_" + i.ToString()));
			}
		}
		return labels;
	}

	public static bool IsRebate(MallGood good)
	{
		return good != null && good.m_nDiscount < 100;
	}

	/// <summary>
	/// Shows the good's tag (new, hot, rush, VIP; or the discount when showRebate), or hides
	/// the icon when it has none.
	/// </summary>
	public static void SetTagIconForGoods(MallGood good, UISprite icon, bool showRebate)
	{
		string tag = string.Empty;
		if (good != null)
		{
			if (good.m_nRushBuy != 0) tag = "shangcheng_qiang";
			else if (showRebate && IsRebate(good)) tag = "shangcheng_zhe";
			else if (good.m_nIsNew != 0) tag = "shangcheng_xin";
			else if (good.m_nHot != 0) tag = "shangcheng_re";
			else if (good.m_nIsVip != 0) tag = "shangcheng_vip";
		}
		icon.gameObject.SetActive(!string.IsNullOrEmpty(tag));
		icon.spriteName = tag;
	}

	/// <summary>
	/// The price of the good's chosen tier after its discount.
	/// </summary>
	public static uint GetCost(MallGood good)
	{
		uint price = good.m_nPrice;
		switch (good.m_nIndexInMap)
		{
			case 1: price = good.m_nPrice1; break;
			case 2: price = good.m_nPrice2; break;
			case 3: price = good.m_nPrice3; break;
		}
		return price * good.m_nDiscount / 100;
	}

	public static PeddleGood TransGoodToPeddle(MallGood good)
	{
		PeddleGood peddle = new PeddleGood();
		peddle.m_nType = good.m_nType;
		peddle.m_nPayType = good.m_nPayType;
		peddle.m_nSelIndex = good.m_nIndexInMap;
		peddle.m_nCost = GetCost(good);
		peddle.m_bUseCoupon = good.m_bUseCoupon;
		return peddle;
	}

	/// <summary>
	/// Buys every good of the bill; buyFromType is a BuyFromType value.
	/// </summary>
	public static void OnBuy(GoodsBill bill, byte buyFromType)
	{
		GameMsg_C2S_MallBuy msg = new GameMsg_C2S_MallBuy();
		msg.nBuyFromType = buyFromType;
		for (int i = 0; i < bill.Goods.Count; i++)
		{
			MallGood good = bill.Goods[i];
			if (!msg.aGoodMap.ContainsKey(good.m_nType))
			{
				msg.aGoodMap.Add(good.m_nType, TransGoodToPeddle(good));
			}
		}
		if (msg.aGoodMap.Count > 0)
		{
			MainLogic.SendMsg(msg);
			MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_MALL_BUYRESULT);
		}
	}

	/// <summary>
	/// Asks the server for the goods of these item types (reply MSG_S2C_MallSomeGoodsResult).
	/// </summary>
	public static void RequestSomeGoods(List<uint> itemTypes)
	{
		GameMsg_C2S_MallSomeGoods msg = new GameMsg_C2S_MallSomeGoods();
		msg.aListType = itemTypes;
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// Groups a goods map (item type to good) by item type: item type to a map of its price tiers
	/// (a tier with a price: its index to the good at that tier, m_nIndexInMap, whose price it
	/// shows), each with its item.
	/// oreID gets the first good's item type.
	/// </summary>
	public static XQHashtable CreateTypeGoodMap(XQHashtable goodMap, ref uint oreID)
	{
		XQHashtable typeMap = new XQHashtable();
		bool first = true;
		foreach (object key in goodMap.Keys)
		{
			MallGood good = goodMap[key] as MallGood;
			if (good == null)
			{
				continue;
			}
			if (first)
			{
				oreID = good.m_nType;
				first = false;
			}
			XQHashtable goods = typeMap[good.m_nType] as XQHashtable;
			if (goods == null)
			{
				goods = new XQHashtable();
				typeMap.Add(good.m_nType, goods);
			}
			good.m_ItemInfo = PrideLor.Client.Data.StaticData.ItemDataMgr.GetByID(good.m_nType);
			uint[] prices = { good.m_nPrice, good.m_nPrice1, good.m_nPrice2, good.m_nPrice3 };
			for (byte i = 0; i < prices.Length; i++)
			{
				if (prices[i] > 0)
				{
					MallGood tier = good.Clone();
					tier.m_nIndexInMap = i;
					tier.m_nPrice = prices[i];
					goods.Add(i, tier);
				}
			}
		}
		return typeMap;
	}
}
