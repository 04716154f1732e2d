/*
 * Shows one mall good offered as a divorce gift and sends it to a target player. InitInfo takes
 * the target id and a table of price variants keyed by experience type. It shows the first
 * variant's icon, name and discounted price, and turns on up to three experience-type toggles for
 * the given good's price fields. Choosing a toggle swaps in that variant and updates the price,
 * and the send button packs the selected variant into a divorce gift request and waits for the
 * success or failure reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Network.Mall;

public class DivorceUI_GiftSend : MonoBehaviour
{
    [SerializeField] private UISprite m_ItemIcon;
    [SerializeField] private UILabel m_ItemName;
    [SerializeField] private UILabel m_ItemPrice;
    [SerializeField] private List<InfocardUI_SendWishExpType> m_ExpTypes;

    private uint m_PlayerId;
    private MallGood m_SendItem;
    /// <summary>
    /// Variants of the good keyed by experience type as a byte; OnExpTypeChoose looks up the chosen
    /// toggle's Type here.
    /// </summary>
    private XQHashtable m_SendItemMap;

    public void InitInfo(uint playid, MallGood good, XQHashtable goodMap)
    {
        m_PlayerId = playid;
        m_SendItemMap = goodMap;

        m_SendItem = MallBase.GetFirstGood(m_SendItemMap);
        // Nothing in the panel is updated when the table is null or empty or its first good is
        // invalid.
        if (m_SendItem != null && m_SendItem.IsValid() && m_SendItemMap != null && m_SendItemMap.Count > 0)
        {
            UIAtlas atlas = UIAtlasLoader.GetUIAtlas(m_SendItem.m_ItemInfo.m_strAtlas);
            if (atlas != null)
            {
                m_ItemIcon.atlas = atlas;
                m_ItemIcon.spriteName = m_SendItem.m_ItemInfo.m_strIcon;
                Vector3 scale = GlobalFunc.SpriteScale(m_ItemIcon.atlas, m_ItemIcon.spriteName);
                m_ItemIcon.gameObject.transform.localScale = scale;
            }
            else
            {
                Debug.LogError("Atlas: " + m_SendItem.m_ItemInfo.m_strAtlas + " not exist");
            }

            m_ItemName.text = m_SendItem.m_ItemInfo.m_strName;
            // Price times discount percent over 100, e.g. price 200 at discount 80 shows 160.
            m_ItemPrice.text = (m_SendItem.m_nPrice * m_SendItem.m_nDiscount / 100).ToString();

            //经验类型
            int numTypes = m_ExpTypes.Count;
            // Every toggle is hidden first, so slots left from an earlier good do not stay
            // visible.
            for (int i = 0; i < numTypes; i++)
            {
                m_ExpTypes[i].gameObject.SetActive(false);
            }
            List<string> strNumList = MallUtil.GetNumsLabel(good);
            int enableCount = 0;
            // Slots fill in the order fame, pop, charm, act, one for each positive price field,
            // labelled from strNumList at that field's index. E.g. m_nPrice 0 with m_nPrice1 and
            // m_nPrice2 positive gives slot 0 pop with strNumList[1] and slot 1 charm with
            // strNumList[2]. At most three slots are used, so with all four fields positive act is
            // not offered.
            if (good.m_nPrice > 0 && enableCount < 3)
            {
                m_ExpTypes[enableCount].gameObject.SetActive(true);
                m_ExpTypes[enableCount].Type = (byte)PedExpType.EXP_FAME;
                m_ExpTypes[enableCount].SetLabel(strNumList[0]);
                enableCount++;
            }

            if (good.m_nPrice1 > 0 && enableCount < 3)
            {
                m_ExpTypes[enableCount].gameObject.SetActive(true);
                m_ExpTypes[enableCount].Type = (byte)PedExpType.EXP_POP;
                m_ExpTypes[enableCount].SetLabel(strNumList[1]);
                enableCount++;
            }

            if (good.m_nPrice2 > 0 && enableCount < 3)
            {
                m_ExpTypes[enableCount].gameObject.SetActive(true);
                m_ExpTypes[enableCount].Type = (byte)PedExpType.EXP_CHARM;
                m_ExpTypes[enableCount].SetLabel(strNumList[2]);
                enableCount++;
            }

            if (good.m_nPrice3 > 0 && enableCount < 3)
            {
                m_ExpTypes[enableCount].gameObject.SetActive(true);
                m_ExpTypes[enableCount].Type = (byte)PedExpType.EXP_ACT;
                m_ExpTypes[enableCount].SetLabel(strNumList[3]);
                enableCount++;
            }

            // The first slot is checked by default.
            m_ExpTypes[0].GetComponent<UICheckboxExtern>().CheckedInstantly = true;
        }
    }

    private void OnExpTypeChoose(GameObject go)
    {
        if (go != null && m_SendItemMap != null)
        {
            InfocardUI_SendWishExpType item = go.GetComponent<InfocardUI_SendWishExpType>();
            if (item != null)
            {
                byte type = item.Type;
                if (m_SendItemMap.Contains(type))
                {
                    MallGood good = (MallGood)m_SendItemMap[type];
                    // m_SendItem is replaced even when the checks below fail; only the price label
                    // depends on them.
                    m_SendItem = good;
                    if (m_SendItem != null && m_SendItem.IsValid() && m_SendItem.m_nIndexInMap == type)
                    {
                        m_ItemPrice.text = (m_SendItem.m_nPrice * m_SendItem.m_nDiscount / 100).ToString();
                    }
                }
            }
        }
    }

    private void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    private void OnClickSendGiftBtn()
    {
        if (m_SendItem != null && m_PlayerId > 0)
        {
            GameMsg_C2S_DivorceSendGift request = new GameMsg_C2S_DivorceSendGift();
            request.m_TargetId = m_PlayerId;
            // The selected good is converted to the peddle form the request carries.
            request.AddGood(MallUtil.TransGoodToPeddle(m_SendItem));
            MainLogic.SendMsg(request);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_DivorceSendGiftSuc, GameMsgType.MSG_S2C_DivorceSendGiftFail);
        }
    }
}
