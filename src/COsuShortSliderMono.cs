/*
 * Handles a short swipe note: OnPress stores where the touch began. Each OnDrag turns the path
 * from there to the current touch into a direction, and once it matches the operator's direction
 * the note ends with CalutRank's result. Drags that do not match leave the note running.
 */
using UnityEngine;

public class COsuShortSliderMono : COsuOpBaseMono
{
    Vector2 m_PressPosition;
    public GameObject ArrownObj;
    public override void ReInitOsuOp(bool bCrazy, float foffset)
    {
        base.ReInitOsuOp(bCrazy, foffset);
    }

    void OnFialed()
    {
        if (IsEnd)
        {
            return;
        }
        gameObject.SetActive(false);
        OnEnd(BeatResultRank.Miss);
    }

    void OnPress(bool isPressed)
    {
        if (IsEnd)
        {
            return;
        }
        if (isPressed)
        {
            m_PressPosition = UICamera.currentTouch.pos;
        }
     }

    public void OnDrag()
    {
        if (IsEnd)
        {
            return;
        }
        OUS_DIRECTION dir = COsuStageInfo.CalDirection(m_PressPosition, UICamera.currentTouch.pos, false);
        COsuOperatorShortSlide op = (COsuOperatorShortSlide)Operator;
        if (IsSuc(dir, op.Direction))
        {
            OnEnd(CalutRank());
        }
    }

    public override void OnEnd(BeatResultRank nRank)
    {
        base.OnEnd(nRank);
    }

    /// <summary>
    /// A swipe counts when it is the target or a neighbour: UP and LEFTUP list their accepted
    /// directions, and any other target accepts the enum values one below and one above it.
    /// </summary>
    bool IsSuc(OUS_DIRECTION nDir, OUS_DIRECTION nDesDir)
    {
        if (nDesDir == OUS_DIRECTION.eOUS_DIRECTION_UP)
        {
            if (nDir == OUS_DIRECTION.eOUS_DIRECTION_UP || nDir == OUS_DIRECTION.eOUS_DIRECTION_RIGHTUP || nDir == OUS_DIRECTION.eOUS_DIRECTION_LEFTUP)
            {
                return true;
            }
        }
        else if (nDesDir == OUS_DIRECTION.eOUS_DIRECTION_LEFTUP)
        {
            if (nDir == OUS_DIRECTION.eOUS_DIRECTION_UP || nDir == OUS_DIRECTION.eOUS_DIRECTION_LEFTUP || nDir == OUS_DIRECTION.eOUS_DIRECTION_LEFT)
            {
                return true;
            }
        }
        else if (nDir == nDesDir || nDir == nDesDir - 1 || nDir == nDesDir + 1)
        {
            return true;
        }
        return false;


    }
}
