using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Mall;
using UnityEngine;

/// <summary>
/// Giving the cart's goods to a friend, or asking a friend to buy them (m_bAskFor): the friend
/// chosen from the short friend list, a few words, and the total. Confirm sends it.
/// </summary>
public class GoodsPresent : MonoBehaviour
{
	[SerializeField]
	bool m_bAskFor = false;
	[SerializeField]
	FriendUI_SimpleCtrl m_FriendList;
	[SerializeField]
	UILabel m_FriendName;
	[SerializeField]
	UIInput m_Words;
	[SerializeField]
	UILabel m_TotalPrice;

	Dictionary<uint, MallGood> m_Goods = new Dictionary<uint, MallGood>();
	FriendInfo m_Friend = null;

	public void Activate()
	{
		gameObject.SetActive(true);
		m_Friend = null;
		m_FriendName.text = string.Empty;
		m_Words.text = string.Empty;
		m_FriendList.Show(gameObject);
	}

	public IEnumerator InitGoods(Dictionary<uint, MallGood> goods, CartUnit.GoodsPrice total)
	{
		m_Goods = goods;
		m_TotalPrice.text = (total.PriceM + total.PriceMbind + total.PriceG).ToString();
		yield break;
	}

	/// <summary>
	/// A friend of the short list was chosen (FriendUI_SimpleItem).
	/// </summary>
	void OnSelectFriend(FriendInfo friend)
	{
		m_Friend = friend;
		m_FriendName.text = FriendData.GetFriendDisplayName(friend);
	}

	void OnClickConfirmBtn()
	{
		if (m_Friend == null || m_Goods.Count == 0)
		{
			return;
		}
		if (m_bAskFor)
		{
			GameMsg_C2S_MallAskFor msg = new GameMsg_C2S_MallAskFor();
			msg.nDestRoleID = m_Friend.m_nRoleID;
			msg.lGoods = new List<MallGood>(m_Goods.Values);
			msg.strInfo = m_Words.text;
			MainLogic.SendMsg(msg);
		}
		else
		{
			GameMsg_C2S_MallSend msg = new GameMsg_C2S_MallSend();
			msg.nDestRoleID = m_Friend.m_nRoleID;
			msg.strInfo = m_Words.text;
			foreach (MallGood good in m_Goods.Values)
			{
				if (!msg.aGoodMap.ContainsKey(good.m_nType))
				{
					msg.aGoodMap.Add(good.m_nType, MallUtil.TransGoodToPeddle(good));
				}
			}
			MainLogic.SendMsg(msg);
		}
	}

	/// <summary>
	/// The server took the gift or the request: the dialog closes.
	/// </summary>
	public void SendResult()
	{
		m_Friend = null;
		gameObject.SetActive(false);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
