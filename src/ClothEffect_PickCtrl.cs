/*
 * Item picker dialog. Filter checkboxes choose a category, the goods grid lists candidates for
 * that category from the seed, and clicking an item toggles it as the choice. Show records both
 * the current item and the original item. Confirm hands the current choice to the listener and
 * Close hands back the original; both hide the dialog and tear down the grid first.
 */
using UnityEngine;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Common;

public class ClothEffect_PickCtrl : MonoBehaviour
{
	[SerializeField]
	private ClothEffect_PickGoodsGrid m_GoodsGrid = null;
					   
	[SerializeField]
	private UICheckboxExtern[] m_ArrayChk = null;

	[SerializeField]
	private GameObject m_ChkGroup = null;

	private uint m_CurItem = 0;
	// Cache to make sure cancel will not change the cur item
	private uint m_TempItem = 0;
	private IClothEffectSeed m_Seed = null;
	private IClothEffectPickItemListener m_PickListener = null;
	
	public void Show(bool hideSeal, uint itemType, ClothEffectFilter filter, IClothEffectSeed seed, IClothEffectPickItemListener pickUpListener)
	{
		ResetChooseListState(hideSeal, filter);
		
		// The filter's integer value indexes the checkbox array; a value past its end checks
		// nothing.
		int nfliter = (int)filter;

		if (nfliter < m_ArrayChk.Length)
		{
			m_ArrayChk[nfliter].CheckedInstantly = true;
		}

		m_PickListener = pickUpListener;

		m_Seed = seed;
		m_CurItem = itemType;
		m_TempItem = itemType;

		this.gameObject.SetActive(true);

		InitGrid(filter);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);

		if (m_GoodsGrid != null)
		{
			m_GoodsGrid.DestroyGrid();
		}
	}

	public bool IsChooseGoods(uint goodsID)
	{
		return goodsID == m_CurItem;
	}

	public void OnChoose(ClothEffect_PickItem item)
	{
		// Clicking the already chosen item deselects it and leaves 0. Either way the grid is then
		// refreshed.
		if (m_CurItem != item.ItemType)
		{
			m_CurItem  = item.ItemType;
		}
		else
		{
			m_CurItem = 0;
		}

		if (m_GoodsGrid != null)
		{
			m_GoodsGrid.RefreshList();
		}
	}

	/// <summary>
	/// With hideSeal set, a Seal filter hides the whole checkbox group, and any other filter hides
	/// only checkbox 5. Without hideSeal, everything is shown.
	/// </summary>
	private void ResetChooseListState(bool hideSeal, ClothEffectFilter filter)
	{
		m_ChkGroup.SetActive(true);
		m_ArrayChk[5].gameObject.SetActive(true);

		if (hideSeal)
		{
			if (filter == ClothEffectFilter.Seal)
			{
				m_ChkGroup.SetActive(false);
			}
			else
			{
				m_ArrayChk[5].gameObject.SetActive(false);
			}
		}
	}

	private void InitGrid(ClothEffectFilter filter)
	{
		// With no seed, the grid is left as it was.
		if (m_Seed != null)
		{
			m_GoodsGrid.RefreshGoodsByType(filter, m_Seed);
		}
	}

	#region Input Event
	private void OnClickConfirm()
	{
		BackToMain(m_CurItem);
	}
	
	private void OnClickClose()
	{
		BackToMain(m_TempItem);
	}

	private void BackToMain(uint itemType)
	{
		// The dialog hides before the listener is notified, so the listener sees it already
		// closed.
		Hide();

		if (m_PickListener != null)
		{
			m_PickListener.OnChooseItem(itemType);
		}
	}

	private void OnChooseHair()
	{
		InitGrid(ClothEffectFilter.Hair);
	}

	private void OnChooseCoat()
	{
		InitGrid(ClothEffectFilter.Coat);
	}

	private void OnChoosePant()
	{
		InitGrid(ClothEffectFilter.Pant);
	}

	private void OnChooseFeet()
	{
		InitGrid(ClothEffectFilter.Shoes);
	}

	private void OnChooseSuit()
	{
		InitGrid(ClothEffectFilter.Suit);
	}

	private void OnChooseSeal()
	{
		InitGrid(ClothEffectFilter.Seal);
	}
	#endregion
}
