/*
 * Shows one equipment entry on the info card. SetEquiptItemInfo looks the item up by ID, waits for
 * its atlas to load and sets the name and icon, falling back to a default sprite if the atlas is
 * missing. The atlas name stays in m_ItemInfo or m_LoadedItemName until OnDisable releases it and
 * clears both, so a re-enabled entry loads again. Clicks either send a buy request to m_EventReciv
 * or offer the package download for items whose resources are not downloaded.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.StaticData;

public class InfocardUI_EquiptItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_ItemName;
	[SerializeField]
	private UISprite m_ItemIcon;
	[SerializeField]
	private GameObject m_BuyBtn;
	
	[SerializeField]
	private UIAtlas m_DefaultAtlas;	
	[SerializeField]
	private GameObject m_NoneRes;
	
	public InfocardUI_Control m_EventReciv;
	
	private uint m_ItemID;
	private CItemInfo m_ItemInfo;
	private string m_LoadedItemName;

	#region PublicMethod	

	/// <summary>
	/// Coroutine: the caller must run it to the end, because the icon and m_ItemInfo are set only
	/// after the atlas load finishes. The buy button is shown again on every call.
	/// </summary>
	public IEnumerator SetEquiptItemInfo(uint itemID)
	{
		bool hasRes = true;
		m_BuyBtn.SetActive(true);

		// The lookup and load are skipped when this ID is already shown. An ID that ItemDataMgr
		// does not know leaves the previous name and icon in place.
		if (m_ItemInfo == null || m_ItemID == 0 || m_ItemID != itemID)
		{
			CItemInfo info = ItemDataMgr.GetByID(itemID);			
			if (info != null)
			{
				m_ItemID = itemID;
				m_ItemName.text = info.m_strName;
				
				IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(info.m_strAtlas);
				// This is recorded before the wait so that OnDisable can still release the atlas
				// if the entry is disabled during loading, before m_ItemInfo is set.
				m_LoadedItemName = info.m_strAtlas;
				while(itor.MoveNext()) yield return null;
				UIAtlas itemAtlas = UIAtlasLoader.GetUIAtlas(info.m_strAtlas);
				
				if(itemAtlas != null)
				{
					m_ItemIcon.atlas = itemAtlas;
					m_ItemIcon.spriteName = info.m_strIcon;
					Vector3 spriteScale = GlobalFunc.SpriteScale(m_ItemIcon.atlas, m_ItemIcon.spriteName);
					m_ItemIcon.gameObject.transform.localScale = spriteScale;
				}
				else
				{
					SetToDefaultEquipIcon();
					Debug.Log("Atlas: "+info.m_strAtlas+" not exist");
				}
				
				m_ItemInfo = info;
				
				// 未下载资源且当前为new版本
				if (GlobalValue.s_PackageType == Package_Type.New && !m_ItemInfo.m_bIsNew && m_ItemInfo.IsCloth())
				{
					hasRes = false;
				}
			}
		}

		if (m_NoneRes != null)
		{
			// 设置未下载图片状态
			m_NoneRes.SetActive(!hasRes);
		}
	}

	#endregion 
	
	/// <summary>
	/// The default icon is restored before the release so the sprite no longer refers to the
	/// released atlas.
	/// </summary>
	private void OnDisable()
	{
		if (m_ItemInfo != null)
		{
			SetToDefaultEquipIcon();
			UIAtlasLoader.ReleaseUIAtlas(m_ItemInfo.m_strAtlas);
			m_ItemInfo = null;
            m_LoadedItemName = null;
		}
        else if (m_LoadedItemName != null)
        {
            // a load error will cause atlas load but no item assign to most case
            UIAtlasLoader.ReleaseUIAtlas(m_LoadedItemName);
            m_LoadedItemName = null;
        }
	}

	private void OnClickBuyBtn()
	{
		if (m_EventReciv != null) m_EventReciv.RequestBuyItem(m_ItemID);
		
		// The buy button hides after the request is sent, so one click sends at most one request,
		// until the item is set again.
		m_BuyBtn.SetActive(false);
	}
	
	private void OnClick()
	{
		if (m_ItemInfo != null && !m_ItemInfo.m_bIsNew && GlobalValue.s_PackageType == Package_Type.New)
		{			
			// 底包未下载资源,弹出温馨提示框
			TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("UpdateResource_DownTips", 
			                                                           string.Empty, GlobalValue.PackageSize),
		                                    OnDownPackageCallBk, null);
		}
	}
	
	private void OnDownPackageCallBk()
	{
		GlobalFunc.ShowDownloadPackage();
	}
	
	/// <summary>
	/// Uses the "wenhao" sprite from m_DefaultAtlas, scaled to that sprite's own size.
	/// </summary>
	private void SetToDefaultEquipIcon()
	{
		m_ItemIcon.atlas = m_DefaultAtlas;
		m_ItemIcon.spriteName = "wenhao";
		m_ItemIcon.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_ItemIcon.spriteName);
	}
}
