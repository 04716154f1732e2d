using System.Collections.Generic;
using PrideLor.Client.Common;
using UnityEngine;

/// <summary>
/// 密保问题选择列表
/// </summary>
[RequireComponent(typeof(UISimpleGrid))]
public class SecurityQuizUI_DQuizList : MonoBehaviour
{
	/// <summary>
	/// 弹出UI
	/// </summary>
	[SerializeField]
	private UIPanel m_QuizPopupUI;

	/// <summary>
	/// UIDraggablePanel控件
	/// </summary>
	[SerializeField]
	private UIDraggablePanel m_ParentPanel;

	/// <summary>
	/// 停靠位置
	/// </summary>
	[SerializeField]
	private Transform m_Dock;

	/// <summary>
	/// Item Preb组件
	/// </summary>
	[SerializeField]
	private GameObject m_ElemPreb;

	/// <summary>
	/// UISimpleGrid控件
	/// </summary>
	[SerializeField]
	private UISimpleGrid m_SimpleGrid;

	/// <summary>
	/// 对象对应的选项表
	/// </summary>
	[SerializeField]
	private UIPanel m_SelfPanel;

	/// <summary>
	/// 密保界面控制脚本
	/// </summary>
	[SerializeField]
	private SecurityQuizUI_Ctrl m_SecurityQuizCtrl;

	/// <summary>
	/// 是否需要重新定位
	/// </summary>
	private bool m_bIgnore;

	/// <summary>
	/// 列表开始的点
	/// </summary>
	private byte m_StartIndex = 0;

	/// <summary>
	/// 用于定位的记录值
	/// </summary>
	private byte m_DockIndex = 0;

	/// <summary>
	/// 添加Item时的偏移量
	/// </summary>
	[SerializeField]
	private Vector3 m_Shifting = Vector3.zero;

	void Start()
	{
	}

	/// <summary>
	/// 初始化问题列表
	/// </summary>
	/// <param name="quizList"></param>
	public void InitQuizList( List<SecurityQuizInfo> quizList )
	{
		// With m_bIgnore false, the first added item also sets m_DockIndex. RelocateIndex then
		// finds it equal to m_StartIndex and leaves the panel where it is.
		m_bIgnore = false;
		m_SimpleGrid.DestoryItems();
		if (m_ElemPreb != null && m_SimpleGrid != null)
		{
			for (int i = 0; i < quizList.Count; i++)
			{
				// The first item becomes the controller's current question each time the list is
				// rebuilt.
				AddItem( quizList[i].m_QuizId, quizList[i].m_QuizContent, i == 0 );
			}

			RelocateIndex( m_StartIndex );
		}
	}

	/// <summary>
	/// 添加Item
	/// </summary>
	/// <param name="quizIndex">问题编号</param>
	/// <param name="quizContent">问题内容</param>
	/// <param name="isFirst">是否是第一个</param>
	private void AddItem( byte quizIndex, string quizContent, bool isFirst )
	{
		// The clone starts at the prefab's local pose; the grid then places it with the m_Shifting
		// offset.
		GameObject go = (GameObject)Instantiate( m_ElemPreb, m_ElemPreb.transform.localPosition, m_ElemPreb.transform.localRotation );

		if (go != null)
		{
			SecurityQuiz_Item securityQuiz
				= go.GetComponent<SecurityQuiz_Item>();

			if (securityQuiz != null)
			{
				m_SimpleGrid.AddItemToGrid( go, m_Shifting );

				securityQuiz.SetSecurityQuizCtrl(this.m_SecurityQuizCtrl);
				securityQuiz.SetQuiz( quizIndex, quizContent );
				if (isFirst)
				{
					this.m_SecurityQuizCtrl.SetCurrentQuizIndex(securityQuiz.Index, securityQuiz.Content);
					m_StartIndex = securityQuiz.Index;
					if (!m_bIgnore)
					{
						m_DockIndex = m_StartIndex;
					}
				}
			}
			else
			{
				// A clone without SecurityQuiz_Item is destroyed so the grid only ever holds
				// question items.
				Destroy( go );
			}
		}
	}

	/// <summary>
	/// 点选指定列表项
	/// </summary>
	/// <param name="index">点选问题编号</param>
	private void RelocateIndex( byte index )
	{
		// The panel only moves when the target differs from the item already docked.
		if (m_DockIndex != index)
		{
			// Look at every child
			foreach (Transform child in transform)
			{
				// Skip all children that aren't on our list of cards

				SecurityQuiz_Item card = child.GetComponent<SecurityQuiz_Item>();

				if (card != null && card.Index == index)
				{
					// Determine how far this object is from the target location
					Vector3 currentRelPos = m_ParentPanel.transform.InverseTransformPoint(child.position);
					Vector3 dockRelPos = m_ParentPanel.transform.InverseTransformPoint(m_Dock.position);
					Vector3 offsetPos = dockRelPos - currentRelPos;

					// Move the panel by this delta amount

					m_ParentPanel.MoveRelative(offsetPos, false);
					m_ParentPanel.RestrictWithinBounds(true);

					m_DockIndex = index;
				}
			}
		}
	}

	/// <summary>
	/// 弹出UI面板
	/// </summary>
	private void OnTanchuFinishEvent()
	{
		this.SetPanelState(true);
	}

	/// <summary>
	/// 关闭UI面板
	/// </summary>
	private void OnSuojinFinishEvent()
	{
		this.SetPanelState(false);
	}

	/// <summary>
	/// 设置UIPanel的开启状态
	/// </summary>
	/// <param name="stat">组件状态</param>
	public void SetPanelState( bool stat )
	{
		// Only the panel component is toggled; the item objects stay alive and keep their state.
		m_SelfPanel.enabled = stat;
	}
}
