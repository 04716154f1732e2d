/*
 * Lays out the bless reward tiers as a pooled vertical list and scrolls it so the first unclaimed
 * tier lines up with a dock point. SetRewardInfo is a coroutine. For each gift entry it places a
 * row at m_RewardPos and runs that row's own setup coroutine to the end. The row reports its
 * height back through SetChargeRewardPos, which moves m_RewardPos down for the next row. Claim
 * clicks from rows go through ClickGetReward to the festival control.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Activity;
using UnityEngine;

public class FestivalUI_BlessReward : MonoBehaviour
{
    [SerializeField]
    private FestivalUI_Control m_Control;
    [SerializeField]
    private UIDraggablePanel m_RewardPanel;
    [SerializeField]
    private UISimpleGrid m_RewardGrid;
    [SerializeField]
    private GameObject m_RewardPrefab;
    [SerializeField]
    private Transform m_Dock;
    public Vector3 m_RewardPos = Vector3.zero;

    private List<FestivalUI_BlessRewardItem> m_RewardList = new List<FestivalUI_BlessRewardItem>();

    private int mOccupyCount;

    public IEnumerator SetRewardInfo()
    {
        RecycleOccupyItem();
        HideAllItem();
        bool getPos = false;
        Vector3 temp = Vector3.zero;
        for (int i = 0; i < AllActivityData.m_BlessInfo.m_BlessGiftItemList.Count; i++)
        {
            FestivalUI_BlessRewardItem item = OccupyItem();
            if (item != null)
            {
                item.transform.localPosition = m_RewardPos;
                item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                IEnumerator itor = item.SetRewardItem(AllActivityData.m_BlessInfo.m_BlessGiftItemList[i], this);
                // Steps the row's setup coroutine by hand, yielding one frame per step, so the
                // next row is placed only after this row has moved m_RewardPos.
                while (itor.MoveNext())
                {
                    yield return null;
                }

                // Records the world position of the first unclaimed tier only.
                if (!AllActivityData.m_BlessInfo.m_BlessGiftItemList[i].m_AlreadyGet
                    && !getPos)
                {
                    getPos = true;
                    temp = item.transform.position;
                }
            }
        }

        // Both points are turned into panel space and only the y difference is applied, so the
        // list scrolls vertically. For example, a source y of -300 and a dock y of -100 give an
        // offset of (0, 200, 0). When every tier is claimed, temp is still Vector3.zero.
        Vector3 srcPos = m_RewardPanel.transform.InverseTransformPoint(temp);
        Vector3 desPos = m_RewardPanel.transform.InverseTransformPoint(m_Dock.position);
        Vector3 offset = new Vector3(0, desPos.y - srcPos.y, 0);
        m_RewardPanel.DisableSpring();
        m_RewardPanel.MoveRelative(offset, true);
        m_RewardPanel.RestrictWithinBounds(true);
    }

    public void SetChargeRewardPos(Vector3 offset)
    {
        // Lowers the next row's position by the offset's y and leaves x and z unchanged.
        Vector3 pos = m_RewardPos;
        pos.y -= offset.y;
        m_RewardPos = pos;
    }

    public void ClickGetReward(byte index)
    {
        m_Control.RequestGetBlessReward(index);
    }

    void OnClickCloseBtn()
    {
        this.gameObject.SetActive(false);
    }

    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }
    private void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_RewardList.Count; ++i)
        {
            m_RewardList[i].gameObject.SetActive(false);
        }
    }

    private FestivalUI_BlessRewardItem OccupyItem()
    {
        FestivalUI_BlessRewardItem item = null;

        if (mOccupyCount < m_RewardList.Count)
        {
            item = m_RewardList[mOccupyCount];
            item.gameObject.SetActive(true);

            ++mOccupyCount;
        }
        else
        {
            GameObject prefab = (GameObject)GameObject.Instantiate(
                            m_RewardPrefab, m_RewardPrefab.transform.position, m_RewardPrefab.transform.rotation);
            if (prefab != null)
            {
                item = prefab.GetComponent<FestivalUI_BlessRewardItem>();
                if (item != null)
                {
                    m_RewardGrid.AddItemToGrid(prefab);
                    m_RewardList.Add(item);
                    ++mOccupyCount;

                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    GameObject.Destroy(prefab);
                }
            }
        }

        return item;
    }
}
