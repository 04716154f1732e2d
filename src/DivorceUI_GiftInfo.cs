/*
 * Tracks the divorce gift panel's state: which item is picked, and whether gifts or wishes are
 * shown. InitGiftInfo stores the wish list and selects the gift tab. The tab handlers rebuild the
 * shared DivorceUI_GiftList through a coroutine run on this component, and list items report
 * checks back through CheckGiftItem and UnCheckGiftItem. Sending requests only the one selected
 * item, and closing clears state and both tabs.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;

//离婚赠送礼物界面的信息
public class DivorceUI_GiftInfo : MonoBehaviour
{
    [SerializeField] private UICheckboxExtern m_GiftCheckBox;
    [SerializeField] private UICheckboxExtern m_WishCheckBox;
    [SerializeField] private DivorceUI_GiftList m_GiftList;

    /// <summary>
    /// Zero means no item is selected, and OnClickSendBtn sends nothing while it is zero.
    /// </summary>
    private uint m_CheckItemID = 0;
    private List<uint> m_WishList;

    public void InitGiftInfo(List<uint> wishlist)
    {
        m_CheckItemID = 0;
        m_WishList = wishlist;
        if (m_GiftCheckBox.isChecked)
        {
            OnCheckGift(true);
        }
        else
        {
            m_GiftCheckBox.CheckedInstantly = true;
        }
        m_WishCheckBox.CheckedInstantly = false;
    }

    public void CheckGiftItem(uint itemid)
    {
        m_CheckItemID = itemid;
    }

    public void UnCheckGiftItem(uint itemid)
    {
        // Clears only when the unchecked item is the current one, so an uncheck that arrives after
        // another item was checked keeps the newer selection.
        if (m_CheckItemID == itemid)
        {
            m_CheckItemID = 0;
        }
    }

    private void OnClickCloseBtn()
    {
        m_CheckItemID = 0;
        m_WishList = null;
        Transform trans = m_GiftCheckBox.radioButtonRoot;
        // The radio root is detached while the tab is unchecked and then restored, so each tab is
        // cleared without that root set.
        m_GiftCheckBox.radioButtonRoot = null;
        m_GiftCheckBox.CheckedInstantly = false;
        m_GiftCheckBox.radioButtonRoot = trans;

        trans = m_WishCheckBox.radioButtonRoot;
        m_WishCheckBox.radioButtonRoot = null;
        m_WishCheckBox.CheckedInstantly = false;
        m_WishCheckBox.radioButtonRoot = trans;

        gameObject.SetActive(false);
    }

    private void OnClickSendBtn()
    {
        if (m_CheckItemID != 0)
        {
            List<uint> list = new List<uint>();
            list.Add(m_CheckItemID);
            MallUtil.RequestSomeGoods(list);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_MALL_GETSOMEGOODSRESULT);
        }
    }

    private void OnCheckGift(bool check)
    {
        if (check)
        {
            // Stops a list build still running on this component before starting another, so two
            // builds do not fill the pooled items together.
            StopAllCoroutines();
            StartCoroutine(m_GiftList.InitDivorceGiftList());
        }
    }

    private void OnCheckWish(bool check)
    {
        // After a close the wish list is null, so checking the wish tab then does nothing.
        if (check && m_WishList != null)
        {
            StopAllCoroutines();
            StartCoroutine(m_GiftList.InitWishList(m_WishList));
        }
    }
}
