/*
 * Shows the mall's pet eggs and pet items as tiles, reusing tiles between showings. Each showing
 * hides the payment box, reloads the goods list and starts a coroutine that fills tiles in order.
 * Tile i always shows good i, so a tapped tile's index picks the good passed to the payment box.
 * Buy results get a tip only while the window is showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;

/// <summary>
/// The pet mall (UI_PetMall): the mall's pet eggs and pet items, a tile each. A tile chosen opens
/// the count and payment box (Pet_InputNumCtrlWithPay), which buys it through the mall.
/// </summary>
public class Pet_MallWnd : UIWnd
{
    [SerializeField]
    private UISimpleGrid m_GoodsGrid;
    // A tile: the good's icon, and a tap that calls OnClickGoods with the tile.
    [SerializeField]
    private GameObject m_GoodsPrefab;
    [SerializeField]
    private Pet_InputNumCtrlWithPay m_InputNumCtrl;

    /// <summary>
    /// Tiles are never destroyed, only reused or hidden, so this pool can be longer than m_Goods.
    /// </summary>
    private List<GameObject> m_Tiles = new List<GameObject>();
    private List<MallGood> m_Goods = new List<MallGood>();

    void Start()
    {
        // The handler stays registered while the window is hidden, so OnBuyResult checks
        // visibility itself.
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_MALL_BUYRESULT, OnBuyResult);
    }

    public override void OnShowWnd(WndData wndData)
    {
        m_InputNumCtrl.gameObject.SetActive(false);
        m_Goods = MallGoodsData.GetGoodsListByTypeArray(new GoodsType[] { GoodsType.PET_EGG, GoodsType.PET_ITEM }, GoodsCoinCategory.ALL);
        base.OnShowWnd(wndData);
        StartCoroutine(InitGoods());
    }

    IEnumerator InitGoods()
    {
        for (int i = 0; i < m_Goods.Count; ++i)
        {
            // A tile is made only when the pool runs out: with 3 tiles and 5 goods, i = 3 and i =
            // 4 each make one.
            if (i == m_Tiles.Count)
            {
                GameObject go = (GameObject)Instantiate(m_GoodsPrefab, m_GoodsPrefab.transform.position, m_GoodsPrefab.transform.rotation);
                m_GoodsGrid.AddItemToGrid(go);
                GlobalFunc.SetFont(go);
                m_Tiles.Add(go);
            }
            m_Tiles[i].SetActive(true);
            IEnumerator itor = m_Tiles[i].GetComponent<GlobUI_GoodsItem>().InitGlobItem(m_Goods[i].m_nType);
            // Stepping the tile's own coroutine here spreads its loading over frames, and each
            // tile finishes before the next starts.
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        // Spare tiles hide: with 5 tiles and 2 goods, tiles 2 to 4 are hidden.
        for (int i = m_Goods.Count; i < m_Tiles.Count; ++i)
        {
            m_Tiles[i].SetActive(false);
        }
    }

    void OnClickGoods(GameObject tile)
    {
        int index = m_Tiles.IndexOf(tile);
        // A tile missing from the pool gives -1, and a tile past the goods count would show no
        // good.
        if (index >= 0 && index < m_Goods.Count)
        {
            m_InputNumCtrl.InitInputNumWnd(m_Goods[index]);
        }
    }

    void OnBuyResult(GameMsgBase msg)
    {
        if (!UIMgr.IsUIShowing(UIID))
        {
            return;
        }
        GameMsg_S2C_MallMallBuyResult ret = (GameMsg_S2C_MallMallBuyResult)msg;
        if (ret.nResult == (byte)Mall_BuyResult.RESULT_SUCCEED)
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Goods_Pay_OK"));
        }
        else
        {
            // On failure, the server's return string is used as the tips key.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(ret.strReturn));
        }
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
        // The pet scene, when present, is also told the window closed.
        if (null != CSceneBehaviour.Current)
        {
            PetScene petScene = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
            if (null != petScene)
            {
                petScene.CloseUIWnd(UIID);
            }
        }
    }
}
