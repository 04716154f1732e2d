/*
 * One row of a ranking detail page. InitDatas stores the row data and the control, asks the
 * control whether this rank is selected, shows the rank, and copies the displayed strings into the
 * label children in order. ClearItemDatas drops those references when the row is hidden. A click
 * hands the row to the control's ShowPlayers; after a clear the control is null and the click only
 * logs an error.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Ranking;
using PrideLor.Client.Data.Tips;

public class RankingDetailItem : MonoBehaviour {

    [SerializeField] Transform m_DataLabels;
    [SerializeField] UISprite m_RankSprite;
    [SerializeField] UILabel m_RankLabel;
    [SerializeField] UISprite m_SelectedSprite;


    /// <summary>
    /// Rank of the current row data; reset to 0 by ClearItemDatas.
    /// </summary>
    ushort m_nMyRank;
    UIRankingDetailControl m_DetailControl;
    CRankingDataInfo m_CurDataInfo;
    bool m_IsSelected = false;


    public CRankingDataInfo CurDataInfo {
        get {
            return m_CurDataInfo;
        }
    }


    public bool IsSelected {
        get {
            return m_IsSelected;
        }
        // Keeps the selected sprite's visibility in step with the flag; the sprite is optional.
        set {
            m_IsSelected = value;
            if (m_SelectedSprite != null) {
                m_SelectedSprite.gameObject.SetActive(m_IsSelected);
            }
        }
    }




    public void InitDatas(CRankingDataInfo data,UIRankingDetailControl control) {
        m_DetailControl = control;
        m_CurDataInfo = data;

        if(data != null) {
            if(m_DataLabels != null) {
                m_nMyRank = data.Rank;
                // control must be non-null whenever data and the label root are present, because
                // it is used here without a check.
                IsSelected = control.IsSelectRank(m_nMyRank);
                ShowRank();


                List<string> tempStrList = data.DisplayedDatas;
                if(tempStrList != null) {
                    // Fills the smaller of the label count and the string count: 4 labels and 6
                    // strings set 4 labels, and labels beyond the strings keep their earlier text.
                    int count = (m_DataLabels.childCount < tempStrList.Count ? m_DataLabels.childCount : tempStrList.Count);
                    Transform childTrans = null;
                    UILabel tempLbl = null;
                    for (int i = 0; i < count; ++i) {
                        childTrans = m_DataLabels.GetChild(i);
                        tempLbl = childTrans.GetComponent<UILabel>();
                        if(tempLbl != null) {
                            tempLbl.text = tempStrList[i];
                        }
                    }
                }
                else {
                    Debug.LogError("There is no datas for RankingDetailItem.");
                }
            }
            else {
                Debug.LogWarning("m_DataLabels is null, you may lost the reference in RankingDetailItem.");
            }
        }
        else {
            Debug.LogError("Function InitDatas's parameter is null.");
        }
    }



    public void ClearItemDatas() {
        m_nMyRank = 0;
        m_CurDataInfo = null;
        m_DetailControl = null;
    }


    /// <summary>
    /// Event from NGUI.
    /// </summary>
    public void OnClickRankingDetail() { 
        // The control is null after ClearItemDatas, so a click on a cleared row lands in the error
        // branch.
        if(m_DetailControl != null) {
            m_DetailControl.ShowPlayers(this);
        }
        else {
            Debug.LogError("There is no active UIRankingDetailControl object.");
        }
    }


    void ShowRank() {
        // Ranks 1 to 3, and also 0, use a sprite named after the number (rank 2 uses sprite "2");
        // rank 4 and above use the label, for example "NO.4".
        if(m_nMyRank > 3) {
            m_RankLabel.text = "NO." + m_nMyRank.ToString();
            m_RankSprite.gameObject.SetActive(false);
            m_RankLabel.gameObject.SetActive(true);
        }
        else {
            m_RankSprite.spriteName = m_nMyRank.ToString();
            m_RankLabel.gameObject.SetActive(false);
            m_RankSprite.gameObject.SetActive(true);
        }
    }

    void Start() {
        GlobalFunc.SetFont(gameObject);
    }
}
