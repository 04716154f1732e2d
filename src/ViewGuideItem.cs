/*
 * One entry of the guide list. It shows the mode's icon from an atlas that must already be loaded,
 * and forwards clicks to UIViewGuide_Ctrl. While the new-player guide is at its audition step, it
 * attaches the guide arrow to the Audition entry.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Model;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Loader;

public class ViewGuideItem : MonoBehaviour
{
	[SerializeField] private UIDragPanelContents m_PanelContent;

	[SerializeField] private UISprite m_SpriteMode;
	
	[SerializeField] private Transform m_NewGuideDock;

	[SerializeField] private DragablePanelItemShow m_ItemShow;
	
	private SongMode m_SongMode = SongMode.None;
	
	private UIViewGuide_Ctrl m_ViewGuideCtrl;

	void OnClick()
	{
		if (null != m_ViewGuideCtrl)
		{
			m_ViewGuideCtrl.ViewGuide(m_SongMode);
		}
	}

	public void Init(SongMode songMode)
	{
		m_SongMode = songMode;
		// modeInfo is not null-checked here. The modes come from UIViewGuide_Ctrl's list, which
		// includes only modes whose model data exists.
		CModelInfo modeInfo = ModelDataMgr.GetModelByID((byte)songMode);
		SetSpriteIcon(modeInfo);
		ShowNewGuideArrow();
	}

	public void SetDragPanelContents(UIDraggablePanel dragPanel)
	{
		if (null != m_PanelContent)
		{
			m_PanelContent.draggablePanel = dragPanel;
			// m_ItemShow is initialised only when m_PanelContent is assigned, and it is given the
			// draggable panel's UIPanel.
			m_ItemShow.InitItem(dragPanel.panel);
		}
	}

	public void SetViewGuideCtrl(UIViewGuide_Ctrl viewGuideCtrl)
	{
		m_ViewGuideCtrl = viewGuideCtrl;
	}

	void Start()
	{
		// When the settings UI broadcasts an atlas unload, the sprite drops its atlas reference.
		// OnDestroy removes this listener.
		Messenger.AddListener("UI_AllGameSetting_UnloadAtlas", UnloadModeAtlas);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("UI_AllGameSetting_UnloadAtlas", UnloadModeAtlas);
	}

	private void SetSpriteIcon(CModelInfo modeInfo)
	{
		// GetUIAtlas does not load the atlas, so a missing one only logs an error and leaves the
		// previous sprite unchanged.
		UIAtlas uiAtlas = UIAtlasLoader.GetUIAtlas(modeInfo.m_strChooseMusicAtlas);
		if (null != uiAtlas)
		{
			m_SpriteMode.atlas = uiAtlas;
			m_SpriteMode.spriteName = modeInfo.m_strChooseMusicIcon;
		}
		else
		{
			Debug.LogError("Atlas is no exist : " + modeInfo.m_strChooseMusicAtlas);
		}
	}

	private void UnloadModeAtlas()
	{
		m_SpriteMode.atlas = null;
	}

	private void ShowNewGuideArrow()
	{
		// The arrow needs both a guide quest state below 4 and the GuideViewGuideAudition step,
		// and it appears only on the Audition entry.
		if (NewGuideData.m_GuideQuestState < 4)
		{
			if (NeedShowGuide() && m_SongMode == SongMode.Audition)
			{
				GuideArrowControl.AttachGuideArrow(m_NewGuideDock, GuideArrowDir.B2T);
			}
		}
	}
	
	private void HideNewGuideArrow()
	{
		if (NewGuideData.m_GuideQuestState < 4 && NeedShowGuide())
		{
			GuideArrowControl.DettachGuideArrow();
		}
	}
	
	private bool NeedShowGuide()
	{
		return (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideViewGuideAudition);
	}
}
