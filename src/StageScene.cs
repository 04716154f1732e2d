/*
 * Places the room's dancers, their pets and the per-seat dance effects on the stage's stand
 * points, and answers later queries about those positions. PlayerEnterScene picks a layout by song
 * and dance mode: single mode inline, team mode through SetTeamPlayerPos, heart-beat mode through
 * SetHeartBeatPlayerPos. Each records in m_DancerStagePos which stand slot each dancer seat got,
 * and GetStagePos and GetStandPosition read this back. Awake caches the scene behaviour's camera,
 * stand points and effects, so the other methods depend on it having run. The show-time callbacks
 * move the camera focus, and on one platform world exit and enter messages bracket the dance.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Common;

// 舞台场景类
public class StageScene : MonoBehaviour
{
    #region  Variables

    private int m_DancerCount;
    /// <summary>
    /// Stage slot per dancer seat 0 to 3; -1 means that seat got no slot.
    /// </summary>
    private int[] m_DancerStagePos;

    private CSceneBehaviour m_SceneBehaviour;
    private CSceneCamera m_SceneCamera;

    /// <summary>
    /// Stand point sets by index: 0 to 3 for single mode with 1 to 4 dancers, m_TeamCount + 3 for
    /// team mode, 6 for heart-beat placement, and 7 for heart-beat lookups and camera points.
    /// </summary>
    private StandPlayerPosition[] m_StandPlayerPosition;

    private PlayMakerFSM[] m_DanceEffects;

    // 心动模式点燃特效
    private PlayMakerFSM m_HeratBeatEffect;

    /// <summary>
    /// Width of each team's block of slots: the larger of the default (2 with more than two
    /// dancers, else 1) and the biggest team. SetTeamPlayerPos sets it and GetStandPosition reads
    /// it.
    /// </summary>
    private int m_TeamCount;

    public int DancerCount
    {
        get
        {
            return m_DancerCount;
        }
    }

    public PlayMakerFSM HeartBeatEffect
    {
        get
        {
            return m_HeratBeatEffect;
        }
    }

    #endregion

    #region  Unity Interface

    private void Awake()
    {
        m_DancerCount = RoomData.DancerCount();
        m_DancerStagePos = new int[4] { -1, -1, -1, -1 };

        // Camera, stand points and effects all come from the CSceneBehaviour on the same object,
        // which has to be there when Awake runs.
        m_SceneBehaviour = GetComponent<CSceneBehaviour>();
        m_SceneCamera = m_SceneBehaviour.CameraControl;
        m_StandPlayerPosition = m_SceneBehaviour.StandPlayerPosition;

        m_DanceEffects = m_SceneBehaviour.DanceEffect;

        m_HeratBeatEffect = m_SceneBehaviour.HeartBeatEffect;

        MainGame.maingame.VSyncCount = GlobalValue.s_PlayVSync;

        // On the WL91 platform this sends the exit-world message, and OnDestroy later sends the
        // matching enter-world message.
        OnStartDance();
    }

    private void Start()
    {
        // Both settings go to the scene behaviour cached in Awake.
        m_SceneBehaviour.CameraFixed(PlayerSetting.FixedCamera);
        m_SceneBehaviour.EmptyScene(PlayerSetting.EmptyScene);
    }

    #endregion

    #region  Public Method

    private void _LocateEffect(NewPlayer dancerPlayer, int nIndex)
    {
        // Effects are indexed by room seat, not by stage slot, and out-of-range seats and empty
        // entries are skipped. The effect is parented to the dancer's camera-facing pivot with
        // zeroed local position and rotation, so it sits on and moves with the dancer.
        if (nIndex >= 0 && nIndex < m_DanceEffects.Length)
        {
            PlayMakerFSM fsm = m_DanceEffects[nIndex];
            if (null != fsm)
            {
                fsm.transform.parent = dancerPlayer.RolePivot.PivotLookCamera;
                fsm.transform.localPosition = Vector3.zero;
                fsm.transform.localRotation = Quaternion.identity;
            }
        }
    }

    private void _ClearEffect()
    {
        for (int i = 0; i < m_DanceEffects.Length; ++i)
        {
            PlayMakerFSM fsm = m_DanceEffects[i];
            if (null != fsm)
            {
                // Detaching returns each effect to the scene root, so it no longer follows a
                // dancer's pivot.
                fsm.transform.parent = null;
            }
        }
    }

    // 玩家进入场景，定位玩家站立位置
    private void PlayerEnterScene(bool bNewStyle)
    {
        if (RoomData.PlaySongMode != SongMode.HeartBeat)
        {
            switch (RoomData.DanceMode)
            {
                case RoomDanceMode.SINGLE:
                    {
                        // The stand set is picked by dancer count, so three dancers use set 2. A
                        // count of zero, or one above the number of sets, places nobody.
                        if (m_DancerCount > 0
                            && m_DancerCount <= m_StandPlayerPosition.Length)
                        {
                            StandPlayerPosition standPos = m_StandPlayerPosition[m_DancerCount - 1];
                            // 如果只有房主或者只有另一个舞者时，则直接进入站位，因为房主已经加入房间
                            if (m_DancerCount > 2)
                            {
                                int nStagePos = 0;
                                if (RoomData.RoomType == CreateRoomType.Normal)
                                {
                                    // 如果可以观战，则座位从 1 开始
                                    nStagePos = 1;
                                }

                                for (int i = 0; i < 4; i++)
                                {
                                    NewPlayer dancerPlayer = RoomData.GetRoomPlayerByPos(i);
                                    RoomPlayer roomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);

                                    if (dancerPlayer != null &&
                                        roomPlayer != null)
                                    {
                                        // The host always takes slot 0, and the others fill the
                                        // following slots in seat order. Example in a Normal room:
                                        // three dancers in seats 0, 2 and 3 with the host in seat
                                        // 2 give seat 0 slot 1, seat 2 slot 0 and seat 3 slot 2.
                                        if (roomPlayer.IsHost)
                                        {
                                            m_DancerStagePos[i] = 0;
                                            dancerPlayer.transform.position = standPos.m_PlayerPosition[0].position;
                                        }
                                        else
                                        {
                                            m_DancerStagePos[i] = nStagePos;
                                            dancerPlayer.transform.position = standPos.m_PlayerPosition[nStagePos].position;
                                            nStagePos++;
                                        }

                                        // Pets are placed at a fixed offset from their owner and
                                        // turned to the owner's facing.
                                        Pet pet = PetData.GetPlayerEquipedPet(dancerPlayer.RoleAttr.RoleID);
                                        if (null != pet)
                                        {
                                            pet.SetPetPosition(dancerPlayer.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET);
                                            pet.transform.rotation = dancerPlayer.transform.rotation;
                                        }

                                        // 定位舞台表演特效
                                        _LocateEffect(dancerPlayer, i);

                                        if (bNewStyle)
                                        {
                                            dancerPlayer.CurrentStyle = PlayerStyleType.Stage;
                                            if (null != pet)
                                            {
                                                pet.CurrentStyle = PlayerStyleType.Stage;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With one or two dancers, slots follow seat order whether or not
                                // a dancer is host: dancers in seats 1 and 3 get slots 0 and 1.
                                int nPos = 0;
                                for (int i = 0; i < 4; i++)
                                {
                                    NewPlayer dancerPlayer = RoomData.GetRoomPlayerByPos(i);
                                    if (dancerPlayer != null)
                                    {
                                        m_DancerStagePos[i] = nPos;
                                        dancerPlayer.transform.position = standPos.m_PlayerPosition[nPos].position;

                                        Pet pet = PetData.GetPlayerEquipedPet(dancerPlayer.RoleAttr.RoleID);
                                        if (null != pet)
                                        {
                                            pet.SetPetPosition(dancerPlayer.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET);
                                            pet.transform.rotation = dancerPlayer.transform.rotation;
                                        }

                                        // 定位舞台表演特效
                                        _LocateEffect(dancerPlayer, i);

                                        if (bNewStyle)
                                        {
                                            dancerPlayer.CurrentStyle = PlayerStyleType.Stage;
                                            if (null != pet)
                                            {
                                                pet.CurrentStyle = PlayerStyleType.Stage;
                                            }
                                        }

                                        nPos++;
                                    }
                                }
                            }
                        }
                        break;
                    }
                case RoomDanceMode.TEAM:
                default:
                    {
                        SetTeamPlayerPos(bNewStyle);
                        break;
                    }
            }
        }
        else
        {
            SetHeartBeatPlayerPos(bNewStyle);
        }

        // Audience seats are 4 to 7 in Normal rooms and 4 to 5 otherwise; they are only restyled,
        // never moved.
        if (RoomData.RoomType == CreateRoomType.Normal)
        {
            for (int i = 4; i < 8; i++)
            {
                NewPlayer audiencePlayer = RoomData.GetRoomPlayerByPos(i);
                if (audiencePlayer != null 
                    && bNewStyle)
                {
                    audiencePlayer.CurrentStyle = PlayerStyleType.Stage;
                }
            }
        }
        else
        {
            for (int i = 4; i < 6; i++)
            {
                NewPlayer audiencePlayer = RoomData.GetRoomPlayerByPos(i);
                if (audiencePlayer != null
                    && bNewStyle)
                {
                    audiencePlayer.CurrentStyle = PlayerStyleType.Stage;
                }
            }
        }

        // The local player as a spectator in a Normal room is restyled even when bNewStyle is
        // false.
        if (RoomData.RoomType == CreateRoomType.Normal
            && RoomData.SelfRoomType == RoleRoomType.Audience)
        {
            // 自己就是观战者
            NewPlayer.MainPlayer.CurrentStyle = PlayerStyleType.Stage;
        }
    }

    // 设置跳舞时，队员站位
    private void SetTeamPlayerPos(bool bNewStyle)
    {
        // Only entries 1 and 2 are filled, one list per team, indexed by the TeamColor value;
        // roomPlayerMap lets each team member be traced back to its seat.
        List<RoomPlayer>[] teamPlayers = new List<RoomPlayer>[3];
        Dictionary<int, RoomPlayer> roomPlayerMap = new Dictionary<int, RoomPlayer>();
        for (int i = 1; i < 3; i++)
        {
            if (null == teamPlayers[i])
            {
                teamPlayers[i] = new List<RoomPlayer>();
            }
        }

        for (int i = 0; i < 4; i++)
        {
            RoomPlayer roleRoomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
            if (null != roleRoomPlayer)
            {
                teamPlayers[(int)roleRoomPlayer.TeamColor].Add(roleRoomPlayer);
                roomPlayerMap.Add(i, roleRoomPlayer);
            }
        }

        // 在选择的时候已经确保了两边的人数是相同的了。
        if (m_DancerCount > 2)
        {
            m_TeamCount = 2;
        }
        else
        {
            m_TeamCount = 1;
        }
        // A team bigger than the default widens every team's block: one dancer per team gives
        // width 1, two per team gives 2.
        for (int i = 1; i < 3; i++)
        {
            int count = teamPlayers[i].Count;
            if (count > m_TeamCount)
            {
                m_TeamCount = count;
            }
        }
        // Width 1 uses stand set 4 and width 2 uses set 5.
        StandPlayerPosition standPos = m_StandPlayerPosition[m_TeamCount + 3];

        int nIndex = 0;
        for (int i = 1; i < 3; i++)
        {
            RoomPlayer dancerRecord = null;
            int nPlayerCount = teamPlayers[i].Count;
            if (nPlayerCount == 0)
            {
                continue;
            }
            for (int j = 0; j < nPlayerCount; j++)
            {
                int nRoomPos = 0;
                dancerRecord = teamPlayers[i][j];
                // Every listed member went into the map in the same loop, so a reference match
                // finds its seat.
                foreach (KeyValuePair<int, RoomPlayer> kvp in roomPlayerMap)
                {
                    if (kvp.Value == dancerRecord)
                    {
                        nRoomPos = kvp.Key;
                    }
                }

                NewPlayer dancer = RoomData.GetRoomPlayerByPos(nRoomPos);
                // Slots are laid out team by team, as block index times width plus place in the
                // team. With two teams of two, team 1 gets slots 0 and 1 and team 2 gets 2 and 3.
                // nIndex counts only non-empty teams, so if team 1 is empty, team 2 starts at slot
                // 0.
                int nStagePos = nIndex * m_TeamCount + j;
                // The slot is recorded even when no NewPlayer object exists for the seat.
                m_DancerStagePos[nRoomPos] = nStagePos;

                if (dancer != null)
                {
                    dancer.transform.position = standPos.m_PlayerPosition[nStagePos].position;

                    Pet pet = PetData.GetPlayerEquipedPet(dancer.RoleAttr.RoleID);
                    if (null != pet)
                    {
                        pet.SetPetPosition(dancer.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET);
                        pet.transform.rotation = dancer.transform.rotation;
                    }

                    // 定位舞台表演特效
                    _LocateEffect(dancer, nRoomPos);

                    if (bNewStyle)
                    {
                        dancer.CurrentStyle = PlayerStyleType.Stage;
                        if (null != pet)
                        {
                            pet.CurrentStyle = PlayerStyleType.Stage;
                        }
                    }
                }
            }
            nIndex++;
        }
    }

    // 设置心动模式的玩家站位
    private void SetHeartBeatPlayerPos(bool bNewStyle)
    {
        // Heart-beat placement uses set 6: males take points 0 and 1, females points 2 and 3, each
        // in seat order.
        StandPlayerPosition standPos = m_StandPlayerPosition[6];

        int nStagePos = 0;
        int nRightIndex = 0;
        int nLeftIndex = 2;
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer dancer = RoomData.GetRoomPlayerByPos(i);

            RoomPlayer roleRoomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
            if (dancer != null 
                && roleRoomPlayer != null)
            {
                // The recorded slot counts placed dancers in seat order and need not match the
                // point used: a female in seat 0 stands at point 2 but records slot 0. A dancer of
                // another sex value records a slot but is not moved.
                m_DancerStagePos[i] = nStagePos;
                nStagePos++;
                if (roleRoomPlayer.RoleSex == Sex_Type.Male)
                {
                    dancer.transform.position = standPos.m_PlayerPosition[nRightIndex].position;
                    nRightIndex++;
                }
                else if (roleRoomPlayer.RoleSex == Sex_Type.Female)
                {
                    dancer.transform.position = standPos.m_PlayerPosition[nLeftIndex].position;
                    nLeftIndex++;
                }

                Pet pet = PetData.GetPlayerEquipedPet(dancer.RoleAttr.RoleID);
                if (null != pet)
                {
                    pet.SetPetPosition(dancer.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET);
                    pet.transform.rotation = dancer.transform.rotation;
                }

                // 定位舞台表演特效
                _LocateEffect(dancer, i);

                if (bNewStyle)
                {
                    dancer.CurrentStyle = PlayerStyleType.Stage;
                    if (null != pet)
                    {
                        pet.CurrentStyle = PlayerStyleType.Stage;
                    }
                }
            }
        }

    }

    public int GetStagePos(int roomPos)
    {
        int roomStagePos = -1;
        // Seats 4 and up are audience and return -1; dancer seats return their recorded slot, or
        // -1 if they got none.
        if (roomPos < 4)
        {
            roomStagePos = m_DancerStagePos[roomPos];
        }

        return roomStagePos;
    }

    public Vector3 GetStandPosition(int stagePos)
    {
        Vector3 stagePosition = Vector3.zero;
        // Vector3.zero is returned when no slot applies. Single mode uses the set for the dancer
        // count and checks the slot against that count; team mode uses the set for m_TeamCount;
        // heart-beat mode reads set 7.
        if (RoomData.PlaySongMode != SongMode.HeartBeat)
        {
            switch (RoomData.DanceMode)
            {
                case RoomDanceMode.SINGLE:
                    {
                        if (stagePos >= 0
                            && stagePos < m_DancerCount
                            && m_DancerCount <= m_StandPlayerPosition.Length)
                        {
                            StandPlayerPosition standPos = m_StandPlayerPosition[m_DancerCount - 1];
                            stagePosition = standPos.m_PlayerPosition[stagePos].position;
                        }
                        break;
                    }
                case RoomDanceMode.TEAM:
                default:
                    {
                        if (stagePos >= 0)
                        {
                            StandPlayerPosition standPos = m_StandPlayerPosition[m_TeamCount + 3];
                            stagePosition = standPos.m_PlayerPosition[stagePos].position;
                        }

                        break;
                    }
            }
        }
        else
        {
            if (stagePos >= 0)
            {
                StandPlayerPosition standPos = m_StandPlayerPosition[7];
                stagePosition = standPos.m_PlayerPosition[stagePos].position;
            }
        }

        return stagePosition;
    }

    public Vector3 GetTransScreenPos(Vector3 pos)
    {
        Vector3 scrnPos = Vector3.zero;
        // Unity returns pixel coordinates, with z as the distance from the camera in world units.
        scrnPos = m_SceneCamera.TargetCamera.WorldToScreenPoint(pos);

        return scrnPos;
    }

    // 取得心动模式下镜头对应的Transform
    public Transform GetHeartBeatCameraTrans(int hbTeam)
    {
        Transform tranCamera = null;

        // hbTeam 0 maps to point 3 of set 7 and hbTeam 1 to point 4; a negative team gives null.
        if (hbTeam >= 0)
        {
            int stagePos = hbTeam + 3;
            StandPlayerPosition standPos = m_StandPlayerPosition[7];
            tranCamera = standPos.m_PlayerPosition[stagePos];
        }

        return tranCamera;
    }

    #endregion

    #region  OnDestroy
    private void OnDestroy()
    {
        // Effects are detached from the dancers before the enter-world message that pairs with the
        // exit sent in Awake.
        _ClearEffect();
        OnFinishDance();
    }

    private void OnStartDance()
    {
        if (GlobalValue.s_Platform == Platform_Type.WL91)
        {
            PCommonLogic.SendExitWorldMessage();
        }
    }

    private void OnFinishDance()
    {
        if (GlobalValue.s_Platform == Platform_Type.WL91)
        {
            PCommonLogic.SendEnterWorldMessage();
        }
    }

    #endregion

    /// <summary>
    /// The show time (the rhythm and heart beat matches tell the scene): the camera follows the main player
    /// while it shows its dance, and lets go at the end.
    /// </summary>
    private void OnBeginShowTime()
    {
        SetCamera(NewPlayer.MainPlayer != null ? NewPlayer.MainPlayer.transform : null);
    }

    private void OnEndShowTime()
    {
        // A null target makes SetCamera release the focus.
        SetCamera(null);
    }

    private void HeartBeatWinEffectFinish()
    {
        // Runs when the heart-beat win effect finishes and shows the score UI, passing
        // UI_HeartBeat as the other flag.
        UIMgr.ShowUISync(UIFlag.UI_Score, null, UIFlag.UI_HeartBeat);
    }

    private void SetCamera(Transform trans)
    {
        // Without a current scene behaviour the camera is left as it is.
        if (CSceneBehaviour.Current != null)
        {
            if (trans != null)
            {
                CSceneBehaviour.Current.CameraInFocus(trans);
            }
            else
            {
                CSceneBehaviour.Current.CameraNoFocus();
            }
        }
    }
}
