/*
 * Shows one pet skill slot: name, level and icon, plus a lock marker and a checkbox used by its
 * owning list. InitSkillItem first clears the slot, releasing any atlas it had loaded. It then
 * fills the labels and loads the skill's icon atlas over several frames. RefreshSkillInfo later
 * updates only the labels when the same skill ID arrives again. Clicks are forwarded to the owning
 * Pet_SkillList when one was given.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;

public class Pet_SkillItem : MonoBehaviour
{
    [SerializeField] GameObject m_GoSkillInfo;
    [SerializeField] GameObject m_GoSkillLock;
    [SerializeField] UICheckboxExtern m_Checkbox;
    [SerializeField] UIAtlas m_AtlasDefault;
    [SerializeField] UISprite m_SpriteSkillIcon;
    [SerializeField] UILabel m_LabelSkillName;
    [SerializeField] UILabel m_LabelSkillLevel;

    private Pet_SkillList m_SkillList;
    private PetSkillInfo m_SkillInfo;
    private bool m_bIsLock = false;
    /// <summary>
    /// Name of the atlas this slot has loaded. While it is empty, ClearSkillItem neither swaps the
    /// icon back nor releases anything.
    /// </summary>
    private string m_strAtlasName = string.Empty;

    public UICheckboxExtern SkillCheckbox
    {
        get { return m_Checkbox; }
    }

    /// <summary>
    /// The flag is stored even when no lock marker is assigned; the marker only mirrors it.
    /// </summary>
    public bool SkillLock
    {
        get
        {
            return m_bIsLock;
        }
        set
        {
            m_bIsLock = value;
            if (m_GoSkillLock != null)
            {
                m_GoSkillLock.SetActive(m_bIsLock);
            }
        }
    }

    public PetSkillInfo CurSkillInfo
    {
        get { return m_SkillInfo; }
    }

    /// <summary>
    /// Inits the skill item.
    /// </summary>
    public IEnumerator InitSkillItem(PetSkillInfo skillInfo, Pet_SkillList skillList)
    {
        // Clearing first gives back the previous skill's atlas, so a reused pooled slot starts
        // empty.
        ClearSkillItem();

        m_SkillInfo = skillInfo;
        m_SkillList = skillList;

        if (skillInfo != null)
        {
            m_GoSkillInfo.SetActive(true);
            
            // An unactivated skill shows a tip text as its name and no level. An activated one
            // shows its name and "Lv" plus its level; for example, level 3 gives "Lv3".
            if (skillInfo.m_bSkillActived)
            {
                m_LabelSkillName.text = skillInfo.m_strSkillName;
                m_LabelSkillLevel.text = "Lv" + skillInfo.m_nSkillCurLevel.ToString();
            }
            else
            {
                m_LabelSkillName.text = SystemTips.GetTipsContent("Pet_Skill_NotActived");
                m_LabelSkillLevel.text = string.Empty;
            }

            if (!string.IsNullOrEmpty(skillInfo.m_strSkillAtlasName))
            {
                // The name is recorded before loading, so a later ClearSkillItem releases it even
                // if the atlas then turns out to be missing.
                m_strAtlasName = skillInfo.m_strSkillAtlasName;
                IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(skillInfo.m_strSkillAtlasName);
                // Each loader step is waited out as one frame.
                while (itor.MoveNext())
                {
                    yield return null;
                }

                UIAtlas tempAtlas = UIAtlasLoader.GetUIAtlas(skillInfo.m_strSkillAtlasName);
                if (tempAtlas != null)
                {
                    SetIcon(tempAtlas, skillInfo.m_strSkillSpriteName);
                }
                else
                {
                    Debug.Log("Skill Atlas not Exist : " + skillInfo.m_strSkillAtlasName);
                }
            }
        }
    }

    /// <summary>
    /// Refreshs the skill info.
    /// </summary>
    public void RefreshSkillInfo(PetSkillInfo skillInfo)
    {
        // Only info with the same skill ID is accepted, which lets the list hand one updated skill
        // to every slot. The icon is not reloaded.
        if (m_SkillInfo != null && skillInfo != null && m_SkillInfo.m_nSkillID == skillInfo.m_nSkillID)
        {
            m_SkillInfo = skillInfo;
            m_GoSkillInfo.SetActive(true);

            if (skillInfo.m_bSkillActived)
            {
                m_LabelSkillName.text = skillInfo.m_strSkillName;
                m_LabelSkillLevel.text = "Lv" + skillInfo.m_nSkillCurLevel.ToString();
            }
            else
            {
                m_LabelSkillName.text = SystemTips.GetTipsContent("Pet_Skill_NotActived");
                m_LabelSkillLevel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Clears the skill item.
    /// </summary>
    public void ClearSkillItem()
    {
        m_SkillInfo = null;
        m_SkillList = null;
        m_LabelSkillName.text = string.Empty;
        m_LabelSkillLevel.text = string.Empty;
        if (!string.IsNullOrEmpty(m_strAtlasName))
        {
            SetIcon(m_AtlasDefault, "wenhao");
            // The field is emptied before the release, so clearing the slot again does not release
            // the same atlas twice.
            string strAtlas = m_strAtlasName;
            m_strAtlasName = string.Empty;
            UIAtlasLoader.ReleaseUIAtlas(strAtlas);
        }
        m_GoSkillInfo.SetActive(false);
    }

    private void SetIcon(UIAtlas newAtlas, string spriteName)
    {
        if (m_SpriteSkillIcon != null)
        {
            m_SpriteSkillIcon.atlas = newAtlas;
            m_SpriteSkillIcon.spriteName = spriteName;
            // The local scale is replaced by the value GlobalFunc.SpriteScale gives for this atlas
            // and sprite.
            Vector3 _scale = GlobalFunc.SpriteScale(newAtlas, spriteName);
            m_SpriteSkillIcon.transform.localScale = _scale;
        }
    }

    /// <summary>
    /// Slots set up with a null list, such as the chosen-skill display in Pet_SkillResetControl,
    /// ignore clicks.
    /// </summary>
    private void OnClickSkillItem()
    {
        if (m_SkillList != null)
        {
            m_SkillList.OnClickSkillCallBack(this, m_SkillInfo);
        }
    }
}
