/*
 * Switches a pet between its stand and move clips by polling its movement motor every frame. A
 * Move or Stand play request goes to the pet's style only when the motor's moving state differs
 * from the last recorded state, so a clip is not restarted every frame. The motor and style are
 * copied once in Start from the Pet component, so later changes to them on the Pet are not picked
 * up.
 */
using UnityEngine;

public class PetAnimationMoveCtrl : MonoBehaviour 
{
    [SerializeField]
    private MovementMotor m_PetMotor;
	private PetStyle m_PetStyle;

    private AniMoveState m_CurAniState;

	// Use this for initialization
	void Start () 
	{
        Pet owner = gameObject.GetComponent<Pet>();
        if (owner != null)
        {
			m_PetMotor = owner.MovementMotor;
			m_PetStyle = owner.PetStyle;
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        // A missing motor counts as not moving.
        if (m_PetMotor != null && m_PetMotor.IsMoving)
        {
            if (m_CurAniState == AniMoveState.Stand)
            {
				if (m_PetStyle != null)
				{
					m_PetStyle.PlayMoveAnimation(AniMoveState.Move);
				}
            
            	// The state is recorded even when no style exists, so no play request is retried
            	// later.
            	m_CurAniState = AniMoveState.Move;
            }
        }
        else
        {
            if (m_CurAniState == AniMoveState.Move)
            {
				if (m_PetStyle != null)
				{
					m_PetStyle.PlayMoveAnimation(AniMoveState.Stand);
				}
            
            	m_CurAniState = AniMoveState.Stand;
            }
        }

	}
}
