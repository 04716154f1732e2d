/*
 * Keeps a helper transform named PivotLookCamera under the pet and turns it toward the current
 * scene camera every frame, so other code can read PivotLookCamera to face the camera. The helper
 * is created in Awake and destroyed in OnDestroy. A Pet component must be on the same object,
 * because Awake uses it without a null check.
 */
using UnityEngine;

public class PetPivot :MonoBehaviour 
{

    Pet     m_OwnerPet;
    /// <summary>
    /// 看向摄像头的辅助对象
    /// </summary>
    Transform   m_TransLookCamera;

    public Transform PivotLookCamera
    {
        get { return m_TransLookCamera; }
    }

    void Awake()
    {
        m_OwnerPet = gameObject.GetComponent<Pet>();
        GameObject objPivotLookCamera = new GameObject("PivotLookCamera");
        m_TransLookCamera = objPivotLookCamera.transform;
        m_TransLookCamera.parent = m_OwnerPet.transform;
        m_TransLookCamera.localPosition = Vector3.zero;
        m_TransLookCamera.localScale = Vector3.one;
        _UpdatePosition();
    }

	// Update is called once per frame
	void Update () 
    {
        _UpdatePosition();
    }

    void OnDestroy()
    {
        if (m_TransLookCamera != null)
        {
            GameObject.Destroy(m_TransLookCamera.gameObject);
        }
    }

    void _UpdatePosition()
    {
        if (CSceneBehaviour.Current != null && CSceneBehaviour.Current.CameraControl.TargetCamera != null)
        {
            // The helper's local height is set to 0 on every update, putting it level with the
            // pet's origin.
            Vector3 v3LookAt = m_TransLookCamera.localPosition;
            v3LookAt.y = 0;
            m_TransLookCamera.localPosition = v3LookAt;

            Vector3 targetCameraPostion = CSceneBehaviour.Current.CameraControl.TargetCamera.transform.position;
            // The camera position is projected to world height 0 before LookAt, so the helper aims
            // at the point beneath the camera.
            targetCameraPostion.y = 0;
                
            // With an orthographic camera, the helper takes the pet's own rotation.
            if(CSceneBehaviour.Current.CameraControl.TargetCamera.orthographic)
            {
                m_TransLookCamera.localRotation = Quaternion.Euler(Vector3.zero);
            }else
            {
                m_TransLookCamera.LookAt(targetCameraPostion);
            }

        }
    }
}
