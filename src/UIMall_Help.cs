using UnityEngine;

/// <summary>
/// The mall's help panel: a title and a text.
/// </summary>
public class UIMall_Help : MonoBehaviour
{
	[SerializeField]
	private UILabel m_Title;
	[SerializeField]
	private UILabel m_Content;

	public void SetHelp(string title, string content)
	{
		m_Title.text = title;
		m_Content.text = content;
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
