using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Activity;

/// <summary>
/// The role's recruiting: its invitation code, how many it brought in, the rules, the rewards by
/// count brought (accumulated, and per cycle), and the poster photo being shared.
/// </summary>
public class RecruitData
{
    public static string m_strInviteCode = string.Empty;
    public static int m_nInvitePeopNum = 0;
    public static string m_strInviteRule = string.Empty;
    public static Dictionary<byte, BindInvCodeRewardInfo> m_AcculumateRewardDic = new Dictionary<byte, BindInvCodeRewardInfo>();
    public static Dictionary<byte, BindInvCodeRewardInfo> m_CycleRewardList = new Dictionary<byte, BindInvCodeRewardInfo>();
    public static CaptureCameraData m_CurrentCaptureData = null;

    public static void SerializeInviterInfo(GameMsg_S2C_GetInvitationInviterInfoSuc msg)
    {
        m_nInvitePeopNum = msg.m_nCumulation;
        m_strInviteCode = msg.m_strInvitationCode;
        m_strInviteRule = msg.m_strInviteRule;
        m_AcculumateRewardDic.Clear();
        for (int i = 0; i < msg.m_AccumulateRewardList.Count; i++)
        {
            m_AcculumateRewardDic[msg.m_AccumulateRewardList[i].m_nLevel] = msg.m_AccumulateRewardList[i];
        }
    }

    /// <summary>
    /// A reward of the kind and level taken; the count brought in is the server's.
    /// </summary>
    public static void SetRewardReceived(byte rewardType, byte level, int cumulation)
    {
        m_nInvitePeopNum = cumulation;
        Dictionary<byte, BindInvCodeRewardInfo> dic = rewardType == (byte)RecruitRewardType.Cycle ? m_CycleRewardList : m_AcculumateRewardDic;
        BindInvCodeRewardInfo info;
        if (dic.TryGetValue(level, out info))
        {
            info.m_nReceivedFlag = (byte)RecruitRewardFlag.HaveReward;
        }
    }

    /// <summary>
    /// Photographs the poster: its own camera, with the role's camera over the given corners.
    /// </summary>
    public static IEnumerator CaptureSharePhoto(Camera bgCamera, Vector3 roleCamTopLeft, Vector3 roleCamBottomRight)
    {
        List<Camera> cams = new List<Camera>();
        cams.Add(bgCamera);
        NewPlayer player = NewPlayer.MainPlayer;
        if (player != null)
        {
            player.CreateUIRoleCamera(roleCamTopLeft, roleCamBottomRight, bgCamera);
            if (player.UIRoleCamera != null)
            {
                cams.Add(player.UIRoleCamera);
            }
        }
        yield return null;
        m_CurrentCaptureData = new CaptureCameraData().CaptureCamera(cams, Screen.width, Screen.height, CaptureDataBase.TextureOrientation.LeftHorizontal);
        if (player != null)
        {
            player.DestroyUIRoleCamera();
        }
    }
}
