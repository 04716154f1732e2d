using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;

/// <summary>
/// Window of the role's own photo (the personal board's change-image button): a picture is taken
/// through the window's camera (CaptureCameraData: not CaptureData's shared screenshot, whose effect
/// ends in the sharing window), shown, and uploaded to the photo server as the role's big photo and, a quarter
/// of its size, its small one (PhotoLoader, the server list's upload address). A failed upload
/// shows PhotoLoader's own tip; an uploaded photo is kept locally too, as a download would keep it.
/// </summary>
public class PhotoUploadUI_Ctrl : UIWnd
{
	[SerializeField]
	UITexture m_PhotoTexture = null;
	[SerializeField]
	UILabel m_ProgressLabel = null;
	[SerializeField]
	Camera m_PhotoCamera = null;

	Texture2D m_Photo = null;
	bool m_bUploading = false;

	public override void OnShowWnd(WndData wndData)
	{
		m_Photo = null;
		m_PhotoTexture.mainTexture = null;
		m_ProgressLabel.text = string.Empty;
		base.OnShowWnd(wndData);
	}

	void OnClickTakePhoto()
	{
		m_Photo = new CaptureCameraData().CaptureCamera(m_PhotoCamera, Screen.width, Screen.height, CaptureDataBase.TextureOrientation.LeftHorizontal).m_Texture;
		m_PhotoTexture.mainTexture = m_Photo;
	}

	void OnClickUpload()
	{
		if (!m_bUploading)
		{
			StartCoroutine(Upload());
		}
	}

	/// <summary>
	/// The big photo, then the small one; no photo taken sends an empty picture, which the photo
	/// server refuses.
	/// </summary>
	IEnumerator Upload()
	{
		m_bUploading = true;
		uint roleId = NewPlayer.MainPlayer.RoleAttr.RoleID;
		byte[][] pictures = new byte[][] { m_Photo != null ? m_Photo.EncodeToPNG() : new byte[0], m_Photo != null ? Small(m_Photo).EncodeToPNG() : new byte[0] };
		PhotoType[] types = new PhotoType[] { PhotoType.Big, PhotoType.Small };
		for (int i = 0; i < types.Length; i++)
		{
			PhotoLoader loader = new PhotoLoader();
			IEnumerator itor = loader.UplaodPhoto(roleId, types[i], XQMD5.GetByteMd5String(pictures[i]), pictures[i],
				ServerSetting.UploadIP, ServerSetting.UploadPort, ThirdData.m_ServerId);
			while (itor.MoveNext())
			{
				m_ProgressLabel.text = (int)loader.m_Progress + "%";
				yield return null;
			}
			m_ProgressLabel.text = (int)loader.m_Progress + "%";
			if (!string.IsNullOrEmpty(loader.ErrorMsgUpload))
			{
				m_bUploading = false;
				TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(loader.ErrorMsgUpload));
				yield break;
			}
			loader.SaveAsLocalTexture(pictures[i], roleId, types[i]);
		}
		m_bUploading = false;
		UIMgr.HideUI(UIID);
	}

	static Texture2D Small(Texture2D big)
	{
		Texture2D small = new Texture2D(Mathf.Max(1, big.width / 4), Mathf.Max(1, big.height / 4), TextureFormat.RGB24, false);
		for (int y = 0; y < small.height; y++)
		{
			for (int x = 0; x < small.width; x++)
			{
				small.SetPixel(x, y, big.GetPixel(x * 4, y * 4));
			}
		}
		small.Apply();
		return small;
	}

	void OnClickClose()
	{
		if (!m_bUploading)
		{
			UIMgr.HideUI(UIID);
		}
	}
}
