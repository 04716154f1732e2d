/*
 * Keeps a pooled, scrollable list of mission rows keyed by mission ID. Create takes three parallel
 * lists and, through AddListItem, pulls a node from the pool, fills it, records it by ID and adds
 * its height to the running list length. The pool hands out earlier nodes before it instantiates
 * new ones from the prefab. FreeEmptyItemNode rewinds the pool cursor so the next Create refills
 * nodes from the start, while FreeAll destroys the mapped nodes and empties the grid. TurnLight,
 * ResetItemState and ResetItemName find nodes by ID, and log and return when the ID is absent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrideLor.Client.Logic.Quest;
using PrideLor.Client.Data.Quest;

public class Mission_ItemList : MonoBehaviour
{
    [SerializeField]
    private Mission_ItemNode        m_preItem;
    [SerializeField]
    private UISimpleGrid            m_selfGrid;
    [SerializeField]
    private UIDraggablePanel        m_dragPanel;

    /// <summary>
    /// Pool cursor: the index of the next node GetEmptyItemNode hands out, which also equals the
    /// number of nodes filled since the last reset.
    /// </summary>
    private int                     m_nUsePos       = 0;
    /// <summary>
    /// Sum of ItemLen over every node added since the last reset, exposed as ListLen.
    /// </summary>
    private float                   m_ListLen       = 0;

    /// <summary>
    /// Mission ID to filled node; the Dictionary.Add in AddListItem throws if the same ID is added
    /// twice before a reset.
    /// </summary>
    private Dictionary<ushort, Mission_ItemNode> m_DicID2Node
                    = new Dictionary<ushort,Mission_ItemNode>();
    /// <summary>
    /// Every node instantiated so far, in pool order; entries at or past m_nUsePos are spare nodes
    /// kept for reuse.
    /// </summary>
    private List<Mission_ItemNode>  m_listNodeVector = new List<Mission_ItemNode>();

    public QuestData.EKindType      m_eKindType = QuestData.EKindType.MAX;


    public float ListLen
    {
        get { return m_ListLen; }
    }

    private Mission_ItemNode GetEmptyItemNode()
    {
        Mission_ItemNode pResult = null;
        // The pool grows only when the cursor has reached its end. With 3 pooled nodes and cursor
        // 3, a fourth node is instantiated; with cursor 1, node 1 is reused.
        if (m_listNodeVector.Count <= m_nUsePos)
        {
            GameObject objNew = (GameObject)Instantiate(m_preItem.gameObject);
            objNew.transform.localScale = Vector3.one;
            pResult = objNew.GetComponent<Mission_ItemNode>();
            
            m_listNodeVector.Add(pResult);

            m_selfGrid.AddItemToGrid(objNew);
            
            // Every pooled node gets this list's transform as its checkbox radioButtonRoot.
            pResult.m_CheckBoxEx.radioButtonRoot = transform;
        }
        else
        {
            pResult = m_listNodeVector[m_nUsePos];
        }

        ++m_nUsePos;
        return pResult;
    }


    public int ItemNodeCount
    {
        get
        {
            return m_nUsePos;
        }
    }

    public void TurnLight(UInt16 nID, bool isLight)
    {
        if (!m_DicID2Node.ContainsKey(nID))
        {
            Debug.Log("[Info] m_ListID2Node has no key :" + nID);
            return;
        }
        // The chosen node is lit and gets click state isLight, and every other node gets the
        // opposite. TurnLight(5, true) whitens row 5's text and gives the others the disable
        // colour, while TurnLight(5, false) does the reverse.
        foreach (KeyValuePair<UInt16, Mission_ItemNode> pair in m_DicID2Node)
        {
            if (pair.Key == nID)
            {
                pair.Value.TurnLight(isLight);
                pair.Value.SetClickState(isLight);
            }
            else
            {
                pair.Value.SetClickState(!isLight);
            }
        }
    }

    public void FreeAll()
    {
        foreach (KeyValuePair<UInt16, Mission_ItemNode> pair in m_DicID2Node)
        {
            Destroy(pair.Value.gameObject);
        }
        m_DicID2Node.Clear();
        m_listNodeVector.Clear();
        m_nUsePos = 0;
        m_ListLen = 0.0f;
        m_eKindType = QuestData.EKindType.MAX;
        m_selfGrid.DestoryItems();
    }

    /// <summary>
    /// Rewinds for a refill: clears the ID map, the length and the cursor, then resets and hides
    /// nodes from nPos onward. Nodes before nPos stay active until Create overwrites them.
    /// </summary>
    public void FreeEmptyItemNode(int nPos)
    {
        m_DicID2Node.Clear();
        m_ListLen = 0.0f;
        m_nUsePos = 0;
        if (nPos >= m_listNodeVector.Count)
        {
            return;
        }
        for(int nIndex = nPos; nIndex < m_listNodeVector.Count; ++nIndex)
        {
            m_listNodeVector[nIndex].Reset(true);
            m_listNodeVector[nIndex].gameObject.SetActive(false);
        }	
    }

    /// <summary>
    /// The three lists are parallel, and a count mismatch logs and adds nothing. Items are appended
    /// after the current cursor, so callers rewind with FreeEmptyItemNode before replacing the
    /// list.
    /// </summary>
    public void Create(List<ushort> listIDs, List<string> listStrs, List<QuestState> listState)
    {
        int nCount = listIDs.Count;
        if (nCount != listStrs.Count || nCount != listState.Count)
        {
            Debug.LogError("[Error] Item List Create Count Err " 
                            + listIDs.Count + "  " + listStrs.Count + "  " + listState.Count);
            return;	
        }
        for (int nIndex = 0; nIndex < nCount; ++nIndex)
        {
            AddListItem(listIDs[nIndex], listStrs[nIndex], listState[nIndex]);
        }
        if (m_dragPanel != null)
        {
            m_dragPanel.ResetPosition();
        }
    }

    private void AddListItem(UInt16 nID, string strTxt, QuestState eState)
    {
        Mission_ItemNode ptargetNode = GetEmptyItemNode();

        ptargetNode.Create(nID, strTxt, eState);
        ptargetNode.gameObject.name = nID.ToString();
        // Keyed by MissionID, which the node's Create has just set to nID.
        m_DicID2Node.Add(ptargetNode.MissionID, ptargetNode);
        ptargetNode.gameObject.SetActive(true);
        m_ListLen += ptargetNode.ItemLen;
    }

    public void ResetItemState(ushort id, QuestState qState)
    {
        if (!m_DicID2Node.ContainsKey(id))
        {
            Debug.Log("[Info] ResetItemState No Mission ID :" + id);
            return;
        }
        m_DicID2Node[id].SetState(qState);
    }

    public void ResetItemName(ushort id, string strName)
    {
        if (!m_DicID2Node.ContainsKey(id))
        {
            Debug.Log("[Info] ResetItemName No Mission ID :" + id);
            return;
        }
        m_DicID2Node[id].SetName(strName);
    }

    public bool CheckMissionInList(UInt16 nMissionID)
    {
        if (m_DicID2Node.ContainsKey(nMissionID))
        {
            return true;
        }
        return false;
    }
}
