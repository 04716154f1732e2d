/*
 * Animates the luck draw grid by moving a highlight across the item checkboxes. In single-draw
 * mode, StartLuckDraw precomputes a path of grid indices that ends at the target, and Update steps
 * along it, speeding up and then slowing down. In ten-draw mode, Update blinks alternating items
 * for six seconds. Each mode calls onFinished with its parameter when done. The checkboxes share
 * one radio root, so checking one unchecks the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Logic.LuckDraw;
using UnityEngine;

public class LuckDrawUI_Spring : MonoBehaviour
{
	public delegate void OnFinished(object param);

	[SerializeField]
	private LuckDrawUI_Item[] m_ItemGroup;

	[SerializeField]
	private float m_DrawFastSpeed = 0.05f;

	[SerializeField]
	private float m_DrawSlowSpeed = 0.2f;

	[SerializeField]
	private float m_DrawOnceEndDelayTime = 0.5f;

	[SerializeField]
	private Transform m_CheckBoxRadio;

	public LuckDrawUI_Spring.OnFinished onFinished;

	public object onFinishedParam;

	private bool m_StartSpring;

	private LuckDrawType m_DrawType;

	private int mTenthShowValue;

	private float mTenthDrawInterval;

	private float mTenthDrawDeltaTime;

	private float mTenthDrawAngle;

	private float mTenthDrawTimeInterval;

	private DrawGridData m_DrawGridData;

	private float m_CurTime;

	private float m_GapTime;

	private float m_TargetTime;

	private int m_Step;

	private int m_TotalStep;

	private float m_EndAccelerateStep;

	private float m_StartSlowDownStep;

	private float m_LerpTime;

	private Queue<int> m_DrawIndexQueue = new Queue<int>();

	private void Awake()
	{
		this.m_DrawGridData = new DrawGridData(4, 5);
		for (int i = 0; i < this.m_ItemGroup.Length; i++)
		{
			this.m_ItemGroup[i].LuckDrawCheckBox.radioButtonRoot = this.m_CheckBoxRadio;
		}
		this.m_ItemGroup[0].LuckDrawCheckBox.CheckedInstantly = true;
	}

	private void InitState()
	{
		for (int i = 0; i < this.m_ItemGroup.Length; i++)
		{
			this.m_ItemGroup[i].LuckDrawCheckBox.gameObject.SendMessage("TweenCheckSprite", 0f);
		}
		this.m_ItemGroup[0].LuckDrawCheckBox.gameObject.SendMessage("TweenCheckSprite", 1f);
		this.m_DrawGridData.ClearData();
	}

	public IEnumerator SetLuckDrawItem()
	{
		int i = 0;
		// Fills tiles up to the shorter of the tile array and the prize list; the first tile is
		// checked again and the path data cleared.
		while (i < this.m_ItemGroup.Length && i < LuckDrawData.m_LuckDrawItemList.Count)
		{
			IEnumerator itor = this.m_ItemGroup[i].SetLuckDrawItem(LuckDrawData.m_LuckDrawItemList[i]);
			while (itor.MoveNext())
			{
				yield return null;
			}
			if (i == 0)
			{
				this.m_ItemGroup[i].LuckDrawCheckBox.CheckedInstantly = true;
				this.m_DrawGridData.ClearData();
			}
			i++;
		}
		yield break;
	}

	public void StartLuckDraw(int target, LuckDrawUI_Spring.OnFinished finish, object finishParam)
	{
		this.m_DrawIndexQueue.Clear();
		int num = 0;
		// Takes 40 steps first so the highlight makes a run, then keeps going until a step lands
		// on the target, so the path ends there.
		for (int i = 0; i < 40; i++)
		{
			num = this.m_DrawGridData.GetNextStep();
			this.m_DrawIndexQueue.Enqueue(num);
		}
		bool flag = false;
		while (!flag)
		{
			num = this.m_DrawGridData.GetNextStep();
			this.m_DrawIndexQueue.Enqueue(num);
			if (num == target)
			{
				flag = true;
			}
		}
		this.m_Step = 0;
		this.m_TotalStep = this.m_DrawIndexQueue.Count;
		// E.g. with 48 steps the highlight speeds up until step 19.2 and slows down after step
		// 33.6.
		this.m_EndAccelerateStep = this.m_TotalStep * 0.4f;
		this.m_StartSlowDownStep = this.m_TotalStep * 0.7f;
		this.m_GapTime = this.m_DrawSlowSpeed;
		this.m_CurTime = Time.time;
		this.m_TargetTime = this.m_CurTime + this.m_GapTime;
		this.m_StartSpring = true;
		this.m_DrawType = LuckDrawType.Once;
		this.onFinished = finish;
		this.onFinishedParam = finishParam;
	}

	/// <summary>
	/// Interpolates between the slow and fast gaps; between the two thresholds the last gap is
	/// kept. E.g. step 10 of 48 gives 10/19.2 ≈ 0.52, so with default speeds the gap is about 0.2 -
	/// 0.15 × 0.52 ≈ 0.12 s.
	/// </summary>
	private float GetGapSpeed(int step)
	{
		if (step < this.m_EndAccelerateStep)
		{
			this.m_LerpTime = this.m_Step / this.m_EndAccelerateStep;
			this.m_GapTime = Mathf.Lerp(this.m_DrawSlowSpeed, this.m_DrawFastSpeed, this.m_LerpTime);
		}
		else if (step > this.m_StartSlowDownStep)
		{
			this.m_LerpTime = (this.m_Step - this.m_StartSlowDownStep) / (this.m_TotalStep - this.m_StartSlowDownStep);
			this.m_GapTime = Mathf.Lerp(this.m_DrawFastSpeed, this.m_DrawSlowSpeed, this.m_LerpTime);
		}
		return this.m_GapTime;
	}

	/// <summary>
	/// No path is built here; for Tenth the blink timers start at zero, so the first Update blinks
	/// at once.
	/// </summary>
	public void StartLuckDraw(LuckDrawUI_Spring.OnFinished finish, object finishParam, LuckDrawType drawType)
	{
		this.m_StartSpring = true;
		this.onFinished = finish;
		this.onFinishedParam = finishParam;
		this.m_DrawType = drawType;
	}

	private void Update()
	{
		if (this.m_DrawType == LuckDrawType.Tenth)
		{
			if (this.m_StartSpring)
			{
				this.mTenthDrawDeltaTime += Time.deltaTime;
				this.mTenthDrawTimeInterval += Time.deltaTime;
				// The angle goes from 0 to 180 degrees over 6 s, and 0.0174532924 converts degrees
				// to radians. So the interval 0.6 - 0.5·sin(angle) shrinks to 0.1 s at 3 s and
				// grows back to 0.6 s at 6 s.
				this.mTenthDrawAngle = Mathf.Lerp(0f, 180f, this.mTenthDrawDeltaTime / 6f);
				if (this.mTenthDrawTimeInterval >= this.mTenthDrawInterval)
				{
					for (int i = 0; i < this.m_ItemGroup.Length; i++)
					{
						// Items of one parity are unchecked and the rest checked; the parity flips
						// on every blink.
						if (i % 2 == this.mTenthShowValue)
						{
							this.m_ItemGroup[i].LuckDrawCheckBox.gameObject.SendMessage("TweenCheckSprite", 0f);
						}
						else
						{
							this.m_ItemGroup[i].LuckDrawCheckBox.gameObject.SendMessage("TweenCheckSprite", 1f);
						}
					}
					this.mTenthShowValue = (this.mTenthShowValue != 0) ? 0 : 1;
					this.mTenthDrawInterval = 0.6f - 0.5f * Mathf.Sin(0.0174532924f * this.mTenthDrawAngle);
					this.mTenthDrawTimeInterval = 0f;
				}
				if (this.onFinished != null && this.mTenthDrawDeltaTime > 6f)
				{
					this.onFinished(this.onFinishedParam);
					// Resets the highlight to the first item and clears all blink state for the
					// next draw.
					this.InitState();
					this.m_StartSpring = false;
					this.m_DrawType = LuckDrawType.None;
					this.mTenthShowValue = 0;
					this.mTenthDrawInterval = 0f;
					this.mTenthDrawDeltaTime = 0f;
					this.mTenthDrawAngle = 0f;
				}
			}
		}
		else if (this.m_DrawType == LuckDrawType.Once && this.m_StartSpring)
		{
			this.m_CurTime += Time.deltaTime;
			if (this.m_CurTime > this.m_TargetTime)
			{
				this.m_CurTime = Time.time;
				if (this.m_DrawIndexQueue.Count == 0)
				{
					this.m_StartSpring = false;
					if (this.onFinished != null)
					{
						this.onFinished(this.onFinishedParam);
					}
				}
				else
				{
					this.m_TargetTime = Time.time + this.GetGapSpeed(this.m_Step);
					int num = this.m_DrawIndexQueue.Dequeue();
					this.m_ItemGroup[num].LuckDrawCheckBox.CheckedInstantly = true;
					this.m_Step++;
					// The last item stays highlighted for m_DrawOnceEndDelayTime; the next pass
					// finds the queue empty and calls onFinished.
					if (this.m_DrawIndexQueue.Count == 0)
					{
						this.m_TargetTime = this.m_CurTime + this.m_DrawOnceEndDelayTime;
					}
				}
			}
		}
	}
}
