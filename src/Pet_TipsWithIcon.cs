/*
 * Shows a tips line with an optional pet icon: given pet info, the icon is shown and filled over
 * several frames; given null, it is hidden.
 */
using System.Collections;

public class Pet_TipsWithIcon : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField] private UILabel            m_LabelTips;
    [UnityEngine.SerializeField] private Pet_GlobItem    m_PetIcon;

    public void InitTipsWithIcon(PrideLor.Client.Network.Pet.PetBaseInfo petInfo, string tips)
    {
        m_LabelTips.text    = tips;
        StartCoroutine(ShowPetInfo(petInfo));
    }

    IEnumerator ShowPetInfo(PrideLor.Client.Network.Pet.PetBaseInfo petInfo)
    {
        if (petInfo != null)
        {
            m_PetIcon.gameObject.SetActive(true);

            // The icon's loader is stepped with MoveNext once per frame, so each of its yields
            // takes one frame.
            IEnumerator itor = m_PetIcon.InitPetGlobItem(petInfo);
            while (itor.MoveNext()) yield return null;
        }
        else
        {
            m_PetIcon.gameObject.SetActive(false);
        }
    }

    void OnClickCloseBtn()
    {
        m_PetIcon.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
