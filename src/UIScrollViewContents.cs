/*
 * Registers its item with the snapping scroller on Start and passes presses on, so that a release
 * snaps the list.
 */
using UnityEngine;

public class UIScrollViewContents : MonoBehaviour
{
    [SerializeField]
    private UIScrollOnCenter    m_ScrollOnCenter;

    private void OnPress(bool isPress)
    {
        m_ScrollOnCenter.MathScrollPos(isPress);
    }

    private void Start()
    {
        m_ScrollOnCenter.Regist();
    }

}
