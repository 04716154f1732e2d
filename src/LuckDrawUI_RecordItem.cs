/*
 * Fills one row of the luck draw record list with the winner's role name, a VIP badge when the VIP
 * level is above zero, and a colored prize description. SetRecordInfo is the entry point. The
 * prize text depends on the prize kind: an item shows its name plus a count or a remaining
 * duration, and money shows the currency name and amount. The text color comes from the prize's
 * draw item type.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Network.LuckDraw;
using UnityEngine;


    public class LuckDrawUI_RecordItem : DragpanelItem
    {
        [SerializeField]
        private UILabel m_LabelRole;

        [SerializeField]
        private UILabel m_LabelReward;

        [SerializeField]
        private UISprite m_SpriteVip;

        private void Start()
        {
        }

        public void SetRecordInfo(LuckDrawRecordInfo recordInfo)
        {
            this.SetRoleInfo(recordInfo);
            this.SetRewardContent(recordInfo);
        }

        private void SetRoleInfo(LuckDrawRecordInfo recordInfo)
        {
            bool hasVip = recordInfo.m_nVipLevel > 0;
            this.m_SpriteVip.gameObject.SetActive(hasVip);
            // The label starts at the VIP sprite's left edge, its x minus half its scale, which is
            // read before MakePixelPerfect. With a badge, the label moves right by the new sprite
            // width. E.g. sprite x 100 and scale 40 put the label at 80, or at 120 with a badge
            // whose pixel-perfect width is also 40.
            Vector3 localPosition = this.m_LabelRole.transform.localPosition;
            localPosition.x = this.m_SpriteVip.transform.localPosition.x;
            localPosition.x -= this.m_SpriteVip.transform.localScale.x / 2f;
            if (hasVip)
            {
                this.m_SpriteVip.spriteName = VIPData.GetVIPSpriteName(true, (ushort)recordInfo.m_nVipLevel);
                this.m_SpriteVip.MakePixelPerfect();
                localPosition.x += this.m_SpriteVip.transform.localScale.x;
            }
            this.m_LabelRole.transform.localPosition = localPosition;
            this.m_LabelRole.text = SystemTips.GetTipsContent("LuckDraw_RecordRole", new string[]
			{
				string.Empty,
				recordInfo.m_RoleName
			});
        }

        private void SetRewardContent(LuckDrawRecordInfo recordInfo)
        {
            string rewardContent = this.GetRewardContent(recordInfo);
            this.m_LabelReward.text = rewardContent;
        }

        private string GetRewardContent(LuckDrawRecordInfo recordInfo)
        {
            string result = string.Empty;
            // Returns an empty string when the record or its prize is null. An item prize whose ID
            // isn't found still gets the colored line, with an empty name and count.
            if (recordInfo != null && recordInfo.m_PrizeItem != null)
            {
                string itemName = string.Empty;
                string text = string.Empty;
                if (recordInfo.m_PrizeItem.m_nType == ELuckDrawPrizeType.Item)
                {
                    LuckDrawItemPrize luckDrawItemPrize = recordInfo.m_PrizeItem as LuckDrawItemPrize;
                    CItemInfo byID = ItemDataMgr.GetByID(luckDrawItemPrize.m_ItemElem.m_nItemID);
                    if (byID != null)
                    {
                        itemName = byID.m_strName;
                        text = this.GetItemCount(byID, luckDrawItemPrize.m_ItemElem.m_nCount, luckDrawItemPrize.m_ItemElem.m_nMatune);
                    }
                }
                else if (recordInfo.m_PrizeItem.m_nType == ELuckDrawPrizeType.Money)
                {
                    LuckDrawMoneyPrize luckDrawMoneyPrize = recordInfo.m_PrizeItem as LuckDrawMoneyPrize;
                    if (luckDrawMoneyPrize != null)
                    {
                        itemName = this.GetMoneyName(luckDrawMoneyPrize.m_nCurrencyType);
                        // E.g. an amount of 500 gives "X500".
                        text = "X" + luckDrawMoneyPrize.m_nAmount.ToString();
                    }
                }
                string textColor = NGUITools.EncodeColor(LuckDrawData.GetColorByType(recordInfo.m_PrizeItem.m_DrawItemType));
                result = SystemTips.GetTipsContent("LuckDraw_RecordGet", new string[]
				{
					string.Empty,
					textColor,
					itemName,
					text
				});
            }
            return result;
        }

        private string GetMoneyName(Money_Type moneyType)
        {
            if (moneyType == Money_Type.GoldCoin)
            {
                return SystemTips.GetTipsContent("Goods_Gold");
            }
            if (moneyType == Money_Type.MB)
            {
                return SystemTips.GetTipsContent("Goods_Mcoin");
            }
            if (moneyType == Money_Type.MBbind)
            {
                return SystemTips.GetTipsContent("Goods_MbindCoin");
            }
            return string.Empty;
        }

        /// <summary>
        /// validTime is in seconds. 0 means use the item's own m_nMatune, -1 means forever, and any
        /// other negative value gives an empty string. Expandable items show the count with a unit
        /// instead. E.g. 90061 s gives 1 day 1 hour, while 3660 s has 0 days and so shows 1 hour 1
        /// minute.
        /// </summary>
        private string GetItemCount(CItemInfo itemInfo, ushort itemCount, int validTime)
        {
            string result = string.Empty;
            if (itemInfo.IsExpandable())
            {
                result = itemCount + SystemTips.GetTipsContent("ItemBag_Unit");
            }
            else if (validTime >= 0)
            {
                if (validTime == 0)
                {
                    validTime = itemInfo.m_nMatune;
                }
                int days = validTime / 86400;
                int hours = validTime % 86400 / 3600;
                int minutes = validTime % 3600 / 60;
                if (days > 0)
                {
                    result = days + SystemTips.GetTipsContent("ItemBag_Day") + hours + SystemTips.GetTipsContent("ItemBag_Hour");
                }
                else
                {
                    result = hours + SystemTips.GetTipsContent("ItemBag_Hour") + minutes + SystemTips.GetTipsContent("ItemBag_Minute");
                }
            }
            else if (validTime == -1)
            {
                result = SystemTips.GetTipsContent("ItemBag_Forever");
            }
            return result;
        }
    }
