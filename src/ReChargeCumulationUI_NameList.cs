/*
 * Shows a looping column of text labels that scrolls upward inside an NGUI panel. InitList fills
 * pooled labels with repeated copies of the given strings, stacked one line height apart. After
 * StartRoll, Update moves every label up each frame, and a label that passes the top jumps one
 * full column lower so the text keeps cycling. Labels are pooled: DestroyAllItem only deactivates
 * them and resets the in-use count, and OccupyItem hands out the next spare or instantiates a new
 * one from the prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 列表滚动用法:
/// 1、动态改变列表中的数据,必须自己维护一个字符串列表,并调用一次InitList该方法;
/// 2、如果数据字符串列表没有改变,且希望列表匀速滚动,只需要挂载脚本中调节Speed参数.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class ReChargeCumulationUI_NameList : MonoBehaviour
{
	[SerializeField] int m_Line                  = 4;                          //滚动的行数,多于列表显示行数时自动多生产任务条目
	[SerializeField] GameObject m_UILabelPrefab  = null;
	/// <summary>
	/// Local position of the first label; each later label sits m_LineHeight lower.
	/// </summary>
	[SerializeField] Vector3 m_Pos               = Vector3.back;
	[SerializeField] int m_LineHeight            = 20;
	/// <summary>
	/// Upward distance per second in local units; RollList multiplies it by the frame time.
	/// </summary>
	[SerializeField] float m_Speed               = 12f;

	List<UILabel> m_UILabels                     = new List<UILabel>();
	/// <summary>
	/// Per-frame step, recomputed at the start of each RollList call.
	/// </summary>
	float m_Offset                               = 0;
	/// <summary>
	/// Number of pooled labels in use; entries from this index on are inactive spares.
	/// </summary>
	int m_OccupyCount                            = 0;
	bool m_HasInit                               = false;
	bool m_IsMovable                             = false;                               //是否开启滚动

	void Update()
	{
		if(m_HasInit && m_IsMovable)
		{
			RollList();
		}
	}

	public void InitList(List<string> strings)
	{
		m_HasInit                       = false;
		DestroyAllItem();
		if(strings != null && strings.Count > 0)
		{
			// Integer division makes this a whole multiple of the string count that is always
			// larger than m_Line, so the cycle repeats without a break. For example, m_Line 4 with
			// 3 strings gives (4/3)*3+3 = 6 labels, and with 4 strings gives 1*4+4 = 8.
			int totalNum                = (m_Line / strings.Count) * strings.Count + strings.Count;
			UILabel label               = null;
			for(int i = 0; i < totalNum; i++)
			{
				label                   = OccupyItem();
				if(label != null)
				{
					label.text          = strings[i % strings.Count];
					// Label i sits m_LineHeight*i below m_Pos, so with a height of 20 the labels
					// are at 0, -20, -40 and so on.
					label.transform.localPosition = m_Pos + new Vector3(0, -m_LineHeight * i, 0);
				}
			}
			// Set only after non-empty input, so a null or empty list leaves Update idle even
			// after StartRoll.
			m_HasInit                   = true;
		}
	}

	//开启滚动
	public void StartRoll()
	{
		m_IsMovable                     = true;
	}

	//停止滚动
	public void StopRoll()
	{
		m_IsMovable                     = false;
	}

	//开始滚动
	void RollList()
	{
		UILabel label                   = null;
		m_Offset                        = m_Speed * Time.deltaTime;
		for(int i = 0; i < m_OccupyCount; i++)
		{
			label                       = m_UILabels[i];
			if(label != null)
			{
				// The prefab's local scale y acts as the top edge. A label above it moves to that
				// edge minus the whole column height (m_LineHeight times labels in use), for
				// example top - 120 for 6 labels of 20. Its x and z are reset to m_Pos.
				if(label.transform.localPosition.y > m_UILabelPrefab.transform.localScale.y)
				{
					label.transform.localPosition = new Vector3(m_Pos.x, m_UILabelPrefab.transform.localScale.y - m_LineHeight * m_OccupyCount, m_Pos.z);
				}
				label.transform.localPosition = label.transform.localPosition + m_Offset * Vector3.up;
			}
			else
			{
				Debug.LogWarning("NameList in ReChargeCumulation, RollList, label in m_UILabels can not be null, please check index:" + i);
			}
		}
	}

	public void DestroyAllItem()
	{
		StopRoll();
		// Resetting the count first makes the loop deactivate every pooled label; the labels are
		// kept for reuse, not destroyed.
		m_OccupyCount = 0;
		UILabel label = null;
		for(int i = m_OccupyCount; i < m_UILabels.Count; i++)
		{
			label                       = m_UILabels[i];
			if(label != null)
			{
				label.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns null when no spare is free and the prefab is missing, fails to instantiate or has no
	/// UILabel; in that last case the clone is destroyed.
	/// </summary>
	UILabel OccupyItem()
	{
		UILabel oldLabel                = null;//Gets free item ele or creates one
		if(m_OccupyCount < m_UILabels.Count)
		{
			oldLabel                    = m_UILabels[m_OccupyCount];
			if(oldLabel != null)
			{
				oldLabel.gameObject.SetActive(true);
			}
			m_OccupyCount +=1;
		}
		else
		{
			if(m_UILabelPrefab != null)
			{
				GameObject newObj       = (GameObject)Object.Instantiate(m_UILabelPrefab, m_UILabelPrefab.transform.position, m_UILabelPrefab.transform.rotation);
				if(newObj != null)
				{
					// Parented to this panel so the positions InitList sets are local to it; the
					// scale is copied from the prefab.
					newObj.transform.parent = transform;
					newObj.transform.localScale = m_UILabelPrefab.transform.localScale;
					GlobalFunc.SetFont(newObj);
					oldLabel                = newObj.GetComponent<UILabel>();
					if(oldLabel != null)
					{
						m_UILabels.Add(oldLabel);
						m_OccupyCount       +=1;
					}
					else
					{
						Object.Destroy(newObj);
						Debug.LogError("Miss UILabel, please check");
					}
				}
				else
				{
					Debug.LogError("Instantiate UILabelPerfab fail, please check");
				}
			}
			else
			{
				Debug.LogError("Miss UILabel Perfab");
			}
		}
		return oldLabel;
	}
}
