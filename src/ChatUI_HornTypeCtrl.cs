using UnityEngine;

/// <summary>
/// Horn style chooser of the chat window, shown for the world channel only. CurrentType is the
/// chosen style (0 the classic horn).
/// </summary>
public class ChatUI_HornTypeCtrl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_HornChooseUI;
	[SerializeField]
	private UILabel m_CurTypeLabel;

	private byte m_nCurrentType = 0;

	public byte CurrentType
	{
		get { return m_nCurrentType; }
	}

	public void Init(ChatChannel channel)
	{
		m_nCurrentType = 0;
		SetHornChooseUI(channel == ChatChannel.World);
	}

	public void SetHornChooseUI(bool isShow)
	{
		m_HornChooseUI.SetActive(isShow);
	}

	/// <summary>
	/// A style button sends its style number.
	/// </summary>
	void OnChooseHornType(int type)
	{
		m_nCurrentType = (byte)type;
		m_CurTypeLabel.text = type.ToString();
	}
}
