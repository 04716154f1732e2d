/*
 * Runs the skill reset screen for one pet. It lists the pet's learned skills, shows the chosen one
 * with its level and description, and lets the player lock skills. Clicking a skill in the list
 * asks whether to lock or unlock it, while the first skill is selected automatically without that
 * prompt. The reset button checks that at least one skill stays unlocked, asks for confirmation,
 * checks the balance for the cost's money type and sends the locked IDs. The reply, handled by the
 * processor registered in Start, updates the pet's cost and skills and rebuilds the list with
 * every lock cleared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Data.Tips;

public class Pet_SkillResetControl : NetMonoBehaviour
{
    [SerializeField] Pet_SkillList m_SkillListControl;
    [SerializeField] Pet_SkillItem m_SkillItemChoosed;
    [SerializeField] GameObject m_GoCurLevelInfo;
    [SerializeField] GameObject m_GoMoneyCost;
    [SerializeField] UILabel m_LabelCurLevel;
    [SerializeField] UILabel m_LabelCurDescription;
    [SerializeField] UILabel m_LabelMoneyCount;
    [SerializeField] UISprite m_SpriteMoneySign;
    
    /// <summary>
    /// The pet being shown. Null hides the cost and leaves the list unfilled.
    /// </summary>
    private PetBaseInfo m_PetInfo;
    /// <summary>
    /// The skill in the chosen slot. ShowChoosedSkillInfo compares against it to avoid reloading
    /// the same skill.
    /// </summary>
    private PetSkillInfo m_PetSkillInfo;
    private Pet_SkillItem m_PetSkillItem;
    /// <summary>
    /// True only when the choice came from a click in the list, so the automatic first choice does
    /// not prompt.
    /// </summary>
    private bool m_bNeedShowLockTips = false;
    /// <summary>
    /// IDs of the locked skills that are sent with the reset request. DoLockSkill keeps duplicates
    /// out.
    /// </summary>
    private List<ushort> m_ListLockSkillID = new List<ushort>();

    /// <summary>
    /// Inits the skill reset.
    /// </summary>
    public void InitSkillReset(PetBaseInfo petInfo)
    {
        m_PetInfo = petInfo;
        m_PetSkillInfo = null;
        m_PetSkillItem = null;
        m_ListLockSkillID.Clear();

        m_SkillItemChoosed.ClearSkillItem();
        m_GoCurLevelInfo.SetActive(false);

        if (petInfo != null)
        {
            m_GoMoneyCost.SetActive(true);
            SetMoneyCost();
            List<PetSkillInfo> listSkillInfo = m_PetInfo.GetAllLearnedSkillList();
            // Unity stops a coroutine by name only if it was started by name, so both calls use
            // the string form. Stopping first keeps an earlier fill from running alongside the new
            // one.
            StopCoroutine("ShowSkillList");
            StartCoroutine("ShowSkillList", listSkillInfo);
        }
        else
        {
            m_GoMoneyCost.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the skill item.
    /// </summary>
    public void ClearSkillItem()
    {
        m_SkillItemChoosed.ClearSkillItem();
        m_SkillListControl.ClearAllItem();
    }

    /// <summary>
    /// Chooses the skill.
    /// </summary>
    public void ChooseSkill(Pet_SkillItem skillItem, PetSkillInfo skillInfo, bool needShowLockTips)
    {
        m_PetSkillItem = skillItem;
        m_bNeedShowLockTips = needShowLockTips;
        StopCoroutine("ShowChoosedSkillInfo");
        StartCoroutine("ShowChoosedSkillInfo", skillInfo);
    }

    private IEnumerator ShowChoosedSkillInfo(PetSkillInfo skillInfo)
    {
        // This is a reference comparison. Choosing the skill already shown skips the reload but
        // still runs the lock check below.
        if (m_PetSkillInfo != skillInfo)
        {
            m_PetSkillInfo = skillInfo;
            // The chosen display gets a null list, so clicks on it are not forwarded.
            IEnumerator itor = m_SkillItemChoosed.InitSkillItem(skillInfo, null);
            while (itor.MoveNext())
            {
                yield return null;
            }

            if (skillInfo != null)
            {
                m_GoCurLevelInfo.SetActive(true);
                SetCurLevelInfo();
            }
            else
            {
                Debug.LogError("Skill Reset Only for Learned Skill. Skill Info can not be null !");
            }
        }

        //检查锁定
        if (m_PetSkillItem != null && m_PetSkillInfo != null && m_bNeedShowLockTips)
        {
            // Reached only for list clicks, because ShowSkillList clears the flag before its
            // automatic choice.
            CheckLock();
        }
    }

    private void Start()
    {
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_RESET_RES, OnGetResetSkillRes);
    }

    //收到重置技能的回复
    private void OnGetResetSkillRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestResetSkillsRes resetRes = (GameMsg_S2C_RequestResetSkillsRes)msg;
        // Error type 0 takes the success path, and a reply for a different pet changes nothing
        // here. Either way, the tip below is shown.
        if (resetRes.m_nErrorType == 0)
        {
            if (m_PetInfo != null && resetRes.m_nResetSkillPetID == m_PetInfo.m_nPetID)
            {
                m_PetInfo.m_nSkillResetMoneyType = resetRes.m_nResetMoneyType;
                m_PetInfo.m_nSkillResetMoneyCount = resetRes.m_nResetMoneyCount;
                m_PetInfo.m_nDanceSkillCount = resetRes.m_nDanceSkillCount;
                m_PetInfo.m_nFightSkillCount = resetRes.m_nFightSkillCount;
                m_PetInfo.m_listDanceSkill = resetRes.m_listDanceSkill;
                m_PetInfo.m_listFightSkill = resetRes.m_listFightSkill;

                m_GoMoneyCost.SetActive(true);
                SetMoneyCost();

                // Rebuilding the list resets every slot's lock, so the stored IDs are cleared to
                // match.
                m_ListLockSkillID.Clear();
                List<PetSkillInfo> listSkillInfo = m_PetInfo.GetAllLearnedSkillList();
                StopCoroutine("ShowSkillList");
                StartCoroutine("ShowSkillList", listSkillInfo);
            }
        }
        // Every reply shows a tip keyed by its error type; for example, error 0 looks up
        // "Pet_Skill_ResetRes_0".
        string strOpenTips = SystemTips.GetTipsContent("Pet_Skill_ResetRes_" + resetRes.m_nErrorType.ToString());
        TipsBoxControl.ShowOKTipsBox(strOpenTips, null);
    }

    private IEnumerator ShowSkillList(List<PetSkillInfo> skillList)
    {
        IEnumerator itor = m_SkillListControl.InitSkillList(skillList);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // After the list is filled, slot 0 is checked and shown with the lock prompt turned off.
        Pet_SkillItem tempItem = m_SkillListControl.GetFirstSkillItem();
        if (tempItem != null)
        {
            m_PetSkillItem = tempItem;
            m_bNeedShowLockTips = false;
            tempItem.SkillCheckbox.CheckedInstantly = true;

            itor = ShowChoosedSkillInfo(tempItem.CurSkillInfo);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private void SetCurLevelInfo()
    {
        if (m_PetSkillInfo != null)
        {
            ushort curLevel = m_PetSkillInfo.m_nSkillCurLevel;
            // The level is passed as the second argument, with the first left empty.
            m_LabelCurLevel.text = SystemTips.GetTipsContent("Pet_Skill_CurLevel", new string[] { string.Empty, curLevel.ToString() });
            m_LabelCurDescription.text = m_PetSkillInfo.m_strCurDescription;
        }
    }

    //设置重置需要的元宝或者Money
    private void SetMoneyCost()
    {
        if (m_PetInfo != null)
        {
            m_LabelMoneyCount.text = m_PetInfo.m_nSkillResetMoneyCount.ToString();
            // Types 1, 3 and 2 each pick a sign sprite. Any other type leaves the current sprite
            // in place.
            if (m_PetInfo.m_nSkillResetMoneyType == 1)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M";
            }
            else if (m_PetInfo.m_nSkillResetMoneyType == 3)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M_bd";
            }
            else if (m_PetInfo.m_nSkillResetMoneyType == 2)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_quan";
            }
        }

    }

    private void CheckLock()
    {
        if (m_PetSkillItem != null)
        {
            string strOpenTips = string.Empty;
            // Offers the opposite of the slot's current state, and the change happens only when
            // the player answers yes.
            if (m_PetSkillItem.SkillLock)
            {
                strOpenTips = SystemTips.GetTipsContent("Pet_Skill_Unlock");
                TipsBoxControl.ShowYesNoTipsBox(strOpenTips, DoUnlockSkill, null);
            }
            else
            {
                strOpenTips = SystemTips.GetTipsContent("Pet_Skill_Lock");
                TipsBoxControl.ShowYesNoTipsBox(strOpenTips, DoLockSkill, null);
            }
        }
    }

    private void DoLockSkill()
    {
        if (m_PetSkillItem != null && m_PetSkillInfo != null)
        {
            m_PetSkillItem.SkillLock = true;
            if (!m_ListLockSkillID.Contains(m_PetSkillInfo.m_nSkillID))
            {
                m_ListLockSkillID.Add(m_PetSkillInfo.m_nSkillID);
            }
        }
    }

    private void DoUnlockSkill()
    {
        if (m_PetSkillItem != null && m_PetSkillInfo != null)
        {
            m_PetSkillItem.SkillLock = false;
            if (m_ListLockSkillID.Contains(m_PetSkillInfo.m_nSkillID))
            {
                m_ListLockSkillID.Remove(m_PetSkillInfo.m_nSkillID);
            }
        }
    }

    private void OnClickResetBtn()
    {
        if (m_PetInfo != null)
        {
            string strOpenTips = string.Empty;
            List<PetSkillInfo> listLearnSkill = m_PetInfo.GetAllLearnedSkillList();
            // With 3 learned skills, 3 locked gives the cannot-reset tip, while 2 locked goes on
            // to confirmation.
            if (listLearnSkill.Count == 0)
            {
                strOpenTips = SystemTips.GetTipsContent("Pet_Skill_NoSkill");
                TipsBoxControl.ShowOKTipsBox(strOpenTips, null);
            }
            else if (listLearnSkill.Count <= m_ListLockSkillID.Count)
            {
                strOpenTips = SystemTips.GetTipsContent("Pet_Skill_CanNotReset");
                TipsBoxControl.ShowOKTipsBox(strOpenTips, null);
            }
            else
            {
                strOpenTips = SystemTips.GetTipsContent("Pet_Skill_ResetTips");
                TipsBoxControl.ShowYesNoTipsBox(strOpenTips, CheckMoney, null);
            }
        }
    }

    //检查Money是否足够
    private void CheckMoney()
    {
        // The balance comes from the attribute that matches the cost type: 1 reads Pt, 3 reads
        // PtBind and 2 reads Money. A missing main player leaves it at 0, so any nonzero cost
        // takes the shortfall path.
        uint currentMoney = 0;
        if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
        {
            if (m_PetInfo.m_nSkillResetMoneyType == 1)
            {
                currentMoney = NewPlayer.MainPlayer.RoleAttr.Pt;
            }
            else if (m_PetInfo.m_nSkillResetMoneyType == 3)
            {
                currentMoney = NewPlayer.MainPlayer.RoleAttr.PtBind;
            }
            else if (m_PetInfo.m_nSkillResetMoneyType == 2)
            {
                currentMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            }
        }

        if (currentMoney >= m_PetInfo.m_nSkillResetMoneyCount)
        {
            DoResetSkill();
        }
        else
        {
            string strOpenTips = string.Empty;
            // Reached only when the balance is below the cost, so the unsigned subtraction stays
            // positive; for example, a cost of 100 and a balance of 30 give 70.
            uint needExtent = m_PetInfo.m_nSkillResetMoneyCount - currentMoney;
            if (m_PetInfo.m_nSkillResetMoneyType == 1)
            {
                // Type 1 leads to the recharge offer. Types 3 and 2 show the shortfall, and
                // confirming still calls DoResetSkill.
                RequestRecharge();
            }
            else if (m_PetInfo.m_nSkillResetMoneyType == 3)
            {                
                strOpenTips = SystemTips.GetTipsContent("Pet_NotEnoughMBbind", new string[] { string.Empty, needExtent.ToString() });
                TipsBoxControl.ShowYesNoTipsBox(strOpenTips, DoResetSkill, null);
            }
            else if (m_PetInfo.m_nSkillResetMoneyType == 2)
            {
                strOpenTips = SystemTips.GetTipsContent("Pet_NotEnoughGlodCoin", new string[] { string.Empty, needExtent.ToString() });
                TipsBoxControl.ShowYesNoTipsBox(strOpenTips, DoResetSkill, null);
            }
        }
    }

    private void RequestRecharge()
    {
        string strOpenTips = string.Empty;

        // The recharge box appears only while the Recharge function switch is on; otherwise a
        // plain tip is shown.
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            strOpenTips = SystemTips.GetTipsContent("Pet_NotEnoughMB");
            string strIitle = SystemTips.GetTipsContent("Goods_Recharge");
            TipsBoxControl.ShowYesNoTipsBox(strOpenTips, strIitle, DoRecharge, null);
        }
        else
        {
            strOpenTips = SystemTips.GetTipsContent("Pet_Infomation_NotEnoughMoney");
            TipsBoxControl.ShowOKTipsBox(strOpenTips, null);
        }
    }

    private void DoRecharge()
    {
        MainLogic.RequestRecharge();
    }

    private void DoResetSkill()
    {
        if (m_PetInfo != null)
        {
            // Sends the pet ID and the locked skill IDs. The screen changes only when
            // OnGetResetSkillRes receives the reply.
            GameMsg_C2S_RequestResetSkills reqReset = new GameMsg_C2S_RequestResetSkills();
            reqReset.m_nResetSkillPetID = m_PetInfo.m_nPetID;
            reqReset.m_ListLockSkillID = m_ListLockSkillID;
            MainLogic.SendMsg(reqReset);
        }
    }
}
