/*
 * Maps each unlockable game function to the sprite name of its icon, kept in one lazily created
 * shared instance. Init must run before lookups because the table starts empty. Until then, and
 * for any function without an entry, GetFunIconSpriteName logs the key and returns an empty
 * string.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;

public class FunIconHelper
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static FunIconHelper m_this = null;
    private Dictionary<UnlockGameFun, string> m_DicKey2Atlas = new Dictionary<UnlockGameFun, string>();

    public static FunIconHelper Instance
    {
        get
        {
            if (m_this == null)
            {
                m_this = new FunIconHelper();
            }
            return m_this;
        }
    }

    /// <summary>
    /// Init gives NONE and MAX no sprite, so looking them up returns an empty string.
    /// </summary>
    public enum UnlockGameFun
    {
        NONE = 0,       //-----------------------0
        ACTIVITY,       //活动
        WELFARE,        //福利
        LUCK_DRAW,      //幸运转
        VIP,            //vip
        PHOTO_STUDIO,   //影集
        MAGIC_BOOK,     //魔法书
        AMUSEMENT_HALL, //游乐厅
        SPECIAL_MALL,   //特惠商城
        DANCE_GROUP_HALL,//舞团大厅
        MAX,     
    }

    /// <summary>
    /// Entries are set through the indexer, so calling Init again overwrites the same keys instead
    /// of throwing on duplicates.
    /// </summary>
    public void Init()
    {
        m_DicKey2Atlas[UnlockGameFun.ACTIVITY] = "lwhuodong";
        m_DicKey2Atlas[UnlockGameFun.WELFARE] = "lianwufuli";
        m_DicKey2Atlas[UnlockGameFun.LUCK_DRAW] = "huanlezhuan_icon";
        m_DicKey2Atlas[UnlockGameFun.VIP] = "VIP_button";
        m_DicKey2Atlas[UnlockGameFun.PHOTO_STUDIO] = "sj_xiangguan";
        m_DicKey2Atlas[UnlockGameFun.MAGIC_BOOK] = "sj_shendeng";
        m_DicKey2Atlas[UnlockGameFun.AMUSEMENT_HALL] = "sj_shikong";
        m_DicKey2Atlas[UnlockGameFun.SPECIAL_MALL] = "sj_heishi";
        m_DicKey2Atlas[UnlockGameFun.DANCE_GROUP_HALL] = "wutuan";
    }

    public string GetFunIconSpriteName(UnlockGameFun eFun)
    {
        if (!m_DicKey2Atlas.ContainsKey(eFun))
        {
            UnityEngine.Debug.Log("[Info] Fun Icon InfoList No Key = " + eFun);
            return string.Empty;
        }
        return m_DicKey2Atlas[eFun];
    }
}
