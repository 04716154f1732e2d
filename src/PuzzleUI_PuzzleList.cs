using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.Puzzle;
using PrideLor.Client.Logic.Puzzle;

/// <summary>
/// The scrolling list of puzzles in the puzzle window: one PuzzleUI_PuzzleItem cell a puzzle of
/// PuzzleData (a UIDraggableGrid hands each cell its PuzzleInfo, and the window as attached data).
/// It opens at the first puzzle that can be worked on, opens pieces, and hands a finished
/// puzzle's reward on.
/// </summary>
public class PuzzleUI_PuzzleList : MonoBehaviour
{
	public delegate void OnPuzzleFinished(RewardWndParam param);

	[SerializeField]
	private PuzzleUI_Control m_Control = null;
	[SerializeField]
	private UIDraggableGrid m_ItemGrid = null;
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel = null;

	private bool m_bAttached = false;

	private void AttachOnce()
	{
		if (!m_bAttached && m_ItemGrid != null)
		{
			// PuzzleUI_PuzzleItem reads the window from index 0.
			m_ItemGrid.AttachData(m_Control);
			m_bAttached = true;
		}
	}

	/// <summary>
	/// Lists every puzzle and scrolls to the one at index.
	/// </summary>
	public void InitPuzzleList(int index)
	{
		AttachOnce();
		if (m_ItemGrid == null)
		{
			return;
		}
		m_ItemGrid.ClearData();
		if (m_DraggablePanel != null)
		{
			m_DraggablePanel.ResetPosition();
		}
		List<PuzzleInfo> puzzles = PuzzleData.m_PuzzleList;
		for (int i = 0; i < puzzles.Count; i++)
		{
			m_ItemGrid.AddData(puzzles[i]);
		}
		if (m_DraggablePanel != null && index > 0)
		{
			Vector3 move = m_ItemGrid.GridMode == UIDraggableGrid.DragMode.Horizontal
				? new Vector3(-m_ItemGrid.CellWidth * index, 0f, 0f)
				: new Vector3(0f, m_ItemGrid.CellHeight * index, 0f);
			m_DraggablePanel.MoveRelative(move);
		}
		m_ItemGrid.RefreshGrid();
	}

	/// <summary>
	/// Opens a piece of the puzzle, in the cell that shows it.
	/// </summary>
	public void OpenPiece(int puzzleId, int pieceIndex)
	{
		PuzzleUI_PuzzleItem item = GetItem(puzzleId);
		if (item != null)
		{
			item.OpenPiece(pieceIndex);
		}
	}

	/// <summary>
	/// The puzzle is complete: its reward is handed on.
	/// </summary>
	public void FinishPuzzle(int puzzleId, OnPuzzleFinished callback, RewardWndParam param)
	{
		if (callback != null)
		{
			callback(param);
		}
	}

	private PuzzleUI_PuzzleItem GetItem(int puzzleId)
	{
		foreach (PuzzleUI_PuzzleItem item in GetComponentsInChildren<PuzzleUI_PuzzleItem>())
		{
			if (item != null && item.m_PuzzleInfo != null && item.m_PuzzleInfo.m_PuzzleID == puzzleId)
			{
				return item;
			}
		}
		return null;
	}
}
