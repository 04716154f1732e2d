/*
 * Base for tutorial balls and lines, holding the element's index and owning operator. Subclasses
 * override the lifecycle hooks. Begin shows the element, and End clears both links and hides the
 * element, so subclasses call the base version last.
 */
using UnityEngine;

public class GuideElement : MonoBehaviour
{
	public enum ElemType
	{
		Ball,
		Line,
	}
	public virtual ElemType Type { get; private set;}

	private int mElemIndex;
	public int ElementIndex { get{return mElemIndex;} set{mElemIndex = value;}}

	private GuideOperator mElemOp;
	public GuideOperator ElementOp { get{return mElemOp;} set{mElemOp = value;}}

	void Awake()
	{
		OnAwake();
	}

	public virtual void OnAwake()
	{
		
	}

	public virtual void Begin()
	{
		gameObject.SetActive(true);
	}

	public virtual void End(BeatResultRank rank)
	{
		mElemIndex = 0;
		mElemOp = null;
		gameObject.SetActive(false);
	}

	public virtual void Enable()
	{
	}

	public virtual bool IsComplete{ get{return false;} }

	public virtual void Reset()
	{
	}
}
