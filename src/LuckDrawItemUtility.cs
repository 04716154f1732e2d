/*
 * Sets up a prize wheel slot from a prize record. Init picks a background sprite by the prize's
 * color and applies it to every sprite state of the button, then runs the initializer registered
 * for the prize type. Item and Money are the only registered types; a null prize or any other type
 * changes nothing. Initializers are iterators, and Init yields null each time the inner one
 * advances, so whoever drives Init steps the setup along with it.
 */
using System.Collections;
using System.Collections.Generic;

using PrideLor;
using PrideLor.Client;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.LuckDraw;

/// <summary>
/// 初始化转盘物品的工具类.
/// </summary>
public class LuckDrawItemUtility
{
    private delegate IEnumerator InitItem(GlobUI_GoodsItem globItem, LuckDrawPrizeBase prizeBase);

    private Dictionary<ELuckDrawPrizeType, InitItem> m_FuncDic = new Dictionary<ELuckDrawPrizeType,InitItem>();

    public LuckDrawItemUtility()
    {
        // Registering a handler here is what lets Init accept a prize type.
        m_FuncDic.Add(ELuckDrawPrizeType.Item, OnInitItem);
        m_FuncDic.Add(ELuckDrawPrizeType.Money, InitMoney);
    }

    public IEnumerator Init(UIImageButton button, GlobUI_GoodsItem globItem, LuckDrawPrizeBase prizeBase)
    {
        if (prizeBase != null
            && m_FuncDic.ContainsKey(prizeBase.m_nType))
        {
            string spriteName = GetSpriteName(prizeBase.m_DrawItemType);
            button.target.spriteName = spriteName;
            button.normalSprite = spriteName;
            button.pressedSprite = spriteName;  
            button.hoverSprite = spriteName;
            var init = m_FuncDic[prizeBase.m_nType];
            var itor = init(globItem, prizeBase);
            // Values yielded by the inner iterator are dropped; only its number of steps passes
            // through.
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private IEnumerator OnInitItem(GlobUI_GoodsItem globItem, LuckDrawPrizeBase prizeBase)
    {
        // A record typed as Item that is not a LuckDrawItemPrize yields nothing.
        LuckDrawItemPrize info = prizeBase as LuckDrawItemPrize;
        if (info != null)
        {
            var itor = globItem.InitGlobItem(info.m_ItemElem.m_nItemID, info.m_ItemElem.m_nCount,info.m_ItemElem.m_nMatune);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private IEnumerator InitMoney(GlobUI_GoodsItem globItem, LuckDrawPrizeBase prizeBase)
    {
        LuckDrawMoneyPrize info = prizeBase as LuckDrawMoneyPrize;
        if (info != null)
        {
            // The amount is cast to int first. Currency types other than the three below leave the
            // slot unchanged, but one null is still yielded.
            int moneyCount = (int)info.m_nAmount;
            if (info.m_nCurrencyType == Money_Type.GoldCoin)
            {
                globItem.InitMoney(moneyCount);
            }
            else if (info.m_nCurrencyType == Money_Type.MB)
            {
                globItem.InitMcoin(moneyCount);
            }
            else if (info.m_nCurrencyType == Money_Type.MBbind)
            {
                globItem.InitMbindcoin(moneyCount);
            }
        }
        yield return null;
    }

    /// <summary>
    /// 根据颜色拿到物品背景的spriteName
    /// </summary>
    private string GetSpriteName(ELuckDrawItemType type)
    {
        // Any color not listed falls back to "zp_putong".
        if (type == ELuckDrawItemType.Blue)
        {
            return "zp_blue";
        }
        else if (type == ELuckDrawItemType.Green)
        {
            return "zp_green";
        }
        else if (type == ELuckDrawItemType.Orange)
        {
            return "zp_or";
        }
        else if (type == ELuckDrawItemType.Purple)
        {
            return "zp_purple";
        }
        return "zp_putong";
    }
}
