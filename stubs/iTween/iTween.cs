// Stand-in for the iTween script: MoveTo, ScaleTo and ValueTo run over "time" seconds (after "delay")
// with the player's frames and the named ease, send "onupdate" with each value of a ValueTo, end at the
// target value, send "oncomplete", and then the tween is gone. Stop ends the tweens of an object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutCubic,
		easeOutBounce,
	}

	enum Kind
	{
		Move,
		Scale,
		Value,
	}

	Kind mKind;
	Hashtable mArgs;
	float mTime;
	float mDelay;
	float mElapsed;
	EaseType mEase;
	bool mLocal;
	Vector3 mFromVec;
	Vector3 mToVec;
	float mFromFloat;
	float mToFloat;
	bool mStarted;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		// A trailing argument without a partner is dropped here, whereas iTween logs an error for
		// an odd number of arguments and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	public static void Stop(GameObject target)
	{
		iTween[] tweens = target.GetComponents<iTween>();
		for (int i = 0; i < tweens.Length; ++i) Destroy(tweens[i]);
	}

	// A new tween of the same kind replaces the one running on the object.
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween[] tweens = target.GetComponents<iTween>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			if (tweens[i].mKind == kind) Destroy(tweens[i]);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = args;
		tween.mTime = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.mDelay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		// Without an easetype this stub tweens linearly, whereas iTween's default ease is
		// easeOutExpo, which this stub's EaseType does not define.
		tween.mEase = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.mLocal = args.Contains("islocal") && (bool)args["islocal"];
	}

	void Begin()
	{
		mStarted = true;
		switch (mKind)
		{
			case Kind.Move:
				mFromVec = mLocal ? transform.localPosition : transform.position;
				mToVec = (Vector3)mArgs["position"];
				break;
			case Kind.Scale:
				mFromVec = transform.localScale;
				mToVec = (Vector3)mArgs["scale"];
				break;
			case Kind.Value:
				mFromFloat = System.Convert.ToSingle(mArgs["from"]);
				mToFloat = System.Convert.ToSingle(mArgs["to"]);
				break;
		}
	}

	void Update()
	{
		if (mDelay > 0f)
		{
			mDelay -= Time.deltaTime;
			return;
		}
		if (!mStarted) Begin();
		mElapsed += Time.deltaTime;
		float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Apply(Ease(t));
		if (t < 1f) return;
		Destroy(this);
		SendCallback("oncomplete", "oncompletetarget", mArgs["oncompleteparams"]);
	}

	void Apply(float f)
	{
		switch (mKind)
		{
			case Kind.Move:
				Vector3 pos = mFromVec + (mToVec - mFromVec) * f;
				if (mLocal) transform.localPosition = pos;
				else transform.position = pos;
				break;
			case Kind.Scale:
				transform.localScale = mFromVec + (mToVec - mFromVec) * f;
				break;
			case Kind.Value:
				SendCallback("onupdate", "onupdatetarget", mFromFloat + (mToFloat - mFromFloat) * f);
				break;
		}
	}

	// Sends the method named under key to the object under targetKey (the tweened object when none).
	void SendCallback(string key, string targetKey, object value)
	{
		string method = mArgs[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = mArgs[targetKey] as GameObject;
		if (target == null) target = gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float t)
	{
		switch (mEase)
		{
			case EaseType.easeOutCubic:
				t -= 1f;
				return t * t * t + 1f;
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}
}
