/*
 * Runs the skill training panel for one pet. InitSkillTraining stores the pet, clears the
 * selection and hides every detail group, then loads the dance skill list. ShowSkillList builds a
 * list and selects its first item through ShowChoosedSkillInfo. That method shows level, next
 * level and cost for active skills, or activation tips otherwise. The train button checks the
 * balance in the skill's currency before sending a request. The response handler copies the new
 * skill data into the pet, redraws the selection and the list, and always shows a result tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;

public class Pet_SkillTrainingControl : NetMonoBehaviour
{
    [SerializeField]
    private Pet_SkillList m_SkillListControl;

    /// <summary>
    /// Shows the currently selected skill.
    /// </summary>
    [SerializeField]
    private Pet_SkillItem m_SkillItemChoosed;

    [SerializeField]
    private GameObject m_GoCurLevelInfo;
    [SerializeField]
    private GameObject m_GoNextLevelInfo;
    [SerializeField]
    private GameObject m_GoActivedTips;
    [SerializeField]
    private GameObject m_GoMoneyCost;

    [SerializeField]
    private UILabel m_LabelCurLevel;
    [SerializeField]
    private UILabel m_LabelCurDescription;
    [SerializeField]
    private UILabel m_LabelNextLevel;
    [SerializeField]
    private UILabel m_LabelNextDescription;
    [SerializeField]
    private UILabel m_LabelActivedTips;
    [SerializeField]
    private UILabel m_LabelLearnTips;
    [SerializeField]
    private UILabel m_LabelMoneyCount;
    [SerializeField]
    private UISprite m_SpriteMoneySign;

    [SerializeField]
    private UIImageButton m_BtnTraining;

    [SerializeField]
    private UICheckboxExtern m_CheckboxDanceSkill;

    /// <summary>
    /// Pet whose skills are listed; the train and list handlers do nothing while it is null.
    /// </summary>
    private PetBaseInfo m_PetInfo;

    /// <summary>
    /// Currently shown skill. It is set to null on each init, so the next ShowChoosedSkillInfo call
    /// redraws even for an equal object.
    /// </summary>
    private PetSkillInfo m_PetSkillInfo;

    public void InitSkillTraining(PetBaseInfo petInfo)
    {
        m_PetInfo = petInfo;
        m_PetSkillInfo = null;

        m_SkillItemChoosed.ClearSkillItem();

        m_GoCurLevelInfo.SetActive(false);
        m_GoNextLevelInfo.SetActive(false);
        m_GoActivedTips.SetActive(false);
        m_GoMoneyCost.SetActive(false);
        m_BtnTraining.isEnabled = false;

        // Either branch loads the dance list: directly when the box is already checked, otherwise
        // by checking the box. A re-init with the dance tab still selected therefore reloads it
        // for the new pet.
        if (m_CheckboxDanceSkill.isChecked)
        {
            OnCheckDanceSkill(true);
        }
        else
        {
            m_CheckboxDanceSkill.CheckedInstantly = true;
        }
    }

    public void ClearSkillItem()
    {
        m_SkillItemChoosed.ClearSkillItem();
        m_SkillListControl.ClearAllItem();
    }

    public void ChooseSkill(PetSkillInfo skillInfo)
    {
        // Restarting by name keeps only the latest selection drawing when items are clicked
        // quickly.
        StopCoroutine("ShowChoosedSkillInfo");
        StartCoroutine("ShowChoosedSkillInfo", skillInfo);
    }

    private IEnumerator ShowChoosedSkillInfo(PetSkillInfo skillInfo)
    {
        // The comparison is by reference. Selecting the same object again is skipped, but the
        // server's new skill object is always redrawn. A null skill with nothing stored also
        // passes, which clears the panel.
        if (m_PetSkillInfo == null || m_PetSkillInfo != skillInfo)
        {
            m_PetSkillInfo = skillInfo;

            // Waits frame by frame for the selected item to finish loading before the detail
            // groups change.
            IEnumerator itor = m_SkillItemChoosed.InitSkillItem(skillInfo, null);
            while (itor.MoveNext())
            {
                yield return null;
            }

            if (skillInfo != null)
            {
                // For an active skill, all groups are shown first. SetNextLevelInfo then runs
                // after them, so it can hide the next level and cost again and disable the button
                // once the cap is reached.
                if (skillInfo.m_bSkillActived)
                {
                    m_GoActivedTips.SetActive(false);
                    m_GoCurLevelInfo.SetActive(true);
                    m_GoNextLevelInfo.SetActive(true);
                    m_GoMoneyCost.SetActive(true);
                    m_BtnTraining.isEnabled = true;

                    SetCurLevelInfo();
                    SetNextLevelInfo();
                    SetMoneyCost();
                }
                else
                {
                    // An inactive skill cannot be trained: only the current level and the
                    // activation tip are shown.
                    m_GoNextLevelInfo.SetActive(false);
                    m_GoMoneyCost.SetActive(false);
                    m_BtnTraining.isEnabled = false;

                    m_GoCurLevelInfo.SetActive(true);
                    m_GoActivedTips.SetActive(true);

                    SetCurLevelInfo();
                    SetActivedTips();
                }
            }
            else
            {
                m_GoCurLevelInfo.SetActive(false);
                m_GoNextLevelInfo.SetActive(false);
                m_GoActivedTips.SetActive(false);
                m_GoMoneyCost.SetActive(false);
                m_BtnTraining.isEnabled = false;
            }
        }
    }

    void Start()
    {
        NetObserver.AddNetMsgProcessor(NetMsgID.PetRequestTrainingSkillRes, OnGetTrainingSkillRes);
    }

    private void OnGetTrainingSkillRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestTrainingSkillRes res = (GameMsg_S2C_RequestTrainingSkillRes)msg;

        // Only a success changes data; the tip at the end is shown for every error type.
        if (res.m_nErrorType == (byte)GameMsg_S2C_RequestTrainingSkillRes.ErrorType.SUCCESS)
        {
            // The pet's stored skill entry is updated field by field, but only if the reply is for
            // the pet still shown. Selecting that skill again later then shows the new level.
            if (m_PetInfo != null && m_PetInfo.m_nPetID == res.m_nTrainingPetID)
            {
                PetSkillInfo skillInfo = m_PetInfo.GetSkillInfoByID(res.m_nTrainingSkillID);
                if (skillInfo != null)
                {
                    skillInfo.m_bSkillActived = res.m_NewSkillInfo.m_bSkillActived;
                    skillInfo.m_nSkillCurLevel = res.m_NewSkillInfo.m_nSkillCurLevel;
                    skillInfo.m_nSkillMaxLevel = res.m_NewSkillInfo.m_nSkillMaxLevel;
                    skillInfo.m_nUpdateMoneyType = res.m_NewSkillInfo.m_nUpdateMoneyType;
                    skillInfo.m_nUpdateMoneyCount = res.m_NewSkillInfo.m_nUpdateMoneyCount;
                    skillInfo.m_strCurDescription = res.m_NewSkillInfo.m_strCurDescription;
                    skillInfo.m_strNextDescription = res.m_NewSkillInfo.m_strNextDescription;
                }
            }

            // Redraws only if the trained skill is still selected. The panel then holds the
            // response's skill object rather than the pet's stored entry.
            if (m_PetSkillInfo != null && m_PetSkillInfo.m_nSkillID == res.m_nTrainingSkillID)
            {
                StopCoroutine("ShowChoosedSkillInfo");
                StartCoroutine("ShowChoosedSkillInfo", res.m_NewSkillInfo);
            }

            m_SkillListControl.RefreshSkillInfo(res.m_NewSkillInfo);
        }

        // The tip key ends with the error type number: an error type of 2 looks up
        // "Pet_Skill_TraningRes_2".
        string strContent = SystemTips.GetTipsContent("Pet_Skill_TraningRes_" + res.m_nErrorType.ToString());
        TipsBoxControl.ShowOKTipsBox(strContent);
    }

    private void SetCurLevelInfo()
    {
        if (m_PetSkillInfo != null)
        {
            ushort curLevel = m_PetSkillInfo.m_nSkillCurLevel;
            // The current level is filled into the tip text template.
            m_LabelCurLevel.text = SystemTips.GetTipsContent("Pet_Skill_CurLevel", string.Empty, curLevel.ToString());
            m_LabelCurDescription.text = m_PetSkillInfo.m_strCurDescription;
        }
    }

    private void SetNextLevelInfo()
    {
        if (m_PetSkillInfo != null)
        {
            // Example: level 4 with max 5 gives next level 5, which is still shown; only when the
            // next level passes the cap is the upgrade panel hidden.
            ushort nextLevel = (ushort)(m_PetSkillInfo.m_nSkillCurLevel + 1);
            if (nextLevel > m_PetSkillInfo.m_nSkillMaxLevel)
            {
                m_GoNextLevelInfo.SetActive(false);
                m_GoMoneyCost.SetActive(false);
                m_BtnTraining.isEnabled = false;
            }
            else
            {
                m_LabelNextLevel.text = SystemTips.GetTipsContent("Pet_Skill_NextLevel", string.Empty, nextLevel.ToString());
                m_LabelNextDescription.text = m_PetSkillInfo.m_strNextDescription;
            }
        }
    }

    private void SetActivedTips()
    {
        if (m_PetSkillInfo != null)
        {
            m_LabelActivedTips.text = m_PetSkillInfo.m_strActiveDescription;
        }
    }

    private void SetMoneyCost()
    {
        if (m_PetSkillInfo != null)
        {
            m_LabelMoneyCount.text = m_PetSkillInfo.m_nUpdateMoneyCount.ToString();
            // The money sign matches the skill's currency. A type not listed leaves the previous
            // sprite in place.
            if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.Pt)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M";
            }
            else if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.PtB)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M_bd";
            }
            else if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.Money)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_quan";
            }
        }
    }

    void OnCheckDanceSkill(bool isCheck)
    {
        // Checkbox handlers receive both check and uncheck events; only a check with a pet loaded
        // reloads the list.
        if (isCheck && m_PetInfo != null)
        {
            List<PetSkillInfo> skillInfoList = m_PetInfo.m_listDanceSkill;
            StopCoroutine("ShowSkillList");
            StartCoroutine("ShowSkillList", skillInfoList);
        }
    }

    void OnCheckFightSkill(bool isCheck)
    {
        if (isCheck && m_PetInfo != null)
        {
            List<PetSkillInfo> skillInfoList = m_PetInfo.m_listFightSkill;
            StopCoroutine("ShowSkillList");
            StartCoroutine("ShowSkillList", skillInfoList);
        }
    }
    
    private IEnumerator ShowSkillList(List<PetSkillInfo> skillList)
    {
        IEnumerator itor = m_SkillListControl.InitSkillList(skillList);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // After the list is built, its first item is checked and shown inside this coroutine, so
        // stopping ShowSkillList also stops that nested display. An empty list leaves the details
        // as they were.
        Pet_SkillItem tempItem = m_SkillListControl.GetFirstSkillItem();
        if (tempItem != null)
        {
            tempItem.SkillCheckbox.CheckedInstantly = true ;
            itor = ShowChoosedSkillInfo(tempItem.CurSkillInfo);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    void OnClickTrainBtn()
    {
        // Training needs a pet and an active selected skill; otherwise the click does nothing.
        if (m_PetInfo != null && m_PetSkillInfo != null && m_PetSkillInfo.m_bSkillActived)
        {
            CheckMoney();
        }
    }

    void CheckMoney()
    {
        // Stays 0 without a main player or for an unlisted currency, so any cost above 0 goes to
        // the shortage branch.
        uint curDefaultMoney = 0;
        if(NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
        {
            if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.Pt)
            {
                curDefaultMoney = NewPlayer.MainPlayer.RoleAttr.Pt;
            }
            else if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.PtB)
            {
                curDefaultMoney = NewPlayer.MainPlayer.RoleAttr.PtBind;
            }
            else if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.Money)
            {
                curDefaultMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            }
        }
        // For example, holding 500 against a cost of 300 sends the request at once.
        if (curDefaultMoney >= m_PetSkillInfo.m_nUpdateMoneyCount)
        {
            DoTraining();
        }
        else
        {
            string strContent = string.Empty;
            // Only reached when the balance is below the cost, so this unsigned subtraction stays
            // positive: a cost of 300 with 120 held gives 180.
            uint lackMoney = m_PetSkillInfo.m_nUpdateMoneyCount - curDefaultMoney;
            
            if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.Pt)
            {
                // A Pt shortage only offers a recharge. A PtB or Money shortage shows the amount
                // missing in a yes/no box whose yes still sends the request, and the server's
                // reply tip reports the outcome.
                RequestRecharge();
            }
            else if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.PtB)
            {
                strContent = SystemTips.GetTipsContent("Pet_NotEnoughMBbind", string.Empty, lackMoney.ToString());
                TipsBoxControl.ShowYesNoTipsBox(strContent, DoTraining, null);
            }
            else if (m_PetSkillInfo.m_nUpdateMoneyType == (byte)PetSkillInfo.MoneyType.Money)
            {
                strContent = SystemTips.GetTipsContent("Pet_NotEnoughGlodCoin", string.Empty, lackMoney.ToString());
                TipsBoxControl.ShowYesNoTipsBox(strContent, DoTraining, null);
            }
        }
    }

    private void RequestRecharge()
    {
        string strContent = string.Empty;
        // With recharge switched on, the box offers to open recharge. Otherwise it only explains
        // that there is not enough money.
        if(PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFunctionState(PrideLor.Client.Common.FunctionSwitch.Recharge))
        {
            strContent = SystemTips.GetTipsContent("Pet_NotEnoughMB");
            string title = SystemTips.GetTipsContent("Goods_Recharge");
            TipsBoxControl.ShowYesNoTipsBox(strContent, title, DoRecharge);
        }
        else
        {
            strContent = SystemTips.GetTipsContent("Pet_Infomation_NotEnoughMoney");
            TipsBoxControl.ShowOKTipsBox(strContent);
        }
    }

    private void DoRecharge()
    {
        MainLogic.RequestRecharge();
    }

    private void DoTraining()
    {
        // Checked again because this can run later from a dialog's yes button. It sends the pet
        // and skill selected at that moment.
        if (m_PetInfo != null && m_PetSkillInfo != null && m_PetSkillInfo.m_bSkillActived)
        {
            GameMsg_C2S_RequestTrainingSkill msg = new GameMsg_C2S_RequestTrainingSkill();
            msg.m_nTrainingPetID = m_PetInfo.m_nPetID;
            msg.m_nTrainingSkillID = m_PetSkillInfo.m_nSkillID;
            MainLogic.SendMsg(msg);
        }
    }
}
