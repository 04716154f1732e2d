/*
 * Stores a from and to Vector3 pair as inspector data, with no behavior.
 */
using UnityEngine;


public class UIiTweenParm : MonoBehaviour {
    public Vector3 from;
    public Vector3 to;
}
