/*
 * Runs the pet room window. On show, it links itself to the PetScene of the current scene and
 * handles whichever single pet guide step is current, either placing a guide arrow or broadcasting
 * a guide event. The help picture tweens in and out through the help buttons. The guide steps tied
 * to it continue through an event that is listened for only while the window is shown. Leaving
 * runs a coroutine that clears the pet scene before loading the world.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.Tips;

public class Pet_RoomCtrl : UIWnd
{
    [SerializeField]private GameObject m_ScaleNode;
    [SerializeField]private GameObject m_objHelpFrom;
    [SerializeField]private GameObject m_objHelpTo;
    [SerializeField]private Camera m_uiCamera;
    [SerializeField]private Transform m_helpBtnGuideTL;
    [SerializeField]private Transform m_helpBtnGuideBR;
    [SerializeField]private Transform m_helpBtnDock;
    [SerializeField]private Transform m_centerGuideDock;
    private bool m_isHelpShow = false;
    /// <summary>
    /// Set in OnShowWnd from the current scene object. It stays null when that object has no
    /// PetScene, which skips the My Pet arrow and the scene clear on exit.
    /// </summary>
    private PetScene m_petScene;

    public override void OnShowWnd(WndData wndData)
    {
        if (CSceneBehaviour.Current != null)
        {
            m_petScene = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
            if (m_petScene != null)
            {
                m_petScene.PetRoomCtrl = this;
            }
        }
        
        // check guide
        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.PetRoomHelpOpen))
        {
            // Only the first matching guide step runs on each show. The help button's top-left and
            // bottom-right markers are projected through the UI camera to give the screen
            // rectangle the arrow points at.
            Vector3 _tlScreenPos = m_uiCamera.WorldToScreenPoint(m_helpBtnGuideTL.position);
            Vector3 _brScreenPos = m_uiCamera.WorldToScreenPoint(m_helpBtnGuideBR.position);
            PetGuideCtrl.AttachPetGuideArrow(SystemTips.GetTipsContent("PetGuide_NormalClick"), m_helpBtnDock, GuideArrowDir.L2R, _tlScreenPos, _brScreenPos);
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.PetRoomHelpOpen);
        }
        else if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.Other1))
        {
            // Other1 and GoIncubator1 are only broadcast here and not advanced; GoIncubator1 moves
            // on in TipsBoxResult_ClickYes.
            Messenger.Broadcast("PetGuide_Other1");
        }
        else if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.GetEgg))
        {
            Messenger.Broadcast("PetGuide_GetEgg");
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.GetEgg);
        }
        else if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.GoIncubator1))
        {
            Messenger.Broadcast("PetGuide_GoHatch");
        }
        else if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.OpenMyPet))
        {
            if (m_petScene != null && m_petScene.PetSceneBehaviour != null)
            {
                // The My Pet dock sits in the 3D scene, so its corners are projected with the
                // scene's camera rather than the UI camera.
                Vector3 _tlScreenPos = m_petScene.PetSceneBehaviour.UseCamera.WorldToScreenPoint(m_petScene.PetSceneBehaviour.MyPetDockTL.position);
                Vector3 _brScreenPos = m_petScene.PetSceneBehaviour.UseCamera.WorldToScreenPoint(m_petScene.PetSceneBehaviour.MyPetDockBR.position);
                PetGuideCtrl.AttachPetGuideArrowIn3DScene(SystemTips.GetTipsContent("PetGuide_OpenMyPet"), m_petScene.PetSceneBehaviour.MyPetDock, GuideArrowDir.L2R, _tlScreenPos, _brScreenPos);
            }
            // The step advances even when no arrow could be shown.
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.OpenMyPet);
        }
        
        // Paired with the RemoveListener in OnHideWnd, so each shown period has one registration.
        Messenger.AddListener("PetGuide_FinishPetRoomHelpWord", ListenerFinishPetRoomHelpWord);
        
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        Messenger.RemoveListener("PetGuide_FinishPetRoomHelpWord", ListenerFinishPetRoomHelpWord);
        base.OnHideWnd();
    }

    public void CloseUIWnd()
    {
        UIMgr.HideUI(UIID);
    }
    
    /// <summary>
    /// Both directions tween over 0.5 seconds: forward to m_objHelpFrom at full scale, backward to
    /// m_objHelpTo at scale 0.01. The flag changes at once, so a quick second click reverses the
    /// picture mid-tween.
    /// </summary>
    public void PlayHelpPic(bool isForward)
    {
        m_isHelpShow = isForward;
        if (isForward)
        {
            iTween.MoveTo(m_ScaleNode, m_objHelpFrom.transform.position, 0.5f);
            iTween.ScaleTo(m_ScaleNode, Vector3.one, 0.5f);
        }
        else
        {
            iTween.MoveTo(m_ScaleNode, m_objHelpTo.transform.position, 0.5f);
            iTween.ScaleTo(m_ScaleNode, new Vector3(0.01f, 0.01f, 0.01f), 0.5f);
        }
    }

    /// <summary>
    /// At the PetRoomHelpClose step, places a directionless arrow at the centre dock.
    /// </summary>
    public void ListenerFinishPetRoomHelpWord()
    {
        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.PetRoomHelpClose))
        {
            PetGuideCtrl.AttachPetGuideArrow(SystemTips.GetTipsContent("PetGuide_PetRoomHelpClose"), m_centerGuideDock, GuideArrowDir.None);
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.PetRoomHelpClose);
        }
    }

    public void OnClick_OpenHelp()
    {
        if (m_ScaleNode == null)
        {
            Debug.Log("Pet_RoomCtrl OnClick_OpenHelp,m_ScaleNode can not be null.");
            return;
        }
        // Passing the negated flag makes this button a toggle, so a second click plays the picture
        // backward.
        m_ScaleNode.SetActive(true);
        PlayHelpPic(!m_isHelpShow);
        
        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.PetRoomHelpWord))
        {
            Messenger.Broadcast("PetGuide_PetRoomHelpWord");
        }
    }

    public void OnClick_CloseHelp()
    {
        if (m_ScaleNode == null)
        {
            Debug.Log("Pet_RoomCtrl OnClick_CloseHelp,m_picScaleNode can not be null.");
            return;
        }
        // The node is only shrunk to 0.01 and stays active.
        PlayHelpPic(false);
        
        // GetEgg is also handled in OnShowWnd. Whichever runs first advances the step, so the
        // other no longer matches.
        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.GetEgg))
        {
            Messenger.Broadcast("PetGuide_GetEgg");
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.GetEgg);
        }
    }

    public void TipsBoxResult_ClickYes()
    {
        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.GoIncubator1))
        {
            PetGuideCtrl.AttachPetGuideArrow(SystemTips.GetTipsContent("PetGuide_GoToIncubator1"), m_centerGuideDock, GuideArrowDir.T2B);
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.GoIncubator1);
        }
    }

    public void OnClick_BackToWorld()
    {
        // The coroutine is hosted by MainGame.maingame, so it is not tied to this window's object
        // while the scene is torn down.
        MainGame.maingame.StartCoroutine(DoClearAndBackToWorld());
    }

    IEnumerator DoClearAndBackToWorld()
    {
        // The pet scene is fully cleared before the world is loaded; the clear is skipped when
        // the window was not opened inside a pet scene.
        IEnumerator itor = m_petScene != null ? m_petScene.ClearPetScene() : null;
        while (itor != null && itor.MoveNext())
        {
            yield return null;
        }
        
        BackToWorldData data = new BackToWorldData();
        // Each MoveNext of the nested iterator is waited out as one frame, and the values it
        // yields are not passed on.
        itor = MainLogic.BackToWorld(UIFlag.UI_World, data);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }
}
