using PrideLor.Client.Data.Scene;
using PrideLor.Client.Loader;
using UnityEngine;

/// <summary>
/// One dance scene of the song choosing window: its name and picture. A tap chooses it
/// (MusicChooseUI_Control.OnSceneClick).
/// </summary>
public class MusicChooseUI_SceneItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_SceneName;
	[SerializeField]
	private UISprite m_SceneIcon;

	private int m_nSceneID = 0;

	public int SceneID
	{
		get { return m_nSceneID; }
	}

	public void InitScene(CSceneInfo sceneInfo)
	{
		m_nSceneID = sceneInfo.m_nSceneID;
		m_SceneName.text = sceneInfo.m_strSceneName;
		UIAtlas atlas = UIAtlasLoader.GetUIAtlas(sceneInfo.m_strAtlas);
		if (atlas != null)
		{
			m_SceneIcon.atlas = atlas;
		}
		m_SceneIcon.spriteName = sceneInfo.m_strIcon;
	}

	void OnClick()
	{
		SendMessageUpwards("OnSceneClick", this, SendMessageOptions.DontRequireReceiver);
	}
}
