using UnityEngine;

/// <summary>
/// Lets the player turn a pet shown through a UI pet camera by dragging over this area.
/// </summary>
public class PetScrutinizeControl : MonoBehaviour
{
	[SerializeField]
	private float m_fRotateSpeed = 0.5f;

	private Pet m_Pet;
	private int m_nCameraKey;

	public void InitControl(Pet pet, int cameraKey)
	{
		m_Pet = pet;
		m_nCameraKey = cameraKey;
	}

	private void OnDrag(Vector2 delta)
	{
		if (m_Pet != null)
		{
			m_Pet.transform.Rotate(new Vector3(0f, -delta.x * m_fRotateSpeed, 0f));
		}
	}
}
