/*
 * Detects a back-and-forth rub gesture on the lantern and reports success to the server. OnPress
 * and OnDrag are NGUI touch events. Pressing starts a rub, and each drag moves the hand graphic to
 * the touch point and counts changes of horizontal direction. Reaching m_nMinRubTimes sends the
 * rub request once. Releasing or closing resets the counters, so a rub must be completed within
 * one press.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Lantern;

public class LanternStarDust : MonoBehaviour
{
    [SerializeField]
    private Camera m_CameraUI;

    [SerializeField]
    private GameObject m_GoRubGuide;
    [SerializeField]
    private GameObject m_GoRubHand;
    [SerializeField]
    private TweenRotation m_TweenLanten;

    [SerializeField]
    private ParticleSystem m_ParticleStar;

    /// <summary>
    /// Number of direction changes needed within one press. The first drag counts as one, so the
    /// default of 6 means five reversals after it.
    /// </summary>
    [SerializeField]
    private int m_nMinRubTimes = 6;

    //蹭的方向
    private enum RubDir
    {
        None,
        Positive,
        Negative
    }
    
    /// <summary>
    /// True from press until release or success; OnDrag ignores input otherwise.
    /// </summary>
    bool startrub = false;
    
    RubDir rubdir = RubDir.None;
    
    RubDir curRubDir = RubDir.None;
    
    int count = 0;
    
    /// <summary>
    /// Keeps the success from firing twice within one press.
    /// </summary>
    bool hasSuc = false;

    #region UI METHOD

    public void SetRubGuide()
    {
        m_GoRubGuide.SetActive(LanternData.m_StarDustGuide);
    }
    #endregion

    void Start()
    {
        
        Vector3 temp = Vector3.one;
        m_ParticleStar.transform.localScale = temp;
    }

    private void OnPress(bool pressed)
    {
        if(pressed)
        {
            m_GoRubGuide.SetActive(false);
            startrub = true;
        }
        else
        {
            // The guide returns after a failed rub, but only while LanternData.m_StarDustGuide is
            // still true, and a success clears that flag.
            if (count < m_nMinRubTimes)
            {
                m_GoRubGuide.SetActive(LanternData.m_StarDustGuide);
            }
            startrub = false;
            hasSuc = false;
            count = 0;
            rubdir = RubDir.None;
            curRubDir = RubDir.None;
            m_TweenLanten.enabled = false;
            m_ParticleStar.gameObject.SetActive(false);
            m_GoRubHand.SetActive(false);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if(startrub)
        {
            m_TweenLanten.enabled = true;
            
            m_ParticleStar.gameObject.SetActive(true);
            m_GoRubHand.SetActive(true);
            Vector2 pos = UICamera.lastTouchPosition;
            
            Vector2 handPos = m_CameraUI.WorldToScreenPoint(m_GoRubHand.gameObject.transform.position);
            
            // The hand moves only when it is more than one screen pixel from the touch, and only
            // its x and y change, so its depth is kept.
            float offset = (pos - handPos).magnitude;

            if (offset > 1)
            {
                pos = (Vector2)m_CameraUI.ScreenToWorldPoint(pos);
                Vector3 target = m_GoRubHand.gameObject.transform.position;
                target.x = pos.x;
                target.y = pos.y;
                m_GoRubHand.gameObject.transform.position = target;
            }
            // A zero horizontal delta counts as positive, so a purely vertical drag after a
            // leftward one still adds a change.
            if (delta.x >= 0)
            {
                curRubDir = RubDir.Positive;
            }
            else if (delta.x < 0)
            {
                curRubDir = RubDir.Negative;
            }
            if (curRubDir != RubDir.None && curRubDir != rubdir)
            {
                rubdir = curRubDir;
                count++;
                if (!hasSuc && count >= m_nMinRubTimes)
                {
                    hasSuc = true;
                    // Clearing startrub here makes further drags in this press do nothing until
                    // release.
                    startrub = false;
                    m_TweenLanten.enabled = false;
                    m_ParticleStar.gameObject.SetActive(false);
                    m_GoRubHand.SetActive(false);

                    //灯笼蹭星尘成功事件
                    OnRubSuc();
                }
            }
        }
    }

    private void OnClickCloseBtn()
    {
        startrub = false;
        hasSuc = false;
        count = 0;
        rubdir = RubDir.None;
        curRubDir = RubDir.None;
        this.gameObject.SetActive(false);
    }

    private void OnRubSuc()
    {
        GameMsg_C2S_RequestRubLantern tempMessage = new GameMsg_C2S_RequestRubLantern();
        MainLogic.SendMsg(tempMessage);

        // Once a rub succeeds, neither SetRubGuide nor a release shows the guide again.
        LanternData.m_StarDustGuide = false;
    }

   
}
