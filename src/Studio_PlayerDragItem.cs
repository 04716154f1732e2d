using UnityEngine;

/// <summary>
/// Lets a player in the photo studio be dragged along the stage: PlayerStudioStyle puts it, with a
/// capsule collider, on a child of the player, and a drag over that collider slides the player
/// sideways (x) and back and forth (z) by the drag's screen distance.
/// </summary>
public class Studio_PlayerDragItem : MonoBehaviour
{
	// World units moved per screen pixel dragged.
	private const float DRAG_SCALE = 0.01f;

	private Transform PlayerTransform
	{
		get { return transform.parent != null ? transform.parent : transform; }
	}

	void OnDrag(Vector2 delta)
	{
		Transform player = PlayerTransform;
		Vector3 pos = player.position;
		pos.x += delta.x * DRAG_SCALE;
		pos.z += delta.y * DRAG_SCALE;
		player.position = pos;
	}
}
