// Stand-in for NGUI's buttons and inputs (UIButtonMessage, UIImageButton, UIButton, UIButtonColor,
// UIButtonScale, UIButtonTween, UICheckbox, UIInput, UIEventListener): they answer the OnClick, OnPress,
// OnSelect and OnInput messages that UICamera delivers, keep their state and tell their receivers.
using UnityEngine;

// Sends functionName to target (itself when none) on its trigger: a click (the default), a press or a release.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// A button whose enabled state also switches its collider, so a disabled one takes no tap.
public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}

// A button that shows one of its sprite names on target for its state.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			UpdateImage();
		}
	}

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void OnPress(bool pressed)
	{
		if (mEnabled && target != null) target.spriteName = pressed ? pressedSprite : normalSprite;
	}

	void UpdateImage()
	{
		if (target == null) return;
		target.spriteName = mEnabled ? normalSprite : (string.IsNullOrEmpty(disabledSprite) ? normalSprite : disabledSprite);
	}
}

// Tints the target widget with the pressed colour while pressed.
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color pressed = Color.grey;

	UIWidget mWidget;
	Color mDefault;

	void Start()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponentInChildren<UIWidget>();
		if (mWidget != null) mDefault = mWidget.color;
	}

	void OnPress(bool isPressed)
	{
		if (enabled && mWidget != null) mWidget.color = isPressed ? pressed : mDefault;
	}
}

// Scales the target by the pressed scale while pressed.
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 mScale;
	bool mStarted;

	void Start()
	{
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
		mStarted = true;
	}

	void OnPress(bool isPressed)
	{
		if (enabled && mStarted) tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}
}

// Plays the tweens of its target forward on a click.
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;

	void OnClick()
	{
		if (!enabled) return;
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].Reset();
			tweens[i].Play(true);
		}
	}
}

// A checkbox: a click toggles it; checkboxes that share a radioButtonRoot uncheck each other. A change
// calls onStateChange and sends functionName with the state to eventReceiver.
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked;
	bool mStarted;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
	}

	void Start()
	{
		mStarted = true;
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
		{
			UICheckbox[] boxes = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);
			for (int i = 0; i < boxes.Length; ++i)
			{
				if (boxes[i] != this && boxes[i].radioButtonRoot == radioButtonRoot) boxes[i].Set(false);
			}
		}
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		if (onStateChange != null) onStateChange(state);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// A text input: typing arrives as OnInput (a backspace removes a character, a newline submits); Append adds text
// at the end the same way.
// A submit calls onSubmit and sends functionName with the text to eventReceiver (itself when none).
public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public int maxChars = 0;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	[SerializeField] string mText = "";
	string mDefaultText;
	string mShown;
	bool mSelected;
	bool mInit;

	void Init()
	{
		if (mInit) return;
		mInit = true;
		if (label == null) label = GetComponentInChildren<UILabel>();
		mDefaultText = label != null ? label.text : "";
		mShown = mDefaultText;
	}

	// NGUI's input takes its label's text when it is selected (its default text as none), so that a game clears an
	// input by its label; the player types without selecting, so a label set by another is taken when the text is
	// next read, typed into or selected.
	void TakeLabel()
	{
		Init();
		if (label == null || label.text == mShown) return;
		mText = label.text == mDefaultText ? "" : label.text;
		mShown = label.text;
	}

	public string text
	{
		get { TakeLabel(); return mText; }
		set
		{
			Init();
			mText = value ?? "";
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { Init(); mDefaultText = value; UpdateLabel(); }
	}

	public bool selected
	{
		get { return mSelected; }
		set { TakeLabel(); mSelected = value; UpdateLabel(); }
	}

	// Characters counted as the game counts them: a wide (non-ASCII) character counts two.
	public int curCharCount
	{
		get
		{
			string s = text;
			int count = 0;
			for (int i = 0; i < s.Length; ++i) count += s[i] > 0x7f ? 2 : 1;
			return count;
		}
	}

	// Puts the label at local x.
	public void ResetLabelPosX(float x)
	{
		Init();
		if (label == null) return;
		Vector3 pos = label.transform.localPosition;
		pos.x = x;
		label.transform.localPosition = pos;
	}

	void OnSelect(bool isSelected)
	{
		selected = isSelected;
	}

	// Adds text at the end, as typing it would (an emote's code the chat puts into its line).
	public void Append(string input)
	{
		OnInput(input);
	}

	void OnInput(string input)
	{
		if (!enabled) return;
		TakeLabel();
		for (int i = 0; i < input.Length; ++i)
		{
			char c = input[i];
			if (c == '\b')
			{
				if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
			}
			else if (c == '\n' || c == '\r')
			{
				Submit();
				return;
			}
			else if (c >= ' ' && (maxChars <= 0 || mText.Length < maxChars))
			{
				mText += c;
			}
		}
		UpdateLabel();
		SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
	}

	void Submit()
	{
		UpdateLabel();
		if (onSubmit != null) onSubmit(mText);
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		selected = false;
	}

	// The label shows the text, or the default text while empty and not selected.
	void UpdateLabel()
	{
		if (label == null) return;
		label.text = (string.IsNullOrEmpty(mText) && !mSelected) ? mDefaultText : mText;
		mShown = label.text;
	}
}

// Hands the click and press of an object to delegates.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
