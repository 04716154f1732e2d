/*
 * Fills four labels for a library pet. With null info, every label shows "??". Otherwise it shows
 * the original name, the maximum level for the given quality, and the attribute and quality names.
 */
using UnityEngine;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Pet;

public class Pet_LibraryInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel m_txtName;
	[SerializeField]
	private UILabel m_txtLevel;
	[SerializeField]
	private UILabel m_txtAtt;
	[SerializeField]
	private UILabel m_txtQuailty;

    public void Init(PetBaseInfo petInfo, byte nQulity)
	{
        if (petInfo == null)
        {
            m_txtName.text = "??";
            m_txtLevel.text = "??";
            m_txtAtt.text = "??";
            m_txtQuailty.text = "??";
            return;
        }
    
        m_txtName.text = petInfo.m_strPetOrgName;
        // Shows the level cap for the passed quality, not the pet's current level.
        m_txtLevel.text = PetData.GetMaxLevelByQulity(nQulity).ToString();
        m_txtAtt.text = PetMgr.GetPetAttributeName(petInfo.m_nPetAttribute);
        m_txtQuailty.text = PetMgr.GetPetQualityName(nQulity);
	}
}
