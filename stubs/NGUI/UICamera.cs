// Stand-in for NGUI's UICamera: there is no touch screen here; the player delivers a tap or a key as
// NGUI's event camera does, setting the current touch and sending the events through Notify.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
	}

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;

	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	// The touch of that finger id (the current one for the current id), made on first use.
	public static MouseOrTouch GetTouch(int id)
	{
		if (id == currentTouchID && currentTouch != null) return currentTouch;
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			mTouches.Add(id, touch);
		}
		return touch;
	}

	// An object is highlighted while the current touch presses it.
	public static bool IsHighlighted(GameObject go)
	{
		return go != null && currentTouch != null && currentTouch.pressed == go;
	}

	// Sends an event (OnPress, OnClick, OnSelect, OnInput, OnDrag, ...) to go.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		if (currentTouch != null) lastTouchPosition = currentTouch.pos;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
