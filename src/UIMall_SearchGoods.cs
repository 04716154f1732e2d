using UnityEngine;

/// <summary>
/// The mall's search box: the name typed is searched among the goods
/// (UIMallControl.ProcSearchGoodsName).
/// </summary>
public class UIMall_SearchGoods : MonoBehaviour
{
	[SerializeField]
	private UIMallControl m_MallControl;
	[SerializeField]
	private UIInput m_Input;

	void OnEnable()
	{
		m_Input.text = string.Empty;
	}

	void OnClickSearchBtn()
	{
		m_MallControl.ProcSearchGoodsName(m_Input.text);
		gameObject.SetActive(false);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
