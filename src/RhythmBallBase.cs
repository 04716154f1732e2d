using UnityEngine;

/// <summary>
/// What a rhythm ball shows: its body stretched to the ball's width, and a highlight as it nears
/// the check point.
/// </summary>
public class RhythmBallBase : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Body = null;
    [SerializeField]
    private Animation m_HighLightAni = null;

    public void OnResetAnimation()
    {
        if (m_HighLightAni != null)
        {
            m_HighLightAni.Stop();
        }
    }

    public void OnChangeBallWidth(float fBallWidth)
    {
        if (m_Body != null)
        {
            Vector3 scale = m_Body.transform.localScale;
            scale.x = Mathf.Max(1f, fBallWidth);
            m_Body.transform.localScale = scale;
        }
    }

    public void OnPlayHighLightAni()
    {
        if (m_HighLightAni != null)
        {
            m_HighLightAni.Play();
        }
    }
}
