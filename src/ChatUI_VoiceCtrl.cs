using UnityEngine;

/// <summary>
/// Voice recording of the chat window: the hold-to-talk button, shown in voice mode and only on
/// channels and scenes that allow voice. Held, it records through the device, which tells the
/// chat window the clip's seconds and address when it is let go (or at the longest time).
/// </summary>
public class ChatUI_VoiceCtrl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_RecordBtn;
	[SerializeField]
	private GameObject m_RecordingTips;
	[SerializeField]
	private UILabel m_RecordTime;

	private ChatChannel m_Channel = ChatChannel.None;
	private bool m_bCanVoice = false;
	private bool m_bRecording = false;

	public void Init(ChatChannel channel, bool canVoice)
	{
		m_Channel = channel;
		m_bCanVoice = canVoice;
		m_bRecording = false;
		m_RecordingTips.SetActive(false);
	}

	public void SetVoiceRecord(bool inVoice)
	{
		m_RecordBtn.SetActive(inVoice && m_bCanVoice);
	}

	public bool IsRecording()
	{
		return m_bRecording;
	}

	public void OnHideUI()
	{
		m_bRecording = false;
		m_RecordingTips.SetActive(false);
		m_RecordBtn.SetActive(false);
	}

	/// <summary>
	/// The device ended a recording that reached the longest time allowed.
	/// </summary>
	public void OnRecordAutoEnd(string maxRecordTime)
	{
		m_bRecording = false;
		m_RecordingTips.SetActive(false);
		m_RecordTime.text = maxRecordTime;
	}

	void OnPress(bool isPressed)
	{
		if (!m_bCanVoice)
		{
			return;
		}
		m_bRecording = isPressed;
		m_RecordingTips.SetActive(isPressed);
		if (isPressed)
		{
			ChatUI_Ctrl.Singletion.PauseMusic();
			PSpeechLogic.StartRecord();
		}
		else
		{
			PSpeechLogic.StopRecord();
		}
	}
}
