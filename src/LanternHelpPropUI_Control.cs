using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

/// <summary>
/// Before a lantern stage is danced (UI_LanternHelpProp): the chosen stage, the crystals it takes
/// and the help props of the lantern (LanternData.m_StageHelpPropList) with how many of each the
/// player holds. Start enters the stage.
/// </summary>
public class LanternHelpPropUI_Control : UIWnd
{
    [SerializeField]
    private UILabel m_LabelStageName;
    [SerializeField]
    private UILabel m_LabelCrystal;
    [SerializeField]
    private UISimpleGrid m_PropGrid;
    // A prop of the list (a template): its m_LabelName and m_LabelCount.
    [SerializeField]
    private GameObject m_PropPrefab;

    private List<GameObject> m_Props = new List<GameObject>();

    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);

        // With no stage chosen (out of the lantern) the stage's name and crystals stay blank.
        LanternZoneStageCompleteInfo stage = LanternData.m_CurStageInfo;
        m_LabelStageName.text = (stage != null) ? stage.m_SongName : string.Empty;
        m_LabelCrystal.text = (stage != null) ? SystemTips.GetTipsContent("Lantern_Count", new string[] { string.Empty, stage.m_CrystalNeed.ToString(), LanternData.m_CurCrystalCount.ToString() }) : string.Empty;

        for (int i = 0; i < LanternData.m_StageHelpPropList.Count; i++)
        {
            GameObject go;
            if (i < m_Props.Count)
            {
                go = m_Props[i];
            }
            else
            {
                go = (GameObject)Instantiate(m_PropPrefab);
                m_PropGrid.AddItemToGrid(go);
                m_Props.Add(go);
            }
            go.SetActive(true);
            uint nItemType = LanternData.m_StageHelpPropList[i];
            CItemInfo info = ItemDataMgr.GetByID(nItemType);
            go.transform.Find("m_LabelName").GetComponent<UILabel>().text = (info != null) ? info.m_strName : string.Empty;
            go.transform.Find("m_LabelCount").GetComponent<UILabel>().text = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(nItemType).ToString();
        }
        for (int i = LanternData.m_StageHelpPropList.Count; i < m_Props.Count; i++)
        {
            m_Props[i].SetActive(false);
        }
    }

    void OnClickStartBtn()
    {
        UIMgr.HideUI(UIID);

        // From the stage's result the room left is destroyed first, as a replay does.
        RoomData.DestroyRoom();

        GameMsg_C2S_RequestEnterStage msg = new GameMsg_C2S_RequestEnterStage();
        msg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
        if (LanternData.m_CurZoneInfo != null)
        {
            msg.m_ZoneIndex = LanternData.m_CurZoneInfo.m_ZoneIndex;
        }
        msg.m_StageIndex = LanternData.m_ChoosedStage;
        MainLogic.SendMsg(msg);

        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_EnterStageSuc, GameMsgType.MSG_S2C_EnterStageFail);
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }
}
