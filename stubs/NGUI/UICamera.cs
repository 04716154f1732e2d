// Stand-in for NGUI's UICamera: there is no touch screen here; the player delivers a tap, a drag or a
// key as NGUI's event camera does, through Notify. A touch the player has not set itself is made for the
// event at the object's screen point (through the UI camera, else the screen centre) and dropped after. A press
// selects the object pressed (an input takes the keys until another object is pressed).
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
	static List<UICamera> mList = new List<UICamera>();

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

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

	// Sends an event (OnPress, OnClick, OnSelect, OnInput, OnDrag, ...) to go, as a touch on it.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		bool made = currentTouch == null;
		if (made)
		{
			currentTouchID = 0;
			currentTouch = new MouseOrTouch();
			currentTouch.pos = ScreenPoint(go);
			currentTouch.pressed = go;
		}
		currentTouch.current = go;
		if (funcName == "OnPress" && obj is bool && (bool)obj) currentTouch.pressed = go;
		if (funcName == "OnDrag" && obj is Vector2)
		{
			currentTouch.delta = (Vector2)obj;
			currentTouch.pos += currentTouch.delta;
		}
		lastTouchPosition = currentTouch.pos;
		try
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			if (funcName == "OnPress" && obj is bool && (bool)obj) Select(go);
		}
		finally
		{
			if (made)
			{
				currentTouch = null;
				currentTouchID = -1;
			}
		}
	}

	static GameObject mSel;

	// A press selects the object pressed, as NGUI's event camera does: the one selected before is told it is not (an
	// input stops taking the keys), the pressed one that it is.
	static void Select(GameObject go)
	{
		if (mSel == go) return;
		GameObject old = mSel;
		mSel = go;
		if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
	}

	static Vector2 ScreenPoint(GameObject go)
	{
		for (int i = 0; i < mList.Count; ++i)
		{
			Camera cam = mList[i].GetComponent<Camera>();
			if (cam != null)
			{
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				return new Vector2(p.x, p.y);
			}
		}
		return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
	}
}
