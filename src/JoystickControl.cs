using UnityEngine;

/// <summary>
/// The on-screen stick that walks the main player in the walking scenes (amusement, wedding
/// outdoors). A drag over it walks the player that way; each walk step tells the windows that
/// listen (AddMoveCallBack), e.g. to close a request the player walks away from. There is one,
/// kept for the whole run.
/// </summary>
public class JoystickControl : MonoBehaviour
{
	public delegate void OnMoved();

	// How far ahead of the player one drag sets the walk target, in world units.
	private const float STEP_DISTANCE = 1f;

	private static JoystickControl s_Joystick = null;

	private OnMoved m_MoveCallBack = null;

	public static JoystickControl Singletion
	{
		get
		{
			if (s_Joystick == null)
			{
				GameObject go = new GameObject("JoystickControl");
				DontDestroyOnLoad(go);
				s_Joystick = go.AddComponent<JoystickControl>();
			}
			return s_Joystick;
		}
	}

	void Awake()
	{
		if (s_Joystick == null)
		{
			s_Joystick = this;
		}
	}

	void OnDestroy()
	{
		if (s_Joystick == this)
		{
			s_Joystick = null;
		}
	}

	public void AddMoveCallBack(OnMoved callBack)
	{
		// Added once only, so a window shown again is not called twice.
		m_MoveCallBack -= callBack;
		m_MoveCallBack += callBack;
	}

	public void CancelMoveCallBack(OnMoved callBack)
	{
		m_MoveCallBack -= callBack;
	}

	/// <summary>
	/// A drag over the stick: screen right is world x, screen up is world z.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if (delta == Vector2.zero)
		{
			return;
		}
		Vector2 dir = delta.normalized;
		Move(new Vector3(dir.x, 0f, dir.y));
	}

	/// <summary>
	/// Walks the main player one step in direction (on the ground) and tells the listeners.
	/// </summary>
	public void Move(Vector3 direction)
	{
		NewPlayer player = NewPlayer.MainPlayer;
		if (player == null || player.MovementMotor == null)
		{
			return;
		}
		direction.y = 0f;
		if (direction == Vector3.zero)
		{
			return;
		}
		Vector3 target = player.transform.position + direction.normalized * STEP_DISTANCE;
		player.MovementMotor.AutoMove(target, 0f, null);
		if (m_MoveCallBack != null)
		{
			m_MoveCallBack();
		}
	}
}
