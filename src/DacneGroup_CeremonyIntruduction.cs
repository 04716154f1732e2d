/*
 * Shows the dance-group ceremony introduction editor. InitIntruduction loads the background, fills
 * the role name and the stored introduction, and renders the main player through a UI role camera.
 * Update keeps the word counter current while the input has focus. Save stores the text in
 * DanceGroupCeremonyData and sends it to the server, and HideIntruduction tears down the camera,
 * restores the player's layer and deactivates the panel.
 */
using UnityEngine;

using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroupCeremony;

public class DacneGroup_CeremonyIntruduction : MonoBehaviour 
{
	[SerializeField]
	private UILabel			m_LabelRoleName = null;
	[SerializeField]
	private UILabel			m_LabelWordCount = null;
	[SerializeField]
	private UIInput			m_InputIntruduction = null;
	[SerializeField]
	private UITexture		m_TexBackground = null;

	[SerializeField]
	private Camera  m_Camera = null;
	[SerializeField]
	private Transform m_TransShowRectTL = null;
	[SerializeField]
	private Transform m_TransShowRectBR = null;
	[SerializeField]
	private PlayerScrutinizeControl	m_ScrutinizeCtrl = null;

	private NewPlayer			m_ShowPlayer = null;
	private int					m_nMaxWordCount = 150;

	public void InitIntruduction(string texName)
	{
		// get tex
		Texture tex = UIWndLoader.GetTexture(texName);
		if( tex != null )
		{
			m_TexBackground.mainTexture = tex;
		}
		else
		{
			Debug.LogError("Texture not Exsit. Texture Name : " + texName);
		}
		
		// set text rolename
		if( NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null )
		{
			m_LabelRoleName.text = NewPlayer.MainPlayer.RoleAttr.RoleName;
		}
		
		m_InputIntruduction.text = DanceGroupCeremonyData.m_strMyIntruduction;
		// The counter shows curCharCount halved with integer division, e.g. 9 characters display
		// as "4/150".
		m_LabelWordCount.text = (m_InputIntruduction.curCharCount / 2) + "/" + m_nMaxWordCount.ToString();

		// set player
		if(NewPlayer.MainPlayer != null)
		{
			// The main player is borrowed rather than created, so HideIntruduction must destroy
			// its UI camera and move it back to the Player layer.
			m_ShowPlayer = NewPlayer.MainPlayer;
			m_ShowPlayer.CreateUIRoleCamera(m_TransShowRectTL.position,m_TransShowRectBR.position, m_Camera);
			m_ScrutinizeCtrl.TargetPlayer = m_ShowPlayer;
		}
	}

	public void HideIntruduction()
	{
		if(m_ShowPlayer != null)
		{
			m_ShowPlayer.DestroyUIRoleCamera();
			// The layer is first set to Player_UI, then RefashPlayerLayerTo moves the model to
			// Player.
			m_ShowPlayer.SetCurrentLayer(GameLayer.Player_UI);
			m_ShowPlayer.RefashPlayerLayerTo(GameLayer.Player);
			m_ShowPlayer = null;
			
		}
		m_TexBackground.mainTexture = null;
		
		this.gameObject.SetActive(false);
	}
	
	private void Update()
	{
		if (m_InputIntruduction.selected)
		{
			m_LabelWordCount.text = (m_InputIntruduction.curCharCount / 2) + "/" + m_nMaxWordCount.ToString();
		}
	}

	private void OnClickSaveBtn()
	{
		// send anything to server
		DanceGroupCeremonyData.m_strMyIntruduction = m_InputIntruduction.text;
		
		// The local copy is updated before sending, so reopening the panel shows the new text even
		// before the server answers.
		GameMsg_C2S_SaveCeremonyIntruduction msg = new GameMsg_C2S_SaveCeremonyIntruduction()
		{ 
			m_strIntruduction = m_InputIntruduction.text
		};

		MainLogic.SendMsg(msg);		
	}

	private void OnClickCancelBtn()
	{
		HideIntruduction();
	}
}
