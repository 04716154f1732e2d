/*
 * Fills the stage detail panel from LanternData.m_CurStageInfo: song, mode, difficulty, target
 * lines, earned stars and rewards. It also handles the panel's close and next buttons. The next
 * button compares the current crystals with the stage's cost, then either opens the help-prop
 * window or offers to open the crystal trade window.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Model;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using UnityEngine;

public class LanternZone_StageInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel m_StageSong;//关卡歌曲
    [SerializeField]
    private UILabel m_StageMode;
    [SerializeField]
    private UILabel m_StageLevel; //bpm
    [SerializeField]
    private UILabel m_StageTarget;//关卡目标
    [SerializeField]
    private UISprite[] m_Stars;//评级
    [SerializeField]
    private LanternZone_StageRewardList m_RewardList;

    public void InitStageInfo()
    {
        // Every field below reads LanternData.m_CurStageInfo, so that must be set before this is
        // called.
        m_StageSong.text = LanternData.m_CurStageInfo.m_SongName;

        //模式
        string modeStr = string.Empty;
        // Mode 0 shows the shared all-modes text. Any other value is looked up as a model ID, and
        // an unknown ID leaves the label empty.
        if(LanternData.m_CurStageInfo.m_SongMode == 0)
        {
            modeStr = SystemTips.GetTipsContent("Room_ModeAll");
        }
        else
        {
            CModelInfo modelInfo = ModelDataMgr.GetModelByID(LanternData.m_CurStageInfo.m_SongMode);
            if(modelInfo != null)
            {
                modeStr = modelInfo.m_strModelName;
            }
        }
        m_StageMode.text = modeStr;

        //难度
        string levelStr = string.Empty;
        // Only Easy, Normal and Hard have labels; any other level value leaves the text empty.
        if(LanternData.m_CurStageInfo.m_SongLevel == (byte)SongLevel.Easy)
        {
            levelStr = SystemTips.GetTipsContent("Room_LevelEasy");
        }
        else if(LanternData.m_CurStageInfo.m_SongLevel == (byte)SongLevel.Normal)
        {
            levelStr = SystemTips.GetTipsContent("Room_LevelNormal");
        }
        else if(LanternData.m_CurStageInfo.m_SongLevel == (byte)SongLevel.Hard)
        {
            levelStr = SystemTips.GetTipsContent("Room_LevelHard");
        }
        m_StageLevel.text = levelStr;

        //Target
        string target = string.Empty;
        // Targets are joined by line breaks with none after the last; for example, targets A and B
        // give A, a line break, then B, and an empty list gives an empty label.
        for(int i = 0;i < LanternData.m_CurStageInfo.m_TargetInfo.Count;i++)
        {
            target += LanternData.m_CurStageInfo.m_TargetInfo[i];
            if(i != LanternData.m_CurStageInfo.m_TargetInfo.Count-1)
            {
                target += "\n";
            }
        }
        m_StageTarget.text = target;

        //star
        var tmpIt1 = m_Stars.GetEnumerator();
        // All stars are hidden first so an earlier stage's rating does not linger, then the first
        // m_StarGained sprites are shown.
        while (tmpIt1.MoveNext())
        {
            UISprite sprite = (UISprite)tmpIt1.Current;
            if (sprite != null)
            {
                sprite.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("LanternZone_StageInfo InitStageInfo failed.UISprite can not be null.");
            }
        }
        int count = LanternData.m_CurStageInfo.m_StarGained;
        for (int i = 0; i < count; i++)
        {
            var sprite = m_Stars[i];
            if (sprite != null)
            {
                sprite.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("LanternZone_StageInfo InitStageInfo failed.UISprite can not be null.");
            }
        }

        // The reward list is built in a coroutine run on this component; OnGetZoneStageInfo
        // activates this object before calling InitStageInfo.
        StartCoroutine(m_RewardList.InitItemList(LanternData.m_CurStageInfo.m_RewardList,LanternData.m_CurStageInfo.m_PieceRewardList,LanternData.m_CurStageInfo.m_Money));
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    void OnClickNextBtn()
    {
        // Having exactly the required count is enough to continue.
        if(LanternData.m_CurCrystalCount >= LanternData.m_CurStageInfo.m_CrystalNeed)
        {
            UIMgr.ShowUISync(UIFlag.UI_LanternHelpProp);
        }
        else
        {
            string count = LanternData.m_CurStageInfo.m_CrystalNeed.ToString();
            // The tip text takes two arguments: the first is left empty and the second is the
            // required crystal count.
            string tips = SystemTips.GetTipsContent("LanternCrystal_NotEnough",new string[]{string.Empty,count});
            // Confirming calls BuyCrystal; no other callback is passed.
            TipsBoxControl.ShowYesNoTipsBox(tips,SystemTips.GetTipsContent("All_Buy"),BuyCrystal,null,null,null);
        }
    }

    void BuyCrystal(object ob)
    {
        //打开水晶交易界面
        UIMgr.ShowUISync(UIFlag.UI_LanternCrystalTrade);
    }
}
