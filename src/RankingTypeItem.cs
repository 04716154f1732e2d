/*
 * One entry in the ranking-type list. InitItem stores the type id, the readiness flag, the title
 * sprite and the column titles, then fills the data labels. When the ranking is ready, one value
 * goes to label 0, or two values go to labels 1 and 2. When it is not ready, label 0 shows a
 * loading tip. Clicking a ready entry passes a RankingParam to the detail control; otherwise a
 * no-data tips box appears. Disabling hides every data label, so the next fill starts blank.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Ranking;
using PrideLor.Client.Data.Tips;
using UnityEngine;


/// <summary>
/// 预制类型项。
/// </summary>
public class RankingTypeItem : MonoBehaviour {

    [SerializeField] UISprite m_TitleSprite;
    [SerializeField] Transform m_DataLabels;

    UIRankingDetailControl m_DetailCtrl;
    byte m_nTypeId = 0;
    bool m_bRankingReady = false;
    List<string> m_ColTitleNames;


    public void InitItem(CRankingTypeInfo item,UIRankingDetailControl detailCtrl) {
        m_DetailCtrl = detailCtrl;

        if (item != null) {
            m_nTypeId = item.TypeId;
            m_bRankingReady = item.IsRankingReady;

            m_TitleSprite.spriteName = item.TitleSprite;
            m_TitleSprite.MakePixelPerfect();
            m_ColTitleNames = item.DetailColNames;

            if (item.IsRankingReady) {
                if (string.IsNullOrEmpty(item.DisplayedData2)) {
                    InitDataLabel(0, item.DisplayedData1);
                }
                else {
                    InitDataLabel(1, item.DisplayedData1);
                    InitDataLabel(2, item.DisplayedData2);
                }
                
            } else {
                InitDataLabel(0, SystemTips.GetTipsContent("Ranking_Loading"));
            }
        }
        else {
            Debug.LogError("Function InitItem's parameter is null");
        }
    }


    void InitDataLabel(int childIndex,string data) {
        UILabel tempLabel = null;

        // An index with no matching child, a child without a UILabel, or null data leaves that
        // label as it was.
        if (m_DataLabels.childCount > childIndex) {
            tempLabel = m_DataLabels.GetChild(childIndex).GetComponent<UILabel>();
            if (tempLabel != null && data != null) {
                tempLabel.text = data;
                tempLabel.gameObject.SetActive(true);
            }
        }
    }


    void ClearRankingItem() {
        if(m_DataLabels != null) {
            for (int i = m_DataLabels.childCount, j = 0; j < i; ++j) {
                m_DataLabels.GetChild(j).gameObject.SetActive(false);
            }
        }
    }


    void OnClickRankingType() {
        if (m_bRankingReady) {
            if(m_DetailCtrl != null) {
                // The title passed along is the sprite name, not display text.
                RankingParam param = new RankingParam() {
                    m_nTypeId = m_nTypeId,
                    m_strTitle = m_TitleSprite.spriteName,
                    m_ColTitleNames = m_ColTitleNames
                };

                m_DetailCtrl.InitRankingDetail(param);
            }
            
        } else {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Ranking_NoData"), null);
        }
    }

    /// <summary>
    /// The list's HideAllItems deactivates this entry, which triggers this handler and hides every
    /// data label.
    /// </summary>
    void OnDisable() {
        ClearRankingItem();
    }
}
