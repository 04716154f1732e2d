using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The page of the dance group's application grid (the cell of DanceApplyGrid's UIOverlappedGrid): up to the
/// grid's ItemCount applicant rows (MyDanceGroupUI_Manage_ApplyItem) of MyDanceGroupData.m_ApplyMemberList, at
/// the page that the grid's use cases count from 1.
/// </summary>
[RequireComponent(typeof(UISimpleGrid))]
public class DanceApplyUnit : UIOverlappedCell
{
    [SerializeField]
    private GameObject m_ApplyItemPrefab;
    [SerializeField]
    private UISimpleGrid m_SimpleGrid;
    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    private DanceApplyGrid mApplyGrid;
    private List<MyDanceGroupUI_Manage_ApplyItem> mItems = new List<MyDanceGroupUI_Manage_ApplyItem>();

    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        mCellIndex = 0;
        mApplyGrid = NGUITools.FindInParents<DanceApplyGrid>(parent.gameObject);

        // Each row's control is the application page (element 0), whose buttons allow or refuse the marked rows.
        List<object> attachData = new List<object>();
        attachData.Add(mApplyGrid.DanceApplication);
        for (int i = 0; i < mApplyGrid.ItemCount; ++i)
        {
            GameObject go = (GameObject)Instantiate(m_ApplyItemPrefab);
            MyDanceGroupUI_Manage_ApplyItem item = go.GetComponent<MyDanceGroupUI_Manage_ApplyItem>();
            if (item != null)
            {
                m_SimpleGrid.AddItemToGrid(go, m_Shifting);
                item.AttachData(attachData);
                go.SetActive(false);
                mItems.Add(item);
            }
            else
            {
                Destroy(go);
            }
        }
    }

    public override void OnCellSelect(int nCellIndex)
    {
        ShowApplies(nCellIndex);
    }

    public override void OnCellRefresh(int nCellIndex)
    {
        ShowApplies(nCellIndex);
    }

    public override void OnCellShow(int nCellIndex)
    {
        mCellIndex = nCellIndex;
    }

    public override void OnCellHide()
    {
        mCellIndex = 0;
    }

    /// <summary>
    /// Shows the applications of page nPage (from 0) and hides the rows left over.
    /// </summary>
    private void ShowApplies(int nPage)
    {
        mCellIndex = nPage;
        DividePagUseCases useCases = mApplyGrid.DanceUseCases;
        useCases.CurPageNumber = nPage + 1;
        mParentGrid.SyncCell(nPage, useCases.GetPageCount());
        mApplyGrid.StartCoroutine(mApplyGrid.Loading());

        int nFirst = nPage * mApplyGrid.ItemCount;
        for (int i = 0; i < mItems.Count; ++i)
        {
            int nIndex = nFirst + i;
            bool bShow = nIndex < MyDanceGroupData.m_ApplyMemberList.Count;
            mItems[i].gameObject.SetActive(bShow);
            if (bShow)
            {
                mItems[i].RefreshData(MyDanceGroupData.m_ApplyMemberList[nIndex]);
            }
        }
    }
}
