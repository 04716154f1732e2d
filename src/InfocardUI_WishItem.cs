/*
 * Shows one wished item on the info card. SetWishItemInfo looks the item up by ID, waits for its
 * atlas to load and sets the name and icon, falling back to a default sprite. OnDisable releases
 * the atlas recorded in m_ItemInfo or m_LoadedItemName and clears both, which forces a reload next
 * time. The send and wish buttons forward the ID to m_EventReciv and hide the button group.
 * Clicking an item without downloaded resources offers the package download.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;

public class InfocardUI_WishItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_ItemName;
	[SerializeField]
	private UISprite m_ItemIcon;
	[SerializeField]
	private GameObject m_BtnGroup;
	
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
	/// Coroutine: the icon and m_ItemInfo are set only after the atlas load completes, so the
	/// caller must run it to the end. Unlike the equipment entry, it does not show the button group
	/// again.
	/// </summary>
	public IEnumerator SetWishItemInfo(uint itemID)
	{
		bool hasRes = true;

		// The same ID already shown skips the reload. An unknown ID leaves the previous contents
		// in place.
		if (m_ItemInfo == null || m_ItemID == 0 || m_ItemID != itemID)
		{	
			CItemInfo info = ItemDataMgr.GetByID(itemID);			
			if (info != null)
			{
				m_ItemID = itemID;
				m_ItemName.text = info.m_strName;
				
				IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(info.m_strAtlas);
				// This is recorded before the wait so that a disable during loading can still
				// release the atlas.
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
					SetToDefaultWishIcon();
					Debug.Log("Atlas: " + info.m_strAtlas + " not exist");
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
	
	private void OnDisable()
	{
		if (m_ItemInfo != null)
		{
			SetToDefaultWishIcon();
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
	
	/// <summary>
	/// Hiding the group after a send or wish request means one click sends one request, until
	/// something shows the group again.
	/// </summary>
	private void OnClickSendBtn()
	{
		if (m_EventReciv != null) m_EventReciv.RequestSendItem(m_ItemID);
		
		m_BtnGroup.SetActive(false);
	}
	
	private void OnClickWishBtn()
	{
		if (m_EventReciv != null) m_EventReciv.RequestWishItem(m_ItemID);
		
		m_BtnGroup.SetActive(false);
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
	
	private void SetToDefaultWishIcon()
	{
		m_ItemIcon.atlas = m_DefaultAtlas;
		m_ItemIcon.spriteName = "wenhao";
		m_ItemIcon.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_ItemIcon.spriteName);
	}
}
