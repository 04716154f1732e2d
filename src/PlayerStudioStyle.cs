/*
 * Gives a player the studio-mode behaviour: a walk style with no chat bubble, a draggable capsule
 * collider, a greeting clip, and solo and group dance clips loaded on demand into the player's
 * Animation component. OnAwake attaches the collider and runs OnBodyCreated at once if the body
 * already exists; that step repositions players through StudioData and sets up the greeting.
 * AddIndividualAnimation and AddGroupAnimation load clips through AddAnimation, which records each
 * name in m_IndividualClips or m_GroupClips. PlayNextAnimation, PlayerGroupAnimation and
 * PlayerDefaultAnimation cross-fade among those clips and then start FixedColliderPos to realign
 * the collider. BeRemoved undoes the greeting clip, both clip lists and the collider object.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Loader;
using UnityEngine;

public class PlayerStudioStyle : PlayerStyle
{
    /// <summary>
    /// Collider on the child object built by AddDragScript; FixedColliderPos shifts its center and
    /// RemoveDragScript destroys its object.
    /// </summary>
    private CapsuleCollider m_CapsuleCollider;
    //所有单人舞蹈动作  
    private List<string> m_IndividualClips = new List<string>();
    //所有多人舞蹈动作  
    private List<string> m_GroupClips = new List<string>();
    
    public override PlayerStyleType StyleType { get { return PlayerStyleType.Studio; } }
    public override PlayerMoveType StyleMoveType { get { return PlayerMoveType.Walk; } }
    public override bool NeedChatBubble { get { return false; } }
    /// <summary>
    /// Key under which the greeting clip is stored in OwnerAni; BeRemoved destroys the clip by this
    /// same key.
    /// </summary>
    private string Hello { get { return "Hello"; } }

    void Start()
    {
    }

    public override void OnAwake()
    {
        AddDragScript();

        // If the body already exists, the body setup runs now rather than waiting for a later
        // OnBodyCreated call.
        if (OwnerPlayer.BodyCreated == true)
        {
            OnBodyCreated();
        }
    }

    public override void OnBodyCreated()
    {
        base.OnBodyCreated();
        StudioData.ChangePlayerPosition(StudioData.StudioState);
        StudioData.SetAllGuestLayer();
        OwnerPlayer.RoleTitle.gameObject.SetActive(StudioData.m_ShowTitle);
        // Without studio animation assets, neither the greeting clip nor ReturnToStudio is set up.
        if (AnimationLoader.StudioAniExist == true)
        {
            if (OwnerPlayer.RoleAttr.IsBoy == true)
            {
                OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.HelloBoy), Hello);
            }
            else
            {
                OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.HelloGirl), Hello);
            }
            // The greeting plays once on layer 3 with starting weight 0, so the queued cross-fade
            // raises it above the layer-1 stand and dance clips.
            OwnerAni[Hello].wrapMode = WrapMode.Once;
            OwnerAni[Hello].layer = 3;
            OwnerAni[Hello].weight = 0;
            // Only other players greet; the main role skips the queued greeting.
            if (OwnerPlayer.IsMainRole == false)
            {
                OwnerAni.CrossFadeQueued(Hello);
            }

            if (StudioData.m_StudioBegin == true)
            {
                StudioData.ReturnToStudio();
            }
        }
    }

    public override void AddWalkAnimation()
    {
        // When a transform idle is needed, UseTransformAnimation sets up the stand pose instead of
        // the room stand clip.
        if (IsNeedTransIdleAni() == true)
        {
            UseTransformAnimation();
        }
        else
        {
            if (OwnerPlayer.RoleAttr.IsBoy == true)
            {
                OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomBoy_A),
                            AniMoveState.Stand.ToString());
            }
            else
            {
                OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomGirl_A),
                            AniMoveState.Stand.ToString());
            }
            // Stand loops on layer 1, the same layer AddAnimation uses for dance clips, so
            // StopSameLayer cross-fades make them replace each other.
            OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
            OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
            OwnerAni[AniMoveState.Stand.ToString()].weight = 1;
            // Only the main role fades into stand immediately.
            if (OwnerPlayer.IsMainRole == true)
            {
                OwnerAni.CrossFade(AniMoveState.Stand.ToString());
            }
        }
    }
    public override void RemoveWalkAnimation()
    {
        base.RemoveWalkAnimation();
        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
        }
    }

    //Guest拿开的时候  
    public override void BeRemoved()
    {
        base.BeRemoved();
        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, Hello);
        }
        // Both dance lists are emptied here, so a player later re-added starts with no dance clips
        // registered.
        RemoveIndividualAnimation();
        RemoveGroupAnimation();
        RemoveDragScript();
    }

    //=====================================================
    public void AddIndividualAnimation()
    {
        List<string> individualActionList = StaticData.StudioInfoMgr.GetSingleActionList();
        for (int i = 0; i < individualActionList.Count; i++)
        {
            // The clip name is the sex-specific prefix followed by the action entry, and the same
            // string serves as both load key and OwnerAni clip name.
            string singleDance = OwnerPlayer.RoleAttr.IsBoy ? AnimationLoader.StudioSingleBoy : AnimationLoader.StudioSingleGirl;
            string boyName = singleDance + individualActionList[i];
            AddAnimation(boyName, boyName, StudioActionType.Individual);
        }
    }

    /// <summary>
    /// 添加多人模式动作
    /// </summary>
    public void AddGroupAnimation(int groupActionId, StudioPlayerInfo playerInfo,StudioType studioType)
    {
        Sex_Type sexType = StudioData.GetPlayerSexType(playerInfo.m_Player);
        string groupDance = sexType == Sex_Type.Male ? AnimationLoader.StudioMultiBoy : AnimationLoader.StudioMultiGirl;
        string groupClipname = string.Empty;
        // In Lover mode the slot comes from sex, male 0 and female 1, selecting m_Pos1Ani or
        // m_Pos2Ani; otherwise the player's seat m_Position selects the slot.
        if (studioType == StudioType.Lover)
        {
            int index = (sexType == Sex_Type.Male) ? 0 : 1;
            groupClipname = groupDance + GetGroupClipNameByPos((uint)groupActionId, (byte)index);
        }
        else
        {
            groupClipname = groupDance + GetGroupClipNameByPos((uint)groupActionId, playerInfo.m_Position);
        }
        AddAnimation(groupClipname, groupClipname, StudioActionType.Group);
    }
    /// <summary>
    /// actionIndex is a cursor owned by the caller: each valid call plays one clip, advances it by
    /// one and wraps it to 0 after the last clip. With 3 clips and index 2, the third clip plays,
    /// the index becomes 3, and it then resets to 0.
    /// </summary>
    public void PlayNextAnimation(ref byte actionIndex)
    {
        List<string> currentClips = m_IndividualClips;

        if (currentClips != null && currentClips.Count > 0
             && actionIndex >= 0 && actionIndex < currentClips.Count)
        {
            string clipName = currentClips[actionIndex];
            // The clip cross-fades over 0.3 seconds and stops other layer-1 clips, but only if it
            // is registered in OwnerAni; the index advances either way.
            if (OwnerAni != null && !string.IsNullOrEmpty(clipName) && OwnerAni.GetClip(clipName) != null) OwnerAni.CrossFade(clipName, 0.3f, PlayMode.StopSameLayer);
            actionIndex += 1;
        }
        else
        {
            Debug.LogWarning("Illegal animation clip to play,actionIndex=" + actionIndex);
        }

        if (actionIndex >= currentClips.Count)
        {
            actionIndex = 0;
        }
        //播放单人动作vmotion后碰撞体位置会错乱 
        StartCoroutine(FixedColliderPos());
        //重新设置碰撞体位置  
    }
    /// <summary>
    /// Builds the name exactly as AddGroupAnimation does, so it must get the same action id, player
    /// info and studio type to find the clip added there.
    /// </summary>
    public void PlayerGroupAnimation(int index, StudioPlayerInfo playerInfo, StudioType studioType)
    {
        Sex_Type sexType = StudioData.GetPlayerSexType(playerInfo.m_Player);
        string groupDance = sexType == Sex_Type.Male ? AnimationLoader.StudioMultiBoy : AnimationLoader.StudioMultiGirl;
        string groupClipname = string.Empty;
        if (studioType == StudioType.Lover)
        {
            int posIndex = (sexType == Sex_Type.Male) ? 0 : 1;
            groupClipname = groupDance + GetGroupClipNameByPos((uint)index, (byte)posIndex);
        }
        else
        {
            groupClipname = groupDance + GetGroupClipNameByPos((uint)index, playerInfo.m_Position);
        }
        if (OwnerAni != null)
        {
            // Both fades act on layer 1 with StopSameLayer, so the second call makes the group
            // clip the target over stand.
            OwnerAni.CrossFade(AniMoveState.Stand.ToString(), 0.3f, PlayMode.StopSameLayer);
            OwnerAni.CrossFade(groupClipname, 0.3f, PlayMode.StopSameLayer);
        }
        //播放动作后碰撞体位置可能会错乱  
        StartCoroutine(FixedColliderPos());
    }

    /// <summary>
    /// Returns to the looping stand clip and realigns the collider afterwards.
    /// </summary>
    public void PlayerDefaultAnimation()
    {
        if (OwnerAni != null)
        {
            OwnerAni.CrossFade(AniMoveState.Stand.ToString(), 0.3f, PlayMode.StopSameLayer);
        }
        StartCoroutine(FixedColliderPos());
    }
    /// <summary>
    /// 按带动推后站位ID获取动作名字
    /// </summary>
    string GetGroupClipNameByPos(uint index, byte posId)
    {
        //根据编队数据获取正确动作 

        string clipName = string.Empty;
        // posId values 0 to 3 map to m_Pos1Ani through m_Pos4Ani; any other posId or an unknown
        // action id leaves the name empty, so callers get only the prefix.
        CStudioGroupActionInfo actionInfo = StaticData.StudioInfoMgr.GetStudioActionGroupByID(index);
        if (actionInfo != null)
        {
            if (posId == 0)
            {
                clipName = actionInfo.m_Pos1Ani;
            }
            else if (posId == 1)
            {
                clipName = actionInfo.m_Pos2Ani;
            }
            else if (posId == 2)
            {
                clipName = actionInfo.m_Pos3Ani;
            }
            else if (posId == 3)
            {
                clipName = actionInfo.m_Pos4Ani;
            }
        }
        return clipName;
    }

    /// <summary>
    /// 清空所有个人动作 
    /// </summary>
    public void RemoveIndividualAnimation()
    {
        if (OwnerAni != null)
        {
            // Each clip is stopped before it is destroyed, and the list is cleared only when
            // OwnerAni exists.
            int count = m_IndividualClips.Count;

            for (int i = 0; i < count; i++)
            {
                string clipName = m_IndividualClips[i];
                if (OwnerAni.IsPlaying(clipName))
                {
                    OwnerAni.Stop(clipName);
                }
                DestroyClip(OwnerAni, clipName);
            }
            m_IndividualClips.Clear();
        }
    }

    /// <summary>
    /// 清空所有带动推动作 
    /// </summary>
    public void RemoveGroupAnimation()
    {
        if (OwnerAni != null)
        {
            // Same stop-then-destroy pass as for solo clips, applied to the group list.
            int count = m_GroupClips.Count;
            for (int i = 0; i < count; i++)
            {
                string clipName = m_GroupClips[i];
                if (OwnerAni.IsPlaying(clipName))
                {
                    OwnerAni.Stop(clipName);
                }
                DestroyClip(OwnerAni, clipName);
            }
            m_GroupClips.Clear();
        }
    }

    
    /// <summary>
    /// 添加动作
    /// </summary>
    /// <param name="aniName">动作名称</param>
    /// <param name="clipName">动作动画名称</param>
    /// <param name="actionType">动作类型</param>
    private void AddAnimation(string aniName, string clipName, StudioActionType actionType)
    {
        if (OwnerAni != null)
        {
            AnimationClip clip = AnimationLoader.GetAnimationClip(aniName);
            if (clip != null)
            {

                // Dance clips play once on layer 1 at full weight, sharing a layer with the
                // looping stand clip.
                OwnerAni.AddClip(clip, clipName);
                OwnerAni[clipName].wrapMode = WrapMode.Once;
                OwnerAni[clipName].layer = 1;
                OwnerAni[clipName].weight = 1;
            }
            // The name goes into the list matching the action type, which decides which Remove
            // method later destroys it.
            if (actionType == StudioActionType.Individual)
            {
                m_IndividualClips.Add(clipName);
            }
            else if (actionType == StudioActionType.Group)
            {
                m_GroupClips.Add(clipName);
            }
        }

    }

    /// <summary>
    /// 添加碰撞体 射线检测 拖拽玩家 
    /// </summary>
    private void AddDragScript()
    {
        // The collider lives on a new child object at the player's origin with unit scale, so it
        // follows the player's transform.
        GameObject go_Player = OwnerPlayer.gameObject;

        GameObject go_Drag = new GameObject();
        go_Drag.transform.parent = go_Player.transform;
        go_Drag.transform.localPosition = Vector3.zero;
        go_Drag.transform.localScale = Vector3.one;
        go_Drag.layer = 8;
        m_CapsuleCollider = go_Drag.AddComponent<CapsuleCollider>();
        // The capsule is vertical (direction 1 is the Y axis) with radius 0.25 and height 2.2; its
        // center is raised to y=1, so it spans about y=-0.1 to y=2.1 in the child's space.
        m_CapsuleCollider.center = new Vector3(0, 1, 0);//角色骨骼的位置有偏移  
        m_CapsuleCollider.radius = 0.25f;
        m_CapsuleCollider.height = 2.2f;
        m_CapsuleCollider.direction = 1;
        go_Drag.AddComponent<Studio_PlayerDragItem>();
    }


    private void RemoveDragScript()
    {
        GameObject go_Player = OwnerPlayer.gameObject;
        if (go_Player != null && m_CapsuleCollider != null)
        {
            // Destroying the child object also removes the Studio_PlayerDragItem added to it.
            GameObject.Destroy(m_CapsuleCollider.gameObject);
        }
        m_CapsuleCollider = null;
    }

    //==========================================================
    //播放单人动作vmotion后碰撞体位置会错乱 
    IEnumerator FixedColliderPos()
    {

        // Yielding a plain integer makes Unity resume on the next frame; the value is not a frame
        // count.
        yield return 2;
        Vector3 pos = m_CapsuleCollider.center;
        // Only x changes: it is set to the negated root bone offset, so a bone at local x=0.2 puts
        // the collider center at x=-0.2, with y and z kept.
        pos.x = (-1) * OwnerPlayer.RoleBone.m_RootBone.localPosition.x;
        m_CapsuleCollider.center = pos;
    }
}
