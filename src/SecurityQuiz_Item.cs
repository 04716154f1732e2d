using UnityEngine;

using PrideLor.Client.Common;

/// <summary>
/// 单个问题Item
/// </summary>
public class SecurityQuiz_Item : MonoBehaviour
{
	/// <summary>
	/// 问题
	/// </summary>
	[SerializeField]
	private UILabel m_QuizLabel;

	/// <summary>
	/// 密保问题界面控制脚本
	/// </summary>
	private SecurityQuizUI_Ctrl m_SecurityQuziCtrl;

	/// <summary>
	/// 问题编号
	/// </summary>
	private byte index;

	/// <summary>
	/// 问题内容
	/// </summary>
	private string content = string.Empty;

	/// <summary>
	/// 获取问题编号
	/// </summary>
	public byte Index
	{
		get
		{
			return index;
		}
	}

	/// <summary>
	/// 获取问题内容
	/// </summary>
	public string Content
	{
		get
		{
			return content;
		}
	}

	void Start()
	{
		GlobalFunc.SetFont(this.gameObject);
	}

	/// <summary>
	/// 设置问题
	/// </summary>
	/// <param name="quizIndex">问题编号</param>
	/// <param name="quizContent">问题内容</param>
	public void SetQuiz( byte quizIndex, string quizContent )
	{
		// Index and Content are kept so a click can hand both back to the controller, and
		// RelocateIndex can match items by Index.
		index = quizIndex;
		content = quizContent;
		m_QuizLabel.text = quizContent;
	}

	/// <summary>
	/// The list sets this right after adding the item to the grid.
	/// </summary>
	public void SetSecurityQuizCtrl( SecurityQuizUI_Ctrl securityQuziCtrl )
	{
		this.m_SecurityQuziCtrl = securityQuziCtrl;
	}

	/// <summary>
	/// 点击触发事件（更换当前问题）
	/// </summary>
	private void OnSelectClickEvent()
	{
		// Without a controller a click does nothing. Otherwise it switches the question first,
		// then closes the list through the FSM event.
		if (this.m_SecurityQuziCtrl != null)
		{
			this.m_SecurityQuziCtrl.SetCurrentQuizIndex(this.Index, this.Content);
			this.m_SecurityQuziCtrl.CloseQuizList();
		}
	}
}
