using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;

/// <summary>
/// The room scene: the dancers stand at the scene's first group of stand points by seat, the
/// audience at the second; each role takes the room style.
/// </summary>
public class RoomScene : MonoBehaviour
{
    private CSceneBehaviour m_SceneBehaviour = null;
    private bool m_bNewStyle = true;

    void Awake()
    {
        m_SceneBehaviour = GetComponent<CSceneBehaviour>();
        MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;
    }

    /// <summary>
    /// Sent by name when the room is entered: the roles come into the scene at their seats.
    /// </summary>
    private void PlayerEnterScene(bool bNewStyle)
    {
        m_bNewStyle = bNewStyle;
        StartCoroutine(EnterRoles());
    }

    private IEnumerator EnterRoles()
    {
        IEnumerator itor = RoomData.CreateAllRoomPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }
        RefreshPlayerPos();
    }

    /// <summary>
    /// Puts every role of the room at its seat.
    /// </summary>
    public void RefreshPlayerPos()
    {
        for (int pos = 0; pos < RoomData.MaxDancer + RoomData.MaxAudience; ++pos)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(pos);
            if (player == null)
            {
                continue;
            }
            Transform stand = GetStandTrans(pos);
            if (stand != null)
            {
                player.transform.position = stand.position;
                player.transform.rotation = stand.rotation;
            }
            if (m_bNewStyle)
            {
                player.CurrentStyle = PlayerStyleType.Room;
            }
        }
    }

    private Transform GetStandTrans(int pos)
    {
        StandPlayerPosition[] groups = m_SceneBehaviour.StandPlayerPosition;
        int group = pos < RoomData.MaxDancer ? 0 : 1;
        int slot = pos < RoomData.MaxDancer ? pos : pos - RoomData.MaxDancer;
        if (group < groups.Length && groups[group] != null && slot < groups[group].m_PlayerPosition.Length)
        {
            return groups[group].m_PlayerPosition[slot];
        }
        return null;
    }

    /// <summary>
    /// Where each dancer seat shows on the screen, for the room window to put the seat's name by.
    /// </summary>
    public Vector3[] GetTransScreenPos()
    {
        Vector3[] screenPos = new Vector3[RoomData.MaxDancer];
        Camera cam = (m_SceneBehaviour.CameraControl != null) ? m_SceneBehaviour.CameraControl.TargetCamera : null;
        for (int pos = 0; pos < RoomData.MaxDancer; ++pos)
        {
            Transform stand = GetStandTrans(pos);
            if (stand != null && cam != null)
            {
                screenPos[pos] = cam.WorldToScreenPoint(stand.position);
            }
        }
        return screenPos;
    }
}
