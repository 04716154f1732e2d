/*
 * Toggles the main player between flying and walking, and tells the server about each change.
 * AttachFlyState syncs the label and the m_bFlyStateFlag toggle with the player's current move
 * type, or disables the button when flying is not the default move type. OnFlyStateClickEvent
 * flips the toggle, applies the new move type and animation, and then sends
 * GameMsg_C2S_PlayerMoveType with m_SceneId.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Player;

public class Glob_FlyStateControl : MonoBehaviour {

	[SerializeField]
	private UILabel m_FlyStateLabel;

	[SerializeField]
	private UIImageButton m_ImageButton;

	[SerializeField]
	private SceneMove m_SceneId = SceneMove.None;

	/// <summary>
	/// True means the player is flying. The label then shows the "All_Close" tip, which names the
	/// action the next click performs.
	/// </summary>
	private bool m_bFlyStateFlag = true;

	public void AttachFlyState()
	{
		PlayerMoveType moveType = SystemManager.SysMgr.m_DefPlayerMoveType;
		// When flying is not the default, the button is disabled and the label and flag are left
		// as they are.
		if(moveType == PlayerMoveType.Fly)
		{
			NewPlayer mainPlayer = NewPlayer.MainPlayer;
			// With no main player yet, the flag keeps its previous value and may be out of step
			// with the player until this is called again.
			if(mainPlayer != null)
			{
				if(mainPlayer.PlayerMoveType == PlayerMoveType.Fly)
				{
					m_FlyStateLabel.text = SystemTips.GetTipsContent("All_Close");
					m_bFlyStateFlag = true;
				}
				else
				{
					m_FlyStateLabel.text = SystemTips.GetTipsContent("All_Open");
					m_bFlyStateFlag = false;
				}
			}
		}
		else
		{
			m_ImageButton.isEnabled = false;
		}
	}

	private void OnFlyStateClickEvent()
	{
		PlayerMoveType moveType = SystemManager.SysMgr.m_DefPlayerMoveType;
		if(moveType == PlayerMoveType.Fly)
		{
			NewPlayer mainPlayer = NewPlayer.MainPlayer;
			// RoleStyle is required because ChangeMoveAnimation is called on it below.
			if(mainPlayer != null && mainPlayer.RoleStyle != null)
			{
				m_bFlyStateFlag = !m_bFlyStateFlag;
				if(m_bFlyStateFlag)
				{
					m_FlyStateLabel.text = SystemTips.GetTipsContent("All_Close");
					mainPlayer.PlayerMoveType = PlayerMoveType.Fly;
				}
				else
				{
					m_FlyStateLabel.text = SystemTips.GetTipsContent("All_Open");
					mainPlayer.PlayerMoveType = PlayerMoveType.Walk;
				}

				// In the amusement scene an active pose (non-zero m_MePoseID) is stopped before
				// the move animation changes.
				if(m_SceneId == SceneMove.Amusement)
				{
					if(AmusementData.m_MePoseID != 0)
					{
						if(AmusementUI_Control.amusementcontrol != null)
						{
							AmusementUI_Control.amusementcontrol.RequestStopPose();
						}
					}
				}
				mainPlayer.RoleStyle.ChangeMoveAnimation();
				this.SendFlyStateMsg (mainPlayer.PlayerMoveType);
			}
		}
	}

	private void SendFlyStateMsg(PlayerMoveType moveType)
	{
		MainLogic.SendMsg(new GameMsg_C2S_PlayerMoveType
		                  {
			m_nSceneID = (ushort)m_SceneId,
			m_nMoveType = (byte)moveType,
		});
	}
}
