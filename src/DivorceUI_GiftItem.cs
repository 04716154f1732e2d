/*
 * One selectable entry in the divorce gift list. InitGiftItem loads its icon over several frames
 * and then records the item id and owning panel; toggling its checkbox forwards that id to the
 * panel as a check or an uncheck.
 */
using System.Collections;
using UnityEngine;

//离婚赠送界面，物品Item
public class DivorceUI_GiftItem : MonoBehaviour
{
    [SerializeField] private GlobUI_GoodsItem m_Item;
    [SerializeField] private UICheckboxExtern m_CheckBox;

    private DivorceUI_GiftInfo m_Control;
    private uint m_ItemID;

    public UICheckboxExtern GiftCheckBox
    {
        get { return m_CheckBox; }
    }

    public IEnumerator InitGiftItem(uint itemid, DivorceUI_GiftInfo control)
    {
        IEnumerator itor = null;
        if (itemid > 0)
        {
            itor = m_Item.InitGlobItem(itemid);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // Assigned only after the icon load, so a toggle before then reports the previous id, or
        // nothing on a new item whose m_Control is still null.
        m_ItemID = itemid;
        m_Control = control;
    }

    private void OnCheckItem(bool check)
    {
        if (m_Control != null)
        {
            if (check)
            {
                m_Control.CheckGiftItem(m_ItemID);
            }
            else
            {
                m_Control.UnCheckGiftItem(m_ItemID);
            }
        }
    }
}
