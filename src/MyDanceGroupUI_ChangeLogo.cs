using UnityEngine;

/// <summary>
/// Logo panel of the group's change-info page; it closes itself.
/// </summary>
public class MyDanceGroupUI_ChangeLogo : MonoBehaviour
{
	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
