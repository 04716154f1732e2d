/*
 * Plays a short slide hint. BeginGuide resets the timer, activates the object, and puts the parent
 * back at m_Src with no rotation. Update swaps hand sprites for the first 0.2 s, then moves the
 * parent toward m_des, and hides the object at 0.45 s.
 */
using UnityEngine;

public class COsuShortSliderGuide : COsuGuide {
    [SerializeField]
    private UISprite m_GuideHand = null;
    private float m_fTime = 0;

    private Vector3 m_Src = new Vector3(0, 0, 0);
    private Vector3 m_des = new Vector3(90, 0, 0);

    public override float GuideOffsetTime
    {
        get
        {
            return 0.45f;
        }
    }

    public override void BeginGuide()
    {
        if(m_GuideHand != null)
        {
            m_fTime = 0f;
            this.gameObject.SetActive(true);
            // The parent is moved, not this object, so each run starts from m_Src even after an
            // earlier run left the parent at m_des.
            this.transform.parent.localPosition = m_Src;
            this.transform.parent.rotation = Quaternion.Euler(Vector3.zero);
        }
    }

	// Update is called once per frame
	void Update () 
    {
        m_fTime += Time.deltaTime;

        if (m_fTime >= GuideOffsetTime)
        {
            this.gameObject.SetActive(false);
        }
        else if (m_fTime > 0.2f)
        {
            // The factor reduces to (t - 0.2) / 0.15, so the move runs from 0 at 0.2 s to 1 at
            // 0.35 s. Vector3.Lerp clamps larger factors, so at 0.4 s (factor 1.33) the parent
            // stays at m_des until hidden.
            TweenMoveto((0.15f + m_fTime - 0.35f) / 0.15f, m_Src, m_des);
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

    void TweenMoveto(float time, Vector3 src, Vector3 des)
    {
        this.transform.parent.localPosition = Vector3.Lerp(src, des, time); 
    }
}
