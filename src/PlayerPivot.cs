/*
 * Keeps three helper transforms under the player's body in step with its root bone, for other code
 * to read through the getters. Awake builds them and hangs them under RoleBody, and
 * _UpdatePosition runs once in Awake and then every frame to place them. PivotFixed and
 * PivotBoneRotate follow the root bone's horizontal position, and PivotBoneRotate also copies its
 * yaw and roll. PivotLookCamera sits under the bone and turns toward the scene camera. OnDestroy
 * removes the three objects.
 */
using UnityEngine;

public class PlayerPivot : MonoBehaviour
{
    private NewPlayer m_OwnerPlayer;
    private Transform m_PivotFixed;
    private Transform m_PivotBoneRotate;
    public Transform m_PivotLookCamera;

    public bool m_bIsControl;

    public Transform PivotFixed
    {
        get
        {
            return m_PivotFixed;
        }
    }

    public Transform PivotBoneRotate
    {
        get
        {
            return m_PivotBoneRotate;
        }
    }

    public Transform PivotLookCamera
    {
        get
        {
            return m_PivotLookCamera;
        }
    }

	/// <summary>
	/// Needs a NewPlayer on the same object whose RoleBody and RoleBone already exist, since both
	/// are read here with no null check.
	/// </summary>
	void Awake ()
    {
        GameObject pivotObj = new GameObject("PivotFixed");
        m_PivotFixed = pivotObj.transform;

        pivotObj = new GameObject("PivotBoneRotate");
        m_PivotBoneRotate = pivotObj.transform;

        pivotObj = new GameObject("PivotLookCamera");
        m_PivotLookCamera = pivotObj.transform;

        m_OwnerPlayer = gameObject.GetComponent<NewPlayer>();

        m_PivotFixed.parent = m_OwnerPlayer.RoleBody.transform;
        m_PivotFixed.localPosition = Vector3.zero;
        m_PivotFixed.localScale = Vector3.one;
        GlobalFunc.SetLayer(m_PivotFixed.gameObject, m_OwnerPlayer.m_CurrentPlayerLayer, true, GameLayer.Player);

        m_PivotBoneRotate.parent = m_OwnerPlayer.RoleBody.transform;
        m_PivotBoneRotate.localPosition = Vector3.zero;
        m_PivotBoneRotate.localScale = Vector3.one;
        // Only the starting world rotation is copied here; after that, _UpdatePosition overwrites
        // the y and z angles each frame and keeps x.
        m_PivotBoneRotate.rotation = m_OwnerPlayer.RoleBone.m_RootBone.rotation;
        GlobalFunc.SetLayer(m_PivotBoneRotate.gameObject, m_OwnerPlayer.m_CurrentPlayerLayer, true, GameLayer.Player);

        m_PivotLookCamera.parent = m_OwnerPlayer.RoleBody.transform;
        m_PivotLookCamera.localPosition = Vector3.zero;
        m_PivotLookCamera.localScale = Vector3.one;

        m_bIsControl = false;

        // Places the pivots once before the first Update, so they are not left at the body origin
        // for a frame.
        _UpdatePosition();
    }

    void Update ()
    {
        _UpdatePosition();
    }

    void OnDestroy()
    {
        // All three are created together in Awake, so checking one is taken as proof of all.
        if (m_PivotFixed != null)
        {
            Object.Destroy(m_PivotFixed.gameObject);
            Object.Destroy(m_PivotBoneRotate.gameObject);
            Object.Destroy(m_PivotLookCamera.gameObject);
        }
    }

    void _UpdatePosition()
    {
        // If the bone, scene or camera is missing, the pivots keep their last pose for that frame.
        if (m_OwnerPlayer.RoleBone != null && CSceneBehaviour.Current != null && CSceneBehaviour.Current.CameraControl.TargetCamera != null)
        {
            Vector3 pivotFixedPosition = m_PivotFixed.localPosition;
            pivotFixedPosition.y = 0f;
            m_PivotFixed.localPosition = pivotFixedPosition;

            Vector3 pivotPosition = m_PivotFixed.position;
            pivotPosition.x = m_OwnerPlayer.RoleBone.m_RootBone.position.x;
            pivotPosition.z = m_OwnerPlayer.RoleBone.m_RootBone.position.z;
            m_PivotFixed.position = pivotPosition;
            m_PivotBoneRotate.position = pivotPosition;

            Vector3 rotation = m_PivotBoneRotate.localEulerAngles;
            rotation.y = m_OwnerPlayer.RoleBone.m_RootBone.localEulerAngles.y;
            rotation.z = m_OwnerPlayer.RoleBone.m_RootBone.localEulerAngles.z;
            m_PivotBoneRotate.localRotation = Quaternion.Euler(rotation);

            Vector3 lookPosition = CSceneBehaviour.Current.CameraControl.TargetCamera.transform.position;
            lookPosition.y = pivotPosition.y;

            Vector3 lookCameraPosition = pivotPosition;

            // The height offset scales with the player's x scale: at scale 1.5 the pivot sits 1.2
            // below the root bone.
            lookCameraPosition.y = m_OwnerPlayer.RoleBone.m_RootBone.position.y - 0.8f * gameObject.transform.localScale.x;
            m_PivotLookCamera.position = lookCameraPosition;
           

            if (CSceneBehaviour.Current.CameraControl.TargetCamera.orthographic)
            {
                // 场景摄像机为正交摄像机 所以LookAt会出bug
                m_PivotLookCamera.localRotation = Quaternion.Euler(Vector3.zero);
            }
            else
            {            
                // The target uses the pivot's height rather than the camera's, so the turn follows
                // where the camera is across the ground.
                m_PivotLookCamera.LookAt(lookPosition);
            }
        }
    }
}
