/*
 * Runs the wish list window. On show it collects the type ids of the items in the bag's desire
 * column and fills the list in a coroutine, setting ReadyShow when done. Buying passes a single
 * item id to the mall cart. Deleting sends a remove request and waits for either a refresh or a
 * failure message. A refresh of column 3 rebuilds the list behind a loading screen, and a failure
 * shows the server's tip text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic;

public class MyWishUI_Control : UIWnd
{
    [SerializeField]
    protected MyWishUI_WishList m_WishList;
    /// <summary>
    /// Type ids of the current wish items, rebuilt by GetWishList before each fill.
    /// </summary>
    List<uint> myWishList = new List<uint>();
	// Use this for initialization
	void Start () 
    {
        // Any RefreshItem message reaches OnRemoveDesireSuc, which only acts on the wish column.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RefreshItem, OnRemoveDesireSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_MALL_REMOVE_DESIRE_FAIL, OnRemoveDesireFail);
	}

    //Show and Hide
    public override void OnShowWnd(WndData wndData)
    {
        GetWishList();
        // The coroutine runs on the main game object rather than on this window.
        MainGame.maingame.StartCoroutine(InitMyWishList());
    }

    void GetWishList()
    {
        myWishList.Clear();
        List<CItemBase> wishItemList = NewPlayer.MainPlayer.RoleItem.GetItemList(Item_Column.ItemBagColumn_Desire);
        if (wishItemList != null && wishItemList.Count>0)
        {
            int wishCnt = wishItemList.Count;
            for (int i = 0; i < wishCnt;i++ )
            {
                CItemBase itemObj = wishItemList[i];
                if (itemObj != null)
                {
                    // The list stores the item's type id, which is also what the buy and delete
                    // requests send.
                    myWishList.Add(itemObj.m_ItemInfo.m_nType);
                }
            }
        }
    }

    IEnumerator InitMyWishList()
    {
        System.Collections.IEnumerator itor = RefreshList(myWishList,false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // ReadyShow is set only after every wish entry has finished loading.
        ReadyShow = true;
    }
	
    IEnumerator RefreshList(List<uint> wishList,bool showLoading)
    {
        if (showLoading)
        {
            LoadingControl.ShowLoading(true);
        }

        System.Collections.IEnumerator itor = m_WishList.InitWishItemList(myWishList);
        while (itor.MoveNext())
        {
            yield return null;
        }

        if (showLoading)
        {
            LoadingControl.ShowLoading(false);
        }
    }

    public void RequestBuyItem(uint itemID)
    {
        int nWay = 4;

        List<uint> nItemIds = new List<uint>();
        // The cart call takes a list, so the single id is wrapped in one.
        nItemIds.Add(itemID);

        CartControl.CallMallCart((CartControl.CartType)nWay,nItemIds);
    }

    public void RequestDeleteItem(uint itemID)
    {
        MainLogic.SendMsg(new GameMsg_C2S_RemoveDesireItem() { m_nTypeID = itemID });
        // Waiting ends on whichever reply arrives first: the refresh on success or the failure
        // message.
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_RefreshItem, GameMsgType.MSG_S2C_MALL_REMOVE_DESIRE_FAIL });
    }


    void OnRemoveDesireSuc(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshItem refreshMsg = (GameMsg_S2C_RefreshItem)msg;

        if (refreshMsg.nColumn == 3)//wish item index is 3
        {
            GetWishList();
            // This passes true so the loading screen covers the rebuild after a deletion, unlike
            // the first fill on show.
            this.StartCoroutine(RefreshList(myWishList,true));
        }
    }

    void OnRemoveDesireFail(GameMsgBase msg)
    {
        GameMsg_S2C_RemoveDesireItemFail mMsg = (GameMsg_S2C_RemoveDesireItemFail)msg;
        // The failure message carries a tip key, which is turned into text here.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(mMsg.m_strEorror), null);
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIFlag.UI_MyWish);
    }
}
