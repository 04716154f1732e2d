using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.ClothEffect;

/// <summary>
/// The cloth effect's success window (UI_ClothEffectSuc): after a level-up (or a seal's effect put
/// on a cloth), the cloth's part and the effect it has now, with its level.
/// </summary>
public class UIClothEffectSuc_Ctrl : UIWnd
{
    [SerializeField]
    private UILabel m_LabelTitle;
    [SerializeField]
    private UISprite m_SpritePart;
    [SerializeField]
    private UILabel m_LabelEffect;
    [SerializeField]
    private UILabel m_LabelLevel;

    public override void OnShowWnd(WndData wndData)
    {
        ClothEffectSucWndParm parm = (wndData != null) ? wndData.ExData as ClothEffectSucWndParm : null;
        if (parm != null)
        {
            ClothEffectInfo effectInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(parm.m_EffectId);
            string strEffect = effectInfo != null ? effectInfo.m_EffectName : string.Empty;
            m_LabelTitle.text = parm.m_SucType == ClothEffectSucType.LevelUp
                ? SystemTips.GetTipsContent("ClothEffect_LevelUpSuc", string.Empty, strEffect)
                : SystemTips.GetTipsContent("ClothEffect_ReplaceSuc");
            m_SpritePart.spriteName = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)parm.m_ItemType);
            m_LabelEffect.text = strEffect;
            m_LabelLevel.text = effectInfo != null ? "Lv" + effectInfo.m_Level : string.Empty;
        }
        base.OnShowWnd(wndData);
    }

    void OnClickConfirmBtn()
    {
        UIMgr.HideUI(UIID);
    }
}
