/*
 * Fills the divorce detail panel from DivorceData and the main player. It shows a random moving
 * text, puts the two names on the male and female sides using GetSelfSexType, switches the
 * in-progress and completed panels and the two buttons by state, shows each side's signature or
 * signing pad, and loads the chat list. DivorceUI_Control calls InitDetailInfo when the envelope
 * opens and after cancel, agree and action updates.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;

public class DivorceUI_DetailInfo : MonoBehaviour
{
	[SerializeField] private GameObject m_InProgress;
	[SerializeField] private GameObject m_Completed;
	[SerializeField] private UIImageButton m_RemarryBtn;
	[SerializeField] private UIImageButton m_DestroyBtn;
	[SerializeField] private UILabel m_DivorceMoving;
	
	[SerializeField] private DivorceUI_Fingerprint m_MaleFinger;
	[SerializeField] private DivorceUI_Fingerprint m_FemaleFinger;
	[SerializeField] private UISprite m_MaleFingerSp;
	[SerializeField] private UISprite m_FemaleFingerSp;
	[SerializeField] private UILabel m_MaleName;
	[SerializeField] private UILabel m_FemaleName;
	
	[SerializeField] private DivorceUI_ChatList m_ChatList;
	
	public void InitDetailInfo()
	{
		//动态文本
		int rndNum = Random.Range(1, 9);
		m_DivorceMoving.text = SystemTips.GetTipsContent("Divorce_Moving_" + rndNum);

		//离婚进度内容
		if(GetSelfSexType() == Sex_Type.Male)
		{
			m_MaleName.text = NewPlayer.MainPlayer.RoleAttr.RoleName;
			m_FemaleName.text = DivorceData.m_ExName;
		}
		else
		{
			m_MaleName.text = DivorceData.m_ExName;
			m_FemaleName.text = NewPlayer.MainPlayer.RoleAttr.RoleName;
		}

		// A state other than 1 or 2 leaves the panels and the button enable flags as they were.
		if(DivorceData.m_DivorceState == 1)
		{
			m_InProgress.gameObject.SetActive(true);
			m_Completed.gameObject.SetActive(false);
			
			m_RemarryBtn.isEnabled = DivorceData.m_DivorceeID == NewPlayer.MainPlayer.RoleAttr.RoleID ? true : false;//只有离婚人本身才能做再续前缘
			m_DestroyBtn.isEnabled = true;
		}
		else if(DivorceData.m_DivorceState == 2)
		{
			m_InProgress.gameObject.SetActive(false);
			m_Completed.gameObject.SetActive(true);
			
			m_RemarryBtn.isEnabled = false;
			m_DestroyBtn.isEnabled = false;
		}
		
		//签名
		SetMaleFingerprint();
		SetFemaleFingerprint();
		
		//初始化聊天信息
		m_ChatList.InitChatInfo();
	}
	
	public void RefreshChatInfo()
	{
		//初始化聊天信息
		m_ChatList.InitChatInfo();
	}
	
	/// <summary>
	/// All three elements of this side start hidden. A signed side shows the name and sprite. The
	/// pad appears only for the player's own unsigned side while the state is 1; otherwise that
	/// side stays blank.
	/// </summary>
	private void SetMaleFingerprint()
	{
		//默认需要关闭的
		m_MaleName.gameObject.SetActive(false);
		m_MaleFingerSp.gameObject.SetActive(false);
		m_MaleFinger.gameObject.SetActive(false);
		
		if(DivorceData.m_MaleHasSign)//男主已经签名
		{
			m_MaleName.gameObject.SetActive(true);
			m_MaleFingerSp.gameObject.SetActive(true);
			m_MaleFinger.gameObject.SetActive(false);
		}
		else if(GetSelfSexType() == Sex_Type.Male)//自己是男性，并且还没有签名，自己签名
		{
			//只有在离婚进度才可以签名
			if(DivorceData.m_DivorceState == 1)
			{
				m_MaleName.gameObject.SetActive(false);
				m_MaleFingerSp.gameObject.SetActive(false);
				m_MaleFinger.gameObject.SetActive(true);
			
				m_MaleFinger.InitFingerprint();
			}
		}
	}
	
	//5级主是谁：0：未知 1：男主，2：女主
	private Sex_Type GetSelfSexType()
	{
		// A non-zero m_SmallRoleId overrides IsBoy: the role with that id counts as Female and the
		// other as Male. For example, if it equals the player's own RoleID, the player goes on the
		// female side even when IsBoy is true.
		Sex_Type sexType = NewPlayer.MainPlayer.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female;
		if(DivorceData.m_SmallRoleId != 0)
		{
			if(DivorceData.m_SmallRoleId == NewPlayer.MainPlayer.RoleAttr.RoleID)
				sexType = Sex_Type.Female;
			else
				sexType = Sex_Type.Male;
		}
		
		return sexType;
	}
	
	/// <summary>
	/// Mirrors SetMaleFingerprint, using the female sign flag, labels and pad.
	/// </summary>
	private void SetFemaleFingerprint()
	{
		//默认需要关闭的
		m_FemaleName.gameObject.SetActive(false);
		m_FemaleFingerSp.gameObject.SetActive(false);
		m_FemaleFinger.gameObject.SetActive(false);
		
		if(DivorceData.m_FemaleHasSign)//女主已经签名
		{
			m_FemaleName.gameObject.SetActive(true);
			m_FemaleFingerSp.gameObject.SetActive(true);
			m_FemaleFinger.gameObject.SetActive(false);
		}
		else if(GetSelfSexType() == Sex_Type.Female)//自己是女性，并且还没有签名，自己签名
		{
			//只有在离婚进度才可以签名
			if(DivorceData.m_DivorceState == 1)
			{
				m_FemaleName.gameObject.SetActive(false);
				m_FemaleFingerSp.gameObject.SetActive(false);
				m_FemaleFinger.gameObject.SetActive(true);
			
				m_FemaleFinger.InitFingerprint();
			}
		}
	}
}
