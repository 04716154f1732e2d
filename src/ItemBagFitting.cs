/*
 * Keeps a per-part preview of what the owner player appears to wear while trying clothes from the
 * bag, separate from what the player really has equipped. PrepareFitting must run first: it stores
 * the player and the bag control and seeds m_FittingCloths from the current equipment, and every
 * other method indexes that map by part. Try-on and try-off methods change the map, tell
 * ItemBagControl which items were taken off or put on, and then pump the player's async model and
 * effect coroutines. The RefreshCloth variants resync the preview after real equipment changes,
 * and RevertFitting empties the map and restores the player's real look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PrideLor.Client;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;

public class ItemBagFitting
{
    /// <summary>
    /// Preview item per cloth part; a null value means nothing from the bag is shown on that part.
    /// Keys are only added by PrepareFitting and are all removed by RevertFitting, so after
    /// RevertFitting the indexer reads below throw KeyNotFoundException until PrepareFitting runs
    /// again.
    /// </summary>
    Dictionary<ItemCloth_Type, CEquipItem> m_FittingCloths = new Dictionary<ItemCloth_Type, CEquipItem>();
    NewPlayer m_OwnerPlayer;
    ItemBagControl m_ItemBagControl;

    public Dictionary<ItemCloth_Type, CEquipItem> FittingCloths
    {
        get
        {
            return m_FittingCloths;
        }
    }

    public ItemBagFitting()
    {
    }

    /// <summary>
    /// True only once PrepareFitting has set the owner and the map holds the 18 parts its loop
    /// adds; RevertFitting's Clear makes it false again.
    /// </summary>
    public bool IsValid()
    {
        return m_OwnerPlayer != null && m_FittingCloths.Count == 18;
    }

    /// <summary>
    /// Uses Dictionary.Add, so calling it a second time without RevertFitting in between throws on
    /// the first duplicate part key.
    /// </summary>
    public void PrepareFitting(NewPlayer ownerPlayer, ItemBagControl itemBagControl)
    {
        m_OwnerPlayer = ownerPlayer;
        m_ItemBagControl = itemBagControl;

        // Each part starts as what the player really wears there, possibly null, so the preview
        // begins identical to the real outfit.
        for (ItemCloth_Type partType = ItemCloth_Type.ItemCloth_Type_Hair; (int)partType < 18; ++partType)
        {
            CEquipItem clothItem = m_OwnerPlayer.RoleItem.GetCurrentEquip(partType);
            m_FittingCloths.Add(partType, clothItem);
        }
    }

    /// <summary>
    /// Coroutine run after real equipment changes: each part the player no longer has equipped is
    /// emptied in the preview and reported to the bag control as taken off, and for parts
    /// GlobalFunc.InUnequipType accepts the model is unloaded too. Cloth effects are reverted once,
    /// after every part has been processed.
    /// </summary>
    public IEnumerator RefreshCloth()
    {
        IEnumerator itor = null;

        for (ItemCloth_Type partType = ItemCloth_Type.ItemCloth_Type_Hair; (int)partType < 18; ++partType)
        {
            CEquipItem clothItem = m_OwnerPlayer.RoleItem.GetCurrentEquip(partType);
            if (clothItem == null)
            {
                CEquipItem curItem = m_FittingCloths[partType];
                m_FittingCloths[partType] = null;
                m_ItemBagControl.ClothTryOff(curItem);

                if (GlobalFunc.InUnequipType(partType))
                {
                    itor = m_OwnerPlayer.UnloadBodyPartAsync(partType, true, true);
                    // Nested coroutines are pumped inline rather than started, so each inner step
                    // costs this coroutine one frame and the inner work runs strictly in order;
                    // the same pattern is used throughout this class.
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
        }

        itor = m_OwnerPlayer.RevertClothEffectAsync();
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Resyncs the preview after a slot of the cloth capsule bag column changes; other columns are
    /// ignored. An equipped item, while the player is not transformed, replaces the preview for its
    /// part; otherwise the part is cleared when the player's current equip there has the same
    /// m_anType. An emptied slot means an item left the capsule list.
    /// </summary>
    public void RefreshCloth(Item_Column column, ushort index)
    {
        // 只有背包才有可能将衣服装备状态发生变化;
        if (column == Item_Column.ItemBagColumn_ClothCapsule)
        {
            // The cast assumes the capsule slot holds a CEquipItem; GetClothPos gives the part
            // used as the map key.
            CEquipItem itemBase = (CEquipItem)m_OwnerPlayer.RoleItem.GetItemByPos(column, index);
            if (itemBase != null)
            {
                ItemCloth_Type clothType = (ItemCloth_Type)itemBase.GetClothPos();

                // TransformID 0 means no transform is active; while transformed, an equipped item
                // is not pushed into the preview.
                if (itemBase.IsEquiped && m_OwnerPlayer.RoleAttr.TransformID == 0)
                {
                    m_ItemBagControl.ClothTryOff(m_FittingCloths[clothType]);
                    m_FittingCloths[clothType] = itemBase;
                    m_ItemBagControl.ClothTryOn(itemBase);
                }
                else
                {
                    if (m_OwnerPlayer != null && m_OwnerPlayer.RoleItem != null)
                    {
                        CEquipItem curEquipItem = m_OwnerPlayer.RoleItem.GetCurrentEquip(clothType);
                        if (curEquipItem != null)
                        {
                            if (itemBase.ItemInfo != null && curEquipItem.ItemInfo != null)
                            {
                                // Matching on m_anType rather than on the instance lets the
                                // preview clear when the changed bag item and the worn item agree
                                // on that field.
                                if (itemBase.ItemInfo.m_anType == curEquipItem.ItemInfo.m_anType)
                                {
                                    m_ItemBagControl.ClothTryOff(m_FittingCloths[clothType]);
                                    m_FittingCloths[clothType] = null;
                                }
                            }
                            else
                            {
                                Debug.LogError("ItemBagFitting RefreshCloth failed.ItemInfo can not be null,PartType=" + clothType);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("ItemBagFitting RefreshCloth failed?￡OwnPlayer or roleItem can not be null.");
                    }
                }
            }
            else
            {
                // With the slot empty, find a previewed item that is no longer in the player's
                // capsule list and swap it for GetRelatedEquip of that part; the break means at
                // most one part is replaced per call.
                List<CItemBase> capsuleList = m_OwnerPlayer.RoleItem.GetItemList(Item_Column.ItemPlayerColumn_ClothCapsule);

                Dictionary<ItemCloth_Type, CEquipItem>.KeyCollection fittingTypes = m_FittingCloths.Keys;
                foreach (ItemCloth_Type clothType in fittingTypes)
                {
                    if ((m_FittingCloths[clothType] != null) && (!capsuleList.Contains(m_FittingCloths[clothType])))
                    {
                        CEquipItem curEquipItem = m_OwnerPlayer.RoleItem.GetRelatedEquip(clothType);
                        m_ItemBagControl.ClothTryOff(m_FittingCloths[clothType]);
                        m_FittingCloths[clothType] = curEquipItem;
                        m_ItemBagControl.ClothTryOn(curEquipItem);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An item counts as on when the preview for its part holds an item with the same m_nType, not
    /// necessarily the same instance: an item of type 1001 matches a previewed copy of type 1001.
    /// While the player is transformed, only wing-part items can count as on.
    /// </summary>
    public bool IsOnCloth(CEquipItem clothItem)
    {
        if ((m_OwnerPlayer.RoleAttr.TransformID != 0) && (clothItem.GetClothPos() != (byte)ItemCloth_Type.ItemCloth_Type_Wing))
        {
            return false;
        }

        if (clothItem != null && m_FittingCloths[(ItemCloth_Type)clothItem.GetClothPos()] != null)
        {
            if (clothItem.ItemInfo.m_nType == m_FittingCloths[(ItemCloth_Type)clothItem.GetClothPos()].ItemInfo.m_nType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Does nothing when IsOnCloth already reports the item. Otherwise it swaps the item into the
    /// preview and resolves part conflicts before loading the new model and effect: leaving a
    /// transform restores the other parts, a body or leg item breaks up a previewed suit, a suit
    /// clears body and leg, and a transform clears everything but skin.
    /// </summary>
    public IEnumerator TryOnCloth(CEquipItem clothItem)
    {
        if (!IsOnCloth(clothItem))
        {
            ItemCloth_Type partType = (ItemCloth_Type)clothItem.GetClothPos();
            CEquipItem equipItem = m_FittingCloths[partType];
            m_FittingCloths[partType] = clothItem;
            // The old item is reported as taken off before the new one is put on, and the part's
            // old effect is unloaded before any new effect loads.
            m_ItemBagControl.ClothTryOff(equipItem);
            m_ItemBagControl.ClothTryOn(m_FittingCloths[partType]);

            IEnumerator itor = null;

            itor = m_OwnerPlayer.UnloadClothEffect(partType);
            while (itor.MoveNext())
            {
                yield return null;
            }

            // Trying any non-transform part while a transform is previewed restores every part
            // except transform, skin and the target part from GetRelatedEquip, with their effects,
            // and then drops the transform from the preview.
            if ((m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Transform] != null) && (partType != ItemCloth_Type.ItemCloth_Type_Transform))
            {
                for (int i = 0; i < 18; ++i)
                {
                    ItemCloth_Type part = (ItemCloth_Type)i;
                    if (part != ItemCloth_Type.ItemCloth_Type_Transform && part != ItemCloth_Type.ItemCloth_Type_Skin && part != partType)
                    {
                        m_FittingCloths[part] = m_OwnerPlayer.RoleItem.GetRelatedEquip(part);
                        m_ItemBagControl.ClothTryOn(m_FittingCloths[part]);
                        CEquipItem equip = m_OwnerPlayer.RoleItem.GetRelatedEquip(part);
                        if (equip != null)
                        {
                            itor = m_OwnerPlayer.LoadClothEffect(equip.m_EffectId, part, equip.ItemInfo.m_ClothColor);
                            while (itor.MoveNext())
                            {
                                yield return null;
                            }
                        }
                    }
                }

                CEquipItem bodyItem = m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Transform];
                m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Transform] = null;
                m_ItemBagControl.ClothTryOff(bodyItem);
            }

            if (partType == ItemCloth_Type.ItemCloth_Type_Body || partType == ItemCloth_Type.ItemCloth_Type_Leg)
            {
                // 衣服套装不能部分卸载;
                if (m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Suit] != null)
                {
                    CEquipItem suitItem = m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Suit];
                    m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Suit] = null;
                    m_ItemBagControl.ClothTryOff(suitItem);

                    // Taking one half of a suit brings back the other half from GetRelatedEquip: a
                    // body item restores the leg part, a leg item restores the body part, each
                    // with its effect, and the suit effect is unloaded afterwards.
                    if (partType == ItemCloth_Type.ItemCloth_Type_Body)
                    {
                        m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg] = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Leg);
                        m_ItemBagControl.ClothTryOn(m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg]);

                        if (m_OwnerPlayer.RoleItem != null)
                        {
                            CEquipItem legItem = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Leg);
                            if (legItem != null)
                            {
                                itor = m_OwnerPlayer.LoadClothEffect(legItem.m_EffectId, (ItemCloth_Type)legItem.GetClothPos(), legItem.ItemInfo.m_ClothColor);
                                while (itor.MoveNext())
                                {
                                    yield return null;
                                }
                            }
                        }
                    }
                    else
                    {
                        m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body] = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Body);
                        m_ItemBagControl.ClothTryOn(m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body]);

                        if (m_OwnerPlayer.RoleItem != null)
                        {
                            CEquipItem bodyItem = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Body);
                            if (bodyItem != null)
                            {
                                itor = m_OwnerPlayer.LoadClothEffect(bodyItem.m_EffectId, (ItemCloth_Type)bodyItem.GetClothPos(), bodyItem.ItemInfo.m_ClothColor);
                                while (itor.MoveNext())
                                {
                                    yield return null;
                                }
                            }
                        }
                    }

                    itor = m_OwnerPlayer.UnloadClothEffect(ItemCloth_Type.ItemCloth_Type_Suit);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
            else if (partType == ItemCloth_Type.ItemCloth_Type_Suit)
            {
                // A suit occupies body and leg, so both are cleared from the preview and their
                // effects unloaded before the suit model loads.
                CEquipItem bodyItem = m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body];
                m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body] = null;
                m_ItemBagControl.ClothTryOff(bodyItem);

                CEquipItem legItem = m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg];
                m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg] = null;
                m_ItemBagControl.ClothTryOff(legItem);

                itor = m_OwnerPlayer.UnloadClothEffect(ItemCloth_Type.ItemCloth_Type_Body);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                itor = m_OwnerPlayer.UnloadClothEffect(ItemCloth_Type.ItemCloth_Type_Leg);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
            else if (partType == ItemCloth_Type.ItemCloth_Type_Transform)
            {
                // A transform replaces every part except itself and skin, so those parts are
                // cleared and their effects unloaded one at a time.
                for (int i = 0; i < 18; ++i)
                {
                    ItemCloth_Type part = (ItemCloth_Type)i;
                    if (part != ItemCloth_Type.ItemCloth_Type_Transform && part != ItemCloth_Type.ItemCloth_Type_Skin)
                    {
                        CEquipItem bodyItem = m_FittingCloths[part];
                        m_FittingCloths[part] = null;
                        m_ItemBagControl.ClothTryOff(bodyItem);

                        itor = m_OwnerPlayer.UnloadClothEffect(part);
                        while (itor.MoveNext())
                        {
                            yield return null;
                        }
                    }
                }
            }

            // The model path is the item's icon name with a .clh suffix; the part effect is loaded
            // only after this model load finishes.
            itor = m_OwnerPlayer.LoadBodyPartAsync(
                clothItem.ItemInfo.m_nType,
                partType,
                clothItem.m_ItemInfo.m_strIcon + ".clh",
                clothItem.m_ItemInfo.ExcludeItems,
                true);  // 要求关闭等待框;
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = m_OwnerPlayer.LoadClothEffect(clothItem.m_EffectId, partType, clothItem.ItemInfo.m_ClothColor);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Runs only for parts GlobalFunc.InUnequipType accepts and only when IsOnCloth reports the
    /// item; otherwise the coroutine ends at once. The preview part becomes null rather than the
    /// real equip, and removing a suit restores body and leg from GetRelatedEquip.
    /// </summary>
    public IEnumerator TryOffCloth(CEquipItem clothItem)
    {
        ItemCloth_Type partType = (ItemCloth_Type)clothItem.GetClothPos();

        if (GlobalFunc.InUnequipType(partType) && IsOnCloth(clothItem))
        {
            CEquipItem equipItem = m_FittingCloths[partType];
            m_FittingCloths[partType] = null;
            m_ItemBagControl.ClothTryOff(equipItem);

            // 卸载套装并显示（裸体）衣服;
            if (partType == ItemCloth_Type.ItemCloth_Type_Suit)
            {
                m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body] = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Body);
                m_ItemBagControl.ClothTryOn(m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body]);

                m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg] = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Leg);
                m_ItemBagControl.ClothTryOn(m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg]);
            }

            IEnumerator itor = null;

            // The model is unloaded before its effect, and the effect of GetRelatedEquip for the
            // part is reloaded afterwards, so the part's effect ends up matching the player's worn
            // item when there is one.
            itor = m_OwnerPlayer.UnloadBodyPartAsync(partType, true, true);
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = m_OwnerPlayer.UnloadClothEffect(partType);
            while (itor.MoveNext())
            {
                yield return null;
            }

            // 加载角色当前穿戴的装备或基础部位;
            CEquipItem newEquip = m_OwnerPlayer.RoleItem.GetRelatedEquip(partType);
            if (newEquip != null)
            {
                itor = m_OwnerPlayer.LoadClothEffect(newEquip.m_EffectId, partType, newEquip.ItemInfo.m_ClothColor);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Like TryOffCloth but skips the InUnequipType check, resets the part to the player's real
    /// current equip instead of null, and for a transform restores every part except transform and
    /// skin from GetRelatedEquip without reloading their effects. It passes false rather than true
    /// as the first UnloadBodyPartAsync flag.
    /// </summary>
    public IEnumerator ForceTryOffCloth(CEquipItem clothItem)
    {
        ItemCloth_Type partType = (ItemCloth_Type)clothItem.GetClothPos();

        if (IsOnCloth(clothItem))
        {
            CEquipItem equipItem = m_FittingCloths[partType];
            m_FittingCloths[partType] = m_OwnerPlayer.RoleItem.GetCurrentEquip(partType);
            m_ItemBagControl.ClothTryOff(equipItem);

            // 卸载套装并显示（裸体）衣服;
            if (partType == ItemCloth_Type.ItemCloth_Type_Suit)
            {
                m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body] = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Body);
                m_ItemBagControl.ClothTryOn(m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Body]);

                m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg] = m_OwnerPlayer.RoleItem.GetRelatedEquip(ItemCloth_Type.ItemCloth_Type_Leg);
                m_ItemBagControl.ClothTryOn(m_FittingCloths[ItemCloth_Type.ItemCloth_Type_Leg]);
            }
            else if (partType == ItemCloth_Type.ItemCloth_Type_Transform)
            {
                for (int i = 0; i < 18; ++i)
                {
                    ItemCloth_Type part = (ItemCloth_Type)i;
                    if (part != ItemCloth_Type.ItemCloth_Type_Transform && part != ItemCloth_Type.ItemCloth_Type_Skin)
                    {
                        m_FittingCloths[part] = m_OwnerPlayer.RoleItem.GetRelatedEquip(part);
                        m_ItemBagControl.ClothTryOn(m_FittingCloths[part]);
                    }
                }
            }

            IEnumerator itor = null;

            itor = m_OwnerPlayer.UnloadBodyPartAsync(partType, false, true);
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = m_OwnerPlayer.UnloadClothEffect(partType);
            while (itor.MoveNext())
            {
                yield return null;
            }

            // 加载角色当前穿戴的装备或基础部位;
            CEquipItem newEquip = m_OwnerPlayer.RoleItem.GetRelatedEquip(partType);
            if (newEquip != null)
            {
                itor = m_OwnerPlayer.LoadClothEffect(newEquip.m_EffectId, partType, newEquip.ItemInfo.m_ClothColor);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Undoes all fitting: optionally wraps the work in the loading screen, empties the preview
    /// map, then reverts the body and the cloth effects in that order. Afterwards IsValid is false
    /// and PrepareFitting must run before any other method indexes the map.
    /// </summary>
    public IEnumerator RevertFitting(bool bShowLoading)
    {
        if (bShowLoading)
        {
            LoadingControl.ShowLoading(true);
        }

        m_FittingCloths.Clear();

        IEnumerator itor = null;

        itor = m_OwnerPlayer.RevertBodyAsync(false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = m_OwnerPlayer.RevertClothEffectAsync();
        while (itor.MoveNext())
        {
            yield return null;
        }

        if (bShowLoading)
        {
            LoadingControl.ShowLoading(false);
        }
    }
}
