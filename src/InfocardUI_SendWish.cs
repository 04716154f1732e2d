/*
 * Builds the panel for sending a wished item to another player. InitInfo shows the first good in
 * the map with its icon, name and discounted price, and turns on up to three type toggles, one for
 * each price tier that is not zero. Choosing a toggle replaces m_SendItem with the map entry
 * stored under that type. The send button puts m_SendItem, the typed words and the friend ID into
 * a desire message and then closes the panel.
 */
using UnityEngine;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Loader;
using System.Collections.Generic;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Common;

public class InfocardUI_SendWish : MonoBehaviour {
	
	[SerializeField]
	private UILabel m_PlayerName;
	[SerializeField]
	private UISprite m_ItemIcon;
	[SerializeField]
	private UILabel m_ItemName;
	[SerializeField]
	private UILabel m_ItemPrice;
	[SerializeField]
	private UIInput m_SendWords;
	[SerializeField]
	private List<InfocardUI_SendWishExpType> m_ExpTypes;
	
	private uint m_PlayerId;
	private MallGood m_SendItem;
	private XQHashtable m_SendItemMap;

	#region PublicMethod
	
	/// <summary>
	/// The atlas is only looked up here, and no load is started. If it is not already loaded, an
	/// error is logged and the icon keeps its previous sprite.
	/// </summary>
	public void InitInfo(PlayerCardInfo playerInfo, MallGood good, XQHashtable goodMap)
	{
		m_PlayerId = playerInfo.m_nRoleID;
		m_PlayerName.text = playerInfo.m_strName;

		m_SendItemMap = goodMap;
		m_SendItem = MallBase.GetFirstGood(m_SendItemMap);
		
		if (m_SendItem != null && m_SendItem.IsValid() && m_SendItemMap != null && m_SendItemMap.Count > 0)
		{		
			UIAtlas itemAtlas = UIAtlasLoader.GetUIAtlas(m_SendItem.m_ItemInfo.m_strAtlas);
			if(itemAtlas != null)
			{
				m_ItemIcon.atlas = itemAtlas;
				m_ItemIcon.spriteName = m_SendItem.m_ItemInfo.m_strIcon;
				Vector3 spriteScale = GlobalFunc.SpriteScale(m_ItemIcon.atlas, m_ItemIcon.spriteName);
				m_ItemIcon.gameObject.transform.localScale = spriteScale;
			}
			else
			{
				Debug.LogError("Atlas: " + m_SendItem.m_ItemInfo.m_strAtlas + " not exist");
			}
			
			m_ItemName.text = m_SendItem.m_ItemInfo.m_strName;
			// The price shown is the price times the discount over 100, so 200 at discount 80
			// shows 160.
			m_ItemPrice.text = (m_SendItem.m_nPrice * m_SendItem.m_nDiscount / 100).ToString();
			
			int expCount = m_ExpTypes.Count;
			for (int i = 0; i < expCount; ++i)
			{
				m_ExpTypes[i].gameObject.SetActive(false);
			}
			
			List<string> numLabels = MallUtil.GetNumsLabel(good);
			
			// Tiers 0 to 3 are checked in order. Each tier that is not zero takes the next free
			// toggle, with Type set to the tier, up to three toggles. For example, tiers 0, 2 and
			// 3 fill toggles 0, 1 and 2 with types 0, 2 and 3.
			int useCount = 0;
			if (good.m_nPrice > 0 && useCount < 3)
			{
				m_ExpTypes[useCount].gameObject.SetActive(true);
				m_ExpTypes[useCount].Type = 0;
				m_ExpTypes[useCount].SetLabel(numLabels[0]);
				++useCount;
			}
			
			if (good.m_nPrice1 > 0 && useCount < 3)
			{
				m_ExpTypes[useCount].gameObject.SetActive(true);
				m_ExpTypes[useCount].Type = 1;
				m_ExpTypes[useCount].SetLabel(numLabels[1]);
				++useCount;
			}
			
			if (good.m_nPrice2 > 0 && useCount < 3)
			{
				m_ExpTypes[useCount].gameObject.SetActive(true);
				m_ExpTypes[useCount].Type = 2;
				m_ExpTypes[useCount].SetLabel(numLabels[2]);
				++useCount;
			}
			
			if (good.m_nPrice3 > 0 && useCount < 3)
			{
				m_ExpTypes[useCount].gameObject.SetActive(true);
				m_ExpTypes[useCount].Type = 3;
				m_ExpTypes[useCount].SetLabel(numLabels[3]);
				++useCount;
			}

			// The first toggle is checked at once so that one choice starts selected.
			UICheckboxExtern check = m_ExpTypes[0].GetComponent<UICheckboxExtern>();
			check.CheckedInstantly = true;
		}
	}
	
	#endregion
	
	private void OnExpTypeChoose(GameObject go)
	{
		if (go != null && m_SendItemMap != null)
		{
			InfocardUI_SendWishExpType expType = go.GetComponent<InfocardUI_SendWishExpType>();			
			if (expType != null)
	     	{
				byte type = expType.Type;
				// The map is keyed by the toggle's Type byte. m_SendItem is replaced whenever the
				// key exists, but the price changes only if the good is valid and its index
				// matches that key.
				if (m_SendItemMap.Contains(type))
				{
					MallGood good = (MallGood)m_SendItemMap[type];
					m_SendItem = good;
					
					if (m_SendItem != null && m_SendItem.IsValid() && m_SendItem.m_nIndexInMap == type)
					{	
						m_ItemPrice.text = (m_SendItem.m_nPrice * m_SendItem.m_nDiscount / 100).ToString();
					}
				}
			}
		}
	}
	
	private void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
	
	private void OnClickSendBtn()
	{
		// Without a good or a player ID, nothing is sent and the panel stays open.
		if (m_SendItem != null && m_PlayerId > 0)
		{
			GameMsg_C2S_SendFriendDesire sendDesireMsg = new GameMsg_C2S_SendFriendDesire();
			sendDesireMsg.m_nFriendRoleID = m_PlayerId;
			sendDesireMsg.AddGood(MallUtil.TransGoodToPeddle(m_SendItem));
			sendDesireMsg.m_strInfo = m_SendWords.text;
			MainLogic.SendMsg(sendDesireMsg);
			
			gameObject.SetActive(false);
		}
	}
}
