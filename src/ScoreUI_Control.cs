using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Room;

/// <summary>
/// The result of a room's match (UI_Score): the dancers the match hands over, by place, with their
/// marks, grades, experience and beat counts; the team and heart-beat parts show their own modes.
/// Closing goes back to the room, or to the world when the role has left it.
/// </summary>
public class ScoreUI_Control : UIWnd
{
    [SerializeField]
    private UILabel[] m_LabelPlace;
    [SerializeField]
    private UILabel[] m_LabelName;
    [SerializeField]
    private UILabel[] m_LabelMark;
    [SerializeField]
    private UILabel[] m_LabelGrade;
    [SerializeField]
    private UILabel[] m_LabelExp;
    [SerializeField]
    private UILabel[] m_LabelRanks;
    [SerializeField]
    private TeamMatchResultUI_Control m_TeamResult;
    [SerializeField]
    private HeartBeatScoreUI_Control m_HeartBeatResult;

    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);

        // The heart-beat match hands over no list: its teams are shown instead.
        List<RoomPlayer> players = (wndData != null) ? wndData.ExData as List<RoomPlayer> : null;
        if (players == null)
        {
            if (RoomData.PlaySongMode == SongMode.HeartBeat && RoomData.Me != null)
            {
                m_HeartBeatResult.InitHeartBeatResult();
            }
            return;
        }
        players.Sort((a, b) => a.MarkInfo.Place.CompareTo(b.MarkInfo.Place));
        for (int i = 0; i < m_LabelName.Length; ++i)
        {
            RoomMarkInfo mark = (i < players.Count) ? players[i].MarkInfo : null;
            m_LabelPlace[i].text = (mark != null) ? mark.Place.ToString() : string.Empty;
            m_LabelName[i].text = (mark != null) ? players[i].RoleName : string.Empty;
            m_LabelMark[i].text = (mark != null) ? mark.Mark.ToString() : string.Empty;
            m_LabelGrade[i].text = (mark != null) ? mark.Grade.ToString() : string.Empty;
            m_LabelExp[i].text = (mark != null) ? mark.Exp.ToString() : string.Empty;
            m_LabelRanks[i].text = (mark != null) ? string.Format("{0}/{1}/{2}/{3}/{4}", mark.Perfect, mark.Cool, mark.Good, mark.Bad, mark.Miss) : string.Empty;
        }
        m_TeamResult.ShowTeamInfo();
    }

    void OnClickCloseBtn()
    {
        if (RoomData.HasQuit)
        {
            BackToWorldData data = new BackToWorldData();
            data.m_strTips = RoomData.QuitTips();
            RoomData.DestroyRoom();
            MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_Lobby, data));
        }
        else
        {
            MainLogic.SendMsg(new GameMsg_C2S_QuitMarkAward { m_nRoomType = (byte)RoomData.RoomType });
            MainGame.maingame.StartCoroutine(MainLogic.BackToRoom());
        }
    }
}
