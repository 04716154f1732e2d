/*
 * Finds, among the direct children that carry a BoxCollider, the one whose collider center lies
 * nearest to a dock object's world position. GetDockOffset returns the world vector from that
 * center to the dock, which is the shift that would line the child up with the dock.
 * GetDockElement returns the child itself. Children without a BoxCollider are skipped, and with no
 * dock or no qualifying child the results are a zero vector and null.
 */
using UnityEngine;

public class UIGridElemAdjust : MonoBehaviour
{
    [SerializeField]
    private GameObject m_DockPos;

    /// <summary>
    /// Distance is compared strictly, so on a tie the earlier child keeps its place.
    /// </summary>
    public Vector3 GetDockOffset()
    {
        Vector3 tRet = Vector3.zero;
        bool tSeeded = false;

        if (m_DockPos != null)
        {
            Vector3 tDockPos = m_DockPos.transform.position;

            for (int i = 0; i < this.transform.childCount; ++i)
            {
                Transform tMember = transform.GetChild(i);

                GameObject tObj = tMember.gameObject;
                BoxCollider tCollider = tObj.GetComponent<BoxCollider>();
                if (tCollider != null)
                {
                    // The collider's local center becomes a world point here, so it can be
                    // compared with the dock's transform.position.
                    Vector3 tColliderCenter = tMember.TransformPoint(tCollider.center);
                    // The first child with a collider seeds the result.
                    if (!tSeeded)
                    {
                        tSeeded = true;
                        tRet = tDockPos - tColliderCenter;
                    }
                    else
                    {
                        Vector3 tNextRet = tDockPos - tColliderCenter;
                        if (tNextRet.magnitude < tRet.magnitude)
                            tRet = tNextRet;
                    }
                }
            }
        }

        return tRet;
    }

    public GameObject GetDockElement()
    {
        GameObject tRet = null;
        if (m_DockPos != null)
        {
            Vector3 tDockPos = m_DockPos.transform.position;

            // Same seeding rule as GetDockOffset: the first child with a collider seeds the
            // distance.
            float tRetDis = 0f;
            for (int i = 0; i < this.transform.childCount; ++i)
            {
                Transform tMember = transform.GetChild(i);

                GameObject tObj = tMember.gameObject;
                BoxCollider tCollider = tObj.GetComponent<BoxCollider>();
                if (tCollider != null)
                {
                    Vector3 tColliderCenter = tMember.TransformPoint(tCollider.center);
                    // A null tRet marks that nothing has been seeded yet, so the starting distance
                    // of 0 never wins.
                    if (tRet == null)
                    {
                        tRet = tObj;
                        tRetDis = Vector3.Distance(tColliderCenter, tDockPos);
                    }
                    else
                    {
                        float tCheckDis = Vector3.Distance(tColliderCenter, tDockPos);
                        if (tCheckDis < tRetDis)
                        {
                            tRet = tObj;
                            tRetDis = tCheckDis;
                        }
                    }
                }
            }
        }

        return tRet;
    }
}
