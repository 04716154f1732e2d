using UnityEngine;
using PrideLor.Client.Data.Tips;

/// <summary>
/// The special mall's search box, shared by its three sections: opened for one section
/// (InitSearch), Search hands the keywords to that section, which asks the server for its first
/// page of matches.
/// </summary>
public class MallSpecialUI_Search : MonoBehaviour
{
	[SerializeField]
	private MallSpecialUI_GroupBuying m_GroupBuying;
	[SerializeField]
	private MallSpecialUI_LimitedEdition m_LimitedEdition;
	[SerializeField]
	private MallSpecialUI_Auction m_Auction;
	[SerializeField]
	private UIInput m_InputKeywords;

	private MallSpecialSearchType m_SearchType = MallSpecialSearchType.None;

	public void InitSearch(MallSpecialSearchType type)
	{
		m_SearchType = type;
		if (m_InputKeywords != null)
		{
			m_InputKeywords.text = string.Empty;
		}
	}

	private void OnClickSearchBtn()
	{
		string keywords = m_InputKeywords != null ? m_InputKeywords.text.Trim() : string.Empty;
		if (keywords.Length == 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("SpecialMall_SearchEmpty"), null);
			return;
		}
		switch (m_SearchType)
		{
			case MallSpecialSearchType.GroupBuying:
				if (m_GroupBuying != null)
				{
					m_GroupBuying.RequestSearchItem(keywords);
				}
				break;
			case MallSpecialSearchType.LimitedEdition:
				if (m_LimitedEdition != null)
				{
					m_LimitedEdition.RequestSearchItem(keywords);
				}
				break;
			case MallSpecialSearchType.Auction:
				if (m_Auction != null)
				{
					m_Auction.RequestSearchItem(keywords);
				}
				break;
		}
	}

	private void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
