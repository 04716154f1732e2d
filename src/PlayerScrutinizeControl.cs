/*
 * Lets the player orbit, zoom and raise or lower the UI role camera around a NewPlayer by touch
 * and drag. The camera's placement is kept as two factors clamped to 0..1: m_xDistance runs from
 * near to far and m_yDistance from bottom to top, plus a horizontal orbit angle in m_Rotation.
 * Assigning TargetPlayer computes the starting factors. OnPress and OnDrag change them, and
 * RePosition turns them into the camera's transform.
 */
using UnityEngine;
using PrideLor.Client;

public class PlayerScrutinizeControl : MonoBehaviour
{
    #region 私有变量
    private NewPlayer m_TargetPlayer = null;
    [SerializeField]
    bool m_CanScale = true;
    [SerializeField]
    bool m_CanMove = true;

    Quaternion m_BeginRotation = new Quaternion(0, 0, 0, 0);
    Camera m_ca = null;
    /// <summary>
    /// Anchor points in the camera's local space; RePosition blends between them.
    /// </summary>
    Vector3 m_Near = new Vector3(0, 1.17f, 2.1f);
    Vector3 m_Far = new Vector3(0, 2.22f, 10.0f);
    Vector3 m_Top = new Vector3(0, 1.81f, 2.0f);
    Vector3 m_Bottom = new Vector3(0, 0.37f, 2.2f);
    float m_xDistance = 0;
    float m_yDistance = 0;
    float m_Rotation = 0;
    /// <summary>
    /// Divisor that turns pixel movement into a change of a 0..1 factor: 100 pixels move a factor
    /// across its full range.
    /// </summary>
    float m_Vertical = 100;
    float m_MultiTouchDistance = 0;
    #endregion

    #region 属性
    public NewPlayer TargetPlayer
    {
        get
        {
            return m_TargetPlayer;
        }
        set
        {
            m_TargetPlayer = value;
            InitScrutinize();
        }
    }
    #endregion

    #region 继承方法
    private void InitScrutinize()
    {
        if (TargetPlayer != null)
        {
            m_ca = m_TargetPlayer.UIRoleCamera.camera;
            m_BeginRotation = m_ca.transform.localRotation;
            // Starting zoom is how far the camera currently sits from m_Near, as a fraction of the
            // near-to-far distance.
            m_xDistance = Vector3.Distance(m_Near, TargetPlayer.UIRoleCamera.transform.localPosition) / Vector3.Distance(m_Near, m_Far);
            // Starting height is the near point's position between bottom and top. Bottom-to-near
            // is about 0.806 and bottom-to-top about 1.454, giving about 0.555.
            m_yDistance = Vector3.Distance(m_Bottom, m_Near) / Vector3.Distance(m_Bottom, m_Top);
        }
        else
        {
            m_ca = null;
            m_BeginRotation = new Quaternion(0, 0, 0, 0);
            m_xDistance = 0;
            m_yDistance = 0;
        }
        m_Rotation = 0;
        m_MultiTouchDistance = 0;
    }

    private void OnPress(bool bPress)
    {
        if(TargetPlayer != null)
        {
            // Records the finger spacing at the start of a two-finger press, so the first pinch
            // drag measures change from this value.
            if (bPress && Input.touchCount > 1)
            {
                m_MultiTouchDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (TargetPlayer != null)
        {
            if (Input.touchCount > 1)
            {
                if(m_CanScale)
                {
                    float distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    // Pinching in increases zoom toward far. For example, fingers moving from 300
                    // to 200 pixels apart add (300 - 200) / 100 = 1, the full range.
                    m_xDistance += (m_MultiTouchDistance - distance) / m_Vertical;
                    m_MultiTouchDistance = distance;
                }
            }
            else
            {
                // Mostly horizontal drags add their pixel delta to the orbit angle; mostly
                // vertical drags move the camera up or down, unless m_CanMove is off.
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    m_Rotation += delta.x;
                }
                else if(m_CanMove)
                {
                    float delay = delta.y;
                    m_yDistance -= delay / m_Vertical;
                }
            }

            RePosition();
        }
    }

    private void RePosition()
    {
        // Clamping here keeps both factors in 0..1, however far earlier drags pushed them.
        m_xDistance = Mathf.Clamp(m_xDistance, 0, 1);
        m_yDistance = Mathf.Clamp(m_yDistance, 0, 1);
        // The top and bottom points are each pulled toward m_Far by the zoom factor, and the
        // height factor then picks a point between them.
        Vector3 top = Vector3.Lerp(m_Top, m_Far, m_xDistance);
        Vector3 bottom = Vector3.Lerp(m_Bottom, m_Far, m_xDistance);

        m_ca.transform.localPosition = Vector3.Lerp(bottom, top, m_yDistance);

        // The rotation is reset to its starting value before the full accumulated angle is applied
        // around the player's vertical axis, so angles never pile up across calls.
        m_ca.transform.localRotation = m_BeginRotation;
        m_ca.transform.RotateAround(TargetPlayer.transform.position, Vector3.up, m_Rotation);
    }
    #endregion
}
