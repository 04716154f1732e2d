/*
 * Drives a window where the player picks security questions one at a time and types an answer for
 * each, then sends the answers to the server. Opening the window copies the question table from
 * SecurityQuizData into m_QuizList. Each confirmed answer is stored in m_HasInputSecurity under
 * the current question id, and that question is dropped from the selectable list, which is then
 * redrawn through SecurityQuizUI_DQuizList. Once three answers are held, CheckCommitInfo sends
 * them in one message and waits for the success or failure reply. The processors registered in
 * Start handle that reply.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Json;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SecurityQuiz;

/// <summary>
/// 密保问题界面控制
/// </summary>
public class SecurityQuizUI_Ctrl : UIWnd
{
	/// <summary>
	/// 问题列表
	/// </summary>
	[SerializeField]
	private SecurityQuizUI_DQuizList m_SecurityQuizList;

	/// <summary>
	/// playerMakerFSM控制脚本
	/// </summary>
	[SerializeField]
	private PlayMakerFSM playerMakerFSM;

	/// <summary>
	/// 当前问题控件
	/// </summary>
	[SerializeField]
	private UILabel m_CurrentQuizLabel;

	/// <summary>
	/// 输入答案控件
	/// </summary>
	[SerializeField]
	private UIInput m_AnswerLabel;

	/// <summary>
	/// 提交按钮文本
	/// </summary>
	[SerializeField]
	private UILabel m_CommitLabel;

	/// <summary>
	/// 提交提示控件
	/// </summary>
	[SerializeField]
	private UILabel m_CommitTipLabel;

	/// <summary>
	/// 记录编号
	/// </summary>
	private byte m_CurrentIndex;

	/// <summary>
	/// 用户已输入的信息
	/// </summary>
	private Dictionary<byte, SecurityQuizInfo> m_HasInputSecurity = new Dictionary<byte, SecurityQuizInfo>();

	/// <summary>
	/// 可选择的问题列表
	/// </summary>
	private List<SecurityQuizInfo> m_QuizList = new List<SecurityQuizInfo>();

	/// <summary>
	/// 打开界面
	/// </summary>
	/// <param name="wndData">窗口传递数据</param>
	public override void OnShowWnd(WndData wndData)
	{
		// The question list is rebuilt and the button text is set before the base class show logic
		// runs.
		InitWnd();
		base.OnShowWnd( wndData );
	}

	/// <summary>
	/// 关闭界面
	/// </summary>
	public override void OnHideWnd()
	{
		// Clearing the answers on hide makes every reopen start from zero answers; m_QuizList is
		// refilled separately in InitWnd.
		m_HasInputSecurity.Clear();
		base.OnHideWnd();
	}

	/// <summary>
	/// 添加消息处理方法
	/// </summary>
	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SetSecurityQuizSuc, OnSecurityQuizSuc);
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SetSecurityQuizFail, OnSecurityQuizFail);
	}

	/// <summary>
	/// 初始化界面
	/// </summary>
	private void InitWnd()
	{
		m_QuizList.Clear();
		// Entries are copied one by one, so removing picked questions from m_QuizList leaves the
		// SecurityQuizData list itself unchanged.
		List<SecurityQuizInfo> tempSecurityQuizInfoList = SecurityQuizData.SecurityQuizInfoList;
		for (int i = 0; i < tempSecurityQuizInfoList.Count; i++)
		{
			m_QuizList.Add(tempSecurityQuizInfoList[i]);
		}

		CheckCommitInfo();
	}

	/// <summary>
	/// 初始化问题列表
	/// </summary>
	/// <param name="quizList"></param>
	public void InitQuizList( List<SecurityQuizInfo> quizList )
	{
		if (m_SecurityQuizList != null)
		{
			this.m_SecurityQuizList.InitQuizList( quizList );
		}
	}

	/// <summary>
	/// 关闭问题列表
	/// </summary>
	public void CloseQuizList()
	{
		// Closing is handed to the PlayMaker state machine by sending it the "OnClick" event;
		// SecurityQuiz_Item calls this right after a pick.
		this.playerMakerFSM.Fsm.Event( "OnClick" );
	}

	/// <summary>
	/// 切换当前的问题
	/// </summary>
	/// <param name="index"></param>
	/// <param name="quizContent"></param>
	public void SetCurrentQuizIndex( byte index, string quizContent )
	{
		// Only the id and the label change here. The answer box keeps its text, so an answer typed
		// before switching questions is stored under the new id.
		this.m_CurrentIndex = index;
		this.m_CurrentQuizLabel.text = quizContent;
	}

	/// <summary>
	/// 下一步操作
	/// </summary>
	private void OnClickNextStep()
	{
		if (m_AnswerLabel.text != string.Empty)
		{
			// An id that already has an answer gets its stored text replaced instead of a second
			// entry, so the count only grows for new ids.
			if (m_HasInputSecurity.ContainsKey( this.m_CurrentIndex ))
			{
				//如果之前已经输入过，则覆盖
				m_HasInputSecurity[this.m_CurrentIndex].m_QuizContent = m_AnswerLabel.text;
				this.RemoveFormQuizList(this.m_CurrentIndex);
			}
			else
			{
				SecurityQuizInfo tempSecurityItem = new SecurityQuizInfo();
				tempSecurityItem.m_QuizId = this.m_CurrentIndex;
				tempSecurityItem.m_QuizContent = m_AnswerLabel.text;
				m_HasInputSecurity.Add(this.m_CurrentIndex, tempSecurityItem);
				this.RemoveFormQuizList(this.m_CurrentIndex);
			}
			
			this.CheckCommitInfo();
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Security_NoInput"), null);
		}
	}

	/// <summary>
	/// 检查验证答案的信息
	/// </summary>
	private void CheckCommitInfo()
	{
		// With 0 or 1 answers stored the button shows the next-step text. With 2 it shows the
		// commit text, because the next answer will be the third. At 3 the message below is sent.
		if (m_HasInputSecurity.Count >= 2)
		{
			this.m_CommitLabel.text = SystemTips.GetTipsContent("Security_Commit");
		}
		else
		{
			this.m_CommitLabel.text = SystemTips.GetTipsContent("Security_NextStep");
		}

		if (m_HasInputSecurity.Count >= 3)
		{
			// Every stored answer goes into one message, each carrying its question id in m_QuizId
			// and the typed answer in m_QuizContent.
			GameMsg_C2S_SetSecurityQuiz msg = new GameMsg_C2S_SetSecurityQuiz();
			foreach (var item in m_HasInputSecurity)
			{
				msg.mSecurityQuizInfo.Add(item.Value); 
			}
			MainLogic.SendMsg(msg);
			MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_SetSecurityQuizSuc, GameMsgType.MSG_S2C_SetSecurityQuizFail);
		}
		else//提示
		{
			this.m_AnswerLabel.text = string.Empty;
			// The tip shows the number of the answer being asked for next; for example, "2" after
			// one answer has been stored.
			this.m_CommitTipLabel.text = SystemTips.GetTipsContent("Security_CommitTip",string.Empty, (this.m_HasInputSecurity.Count+1).ToString()); 
			
			// Redrawing the list also makes its first remaining question the current one, through
			// the isFirst branch of the list's item setup.
			this.m_SecurityQuizList.InitQuizList(this.m_QuizList);
		}
	}

	/// <summary>
	/// 接收回复设置成功的消息
	/// </summary>
	/// <param name="msg">消息</param>
	private void OnSecurityQuizSuc(GameMsgBase msg)
	{
		GameMsg_S2C_SetSecurityQuizSuc suc = msg as GameMsg_S2C_SetSecurityQuizSuc;

		RewardWndParam wndParam = new RewardWndParam();
		wndParam.m_type         = RewardWndType.SecurityQuiz;
		wndParam.m_str          = string.Empty;
		// The reward window gets the gold amount from the success message, cast to uint, together
		// with the item reward list.
		wndParam.AddMoney( Money_Type.GoldCoin, (uint)suc.m_Money );
		wndParam.m_rewards      = suc.m_RewardList;
		UIMgr.ShowUISync(UIFlag.UI_Reward, wndParam, this.UIID);
	}

	/// <summary>
	/// 接收设置密保问题失败
	/// </summary>
	/// <param name="msg">消息</param>
	private void OnSecurityQuizFail(GameMsgBase msg)
	{
		GameMsg_S2C_SetSecurityQuizFail fail = msg as GameMsg_S2C_SetSecurityQuizFail;

		// The server's error string is used as a SystemTips key, not shown as it stands.
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.m_ErrorString), null);
		
	}

	/// <summary>
	/// 从列表中更新已选择的问题
	/// </summary>
	/// <param name="quizId"></param>
	private void RemoveFormQuizList( int quizId )
	{
		SecurityQuizInfo securityQuizInfo = null;
		// The loop does not stop at the first hit, so with duplicate ids the last match is the one
		// removed; at most one entry goes per call.
		for (int i = 0; i < m_QuizList.Count; i++)
		{
			if (quizId == m_QuizList[i].m_QuizId)
			{
				securityQuizInfo = m_QuizList[i];
			}
		}

		if (securityQuizInfo != null)
		{
			m_QuizList.Remove(securityQuizInfo);
		}
	}

	/// <summary>
	/// 关闭界面
	/// </summary>
	void OnClickClose()
	{
		UIMgr.HideUI( this.UIID );
	}

}
