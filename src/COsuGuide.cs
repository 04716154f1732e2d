/*
 * Base for guide hints: BeginGuide does nothing and GuideOffsetTime is zero unless a subclass
 * overrides them.
 */
using UnityEngine;

public class COsuGuide : MonoBehaviour {
    public virtual void BeginGuide()
    {
    }

    public virtual float GuideOffsetTime
    {
        get
        {
            return 0f;
        }
    }
}
