/*
 * Draws one banner cell for an activity. Each time the cell is shown it takes the AllActivityInfo
 * passed in and loads the texture named by its picture name through UIWndLoader, releasing the
 * texture held before. The held name is the one released by ReleaseTex, so reload, release and
 * destroy all go through it. A tap sends OnClickPicture up the hierarchy with the activity type.
 */
using System.Collections;
using PrideLor.Client.Loader;
using UnityEngine;

/// <summary>
/// One cell of the event banner: the event's picture as a texture. A tap opens the event center
/// on this event (ActivityControl.OnClickPicture).
/// </summary>
public class ActivityUI_PictureItem : MonoBehaviour
{
	[SerializeField] private UITexture m_Texture;

	public AllActivityInfo m_ActInfo;
	private string m_strTexName = string.Empty;

	private void OnCellAdd()
	{
		GlobalFunc.SetFont(gameObject);
		gameObject.transform.localRotation = Quaternion.identity;
	}

	private void OnCellShow(object refreshData)
	{
		m_ActInfo = (AllActivityInfo)refreshData;
		// The texture reloads only when the name changed or the texture is gone, so showing the
		// same cell again loads nothing.
		if (m_strTexName != m_ActInfo.m_PictureName || m_Texture.mainTexture == null)
		{
			ReleaseTex();
			StopCoroutine("LoadPicture");
			StartCoroutine("LoadPicture", m_ActInfo.m_PictureName);
		}
	}

	private IEnumerator LoadPicture(string picName)
	{
		// An empty name loads nothing and leaves the held name empty, so the next show tries
		// again.
		if (string.IsNullOrEmpty(picName))
		{
			yield break;
		}
		m_strTexName = picName;
		IEnumerator itor = UIWndLoader.LoadTexture(picName);
		while (itor.MoveNext())
		{
			yield return null;
		}
		m_Texture.mainTexture = UIWndLoader.GetTexture(picName);
	}

	public void ReleaseTex()
	{
		if (!string.IsNullOrEmpty(m_strTexName))
		{
			m_Texture.mainTexture = null;
			UIWndLoader.ReleaseTexture(m_strTexName);
			m_strTexName = string.Empty;
		}
	}

	private void OnClick()
	{
		if (m_ActInfo != null)
		{
			SendMessageUpwards("OnClickPicture", m_ActInfo.m_ActivityType, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnDestroy()
	{
		ReleaseTex();
	}
}
