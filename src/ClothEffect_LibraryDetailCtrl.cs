/*
 * Panel that shows one suit's description, rainbow progress and item card, and asks the
 * cloth-effect controller for a color preview of that suit. Show caches the suit ID for
 * ShowPreview. Hide deactivates the panel and lets the card release its atlas through DestroyItem.
 */
using UnityEngine;
using PrideLor.Client.Logic.ClothEffect;

public class ClothEffect_LibraryDetailCtrl : MonoBehaviour
{
	[SerializeField]
	private UIClothEffect_Ctrl m_ClothEffectCtrl = null;

	[SerializeField]
	private UILabel m_LabelDesc = null;

	[SerializeField]
	private ClothEffect_LibraryItem m_DetailItem = null;

	[SerializeField]
	private ClothEffect_Rainbow m_Rainbow = null;

	[SerializeField]
	private UIDraggablePanel m_DraggablePanel = null;

	private uint m_SuitID = 0;

	public void Show(ClothEffectSuitData suitData)
	{
		m_SuitID = suitData.SuitInfo.m_SuitID;

		this.gameObject.SetActive(true);

		if (suitData != null)
		{
			m_LabelDesc.text = suitData.SuitInfo.m_strDesc;
		}

		m_Rainbow.InitRainbow(suitData.m_RainbowProcess);

		// The card's icon loads as a coroutine run by this component, which needs the panel
		// active, as set above.
		StartCoroutine(m_DetailItem.InitItem(suitData));

		m_DraggablePanel.ResetPosition();
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);

		m_DetailItem.DestroyItem();
	}

	public void ShowPreview(PrideLor.Client.Common.ClothEffectSevenColorType colorType)
	{
		if (m_ClothEffectCtrl != null)
		{
			m_ClothEffectCtrl.ShowDetailPreview(m_SuitID, colorType);
		}
	}

	private void OnClickClose()
	{
		Hide();
	}
}
