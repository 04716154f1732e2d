using UnityEngine;

/// <summary>
/// The panel that shows the ball being played, cut to what of it is still to play.
/// </summary>
public class RhythmShowPanelCtrl : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_Panel = null;

    public void SetShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    /// <summary>
    /// A press or drag on a long ball shows it from where it is now.
    /// </summary>
    public void SetClipping(RhythmOperatorType opType, RhythmBall ball)
    {
        bool bShow = opType != RhythmOperatorType.Release && ball != null && ball.BallType >= RhythmBallType.LongPress;
        SetShow(bShow);
        if (bShow && m_Panel != null)
        {
            m_Panel.transform.position = ball.BeatPos;
        }
    }
}
