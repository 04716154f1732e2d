/*
 * Forwards an item click as OnClick to every child of the target and to their descendants.
 */
using UnityEngine;

public class MessageAgent : MonoBehaviour
{
    [SerializeField]
    Transform m_Target;

    void OnItemClick()
    {
        for (int i = 0; i < m_Target.childCount; ++i)
        {
            // DontRequireReceiver avoids an error when a child has no OnClick handler.
            m_Target.GetChild(i).BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
