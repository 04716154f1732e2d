/*
 * Fills the share poster with the main player's name, an area text, the server name and the
 * invitation code, loads its background texture by name, and exposes the capture camera and two
 * dock positions used to frame the role in the photo. ReleaseBGTexture clears the poster and
 * releases that same texture by name.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Loader;

public class RecruitUI_SharePhotoCtrl : MonoBehaviour
{
	[SerializeField] UILabel m_NameLabel;
	[SerializeField] UILabel m_AreaLabel;
	[SerializeField] UILabel m_ServerLabel;
	[SerializeField] UILabel m_InvitationCodeLabel;
	[SerializeField] UITexture m_BGTexture;
	[SerializeField] Camera m_SharePhotoCamera;
	[SerializeField] Transform m_RoleCameTLDock;
	[SerializeField] Transform m_RoleCamBRDock;

    string mstrBGName = "jihuomahaibao";

	public void ReleaseBGTexture()
	{
		m_BGTexture.mainTexture = null;
		ExtraLoader.ReleaseLoadingTexture(mstrBGName);
	}

	public IEnumerator InitSharePhoto()
	{
		NewPlayer player = NewPlayer.MainPlayer;
		// Without a main player, no labels are filled and no texture is loaded.
		if(player != null)
		{
			m_NameLabel.text = player.RoleAttr.RoleName;

			m_AreaLabel.text = SystemTips.GetTipsContent("Recruit_Area_Android");
			string serverName = ThirdData.m_ServerName;
			// A null or empty server name falls back to a tip text.
			m_ServerLabel.text = string.IsNullOrEmpty(serverName) ? SystemTips.GetTipsContent("Recruit_Server_Other") : serverName;
			m_InvitationCodeLabel.text = RecruitData.m_strInviteCode;

            IEnumerator itor = ExtraLoader.LoadLoadingTexture(mstrBGName);
            while (itor.MoveNext())
                yield return null;

            // If no texture comes back, the poster keeps its previous mainTexture.
            Texture tex = ExtraLoader.GetLoadingTexture(mstrBGName);
            if (tex != null)
            {
                m_BGTexture.mainTexture = tex;
            }
		}
	}

	public Camera GetSharePhotoCamera()
	{
		return m_SharePhotoCamera;
	}
	
	/// <summary>
	/// Returns the dock's world position, not its local one.
	/// </summary>
	public Vector3 GetRoleCamTopLeftDock()
	{
		return m_RoleCameTLDock.position;
	}
	
	public Vector3 GetRoleCamBottomRightDock()
	{
		return m_RoleCamBRDock.position;
	}
}
