/*
 * Represents one stage button on a page. InitStageInfo sets its name, enabled state, lit stars and
 * position from the brief info, and keeps the owning page list for callbacks. ShowStar either
 * starts the star animation in the PlayMaker FSM or reports completion at once. ActivateStage
 * unlocks the button after the advance animation and can start the stage through the page list.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using HutongGames.PlayMaker;

public class LanternZone_StageItem : MonoBehaviour
{
    [SerializeField]
    private UIImageButton m_StageBtn;
    [SerializeField]
    private UILabel m_LabelStageName;
    [SerializeField]
    private UISprite[] m_Stars;
    [SerializeField]
    private PlayMakerFSM m_FSM;

    private byte m_StageIndex;
    /// <summary>
    /// Number of stars lit by InitStageInfo; ShowStar animates only when asked for more than this.
    /// </summary>
    private byte m_ShowStar = 0;

    private LanternZone_StagePageList m_Control;

    public byte StageIndex
    {
        get { return m_StageIndex; }
    }

    public void InitStageInfo(LanternZoneStageBriefInfo info,LanternZone_StagePageList control,LanternZoneWndParam param)
    {
        m_Control = control;
        m_StageIndex = info.m_StageIndex;
        m_LabelStageName.text = info.m_StageName;
        var tmpIt = m_Stars.GetEnumerator();
        while (tmpIt.MoveNext())
        {
            UISprite sprite = (UISprite)tmpIt.Current;
            if (sprite != null)
            {
                sprite.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("LanternZone_StageItem InitStageInfo failed.UISprite can not be null.");
            }
        }

        if (info.m_IsActived)
        {
            m_LabelStageName.gameObject.SetActive(true);
            // While a window parameter is present, the stage that LanternData marks as newly
            // activated stays disabled until ActivateStage enables it.
            if(param != null && LanternData.m_NewActivedStage == info.m_StageIndex)
            {
                m_StageBtn.isEnabled = false;
            }
            else
            {
                m_StageBtn.isEnabled = true;
            }
            // When this is the stage being animated towards a different next stage, and its stored
            // stars do not exceed the new count, no stars are lit, so the animation can show them.
            if (param != null && param.m_CurStage == info.m_StageIndex && param.m_CurStage != param.m_NextStage && info.m_StarGained <= param.m_StarCount)
            {
                m_ShowStar = 0;
            }
            else
            {
                m_ShowStar = 0;

                //显示第几颗星
                if(LanternData.m_IsChooseMainPlot)
                {
                    for (int i = 0; i < info.m_StarGained; i++)
                    {
                        m_Stars[i].gameObject.SetActive(true);
                        m_ShowStar++;
                    }
                }
            }
        }
        else
        {
            m_StageBtn.isEnabled = false;
            m_LabelStageName.gameObject.SetActive(false);
        }
        // Each stage is placed at its own coordinates inside the page.
        transform.localPosition = new Vector3(info.m_Pos_x,info.m_Pos_y,0.0f);
    }

    public void ShowStar(byte count)
    {
        // When no animation is needed, completion is reported at once, so the page list still
        // moves on to the next stage.
        if(count > m_ShowStar && LanternData.m_IsChooseMainPlot)
        {
            FsmInt starCount = m_FSM.FsmVariables.GetFsmInt("StarCount");
            starCount.Value = count;
            m_FSM.SendEvent("ShowStar");
        }
        else
        {
            FinishShowStar();
        }
    }

    public void ActivateStage(bool autoStart)
    {
        m_StageBtn.isEnabled = true;
        m_LabelStageName.gameObject.SetActive(true);
        // Clears the newly activated marker so later rebuilds enable this button normally.
        LanternData.m_NewActivedStage = 0;

        if(autoStart)
        {
            // With autoStart, the page list plays the click effect and then requests the stage
            // info.
            m_Control.RequestStageInfo();
        }
    }

    void FinishShowStar()
    {
        m_Control.FinishShowStar();
    }

    void OnClickStageBtn()
    {
        // Springs the marker to this stage and then requests its info; clicking the stage that is
        // already chosen skips the move.
        m_Control.ClickStageItem(m_StageIndex,"RequestStageInfo");
    }
}
