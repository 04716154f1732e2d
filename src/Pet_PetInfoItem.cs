/*
 * Fills one row from a PetBaseInfo and keeps that object and its list control, so a tap can hand
 * the pet back to the control and a rename can update both the label and the data.
 */
using System.Collections;
using PrideLor.Client.Network.Pet;
using UnityEngine;

/// <summary>
/// One pet of the pet list: its icon, name and level; the pet now chosen is marked. A tap
/// chooses it.
/// </summary>
public class Pet_PetInfoItem : MonoBehaviour
{
	[SerializeField]
	private Pet_GlobItem m_PetIcon;
	[SerializeField]
	private UILabel m_LabelName;
	[SerializeField]
	private UILabel m_LabelLevel;
	[SerializeField]
	private GameObject m_GoSelected;

	private PetBaseInfo m_PetInfo;
	private Pet_PetInfoListControl m_Control;

	public uint InfoItemPetID
	{
		// Returns 0 when the row is empty or cleared.
		get { return m_PetInfo != null ? m_PetInfo.m_nPetID : 0; }
	}

	public IEnumerator InitPetInfoItem(PetBaseInfo petInfo, Pet_PetInfoListControl control, PetListType listType)
	{
		m_PetInfo = petInfo;
		m_Control = control;
		m_LabelName.text = petInfo.m_strPetNickname;
		m_LabelLevel.text = "Lv " + petInfo.m_nPetLevel.ToString();
		// The mark is set only here, from the control's current pet, and cleared only by
		// ClearPetInfoItem.
		m_GoSelected.SetActive(control != null && control.CurPetID == petInfo.m_nPetID);
		IEnumerator itor = m_PetIcon.InitPetGlobItem(petInfo);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	public void RefreshPetName(string newName)
	{
		if (m_PetInfo != null)
		{
			// Writes into the same PetBaseInfo the row was given, so other holders of that object
			// see the new name too.
			m_PetInfo.m_strPetNickname = newName;
		}
		m_LabelName.text = newName;
	}

	public void ClearPetInfoItem()
	{
		m_PetInfo = null;
		m_LabelName.text = string.Empty;
		m_LabelLevel.text = string.Empty;
		m_GoSelected.SetActive(false);
	}

	private void OnClick()
	{
		if (m_PetInfo != null && m_Control != null)
		{
			m_Control.ChoosePet(m_PetInfo);
		}
	}
}
