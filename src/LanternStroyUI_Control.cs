/*
 * Plays a Lantern story dialogue between NPCs and the main player. On show it takes a
 * LanternStroyWndParam, builds one NPC model per ID in LanternData.m_StroyNpcList over several
 * frames, and then shows the first line. Each click moves through LanternData.m_StroyLineList,
 * showing the speaker's name, the line text and a half-body camera view of the speaker. Going past
 * the last line, or pressing skip, ends the story. The story type then decides where to go: back
 * to the calling window, to the world and zone windows, or to a zone info request whose reply
 * opens the world window. Hiding clears the labels and destroys the NPC models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Lantern;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

/// <summary>
/// The story type picks the exit route in OnClickSkipBtn. m_UIFrom is the window returned to after
/// a stardust story, and m_Param is passed on to the zone window for first-stage and after-stage
/// stories.
/// </summary>
public class LanternStroyWndParam
{
    public byte m_StroyType = 0;//剧情类型
    public byte m_ZoneID = 0;//区域编号
    public byte m_StageID = 0;//关卡编号
    public UIWnd m_UIFrom = null;
    public LanternZoneWndParam m_Param = null;
}

public class LanternStroyUI_Control : UIWnd	// UIWnd
{
    #region 序列化参数

    [SerializeField]
    UILabel m_NpcName;

    [SerializeField]
    UILabel m_StroyLine;

    [SerializeField]
    Camera m_ShowCamera;

    [SerializeField]
    Transform m_NpcShowBoxTL;

    [SerializeField]
    Transform m_NpcShowBoxBR;

    [SerializeField]
    Transform m_PlayerShowBoxTL;

    [SerializeField]
    Transform m_PlayerShowBoxBR;

    #endregion

    #region 界面参数

    LanternStroyWndParam m_Param;

    /// <summary>
    /// The speaker shown now, which may be the main player. The main player is not in m_NpcDic, so
    /// DestroyNpc removes only its camera.
    /// </summary>
    private NewPlayer curNpc = null;
    /// <summary>
    /// Index into LanternData.m_StroyLineList; it starts at 0 and goes up by one per click.
    /// </summary>
    private int m_LineIndex = 0;
    /// <summary>
    /// Keyed by NPC ID. Each ID in the NPC list must be unique, since Dictionary.Add throws on a
    /// repeated key.
    /// </summary>
    private Dictionary<byte, NewPlayer> m_NpcDic = new Dictionary<byte, NewPlayer>();

    #endregion

    #region 网络消息回包处理

    // 生命周期
    private void Start()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SendInstanceZoneInfo, OnGetInstanceZoneInfo);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SendInstanceZoneInfoFail, OnGetInstanceZoneInfoFail);
    }

    #endregion

    #region UI相关

    // 当界面显示时
    public override void OnShowWnd(WndData wndData)
    {
        // Without ExData nothing is prepared and ReadyShow is not set on this path.
        if (wndData != null && wndData.ExData != null)
        {
            m_Param = (LanternStroyWndParam)wndData.ExData;
            
            base.StartCoroutine(PrepareNpc());
        }
    }

    // 当界面隐藏时
    public override void OnHideWnd()
    {
        m_NpcName.text = string.Empty;
        m_StroyLine.text = string.Empty;

        DestroyNpc();

        base.OnHideWnd();
    }

    // 点击跳过故事
    void OnClickSkipBtn()
    {
        LanternData.ClearLanternStoryData();

        // The story data is cleared before routing, for every story type.
        if (m_Param.m_StroyType == (byte)LanternStoryType.LST_RESTORESTARDUST)
        {
            LanternData.m_StarDustStroy = false;

            // A stardust story returns to the window that opened it, passing the story type and
            // this window's ID.
            UIMgr.ShowUISync(m_Param.m_UIFrom.UIID, m_Param.m_StroyType, UIID);
        }
        else if (m_Param.m_StroyType == (byte)LanternStoryType.LST_PASSZONE)
        {
            // A zone-pass story marks the chosen zone's story as seen and then requests the zone
            // info. The world window opens only in OnGetInstanceZoneInfo.
            var info = LanternData.GetZoneBriefInfoByIndex(LanternData.m_ChoosedZone);
            if (info != null)
            {
                info.m_HasStory = false;
            }
           
            var msg = new GameMsg_C2S_RequestInstanceZoneInfo();
            msg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
            msg.m_ZoneIndex = LanternData.m_ChoosedZone;
            MainLogic.SendMsg(msg);

            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_SendInstanceZoneInfo,GameMsgType.MSG_S2C_SendInstanceZoneInfoFail);
        }
        else if (m_Param.m_StroyType == (byte)LanternStoryType.LST_FIRSTSTAGE)
        {
            // A first-stage story marks the stage's story as seen by m_StageID, then opens the
            // world window and then the zone window with the stored zone param.
            var info = LanternData.GetStageBriefInfoByIndex(m_Param.m_StageID);
            if (info != null)
            {
                info.m_HasStory = false;
            }

            UIMgr.ShowUISync(UIFlag.UI_LanternWorld, null);
            UIMgr.ShowUISync(UIFlag.UI_LanternZone, m_Param.m_Param , UIID);
        }
        else if (m_Param.m_StroyType == (byte)LanternStoryType.LST_AFTERSTAGE)
        {
            // An after-stage story reopens the world and zone windows with the param stored by the
            // score window. Any other story type only clears the story data.
            UIMgr.ShowUISync(UIFlag.UI_LanternWorld, null);
            UIMgr.ShowUISync(UIFlag.UI_LanternZone, m_Param.m_Param, UIID);
        }
    }

    void OnClickNext()
    {
        m_LineIndex++;
        SetLine(m_LineIndex);
    }

    private void PrepareLine()
    {
        // 设置故事线
        m_LineIndex = 0;
        SetLine(m_LineIndex);
    }

    private void SetLine(int index)
    {
        // An index past the end ends the story. For example, with 3 lines the third click sets
        // index 3 and calls OnClickSkipBtn; with an empty list, PrepareLine ends it at once.
        if (index >= 0 && index < LanternData.m_StroyLineList.Count)
        {
            LanternStroyInfo stroyInfo = LanternData.m_StroyLineList[index];

            if (stroyInfo != null)
            {
				// All half-body cameras are removed before the next speaker is drawn, so only one
				// view shows at a time.
				if (curNpc != null)
				{
					curNpc.DestroyUIHalfBodyCamera();
				}
				foreach(var itor in m_NpcDic)
				{
                    itor.Value.DestroyUIHalfBodyCamera();
				}

                var item_name = string.Empty;
                // A non-zero ID is an NPC and uses the NPC colours. If its info is missing or it
                // is not in m_NpcDic, the name stays empty and curNpc keeps the previous speaker.
                if (stroyInfo.m_NpcID != 0)
                {
                    var npc = LanternMgr.GetLanternNpcInfoByID(stroyInfo.m_NpcID);
                    if (npc != null)
                    {
                        // The text is (95, 245, 255) with a (0, 30, 108) outline, each channel
                        // divided by 255.
                        m_NpcName.color = new Color(95 / 255f, 245 / 255f, 1, 1);
                        m_NpcName.effectColor = new Color(0, 30 / 255f, 108 / 255f, 1);
                        m_StroyLine.color = new Color(95 / 255f, 245 / 255f, 1, 1);
                        m_StroyLine.effectColor = new Color(0, 30 / 255f, 108 / 255f, 1);


                        item_name = npc.m_NpcName;

                        if (m_NpcDic.ContainsKey(stroyInfo.m_NpcID))
                        {
                            curNpc = m_NpcDic[stroyInfo.m_NpcID];
                        }
                    }
                }
                else if (stroyInfo.m_NpcID == 0)
                {
                    // ID 0 is the main player, who speaks in white text with a black outline.
                    m_NpcName.color = Color.white;
                    m_NpcName.effectColor = Color.black;
                    m_StroyLine.color = Color.white;
                    m_StroyLine.effectColor = Color.black;

                    item_name = NewPlayer.MainPlayer.RoleAttr.RoleName;
                    this.curNpc = NewPlayer.MainPlayer;
                }

                m_NpcName.text = item_name;
                
                if (curNpc != null)
                {
                    // NPCs are framed in the NPC box with last argument 5, and the main player in
                    // the player box with -5.
                    if(!curNpc.IsMainRole)
                    {
                        curNpc.CreateUIHalfBodyCamera(m_NpcShowBoxTL.position, m_NpcShowBoxBR.position, m_ShowCamera, 5);
                    }
                    else
                    { 
                        curNpc.CreateUIHalfBodyCamera(m_PlayerShowBoxTL.position, m_PlayerShowBoxBR.position, m_ShowCamera, -5);
                    }
				}
                m_StroyLine.text = stroyInfo.m_StroyLine;
            }
        }
        else
        {
            OnClickSkipBtn();
        }
    }

    IEnumerator PrepareNpc()
    {
		IEnumerator itor = null;
        // Models are built in turn, each waiting for its physics coroutine to finish. IDs with no
        // NPC info are skipped.
        var npcList = LanternData.m_StroyNpcList;
		var npcListCount = npcList.Count;
		for(int i = 0;i < npcListCount;i++)
		{
			var id = npcList[i];
            var npcInfo = LanternMgr.GetLanternNpcInfoByID(id);
			if(npcInfo != null)
			{                
    			NewPlayer npc = null;
				var attr = new BriefAttr();
				attr.m_strRoleName = npcInfo.m_NpcName ;
                var sex = npcInfo.m_NpcSex;
                // Sex value 1 makes a male model; any other value makes a female one.
                if (sex == 1)
                {
                    attr.m_bIsBoy = true;
                }
                else
                {
                    attr.m_bIsBoy = false;
                }
				npc = NewPlayer.CreateLogic(attr, true);

				itor = npc.CreatePhysics(false, PhysicsType.NPCLantern, id);
				while (itor.MoveNext())
				{
					yield return null;
				}

				var vec = npc.transform.position;
				// Places models apart along x by ID; for example, ID 3 stands at x = 30.
				vec.x = id * 10;
				npc.transform.position = vec;
                m_NpcDic.Add(id , npc);
			}
		}        

        // 设置故事线
        PrepareLine();

        // 准备显示
        ReadyShow = true;
    }

    /// <summary>
    /// Clears the current speaker's camera and starts each NPC's destroy coroutine on
    /// MainGame.maingame. The dictionary is emptied so the next show starts fresh.
    /// </summary>
    private void DestroyNpc()
    {
        if (curNpc != null)
        {
            curNpc.DestroyUIHalfBodyCamera();
            curNpc = null;
        }

        foreach (var itor in m_NpcDic)
        {
            var npc = itor.Value;
            MainGame.maingame.StartCoroutine(npc.DestroyPlayer());
        }

        m_NpcDic.Clear();
    }

    // 当获取战区信息返回
    private void OnGetInstanceZoneInfo(GameMsgBase msg)
    {
        // Opens the world window with the story type and this window's ID.
        UIMgr.ShowUISync(UIFlag.UI_LanternWorld, m_Param.m_StroyType , UIID);
    }
    
    // 当获取战区信息返回
    private void OnGetInstanceZoneInfoFail(GameMsgBase msg)
    {
        // The server's error string is used as the tip key; the story window stays open.
        var recvMsg = (GameMsg_S2C_SendInstanceZoneInfoFail)msg;
        var content = SystemTips.GetTipsContent(recvMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(content);
    }

    #endregion
}
