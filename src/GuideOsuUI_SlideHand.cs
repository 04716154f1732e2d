/*
 * Plays a non-looping hand sprite animation once, then slides this object from the local origin to
 * x = 300.
 */
using UnityEngine;

public class GuideOsuUI_SlideHand : MonoBehaviour
{
    [SerializeField]
    private UISpriteAnimation m_Hand = null;

    private Vector3 m_Src = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 m_Des = new Vector3(300.0f, 0.0f, 0.0f);

    private bool m_IsRun = false;
    private bool m_IsMove = false;
    private float m_MoveTime = 0.0f;

    void Start()
    {
        if (m_Hand != null)
        {
            m_Hand.enabled = true;
            m_Hand.framesPerSecond = 5;
            m_Hand.namePrefix = "shouzhi";
            m_Hand.loop = false;

            m_IsRun = true;
            m_Hand.Reset();
        }
    }

    void Update()
    {
        if (m_IsRun && !m_Hand.isPlaying)
        {
            m_IsRun = false;
            m_IsMove = true;
        }
        if (m_IsMove)
        {
            m_MoveTime += Time.deltaTime;
            // Vector3.Lerp clamps t to 0..1. The hand therefore waits 0.2 seconds at m_Src, moves
            // during the next 0.2 seconds, and then stays at m_Des; at 0.3 seconds t is 0.5, so x
            // = 150.
            TweenMoveto((m_MoveTime - 0.2f) / 0.2f, m_Src, m_Des);
        }
    }

    void TweenMoveto(float time, Vector3 src, Vector3 des)
    {
        transform.localPosition = Vector3.Lerp(src, des, time);
    }
}
