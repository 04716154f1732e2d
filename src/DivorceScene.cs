/*
 * Replays a stored list of divorce actions as a staged scene with a boy, a girl and optionally a
 * third character. PlayerEnterScene is a coroutine that moves each participant onto the scene's
 * stand points and loads the animation clips that every action needs. It then hides the main
 * player, fills a queue with the actions and plays the first one. Each call to
 * CheckNextDivorceAction dequeues one action, writes its date and text into the FSM and sends a
 * matching event. Once the queue is empty, it starts leaving the room. Loaded clip names are
 * recorded so ReleaseAllAnimation can remove and release them, and OnDestroy makes the main player
 * visible again.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Loader;
using System.Collections.Generic;

public class DivorceScene : MonoBehaviour
{
    private DivorceSceneBehaviour m_Scene = null;
    private PlayMakerFSM m_DivorceFSM = null;
    /// <summary>
    /// Pending actions in list order; emptied one per CheckNextDivorceAction call.
    /// </summary>
    private Queue<DivorceActionInfo> m_DivorceActionQue = new Queue<DivorceActionInfo>();
    private Animation m_BoyAni = null;
    private Animation m_GirlAni = null;
    private Animation m_ThirdAni = null;
    /// <summary>
    /// True while consecutive chat actions are being played; any non-chat action resets it.
    /// </summary>
    private bool m_IsTalking = false;
    /// <summary>
    /// Source clip names loaded by LoadAnimation, kept so ReleaseAllAnimation can undo every load.
    /// </summary>
    private List<string> m_AniNameList = new List<string>();

    void Awake()
    {
        m_Scene = this.gameObject.GetComponent<DivorceSceneBehaviour>();
        if (m_Scene != null)
        {
            // Every later call assumes these references were found; without a
            // DivorceSceneBehaviour they all stay null.
            m_DivorceFSM = m_Scene.DivorceCtrlFSM;
            m_BoyAni = m_Scene.StandBoyPlayer.GetComponent<Animation>();
            m_GirlAni = m_Scene.StandGirlPlayer.GetComponent<Animation>();
            m_ThirdAni = m_Scene.StandThirdPlayer.GetComponent<Animation>();
        }
    }

    void OnDestroy()
    {
        if (NewPlayer.MainPlayer != null)
        {
            // Undoes the IsToShow = false set at the end of PlayerEnterScene.
            NewPlayer.MainPlayer.IsToShow = true;   //离婚结束，恢复主角is show
        }
        m_DivorceActionQue.Clear();
        m_IsTalking = false;
        m_Scene = null;
        m_DivorceFSM = null;
        m_BoyAni = null;
        m_GirlAni = null;
        m_ThirdAni = null;
    }

    /// <summary>
    /// Appends to the queue without clearing it, so a second call would replay every action again.
    /// </summary>
    private void CollectAllDivorceAction()
    {
        int actionCount = DivorceData.m_AllDivorceActList.Count;
        for (int i = 0; i < actionCount; i++)
        {
            m_DivorceActionQue.Enqueue(DivorceData.m_AllDivorceActList[i]);
        }
    }

    /// <summary>
    /// Plays exactly one action per call; once the queue is empty it starts
    /// DivorceData.QuitDivorceRoom on MainGame instead.
    /// </summary>
    private void CheckNextDivorceAction()
    {
        if (m_DivorceActionQue.Count > 0)
        {
            DivorceActionInfo info = m_DivorceActionQue.Dequeue();
            if (info != null)
            {
                string eventName = string.Empty;
                // The action time is converted from seconds since 1970 and placed in FSM string
                // "t" before the event is sent, so the FSM can show it.
                string date = GlobalFunc.GetDateTimeByUnsignedInt32From1970(info.m_ActionDate).ToString("yyyy-MM-dd hh:mm");
                m_DivorceFSM.FsmVariables.GetFsmString("t").Value = date;
                switch (info.m_ActionType)
                {
                    // Only the first chat in a run turns on "chatcam". For example, chat, chat,
                    // gift, chat sets it true, false, then true again, because the gift resets
                    // m_IsTalking.
                    case 6: //聊天内容
                        if (!m_IsTalking)
                        {
                            m_IsTalking = true;
                            m_DivorceFSM.FsmVariables.GetFsmBool("chatcam").Value = true;
                        }
                        else
                        {
                            m_DivorceFSM.FsmVariables.GetFsmBool("chatcam").Value = false;
                        }
                        // Each event name matches the name the clip was registered under in
                        // LoadDivorceAnimation, for example "ChatBoy".
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "ChatBoy";
                            m_DivorceFSM.FsmVariables.GetFsmString("s2").Value = info.m_Content;
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "ChatGirl";
                            m_DivorceFSM.FsmVariables.GetFsmString("s2").Value = info.m_Content;
                        }
                        break;
                    case 7: //送礼
                        m_IsTalking = false;
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "GiftBoy";
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "GiftGirl";
                        }
                        break;
                    case 1: //提出请求离婚
                        m_IsTalking = false;
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "RequestDivorceBoy";
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "RequestDivorceGirl";
                        }
                        break;
                    case 2: //撤销离婚
                        m_IsTalking = false;
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "CancelDivorceBoy";
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "CancelDivorceGirl";
                        }
                        break;
                    case 3: //同意离婚
                        m_IsTalking = false;
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "AgreeDivorceBoy";
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "AgreeDivorceGirl";
                        }
                        break;
                    case 4: //强制离婚
                        m_IsTalking = false;
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "CompulsoryDivorceBoy";
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "CompulsoryDivorceGirl";
                        }
                        break;
                    case 5: //神秘男
                        m_IsTalking = false;
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "MarryWithOtherBoy";
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "MarryWithOtherGirl";
                        }
                        break;
                    // Type 8 sends the same events as type 5.
                    case 8: //神秘男-强制
                        m_IsTalking = false;
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Male)
                        {
                            eventName = "MarryWithOtherBoy";
                        }
                        if (GetSexType((Sex_Type)info.m_SenderSex, info.m_SenderID) == Sex_Type.Female)
                        {
                            eventName = "MarryWithOtherGirl";
                        }
                        break;
                    // For an unknown type, eventName stays empty and SendEvent still runs with it.
                    default:
                        m_IsTalking = false;
                        Debug.Log("Divorce Action Type Error");
                        break;
                }
                m_DivorceFSM.SendEvent(eventName);
            }
        }
        else
        {
            MainGame.maingame.StartCoroutine(DivorceData.QuitDivorceRoom());
        }
    }

    //获取人物性别类型
    private Sex_Type GetSexType(Sex_Type sexType, uint roleId)
    {
        if (DivorceData.m_SmallRoleId != 0)
        {
            if (roleId == DivorceData.m_SmallRoleId)
            {
                sexType = Sex_Type.Female;
            }
            else
            {
                sexType = Sex_Type.Male;
            }
        }
        return sexType;
    }
    /// <summary>
    /// 加载离婚场景中的人物动画
    /// </summary>
    IEnumerator LoadDivorceAnimation()
    {
        IEnumerator itor = null;
        List<DivorceActionInfo> actionInfoList = DivorceData.m_AllDivorceActList;
        int infoCount = actionInfoList.Count;
        for (int i = 0; i < infoCount; i++)
        {
            DivorceActionInfo actionfo = actionInfoList[i];
            if (actionfo != null)
            {
                string boyClipName = string.Empty;
                string girlClipName = string.Empty;
                string thirdClipName = string.Empty;
                string newName = string.Empty;
                if (actionfo.m_ActionType == 6)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_B_DUIHUA02";
                        girlClipName = "LH_G_DUIHUA02";
                        newName = "ChatBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        boyClipName = "LH_B_DUIHUA03";
                        girlClipName = "LH_G_DUIHUA03";
                        newName = "ChatGirl";
                    }
                }
                else if (actionfo.m_ActionType == 7)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_B_SONGLI";
                        girlClipName = "LH_G_SONGLI";
                        newName = "GiftBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        // When the girl gives the gift, the two clips are swapped, so the boy's
                        // Animation receives the "_G_" clip and the girl's receives the "_B_"
                        // clip.
                        boyClipName = "LH_G_SONGLI";
                        girlClipName = "LH_B_SONGLI";
                        newName = "GiftGirl";
                    }
                }
                else if (actionfo.m_ActionType == 1)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_B_QIANZI";
                        girlClipName = "LIHUN_STAND_G";
                        newName = "RequestDivorceBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        // In types 1, 5 and 8, the character who does not act gets a standing
                        // clip.
                        boyClipName = "LIHUN_STAND_B";
                        girlClipName = "LH_G_QIANZI";
                        newName = "RequestDivorceGirl";
                    }
                }
                else if (actionfo.m_ActionType == 2)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_B_FUHE";
                        girlClipName = "LH_G_FUHE";
                        newName = "CancelDivorceBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        boyClipName = "LH_B_FUHE";
                        girlClipName = "LH_G_FUHE";
                        newName = "CancelDivorceGirl";
                    }
                }
                else if (actionfo.m_ActionType == 3)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_B_JIESHU";
                        girlClipName = "LH_G_JIESHU";
                        newName = "AgreeDivorceBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        boyClipName = "LH_B_JIESHU";
                        girlClipName = "LH_G_JIESHU";
                        newName = "AgreeDivorceGirl";
                    }
                }
                else if (actionfo.m_ActionType == 4)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_B_QIANGZHI";
                        girlClipName = "LH_G_QIANGZHI";
                        newName = "CompulsoryDivorceBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        boyClipName = "LH_G_QIANGZHI";
                        girlClipName = "LH_B_QIANGZHI";
                        newName = "CompulsoryDivorceGirl";
                    }
                }
                else if (actionfo.m_ActionType == 5)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_SHENMINAN_B";
                        girlClipName = "LIHUN_STAND_G";
                        thirdClipName = "LH_SHENMINAN_G";
                        newName = "MarryWithOtherBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        boyClipName = "LIHUN_STAND_B";
                        girlClipName = "LH_SHENMINV_G";
                        thirdClipName = "LH_SHENMINV_B";
                        newName = "MarryWithOtherGirl";
                    }
                }
                else if (actionfo.m_ActionType == 8)
                {
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Male)
                    {
                        boyClipName = "LH_SHENMINAN_B";
                        girlClipName = "LIHUN_STAND_G";
                        thirdClipName = "LH_SHENMINAN_G";
                        newName = "MarryWithOtherBoy";
                    }
                    if (GetSexType((Sex_Type)actionfo.m_SenderSex, actionfo.m_SenderID) == Sex_Type.Female)
                    {
                        boyClipName = "LIHUN_STAND_B";
                        girlClipName = "LH_SHENMINV_G";
                        thirdClipName = "LH_SHENMINV_B";
                        newName = "MarryWithOtherGirl";
                    }
                }
                // An empty clip name means that character has no part in the action, as the third
                // character has outside types 5 and 8.
                if (!string.IsNullOrEmpty(boyClipName))
                {
                    itor = LoadAnimation(m_BoyAni, boyClipName, newName);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
                if (!string.IsNullOrEmpty(girlClipName))
                {
                    itor = LoadAnimation(m_GirlAni, girlClipName, newName);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
                if (!string.IsNullOrEmpty(thirdClipName))
                {
                    itor = LoadAnimation(m_ThirdAni, thirdClipName, newName);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                Debug.LogError("DivorceScene LoadDivorceAnimation failed.DivorceActionInfo can not be null.");
            }
        }
    }

    /// <summary>
    /// Does nothing when the Animation is null or already has a clip named clipName. Otherwise it
    /// loads the clip, records clipName for later release and adds the clip under newName. The name
    /// is recorded even if the loader returns no clip.
    /// </summary>
    private IEnumerator LoadAnimation(Animation ani, string clipName, string newName)
    {
        if (ani != null && ani.GetClip(clipName) == null)
        {
            IEnumerator itor = AnimationLoader.LoadSingleAnimation(clipName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_AniNameList.Add(clipName);
            AnimationClip aniClip = AnimationLoader.GetAnimationClip(clipName);
            if (aniClip != null)
            {
                ani.AddClip(aniClip, newName);
            }
        }
    }

    /// <summary>
    /// Removes and destroys the clip if the Animation still has one under clipName. It then
    /// releases the loader's copy whether or not a clip was found.
    /// </summary>
    void DestroyClip(Animation ani, string clipName)
    {
        if (ani != null)
        {
            AnimationClip aniClip = ani.GetClip(clipName);
            if (aniClip != null)
            {
                ani.RemoveClip(aniClip);
            }
            Destroy(aniClip);
        }
        AnimationLoader.ReleaseSignleAnimation(clipName);
    }

    /// <summary>
    /// Must be run as a coroutine to finish the set-up. The order matters: participants first, then
    /// clip loading, and only then the action queue. Calling CheckNextDivorceAction before
    /// CollectAllDivorceAction would find an empty queue and start leaving the room at once.
    /// </summary>
    public IEnumerator PlayerEnterScene(bool bNewStyle)
    {
        IEnumerator itor = null;

        NewPlayer malePlayer = DivorceData.m_MalePlayer.m_Player;
        if (malePlayer != null)
        {
            Transform standTran = m_Scene.StandBoyPlayer;
            if (bNewStyle)
            {
                // bNewStyle switches the source player to the Divorce style before it is copied
                // onto the stand object.
                malePlayer.CurrentStyle = PlayerStyleType.Divorce;
            }
            if (standTran != null)
            {
                standTran.gameObject.SetActive(true);
                // Copies the player onto the scene's stand object first, and only afterwards
                // destroys the source data, so the copy is taken from a live player.
                itor = DivorceData.ReplacePlayer(malePlayer, standTran.gameObject, PhysicsType.Player);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                itor = DivorceData.DestroyPlayer(DivorceData.m_MalePlayer);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        NewPlayer femalePlayer = DivorceData.m_FemalePlayer.m_Player;
        if (femalePlayer != null)
        {
            Transform standTran = m_Scene.StandGirlPlayer;
            if (bNewStyle)
            {
                femalePlayer.CurrentStyle = PlayerStyleType.Divorce;
            }
            if (standTran != null)
            {
                standTran.gameObject.SetActive(true);
                itor = DivorceData.ReplacePlayer(femalePlayer, standTran.gameObject, PhysicsType.Player);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                itor = DivorceData.DestroyPlayer(DivorceData.m_FemalePlayer);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        // The third stand point is filled only when the stored actions call for a third character.
        if (DivorceData.m_NeedThirdPlayer)
        {
            NewPlayer thirdPlayer = DivorceData.m_ThirdPlayer.m_Player;
            if (thirdPlayer != null)
            {
                Transform standTran = m_Scene.StandThirdPlayer;
                if (bNewStyle)
                {
                    thirdPlayer.CurrentStyle = PlayerStyleType.Divorce;
                }
                if (standTran != null)
                {
                    standTran.gameObject.SetActive(true);
                    itor = DivorceData.ReplacePlayer(thirdPlayer, standTran.gameObject, PhysicsType.Player);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                    itor = DivorceData.DestroyPlayer(DivorceData.m_ThirdPlayer);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
        }

        itor = LoadDivorceAnimation();
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (NewPlayer.MainPlayer != null)
        {
            // Hides the main player during the replay; OnDestroy shows it again.
            NewPlayer.MainPlayer.IsToShow = false;
        }
        if (m_Scene.UIRoot != null)
        {
            GlobalFunc.SetFont(m_Scene.UIRoot);
        }
        CollectAllDivorceAction();
        CheckNextDivorceAction();
    }

    /// <summary>
    /// Stops playback before removing clips so no clip is destroyed while it plays. The boy and
    /// girl Animations are each cleared of every recorded name. The list is emptied afterwards so a
    /// second call releases nothing.
    /// </summary>
    public void ReleaseAllAnimation()
    {
        if (m_BoyAni != null)
        {
            m_BoyAni.Stop();
            int count = m_AniNameList.Count;
            for (int i = 0; i < count; i++)
            {
                DestroyClip(m_BoyAni, m_AniNameList[i]);
            }
        }
        if (m_GirlAni != null)
        {
            m_GirlAni.Stop();
            int count = m_AniNameList.Count;
            for (int i = 0; i < count; i++)
            {
                DestroyClip(m_GirlAni, m_AniNameList[i]);
            }
        }
        m_AniNameList.Clear();
    }
}
