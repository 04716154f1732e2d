/*
 * Shows a character preview: it activates this object and asks the given PartPlayer to build a
 * UI-layer role camera for the chosen cloth part, framed between two marker transforms.
 */
using UnityEngine;
using PrideLor.Client.Common;

public class ClothEffect_PreviewCtrl : MonoBehaviour
{
    [SerializeField]
    Camera m_MainCamera;

    [SerializeField]
    PlayerScrutinizeControl m_PlayerControl;

    [SerializeField]
    Transform m_PlayerTL;

    [SerializeField]
    Transform m_PlayerBR;

    public void Show(ItemCloth_Type clothType, PartPlayer partPlayer)
    {
        // Uses a field of view of 18 when none is given.
        Show(clothType, partPlayer, 18f);
    }

    public void Show(ItemCloth_Type clothType, PartPlayer partPlayer, float fieldOfView)
    {
        gameObject.SetActive(true);
        partPlayer.CreateUIRoleCamera(clothType, m_PlayerTL.position, m_PlayerBR.position, m_MainCamera, GameLayer.UI, fieldOfView);

    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
