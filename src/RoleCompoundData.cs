using System.Collections;
using UnityEngine;

/// <summary>
/// A photo of the role alone, for the mall's share (PhotoCaptureControl's role mode): the role
/// camera's picture cut to the area between two docks (top-left and bottom-right, in world space).
/// m_AniName is the share's pose, kept with the photo as what the role was doing.
/// </summary>
public class RoleCompoundData : CaptureDataBase
{
	private Camera m_Camera = null;
	private Vector3 m_TopLeft;
	private Vector3 m_BottomRight;
	public string m_AniName = string.Empty;

	public void Init(Camera showCamera, Vector3 roleCamTopLeft, Vector3 roleCamBottomRight, string aniName)
	{
		m_Camera = showCamera;
		m_TopLeft = roleCamTopLeft;
		m_BottomRight = roleCamBottomRight;
		m_AniName = aniName == null ? string.Empty : aniName;
	}

	/// <summary>
	/// Ignored while a photo is being taken; each callback runs once.
	/// </summary>
	public void CaptureImage(CaptureCallback startCb, CaptureCallback endCb)
	{
		if (m_bInProc || MainGame.maingame == null)
		{
			return;
		}
		m_StartCallback = startCb;
		m_EndCallback = endCb;
		MainGame.maingame.StartCoroutine(ToCapture());
	}

	private IEnumerator ToCapture()
	{
		if (m_StartCallback != null)
		{
			m_StartCallback(this);
			m_StartCallback = null;
		}
		yield return null;
		m_bInProc = true;
		m_FileName = "LWTS_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
		m_AbsoluteParentPath = GlobalFunc.GetCaptureAbsoluteDir();
		yield return new WaitForEndOfFrame();

		Rect area = GetScreenArea();
		DestroyImage();
		m_Texture = new Texture2D((int)area.width, (int)area.height, TextureFormat.RGB24, false);
		m_Texture.ReadPixels(area, 0, 0, false);
		PhotoCaptureControl.ShowPhotoEffect();
		m_Texture.Apply();
		m_bInProc = false;
		yield return null;
		if (m_EndCallback != null)
		{
			m_EndCallback(this);
			m_EndCallback = null;
		}
	}

	/// <summary>
	/// The docks' screen rectangle (the whole screen without a camera), at least one pixel wide
	/// and high.
	/// </summary>
	private Rect GetScreenArea()
	{
		if (m_Camera == null)
		{
			return new Rect(0f, 0f, Mathf.Max(1, Screen.width), Mathf.Max(1, Screen.height));
		}
		Vector3 tl = m_Camera.WorldToScreenPoint(m_TopLeft);
		Vector3 br = m_Camera.WorldToScreenPoint(m_BottomRight);
		float xMin = Mathf.Clamp(Mathf.Min(tl.x, br.x), 0f, Screen.width);
		float xMax = Mathf.Clamp(Mathf.Max(tl.x, br.x), 0f, Screen.width);
		float yMin = Mathf.Clamp(Mathf.Min(tl.y, br.y), 0f, Screen.height);
		float yMax = Mathf.Clamp(Mathf.Max(tl.y, br.y), 0f, Screen.height);
		return new Rect(xMin, yMin, Mathf.Max(1f, xMax - xMin), Mathf.Max(1f, yMax - yMin));
	}
}
