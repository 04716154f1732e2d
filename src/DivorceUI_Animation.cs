/*
 * Divorce-room animation window that hosts the photo capture control, hiding one UI object while a
 * photo is taken and restoring it when it finishes.
 */
using PrideLor.Client.Common;
using UnityEngine;


/// <summary>
/// 离婚室动画执行界面
/// </summary>

public class DivorceUI_Animation : UIWnd
{
    [SerializeField]
    private GameObject m_HideUI;

    [SerializeField]
    private Transform m_PhotoCaptureDock;

    public override void OnShowWnd(WndData wndData)
    {
        PhotoCaptureControl.AttachPhotoCapture(this.m_PhotoCaptureDock, true, OnStartPhoto, OnFinishPhoto, ShareUIFlag.None);
        
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        PhotoCaptureControl.DettachPhotoCapture();

        base.OnHideWnd();
    }

    private void OnStartPhoto()
    {
        this.m_HideUI.SetActive(false);
    }

    private void OnFinishPhoto()
    {
        this.m_HideUI.SetActive(true);
    }

    private void OnClickBackBtn()
    {
        // Runs on the main game object, so the quit coroutine keeps going if this window is
        // deactivated.
        MainGame.maingame.StartCoroutine(DivorceData.QuitDivorceRoom());
    }
}
