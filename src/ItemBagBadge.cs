/*
 * Shows one badge slot in the item bag: the badge's icon when a badge item is present, and an
 * extra image while the slot is not open. SetAsOpen records the slot's state and hides the badge
 * icon. InitBadge is a coroutine the caller must step through: it loads the new item's atlas
 * asynchronously, sets the sprite, then releases the previous item's atlas. OnDisable releases any
 * atlas still held, pairing each load with a release.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network.Item;

//用来显示徽章当前状态的脚本
//负责显示两个图片，一个是开启图片，一个是佩戴图片
public class ItemBagBadge : MonoBehaviour
{
    [SerializeField] UISprite m_BadgeIcon;
    [SerializeField] UISprite m_OpenIcon;

    [SerializeField] private UIAtlas m_DefaultAtlas;

    // 徽章是否为开启状态, 初始都要设置为关闭.
    bool                m_bHasOpen = false;	// 是否开启了这个部位

    ushort              m_nBadgePos = 0;    // 徽章位置

    CEquipItem          m_BadgeItem;		// 徽章Item

    string              m_LoadedItemName;   // 加载的名字

    public bool IsOpen //是否开启
    {
        get { return m_bHasOpen; }
    }

    public ushort BadgePos//位置
    {
        get { return m_nBadgePos; }
    }

    public CEquipItem BadgeItem
    {
        get { return m_BadgeItem; }
    }

    // 设置为开启状态
    public void SetAsOpen(bool bOpen, ushort badgePos)
    {
        m_bHasOpen = bOpen;
        m_nBadgePos = badgePos;
        m_BadgeIcon.gameObject.SetActive(false);
        // The open image is visible only while the slot is closed.
        m_OpenIcon.gameObject.SetActive(!m_bHasOpen);
    }

    // 初始化徽章
    public IEnumerator InitBadge(CEquipItem badgeItem)
    {
        if (badgeItem != null)
        {
            m_BadgeIcon.gameObject.SetActive(true);
            // The atlas is reloaded only when there was no previous item or the item type changed;
            // a same-type item keeps the current atlas and sprite.
            if (m_BadgeItem == null || badgeItem.m_ItemInfo.m_nType != m_BadgeItem.m_ItemInfo.m_nType)
            {
                IEnumerator itor = PrideLor.Client.Loader.UIAtlasLoader.LoadUIAtlasAsync(badgeItem.m_ItemInfo.m_strAtlas);
                // The name is recorded before loading finishes, so OnDisable can release this
                // atlas even when no item has been stored yet.
                m_LoadedItemName = badgeItem.m_ItemInfo.m_strAtlas;
                while (itor.MoveNext())
                {
                    yield return null;
                }

                UIAtlas badgeAtlas = PrideLor.Client.Loader.UIAtlasLoader.GetUIAtlas(badgeItem.m_ItemInfo.m_strAtlas);
                if (badgeAtlas != null)
                {
                    m_BadgeIcon.atlas = badgeAtlas;
                    m_BadgeIcon.spriteName = badgeItem.m_ItemInfo.m_strIcon;

                    Vector3 spriteScale = GlobalFunc.SpriteScale(m_BadgeIcon.atlas, m_BadgeIcon.spriteName);
                    // The icon is drawn at 70% of the scale that SpriteScale returns.
                    m_BadgeIcon.transform.localScale = spriteScale * 0.7f;
                }
                else
                {
                    this.SetToDefaultItemBadegeIcon();
                    Debug.Log("Atlas: " + badgeItem.m_ItemInfo.m_strAtlas + " not exist");
                }

                // The old atlas is released only after the new one has loaded.
                if (m_BadgeItem != null)
                {
                    PrideLor.Client.Loader.UIAtlasLoader.ReleaseUIAtlas(m_BadgeItem.m_ItemInfo.m_strAtlas);
                    m_BadgeItem = null;
                }
            }
        }
        else
        {
            if (m_BadgeItem != null)
            {
                this.SetToDefaultItemBadegeIcon();
                PrideLor.Client.Loader.UIAtlasLoader.ReleaseUIAtlas(m_BadgeItem.m_ItemInfo.m_strAtlas);
                m_LoadedItemName = null;
                m_BadgeItem = null;
            }

            m_BadgeIcon.gameObject.SetActive(false);
        }

        // Stored on every path, so a null argument clears the slot.
        m_BadgeItem = badgeItem;
    }

    void OnDisable()
    {
        if (m_BadgeItem != null)
        {
            PrideLor.Client.Loader.UIAtlasLoader.ReleaseUIAtlas(m_BadgeItem.m_ItemInfo.m_strAtlas);
            m_BadgeItem = null;
            m_LoadedItemName = null;
            this.SetToDefaultItemBadegeIcon();
            m_BadgeIcon.gameObject.SetActive(false);
        }
        else
        {
            // Handles an atlas that was loaded while no badge item was stored.
            if (null != m_LoadedItemName)
            {
                PrideLor.Client.Loader.UIAtlasLoader.ReleaseUIAtlas(m_LoadedItemName);
                m_LoadedItemName = null;
            }
        }
    }

    private void SetToDefaultItemBadegeIcon()
    {
        m_BadgeIcon.atlas = m_DefaultAtlas;
        m_BadgeIcon.spriteName = "wenhao";
    }
}
