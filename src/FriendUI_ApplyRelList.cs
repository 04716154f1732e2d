/*
 * Builds the list of relationships the player may propose to the current target and turns its
 * panel on or off. Init hides every row, walks each FriendRelation from Friend up to Max, and
 * keeps only those that FriendData.IsExitRelationship allows for the two genders. It stacks the
 * kept rows downward, reusing hidden rows before creating new ones from the prefab. A PlayMaker
 * FSM drives the opening and closing, and its finish events enable or disable the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class FriendUI_ApplyRelList : MonoBehaviour
{
    [SerializeField]
    GameObject itemPrefab;
    [SerializeField]
    FriendUI_ApplyCtrl friendApplyCtrl;
    [SerializeField]
    PlayMakerFSM playMakerFSM;
    [SerializeField]
    UIPanel m_SelfPanel;

    List<FriendUI_ApplyRelItem> m_Items = new List<FriendUI_ApplyRelItem>();
    /// <summary>
    /// Counts the pooled rows handed out by the current Init. HideAll resets it to 0 so reuse
    /// starts from the first row.
    /// </summary>
    int m_nOccupyCount = 0;



    public void Init()
    {
        HideAll();

        int itemY = 0;
        for (FriendRelation mode = FriendRelation.Friend; mode < FriendRelation.Max; mode++)
        {
            if (!FriendData.IsExitRelationship(mode, NewPlayer.MainPlayer.RoleAttr.IsBoy, friendApplyCtrl.FriendIsBoy))
            {
                continue;
            }

            FriendUI_ApplyRelItem modeItem = null;
            // For example, with 3 pooled rows and 5 allowed modes, rows 0 to 2 are reused, and two
            // new rows are created and added, leaving 5 in the pool.
            if (m_Items.Count > 0 && m_nOccupyCount < m_Items.Count)
            {
                modeItem = m_Items[m_nOccupyCount++];
                modeItem.gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = NGUITools.AddChild(this.gameObject, itemPrefab);
                modeItem = obj.GetComponent<FriendUI_ApplyRelItem>();
                m_Items.Add(modeItem);

                m_nOccupyCount++;
            }

            Transform modeTran = modeItem.transform;
            modeTran.localPosition = Vector3.up * itemY;
            // Rows land at y = 0, -56, -112 and so on, in enum order of the allowed modes.
            itemY -= 56;

            modeItem.m_FriendApplyCtrl = friendApplyCtrl;
            modeItem.SetMode(mode);
            modeItem.InitRelItem(playMakerFSM);
        }
    }

    private void OnBlockingClickEvent()
    {
        FsmBool fsmBool = playMakerFSM.FsmVariables.GetFsmBool("bool");
        // A blocking click is passed to the FSM as OnClick only while its "bool" variable is
        // false. Otherwise the click does nothing.
        if (!fsmBool.Value)
        {
            playMakerFSM.Fsm.Event("OnClick");
        }

    }

    private void HideAll()
    {
        for (int i = 0, max = m_Items.Count; i < max; i++)
        {
            m_Items[i].gameObject.SetActive(false);
        }
        m_nOccupyCount = 0;
    }


    private void OnTanchuFinishEvent()
    {
        SetPanelState(true);
    }

    private void OnSuojinFinishEvent()
    {
        SetPanelState(false);
    }

    public void SetPanelState(bool stat)
    {
        m_SelfPanel.enabled = stat;
    }
}
