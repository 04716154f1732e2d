/*
 * Manages the fixed set of quest kind tabs placed in the scene. Start indexes the serialized kind
 * nodes by their KindType. CreateKinds then names the nodes for the given kinds and stores the
 * kind order, which CheckKindNodeInView compares against the scroller's visible window. Lookups by
 * kind log, or silently return, when the kind has no node, and since the map is filled in Start,
 * calls made before Start find none.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrideLor.Client.Logic.Quest;

public class Mission_KindGroup : MonoBehaviour
{
    [SerializeField]
    private Mission_KindNode[]      m_KindNodes;
    [SerializeField]
    private UIScrollOnCenter        m_ScrollOnCenter;

    private List<QuestData.EKindType> m_ListKind;
    private Dictionary<QuestData.EKindType, Mission_KindNode> m_DicID2Node 
        = new Dictionary<QuestData.EKindType, Mission_KindNode>();

    /// <summary>
    /// Returns 0 when the kind's position lies in [CurIndex, CurIndex + ActiveCount), 1 when it is
    /// before that window, 2 when it is at or after its end, and 3 when CreateKinds has not run.
    /// For example, CurIndex 2 and ActiveCount 4 give the window 2..5, so index 6 returns 2. A kind
    /// missing from the list has IndexOf -1 and so returns 1.
    /// </summary>
    public int CheckKindNodeInView(QuestData.EKindType eKind)
    {
        if (m_ListKind == null)
        {
            Debug.LogError("[Error] Mission KindGroup Kind List == null");
            return 3;
        }
        int nMinIndex = m_ScrollOnCenter.CurIndex;
        int nMaxIndex = nMinIndex + m_ScrollOnCenter.ActiveCount;

        int nKindIndex = m_ListKind.IndexOf(eKind);
        if (nKindIndex < nMinIndex)
        {
            return 1;
        }
        else if (nKindIndex >= nMaxIndex)
        {
            return 2;
        }
        return 0;
    }

    public Mission_KindNode GetKindNode(QuestData.EKindType eKindType)
    {
        if (!m_DicID2Node.ContainsKey(eKindType))
        {
            Debug.LogError("[Error] Kinds No Key " + eKindType);
            return null;
        }
        return m_DicID2Node[eKindType];
    }

    public void RefreshKindState(QuestData.EKindType eKind, bool isEnable, bool hasMissionFinish)
    {
        if (!m_DicID2Node.ContainsKey(eKind))
        {
            Debug.LogError("[Error] RefreshKindState No Key " + eKind);
            return;
        }
        m_DicID2Node[eKind].IsEnable = isEnable;
        m_DicID2Node[eKind].HasMissionFinish = hasMissionFinish;
    }

    public void CreateKinds(List<QuestData.EKindType> listKind, List<string> listStr)
    {
        if (listKind.Count != listStr.Count)
        {
            Debug.LogError("Kind Count != Name Count : " + listKind.Count + "  " + listStr.Count);
            return;
        }
        for (int nIndex = 0; nIndex < listKind.Count; ++nIndex)
        {
            SetKindName(listKind[nIndex], listStr[nIndex]);
        }
        // Keeps a reference to the caller's list, not a copy, as the order that
        // CheckKindNodeInView reads.
        m_ListKind = listKind;
    }

    public void TurnLight(QuestData.EKindType eKind, bool isLight)
    {
        if (!m_DicID2Node.ContainsKey(eKind))
        {
            return;
        }
        // Writes only on a change, so an unchanged state does not reassign the checkbox.
        if (m_DicID2Node[eKind].IsClicked != isLight)
        {
            m_DicID2Node[eKind].IsClicked = isLight;
        }
    }

    private void SetKindName(QuestData.EKindType eKind, string strName)
    {
        if (!m_DicID2Node.ContainsKey(eKind))
        {
            return ;
        }
        m_DicID2Node[eKind].SetName(strName);
    }

    public void ResetPosition()
    {
        m_ScrollOnCenter.ResetPos();
    }


    private void Start()
    {
        if (m_KindNodes == null)
        {
            return;
        }
        for (int nIndex = 0; nIndex < m_KindNodes.Length; ++nIndex)
        {
            // Dictionary.Add throws if two nodes share a KindType.
            m_DicID2Node.Add(m_KindNodes[nIndex].KindType, m_KindNodes[nIndex]);
        }
    }
}
