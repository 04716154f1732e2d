/*
 * A pet skill window that pairs a 3D model of one pet with either the training panel or the reset
 * panel. On show it uses the carried pet and starts ShowPet, then selects the training tab. The
 * pet list's callback RequestChangePet rebuilds the model and re-inits whichever panel
 * m_SkillOpration marks as active. Hiding clears both panels. HidePet then stops any model load
 * still running and hands the destroy to MainGame.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Pet;

public class Pet_SkillWnd : UIWnd
{
    private enum SkillOperation
    {
        SkillTraining,
        SkillReset
    }

    [SerializeField]
    private Pet_PetInfoListControl m_PetListControl;

    [SerializeField]
    private Pet_SkillRule m_SkillRule;

    [SerializeField]
    private Pet_SkillTrainingControl m_SkillTrainingControl;

    [SerializeField]
    private Pet_SkillResetControl m_SkillResetControl;
    
    [SerializeField]
    private UICheckboxExtern m_CheckboxSkillTraining;

    [SerializeField]
    private GameObject m_GoChoosePetTips;
    [SerializeField]
    private Transform m_TransTopLeft;
    [SerializeField]
    private Transform m_TransButtomRight;
    [SerializeField]
    private Camera m_Camera;

    [SerializeField]
    private PetScrutinizeControl m_PetScrutinizeControl;

    /// <summary>
    /// Set only by the two tab handlers; RequestChangePet reads it to decide which panel to
    /// re-init.
    /// </summary>
    private SkillOperation m_SkillOpration;

    private int m_nPetCameraKey;
    private Pet m_PetModel;
    /// <summary>
    /// True while ShowPet has the global loading overlay up, so HidePet can take it down if it
    /// interrupts the load.
    /// </summary>
    private bool m_bLoadingShown;
    private PetBaseInfo m_PetInfo;

    public override void OnShowWnd(WndData wndData)
    {
        // The rule panel and the pet list start hidden each time the window opens.
        m_SkillRule.SetRule(PetData.m_strPetSkillRule);
        m_SkillRule.gameObject.SetActive(false);
        m_PetListControl.gameObject.SetActive(false);

        m_PetInfo = PetData.m_PetInfoCurrentCarry;
        // A null carried pet shows the choose-pet tip instead of loading a model.
        if (m_PetInfo != null)
        {
            m_GoChoosePetTips.SetActive(false);
            StopCoroutine("ShowPet");
            StartCoroutine("ShowPet");
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);
        }

        // Same pattern as the training panel: call the handler directly if already checked,
        // otherwise check the box.
        if (m_CheckboxSkillTraining.isChecked)
        {
            OnCheckSkillTraining(true);
        }
        else 
        {
            m_CheckboxSkillTraining.CheckedInstantly = true;
        }
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        m_SkillTrainingControl.ClearSkillItem();
        m_SkillResetControl.ClearSkillItem();
        HidePet();
        base.OnHideWnd();
    }

    private void RequestChangePet(PetBaseInfo petInfo)//change petInfo.
    {
        m_PetInfo = petInfo;
        if (m_PetInfo != null)
        {
            m_GoChoosePetTips.SetActive(false);
            StopCoroutine("ShowPet");
            StartCoroutine("ShowPet");


            // Only the active panel is re-initialized with the new pet.
            if (m_SkillOpration == SkillOperation.SkillTraining)
            {
                m_SkillTrainingControl.InitSkillTraining(petInfo);
            }
            else if(m_SkillOpration == SkillOperation.SkillReset)
            {
                m_SkillResetControl.InitSkillReset(m_PetInfo);
            }
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);
            HidePet();
        }
    }

    private IEnumerator ShowPet()
    {
        LoadingControl.ShowLoading(true);
        m_bLoadingShown = true;
        IEnumerator itor = null;
        // The field is cleared before yielding, so m_PetModel never points at a model that is
        // being destroyed.
        if (m_PetModel != null)
        {
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;
            Pet tempPet = m_PetModel;
            m_PetModel = null;

            itor = tempPet.DestroyPet();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // m_PetInfo is read after the old model is gone. Restarting ShowPet by name therefore
        // builds the latest pet chosen.
        PlayerPet gtPP = PlayerPet.CopyFrom(m_PetInfo);
        m_PetModel = Pet.CreatePetLogic(gtPP, NewPlayer.MainPlayer.RoleAttr.RoleID, false);

        itor = m_PetModel.CreatePetPhysics(true, false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        Vector3 tempPos = m_PetModel.transform.position;
        // The model is moved to x = -10000 before its UI camera is created between the two view
        // transforms.
        tempPos.x = -10000;
        m_PetModel.transform.position = tempPos;
        m_nPetCameraKey = m_PetModel.CreateUIPetCamera(m_TransTopLeft.position, m_TransButtomRight.position, m_Camera, new CameraLevel(CameraLevel.Default), GameLayer.Pet);
        m_PetScrutinizeControl.InitControl(m_PetModel, m_nPetCameraKey);
        // The overlay is cleared only at the end. If the coroutine stops early, HidePet relies on
        // m_bLoadingShown to clear it.
        LoadingControl.ShowLoading(false);
        m_bLoadingShown = false;
    }

    private void HidePet()
    {
        if (m_PetModel != null)
        {
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;
            Pet tempPet = m_PetModel;
            m_PetModel = null;
            // Stops a ShowPet still loading and hides the overlay it showed; the destroy is run on
            // MainGame so it continues after this window is hidden or disabled.
            StopAllCoroutines();
            if (m_bLoadingShown)
            {
                LoadingControl.ShowLoading(false);
                m_bLoadingShown = false;
            }
            MainGame.maingame.StartCoroutine(tempPet.DestroyPet());
        }
    }

    void OnCheckSkillTraining(bool isCheck)
    {
        if (isCheck)
        {
            m_SkillOpration = SkillOperation.SkillTraining;
            // The reset panel is cleared and hidden before the training panel is shown and given
            // the current pet, which may be null.
            m_SkillResetControl.ClearSkillItem();
            m_SkillResetControl.gameObject.SetActive(false);
            m_SkillTrainingControl.gameObject.SetActive(true);
            m_SkillTrainingControl.InitSkillTraining(m_PetInfo);
        }
    }

    void OnCheckSkillReset(bool isCheck)
    {
        if (isCheck)
        {
            m_SkillOpration = SkillOperation.SkillReset;
            m_SkillTrainingControl.ClearSkillItem();
            m_SkillTrainingControl.gameObject.SetActive(false);
            m_SkillResetControl.gameObject.SetActive(true);
            m_SkillResetControl.InitSkillReset(m_PetInfo);
        }
    }

    void OnClickCloseBtn()
    {
        // The window is hidden through UIMgr first. If the current scene has a PetScene, it is
        // also told to close this window.
        UIMgr.HideUI(UIID);
        if (CSceneBehaviour.Current != null)
        {
            PetScene scene = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
            if (scene != null)
            {
                scene.CloseUIWnd(UIID);
            }
        }
    }

    void OnClickRuleBtn()
    {
        m_SkillRule.gameObject.SetActive(true);
        m_SkillRule.ShowRule();
    }

    void OnClickChoosePetBtn()
    {
        // The list receives the current pet's ID, or 0 with none, along with RequestChangePet as
        // the callback for a choice.
        m_PetListControl.gameObject.SetActive(true);//正在跟随的宠物编号
        uint petID = 0;
        if (m_PetInfo != null)
        {
            petID = m_PetInfo.m_nPetID;
        }
        m_PetListControl.InitPetInfoList(RequestChangePet, petID);
    }
}
