/*
 * Controls the novice teaching window. On Start it becomes the Target of the scene's teaching
 * behaviour and registers a handler for the select-face result; on destroy it clears that Target.
 * Choosing a new style looks up starter clothes for that style and the player's sex, then asks the
 * scene object to put them on through SendMessage. When the welcome narration ends, the chosen
 * style goes to the server and a wait starts for the reply. Then a dance-complete message is sent
 * and a coroutine switches to the guide in Osu mode.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Guide;
using PrideLor.Client.Network.SystemSetting;

public class NoviceTeachContr : UIWnd
{
    /// <summary>
    /// Found on the current scene object in Start. If the scene has no such component it stays null
    /// and Target is never set or cleared.
    /// </summary>
    private NoviceTeachSceneBehaviour m_behaviour = null;
    /// <summary>
    /// Starts at 0, so a first OnSelectStyle(0) changes nothing and tries on no clothes.
    /// OnSelectStyle(2) stores 2 and fetches that style's clothes.
    /// </summary>
    private int m_SelectStyle = 0;

    private void Start()
    {
        m_behaviour = CSceneBehaviour.Current.gameObject.GetComponent<NoviceTeachSceneBehaviour>();
        if(m_behaviour != null)
        {
            m_behaviour.Target = gameObject;
        }

        NetObserver.AddNetMsgProcessor((int)GameMsgType.MsG_S2C_SelectFaceRes, new NetMsgProcessor(OnSelcetFaceResult));
    }

    public override void OnDestroyEx()
    {
        if (m_behaviour != null)
        {
            m_behaviour.Target = null;
        }

        base.OnDestroyEx();
    }


    /// <summary>
    /// 前置语音讲解完成
    /// </summary>
    private void OnWelcomEndEvent()
    {
        // The style is sent first, so the wait on MsG_S2C_SelectFaceRes starts before the guide
        // switch begins.
        SendMsgToServer(m_SelectStyle);
        SwitchToGuide();
    }


    /// <summary>
    /// 风格选择
    /// </summary>
    /// <param name="styleIndex"></param>
    void OnSelectStyle(int styleIndex)
    {
        if (m_SelectStyle != styleIndex)
        {
            m_SelectStyle = styleIndex;
            // The clothing ids depend on both the style and the main player's sex. A null or empty
            // list leaves the current outfit unchanged.
            List<uint> lstCloth = SystemManager.SysMgr.GetFresherCloth(styleIndex, NewPlayer.MainPlayer.RoleAttr.IsBoy);
            if (lstCloth != null && lstCloth.Count > 0)
            {
                TryOnCloth(lstCloth);
            }
        }

    }

    /// <summary>
    /// 切换到Guide
    /// </summary>
    private void SwitchToGuide()
    {
        GameMsg_C2S_CompleteDanceAni msg = new GameMsg_C2S_CompleteDanceAni();
        MainLogic.SendMsg(msg);

        // The coroutine runs on MainGame.maingame rather than on this window, so it is not stopped
        // if this window is destroyed.
        MainGame.maingame.StartCoroutine(MainLogic.SwitchToGuide(SongMode.Osu, true));
    }

    /// <summary>
    /// 试穿服装
    /// </summary>
    /// <param name="clothList"></param>
    private void TryOnCloth(List<uint> clothList)
    {
        GameObject objScene = CSceneBehaviour.Current.gameObject;
        if (objScene != null)
        {
            // SendMessage reaches any component on the scene object with a method named
            // MainPlayerTryOnCloth, such as NoviceTeachScene's. DontRequireReceiver means no error
            // is raised if none exists.
            objScene.SendMessage("MainPlayerTryOnCloth",
                                 clothList,
                                 SendMessageOptions.DontRequireReceiver);
        }
    }


    /// <summary>
    /// 发送选择风格到服务器
    /// </summary>
    /// <param name="styleIndex"></param>
    private void SendMsgToServer(int styleIndex)
    {
        GameMsg_C2S_SelectFace msg = new GameMsg_C2S_SelectFace();
        // The index is narrowed to a byte, so 256 would be sent as 0.
        msg.m_style = (byte)styleIndex;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(GameMsgType.MsG_S2C_SelectFaceRes);
    }

    private void OnSelcetFaceResult(GameMsgBase msg)
    {
    }

    /// <summary>
    /// 释放卡通UI
    /// </summary>
    private void ReleaseCartoonTexture()
    {
        // This reads from m_behaviour, so it needs the behaviour that Start found.
        NoviceUITexture[] arrayCartoon = m_behaviour.ArrayCartoon;
        for (int i = 0; i < arrayCartoon.Length; ++i)
        {
            if (arrayCartoon[i] != null)
            {
                if (arrayCartoon[i].m_UITexture != null)
                {
                    arrayCartoon[i].m_UITexture.mainTexture = null;
                }
                // The texture is released under the same plain name that LoadCartoonTexture
                // loaded.
                UIWndLoader.ReleaseTexture(arrayCartoon[i].m_strTexName);
            }
        }
    }

    /// <summary>
    /// 释放展示UI
    /// </summary>
    private void ReleaseStyleTexture()
    {
        NoviceUITexture[] arrayStyle = m_behaviour.ArrayStyle;
        string texName = string.Empty;
        for (int i = 0; i < arrayStyle.Length; ++i)
        {
            if (arrayStyle[i] != null)
            {
                // The name gets the same sex prefix used when loading. For example, a boy prefix
                // "b_" and entry "s1" give "b_s1", so the right cached texture is released.
                texName = GetStyleName(arrayStyle[i].m_strTexName,
                                       NewPlayer.MainPlayer.RoleAttr.IsBoy,
                                      m_behaviour.BoyStyleTexNamePrefix,
                                      m_behaviour.GirlStyleTexNamePrefix);
                if (arrayStyle[i].m_UITexture != null)
                {
                    // The UITexture's reference is cleared before the texture is released by name.
                    arrayStyle[i].m_UITexture.mainTexture = null;
                }
                UIWndLoader.ReleaseTexture(texName);
            }
        }
    }

    /// <summary>
    /// 获取风格图片名字
    /// </summary>
    /// <param name="end"></param>
    /// <param name="isBoy"></param>
    /// <returns></returns>
    private string GetStyleName(string end, bool isBoy, string boyPrefix, string girlPrefix)
    {
        // Only the prefix depends on isBoy. With isBoy false, girl prefix "g_" and end "s2" give
        // "g_s2".
        return isBoy ? boyPrefix + end : girlPrefix + end;
    }
}
