using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Ranking;
using UnityEngine;

/// <summary>
/// The detail side of the ranking window: one ranking type's pages of rows (rank and data
/// columns), asked from the server a page at a time. A tap on a row selects that rank and shows
/// it at the top.
/// </summary>
public class UIRankingDetailControl : NetMonoBehaviour
{
	[SerializeField] RankingDetailGrid m_DetailGrid;
	[SerializeField] GameObject m_DetailItemPrefab;
	[SerializeField] UISprite m_TitleSprite;
	[SerializeField] Transform m_ColTitles;
	[SerializeField] UILabel m_SelectedLabel;

	RankingParam m_Param;
	ushort m_nSelectRank = 0;

	void Start()
	{
		NetObserver.AddNetMsgProcessor(5636, OnGetRankingDatasSuc);
	}

	/// <summary>
	/// Opens the detail of one ranking type: its title and column names, then its first page.
	/// </summary>
	public void InitRankingDetail(RankingParam param)
	{
		m_Param = param;
		m_nSelectRank = 0;
		gameObject.SetActive(true);
		m_TitleSprite.spriteName = param.m_strTitle;
		m_SelectedLabel.text = string.Empty;
		if (param.m_ColTitleNames != null)
		{
			int count = Mathf.Min(m_ColTitles.childCount, param.m_ColTitleNames.Count);
			for (int i = 0; i < count; i++)
			{
				UILabel label = m_ColTitles.GetChild(i).GetComponent<UILabel>();
				if (label != null)
				{
					label.text = param.m_ColTitleNames[i];
				}
			}
		}
		m_DetailGrid.DetailItemPrefab = m_DetailItemPrefab;
		m_DetailGrid.InitGrid();
	}

	public void RequestRankingDetailDatas(ushort page)
	{
		GameMsg_C2S_GetRankingDatas msg = new GameMsg_C2S_GetRankingDatas();
		msg.TypeId = m_Param.m_nTypeId;
		msg.CurrentPage = page;
		msg.PageSize = m_DetailGrid.PageSize;
		MainLogic.SendMsg(msg);
	}

	void OnGetRankingDatasSuc(GameMsgBase msg)
	{
		GameMsg_S2C_GetRankingDatasSuc res = (GameMsg_S2C_GetRankingDatasSuc)msg;
		if (res.TypeId != m_Param.m_nTypeId)
		{
			return;
		}
		m_DetailGrid.RefreshDetailRankingInfos(res.RankingDataInfos, res.Total, res.CurrentPage, m_nSelectRank == 0);
	}

	public bool IsSelectRank(ushort rank)
	{
		return rank != 0 && rank == m_nSelectRank;
	}

	/// <summary>
	/// Selects the row's rank and shows it with its first data column.
	/// </summary>
	public void ShowPlayers(RankingDetailItem item)
	{
		CRankingDataInfo data = item.CurDataInfo;
		if (data == null)
		{
			return;
		}
		m_nSelectRank = data.Rank;
		item.IsSelected = true;
		List<string> datas = data.DisplayedDatas;
		m_SelectedLabel.text = "NO." + data.Rank.ToString() + ((datas != null && datas.Count > 0) ? " " + datas[0] : string.Empty);
	}

	public void ClearDatas()
	{
		m_nSelectRank = 0;
		m_SelectedLabel.text = string.Empty;
	}
}
