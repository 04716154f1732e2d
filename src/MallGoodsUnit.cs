/*
 * A page cell of the overlapped mall grid. It owns a fixed pool of m_GoodsCount MallGoodsItem
 * objects, laid out by a UISimpleGrid, and fills them with one page of goods from the parent
 * MallGoodsGrid. OnCellCreate builds the pool, OnCellSelect loads a page through the
 * InitMallUnitGoods coroutine, OnCellShow and OnCellRefresh reuse items that are already filled,
 * and OnCellHide (also run on disable) clears every item. mShowCount records how many pool slots
 * the current page uses, and the grid's Loading flag is raised while items are being rebuilt.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Logic.NewGuide;

/// <summary>
/// 具体的每个MallGoodsUnit
/// </summary>
[RequireComponent(typeof(UISimpleGrid))]
public class MallGoodsUnit : UIOverlappedCell
{
	[SerializeField]
	private int m_GoodsCount = 9;
	[SerializeField]
	private UnityEngine.GameObject m_GoodsItemPrefab;
	[SerializeField]
	private UISimpleGrid m_SimpleGrid;
	[SerializeField]
	private Vector3 m_Shifting = Vector3.zero;

	// Mallgoods计数
	private int mShowCount;
	// MallGoods集合数组
	private MallGoodsItem[] mGoodsItemArr;
	private MallGoodsGrid mMallGoodGrid;

	public int MallPage
	{
		get { return mCellIndex; }
	}
	
	private void Awake() 
	{
		// Clamped to at least 1, because the pool size and both page divisions below use this
		// value.
		if (m_GoodsCount < 1)
		{
			m_GoodsCount = 1;
		}
	}

	private void OnDisable()
	{
        OnCellHide();
	}
	
	public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
	{
        mParentGrid = parent;
		// 分页首页加载
		mCellIndex = 0;
		mShowCount = 0;
		// Must be set before CreateGoods so each pooled item receives the mall controller.
		mMallGoodGrid = parent.GetComponent<MallGoodsGrid>();
		// 创建combo内容*********************
		CreateGoods();
	}
	
	public override void OnCellSelect(int nCellIndex)
	{
		// 初始化商品
		if (mCellIndex == nCellIndex)
		{
            if(mMallGoodGrid != null)
            {
                bool isNewGuide = false;
                // In the mall guide, the page is switched to the one holding the guide target.
                // Non-null entries are counted until a match is found, and that index divided by
                // the page size gives the page. For example, with 9 per page, index 20 gives page
                // 2. With no match, mCellIndex stays as it was.
                if(NewGuideData.m_GuideQuestState < 4 && NewGuideData.m_GuideQuestParam != 0 
                    && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
                {//新手引流且陷阱任务目标衣服id大于0
                    isNewGuide = true;
                }
                if (isNewGuide == true)
                {//新手引流
                    //在此页找到陷阱物，并选中此页
                    int tempIndex = 0;
                    bool isFound = false;
                    foreach (var temp in mMallGoodGrid.GoodsList)
                    {
                        if (temp != null)
                        {
                            if (temp.m_ItemInfo.m_nType == (int)NewGuideData.m_GuideQuestParam)
                            {
                                isFound = true;
                                break;
                            }
                            tempIndex++;
                        }
                        else
                        {
                            Debug.LogError("MallGoodsUnit OnCellSelect failed.MallGood can not be null.");
                        }
                    }
                    if (isFound == true)
                    {
                        mCellIndex = tempIndex / m_GoodsCount;
                    }
                }
				StartCoroutine(InitMallUnitGoods(mCellIndex, mMallGoodGrid.TotalGoodsCount, mMallGoodGrid.GoodsList));
            }
            else
            {
                Debug.LogError("MallGoodsGrid can not be null in MallGoodsUnit OnCellSelect.");
            }
		}
		else
		{
			Debug.LogError("Overlapped cell select error!");
		}
	}
	
	public override void OnCellRefresh(int nCellIndex)
	{
        if(mCellIndex == nCellIndex)
        {
            if(mMallGoodGrid != null)
            {
				// 更新显示文字
				for(int i = 0;i<mShowCount;i++)
				{
					MallGoodsItem goodsItemScript = mGoodsItemArr[i].GetComponent<MallGoodsItem>();
					if(goodsItemScript!=null)
					{
						goodsItemScript.RefreshGoodItem();
					}
                }
            }
            else
            {
                Debug.LogError("MallGoodsGrid can not be null in MallGoodsUnit OnCellRefresh.");
            }
        }
        else
        {
            Debug.LogError("Overlapped cell refresh error!");
        }
	}
	
	public override void OnCellShow(int nCellIndex)
	{
        // Reuses the data already loaded for the first mShowCount slots: their buttons are
        // refreshed and their objects re-shown, while the unused slots stay hidden.
        mCellIndex = nCellIndex;
        if (mMallGoodGrid != null)
        {
            // 防止refreshMallGoods在Start和Show两次调用
            mMallGoodGrid.Loading = true;
			// 复用创建 使用的物品显示
			int i=0;
			for(i = 0;i<mShowCount;i++)
			{
				MallGoodsItem goodsItemScript = mGoodsItemArr[i].GetComponent<MallGoodsItem>();
				if(goodsItemScript!=null)
				{
					goodsItemScript.RefreshGoodItem();
				}
				mGoodsItemArr[i].gameObject.SetActive(true);
            }
			// 复用创建 不使用的物品隐藏
			for(i = mShowCount;i <m_GoodsCount;i++)
			{
				mGoodsItemArr[i].gameObject.SetActive(false);
			}

            mMallGoodGrid.Loading = false;
        }
        else
        {
            Debug.LogError("MallGoodsGrid can not be null in MallGoodsUnit OnCellRefresh.");
        }
	}

	public override void OnCellHide()
	{
		// Every pooled item releases its good and atlas and is hidden. mShowCount returns to 0, so
		// a later show activates nothing until a page is loaded again.
		mCellIndex = 0;
		mShowCount = 0;
		for (int i = 0; i < m_GoodsCount; ++i)
		{
			MallGoodsItem goodsItemScript = mGoodsItemArr[i].GetComponent<MallGoodsItem>();
            if(goodsItemScript != null)
            {
                goodsItemScript.DestroyGoodItem();
            }
			mGoodsItemArr[i].gameObject.SetActive(false);
		}
	}

    private void CreateGoods()
    {
	    // The pool is built only once and only if a prefab is set. A copy without a MallGoodsItem
	    // is destroyed, leaving its slot null.
	    if (m_GoodsItemPrefab != null && mGoodsItemArr == null)
	    {
			mGoodsItemArr = new MallGoodsItem[m_GoodsCount];
		    for (int i = 0; i < m_GoodsCount; i++)
		    {
			    GameObject goodsObj = (GameObject)UnityEngine.Object.Instantiate(m_GoodsItemPrefab, m_GoodsItemPrefab.transform.position, m_GoodsItemPrefab.transform.rotation);
			    if (goodsObj != null)
			    {
				    MallGoodsItem goodsItem = goodsObj.GetComponent<MallGoodsItem>();
				    if (goodsItem != null)
				    {
						// 只做创建不填充数据 对控件的显示隐藏需要在SimpleGrid显示物品时候进行
						m_SimpleGrid.AddItemToGrid(goodsObj, m_Shifting);
						if (mMallGoodGrid != null)
						{
					        goodsItem.SetMallControl(mMallGoodGrid.MallControl);
						}
                        else
                        {
            				Debug.LogError("MallGoodsList can not be null in MallGoodsUnit script.");
                        }
					    mGoodsItemArr[i] = goodsItem;
				    }
				    else
				    {
					    Destroy(goodsObj);
				    }
			    }
		    }
	    }
    }

    // 初始化单个分页所有内容
    public IEnumerator InitMallUnitGoods(int curPage, 
		                                 int nTotalCount,
		                                 System.Collections.Generic.List<PrideLor.Client.Network.Mall.MallGood> goodsList)
    {
		// 防止refreshMallGoods在Start和Show两次调用
		if (mMallGoodGrid != null)
		{
		    mMallGoodGrid.Loading = true;
		}

		// 计算该分页起始和结束物品下标
		// 以及该分页物品显示数量
		int startIndex = curPage * m_GoodsCount;
		int endIndex = startIndex + m_GoodsCount - 1;
		if (endIndex >= nTotalCount)
		{
			endIndex = nTotalCount - 1;
		}

		mShowCount = endIndex - startIndex + 1;

		// 隐藏所有物品
		for (int i = 0; i < mGoodsItemArr.Length; i++)
		{
			MallGoodsItem goodsItemScript = mGoodsItemArr[i];
			if (goodsItemScript != null)
			{
				goodsItemScript.DestroyGoodItem();
				goodsItemScript.gameObject.SetActive(false);
			}
		}
			
		yield return new WaitForEndOfFrame();

		// 激活分页物品，初始化数据
		for (int nIndex = 0; nIndex < mShowCount; nIndex++)
		{ 
			mGoodsItemArr[nIndex].gameObject.SetActive(true);
			MallGoodsItem curGoodsItem = mGoodsItemArr[nIndex].GetComponent<MallGoodsItem>();
			if (curGoodsItem != null)
			{
				// Each item's init is drained inline, so a page fills over several frames and the
				// Loading flag stays raised until the last item finishes.
				IEnumerator itor = curGoodsItem.InitGoodItem(goodsList[startIndex + nIndex]);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}

		// 同步分页器内容及状态
		mCellIndex = curPage;
		// 商城总页数为 (当前物品总数-1)/一页物品数目 + 1
		int nTotalPage = (nTotalCount - 1) / m_GoodsCount + 1;
	    if (mParentGrid != null)
	    {
			// 刷新箭头也根据物品总数和每页物品数目计算所有页数，传入UIOverlappedGrid更改箭头
		    mParentGrid.SyncCell(curPage, nTotalPage);
	    }

	    if (mMallGoodGrid != null)
	    {
		    // 更新分页文字
		    mMallGoodGrid.UpdatePageLabel(curPage, nTotalPage);
		
		    // 防止refreshMallGoods在Start和Show两次调用
		    mMallGoodGrid.Loading = false;
	 	}
    }
}
