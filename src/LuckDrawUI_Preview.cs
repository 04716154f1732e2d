/*
 * Lets the player try luck draw prize clothing and badges on the main player, shown through a UI
 * role camera. ShowPreview saves the player's move type, switches to the default one, starts a
 * fitting session on MallFitting and fills the reward list. Reward tiles call back into
 * OnClickItem, which puts a prize on or takes it off. HidePreview reverts the fitting once and
 * restores the saved move type. Fitting coroutines run on MainGame.maingame rather than on this
 * component, so they keep going after this object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Network;
using PrideLor.Client.Network.LuckDraw;
using PrideLor.Client.Network.SystemSetting;
using UnityEngine;

public class LuckDrawUI_Preview : MonoBehaviour
{
	[SerializeField]
	private Camera m_MainCamera;

	[SerializeField]
	private PlayerScrutinizeControl m_PlayerControl;

	[SerializeField]
	private Transform m_PlayerTL;

	[SerializeField]
	private Transform m_PlayerBR;

	[SerializeField]
	private LuckDrawUI_RewardList m_RewardList;

	/// <summary>
	/// Move type saved by ShowPreview and written back by HidePreview.
	/// </summary>
	private PlayerMoveType m_LastPlayerMoveType;

	private MallFitting m_MallFitting = new MallFitting();

	private NewPlayer m_playerMain;

	/// <summary>
	/// Set once the fitting has been reverted, so HidePreview starts the revert at most once per
	/// ShowPreview.
	/// </summary>
	private bool m_bHasRevert;

	/// <summary>
	/// True while ProcDress runs; a dress click that arrives meanwhile is dropped.
	/// </summary>
	private bool m_bProcDressing;

	private CItemInfo m_clickedGoods;

	public CItemInfo ClickedGoods
	{
		get
		{
			return this.m_clickedGoods;
		}
	}

	private void Start()
	{
	}

	public void ShowPreview()
	{
		// The object must be active before the StartCoroutine call below, because Unity won't
		// start a coroutine on an inactive object.
		base.gameObject.SetActive(true);
		this.m_playerMain = NewPlayer.MainPlayer;
		this.m_LastPlayerMoveType = this.m_playerMain.PlayerMoveType;
		this.m_playerMain.PlayerMoveType = SystemManager.SysMgr.m_DefPlayerMoveType;
		this.m_playerMain.ChangeClothToTransform(false);
		this.m_bHasRevert = false;
		this._SetShowPlayer(this.m_playerMain);
		base.StartCoroutine(this.m_RewardList.Init());
	}

	public void HidePreview()
	{
		base.gameObject.SetActive(false);
		if (!this.m_bHasRevert && this.m_playerMain != null)
		{
			// This object was just deactivated, so the revert coroutine has to run on
			// MainGame.maingame; the coroutine sets m_bHasRevert itself.
			MainGame.maingame.StartCoroutine(this.ProcBefroeHideWind());
		}
		if (this.m_playerMain != null)
		{
			// The move type is restored and the camera destroyed right away, without waiting for
			// the revert coroutine.
			this.m_playerMain.PlayerMoveType = this.m_LastPlayerMoveType;
			this.m_playerMain.DestroyUIRoleCamera();
		}
	}

	private void _SetShowPlayer(NewPlayer playerShow)
	{
		if (null != playerShow)
		{
			// The role camera is framed between the top-left and bottom-right anchor positions.
			playerShow.CreateUIRoleCamera(this.m_PlayerTL.position, this.m_PlayerBR.position, this.m_MainCamera);
			this.m_PlayerControl.TargetPlayer = playerShow;
			this.m_MallFitting.BeginFitting(playerShow);
		}
		else
		{
			Debug.LogError("_SetShowPlayer() error: player is null.");
		}
	}

	private IEnumerator ProcBefroeHideWind()
	{
		this.m_bHasRevert = true;
		LoadingControl.ShowLoading(true);
		IEnumerator itor = this.m_MallFitting.Revert(this.m_playerMain, false);
		// Drives the inner iterator one step per frame; whatever it yields is ignored, and each
		// step only waits a frame.
		while (itor.MoveNext())
		{
			yield return null;
		}
		this.m_MallFitting.EndFitting(this.m_playerMain);
		LoadingControl.ShowLoading(false);
		yield break;
	}

	private void OnClickRevertImage()
	{
		MainGame.maingame.StartCoroutine(this.ProcWhileRestore());
	}

	private IEnumerator ProcWhileRestore()
	{
		LoadingControl.ShowLoading(true);
		IEnumerator itor = this.m_MallFitting.RevertCurrentPlayer(false);
		while (itor.MoveNext())
		{
			yield return null;
		}
		LoadingControl.ShowLoading(false);
		yield break;
	}

	private void OnClickClose()
	{
		this.HidePreview();
	}

	public void OnClickItem(LuckDrawItemPrize drawItemInfo)
	{
		if (drawItemInfo == null)
		{
			return;
		}
		CItemInfo byID = ItemDataMgr.GetByID(drawItemInfo.m_ItemElem.m_nItemID);
		if (byID != null)
		{
			// A prize already being tried on in its cloth position is taken off; otherwise it is
			// put on.
			if (this.m_MallFitting.IsCurrentFittingCloth((ItemCloth_Type)byID.GetClothPos(), byID.m_nType))
			{
				this.UndressItem(byID);
			}
			else
			{
				this.DressItem(byID);
			}
		}
	}

	private void DressItem(CItemInfo itemInfo)
	{
		MainGame.maingame.StartCoroutine(this.ProcDress(itemInfo));
	}

	private IEnumerator ProcDress(CItemInfo itemInfo)
	{
		if (itemInfo != null && !this.m_bProcDressing)
		{
			this.m_bProcDressing = true;
			this.m_clickedGoods = itemInfo;
			if (itemInfo.IsCloth())
			{
				// The download prompt doesn't wait for an answer, so the cloth is tried on in the
				// same pass either way.
				if (GlobalValue.s_PackageType == Package_Type.New && !this.m_clickedGoods.m_bIsNew)
				{
					TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("UpdateResource_DownTips", new string[]
					{
						string.Empty,
						GlobalValue.PackageSize
					}), new TipsBoxControl.CallBKNoData(this.OnDownPackageCallBk), null);
				}
				IEnumerator itor = this.ProcDress_Cloth(itemInfo);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
			else if (itemInfo.IsBadge())
			{
				IEnumerator itor = this.ProcDress_Badge(itemInfo);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
			// Reset only on the path that set it, so a call rejected by the guard leaves a running
			// dress untouched.
			this.m_bProcDressing = false;
		}
		yield break;
	}

	private IEnumerator ProcDress_Cloth(CItemInfo itemInfo)
	{
		if (itemInfo != null)
		{
			IEnumerator itor = this.m_MallFitting.TryOnCloth(itemInfo);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		yield break;
	}

	private IEnumerator ProcDress_Badge(CItemInfo itemInfo)
	{
		if (itemInfo != null)
		{
			IEnumerator itor = this.m_MallFitting.TryOnBadge(itemInfo.m_nType);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		yield break;
	}

	private void UndressItem(CItemInfo itemInfo)
	{
		MainGame.maingame.StartCoroutine(this.ProcUndress(itemInfo));
	}

	private IEnumerator ProcUndress(CItemInfo itemInfo)
	{
		// Cleared before undressing, so ClickedGoods is already null while the removal runs.
		this.m_clickedGoods = null;
		if (itemInfo != null)
		{
			IEnumerator itor = this.ProcUndressWithoutRefresh(itemInfo);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		yield break;
	}

	private IEnumerator ProcUndressWithoutRefresh(CItemInfo itemInfo)
	{
		if (itemInfo != null)
		{
			uint usItemType = itemInfo.m_nType;
			if (itemInfo.IsCloth())
			{
				IEnumerator itor = this.m_MallFitting.TryOffCloth(itemInfo);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
			else if (itemInfo.IsBadge())
			{
				IEnumerator itor = this.ProcUndress_Badge(usItemType);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		yield break;
	}

	private IEnumerator ProcUndress_Badge(uint usItemType)
	{
		int nBadgePos = 0;
		IEnumerator itor = this.m_MallFitting.TryOffBadge(nBadgePos);
		while (itor.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	private void OnDownPackageCallBk()
	{
		GlobalFunc.ShowDownloadPackage();
	}
}
