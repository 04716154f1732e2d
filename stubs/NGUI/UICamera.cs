// Stand-in for NGUI's UICamera: there is no touch screen here; the player delivers a tap or a key as
// NGUI's event camera does, through Notify, and the touch it names is kept as the current one.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
	}

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;

	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	// The touch of that finger id, made on first use.
	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			mTouches.Add(id, touch);
		}
		return touch;
	}

	// An object is highlighted while a touch is on it.
	public static bool IsHighlighted(GameObject go)
	{
		foreach (MouseOrTouch touch in mTouches.Values)
		{
			if (touch.current == go) return true;
		}
		return false;
	}

	// Sends an event (OnPress, OnClick, OnSelect, OnInput, OnDrag, ...) to go, as a touch on it.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		currentTouchID = 0;
		currentTouch = GetTouch(0);
		currentTouch.current = go;
		lastTouchPosition = currentTouch.pos;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (funcName == "OnPress" && obj is bool && !(bool)obj) currentTouch.current = null;
	}
}
