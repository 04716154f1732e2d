/*
 * Window that lists one reward row per level held in UCVIPData's cache, in ascending level order
 * because the cache is a SortedDictionary. Rows come from a pool: HideAll hides every pooled row
 * and resets the occupy counter, and InitUI then takes one row per cached level, reusing pooled
 * rows before creating new ones. A claim success refreshes the matching visible row with the
 * status read from UCVIPData. A claim failure shows the error tip and, for one specific error,
 * sends the player to the first-recharge window.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.VIP;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Data;

public class UI_UCVIPControl : UIWnd {
    [SerializeField] private UISimpleGrid mGrid;
    [SerializeField] private GameObject UCVIP_Item;
    [SerializeField] private UILabel mcurrentLevel;

    private int mOccupyCount;

    private List<UCVIPRewardItem> mItemList = new List<UCVIPRewardItem>();

    void Start() {
        // Unity calls Start only on the component's first activation, so these handlers are
        // registered once.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GainUCVIPRewardSuc, OnGetUCVIPExpRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GainUCVIPRewardFail, OnGetUCVIPExpRewardFail);
    }

    public override void OnShowWnd(WndData wndData)
    {
        InitUI();
        mcurrentLevel.text = UCVIPData.getInstance().UCVIPLevel + string.Empty;
        base.OnShowWnd(wndData);
    }

    private void HideAll()
    {
        int count = mItemList.Count;
        for(int i = 0; i < count; ++i)
        {
            UCVIPRewardItem item = mItemList[i];
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("UI_UCVIPControl HideAll failed.UCVIPRewardItem can not be null.");
            }
        }
        // Resetting the counter makes OccupyItem hand out pooled rows from index 0 again.
        mOccupyCount = 0;
    }

    private void InitUI()
    {
        HideAll();

        SortedDictionary<int, UCVIPInfo> cacheDic = UCVIPData.getInstance().UCVIPCacheDic;
		foreach(int level in cacheDic.Keys)
        {
			UCVIPInfo mUCVIPInfo = cacheDic[level];
            if (mUCVIPInfo != null)
            {
                UCVIPRewardItem item = OccupyItem();
                item.gameObject.SetActive(true);
                if (item != null)
                {
                    item.InitUI(mUCVIPInfo.mLevel, mUCVIPInfo.mStatus);
                }
            }
            else
            {
                Debug.LogError("cant find UCVIPInfo,level = " + level);
            }
        }
    }

    private UCVIPRewardItem OccupyItem()
    {
        UCVIPRewardItem item = null;
        // Example: with 3 pooled rows and 5 levels, the first three calls reuse rows 0 to 2 and
        // the next two create rows, leaving 5 pooled. A later show with 2 levels reuses rows 0 and
        // 1, while rows 2 to 4 stay hidden from HideAll.
        if (mItemList.Count > 0 && mOccupyCount < mItemList.Count)
        {
            item = mItemList[mOccupyCount];
            ++mOccupyCount;
        }
        else
        {
            // New rows are cloned from the template at its own position and rotation, then placed
            // by the grid. A clone without a UCVIPRewardItem is destroyed and null is returned.
            GameObject itemobj = (GameObject)Instantiate(UCVIP_Item,
                   UCVIP_Item.transform.position,
                   UCVIP_Item.transform.rotation);
            if (itemobj != null)
            {
                UCVIPRewardItem script = itemobj.GetComponent<UCVIPRewardItem>();
                if (script != null)
                {
                    item = script;
                    mGrid.AddItemToGrid(itemobj);
                    GlobalFunc.SetFont(itemobj);
                    mItemList.Add(script);
                    ++mOccupyCount;
                }
                else
                {
                    Destroy(itemobj);
                }
            }
        }
       
        return item;
    }

    private void OnGetUCVIPExpRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetUCVIPRewardSuc  msgTmp = (GameMsg_S2C_GetUCVIPRewardSuc)msg;
        int count = mItemList.Count;
        for(int i = 0; i < count; ++i)
        {
            UCVIPRewardItem item = mItemList[i];
            if (item != null)
            {
                if (item.gameObject.activeSelf)
                {
                    // Only active rows are checked, because hidden pooled rows can still carry a
                    // level from an earlier show. The loop stops at the first match it refreshes.
                    if (msgTmp.mLevel == item.Level)
                    {
                        UCVIPInfo mUCVIPInfo = UCVIPData.getInstance().GetUCVIPInfo(item.Level);
                        if (mUCVIPInfo != null)
                        {
                            item.RefreshItem(mUCVIPInfo.mStatus);
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("UI_UCVIPControl OnGetUCVIPExpRewardSuc failed.UCVIPRewardItem can not be null.");
            }
        }
    }

    private void OnGetUCVIPExpRewardFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetUCVIPRewardFail msgTemp = (GameMsg_S2C_GetUCVIPRewardFail)msg;

        // The error string is both compared here and used as the tip key. Only this one error gets
        // the OK callback that opens first recharge.
        if (msgTemp.errorStr.Equals("Did_not_complete_the_first_recharge_can_not_receive_awards"))
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(msgTemp.errorStr), OnClickTipsOK);
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(msgTemp.errorStr), null);
        }
    }

    void OnClickTipsOK()
    {
        UIMgr.ShowUISync(UIFlag.UI_FirstRecharge, null);
        UIMgr.HideUI(UIID);
    }

    void OnClickClose() {
        UIMgr.HideUI(UIID);
    }
}
