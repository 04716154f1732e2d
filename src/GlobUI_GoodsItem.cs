/*
 * One slot in a goods or reward list: an icon, a name label and a second label showing a count or
 * a remaining time. Numeric kinds such as money or experience use an atlas the caller passes in.
 * Real items and named atlases are loaded as coroutines through UIAtlasLoader. Every Init variant,
 * and OnDisable, first releases the atlas held from the previous fill, so each slot holds at most
 * one loaded atlas. Each fill ends by refreshing the cloth-effect badge, which is driven by the
 * item's effect level.
 */
using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Data.ClothEffect;

public class GlobUI_GoodsItem : MonoBehaviour 
{
	[SerializeField] private UILabel m_NameLabel;
	
	[SerializeField] private UILabel m_OtherLabel;
	
	[SerializeField] private UISprite m_IconSprite;

	[SerializeField] private UIDragPanelContents m_PanelContent;

	[SerializeField] private UIAtlas m_DefaultAtlas;
	
	[SerializeField] private UIImageButton m_Button;

	[SerializeField] private GameObject m_NoneRes;

	[SerializeField] private UISprite m_VipIconSprite;
	
	[SerializeField] private GameObject m_EffectGo;
	
	[SerializeField] private UISprite m_SpriteEffectType;
	
	[SerializeField] private UISprite m_SpriteEffectLevel;

	private UIAtlas m_CurAtlas;

	/// <summary>
	/// Also marks which atlas FreeResourcesByItem must release; it is cleared once that release is
	/// done.
	/// </summary>
	private CItemInfo m_CurItemInfo;

	/// <summary>
	/// Set only by the name-based Init. FreeResourcesByName releases it when it is non-empty.
	/// </summary>
	private string m_strCurAtlasName = string.Empty;
	
	private bool m_IsVipReward = false;

	public UIAtlas CurAtlas
	{
		get{ return this.m_CurAtlas;}
	}
	
	public CItemInfo CurItemInfo
	{
		get{ return this.m_CurItemInfo;}
	}

	public bool IsVipReward
	{
		get { return m_IsVipReward; }
		set 
		{ 
			m_IsVipReward = value;
			if (null != m_VipIconSprite)
			{
				m_VipIconSprite.gameObject.SetActive(m_IsVipReward);
			}
		}
	}
	
	void Awake()
	{
		if (null != m_VipIconSprite)
		{
			m_VipIconSprite.gameObject.SetActive(false);
		}
	}
	
	void Start()
	{
		if (null != m_NameLabel)
		{
			m_NameLabel.font = GlobalValue.s_UIFont;
		}
		if (null != m_OtherLabel)
		{
			m_OtherLabel.font = GlobalValue.s_UIFont;
		}
	}
	
	/// <summary>
	/// Returns the height of the button's BoxCollider. It returns 0 when the button has no
	/// collider.
	/// </summary>
	public float GetHeight()
	{
		BoxCollider boxCol = m_Button.GetComponent<BoxCollider>();
		if (null != boxCol)
		{
			return boxCol.size.y;
		}
		return 0;
	}

	public void SetNameShadowStyle(Color shadowColor, UILabel.Effect effStyle)
	{
		if (null == m_NameLabel)
			return;
		m_NameLabel.effectColor = shadowColor;
		m_NameLabel.effectStyle = effStyle;
	}
	
	public void SetNameTextColor(Color txtColor)
	{
		if (null == m_NameLabel)
			return;
		m_NameLabel.color = txtColor;
	}
	
	public void SetState(bool hasScale, bool isBtnEnable)
	{
		UIButtonScale btnScale = gameObject.GetComponent<UIButtonScale>();
		if (null != btnScale)
		{
			btnScale.enabled = hasScale;
		}
		if (null != m_Button)
		{
			m_Button.isEnabled = isBtnEnable;
		}
	}
	
	public void ResetState()
	{
		SetState(true, true);
	}
	
	public void InitExp(int nExp)
	{
		InitGlobItem(ItemNumerical_Type.EXP, nExp, CommonUI.AtlasCommonUIPic);
	}

	public void InitMcoin(int mcoin)
	{
		InitGlobItem(ItemNumerical_Type.MCoin, mcoin, CommonUI.AtlasTexture3);
	}
	
	public void InitMbindcoin(int mbCoin)
	{
		InitGlobItem(ItemNumerical_Type.MBCoin, mbCoin, CommonUI.AtlasTexture3);
	}
	
	public void InitMoney(int money)
	{
		InitMoney(money, true);
	}
	
	public void InitMoney(int money, bool isShowName)
	{
		InitGlobItem(ItemNumerical_Type.Money, money, m_DefaultAtlas, isShowName);
	}

    public void InitMysterious()
    {
        SetName(SystemTips.GetTipsContent("Festival_Mysterious"));
        SetOther(string.Empty);
        if (null != m_Button)
        {
            m_Button.isEnabled = false;
        }
        if (null != m_NoneRes)
        {
            m_NoneRes.SetActive(false);
        }
    }

	/// <summary>
	/// Drives the three-argument overload by hand, one frame per inner step, with count 0 and
	/// validTime -1. It then blanks the second label that the inner call filled.
	/// </summary>
	public IEnumerator InitGlobItem(uint itemId)
	{
		IEnumerator itor = InitGlobItem(itemId, 0, -1);
		while (itor.MoveNext())
		{
			yield return null;
		}
		SetOther(string.Empty);
	}
	
	/// <summary>
	/// A null atlas falls back to the default atlas and its placeholder sprite, so the icon is
	/// never left pointing at a missing atlas.
	/// </summary>
	private void SetAtlas(UIAtlas uiAtlas, string strIcon)
	{
		if (null != uiAtlas)
		{
			SetIcon(uiAtlas, strIcon);
		}
		else
		{
			SetIcon(m_DefaultAtlas, "wenhao");
		}
	}

	public void InitGlobItem(ItemNumerical_Type numType, int nValue, UIAtlas atlas)
	{
		InitGlobItem(numType, nValue, atlas, true);
	}
	
	/// <summary>
	/// No atlas is loaded here; the caller's atlas is used as is. The button is disabled, so these
	/// entries do not react to clicks.
	/// </summary>
	public void InitGlobItem(ItemNumerical_Type numType, int nValue, UIAtlas atlas, bool isShowName)
	{
		FreeResourcesAll();
		CItemInfo itemInfo = ItemDataMgr.GetByNumType(numType);
		if (null != itemInfo)
		{
			m_CurItemInfo = itemInfo;
			m_CurAtlas = atlas;
			SetAtlas(m_CurAtlas, itemInfo.m_strIcon);
			if (isShowName)
			{
				SetName(SystemTips.GetTipsContent(itemInfo.m_strName));
			}
			// The count is shown only when positive: 500 gives "x500", while 0 or a negative value
			// leaves the label empty.
			if (nValue > 0)
			{
				SetOther("x"+nValue);
			}
			else
			{
				SetOther(string.Empty);
			}
		}
		else
		{
			Debug.LogError("CItemInfo can not be null. Num Type : " + numType);
		}
		if (null != m_Button)
		{
			m_Button.isEnabled = false;
		}
		if (null != m_NoneRes)
		{
			m_NoneRes.SetActive(false);
		}
		RefreshClothEffect(0);
	}

	public IEnumerator InitGlobItem(uint itemId, ushort itemCount)
	{
		return InitGlobItem(itemId, itemCount, -1);
	}

	/// <summary>
	/// The returned enumerator must be driven, for example by StartCoroutine, for the icon to
	/// appear.
	/// </summary>
	public IEnumerator InitGlobItem(uint itemId, ushort itemCount, int validTime)
	{
		FreeResourcesAll();
		bool hasRes = true;
		CItemInfo itemInfo = ItemDataMgr.GetByID(itemId);
		if (null != itemInfo)
		{
			IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(itemInfo.m_strAtlas);
			// m_CurItemInfo is set before waiting on the load, so a disable or a new Init during
			// the load still releases this atlas.
			m_CurItemInfo = itemInfo;
			while (itor.MoveNext())
			{
				yield return null;
			}
			m_CurAtlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
			SetAtlas(m_CurAtlas, itemInfo.m_strIcon);
			SetName(itemInfo.m_strName);
			if (itemInfo.IsExpandable())
			{
				SetOther(itemCount.ToString() + SystemTips.GetTipsContent("ItemBag_Unit"));
			}
			else
			{
				string validTimeStr = GetTimeStr(validTime, itemInfo);
				SetOther(validTimeStr);
			}
			// In the New package type, a cloth item not flagged as new turns on the m_NoneRes
			// marker.
			if (Package_Type.New == GlobalValue.s_PackageType && false == itemInfo.m_bIsNew && true == itemInfo.IsCloth())
			{
				hasRes = false;
			}
		}
		else
		{
			Debug.LogError("CItemInfo can not be null. ItemId : " + itemId);
		}
		if (null != m_Button)
		{
			m_Button.isEnabled = true;
		}
		if (null != m_NoneRes)
		{
			m_NoneRes.SetActive(!hasRes);
		}
		RefreshClothEffect(itemId);
	}

	/// <summary>
	/// Converts seconds into localized day, hour and minute text. With one or more days, only days
	/// and hours show: 90061 gives 1 day 1 hour. Otherwise hours and minutes show: 5400 gives 1
	/// hour 30 minutes.
	/// </summary>
	private string GetTimeStr(int validTime, CItemInfo itemInfo)
	{
		string timeStr = string.Empty;
		if (validTime >= 0)
		{
			// Zero means "use the item's own m_nMatune value". A result under 60 seconds produces
			// an empty string.
			if (0 == validTime)
			{
				validTime = itemInfo.m_nMatune;
			}

			int day = validTime / 86400;
			int hour = validTime % 86400 / 3600;
			int minute = (validTime % 3600) / 60;
			if (day > 0)
			{
				timeStr = timeStr + day + SystemTips.GetTipsContent("ItemBag_Day");
				if (hour > 0)
				{
					timeStr = timeStr + hour + SystemTips.GetTipsContent("ItemBag_Hour");
				}
			}
			else
			{
				if (hour > 0)
				{
					timeStr = timeStr + hour + SystemTips.GetTipsContent("ItemBag_Hour");
				}
				if (minute > 0)
				{
					timeStr = timeStr + minute + SystemTips.GetTipsContent("ItemBag_Minute");
				}
			}
		}
		else if (validTime == -1)
		{
			timeStr = SystemTips.GetTipsContent("ItemBag_Forever");
		}
		return timeStr;
	}

	/// <summary>
	/// Tracks the atlas by name, not by item, so FreeResourcesByName handles its release. A missing
	/// atlas only logs an error, and the name and count are still set.
	/// </summary>
	public IEnumerator InitGlobItem(string atlasName, string iconName, string describeName, uint itemCount)
	{
		FreeResourcesAll();
		m_strCurAtlasName = atlasName;
		IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(atlasName);
		while (itor.MoveNext())
		{
			yield return null;
		}
		m_CurAtlas = UIAtlasLoader.GetUIAtlas(atlasName);
		if (null != m_CurAtlas)
		{
			SetIcon(m_CurAtlas, iconName);
		}
		else
		{
			Debug.LogError("Atlas: " + atlasName + " not exist");
		}
		SetName(describeName);
		SetOther(itemCount + SystemTips.GetTipsContent("ItemBag_Unit"));
		if (null != m_Button)
		{
			m_Button.isEnabled = false;
		}
		if (null != m_NoneRes)
		{
			m_NoneRes.SetActive(false);
		}
		RefreshClothEffect(0);
	}
	
	public void SetDragPanelContents(UIDraggablePanel panel)
	{
		if (null != m_PanelContent)
		{
			m_PanelContent.draggablePanel = panel;
		}
	}

	private void SetName(string val)
	{
		if (null != m_NameLabel)
		{
			m_NameLabel.text = val;
		}
	}

	private void SetOther(string val)
	{
		if (null != m_OtherLabel)
		{
			m_OtherLabel.text = val;
		}
	}

	/// <summary>
	/// Assumes m_IconSprite is assigned. The sprite is rescaled by GlobalFunc.SpriteScale for the
	/// chosen atlas and sprite.
	/// </summary>
	private void SetIcon(UIAtlas atl, string spName)
	{
		m_IconSprite.atlas = atl;
		m_IconSprite.spriteName = spName;
		Vector3 para = GlobalFunc.SpriteScale(m_IconSprite.atlas, m_IconSprite.spriteName);
		m_IconSprite.gameObject.transform.localScale = para;
	}

	/// <summary>
	/// For an item whose resources are not yet in the New package, a yes/no box offers the package
	/// download. Otherwise the item's intro text is shown.
	/// </summary>
	private void OnClickEvent()
	{
		if (null != m_CurItemInfo)
		{
			if (Package_Type.New == GlobalValue.s_PackageType && false == m_CurItemInfo.m_bIsNew)
			{
				TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("UpdateResource_DownTips", string.Empty, GlobalValue.PackageSize), OnDownPackageCallBk, null);
				
			}
			else
			{
				TipsBoxControl.ShowOKTipsBox(m_CurItemInfo.m_strIntro, null);
			}
		}
	}
	
	/// <summary>
	/// The icon is reset to the placeholder before the atlas is released, so the sprite does not
	/// keep a reference to the released atlas.
	/// </summary>
	private void FreeResourcesByItem()
	{
		if (null != m_CurItemInfo)
		{
			SetIcon(m_DefaultAtlas, "wenhao");
			UIAtlasLoader.ReleaseUIAtlas(m_CurItemInfo.m_strAtlas);
			m_CurItemInfo = null;
		}
	}

	private void FreeResourcesByName()
	{
		if (!string.IsNullOrEmpty(m_strCurAtlasName))
		{
			SetIcon(m_DefaultAtlas, "wenhao");
			UIAtlasLoader.ReleaseUIAtlas(m_strCurAtlasName);
			m_strCurAtlasName = string.Empty;
		}
	}
	
	private void FreeResourcesAll()
	{
		FreeResourcesByItem();
		FreeResourcesByName();
	}

	/// <summary>
	/// Releasing here pairs each loaded atlas with the slot leaving view. The VIP icon is hidden,
	/// but m_IsVipReward is left unchanged.
	/// </summary>
	void OnDisable()
	{
		FreeResourcesAll();
		if (null != m_VipIconSprite)
		{
			m_VipIconSprite.gameObject.SetActive(false);
		}
	}

	void OnDownPackageCallBk()
	{
		GlobalFunc.ShowDownloadPackage();
	}
	
	/// <summary>
	/// Callers without an item pass 0. Whenever no item or no effect info is found, level stays 0
	/// and m_EffectGo is hidden.
	/// </summary>
	private void RefreshClothEffect(uint itemId)
	{
		ushort level = 0;
		string spriteName = string.Empty;
		ClothEffectInfo effectInfo = null;
		CItemInfo itemInfo = ItemDataMgr.GetByID(itemId);
		if (null != itemInfo)
		{
			if (true == itemInfo.IsCloth())
			{
				effectInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(itemInfo.m_nClothEffect);
				if (null != effectInfo)
				{
					level = effectInfo.m_Level;
				}
				// Cloth items always use this type sprite. A seal item takes its sprite from the
				// effect's cloth type.
				spriteName = "dengji_xing";
			}
			else if (true == itemInfo.IsEffectSealExpandable())
			{
				effectInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(itemInfo.m_nType);
				if (null != effectInfo)
				{
					level = effectInfo.m_Level;
					spriteName = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)effectInfo.m_ItemClothType);
				}
			}
		} 
		if (null != m_EffectGo)
		{
			m_EffectGo.SetActive(0 != level);
		}
		if (0 != level)
		{
			if (null != m_SpriteEffectLevel)
			{
                // The level sprite name is built from the level, so level 3 selects "fys_3".
                string spLevel = "fys_" + level;
				m_SpriteEffectLevel.spriteName = spLevel;
				m_SpriteEffectLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectLevel.atlas, spLevel);
			}
			if (null != m_SpriteEffectType)
			{
				m_SpriteEffectType.spriteName = spriteName;
				m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, spriteName);
			}
		}
	}
}
