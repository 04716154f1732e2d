/*
 * Plays a brief click hint. BeginGuide resets the timer and activates the object only when a hand
 * sprite is assigned. Update then swaps the hand's sprite name by elapsed time and deactivates the
 * object once GuideOffsetTime (0.3 s) has passed, which also stops further Update calls.
 */
using UnityEngine;

public class COsuClickGuide : COsuGuide {
    [SerializeField]
    private UISprite m_GuideHand = null;

    private float m_fTime = 0;

    public override float GuideOffsetTime
    {
        get
        {
            return 0.3f;
        }
    }

    public override void BeginGuide()
    {
        if(m_GuideHand != null)
        {
            m_fTime = 0f;
            this.gameObject.SetActive(true);
        }
    }
	// Update is called once per frame
	void Update () {
        m_fTime += Time.deltaTime;

        // Thresholds are checked from the latest down, so at 0.1 s the first match is the 0.08
        // branch. The sprite name is set again on every frame, not only when it changes.
        if(m_fTime > GuideOffsetTime)
        {
            this.gameObject.SetActive(false);
        }
        else if(m_fTime > 0.16f)
        {
            m_GuideHand.spriteName = "shouzhi0001";
        }
        else if (m_fTime > 0.12f)
        {
            m_GuideHand.spriteName = "shouzhi0001";
        }
        else if (m_fTime > 0.08f)
        {
            m_GuideHand.spriteName = "shouzhi0000";
        }
        else if (m_fTime > 0.04f)
        {
            m_GuideHand.spriteName = "shouzhi0000";
        }
        else
        {
            m_GuideHand.spriteName = "shouzhi";
        }
	}
}
