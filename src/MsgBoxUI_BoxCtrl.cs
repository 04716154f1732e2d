using UnityEngine;

/// <summary>
/// The message box button that the main windows carry (lobby, amusement room): AttachMsgBox puts
/// it at the window's dock, DettachMsgBox takes it back. It shows how many messages wait
/// (MsgBoxData) and opens the message box window (UI_MsgBox) when tapped. The static calls do
/// nothing while no button exists. MainGame makes it with the screens that live for the whole run.
/// </summary>
public class MsgBoxUI_BoxCtrl : MonoBehaviour
{
	[SerializeField]
	private Transform m_BoxParentTran = null;
	[SerializeField]
	private UILabel m_CountLabel = null;

	private static MsgBoxUI_BoxCtrl s_MsgBox = null;
	private Vector3 m_OriPosition;
	private Transform m_AttachDock = null;

	void Awake()
	{
		s_MsgBox = this;
		DontDestroyOnLoad(gameObject);
		if (m_BoxParentTran == null)
		{
			m_BoxParentTran = transform;
		}
		m_OriPosition = m_BoxParentTran.position;
	}

	void OnDestroy()
	{
		if (s_MsgBox == this)
		{
			s_MsgBox = null;
		}
	}

	public static void AttachMsgBox(Transform dock)
	{
		if (s_MsgBox != null && dock != null)
		{
			s_MsgBox.m_AttachDock = dock;
			s_MsgBox.m_BoxParentTran.position = dock.position;
			s_MsgBox.RefreshCount();
		}
	}

	public static void DettachMsgBox()
	{
		if (s_MsgBox != null)
		{
			s_MsgBox.m_AttachDock = null;
			s_MsgBox.m_BoxParentTran.position = s_MsgBox.m_OriPosition;
		}
	}

	void Update()
	{
		if (m_AttachDock != null)
		{
			RefreshCount();
		}
	}

	private void RefreshCount()
	{
		if (m_CountLabel != null)
		{
			int count = MsgBoxData.GetMsgBoxList().Count;
			m_CountLabel.text = count > 0 ? count.ToString() : string.Empty;
		}
	}

	void OnClick()
	{
		if (m_AttachDock != null)
		{
			UIMgr.ShowUISync(UIFlag.UI_MsgBox, null);
		}
	}
}
