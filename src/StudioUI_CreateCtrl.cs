/*
 * Runs the studio theme window. Showing it asks the server for the player's current studio, waits
 * for the answer and loads the NPC picture; server replies and close notices update m_StudioType
 * and highlight the matching item through SetItemState. Item clicks pass level and couple checks,
 * then either ask to enter the highlighted theme or start creation. Creation may need a yes/no
 * confirmation or offer a purchase, so the chosen theme waits in m_TempType until the callback
 * sends it. Guide arrows are attached when the window shows and detached when it hides, both based
 * on the guide quest state and step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Studio;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Tips;

public class StudioUI_CreateCtrl : UIWnd
{
    [SerializeField]
    private StudioUI_CreateItem[] m_CreateItems;
    [SerializeField]
    private UITexture m_TextureNpc;
    [SerializeField]
    private Transform m_NewGuidePhotoDock;
    [SerializeField]
    private Transform m_NewGuideReturnDock;

    private StudioType m_TempType;
    private StudioType m_StudioType;

    private string photoName = "sheying_npc";

    /// <summary>
    /// Handlers are registered once when the component starts, so server replies that arrive later
    /// are routed to the methods below whether or not the window is showing.
    /// </summary>
    void Start()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_CreateStudioFail, OnStudioCreateFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_TryEnterMyStudioFail, OnTryEnterMyStudioFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetMyStudioInfoSuc, OnGetMyStudioInfoSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetMyStudioInfoFail, OnGetMyStudioInfoFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_StudioClosedNotify, OnStudioCloseNotification);
    }
    void OnStudioCreateFail(GameMsgBase msg)
    {
        GameMsg_S2C_CreateStudioFail realMsg = msg as GameMsg_S2C_CreateStudioFail;
        CreateStudioError error = (CreateStudioError)realMsg.m_ErrorType;
        // The tip key is built from the enum member name, so an error called X looks up
        // "Studio_CreateFail_X"; a value with no named member gives its number instead.
        string strTipsKey = "Studio_CreateFail_" + error.ToString();
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(strTipsKey));
    }

    private void OnTryEnterMyStudioFail(GameMsgBase msg)
    {
        GameMsg_S2C_TryEnterMyStudioFail realMsg = msg as GameMsg_S2C_TryEnterMyStudioFail;
        TryEnterMyStudioError error = (TryEnterMyStudioError)realMsg.m_ErrorType;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Stuido_EnterRoomError_" + error.ToString()));
    }

    private void OnGetMyStudioInfoSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetMyStudioInfoSuc realMsg = msg as GameMsg_S2C_GetMyStudioInfoSuc;
        // The theme id is cast straight to StudioType, and SetItemState then highlights only the
        // items configured with that type.
        m_StudioType = (StudioType)realMsg.m_StudioThemeID;
        SetItemState(m_StudioType);
    }
 

    void OnGetMyStudioInfoFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_GetStudioInfoFail"));
    }

    void OnStudioCloseNotification(GameMsgBase msg)
    {
        // None means no studio is open, so every item is unhighlighted unless an item is itself
        // configured as None.
        m_StudioType = StudioType.None;
        SetItemState(m_StudioType);
    }

    public override void OnShowWnd(WndData wndData)
    {
        GameMsg_C2S_GetMyStudioInfo req = new GameMsg_C2S_GetMyStudioInfo();
        MainLogic.SendMsg(req);
        // Waits for either the success reply or the failure reply to the request sent just above.
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetMyStudioInfoSuc, GameMsgType.MSG_S2C_GetMyStudioInfoFail);
        // The texture loads over several frames; OnHideWnd clears it from the widget and releases
        // it by the same name.
        StartCoroutine(LoadNPCTexture());

        ShowNewGuideArrow();
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        m_TextureNpc.mainTexture = null;
        UIWndLoader.ReleaseTexture(photoName);

        HideNewGuideArrow();
        base.OnHideWnd();
    }

    IEnumerator LoadNPCTexture()
    {
        IEnumerator itor = UIWndLoader.LoadTexture(photoName);
        // Steps the loader's enumerator once per frame instead of yielding it, so the texture is
        // read only after loading has finished.
        while (itor.MoveNext())
        {
            yield return null;
        }
        UnityEngine.Texture tex = UIWndLoader.GetTexture(photoName);
        // If loading gave no texture, the widget keeps whatever texture it already had.
        if (tex != null)
        {
            m_TextureNpc.mainTexture = tex;
        }
    }

    void SetItemState(StudioType type)
    {
        // Each item is set on or off, so highlights from an earlier reply never linger; two items
        // with the same type would both be highlighted.
        for (int i = 0; i < m_CreateItems.Length; i++)
        {
            StudioUI_CreateItem item = m_CreateItems[i];
            if (item.GetStudioType() == type)
            {
                item.SetState(true);
            }
            else
            {
                item.SetState(false);
            }
        }
    }

    public void OnItemClickEvent(StudioType type, bool isActive)
    {
        // With no theme info the required level stays 0, so the level check always passes.
        int level = 0;
        CStudioThemeInfo themeInfo = StudioInfoMgr.GetThemeInfoByID((uint)type);
        if (themeInfo != null)
        {
            level = themeInfo.m_RequiredLevel;
        }
        if (NewPlayer.MainPlayer.RoleAttr.Level < level)
        {
            // The required level goes in as the second tip argument.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_LevelLow", new string[2] { string.Empty, level.ToString() }));
            return;
        }
        if (type == StudioType.Lover)
        {
            if (!CoupleData.m_HasCouple)
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_NoCouple"));
                return;
            }
        }
        // isActive is the item's highlight, meaning it is the theme the server reported as the
        // player's own, so clicking it means enter instead of create.
        if (isActive)
        {
            GameMsg_C2S_TryEnterMyStudio req = new GameMsg_C2S_TryEnterMyStudio();
            req.m_StudioType = (byte)type;
            MainLogic.SendMsg(req);
        }
        else
        {
            // An open theme blocks creation unless it equals the clicked theme.
            if (m_StudioType != StudioType.None)
            {
                if (m_StudioType != type)
                {
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_HasOpenOther"));
                    return;
                }
            }
            // Reached when no studio is open or when the clicked theme equals the open one.
            SendCreateStudio(type);
        }
    }

    private void SendCreateStudio(StudioType sType)
    {
        // Kept in a field because OnYesCallBack takes no argument and must know which theme to
        // create.
        m_TempType = sType;
        CStudioThemeInfo themeInfo = StudioInfoMgr.GetThemeInfoByID((uint)sType);
        // A theme that needs no items is created at once, without a confirmation box.
        if (themeInfo.m_nRequiredItemCount == 0)
        {
            OnYesCallBack();
            return;
        }

        CItemBase item = NewPlayer.MainPlayer.RoleItem.GetItemByType(31020);
        ushort needNum = themeInfo.m_nRequiredItemCount;
        // With enough of item 31020 the player confirms spending it; otherwise the else branch
        // offers to buy it.
        if ((item != null) && (item.Count >= needNum))
        {
            TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Studio_CreateTips", new string[2] { string.Empty, themeInfo.m_nRequiredItemCount.ToString() }), OnYesCallBack);
        }
        else
        {
            string name = string.Empty;
            // If the item has no info entry, the tip shows an empty name.
            CItemInfo itemInfo = ItemDataMgr.GetByID(31020);
            if (itemInfo != null)
            {
                name = itemInfo.m_strName;
            }
            string tips = SystemTips.GetTipsContent("Signin_NoReSignCard", new string[2] { string.Empty, name });
            // The item id is passed boxed as uint, and OnGotoMallCart unboxes it as that same
            // type.
            TipsBoxControl.ShowYesNoTipsBox(tips, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, (uint)31020);
        }
    }

    private void OnGotoMallCart(object idObj)
    {
        // The unboxing cast needs the exact uint boxed at the call that shows the buy box.
        uint ID = (uint)idObj;

        int cartType = (int)CartControl.CartType.ClothCreate;

        List<uint> ids = new List<uint>();
        ids.Add(ID);

        CartControl.CallMallCart((CartControl.CartType)cartType, ids);
    }

    

    void OnYesCallBack()
    {
        GameMsg_C2S_CreateStudio req = new GameMsg_C2S_CreateStudio();
        // Sends the theme stored by the last SendCreateStudio call.
        req.m_nStudioType = (byte)m_TempType;
        MainLogic.SendMsg(req);
    }

    void OnBackBtnClickEvent()
    {
        // Leaving the building needs a current scene that has a WorldScene component; without one
        // the click does nothing.
        if (CSceneBehaviour.Current != null)
        {
            WorldScene ws = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (ws != null)
            {
                ws.LeaveBuilding(UIID);
            }
        }
    }

    #region 小引导相关

    private void ShowNewGuideArrow()
    {
        // Before GetNgtStudent the arrow points at the photo dock; at GetNgtStudent it points at
        // the return dock; later states show no arrow. Each case needs the GuidePhoto step.
        if (NewGuideData.m_GuideQuestState < (int)GuideQuestState.GetNgtStudent)
        {
            if (NeedShowGuide())
            {
                GuideArrowControl.AttachGuideArrow(m_NewGuidePhotoDock, GuideArrowDir.R2L);
            }
            return;
        }
        if (NewGuideData.m_GuideQuestState == (int)GuideQuestState.GetNgtStudent)
        {
            if (NeedShowGuide())
            {
                GuideArrowControl.AttachGuideArrow(m_NewGuideReturnDock, GuideArrowDir.L2R);
            }
            return;
        }
    }

    private void HideNewGuideArrow()
    {
        // The <= covers both states in which ShowNewGuideArrow may attach an arrow, and it
        // detaches only while the step is still GuidePhoto.
        if (NewGuideData.m_GuideQuestState <= (int)GuideQuestState.GetNgtStudent)
        {
            if (NeedShowGuide())
            {
                GuideArrowControl.DettachGuideArrow();
            }
            return;
        }
    }

    private bool NeedShowGuide()
    {
        return (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuidePhoto);
    }

    #endregion
}
