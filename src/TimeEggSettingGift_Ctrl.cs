/*
 * Lets the player pick one gift goods for the egg setting. Show stores the incoming gift twice,
 * activates the panel and fills two grids. The wish grid comes from the desire list, and the
 * recommend grid from the gift list filtered by sex. OnChooseGift toggles the current choice and
 * refreshes both grids, and IsChooseGoods compares an ID with that choice. Confirm reports the
 * current choice to m_SettingCtrl.OnChooseGiftEnd, while close reports the value held at Show.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Mall;
using UnityEngine;

public class TimeEggSettingGift_Ctrl : MonoBehaviour 
{
    [SerializeField]
    TimeEggSetting_Ctrl m_SettingCtrl;

    [SerializeField]
    TimeEggSetting_GoodsGrid m_WishGrid;

    [SerializeField]
    TimeEggSetting_GoodsGrid m_RecommendGrid;

    [SerializeField]
    UILabel m_LabelDesire;

    [SerializeField]
    UILabel m_LabelGift;

    uint m_CurGift;

    /// <summary>
    /// Holds the gift passed to Show, so closing without confirming hands it back unchanged.
    /// </summary>
    uint m_TempGift;

    private void Start()
    {
        m_LabelDesire.text = SystemTips.GetTipsContent("TimeEgg_LabelDesire");
        m_LabelGift.text = SystemTips.GetTipsContent("TimeEgg_LabelGift");
    }

    public void Show(uint gift, Sex_Type sex)
    {
        m_CurGift = gift;
        m_TempGift = gift;
        this.gameObject.SetActive(true);
        if (m_WishGrid != null)
        {
            List<MallGood> wishList = new List<MallGood>();
            // IDs that MallGoodsData cannot resolve are skipped, so the grid can hold fewer goods
            // than the list.
            int Count = TimeEggData.GetDesireList().Count;
            for (int i =0; i < Count; i++)
            {
                MallGood Goods = MallGoodsData.GetMallGoods(TimeEggData.GetDesireList()[i]);
                if (Goods != null)
                {
                    wishList.Add(Goods);
                }
            }
            m_WishGrid.InitGoods(wishList);
        }
        if (m_RecommendGrid != null)
        {
            List<MallGood> RecommentList = new List<MallGood>();
            int Count = TimeEggData.GetGiftList().Count;
            for (int i = 0; i < Count; i++)
            {
                MallGood Goods = MallGoodsData.GetMallGoods(TimeEggData.GetGiftList()[i]);
                if (Goods != null)
                {
                    // An item passes when it has no sex requirement or when its requirement equals
                    // the given sex.
                    if (Goods.m_ItemInfo.m_SexNeed == Sex_Type.None || Goods.m_ItemInfo.m_SexNeed == sex)
                    {
                        RecommentList.Add(Goods);
                    }
                }
            }
            m_RecommendGrid.InitGoods(RecommentList);
        }
    }

    public bool IsChooseGoods(uint goodsID)
    {
        return goodsID == m_CurGift;
    }

    public void OnChooseGift(TimeEggSetting_GoodsUnit unit)
    {
        // Clicking the chosen goods again clears it to 0. Example: with 5 chosen, clicking 5 gives
        // 0, and clicking 7 gives 7.
        if (m_CurGift != unit.GoodsData.m_nType)
        {
            m_CurGift = unit.GoodsData.m_nType;
        }
        else
        {
            m_CurGift = 0;
        }
        if (m_WishGrid != null)
        {
            m_WishGrid.RefreshState();
        }
        if (m_RecommendGrid != null)
        {
            m_RecommendGrid.RefreshState();
        }
    }

    void OnClickCloseBtn()
    {
        Hide();
        // Restores the gift held at Show instead of the one picked in the grids.
        ChooseGift(m_TempGift);
    }

    void OnClickConfirmBtn()
    {
        Hide();
        ChooseGift(m_CurGift);
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }

    void ChooseGift(uint gift)
    {
        if (m_SettingCtrl != null)
        {
            m_SettingCtrl.OnChooseGiftEnd(gift);
        }
    }

}
