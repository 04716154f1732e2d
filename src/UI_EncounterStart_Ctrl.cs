/*
 * Runs the encounter room window: it hides its photo button on show, registers network handlers in
 * Start, and turns screen captures into PNG photos stored in EncounterData under m_PhotoIndex. A
 * manual photo first checks the configured photo-card item and offers the mall cart when none is
 * held. It then captures with the UI hidden and sends the take-photo message, while a capture
 * started by OnShowPhoto(true) is only stored. A success reply hides the button again, and leaving
 * or ending the encounter sends the matching message.
 */
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Encounter;
using PrideLor.Client.Network.SystemSetting;
using System.Collections.Generic;
using UnityEngine;

public class UI_EncounterStart_Ctrl : UIWnd 
{
    [SerializeField]
    private GameObject m_AllUI;

    [SerializeField]
    private GameObject m_PhotoBtn;

    private int m_PhotoIndex = 0;

    /// <summary>
    /// Set in OnAwake, cleared in OnDestroyEx and read through Singlation.
    /// </summary>
    private static UI_EncounterStart_Ctrl m_Instance;

    public override void OnAwake()
    {
        base.OnAwake();
        m_Instance = this;
    }

    public override void OnDestroyEx()
    {
        base.OnDestroyEx();
        m_Instance = null;
    }
    public override void OnShowWnd(WndData wndData)
    {
        OnShowPhoto(false);
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
    }

    public GameObject AllUI
    {
        get { return m_AllUI; }
    }

    public static UI_EncounterStart_Ctrl Singlation
    {
        get { return m_Instance; }
    }

    private void Start()
    {
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_ENCOUNTER_TAKE_PHOTO_SUC, OnTakePhotoSuc);
        NetObserver.AddNetMsgProcessor(6742, OnTakePhotoFail);
        // Both of these ids route to OnDisconnect, which hands the event to EncounterData.
        NetObserver.AddNetMsgProcessor(2, OnDisconnect);
        NetObserver.AddNetMsgProcessor(772, OnDisconnect);
    }

    private void OnDisconnect(GameMsgBase msg)
    {
        EncounterData.OnDisconnect();
    }

    private void OnClickPhotoBtn()
    {
        uint _Item = SystemManager.SysMgr.m_EncounterPhotoCard;
        CItemInfo _StaticInfo = ItemDataMgr.GetByID(_Item);
        // An unconfigured item sends the photo without a stock check. A configured one with zero
        // count opens a buy prompt instead, passing the item id as data for OnGotoMallCart.
        if (_StaticInfo != null)
        {
            if (NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(_Item) > 0)
            {
                OnSendTakePhoto();
            }
            else
            {
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Encounter_ItemNoEnough", new string[] { string.Empty, _StaticInfo.m_strName }), SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, _Item, null, null);
            }
        }
        else
        {
            OnSendTakePhoto();
        }
    }

    private void OnTakePhotoSuc(GameMsgBase msg)
    {
        OnShowPhoto(false);
    }

    private void OnTakePhotoFail(GameMsgBase msg)
    {
        //显示失败UI
        GameMsg_S2C_SendEncounterTakePhotoFail _fail_msg = msg as GameMsg_S2C_SendEncounterTakePhotoFail;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(_fail_msg.m_strError), null);
    }

    private void OnSendTakePhoto()
    {
        CaptureData.CaptureImage(OnStartPhotoCallback, OnEndPhotoCallbackSave, UIFlag.None);
    }

    private void OnGotoMallCart(object idObj)
    {
        // Unboxes the data handed to the tips box, so that data must be a uint.
        uint _Item = (uint)idObj;
        CartControl.CartType cartType = CartControl.CartType.PAI_KIT;
        List<uint> ItemCodeList = new List<uint>();
        ItemCodeList.Add(_Item);

        CartControl.CallMallCart(cartType, ItemCodeList);

    }

    private void OnStartPhotoCallback(CaptureDataBase data)
    {
        // The whole UI is hidden during capture and shown again by either end callback.
        m_AllUI.SetActive(false);
    }

    //截图需要手动保存为png
    private void OnEndPhotoCallback(CaptureDataBase data)
    {
        m_AllUI.SetActive(true);
        CaptureData p = new CaptureData();
        p.m_Bytes = data.m_Texture.EncodeToPNG();
        p.m_FileName = data.m_FileName;
        p.m_AbsoluteParentPath = data.m_AbsoluteParentPath;
        EncounterData.AddPhotoData(m_PhotoIndex, p);
        data.DestroyImage();
    }

    /// <summary>
    /// Like OnEndPhotoCallback but also reports the photo index to the server; the PNG bytes are
    /// copied out before DestroyImage frees the captured image.
    /// </summary>
    private void OnEndPhotoCallbackSave(CaptureDataBase data)
    {
        m_AllUI.SetActive(true);

        CaptureData p = new CaptureData();
        p.m_Bytes = data.m_Texture.EncodeToPNG();
        p.m_FileName = data.m_FileName;
        p.m_AbsoluteParentPath = data.m_AbsoluteParentPath;

        EncounterData.AddPhotoData(m_PhotoIndex, p);
        data.DestroyImage();

        GameMsg_C2S_SendEncounterTakePhoto _Msg = new GameMsg_C2S_SendEncounterTakePhoto();
        _Msg.m_PhotoIndex = m_PhotoIndex;
        MainLogic.SendMsg(_Msg);
    }

    //UI按钮事件
    //退出相遇游戏
    private void OnClickBackBtn()
    {
        GameMsg_C2S_LeaveEncounterRoom _Msg = new GameMsg_C2S_LeaveEncounterRoom();
        MainLogic.SendMsg(_Msg);
        // The quit coroutine runs on MainGame's object, so its life is not tied to this window.
        MainGame.maingame.StartCoroutine(EncounterData.QuitRoom());
    }

    public void OnShowPhoto(bool isShow)
    {
        m_PhotoBtn.SetActive(isShow);
        if (isShow)
        {
            // The index is incremented after the capture is requested. The end callback reads
            // m_PhotoIndex when it runs, so the key it stores under depends on when the capture
            // finishes.
            CaptureData.CaptureImage(OnStartPhotoCallback, OnEndPhotoCallback, UIFlag.None);
            m_PhotoIndex++;
        }
    }

    public void OnEncounterEnd()
    {
        GameMsg_C2S_EndEncounter _Msg = new GameMsg_C2S_EndEncounter();
        MainLogic.SendMsg(_Msg);
        // The end message is sent before this window is hidden.
        UIMgr.HideUI(this.UIID);


    }
}
