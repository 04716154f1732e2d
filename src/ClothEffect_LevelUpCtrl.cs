/*
 * Runs the cloth-effect level-up screen. The pick control reports a chosen bag item through
 * OnChooseItem. RefreshWnd then loads a part-player preview carrying the next-level effect, fills
 * the cost stuff list and icon, and shows the money cost. The level-up button sends the item's
 * column and slot to the server. A success message clears the choice and refreshes; a failure
 * message shows a tip built from the error code. Panels slide in a chain of iTween moves whose
 * completion callbacks are named by string and read m_IsShowPreview to choose the next step.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.Tips;

public class ClothEffect_LevelUpCtrl : NetMonoBehaviour,IClothEffectPickItemListener
{
	[SerializeField]
	private UIClothEffect_Ctrl m_ClothEffectCtrl;

	[SerializeField]
	private ClotEffectLevelUp_StuffList m_StuffList;

	[SerializeField]
	private ClothEffect_PickCtrl m_PickCtrl;

	[SerializeField]
	private ClothEffect_PreviewCtrl m_PreviewCtrl;

	[SerializeField]
	private UIiTweenParm m_MainUITween;

	[SerializeField]
	private UIiTweenParm m_PreviewTween;

	[SerializeField]
	private GameObject m_GoMoney;

	[SerializeField]
	private GameObject m_GoNoMoney;

	[SerializeField]
	private UISprite m_SpriteMoneyType;

	[SerializeField]
	private UILabel m_LabelMoney;

	/// <summary>
	/// Cloth slot the preview control shows. Set whenever a preview finishes loading.
	/// </summary>
	private ItemCloth_Type m_ShowClothType = ItemCloth_Type.ItemCloth_Type_Begin;

	/// <summary>
	/// Item type of the chosen bag item. Reset to 0 when the screen opens and after a successful
	/// level-up.
	/// </summary>
	private uint m_CurSelectItemType;

	/// <summary>
	/// Effect on the chosen cloth, set by RefreshWnd. OnClickLevelUp does nothing while it is null.
	/// </summary>
	private ClothEffectInfo m_CurEffectInfo;

	private PartPlayer m_PartPlayer;

	/// <summary>
	/// True while the preview panel is slid in. It decides which tween step runs next.
	/// </summary>
	private bool m_IsShowPreview;

	/// <summary>
	/// Written only inside GetMoneySpriteName, which runs only for a cost above 0. The failure tip
	/// reads it to name the currency.
	/// </summary>
	private Money_Type m_MoneyType;

	/// <summary>
	/// Filter handed to the pick control. It keeps its last value when the chosen item is not a
	/// cloth.
	/// </summary>
	private ClothEffectFilter m_CurFilter;

	public void Show()
	{
		gameObject.SetActive(true);
		StartCoroutine("PrepareUI");
	}

	public void Hide()
	{
		// RefreshWnd can also run on its own through RefreshStuff, so both coroutine names are
		// stopped before the part player is destroyed.
		StopCoroutine("PrepareUI");
		StopCoroutine("RefreshWnd");
		gameObject.SetActive(false);
		if (m_PartPlayer != null)
		{
			m_PartPlayer.DestroyPlayer();
			m_PartPlayer = null;
		}
	}

	public void OnChooseItem(uint itemType)
	{
		// Choosing the same item again skips the reload.
		if (m_CurSelectItemType != itemType)
		{
			m_CurSelectItemType = itemType;
			RefreshStuff();
		}
	}

	private void Start()
	{
		// The second handler processes the level-up failure message.
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_CLOTH_EFFECT_LEVEL_UP_RESULT, OnLevelUpResult);
		NetObserver.AddNetMsgProcessor(1436, OnLevelupEffectFail);
	}

	private void OnLevelUpResult(GameMsgBase msg)
	{
		GameMsg_S2C_LevelUpEffectResult gameMsg_S2C_LevelUpEffectResult = msg as GameMsg_S2C_LevelUpEffectResult;
		if (gameMsg_S2C_LevelUpEffectResult != null)
		{
			// Clearing the choice makes RefreshWnd find no item. The cost drops to none and the
			// preview slides out.
			m_CurSelectItemType = 0u;
			RefreshStuff();
		}
	}

	private void OnLevelupEffectFail(GameMsgBase msg)
	{
		GameMsg_S2C_LevelUpEffectFail gameMsg_S2C_LevelUpEffectFail = msg as GameMsg_S2C_LevelUpEffectFail;
		if (gameMsg_S2C_LevelUpEffectFail != null)
		{
			string text = SystemTips.GetTipsContent("ClothEffect_LevelUpFail");
			// For this error code, the currency name is passed as an extra argument to the error
			// tip. Tip keys are "ItemError_" plus the code, so code 12 gives "ItemError_12".
			if (gameMsg_S2C_LevelUpEffectFail.m_nError == 55)
			{
				string text2 = string.Empty;
				if (m_MoneyType == Money_Type.GoldCoin)
				{
					text2 = SystemTips.GetTipsContent("Goods_Gold");
				}
				else if (m_MoneyType == Money_Type.MB)
				{
					text2 = SystemTips.GetTipsContent("Goods_Mcoin");
				}
				else if (m_MoneyType == Money_Type.MBbind)
				{
					text2 = SystemTips.GetTipsContent("Goods_MbindCoin");
				}
				text = text + SystemTips.GetTipsContent(string.Format("{0}{1}", "ItemError_", gameMsg_S2C_LevelUpEffectFail.m_nError), string.Empty, text2);
			}
			else
			{
				text += SystemTips.GetTipsContent(string.Format("{0}{1}", "ItemError_", gameMsg_S2C_LevelUpEffectFail.m_nError));
			}
			TipsBoxControl.ShowOKTipsBox(text, null);
		}
	}

	private void RefreshStuff()
	{
		StartCoroutine("RefreshWnd");
	}

	private IEnumerator PrepareUI()
	{
		m_PartPlayer = PartPlayer.CreatePartPlayer();
		m_CurSelectItemType = 0u;
		// Both panels snap to their from positions, so the tween chain starts from a known place.
		m_MainUITween.transform.localPosition = m_MainUITween.from;
		m_PreviewTween.transform.localPosition = m_PreviewTween.from;
		m_IsShowPreview = false;
		if (m_PickCtrl != null)
		{
			m_PickCtrl.Hide();
		}
		if (m_StuffList != null)
		{
			m_StuffList.Hide();
		}
		// RefreshWnd runs inline here, so stopping PrepareUI also stops this refresh.
		IEnumerator itor = RefreshWnd();
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	private IEnumerator RefreshWnd()
	{
		IEnumerator itor = null;
		uint curEffectId = 0u;
		uint nextLevelEffectId = 0u;
		bool showPreview = false;
		bool showPlayer = false;
		Money_Type moneyType = Money_Type.None;
		uint moneyNum = 0u;
		// Expandable items supply only a next effect id and get no preview. Cloth items also
		// supply their current effect, its next level from the level-up data, and the pick filter
		// for their slot.
		if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleItem != null)
		{
			CItemBase item = NewPlayer.MainPlayer.RoleItem.GetItemByType(m_CurSelectItemType);
			if (item != null)
			{
				if (item.IsExpandable())
				{
					nextLevelEffectId = item.ItemInfo.m_nClothEffect;
				}
				else if (item.IsCloth())
				{
					CEquipItem equipItem = item as CEquipItem;
					if (equipItem != null)
					{
						showPreview = true;
						curEffectId = equipItem.m_EffectId;
						ClothEffectLevelUpInfo levelUpInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetLevelUpInfo(equipItem.m_EffectId);
						if (levelUpInfo != null)
						{
							nextLevelEffectId = levelUpInfo.m_NextLevelEffectId;
						}
						m_CurFilter = GetChooseFilter((ItemCloth_Type)equipItem.GetClothPos());
					}
				}
			}
			if (showPreview)
			{
				if (item.ItemInfo != null)
				{
					string partRes = item.ItemInfo.m_strIcon + ".clh";
					// The preview is loaded with nextLevelEffectId, not with the current effect.
					itor = m_PartPlayer.Load(item.ItemInfo.m_ClothColor, partRes, (ItemCloth_Type)item.ItemInfo.GetClothPos(), nextLevelEffectId, NewPlayer.MainPlayer.RoleAttr.IsBoy);
					while (itor.MoveNext())
					{
						yield return null;
					}
					showPlayer = true;
					m_ShowClothType = (ItemCloth_Type)item.ItemInfo.GetClothPos();
				}
			}
			else
			{
				// With no preview, any part loaded earlier is released.
				m_PartPlayer.Release();
			}
			// curEffectId stays 0 for items that are not cloth, so the lookup here is made with 0.
			m_CurEffectInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(curEffectId);
			ClothEffectLevelUpCostInfo levelUpConst = GetLevelCostItem(m_CurEffectInfo);
			if (m_StuffList != null && levelUpConst != null)
			{
				itor = m_StuffList.InitItemList(levelUpConst.m_ListLevelCostItem);
				while (itor.MoveNext())
				{
					yield return null;
				}
				moneyType = (Money_Type)levelUpConst.m_LevelCostMoneyType;
				moneyNum = levelUpConst.m_LevelCostMoneyNum;
			}
			CItemBase itemBase = NewPlayer.MainPlayer.RoleItem.GetItemByType(m_CurSelectItemType);
			itor = m_StuffList.InitIcon(itemBase);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		// With no cost info, money stays None and 0, which shows the no-money object.
		SetMoneyCost(moneyType, moneyNum);
		// On the first show, the preview slides to its to position, PreviewTweenEnd then slides
		// the main panel, and TweenEnd shows the preview control. On hide, the main panel returns
		// to from, TweenEnd slides the preview back, and PreviewTweenEnd does nothing because the
		// flag is already false.
		if (showPlayer)
		{
			if (!m_IsShowPreview)
			{
				OnTween("PreviewTweenEnd", m_PreviewTween.gameObject, m_PreviewTween.to);
				m_IsShowPreview = true;
			}
			else
			{
				m_PreviewCtrl.Show(m_ShowClothType, m_PartPlayer);
			}
		}
		else if (m_IsShowPreview)
		{
			OnTween("TweenEnd", m_MainUITween.gameObject, m_MainUITween.from);
			m_IsShowPreview = false;
		}
	}

	private ClothEffectLevelUpCostInfo GetLevelCostItem(ClothEffectInfo effectInfo)
	{
		if (effectInfo != null)
		{
			ClothEffectLevelUpInfo levelUpInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetLevelUpInfo(effectInfo.m_EffectID);
			if (levelUpInfo != null)
			{
				ClothEffectHandbookProgress clothEffectHandbookcProgress = NewPlayer.MainPlayer.RoleItem.GetClothEffectHandbookcProgress(effectInfo.m_SuitID);
				uint suitProgress = ClothEffectData.GetSuitProgress(effectInfo.m_SuitID, clothEffectHandbookcProgress);
				// Example: a suit progress of 60 uses the normal cost, while 100 or more uses the
				// discounted cost.
				if (suitProgress < 100)
				{
					return levelUpInfo.m_LevelUpCostInfo;
				}
				return levelUpInfo.m_DiscountsLevelUpCostInfo;
			}
		}
		// An empty cost info rather than null, so RefreshWnd still builds the stuff list when
		// there is no effect or no level-up data.
		return new ClothEffectLevelUpCostInfo();
	}

	private void OnClickClose()
	{
		Hide();
		if (m_ClothEffectCtrl != null)
		{
			m_ClothEffectCtrl.BackToMainUI();
		}
	}

	private void OnClickLevelUp()
	{
		if (m_CurEffectInfo == null)
		{
			return;
		}
		SureLevelUp();
	}

	private void OnClickPickItem()
	{
		if (m_PickCtrl != null)
		{
			// This object is passed as the pick control's listener, so the choice comes back
			// through OnChooseItem.
			m_PickCtrl.Show(true, m_CurSelectItemType, m_CurFilter, new ClothEffectLevelUpSeed(NewPlayer.MainPlayer.RoleItem), this);
		}
	}

	private void SureLevelUp()
	{
		// Nothing is sent if the chosen item is no longer found in the bag.
		CItemBase itemByType = NewPlayer.MainPlayer.RoleItem.GetItemByType(m_CurSelectItemType);
		if (itemByType != null)
		{
			MainLogic.SendMsg(new GameMsg_C2S_LevelUpEffect
			{
				m_nColumn = itemByType.m_nColumn,
				m_nSlot = itemByType.m_nIndex
			});
		}
	}

	private void ShowLevelUpTips()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent(string.Empty), RequestLevelUpEffect, null);
	}

	private void RequestLevelUpEffect()
	{
		// Same request as SureLevelUp, but the column and slot are looked up by item type.
		MainLogic.SendMsg(new GameMsg_C2S_LevelUpEffect
		{
			m_nColumn = NewPlayer.MainPlayer.RoleItem.GetItemColumn(m_CurSelectItemType),
			m_nSlot = NewPlayer.MainPlayer.RoleItem.GetItemSlot(m_CurSelectItemType)
		});
	}

	/// <summary>
	/// First completion callback named in OnTween. It acts only while the panels are sliding in.
	/// </summary>
	private void PreviewTweenEnd()
	{
		if (m_IsShowPreview)
		{
			OnTween("TweenEnd", m_MainUITween.gameObject, m_MainUITween.to);
		}
	}

	/// <summary>
	/// Second callback. When sliding in, it shows the preview. When sliding out, it moves the
	/// preview panel back, and that move's callback then does nothing.
	/// </summary>
	private void TweenEnd()
	{
		if (m_IsShowPreview)
		{
			m_PreviewCtrl.Show(m_ShowClothType, m_PartPlayer);
		}
		else
		{
			OnTween("PreviewTweenEnd", m_PreviewTween.gameObject, m_PreviewTween.from);
		}
	}

	private void OnTween(string finishMethod, GameObject tweenGo, Vector3 pos)
	{
		// Moves the local position to pos linearly over 0.2 seconds. iTween then calls
		// finishMethod by name on this object, so renaming a callback breaks the chain.
		Hashtable hashtable = new Hashtable();
		hashtable.Add("position", pos);
		hashtable.Add("time", 0.2f);
		hashtable.Add("oncompletetarget", base.gameObject);
		hashtable.Add("oncomplete", finishMethod);
		hashtable.Add("islocal", true);
		hashtable.Add("easetype", iTween.EaseType.linear);
		iTween.MoveTo(tweenGo, hashtable);
	}

	private void SetMoneyCost(Money_Type moneyType, uint moneyNumber)
	{
		// A cost of 0 hides the money display and leaves m_MoneyType unchanged.
		if (moneyNumber > 0)
		{
			m_GoMoney.SetActive(true);
			m_GoNoMoney.SetActive(false);
			m_LabelMoney.text = moneyNumber.ToString();
			string moneySpriteName = GetMoneySpriteName(moneyType);
			m_SpriteMoneyType.spriteName = moneySpriteName;
		}
		else
		{
			m_GoNoMoney.SetActive(true);
			m_GoMoney.SetActive(false);
		}
	}

	private string GetMoneySpriteName(Money_Type moneyType)
	{
		m_MoneyType = moneyType;
		if (moneyType == Money_Type.GoldCoin)
		{
			return "shangcheng_quan";
		}
		if (moneyType == Money_Type.MB)
		{
			return "shangcheng_M";
		}
		// Any other money type, None included, gets this third sprite.
		return "shangcheng_M_bd";
	}

	private ClothEffectFilter GetChooseFilter(ItemCloth_Type clothType)
	{
		if (clothType == ItemCloth_Type.ItemCloth_Type_Body)
		{
			return ClothEffectFilter.Coat;
		}
		if (clothType == ItemCloth_Type.ItemCloth_Type_Leg)
		{
			return ClothEffectFilter.Pant;
		}
		if (clothType == ItemCloth_Type.ItemCloth_Type_Suit)
		{
			return ClothEffectFilter.Suit;
		}
		if (clothType == ItemCloth_Type.ItemCloth_Type_Feet)
		{
			return ClothEffectFilter.Shoes;
		}
		// Any other cloth slot falls back to Hair.
		return ClothEffectFilter.Hair;
	}
}
