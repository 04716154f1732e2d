/*
 * Small reminder window: one button closes it, the other sends a fixed one-item list to the mall
 * cart and then closes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersonalBoard_CoupleRemind : UIWnd
{
    void OnClickCloseButton()
    {
        UIMgr.HideUI(UIID);
    }

    void OnClickNowGo()
    {
        List<uint> goods = new List<uint>();
        goods.Add(31017);
        CartControl.CallMallCart(CartControl.CartType.Chat, goods);
        UIMgr.HideUI(UIID);
    }
}
