/*
 * Displays one buff entry: its percentage, a remaining-time countdown and an icon picked by the
 * buff's source type. The icon is a VIP sprite, a double-experience sprite, or an item icon whose
 * atlas is loaded by a coroutine. InitInfo is the entry point: it sets which widgets are visible,
 * fills in the text, and for item-sourced buffs starts SetIcon, while Update counts the time down
 * once per second. Item atlases are held by this entry. SetIcon releases the previous item's atlas
 * once the new one has loaded, and OnDisable and OnDestroy release whatever is still held.
 * Removing a buff goes through a yes/no tip box and then the controller passed to SetBuffCtrl.
 */
using System;
using System.Collections;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;

public class PlayerBuffUI_Item : MonoBehaviour
{
    #region 变量
    [SerializeField]
    UISprite m_SpriteIcon;

    [SerializeField]
    UILabel m_LabelExpPercent;

    [SerializeField]
    UILabel m_LabelTime;

    [SerializeField]
    GameObject m_ContentPercent;

    [SerializeField]
    GameObject m_BtnUnapply;

    [SerializeField]
    UISprite m_SpriteVip;

    [SerializeField]
    UIDragPanelContents m_DragPanelContents;

    [SerializeField]
    UIAtlas m_DefaultAtlas;

    [SerializeField]
    UISprite m_SpriteDoubleExp;

    /// <summary>
    /// Controller that receives the removal request; it stays null until SetBuffCtrl is called, and
    /// a removal is then ignored.
    /// </summary>
    PlayerBuffUI_Ctrl m_PlayerBuffCtrl     = null;
    /// <summary>
    /// True only while a positive countdown is running for a source-type-1 buff.
    /// </summary>
    bool              m_bNeedRefreshTime   = false;
    int               m_Time               = 0;
    BuffInfo          m_BuffInfo           = null;
    /// <summary>
    /// Holds an atlas name only while SetIcon is waiting for it to load, so OnDisable or OnDestroy
    /// can release a load that is still in flight.
    /// </summary>
    string            m_LoadedItemName     = null;
    /// <summary>
    /// Item ID and item info of the icon shown now; SetIcon compares against them to avoid
    /// reloading the same icon.
    /// </summary>
    UInt32            m_ItemID             = 0;
    CItemInfo         m_ItemInfo           = null;
    /// <summary>
    /// Seconds collected from frame deltas since the last one-second tick of m_Time.
    /// </summary>
    float             m_CalcTime           = 0;
    #endregion

    #region 私有方法
    /// <summary>
    /// Returns at once when the same item is already shown. Otherwise it looks up the item, steps
    /// the atlas loader one step per frame, and applies the icon, or the default icon if the atlas
    /// is missing. Only after that does it release the previous item's atlas and record the new
    /// item.
    /// </summary>
    System.Collections.IEnumerator SetIcon(UInt32 itemID)
    {
        if (m_ItemInfo == null || m_ItemID == 0 || m_ItemID != itemID)
        {
            CItemInfo itemInfo = ItemDataMgr.GetByID(itemID);
            if (itemInfo != null)
            {
                IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(itemInfo.m_strAtlas);
                m_LoadedItemName = itemInfo.m_strAtlas;

                // Each MoveNext advances the loader by one step; yielding null between steps
                // spreads the load over frames.
                while (itor.MoveNext())
                {
                    yield return null;
                }

                UIAtlas itemAtlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
                if (itemAtlas != null)
                {
                    m_SpriteIcon.atlas               = itemAtlas;
                    m_SpriteIcon.spriteName          = itemInfo.m_strIcon;
                    // Scale comes from the sprite's entry in its atlas, so icons of different
                    // sizes are sized to match their sprite.
                    Vector3 spriteScale              = GlobalFunc.SpriteScale(m_SpriteIcon.atlas, m_SpriteIcon.spriteName);
                    m_SpriteIcon.gameObject.transform.localScale = spriteScale;
                }
                else
                {
                    SetToDefaultBufferIcon();
                    Debug.Log("Atlas: " + itemInfo.m_strAtlas + " not exist");
                }

                if (m_ItemInfo != null)
                {
                    UIAtlasLoader.ReleaseUIAtlas(m_ItemInfo.m_strAtlas);
                    m_ItemInfo = null;
                }
            }

            // If the ID is not found, m_ItemInfo becomes null, so a later call with the same ID
            // repeats the lookup instead of being skipped.
            m_ItemInfo = itemInfo;
            m_ItemID   = itemID;
            m_LoadedItemName = null;
        }
    }

    /// <summary>
    /// Formats seconds as HH:MM:SS, or MM:SS when under an hour. For example, 3725 gives hour 1,
    /// min 2, sec 5, so "01:02:05", and 125 gives "02:05". Zero or a negative value gives an empty
    /// string.
    /// </summary>
    string GetCdTime(int times)
    {
        string timeStr = string.Empty;
        if (times > 0)
        {
            int hour = times / 3600;
            int min = (times % 3600) / 60;
            int sec = (times % 60);

            if (hour > 0)
            {
                timeStr = hour.ToString("D2") + ":" +
                    min.ToString("D2") + ":" +
                    sec.ToString("D2");
            }
            else
            {
                timeStr = min.ToString("D2") + ":" +
                    sec.ToString("D2");
            }
        }

        return timeStr;
    }

    /// <summary>
    /// Fallback icon used when an item's atlas cannot be found, and when releasing, so the sprite
    /// no longer points at the atlas being released.
    /// </summary>
    void SetToDefaultBufferIcon()
    {
        m_SpriteIcon.atlas = m_DefaultAtlas;
        m_SpriteIcon.spriteName = "wenhao";
        m_SpriteIcon.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_SpriteIcon.spriteName);
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// Can be called again for a reused entry. It resets the countdown state first, so a timer from
    /// the previous buff does not carry over.
    /// </summary>
    public void InitInfo(BuffInfo info)
    {
        // 刷新显示
        m_bNeedRefreshTime = false;
        m_CalcTime = 0;
        m_BuffInfo = info;
        m_BtnUnapply.SetActive(info.m_bCanRemove);
        // A zero percentage hides the whole percentage group rather than showing "0%".
        if (info.m_nPercent != 0)
        {
            m_ContentPercent.SetActive(true);
            m_LabelExpPercent.text = info.m_nPercent + "%";
        }
        else
        {
            m_ContentPercent.SetActive(false);
        }

        if (info.m_nLeftTime <= 0)
        {
            m_LabelTime.text = "N/A";
        }
        else
        {
            // The countdown is seeded from the buff's remaining seconds and shown at once, before
            // the first tick in Update.
            m_Time = info.m_nLeftTime;
            m_LabelTime.text = GetCdTime(m_Time);
            m_bNeedRefreshTime = true;
        }

        // Source type 2 shows only the VIP sprite, type 3 shows only the double-experience sprite,
        // and any other type shows the item icon, loaded asynchronously.
        if (info.m_nBuffSrcType == 2) // vip
        {
            m_SpriteIcon.gameObject.SetActive(false);
            m_SpriteDoubleExp.gameObject.SetActive(false);
            m_SpriteVip.gameObject.SetActive(true);
            m_SpriteVip.spriteName = VIPData.GetVIPSpriteName(VIPData.Instance.VIPInfo.m_bValid,VIPData.Instance.VIPInfo.m_nLevel);
        }
        else if (info.m_nBuffSrcType == 3) // DoubleExp
        {
            m_SpriteIcon.gameObject.SetActive(false);
            m_SpriteDoubleExp.gameObject.SetActive(true);
            m_SpriteVip.gameObject.SetActive(false);
        }
        else
        {
            m_SpriteDoubleExp.gameObject.SetActive(false);
            m_SpriteIcon.gameObject.SetActive(true);
            m_SpriteVip.gameObject.SetActive(false);
            StartCoroutine(SetIcon(info.m_strItemType));
        }

        // Only source type 1 keeps a countdown. Every other type replaces the time set above with
        // "N/A" and stops the ticking.
        if (info.m_nBuffSrcType != 1)
        {
            m_LabelTime.text = "N/A";
            m_bNeedRefreshTime = false;
        }
    }

    /// <summary>
    /// Releases every atlas this item holds: the loaded one via m_ItemInfo, and the name
    /// of one still loading. Both fields are cleared, so a later OnDestroy releases nothing a
    /// second time.
    /// </summary>
    void OnDisable()
    {
        if (m_ItemInfo != null)
        {
            SetToDefaultBufferIcon();
            UIAtlasLoader.ReleaseUIAtlas(m_ItemInfo.m_strAtlas);
        }
        if (m_LoadedItemName != null)
        {
            UIAtlasLoader.ReleaseUIAtlas(m_LoadedItemName);
        }

        m_ItemInfo = null;
        m_LoadedItemName = null;
    }

    void OnDestroy()
    {
        if (m_ItemInfo != null)
        {
            SetToDefaultBufferIcon();
            UIAtlasLoader.ReleaseUIAtlas(m_ItemInfo.m_strAtlas);
        }
        if (m_LoadedItemName != null)
        {
            UIAtlasLoader.ReleaseUIAtlas(m_LoadedItemName);
        }

        m_ItemInfo = null;
        m_LoadedItemName = null;
    }

    public void SetBuffCtrl(PlayerBuffUI_Ctrl ctrl)
    {
        m_PlayerBuffCtrl = ctrl;
    }

    public void SetDragPanelContents(UIDraggablePanel dragpanel)
    {
        m_DragPanelContents.draggablePanel = dragpanel;
    }

    #region  响应UI事件
    /// <summary>
    /// Asks for confirmation first; the actual removal happens in UnapplyBuffCallBk if the player
    /// agrees.
    /// </summary>
    void OnClickUnApplyTransform()
    {
        TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Transform_UnapplyBuffTips"),UnapplyBuffCallBk, null);
    }

    void UnapplyBuffCallBk()
    {
        // Checked again on confirmation, since the controller or the buff info may have been
        // cleared or replaced while the box was open.
        if(m_PlayerBuffCtrl != null && m_BuffInfo != null && m_BuffInfo.m_bCanRemove)
        {
           m_PlayerBuffCtrl.RequestUnApply(m_BuffInfo);
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Ticks the countdown one whole second at a time.
    /// </summary>
    void Update()
    {
        if (m_bNeedRefreshTime)
        {
            m_CalcTime += Time.deltaTime;
            // The accumulator is reset to zero rather than reduced by one second, so any fraction
            // past 1.0 is dropped on each tick.
            if (m_CalcTime >= 1.0f)
            {
                --m_Time;
                m_LabelTime.text = GetCdTime(m_Time);

                if (m_Time <= 0)
                {
                    // GetCdTime(0) returns an empty string, so an expired timer leaves the label
                    // blank and stops ticking.
                    m_LabelTime.text = GetCdTime(0);
                    m_bNeedRefreshTime = false;
                }

                m_CalcTime = 0;
            }
        }
    }
}
