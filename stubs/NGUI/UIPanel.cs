// Stand-in for NGUI's panels and scrolling (UIPanel, UIRoot, UIDraggablePanel, UIDragPanelContents,
// SpringPanel, UIScrollBar, UISlider): a draggable panel moves its own transform and shifts its clip
// range against it, as NGUI does; nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] float mAlpha = 1f;

	// Centre x, y and size z, w of the clip area, in the panel's local space.
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	// Which axes a drag or a scroll moves (0 for a fixed axis).
	public Vector3 scale = Vector3.one;
	public float scrollWheelFactor = 0f;

	UIPanel mPanel;
	bool mPressed;
	bool mStarted;
	Vector3 mStartPos;
	Vector4 mStartClip;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
				if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	public bool IsPressed { get { return mPressed; } }

	public bool shouldMoveHorizontally { get { return scale.x != 0f; } }

	void Start()
	{
		Remember();
	}

	// The start position is where ResetPosition returns to.
	void Remember()
	{
		if (mStarted) return;
		mStarted = true;
		mStartPos = transform.localPosition;
		mStartClip = panel.clipRange;
	}

	public void MoveRelative(Vector3 relative)
	{
		MoveRelative(relative, false);
	}

	// Moves the panel and shifts its clip range back, so the contents scroll under a fixed view.
	public void MoveRelative(Vector3 relative, bool bRestrict)
	{
		Remember();
		transform.localPosition += relative;
		Vector4 clip = panel.clipRange;
		clip.x -= relative.x;
		clip.y -= relative.y;
		panel.clipRange = clip;
		if (bRestrict) RestrictWithinBounds(true);
	}

	// Brings the contents back to their start.
	public void ResetPosition()
	{
		Remember();
		DisableSpring();
		transform.localPosition = mStartPos;
		panel.clipRange = mStartClip;
	}

	// The contents have no measured size (their art is blank), so there is no bound to pull back to.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	// A wheel step moves the contents along the panel's axes.
	public void Scroll(float delta)
	{
		if (scrollWheelFactor == 0f) return;
		DisableSpring();
		MoveRelative(scale * (delta * scrollWheelFactor * 100f));
	}

	// Moves the contents so that the world point dest comes to the world point dock.
	public void JumpToDestPosition(Vector3 dest, Vector3 dock)
	{
		Vector3 offset = transform.InverseTransformPoint(dock) - transform.InverseTransformPoint(dest);
		MoveRelative(Vector3.Scale(offset, scale), true);
	}

	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) DisableSpring();
	}

	public void Drag(Vector2 delta)
	{
		MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale));
	}
}

// Lets a press or drag on a panel's contents move the panel.
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}

// Springs a panel to a target position, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;

	void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector4 clip = mPanel.clipRange;
			clip.x -= after.x - before.x;
			clip.y -= after.y - before.y;
			mPanel.clipRange = clip;
		}
		if (!enabled && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onAlphaChange;

	[SerializeField] float mScroll = 0f;
	[SerializeField] float mAlpha = 1f;

	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			float a = Mathf.Clamp01(value);
			if (mAlpha == a) return;
			mAlpha = a;
			if (onAlphaChange != null) onAlphaChange(this);
		}
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;

	public float sliderValue { get { return rawValue; } set { rawValue = Mathf.Clamp01(value); } }
}
