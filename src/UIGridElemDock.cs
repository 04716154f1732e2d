/*
 * Casts a fixed ray each frame. Whenever the object it hits changes, it sends that object to an
 * event target by SendMessage. Checks pause while the draggable panel is pressed, and nothing runs
 * unless a target and event name are set.
 */
using UnityEngine;

public class UIGridElemDock : MonoBehaviour
{
    [SerializeField]
    private GameObject m_EventTarget;
    [SerializeField]
    private string m_EventName;
    [SerializeField]
    private UIDraggablePanel m_DragPanel;
    [SerializeField]
    private int m_RaycastLayer;
    [SerializeField]
    private Vector3 m_RayPos = Vector3.zero;
    [SerializeField]
    private Vector3 m_RayDirection = Vector3.back;

    private bool mValid = false;
    private GameObject mDockObj;
    /// <summary>
    /// A mask of -1 hits every layer. Only layers above 0 narrow it; for example, layer 8 gives
    /// mask 256.
    /// </summary>
    private int mMask = -1;
    private Vector3 mOriPos = Vector3.zero;

    void Awake()
    {
        if (m_EventTarget != null && !string.IsNullOrEmpty(m_EventName))
        {
            mValid = true;
            if (m_RaycastLayer > 0)
            {
                mMask = 1 << m_RaycastLayer;
            }
            // The origin is fixed in Awake, so later movement of this object does not move the
            // ray.
            mOriPos = transform.position + m_RayPos;
        }
    }

    void Start()
    {
        CheckDock();
    }

    void Update()
    {
        CheckDock();
    }

    private void CheckDock()
    {
        if (mValid)
        {
            bool dockCheck = true;
            if (m_DragPanel != null && m_DragPanel.IsPressed)
            {
                dockCheck = false;
            }
            RaycastHit hitInfo;
            if (dockCheck && Physics.Raycast(mOriPos, m_RayDirection, out hitInfo, float.PositiveInfinity, mMask))
            {
                // An event is sent only on change. A miss leaves mDockObj as it was, so hitting
                // the same object again sends nothing.
                if (mDockObj != hitInfo.transform.gameObject)
                {
                    mDockObj = hitInfo.transform.gameObject;
                    m_EventTarget.SendMessage(m_EventName, mDockObj, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
