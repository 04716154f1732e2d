/*
 * Shows or hides the server picker and reports the chosen server back to the login controller.
 * Show(true) fills the last-server label and the item list and remembers the preselected id.
 * Clicking an item passes that item's id on, closing passes the remembered id, and both then hide
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerInfoCtrl : MonoBehaviour
{
    [SerializeField]
    private UILabel m_LabelLastServerName;
    [SerializeField]
    private ServerInfoList m_ServerInfoList;
	[SerializeField]
	private LoginUI_Control m_LoginCtrl;

    int m_chooseSeverId;

    public void Show(bool show,List<CParserServerInfo.ServerInfo> listServer = null, string lastServerName = "",int chooseSeverId = 0)
    {
        this.gameObject.SetActive(show);
        if (show)
        {  
                Init(listServer, lastServerName,chooseSeverId);
        }
    }

    private void Init(List<CParserServerInfo.ServerInfo> listServer, string lastServerName,int chooseSeverId)
    {
        if (m_LabelLastServerName != null)
		{
			this.m_LabelLastServerName.text = lastServerName;
		}

        if (m_ServerInfoList != null)
		{
			this.m_ServerInfoList.InitItemList(listServer, chooseSeverId);
		}
        m_chooseSeverId = chooseSeverId;
    }

    public void OnClickItem(CParserServerInfo.ServerInfo serverInfo)
    {
		this.m_LoginCtrl.SetCurServer(serverInfo.m_ServerId);
        this.Show(false);
    }

    void OnClickClose()
    {
        // Closing without a pick restores the id from the last Show(true) call, or 0 if Show(true)
        // has not run.
        m_LoginCtrl.SetCurServer(m_chooseSeverId);
        this.Show(false);
    }
}
