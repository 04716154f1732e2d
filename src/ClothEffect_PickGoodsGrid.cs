/*
 * Shows a filtered list of goods one page at a time in a fixed pool of item views. The first
 * RefreshGoodsByType creates m_GoodsCount views and parents each into a slot of the page grid.
 * Every call then collects goods from the seed, stores them in m_goodsList, resets to the first
 * page and starts InitUnitGoods, which fills the views one by one while the loading spinner and
 * blocker are shown. The previous and next handlers move m_CurPage and restart the same coroutine,
 * and UpdatePage hides the arrows at either end.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PrideLor.Client;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Logic.ClothEffect;

//分页显示
public class ClothEffect_PickGoodsGrid : MonoBehaviour
{
    [SerializeField]
    GameObject m_ItemPrefab;

    [SerializeField]
    private int m_GoodsCount = 8;

    [SerializeField]
    ClothEffect_PickCtrl m_UICtrl;

    [SerializeField]
    ClothEffect_PickPageGrid m_PageGrid;

    [SerializeField]
    UISprite m_LoadingAni;

    [SerializeField]
    BoxCollider m_LoadingBlock;

    [SerializeField]
    GameObject m_BtnPre;

    [SerializeField]
    GameObject m_BtnNext;

    #region 物品显示
    bool mHasInited = false;
    int mShowCount = 0;
    /// <summary>
    /// Pool of views, one per slot on a page; it stays null until the first RefreshGoodsByType.
    /// </summary>
    ClothEffect_PickItem[] mGoodsItemArr = null;
    /// <summary>
    /// Maps each clothing filter to the cloth part whose list the seed supplies; a filter that is
    /// neither in this map nor Seal adds no goods.
    /// </summary>
    private Dictionary<ClothEffectFilter, ItemCloth_Type> m_DicCloth = new Dictionary<ClothEffectFilter, ItemCloth_Type>();

    /// <summary>
    /// Write-only: true shows both the spinner and the blocking collider, and an unassigned object
    /// only logs a warning.
    /// </summary>
    public bool Loading
    {
        set
        {
            if (null != m_LoadingAni)
            {
                m_LoadingAni.gameObject.SetActive(value);
            }
            else
            {
                Debug.LogWarning("Can not find mall goods loading animation");
            }

            if (null != m_LoadingBlock)
            {
                m_LoadingBlock.gameObject.SetActive(value);
            }
            else
            {
                Debug.LogWarning("Can not find mall goods loading Block");
            }
        }
    }

    public void RefreshGoodsByType(ClothEffectFilter type, IClothEffectSeed seed)
    {
        if (!mHasInited)
        {
            CreateGoods();
            mHasInited = true;
        }

        m_CurPage = 0;
        RefreshGoods_ByTypeArray(new ClothEffectFilter[] { type }, seed);
    }

    public void RefreshList()
    {
        RefreshState();
    }
        
    /// <summary>
    /// Clears only the views filled on the current page, as counted by mShowCount.
    /// </summary>
    public void DestroyGrid()
    {
        for (int i = 0; i < mShowCount; ++i)
        {
            mGoodsItemArr[i].DestroyGoodItem();
        }
    }

    void RefreshGoods_ByTypeArray(ClothEffectFilter[] types, IClothEffectSeed seed)
    {
        List<CItemBase> goodsList = GetGoodsList(types, seed);
        StoreNewGoodsList(goodsList);

        _RefreshList();
    }

    void RefreshState()
    {
        for (int i = 0; i < mShowCount; ++i)
        {
            mGoodsItemArr[i].RefreshItem();
        }
    }

    void Awake()
    {
        Loading = false;

        m_DicCloth.Add(ClothEffectFilter.Hair, ItemCloth_Type.ItemCloth_Type_Hair);
        m_DicCloth.Add(ClothEffectFilter.Coat, ItemCloth_Type.ItemCloth_Type_Body);
        m_DicCloth.Add(ClothEffectFilter.Pant, ItemCloth_Type.ItemCloth_Type_Leg);
        m_DicCloth.Add(ClothEffectFilter.Shoes, ItemCloth_Type.ItemCloth_Type_Feet);
        m_DicCloth.Add(ClothEffectFilter.Suit, ItemCloth_Type.ItemCloth_Type_Suit);
    }
    #endregion 物品显示


    #region 商品信息
    List<CItemBase> m_goodsList = new List<CItemBase>();
    #endregion

    #region 数据功能函数
    /// <summary>
    /// Stopping by name cancels a page that is still loading, because that page was started with
    /// the same string name, so only one page fill runs at a time.
    /// </summary>
    void _RefreshList()
    {
        StopCoroutine("InitUnitGoods");
        StartCoroutine("InitUnitGoods", m_CurPage);
    }

    List<CItemBase> GetGoodsList(ClothEffectFilter[] types, IClothEffectSeed seed)
    {
        List<CItemBase> retList = new List<CItemBase>();
        for (int i = 0; i < types.Length; ++i)
        {
            // Seal goods come from the seed's seal list instead of from the per-part cloth lists.
            if (types[i] == ClothEffectFilter.Seal)
            {
                retList.AddRange(seed.GetSealList());
            }
            else if (m_DicCloth.ContainsKey(types[i]))
            {
                retList.AddRange(seed.GetClothListByType(m_DicCloth[types[i]]));
            }
        }

        return retList;
    }

    void StoreNewGoodsList(List<CItemBase> goodsList)
    {
        m_goodsList.Clear();
        m_goodsList.AddRange(goodsList);
    }
    #endregion

    #region 初始创建
    void CreateGoods()
    {
        // The guard builds the pool only once. A spawned object without a pick item component is
        // destroyed and leaves its slot null.
        if (null != m_ItemPrefab && null == mGoodsItemArr)
        {  
            mGoodsItemArr = new ClothEffect_PickItem[m_GoodsCount];
            for (int i = 0; i < m_GoodsCount; ++i)
            {
                GameObject itemInstance = UnityEngine.Object.Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation) as GameObject;
                if (null != itemInstance)
                {
                    ClothEffect_PickItem itemCtrl = itemInstance.GetComponent<ClothEffect_PickItem>();
                    if (null != itemCtrl)
                    {
                        m_PageGrid.AddItemToGrid(itemInstance, i);
                        itemCtrl.SetControl(m_UICtrl);
                        mGoodsItemArr[i] = itemCtrl;
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(itemInstance);
                    }
                }
            }
        }
    }

    IEnumerator InitUnitGoods(int curPage)
    {
        Loading = true;
        // For example, 20 goods with 8 per page on page 2 give start 16 and end 23, clipped to 19,
        // so 4 views are filled. An empty list gives end -1 and a show count of 0.
        int startIndex = curPage * m_GoodsCount;
        int endIndex = startIndex + m_GoodsCount - 1;
        if (endIndex >= m_goodsList.Count)
        {
            endIndex = m_goodsList.Count - 1;
        }

        mShowCount = endIndex - startIndex + 1;

        // Every view is cleared and hidden first, so the views past the show count stay hidden on
        // a short last page.
        for (int i = 0; i < mGoodsItemArr.Length; ++i)
        {
            ClothEffect_PickItem item = mGoodsItemArr[i];
            if (null != item)
            {
                item.DestroyGoodItem();
                item.gameObject.SetActive(false);
            }
        }
        yield return new WaitForEndOfFrame();

        int nIndex = 0;
        while (nIndex < mShowCount)
        {
            mGoodsItemArr[nIndex].gameObject.SetActive(true);

            ClothEffect_PickItem curGoodsItem = mGoodsItemArr[nIndex];
            if (null != curGoodsItem)
            {
                // Each view's icon load runs to completion before the next view starts, yielding
                // one frame per step.
                IEnumerator itor = curGoodsItem.InitGoodItem(m_goodsList[startIndex + nIndex]);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }

            ++nIndex;
        }

        // Rounds up: 20 goods give 19 / 8 + 1 = 3 pages, and an empty list gives 0 + 1 = 1 page
        // because integer division truncates toward zero.
        int totalPage = (m_goodsList.Count - 1) / m_GoodsCount + 1;
        // UpdatePage takes a 1-based page number, hence curPage + 1.
        UpdatePage(curPage + 1, totalPage);

        Loading = false;
    }
    #endregion

    #region 翻页
    int m_CurPage, m_Totalpage;
    /// <summary>
    /// With a single page both arrows end up hidden; the else branch covers a page count of zero or
    /// below.
    /// </summary>
    void UpdatePage(int curPage, int totalPage)
    {
        m_Totalpage = totalPage;
        m_BtnPre.SetActive(true);
        m_BtnNext.SetActive(true);
        if (totalPage > 0)
        {
            if (curPage == 1)
            {
                m_BtnPre.SetActive(false);
            }

            if (curPage == totalPage)
            {
                m_BtnNext.SetActive(false);
            }
        }
        else
        {
            m_BtnPre.SetActive(false);
            m_BtnNext.SetActive(false);
        }
    }

    void OnClickPre()
    {
        if (m_CurPage > 0)
        {
            --m_CurPage;
            _RefreshList();
        }            
    }

    void OnClickNext()
    {
        // m_Totalpage is set only when a page finishes loading, so the next arrow uses the page
        // count from the last completed fill.
        if (m_CurPage + 1 < m_Totalpage)
        {
            ++m_CurPage;
            _RefreshList();
        }
    }
    #endregion 翻页
}
