/*
 * Rebuilds the server list from pooled rows. The cache is created once and reset, then one row is
 * occupied per server. Each row is attached to the controller only on first use, marked if its id
 * equals the chosen id, and filled. The drag panel is then reset to its start position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerInfoList : MonoBehaviour 
{
    [SerializeField]
    private UIDraggablePanel m_ParentPanel;

    [SerializeField]
    private UISimpleGrid m_ItemsGrid;

    [SerializeField]
    private GameObject m_Preb;

    [SerializeField]
    private ServerInfoCtrl m_Control;

    private DragpanelItemCache<ServerInfoItem> m_ItemCache ;

    /// <summary> 
    /// 初始化列表
    /// </summary>
    public void InitItemList(List<CParserServerInfo.ServerInfo> itemList, int chooseServerId)
    {
        if (m_ItemCache == null)
        {
            m_ItemCache = new DragpanelItemCache<ServerInfoItem>(m_Preb, m_ItemsGrid);
        }

        m_ItemCache.ResetCache();

        for (int i = 0; i < itemList.Count; ++i)
        {
            ServerInfoItem item = m_ItemCache.OccupyItem();
            if (!item.HasInit()) item.InitItem(m_Control, m_ParentPanel);
			item.IsSelect = itemList[i].m_ServerId == chooseServerId ? true : false;
            if (item != null) item.Init(itemList[i]);
        }
        m_ParentPanel.ResetPosition();
    }
}
