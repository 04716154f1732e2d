using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;

/// <summary>
/// Window of a role's big photo (the info card's photo, shown with the role's id): downloaded from
/// the photo server (the server list's download address) as the card downloads the small one, and
/// shown; a role without a photo shows the blank picture, a failed download PhotoLoader's own tip.
/// </summary>
public class PhotoScanUI_Ctrl : UIWnd
{
	[SerializeField]
	UITexture m_PhotoTexture = null;
	[SerializeField]
	GameObject m_NoPhoto = null;
	[SerializeField]
	GameObject m_PhotoLoading = null;

	uint m_RoleID = 0;

	public override void OnShowWnd(WndData wndData)
	{
		ReleasePhoto();
		m_RoleID = wndData != null && wndData.ExData is uint ? (uint)wndData.ExData : 0;
		base.OnShowWnd(wndData);
		StartCoroutine(ShowPhoto(m_RoleID));
	}

	IEnumerator ShowPhoto(uint roleId)
	{
		m_NoPhoto.SetActive(true);
		m_PhotoTexture.gameObject.SetActive(false);
		m_PhotoLoading.SetActive(true);

		PhotoLoader loader = new PhotoLoader();
		string strMd5 = XQMD5.GetFileMd5String(GlobalValue.s_ImageDir + roleId + "_" + (byte)PhotoType.Big + ".lwp");
		IEnumerator itor = loader.DownloadPhoto(roleId, PhotoType.Big, strMd5, ServerSetting.DownloadIP, ServerSetting.DownloadPort, ThirdData.m_ServerId);
		while (itor.MoveNext())
		{
			yield return null;
		}
		if (!string.IsNullOrEmpty(loader.ErrorMsgDownload))
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(loader.ErrorMsgDownload));
		}
		if (PhotoLoader.JudgeHasTextureLocal(roleId, PhotoType.Big))
		{
			itor = PhotoLoader.LoadTextureLocal(roleId, PhotoType.Big);
			while (itor.MoveNext())
			{
				yield return null;
			}
			PhotoInfo bigInfo = PhotoLoader.GetLocalTexture(roleId, PhotoType.Big);
			if (bigInfo != null && roleId == m_RoleID)
			{
				m_NoPhoto.SetActive(false);
				m_PhotoTexture.gameObject.SetActive(true);
				m_PhotoTexture.mainTexture = bigInfo.m_Texture;
			}
		}
		m_PhotoLoading.SetActive(false);
	}

	void ReleasePhoto()
	{
		if (m_PhotoTexture.mainTexture != null)
		{
			m_PhotoTexture.mainTexture = null;
			PhotoLoader.ReleaseLocalTexture(m_RoleID, PhotoType.Big);
		}
	}

	void OnClickClose()
	{
		StopAllCoroutines();
		ReleasePhoto();
		UIMgr.HideUI(UIID);
	}
}
