/*
 * Holds a BoxCollider in place while its object moves. Each frame the collider's center is shifted
 * opposite to how far the transform has moved in local x and y since Start.
 */
using UnityEngine;

public class UIDragablePanelColiderAdjust : MonoBehaviour 
{
    private Transform mTrans;
    private Vector3 mTransBeginPos;
    private BoxCollider mBoxCollider;
    private Vector3 mColliderBeginPos;

	// Use this for initialization
	void Start () 
    {
        mTrans = transform;
        mTransBeginPos = mTrans.localPosition;
        mBoxCollider = GetComponent<BoxCollider>();
        mColliderBeginPos = mBoxCollider.center;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (mTrans != null)
        {
            Vector3 newBoxCenter = mBoxCollider.center;
            // For example, if the transform moves from x 0 to x -50, center.x becomes its start
            // value plus 50.
            newBoxCenter.x = (mColliderBeginPos.x + (mTransBeginPos.x - mTrans.localPosition.x));
            newBoxCenter.y = (mColliderBeginPos.y + (mTransBeginPos.y - mTrans.localPosition.y));
            mBoxCollider.center = newBoxCenter;
        }
	}
}
