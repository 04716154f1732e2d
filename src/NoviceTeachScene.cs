/*
 * Runs the novice teaching scene from a component on the scene object. Awake caches the teaching
 * and scene behaviours, and Start fixes the camera. PlayerEnterScene is a coroutine that sets up
 * the teacher, dresses and then hides the main player, loads the cartoon and style textures, fills
 * the PlayMaker FSM variables and starts the welcome. Each inner enumerator is drained with
 * MoveNext, yielding null after each step, so every stage ends before the next begins. Outfit
 * try-ons arrive through MainPlayerTryOnCloth. StopNoviceTeach halts the audio, FSMs and UI, and
 * OnDestroy makes the main player visible again.
 */
using UnityEngine;
using PrideLor.Client;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Guide;
using PrideLor.Client.Network.SystemSetting;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 新手教程场景
/// </summary>
public class NoviceTeachScene : MonoBehaviour
{
    /// <summary> 新手教程场景-Behaviour </summary>
    private NoviceTeachSceneBehaviour m_TeachSceneBehaviour = null;
    /// <summary> 舞者位置 </summary>
    private int[] m_DancerStagePos;
    /// <summary>
    /// Cached in Awake; Start calls CameraFixed on it, so it must be on this same object.
    /// </summary>
    private CSceneBehaviour m_SceneBehaviour = null;
    private PlayMakerFSM[] m_DanceEffects = null;

    private void Awake()
    {
        // Both lookups use this object. Awake runs before Start, so Start can already use
        // m_SceneBehaviour.
        m_TeachSceneBehaviour = gameObject.GetComponent<NoviceTeachSceneBehaviour>();
        m_SceneBehaviour = gameObject.GetComponent<CSceneBehaviour>();
    }

    private void Start() 
    {
        m_SceneBehaviour.CameraFixed(true);
    }

    
    /// <summary>
    /// 模特走上指定位置，开始变性换装
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayerEnterScene()
    {
        IEnumerator itor = null;

        //1、创建老师
        NovicePlayer teacherPlayer = NoviceTeachData.CreateTeacher();
        {
            // The stand object is switched on before ReplacePlayer works with it.
            m_TeachSceneBehaviour.StandNpcPlayer[0].gameObject.SetActive(true);
            itor = NoviceTeachData.ReplacePlayer(teacherPlayer.m_Player, m_TeachSceneBehaviour.StandNpcPlayer[0].gameObject, PhysicsType.NPCGuide);
            while (itor.MoveNext()) yield return null;

            itor = NoviceTeachData.DestroyPlayer(teacherPlayer);
            while (itor.MoveNext()) yield return null;
        }


        //2、换装  
        {
            // The main player's stand object is switched on before ReplacePlayer uses it.
            m_TeachSceneBehaviour.StandMainPlayer.gameObject.SetActive(true);
            itor = NoviceTeachData.ReplacePlayer(NewPlayer.MainPlayer, m_TeachSceneBehaviour.StandMainPlayer.gameObject, PhysicsType.Player);
            while (itor.MoveNext()) yield return null;
        }

        //3、加载图片
        {
            // Cartoon textures are loaded fully before the style textures.
            itor = LoadCartoonTexture();
            while (itor.MoveNext()) yield return null;

            itor = LoadStyleTexture();
            while (itor.MoveNext()) yield return null;
        }

        //4、隐藏自己模型
        {
            if (NewPlayer.MainPlayer != null)
            {
                // Hidden here; OnDestroy sets it back to true.
                NewPlayer.MainPlayer.IsToShow = false;
            }
            m_TeachSceneBehaviour.StandMainPlayer.gameObject.SetActive(false);
        }

        //设置FMS
        {
            // The FSM variables are filled after loading and before StartWelcome, so the welcome
            // flow sees isBoy and every title text already set.
            SetSex(m_TeachSceneBehaviour.NoviceTeachCtrlFsm);
            SetNoviceTeachTitles(m_TeachSceneBehaviour.NameFSM);
        }

        m_TeachSceneBehaviour.StartWelcome();
    }

    /// <summary>
    /// 主角试穿服装
    /// </summary>
    /// <param name="ids"></param>
    private void MainPlayerTryOnCloth(List<uint> ids)
    {
        // Starts the coroutine on this component. NoviceTeachContr reaches it by name through
        // SendMessage.
        StartCoroutine(TryOnCloth(ids));
    }


    private IEnumerator TryOnCloth(List<uint> ids)
    {
        // The loading display covers the whole try-on and is hidden only after the FSM event is
        // sent.
        LoadingControl.ShowLoading(true);

        IEnumerator itor = NoviceTeachData.TryCloth(ids);
        while (itor.MoveNext()) yield return null;

        // Tells the control FSM that the outfit is finished.
        m_TeachSceneBehaviour.NoviceTeachCtrlFsm.SendEvent("finish_cloth");

        LoadingControl.ShowLoading(false);
    }

    private void OnDestroy()
    {
        //还原模型显示
        if (NewPlayer.MainPlayer != null)
        {
            // Undoes the hiding done in PlayerEnterScene.
            NewPlayer.MainPlayer.IsToShow = true;
        }
    }

    /// <summary>
    /// 设置性别
    /// </summary>
    /// <param name="fsm"></param>
    private void SetSex(PlayMakerFSM fsm)
    {
        if (fsm != null)
        {
            // The FSM's isBoy bool is set from the main player's sex.
            fsm.FsmVariables.GetFsmBool("isBoy").Value = NewPlayer.MainPlayer.RoleAttr.IsBoy;
        }
    }


    /// <summary>
    /// 设置新手教程title
    /// </summary>
    private void SetNoviceTeachTitles(PlayMakerFSM fsm)
    {
        if (fsm != null)
        {
            // The font is applied to the UI object before the subtitle texts are set.
            GlobalFunc.SetFont(m_TeachSceneBehaviour.UIObject.gameObject);

            string NpcName = SystemTips.GetTipsContent("Guide_NpcName");
            string playerName = NewPlayer.MainPlayer.RoleAttr.RoleName;

            // Each subtitle gets an argument array with an empty first entry and a name second.
            // txt1, txt2 and txt4 get the NPC name; txt3 gets the player's role name.
            fsm.FsmVariables.GetFsmString("txt1").Value = SystemTips.GetTipsContent("NoviceTeach_Subtitle_1", new string[] { string.Empty, NpcName });
            fsm.FsmVariables.GetFsmString("txt2").Value = SystemTips.GetTipsContent("NoviceTeach_Subtitle_2", new string[] { string.Empty, NpcName });
            fsm.FsmVariables.GetFsmString("txt3").Value = SystemTips.GetTipsContent("NoviceTeach_Subtitle_3", new string[] { string.Empty, playerName });
            fsm.FsmVariables.GetFsmString("txt4").Value = SystemTips.GetTipsContent("NoviceTeach_Subtitle_4", new string[] { string.Empty, NpcName });

            // The boy and girl style texts are both filled, whatever the player's sex.
            fsm.FsmVariables.GetFsmString("boy-q1").Value = SystemTips.GetTipsContent("NoviceTeach_StyleBoy_1");
            fsm.FsmVariables.GetFsmString("boy-q2").Value = SystemTips.GetTipsContent("NoviceTeach_StyleBoy_2");
            fsm.FsmVariables.GetFsmString("boy-q3").Value = SystemTips.GetTipsContent("NoviceTeach_StyleBoy_3");
            fsm.FsmVariables.GetFsmString("girl-q1").Value = SystemTips.GetTipsContent("NoviceTeach_StyleGirl_1");
            fsm.FsmVariables.GetFsmString("girl-q2").Value = SystemTips.GetTipsContent("NoviceTeach_StyleGirl_2");
            fsm.FsmVariables.GetFsmString("girl-q3").Value = SystemTips.GetTipsContent("NoviceTeach_StyleGirl_3");

        }
    }

    /// <summary>
    /// 停止新手教程
    /// </summary>
    public void StopNoviceTeach()
    {
        // Only an AudioSource on this object is stopped.
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.Stop();
        }

        if (m_TeachSceneBehaviour != null)
        {
            // Both FSMs are disabled and the UI is hidden, but only when the teaching behaviour
            // was found.
            m_TeachSceneBehaviour.NameFSM.enabled = false;
            m_TeachSceneBehaviour.NoviceTeachCtrlFsm.enabled = false;
            m_TeachSceneBehaviour.UIObject.SetActive(false);
        }
    }


    /// <summary>
    /// 读取卡通图片
    /// </summary>
    /// <returns></returns>
	private IEnumerator LoadCartoonTexture()
    {
        IEnumerator itor = null;
        // Each non-null entry is loaded by name and then fetched. If the texture comes back null,
        // or there is no UITexture, the entry is left unchanged.
        NoviceUITexture[] arrayCartoon = m_TeachSceneBehaviour.ArrayCartoon;
        for (int i = 0; i < arrayCartoon.Length; ++i)
        {
            if (arrayCartoon[i] != null)
            {
                itor = UIWndLoader.LoadTexture(arrayCartoon[i].m_strTexName);
                while (itor.MoveNext()) yield return null;

                Texture tex = UIWndLoader.GetTexture(arrayCartoon[i].m_strTexName);
                if (tex != null && arrayCartoon[i].m_UITexture != null)
                {
                    arrayCartoon[i].m_UITexture.mainTexture = tex;
                }
            }
        }
    }

    /// <summary>
    /// 读取款式图片
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadStyleTexture()
    {
        IEnumerator itor = null;
        NoviceUITexture[] arrayStyle = m_TeachSceneBehaviour.ArrayStyle;
        string texName = string.Empty;
        for (int i = 0; i < arrayStyle.Length; ++i)
        {
            if (arrayStyle[i] != null)
            {
                // The sex prefix is added to the entry name, matching the name ReleaseStyleTexture
                // in NoviceTeachContr rebuilds when releasing.
                texName = GetStyleName(arrayStyle[i].m_strTexName,
                                       NewPlayer.MainPlayer.RoleAttr.IsBoy,
                                       m_TeachSceneBehaviour.BoyStyleTexNamePrefix,
                                       m_TeachSceneBehaviour.GirlStyleTexNamePrefix);

                itor = UIWndLoader.LoadTexture(texName);
                while (itor.MoveNext()) yield return null;

                Texture tex = UIWndLoader.GetTexture(texName);
                if (tex != null && arrayStyle[i].m_UITexture != null)
                {
                    arrayStyle[i].m_UITexture.mainTexture = tex;
                    arrayStyle[i].m_UITexture.MakePixelPerfect(); //让贴图尺寸与UI尺寸保持一致
                }
            }
        }
    }

    /// <summary>
    /// 获取风格图片名字
    /// </summary>
    /// <param name="end"></param>
    /// <param name="isBoy"></param>
    /// <returns></returns>
    private string GetStyleName(string end,bool isBoy,string boyPrefix,string girlPrefix)
    {
        // Only the prefix depends on isBoy. With isBoy true, boy prefix "b_" and end "s3" give
        // "b_s3".
        return isBoy ? boyPrefix + end : girlPrefix + end;
    }

}
