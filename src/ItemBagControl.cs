using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;

/// <summary>
/// The bag window: the main player's items page by page (ItemBagGrid), filtered by kind, with the
/// player shown beside them trying cloths on (ItemBagFitting). A chosen item can be used or worn.
/// ExData is the window to go back to on close.
/// </summary>
public class ItemBagControl : UIWnd
{
    [SerializeField]
    private ItemBagGrid m_ItemGrid;

    [SerializeField]
    private UILabel m_ItemName;

    [SerializeField]
    private UILabel m_ItemIntro;

    [SerializeField]
    private Transform m_ShowRectTL;

    [SerializeField]
    private Transform m_ShowRectBR;

    [SerializeField]
    private Camera m_ShowCamera;

    [SerializeField]
    private PlayerScrutinizeControl m_ScrutinizeControl;

    private ItemBagFitting m_Fitting = new ItemBagFitting();
    private List<CEquipItem> m_TryOnCloths = new List<CEquipItem>();
    private CItemBase m_SelectItem = null;
    private UIFlag m_FromWhere = UIFlag.None;

    public override void OnAwake()
    {
        NetObserver.AddNetMsgProcessor((int)MsgID.MSG_S2C_REFRESH_ITEM, OnRefreshItem);
    }

    public override void OnShowWnd(WndData wndData)
    {
        m_FromWhere = (wndData != null && wndData.ExData is UIFlag) ? (UIFlag)wndData.ExData : UIFlag.None;
        SelectItem(null);

        NewPlayer player = NewPlayer.MainPlayer;
        if (player != null)
        {
            m_ItemGrid.SetBagItem(player.RoleItem);
            m_ItemGrid.ResetFilter(ItemBagFilter.ALL, true);
            if (!m_Fitting.IsValid())
            {
                m_Fitting.PrepareFitting(player, this);
            }
            player.CreateUIRoleCamera(m_ShowRectTL.position, m_ShowRectBR.position, m_ShowCamera);
            m_ScrutinizeControl.TargetPlayer = player;
        }

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        NewPlayer player = NewPlayer.MainPlayer;
        if (player != null)
        {
            m_ScrutinizeControl.TargetPlayer = null;
            player.DestroyUIRoleCamera();
            if (m_Fitting.IsValid())
            {
                MainGame.maingame.StartCoroutine(m_Fitting.RevertFitting(false));
            }
        }
        m_TryOnCloths.Clear();

        base.OnHideWnd();
    }

    /// <summary>
    /// The model now wears clothItem: its tile is marked.
    /// </summary>
    public void ClothTryOn(CEquipItem clothItem)
    {
        if (clothItem != null && !m_TryOnCloths.Contains(clothItem))
        {
            m_TryOnCloths.Add(clothItem);
            m_ItemGrid.RefreshState(clothItem);
        }
    }

    public void ClothTryOff(CEquipItem clothItem)
    {
        if (clothItem != null && m_TryOnCloths.Remove(clothItem))
        {
            m_ItemGrid.RefreshState(clothItem);
        }
    }

    public bool IsTryOn(CItemBase item)
    {
        CEquipItem clothItem = item as CEquipItem;
        return clothItem != null && m_TryOnCloths.Contains(clothItem);
    }

    /// <summary>
    /// A tap on an item: it is chosen, and a cloth goes on the model (or comes off if it is on).
    /// </summary>
    public void OnClickItem(CItemBase item)
    {
        SelectItem(item);

        CEquipItem clothItem = item as CEquipItem;
        if (clothItem != null && m_Fitting.IsValid())
        {
            StartCoroutine(m_Fitting.IsOnCloth(clothItem) ? m_Fitting.TryOffCloth(clothItem) : m_Fitting.TryOnCloth(clothItem));
        }
    }

    /// <summary>
    /// A filter tab tapped: each is named after its ItemBagFilter (ALL, HAIR, JACKET, …).
    /// </summary>
    public void OnClickFilter(GameObject tab)
    {
        m_ItemGrid.ResetFilter((ItemBagFilter)Enum.Parse(typeof(ItemBagFilter), tab.name), false);
    }

    /// <summary>
    /// Uses the chosen item (a cloth is worn) on the player itself.
    /// </summary>
    private void OnClickUseBtn()
    {
        if (m_SelectItem != null && m_SelectItem.IsValid())
        {
            GameMsg_C2S_UseItem msg = new GameMsg_C2S_UseItem();
            msg.nColumn = m_SelectItem.m_nColumn;
            msg.nIndex = m_SelectItem.m_nIndex;
            msg.nDesRoleID = 0;
            MainLogic.SendMsg(msg);
        }
    }

    private void OnClickCloseBtn()
    {
        if (m_FromWhere != UIFlag.None)
        {
            UIMgr.ShowUISync(m_FromWhere, null, UIID);
        }
        else
        {
            UIMgr.HideUI(UIID);
        }
    }

    private void SelectItem(CItemBase item)
    {
        m_SelectItem = item;
        m_ItemName.text = item != null ? item.ItemInfo.m_strName : string.Empty;
        m_ItemIntro.text = item != null ? item.ItemInfo.m_strIntro : string.Empty;
    }

    // The main player's items changed: the page and the fitting follow (a hidden bag refreshes on its next show).
    private void OnRefreshItem(GameMsgBase msg)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        GameMsg_S2C_RefreshItem refresh = (GameMsg_S2C_RefreshItem)msg;
        foreach (KeyValuePair<ushort, CItemBase> kvp in refresh.nDicItems)
        {
            m_ItemGrid.RefreshColumn((Item_Column)refresh.nColumn, kvp.Value);
            if (m_Fitting.IsValid())
            {
                m_Fitting.RefreshCloth((Item_Column)refresh.nColumn, kvp.Key);
            }
        }
        if (m_SelectItem != null && !m_SelectItem.IsValid())
        {
            SelectItem(null);
        }
    }
}
