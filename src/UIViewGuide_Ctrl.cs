/*
 * Guide-list panel: it collects the song modes that have both a guide implementation and model
 * data, and hands them to ViewItemList. During the GuideViewGuideAudition step, it asks the list
 * to scroll to the Audition entry. Choosing an entry starts the guide coroutine for that mode.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Model;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.NewGuide;

public class UIViewGuide_Ctrl : MonoBehaviour
{
	[SerializeField] private ViewItemList m_ItemList;
	[SerializeField] private UIDraggablePanel m_DraggablePanel;
	[SerializeField] private AllSettingUI_Control m_AllSettingCtrl;

	public void ShowViewGuide(bool isShow)
	{
		gameObject.SetActive(isShow);
		if (true == isShow)
		{
			RefreshGuideList();
		}
	}

	public void ViewGuide(SongMode mode)
	{
		// The settings panel's UIID and CurrentType are packed into the switch info passed to
		// SwitchToGuide. The coroutine runs on MainGame.maingame, so it keeps running
		// independently of this object.
		GuideSwitchInfo switchInfo = new GuideSwitchInfo(m_AllSettingCtrl.UIID, m_AllSettingCtrl.CurrentType);
		MainGame.maingame.StartCoroutine(MainLogic.SwitchToGuide(mode, true, switchInfo));
	}

	private void RefreshGuideList()
	{
		List<SongMode> modeList = new List<SongMode>();
		// SuperOsu is added ahead of the Taiko to SuperOsu range so it heads the list (once). Other
		// modes below Taiko are never listed.
		SongMode songMode = SongMode.SuperOsu;
		AddModeToList(songMode, modeList);
		for (SongMode index = SongMode.Taiko; index < SongMode.SuperOsu; ++index)
		{
			AddModeToList(index, modeList);
		}
		// Both checks depend on the same guide step, so curSongMode is Audition exactly when
		// needJump is true, and None otherwise.
		bool needJump = NeedShowGudieArrow();
		SongMode curSongMode = SongMode.None;
		if (needJump)
		{
			curSongMode = GuideMode();
		}
		if (null != m_ItemList)
		{
			m_ItemList.InitItemList(modeList, needJump, curSongMode);
		}
		modeList.Clear();
	}

	private void AddModeToList(SongMode mode, List<SongMode> modeList)
	{
		ModeGuideBase modeGuide = ModeGuideFactory.Create(mode);
		// The mode is cast to a byte to serve as the model id. A mode is listed only when the
		// factory returns a guide and model data exists for it.
		CModelInfo modeInfo = ModelDataMgr.GetModelByID((byte)mode);
		if (null != modeGuide && null != modeInfo)
		{
			modeList.Add(mode);
		}
	}

	private bool NeedShowGudieArrow()
	{
		if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideViewGuideAudition)
		{
			return true;
		}
		return false;
	}

	private SongMode GuideMode()
	{
		if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideViewGuideAudition)
		{
			return SongMode.Audition;
		}
		return SongMode.None;
	}
}
