/*
 * Builds the indoor wedding ceremony from the shared wedding room data. PlayerEnterScene is a
 * coroutine. A first pass over the guest list notes whether a best man and a bridesmaid exist. A
 * second pass picks a stand transform for each player by role and swaps that player onto the stand
 * object. It then adds an NPC minister if none is present, removes the outdoor wedding players and
 * hides the main player and pet. Last, it loads the bless effect, sets names and subtitles and
 * starts the wedding. Update keeps the effect between groom and bride, and OnDestroy shows the
 * main player and pet again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.Wedding;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;

public class WeddingInScene : MonoBehaviour
{
    private WeddingSceneBehaviour m_Scene;
    /// <summary>
    /// Set by LoadWeddingSceneEffect; Update does nothing until this and both root bones are set.
    /// </summary>
    private Transform m_WeddingEffectTransform;

    private Transform m_groomTransform;
    private Transform m_brideTransform;

    private void Awake()
    {
        m_Scene = GetComponent<WeddingSceneBehaviour>();
    }

    private void Update()
    {
        if (m_WeddingEffectTransform != null && (m_Scene != null) && (m_groomTransform != null) && (m_brideTransform != null))
        {
            // Midpoint on the ground: groom (2,1,0) and bride (0,1,4) give (1,1,2), then y = 0
            // gives (1,0,2).
            Vector3 center = 0.5f * (m_groomTransform.position + m_brideTransform.position);
            center.y = 0f;

            m_WeddingEffectTransform.position = center;
        }
    }

    private void OnDestroy()
    {
        //避免出现找不到主角的情况
        if (NewPlayer.MainPlayer != null)
        {
            // Undoes the hiding done near the end of PlayerEnterScene.
            NewPlayer.MainPlayer.IsToShow = true;

            Pet gtPet = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
            if (gtPet != null)
            {
                gtPet.IsToShow = true;
            }
        }
    }

    public IEnumerator PlayerEnterScene(bool bNewStyle)
    {
        IEnumerator itor = null;

        WeddingRoomPlayer ministerPlayer = null;

        string groomName = string.Empty;
        string brideName = string.Empty;

        bool bHasBestMan = false;
        bool bHasBridesMaid = false; // 有伴郎伴娘就不补充找人替代

        int audiencePosIndex = 0; // 按主持人->伴郎->伴娘的顺序存放在StandAudiencePlayer中, 从下标0开始

        List<WeddingRoomPlayer> playerList = MyWeddingRoomData.m_GuestList;

        // This pass must finish before placement so guests skip reserved slots even when the best
        // man comes later in the list.
        foreach (WeddingRoomPlayer wPlayer in playerList)
        {
            if (wPlayer.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.BestMan)
            {
                bHasBestMan = true;
            }
            else if (wPlayer.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.Bridesmaid)
            {
                bHasBridesMaid = true;
            }
        }
        
        foreach (WeddingRoomPlayer player in playerList)
        {
            // Entries without a model get no style and no stand point.
            NewPlayer newPlayer = (NewPlayer)player.m_Player;
            if (newPlayer != null)
            {
                Transform standTran = null;

                // 根据角色类型取出相应的位置
                if (player.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.Bride)
                {                  
                    standTran = m_Scene.StandBridePlayer;

                    brideName = player.m_RoleName;
                }
                else if (player.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.Groom)
                {
                    standTran = m_Scene.StandGroomPlayer;

                    groomName = player.m_RoleName;
                }
                else if (player.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.Minister)
                {
                    standTran = m_Scene.StandMinisterPlayer;
                    ministerPlayer = player;
                }
                else if (player.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.BestMan)
                {
                    // Audience slots 0 and 1 are fixed for the best man and the bridesmaid.
                    standTran = m_Scene.StandAudiencePlayer[0];
                }
                else if (player.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.Bridesmaid)
                {
                    standTran = m_Scene.StandAudiencePlayer[1];
                }
                else if (player.m_PlayerType == (byte)MyWeddingRoomData.WeddingPlayerType.Guest)
                {
                    // With a best man but no bridesmaid, the first guest skips 0 and takes 1. With
                    // both, the first guest takes 2.
                    if (bHasBestMan && audiencePosIndex == 0) // 跳过伴郎位置
                    {
                        audiencePosIndex++;
                    }

                    if (bHasBridesMaid && audiencePosIndex == 1) // 跳过伴娘位置
                    {
                        audiencePosIndex++;
                    }

                    if (audiencePosIndex < m_Scene.StandAudiencePlayer.Length) // 防止超过最大个数，超过最大个数默认不再更换位置
                    {
                        standTran = m_Scene.StandAudiencePlayer[audiencePosIndex];
                        audiencePosIndex++;
                    }
                }

                // The style is applied even to guests left without a stand point.
                if (bNewStyle)
                {
                    newPlayer.CurrentStyle = PlayerStyleType.WeddingIn;
                }

                if(standTran!=null)
                {
                    // The stand object is activated first, then ReplacePlayer and DestroyPlayer
                    // run in that order for the same entry.
                    standTran.gameObject.SetActive(true);

                    itor = MyWeddingRoomData.ReplacePlayer(player, standTran.gameObject, PhysicsType.Player);
                    while (itor.MoveNext())
                    { yield return null; }

                    itor = MyWeddingRoomData.DestroyPlayer(player);
                    while (itor.MoveNext())
                    { yield return null; }
                }               
            }
        }

        // 没有牧师--生成NPC顶替
        if (ministerPlayer == null)
        {
            m_Scene.StandMinisterPlayer.gameObject.SetActive(true);

            // The NPC goes through the same replace-then-destroy steps, using the NPCMinister
            // physics type.
            ministerPlayer = MyWeddingRoomData.CreateNPCMinister();
            itor = MyWeddingRoomData.ReplacePlayer(ministerPlayer, m_Scene.StandMinisterPlayer.gameObject, PhysicsType.NPCMinister);
            while (itor.MoveNext())
            { yield return null; }

            itor = MyWeddingRoomData.DestroyPlayer(ministerPlayer);
            while (itor.MoveNext())
            { yield return null; }
        }

        // 删除外景的婚礼角色（主角在隐藏之前卸载）
        MyWeddingRoomData.DestroyWeddingOutPlayer();

        //隐藏主角
        if (NewPlayer.MainPlayer != null)
        {
            // Restored by OnDestroy.
            NewPlayer.MainPlayer.IsToShow = false;

            // 隐藏主角的宠物
            Pet gtPet = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
            if (gtPet != null)
            {
                gtPet.IsToShow = false;
            }
        }

        // The effect and its tracked bones are set before the wedding starts.
        itor = LoadWeddingSceneEffect();
        while (itor.MoveNext())
        { yield return null; }

        // The names come from the placement loop and stay empty if no bride or groom was listed.
        m_Scene.SetNames(groomName, brideName);
        SetWeddingSubTitles(m_Scene.NameFSM);
        m_Scene.StartWedding();
    }

	private void OnWeddingEndEvent()
	{
		CapturePhoto();
	}

    //婚礼仪式结束自动拍照
	private void CapturePhoto()
	{
		PhotoCaptureControl.AutoPhoto();
	}

    private void SetWeddingSubTitles(PlayMakerFSM fsm)
    {
        if (fsm != null)
        {
            // 设置subtitles字体
            GlobalFunc.SetFont(fsm.transform.root.gameObject);

            // The FSM must declare string variables t1 to t9; each gets the tip text with the same
            // number.
            fsm.FsmVariables.GetFsmString("t1").Value = SystemTips.GetTipsContent("Wedding_Subtitle_1");
            fsm.FsmVariables.GetFsmString("t2").Value = SystemTips.GetTipsContent("Wedding_Subtitle_2");
            fsm.FsmVariables.GetFsmString("t3").Value = SystemTips.GetTipsContent("Wedding_Subtitle_3");
            fsm.FsmVariables.GetFsmString("t4").Value = SystemTips.GetTipsContent("Wedding_Subtitle_4");
            fsm.FsmVariables.GetFsmString("t5").Value = SystemTips.GetTipsContent("Wedding_Subtitle_5");
            fsm.FsmVariables.GetFsmString("t6").Value = SystemTips.GetTipsContent("Wedding_Subtitle_6");
            fsm.FsmVariables.GetFsmString("t7").Value = SystemTips.GetTipsContent("Wedding_Subtitle_7");
            fsm.FsmVariables.GetFsmString("t8").Value = SystemTips.GetTipsContent("Wedding_Subtitle_8");
            fsm.FsmVariables.GetFsmString("t9").Value = SystemTips.GetTipsContent("Wedding_Subtitle_9");
        }
    }

    private IEnumerator LoadWeddingSceneEffect()
    {
        // 此处实际数据不依赖这个配置表，只是所有为了显示的话始终要依赖一个配置表
        CWeddingSceneEffectInfo info = EffectInfoMgr.GetWeddingSceneEffectInfoByBlessValue(MyWeddingRoomData.m_nBlessValue);

        // Without a matching entry no effect is created, and Update never moves anything.
        if (info != null)
        {
            IEnumerator itor = EffectLoader.LoadEffectAsync(info.m_EffectName);
            while (itor.MoveNext())
            { yield return null; }

            GameObject effectAsset = EffectLoader.GetEffectSource(info.m_EffectName);
            if (effectAsset != null)
            {
                GameObject m_WeddingEffect = (GameObject)Object.Instantiate(effectAsset);
                m_WeddingEffectTransform = m_WeddingEffect.transform;

                if (m_Scene != null)
                {
                    // Update follows the root bones found on the groom and bride stand objects,
                    // not the stand transforms themselves.
                    m_groomTransform = m_Scene.StandGroomPlayer.GetComponent<PlayerBone>().m_RootBone;
                    m_brideTransform = m_Scene.StandBridePlayer.GetComponent<PlayerBone>().m_RootBone;
                }

                // Stored in the shared room data so it can be reached outside this component.
                MyWeddingRoomData.m_WeddingEffect = m_WeddingEffect;

                m_WeddingEffect.transform.localPosition = Vector3.zero;

                GlobalFunc.SetLayer(m_WeddingEffect, GameLayer.Scene, true, GameLayer.NONE);
            }
        }
    }
}
