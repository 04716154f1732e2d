using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Mall;
using UnityEngine;

/// <summary>
/// One good of the mall cart: icon, name, the price tiers to choose from (and the trial card
/// when the player has one), and the price after the discount. Deleting it takes it out of the
/// cart.
/// </summary>
public class CartUnit : MonoBehaviour
{
	/// <summary>
	/// An amount to pay in each currency: M coins (Pt), bound M coins and gold.
	/// </summary>
	public class GoodsPrice
	{
		public uint PriceM = 0;
		public uint PriceMbind = 0;
		public uint PriceG = 0;
		public bool IsRebate = false;

		public GoodsPrice()
		{
		}

		public GoodsPrice(uint priceM, uint priceMbind, uint priceG)
		{
			PriceM = priceM;
			PriceMbind = priceMbind;
			PriceG = priceG;
		}

		public GoodsPrice(uint priceM, uint priceMbind, uint priceG, bool isRebate)
			: this(priceM, priceMbind, priceG)
		{
			IsRebate = isRebate;
		}

		public static GoodsPrice operator +(GoodsPrice a, GoodsPrice b)
		{
			return new GoodsPrice(a.PriceM + b.PriceM, a.PriceMbind + b.PriceMbind, a.PriceG + b.PriceG, a.IsRebate || b.IsRebate);
		}

		/// <summary>
		/// Writes the non-zero amounts into the label and shows the icon of each currency paid.
		/// </summary>
		public void ToText(UILabel label, UIFont font, UISprite iconM, UISprite iconMbind, UISprite iconG, float iconScale)
		{
			List<string> parts = new List<string>();
			if (PriceM > 0) parts.Add(PriceM.ToString());
			if (PriceMbind > 0) parts.Add(PriceMbind.ToString());
			if (PriceG > 0) parts.Add(PriceG.ToString());
			label.text = parts.Count > 0 ? string.Join(" ", parts.ToArray()) : "0";
			iconM.gameObject.SetActive(PriceM > 0);
			iconMbind.gameObject.SetActive(PriceMbind > 0);
			iconG.gameObject.SetActive(PriceG > 0);
		}
	}

	[SerializeField]
	CartControl m_CartControl;
	[SerializeField]
	UISprite goodsIcon;
	[SerializeField]
	UISprite tagIcon;
	[SerializeField]
	UILabel goodsName;
	[SerializeField]
	UICheckbox[] m_TierBoxes;
	[SerializeField]
	UILabel[] m_TierLabels;
	[SerializeField]
	UICheckbox m_ExperienceBox;
	[SerializeField]
	UILabel actualPrice;
	[SerializeField]
	UILabel rebate;

	/// <summary>
	/// SellIndex of a good taken with the trial card.
	/// </summary>
	public const byte ExperienceIndex = 100;

	MallGood m_mallGoods;
	List<byte> m_Tiers = new List<byte>();
	GoodsPrice actualGP = new GoodsPrice();
	GoodsPrice originGP = new GoodsPrice();
	byte m_nSellIndex = 0;

	public GoodsPrice OriginGoodsPrice
	{
		get { return originGP; }
	}

	public GoodsPrice ActualGoodsPrice
	{
		get { return actualGP; }
	}

	/// <summary>
	/// The price tier chosen, or ExperienceIndex for the trial card.
	/// </summary>
	public byte SellIndex
	{
		get { return m_nSellIndex; }
	}

	public uint GoodsId
	{
		get { return m_mallGoods != null ? m_mallGoods.m_nType : 0; }
	}

	public CItemInfo itemInfo
	{
		get { return m_mallGoods != null ? m_mallGoods.m_ItemInfo : null; }
	}

	public IEnumerator Init(MallGood mallGoods, bool hasExperienceCard)
	{
		m_mallGoods = mallGoods;
		goodsName.text = itemInfo.m_strName;
		MallUtil.SetTagIconForGoods(m_mallGoods, tagIcon, true);

		List<string> labels = MallUtil.GetNumsLabel(m_mallGoods);
		uint[] prices = new uint[] { m_mallGoods.m_nPrice, m_mallGoods.m_nPrice1, m_mallGoods.m_nPrice2, m_mallGoods.m_nPrice3 };
		m_Tiers.Clear();
		for (byte i = 0; i < prices.Length; i++)
		{
			if (prices[i] > 0)
			{
				m_Tiers.Add(i);
			}
		}
		for (int i = 0; i < m_TierBoxes.Length; i++)
		{
			bool used = i < m_Tiers.Count;
			m_TierBoxes[i].gameObject.SetActive(used);
			if (used)
			{
				m_TierLabels[i].text = labels[m_Tiers[i]];
				m_TierBoxes[i].isChecked = m_Tiers[i] == m_mallGoods.m_nIndexInMap;
			}
		}
		m_ExperienceBox.gameObject.SetActive(hasExperienceCard && itemInfo.IsCloth());
		m_ExperienceBox.isChecked = false;
		if (!m_Tiers.Contains(m_mallGoods.m_nIndexInMap) && m_Tiers.Count > 0)
		{
			m_mallGoods.m_nIndexInMap = m_Tiers[m_Tiers.Count - 1];
		}
		m_nSellIndex = m_mallGoods.m_nIndexInMap;
		CalculatePrice();

		IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(itemInfo.m_strAtlas);
		while (itor.MoveNext())
		{
			yield return null;
		}
		UIAtlas atlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
		if (atlas != null)
		{
			goodsIcon.atlas = atlas;
		}
		goodsIcon.spriteName = itemInfo.m_strIcon;
	}

	/// <summary>
	/// The price of the tier chosen, discounted, in the good's currency; the trial card costs
	/// nothing.
	/// </summary>
	void CalculatePrice()
	{
		if (m_nSellIndex == ExperienceIndex)
		{
			actualGP = new GoodsPrice();
			originGP = new GoodsPrice();
			actualPrice.text = "0";
			rebate.text = string.Empty;
			return;
		}
		uint cost = MallUtil.GetCost(m_mallGoods);
		MallGood full = m_mallGoods.Clone();
		full.m_nDiscount = 100;
		uint origin = MallUtil.GetCost(full);
		bool isRebate = MallUtil.IsRebate(m_mallGoods);
		actualGP = MakePrice(cost, isRebate);
		originGP = MakePrice(origin, isRebate);
		actualPrice.text = cost.ToString();
		rebate.text = isRebate ? SystemTips.GetTipsContent("Goods_Rebate", new string[] { string.Empty, m_mallGoods.m_nDiscount.ToString() }) : string.Empty;
	}

	GoodsPrice MakePrice(uint amount, bool isRebate)
	{
		switch ((Pay_Type)m_mallGoods.m_nPayType)
		{
			case Pay_Type.MBbind:
				return new GoodsPrice(0, amount, 0, isRebate);
			case Pay_Type.GlodCoin:
				return new GoodsPrice(0, 0, amount, isRebate);
			default:
				return new GoodsPrice(amount, 0, 0, isRebate);
		}
	}

	/// <summary>
	/// A tier box or the trial box changed: the price follows the box checked.
	/// </summary>
	void OnActivate(bool isChecked)
	{
		if (!isChecked || m_mallGoods == null)
		{
			return;
		}
		if (m_ExperienceBox.isChecked)
		{
			m_nSellIndex = ExperienceIndex;
		}
		else
		{
			for (int i = 0; i < m_Tiers.Count && i < m_TierBoxes.Length; i++)
			{
				if (m_TierBoxes[i].isChecked)
				{
					m_mallGoods.m_nIndexInMap = m_Tiers[i];
					m_nSellIndex = m_Tiers[i];
				}
			}
		}
		CalculatePrice();
		m_CartControl.Calculate();
	}

	void OnClickDelete()
	{
		if (m_mallGoods != null)
		{
			m_CartControl.DeleteCartGoods(GoodsId);
		}
	}

	void OnDestroy()
	{
		if (m_mallGoods != null && m_mallGoods.m_ItemInfo != null)
		{
			UIAtlasLoader.ReleaseUIAtlas(m_mallGoods.m_ItemInfo.m_strAtlas);
		}
	}
}
