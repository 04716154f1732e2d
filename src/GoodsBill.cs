using System.Collections.Generic;
using PrideLor.Client.Network.Mall;

/// <summary>
/// The goods of one purchase, each with the price tier chosen (m_nIndexInMap).
/// </summary>
public class GoodsBill
{
	private List<MallGood> m_Goods = new List<MallGood>();

	public List<MallGood> Goods
	{
		get { return m_Goods; }
	}

	public void Add(MallGood good)
	{
		if (good != null)
		{
			m_Goods.Add(good);
		}
	}
}
