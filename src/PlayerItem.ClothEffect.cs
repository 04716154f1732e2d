/*
 * Registers handlers by message number, keeps two per-suit progress tables and writes effect IDs
 * into equipped items. Messages for the main role are taken only when this owner is the main role.
 * The messages for other players are taken only by a non-main owner whose role ID matches.
 * Handbook progress is kept only for the main role; seven-colour progress is kept for both.
 */
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Player;

// The cloth effects of a player's items: the effect on each cloth and the progress of each suit's
// handbook and seven colours, kept from the server's cloth effect messages.
public partial class PlayerItem
{
    private Dictionary<uint, ClothEffectHandbookProgress> m_HandbookProgress = new Dictionary<uint, ClothEffectHandbookProgress>();
    private Dictionary<uint, ClothEffectSevenColorProgress> m_SevenColorProgress = new Dictionary<uint, ClothEffectSevenColorProgress>();

    partial void AwakeClothEffect()
    {
        NetObserver.AddNetMsgProcessor(1434, OnReplaceClothEffectResult);
        NetObserver.AddNetMsgProcessor(1438, OnRefreshEffectChangeToOther);
        NetObserver.AddNetMsgProcessor(1439, OnRefreshHandbookProgress);
        NetObserver.AddNetMsgProcessor(1440, OnRefreshSevenColorProgress);
        NetObserver.AddNetMsgProcessor(1441, OnRefreshSevenColorProgressForOther);
    }

    /// <summary>
    /// Returns null for a suit whose progress has not been received yet.
    /// </summary>
    public ClothEffectHandbookProgress GetClothEffectHandbookcProgress(uint nSuitID)
    {
        ClothEffectHandbookProgress progress;
        m_HandbookProgress.TryGetValue(nSuitID, out progress);
        return progress;
    }

    public ClothEffectSevenColorProgress GetClothEffectSevenColorProgress(uint nSuitID)
    {
        ClothEffectSevenColorProgress progress;
        m_SevenColorProgress.TryGetValue(nSuitID, out progress);
        return progress;
    }

    private bool IsOwnerMain
    {
        get { return m_OwnerPlayer != null && m_OwnerPlayer.IsMainRole; }
    }

    /// <summary>
    /// Returns false when no owner is set.
    /// </summary>
    private bool IsOwner(uint nRoleID)
    {
        return m_OwnerPlayer != null && m_OwnerPlayer.RoleAttr.RoleID == nRoleID;
    }

    private void SetEffect(ushort nColumn, ushort nIndex, uint nEffectID)
    {
        // The column is cast to Item_Column; if nothing comes back as a CEquipItem, nothing
        // changes.
        CEquipItem equip = GetItemByPos((PrideLor.Client.Common.Item_Column)nColumn, nIndex) as CEquipItem;
        if (equip != null)
        {
            equip.m_EffectId = nEffectID;
        }
    }

    private void OnReplaceClothEffectResult(GameMsgBase msg)
    {
        GameMsg_S2C_ReplaceClothEffectResult res = (GameMsg_S2C_ReplaceClothEffectResult)msg;
        // No role ID is checked here; only a main-role owner takes this result.
        if (IsOwnerMain)
        {
            SetEffect(res.m_nColumn, res.m_nIndex, res.m_nEffectID);
        }
    }

    private void OnRefreshEffectChangeToOther(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshEffectChangeToOther res = (GameMsg_S2C_RefreshEffectChangeToOther)msg;
        // A main-role owner is skipped even when the IDs match, so its own effects come only from
        // the result handler above.
        if (!IsOwnerMain && IsOwner(res.m_nRoleID))
        {
            SetEffect(res.m_nColumn, res.m_nIndex, res.m_nEffectID);
        }
    }

    private void OnRefreshHandbookProgress(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshClothEffectHandbookProgress res = (GameMsg_S2C_RefreshClothEffectHandbookProgress)msg;
        if (IsOwnerMain && res.m_Progress != null)
        {
            // A newer entry for the same suit replaces the older one; null progress is ignored.
            m_HandbookProgress[res.m_Progress.m_SuitID] = res.m_Progress;
        }
    }

    private void OnRefreshSevenColorProgress(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshSevenColorProgress res = (GameMsg_S2C_RefreshSevenColorProgress)msg;
        if (IsOwnerMain && res.m_Progress != null)
        {
            m_SevenColorProgress[res.m_Progress.m_SuitID] = res.m_Progress;
        }
    }

    private void OnRefreshSevenColorProgressForOther(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshSevenColorProgressForOther res = (GameMsg_S2C_RefreshSevenColorProgressForOther)msg;
        if (!IsOwnerMain && IsOwner(res.m_nRoleID) && res.m_Progress != null)
        {
            // Stored in the same table the main role uses, told apart only by which player's
            // PlayerItem holds it.
            m_SevenColorProgress[res.m_Progress.m_SuitID] = res.m_Progress;
        }
    }
}
