using UnityEngine;

/// <summary>
/// The bubble over a pet's head (CommonUI hands its prefab to GlobalValue.s_PetChatBubble). It
/// follows its pet and shows only where the pet's style wants a bubble.
/// </summary>
public class PetChatBubble : MonoBehaviour
{
    private Pet m_OwnerPet = null;

    public void CreateChatBubble(Pet ownerPet)
    {
        m_OwnerPet = ownerPet;
        transform.parent = ownerPet.transform;
        transform.localPosition = new Vector3(0f, ownerPet.PetHeight, 0f);
        SwitchChatBubbleWorldType();
    }

    /// <summary>
    /// Shows the bubble when the pet's current style wants one.
    /// </summary>
    public void SwitchChatBubbleWorldType()
    {
        bool bShow = m_OwnerPet != null && m_OwnerPet.PetStyle != null && m_OwnerPet.PetStyle.NeedChatBubble;
        gameObject.SetActive(bShow);
    }
}
